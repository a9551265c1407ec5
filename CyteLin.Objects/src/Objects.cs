/*
 * Defines mutable holder classes, most with private backing fields behind plain get/set
 * properties, plus a per-user state object (Cache) and a static registry (MainCache) that hands
 * out one Cache per user id. Most holder classes offer a parameterless constructor and one taking
 * every value, which assigns each argument through the matching property setter. None of the
 * setters or constructors validate anything, so nulls, zeros, negatives and out-of-order dates are
 * stored exactly as given. MainCache.GetCache is the only method with real logic: under a lock on
 * the shared static list, it returns the entry whose IdUsuario matches, or creates, appends and
 * returns a new one. Because callers receive the shared instance, edits made through it are seen
 * by every later lookup for that id.
 */
using System;
using System.Collections.Generic;


namespace CyteLin.Objects
{
    /// <summary>
    /// This is a mutable data holder. Its parameterless constructor leaves numbers at 0, bools
    /// false and strings null. The eliminado flag is a bool here but an int in some other types in
    /// this file, so do not assume one representation across types.
    /// </summary>
    public class Impresora
    {
	/// <summary>
	/// Each underscore field backs the property of the same name without the underscore. The
	/// property bodies only store and return, so going through the property or the field gives the
	/// same result.
	/// </summary>
	private int _id_repo;
	private string _descripcion;
	/// <summary>
	/// Any int is stored, including 0 and negatives. No set of allowed values is defined in this
	/// class.
	/// </summary>
	private int _tipo_impresora;
	/// <summary>
	/// This is a bare int. Nothing here holds a Papel object or checks that a Papel with this
	/// id_papel exists.
	/// </summary>
	private int _id_papel;
	private bool _eliminado;

        public Impresora()
        {

        }

        /// <summary>
        /// Each argument is passed through its property setter. Because the setters only store the
        /// value, this ends in the same state as calling the parameterless constructor and then
        /// setting the five properties one by one.
        /// </summary>
        public Impresora(int id_repo, string descripcion, int tipo_impresora, int id_papel, bool eliminado)
        {
            this.id_repo = id_repo;
            this.descripcion = descripcion;
            this.tipo_impresora = tipo_impresora;
            this.id_papel = id_papel;
            this.eliminado = eliminado;
        }

        public int id_repo
        {
            set { this._id_repo = value; }
            get { return this._id_repo; }
        }

        public string descripcion
        {
            set { this._descripcion = value; }
            get { return this._descripcion; }
        }

        public int tipo_impresora
        {
            set { this._tipo_impresora = value; }
            get { return this._tipo_impresora; }
        }

        public int id_papel
        {
            set { this._id_papel = value; }
            get { return this._id_papel; }
        }

        public bool eliminado
        {
            set { this._eliminado = value; }
            get { return this._eliminado; }
        }
    }

    /// <summary>
    /// Stores three int ids and two bools. automatico and manual are separate fields, so both can
    /// be true or both false, because nothing here requires exactly one of them to be set.
    /// </summary>
    public class Servicio
    {
	private int _id_server;
	private int _id_datos;
	private int _id_serv;
	private bool _automatico;
	private bool _manual;

        public Servicio()
        {

        }

        /// <summary>
        /// The arguments follow declaration order. id_server, id_datos and id_serv are all ints, so
        /// if two of them are swapped at the call site the code still compiles and stores the wrong
        /// ids without any error.
        /// </summary>
        public Servicio(int id_server, int id_datos, int id_serv, bool automatico, bool manual)
        {
            this.id_server = id_server;
            this.id_datos = id_datos;
            this.id_serv = id_serv;
            this.automatico = automatico;
            this.manual = manual;
        }

        /// <summary>
        /// A name close to id_serv. The two are separate fields with no link between them, so
        /// setting one never changes the other.
        /// </summary>
        public int id_server
        {
            set { this._id_server = value; }
            get { return this._id_server; }
        }

        public int id_datos
        {
            set { this._id_datos = value; }
            get { return this._id_datos; }
        }

        public int id_serv
        {
            set { this._id_serv = value; }
            get { return this._id_serv; }
        }

        public bool automatico
        {
            set { this._automatico = value; }
            get { return this._automatico; }
        }

        public bool manual
        {
            set { this._manual = value; }
            get { return this._manual; }
        }
    }

    /// <summary>
    /// eliminado is an int here rather than a bool, so meaningful values are not limited to 0 and 1
    /// by the type.
    /// </summary>
    public class Plantilla
    {
	private int _id_tip_oper;
	private string _nombre;
	private string _descripcion;
	private int _eliminado;

        public Plantilla()
        {

        }

        /// <summary>
        /// Assigns through the setters with no checks. nombre and descripcion are both strings, so
        /// if they are passed in the wrong order the compiler does not catch it.
        /// </summary>
        public Plantilla(int id_tip_oper, string nombre, string descripcion, int eliminado)
        {
            this.id_tip_oper = id_tip_oper;
            this.nombre = nombre;
            this.descripcion = descripcion;
            this.eliminado = eliminado;
        }

        public int id_tip_oper
        {
            set { this._id_tip_oper = value; }
            get { return this._id_tip_oper; }
        }

        public string nombre
        {
            set { this._nombre = value; }
            get { return this._nombre; }
        }

        public string descripcion
        {
            set { this._descripcion = value; }
            get { return this._descripcion; }
        }

        /// <summary>
        /// Because this is an int, code written against the bool eliminado of Impresora, Impuesto,
        /// Nacionalidad or Moneda will not compile here without an explicit comparison.
        /// </summary>
        public int eliminado
        {
            set { this._eliminado = value; }
            get { return this._eliminado; }
        }
    }

    /// <summary>
    /// This is a mutable data holder. DateTime fields default to DateTime.MinValue when built with
    /// the parameterless constructor, so a fecha_clave or Fecha_acceso of MinValue means no value
    /// was set.
    /// </summary>
    public class Usuario
    {
	/// <summary>
	/// There are nineteen private fields, and they back the nineteen properties below one-to-one.
	/// The full constructor takes its arguments in this same order.
	/// </summary>
	private int _id_oper;
	private string _nombre;
	private string _descripcion;
	private string _password;
	private DateTime _fecha_creac;
	private DateTime _fecha_clave;
	/// <summary>
	/// This is a plain int. No calculation that combines dias_clave with fecha_clave or fecha_creac
	/// is done in this class.
	/// </summary>
	private int _dias_clave;
	private bool _activo;
	private bool _cambio_clave;
	/// <summary>
	/// The capital F is part of the name: the property is Fecha_acceso, while fecha_creac and
	/// fecha_clave are lower case. C# names are case-sensitive, so spelling it fecha_acceso will
	/// not compile.
	/// </summary>
	private DateTime _Fecha_acceso;
	/// <summary>
	/// There are six layout strings: layout plus five suffixed variants. Each is stored
	/// independently, so setting one leaves the others unchanged. All of them start as null unless
	/// the full constructor or a setter supplies a value.
	/// </summary>
	private string _layout;
	private bool _admin;
	private string _layout_acc;
	private string _layout_pos;
	private string _layout_inv;
	private string _layout_fa;
	private string _layout_pr;
	private string _clave_tarj;
	private int _eliminado;

        public Usuario()
        {

        }

        /// <summary>
        /// Assigns arguments in declaration order through the property setters. No checks are made,
        /// so null strings and MinValue dates pass through unchanged.
        /// </summary>
        public Usuario(int id_oper, string nombre, string descripcion, string password, DateTime fecha_creac, DateTime fecha_clave, int dias_clave, bool activo, bool cambio_clave, DateTime Fecha_acceso, string layout, bool admin, string layout_acc, string layout_pos, string layout_inv, string layout_fa, string layout_pr, string clave_tarj, int eliminado)
        {
            this.id_oper = id_oper;
            this.nombre = nombre;
            this.descripcion = descripcion;
            this.password = password;
            this.fecha_creac = fecha_creac;
            this.fecha_clave = fecha_clave;
            this.dias_clave = dias_clave;
            this.activo = activo;
            this.cambio_clave = cambio_clave;
            this.Fecha_acceso = Fecha_acceso;
            this.layout = layout;
            this.admin = admin;
            this.layout_acc = layout_acc;
            this.layout_pos = layout_pos;
            this.layout_inv = layout_inv;
            this.layout_fa = layout_fa;
            this.layout_pr = layout_pr;
            this.clave_tarj = clave_tarj;
            this.eliminado = eliminado;
        }

        public int id_oper
        {
            set { this._id_oper = value; }
            get { return this._id_oper; }
        }

        public string nombre
        {
            set { this._nombre = value; }
            get { return this._nombre; }
        }

        public string descripcion
        {
            set { this._descripcion = value; }
            get { return this._descripcion; }
        }

        /// <summary>
        /// The setter stores the exact string it receives and the getter returns that same string.
        /// No transformation happens in either direction.
        /// </summary>
        public string password
        {
            set { this._password = value; }
            get { return this._password; }
        }

        public DateTime fecha_creac
        {
            set { this._fecha_creac = value; }
            get { return this._fecha_creac; }
        }

        public DateTime fecha_clave
        {
            set { this._fecha_clave = value; }
            get { return this._fecha_clave; }
        }

        public int dias_clave
        {
            set { this._dias_clave = value; }
            get { return this._dias_clave; }
        }

        /// <summary>
        /// activo, cambio_clave and admin are three independent bools. Nothing in this class makes
        /// one of them depend on another.
        /// </summary>
        public bool activo
        {
            set { this._activo = value; }
            get { return this._activo; }
        }

        public bool cambio_clave
        {
            set { this._cambio_clave = value; }
            get { return this._cambio_clave; }
        }

        public DateTime Fecha_acceso
        {
            set { this._Fecha_acceso = value; }
            get { return this._Fecha_acceso; }
        }

        public string layout
        {
            set { this._layout = value; }
            get { return this._layout; }
        }

        public bool admin
        {
            set { this._admin = value; }
            get { return this._admin; }
        }

        public string layout_acc
        {
            set { this._layout_acc = value; }
            get { return this._layout_acc; }
        }

        public string layout_pos
        {
            set { this._layout_pos = value; }
            get { return this._layout_pos; }
        }

        public string layout_inv
        {
            set { this._layout_inv = value; }
            get { return this._layout_inv; }
        }

        public string layout_fa
        {
            set { this._layout_fa = value; }
            get { return this._layout_fa; }
        }

        public string layout_pr
        {
            set { this._layout_pr = value; }
            get { return this._layout_pr; }
        }

        public string clave_tarj
        {
            set { this._clave_tarj = value; }
            get { return this._clave_tarj; }
        }

        /// <summary>
        /// Like Plantilla, this uses an int eliminado rather than a bool, so any int can be stored.
        /// </summary>
        public int eliminado
        {
            set { this._eliminado = value; }
            get { return this._eliminado; }
        }
    }

    /// <summary>
    /// Marca defaults to DateTime.MinValue unless it is set, either through the constructor or the
    /// property.
    /// </summary>
    public class BitacorasSeguridad
    {
	/// <summary>
	/// id_oper, id_terminal, id_datos and id_opc are bare ints. The class holds no references to
	/// Usuario, Terminal, Dato or Opcion objects, only the numbers.
	/// </summary>
	private int _id_log_sheet;
	private DateTime _Marca;
	private int _id_oper;
	private int _id_terminal;
	private int _id_datos;
	private int _id_opc;
	private string _observaciones;

        public BitacorasSeguridad()
        {

        }

        /// <summary>
        /// The constructor stores Marca as given and does not read the clock. A caller that wants
        /// the current time must pass it in, because otherwise the value is whatever was supplied,
        /// possibly MinValue.
        /// </summary>
        public BitacorasSeguridad(int id_log_sheet, DateTime Marca, int id_oper, int id_terminal, int id_datos, int id_opc, string observaciones)
        {
            this.id_log_sheet = id_log_sheet;
            this.Marca = Marca;
            this.id_oper = id_oper;
            this.id_terminal = id_terminal;
            this.id_datos = id_datos;
            this.id_opc = id_opc;
            this.observaciones = observaciones;
        }

        public int id_log_sheet
        {
            set { this._id_log_sheet = value; }
            get { return this._id_log_sheet; }
        }

        public DateTime Marca
        {
            set { this._Marca = value; }
            get { return this._Marca; }
        }

        public int id_oper
        {
            set { this._id_oper = value; }
            get { return this._id_oper; }
        }

        public int id_terminal
        {
            set { this._id_terminal = value; }
            get { return this._id_terminal; }
        }

        public int id_datos
        {
            set { this._id_datos = value; }
            get { return this._id_datos; }
        }

        public int id_opc
        {
            set { this._id_opc = value; }
            get { return this._id_opc; }
        }

        /// <summary>
        /// This is a free-form string. No length limit or trimming is applied here.
        /// </summary>
        public string observaciones
        {
            set { this._observaciones = value; }
            get { return this._observaciones; }
        }
    }

    public class ServidorServicio
    {
	private int _id_server;
	private int _id_terminal;
	private string _descripcion;
	/// <summary>
	/// Any int is stored, including 0 and negatives. This class applies no range check to
	/// remoteport.
	/// </summary>
	private int _remoteport;
	private int _eliminado;

        public ServidorServicio()
        {

        }

        /// <summary>
        /// Assignment goes through the setters in declaration order. id_server and id_terminal are
        /// adjacent int parameters, so if they are swapped the code compiles silently.
        /// </summary>
        public ServidorServicio(int id_server, int id_terminal, string descripcion, int remoteport, int eliminado)
        {
            this.id_server = id_server;
            this.id_terminal = id_terminal;
            this.descripcion = descripcion;
            this.remoteport = remoteport;
            this.eliminado = eliminado;
        }

        public int id_server
        {
            set { this._id_server = value; }
            get { return this._id_server; }
        }

        public int id_terminal
        {
            set { this._id_terminal = value; }
            get { return this._id_terminal; }
        }

        public string descripcion
        {
            set { this._descripcion = value; }
            get { return this._descripcion; }
        }

        public int remoteport
        {
            set { this._remoteport = value; }
            get { return this._remoteport; }
        }

        public int eliminado
        {
            set { this._eliminado = value; }
            get { return this._eliminado; }
        }
    }

    /// <summary>
    /// Nothing here stops id_datos_origen from equalling id_datos_destino.
    /// </summary>
    public class Enlace
    {
	private int _id_enla_datos;
	private int _id_datos_origen;
	private int _id_datos_destino;
	private int _eliminado;

        public Enlace()
        {

        }

        /// <summary>
        /// The two data ids are kept in the order given. If origen and destino are swapped at the
        /// call site, the object simply holds them reversed, and no error is raised.
        /// </summary>
        public Enlace(int id_enla_datos, int id_datos_origen, int id_datos_destino, int eliminado)
        {
            this.id_enla_datos = id_enla_datos;
            this.id_datos_origen = id_datos_origen;
            this.id_datos_destino = id_datos_destino;
            this.eliminado = eliminado;
        }

        /// <summary>
        /// Plain int key with no uniqueness check. Two Enlace objects may carry the same
        /// id_enla_datos.
        /// </summary>
        public int id_enla_datos
        {
            set { this._id_enla_datos = value; }
            get { return this._id_enla_datos; }
        }

        public int id_datos_origen
        {
            set { this._id_datos_origen = value; }
            get { return this._id_datos_origen; }
        }

        public int id_datos_destino
        {
            set { this._id_datos_destino = value; }
            get { return this._id_datos_destino; }
        }

        public int eliminado
        {
            set { this._eliminado = value; }
            get { return this._eliminado; }
        }
    }

    /// <summary>
    /// id_parent is an int, so a top-level option needs some sentinel value chosen by the calling
    /// code. Nothing here checks that id_parent refers to an existing option.
    /// </summary>
    public class Opcion
    {
	private int _id_opc;
	private int _id_app;
	private string _desc_opc;
	/// <summary>
	/// va_log_sheet and historico are independent bools and start false when the parameterless
	/// constructor is used.
	/// </summary>
	private bool _va_log_sheet;
	/// <summary>
	/// With the parameterless constructor this starts at 0, which is the same value an unset int
	/// has. So a 0 alone does not show whether id_parent was ever assigned.
	/// </summary>
	private int _id_parent;
	private bool _historico;

        public Opcion()
        {

        }

        /// <summary>
        /// Arguments are stored unchecked. An Opcion can even be given an id_parent equal to its
        /// own id_opc.
        /// </summary>
        public Opcion(int id_opc, int id_app, string desc_opc, bool va_log_sheet, int id_parent, bool historico)
        {
            this.id_opc = id_opc;
            this.id_app = id_app;
            this.desc_opc = desc_opc;
            this.va_log_sheet = va_log_sheet;
            this.id_parent = id_parent;
            this.historico = historico;
        }

        public int id_opc
        {
            set { this._id_opc = value; }
            get { return this._id_opc; }
        }

        public int id_app
        {
            set { this._id_app = value; }
            get { return this._id_app; }
        }

        public string desc_opc
        {
            set { this._desc_opc = value; }
            get { return this._desc_opc; }
        }

        public bool va_log_sheet
        {
            set { this._va_log_sheet = value; }
            get { return this._va_log_sheet; }
        }

        public int id_parent
        {
            set { this._id_parent = value; }
            get { return this._id_parent; }
        }

        public bool historico
        {
            set { this._historico = value; }
            get { return this._historico; }
        }
    }

    /// <summary>
    /// Filter carrier. fec_ini and fec_fin are stored as given, and nothing here requires fec_ini
    /// &lt;= fec_fin.
    /// </summary>
    public class Bitacora
    {
	/// <summary>
	/// Several of these names (id_oper, id_modulo, id_app, id_datos, id_opc, filtro) also appear as
	/// fields on Cache. The ints and DateTimes are value types, so copying between the two objects
	/// copies values, and later changes to one do not show up on the other.
	/// </summary>
	private int _id_oper;
	private DateTime _fec_ini;
	private DateTime _fec_fin;
	private string _filtro;
	private int _id_modulo;
	private int _id_app;
	private int _id_datos;
	private int _id_opc;

        public Bitacora()
        {

        }

        /// <summary>
        /// fec_ini and fec_fin are stored in whatever order they are given. A caller passing them
        /// reversed gets an object whose start date is after its end date.
        /// </summary>
        public Bitacora(int id_oper, DateTime fec_ini, DateTime fec_fin, string filtro, int id_modulo, int id_app, int id_datos, int id_opc)
        {
            this.id_oper = id_oper;
            this.fec_ini = fec_ini;
            this.fec_fin = fec_fin;
            this.filtro = filtro;
            this.id_modulo = id_modulo;
            this.id_app = id_app;
            this.id_datos = id_datos;
            this.id_opc = id_opc;
        }

        public int id_oper
        {
            set { this._id_oper = value; }
            get { return this._id_oper; }
        }

        public DateTime fec_ini
        {
            set { this._fec_ini = value; }
            get { return this._fec_ini; }
        }

        public DateTime fec_fin
        {
            set { this._fec_fin = value; }
            get { return this._fec_fin; }
        }

        /// <summary>
        /// This starts as null here, while Cache.filtro starts as an empty string. Code that moves
        /// values between the two can therefore meet either form.
        /// </summary>
        public string filtro
        {
            set { this._filtro = value; }
            get { return this._filtro; }
        }

        public int id_modulo
        {
            set { this._id_modulo = value; }
            get { return this._id_modulo; }
        }

        public int id_app
        {
            set { this._id_app = value; }
            get { return this._id_app; }
        }

        public int id_datos
        {
            set { this._id_datos = value; }
            get { return this._id_datos; }
        }

        public int id_opc
        {
            set { this._id_opc = value; }
            get { return this._id_opc; }
        }
    }

    /// <summary>
    /// This holds per-user state whose field initializers are run once, when the object is created.
    /// Date fields such as FrontInicio or FrontAno are fixed at that moment and do not move forward
    /// while the cached entry lives on. For example, an entry created during 2024 keeps FrontAno =
    /// 2024 and FrontAno2 = 2023 until these fields are set again.
    /// </summary>
    public class Cache
    {
        /// <summary>
        /// GetCache writes this right after construction and compares only this field when it
        /// searches. No other field plays any part in finding a user's entry.
        /// </summary>
        public int IdUsuario;
        public string Nombre = "";
        /// <summary>
        /// The default is 60. The unit depends on whatever code reads this field.
        /// </summary>
        public int tiempo_sesion = 60;
        /// <summary>
        /// This starts as the literal "Fall". IdTheme is a separate int that starts at 0, and
        /// nothing here keeps the two consistent.
        /// </summary>
        public string Theme = "Fall";
        /// <summary>
        /// IdDatosIPM and IdDatosACC have no initializer, so each starts at 0. No constructor logic
        /// sets them.
        /// </summary>
        public int IdDatosIPM;
        public int IdDatosACC;
        public int IdTheme;

        /// <summary>
        /// These connection-related strings start out empty rather than null, so string operations
        /// on a new Cache do not throw.
        /// </summary>
        public string DB_USER_ACC = "";
        public string DB_PASS_ACC = "";
        public string DB_USER_IPM = "";
        public string DB_PASS_IPM = "";
        public string SEVEN_IPM_DB = "";
        public string SEVEN_ACC_DB = "";
        public string ODBC_IPM = "";

        /// <summary>
        /// FrontAno2 is always computed as one less than FrontAno at construction. Changing
        /// FrontAno later does not update FrontAno2.
        /// </summary>
        public int FrontAno = DateTime.Today.Year;
        public int FrontAno2 = DateTime.Today.Year - 1;
        /// <summary>
        /// FrontMoneda and FrontTipoBooking have no initializer. The fields below that have an
        /// explicit = 0 start with exactly the same value, so the = 0 changes nothing.
        /// </summary>
        public int FrontMoneda;
        /// <summary>
        /// This is a float, not decimal, unlike Moneda.tasa, so rates copied here can lose
        /// precision.
        /// </summary>
        public float FrontTasa = 0;
        public int FrontTipoBooking;
        public int FrontUsuario = 0;
        public int FrontModoPlazosPrep = 0;
        public int Front_id_agen = 0;
        public int Front_id_merc = 0;
        public int Front_id_cont = 0;
        public int FrontESEXOrden = 0;
        public bool FrontAgrupMeses = false;
        /// <summary>
        /// Front_incl_pend has no initializer, while the next field has = false. Both start false,
        /// just like FrontAgrupMeses.
        /// </summary>
        public bool Front_incl_pend;
        public bool Front_incl_pend_hist = false;
        /// <summary>
        /// This starts at 1, unlike FrontESEXOrden, which starts at 0. Code that reads an untouched
        /// Cache will therefore see different defaults for the two order fields.
        /// </summary>
        public int FrontExplotacionOrden = 1;
        /// <summary>
        /// The default window runs from the day before creation to 19 days after it. For example,
        /// an entry created on day D gets FrontInicio = D-1 and FrontFin = D+19, which is a 20-day
        /// span.
        /// </summary>
        public DateTime FrontInicio = DateTime.Today.AddDays(-1);
        public DateTime FrontFin = DateTime.Today.AddDays(19);
        /// <summary>
        /// This starts on the creation day. FrontFechaPronost2 is computed from DateTime.Today on
        /// its own, not from this field, so assigning a new FrontFechaPronost later does not move
        /// FrontFechaPronost2.
        /// </summary>
        public DateTime FrontFechaPronost = DateTime.Today;
        /// <summary>
        /// This is the same calendar day one year before FrontFechaPronost. AddYears clamps Feb 29
        /// to Feb 28 in a non-leap year.
        /// </summary>
        public DateTime FrontFechaPronost2 = DateTime.Today.AddYears(-1);
        /// <summary>
        /// Because each initializer reads DateTime.Today separately, an object built across local
        /// midnight can hold dates from two different days. RPT_Ven_Inicio, RPT_Ven_Final, inicio
        /// and final otherwise all start on the creation day.
        /// </summary>
        public DateTime RPT_Ven_Inicio = DateTime.Today;
        public DateTime RPT_Ven_Final = DateTime.Today;
        /// <summary>
        /// These five ids have no initializer, so each starts at 0. They are separate from the
        /// matching fields of any Bitacora object.
        /// </summary>
        public int id_oper;
        public int id_modulo;
        public int id_app;
        public int id_opc;
        public int id_datos;
        public DateTime inicio = DateTime.Today;
        public DateTime final = DateTime.Today;
        public string filtro = "";
        /// <summary>
        /// This starts as an empty string. Nothing here checks its format.
        /// </summary>
        public string UsrIP = "";

        /// <summary>
        /// The body is empty. All of the defaults come from the field initializers above, which C#
        /// runs before the constructor body.
        /// </summary>
        public Cache() { }

    }

    /// <summary>
    /// MainCache declares only static members, so all callers work through the class itself.
    /// Creating an instance would give access to nothing extra.
    /// </summary>
    public class MainCache
    {
      /// <summary>
      /// Caches is a static list, so every caller in the process shares it, and entries are never
      /// removed. List&lt;T&gt; has no locking of its own: GetCache holds the list's lock from the
      /// lookup to the Add, and whoever else changes the list takes the same lock.
      /// </summary>
      public static List<Cache> Caches = new List<Cache>();

      /// <summary>
      /// Returns the existing Cache for IdUsuario, or creates and registers a new one with default
      /// values. It never returns null. Any id is accepted, including 0 and negatives, and each
      /// distinct id adds one entry that stays for the life of the process.
      /// </summary>
      public static Cache GetCache(int IdUsuario)
      {
          // The lock is taken on the list object itself, so the search and the Add happen as one
          // step. Without it, two threads asking for the same new id at once could both miss and
          // then both append an entry.
          lock (Caches)
          {
              // This is a linear scan in insertion order, so the cost grows with the number of
              // distinct users seen. If duplicate ids ever get in, the first one added is the one
              // always returned.
              foreach (var c in Caches)
              {
                  // Example: with entries for ids 5 and 9 already present, GetCache(9) checks 5,
                  // then 9, and returns the second entry. GetCache(12) checks both, falls through
                  // the loop, and appends a third entry.
                  if (c.IdUsuario == IdUsuario)
                  {
                      return c;
                  }
              }
              // The new entry is added before it is returned, so a second call with the same id finds
              // this same instance. Because callers get the shared object itself, changes they make to
              // it are seen by later lookups for that user.
              Cache n = new Cache();
              // The id is set before the Add. The lock is still held at that point, so no other
              // GetCache call can see the new entry before its IdUsuario is set.
              n.IdUsuario = IdUsuario;
              Caches.Add(n);
              return n;
          }
      }
    }

    /// <summary>
    /// The printer names default to null, and Captcha defaults to false, when built with the
    /// parameterless constructor.
    /// </summary>
    public class Config
    {
	/// <summary>
	/// Several fields use String rather than string. These are two names for the same System.String
	/// type, so they behave identically.
	/// </summary>
	private int _IdConfiguracion;
	private String _impresora_sys;
	private String _impresora_sys_cheq;
	private String _impresora_sys_fact;
	private String _impresora_sys_rec;
	/// <summary>
	/// This is a plain bool that defaults to false. Nothing in this class reads it.
	/// </summary>
	private bool _Captcha;

        public Config()
        {

        }

        /// <summary>
        /// Four printer-name strings come in a row, so the compiler will not catch arguments given
        /// in the wrong order. Each one is stored as given, including null.
        /// </summary>
        public Config(int IdConfiguracion, string impresora_sys, string impresora_sys_cheq, string impresora_sys_fact, string impresora_sys_rec, bool Captcha)
        {
            this.IdConfiguracion = IdConfiguracion;
            this.impresora_sys = impresora_sys;
            this.impresora_sys_cheq = impresora_sys_cheq;
            this.impresora_sys_fact = impresora_sys_fact;
            this.impresora_sys_rec = impresora_sys_rec;
            this.Captcha = Captcha;
        }

        public int IdConfiguracion
        {
            set { this._IdConfiguracion = value; }
            get { return this._IdConfiguracion; }
        }

        public String impresora_sys
        {
            set { this._impresora_sys = value; }
            get { return this._impresora_sys; }
        }

        public String impresora_sys_cheq
        {
            set { this._impresora_sys_cheq = value; }
            get { return this._impresora_sys_cheq; }
        }

        public String impresora_sys_fact
        {
            set { this._impresora_sys_fact = value; }
            get { return this._impresora_sys_fact; }
        }

        public String impresora_sys_rec
        {
            set { this._impresora_sys_rec = value; }
            get { return this._impresora_sys_rec; }
        }

        public bool Captcha
        {
            set { this._Captcha = value; }
            get { return this._Captcha; }
        }
    }

    /// <summary>
    /// The printer names default to null when built with the parameterless constructor.
    /// </summary>
    public class ConfigUsuario
    {
	/// <summary>
	/// This keeps its own four printer strings, with the same names minus the _sys part, keyed by
	/// IdOperador. It holds values separate from Config, and nothing here falls back to the Config
	/// values when these are null.
	/// </summary>
	private int _IdOperador;
	private string _impresora;
	private string _impresora_cheq;
	private string _impresora_fact;
	private string _impresora_rec;

        public ConfigUsuario()
        {

        }

        /// <summary>
        /// The arguments are assigned through the setters in declaration order, with no checks.
        /// </summary>
        public ConfigUsuario(int IdOperador, string impresora, string impresora_cheq, string impresora_fact, string impresora_rec)
        {
            this.IdOperador = IdOperador;
            this.impresora = impresora;
            this.impresora_cheq = impresora_cheq;
            this.impresora_fact = impresora_fact;
            this.impresora_rec = impresora_rec;
        }

        public int IdOperador
        {
            set { this._IdOperador = value; }
            get { return this._IdOperador; }
        }

        public string impresora
        {
            set { this._impresora = value; }
            get { return this._impresora; }
        }

        public string impresora_cheq
        {
            set { this._impresora_cheq = value; }
            get { return this._impresora_cheq; }
        }

        public string impresora_fact
        {
            set { this._impresora_fact = value; }
            get { return this._impresora_fact; }
        }

        public string impresora_rec
        {
            set { this._impresora_rec = value; }
            get { return this._impresora_rec; }
        }
    }

    /// <summary>
    /// This is a mutable data holder for a data source's connection values, which the application
    /// stores as plain strings. All strings default to null.
    /// </summary>
    public class Dato
    {
	private int _id_datos;
	/// <summary>
	/// id_juego has the same name as Entidad.id_juego, but here it is only an int. This class keeps
	/// no reference to an Entidad object.
	/// </summary>
	private int _id_juego;
	private int _id_modulo;
	private string _base_datos;
	private string _origen_datos;
	private string _password;
	private string _login;
	private string _servidor;
	private string _descripcion;
	/// <summary>
	/// backup_antes and backup_desp are plain strings. Nothing in this class parses, runs or checks
	/// them.
	/// </summary>
	private string _backup_antes;
	private string _backup_desp;
	private string _linked_server;
	private int _eliminado;

        public Dato()
        {

        }

        /// <summary>
        /// This takes thirteen arguments in declaration order. Nine of them are strings, so strings
        /// given in the wrong order still compile and are stored in the wrong properties.
        /// </summary>
        public Dato(int id_datos, int id_juego, int id_modulo, string base_datos, string origen_datos, string password, string login, string servidor, string descripcion, string backup_antes, string backup_desp, string linked_server, int eliminado)
        {
            this.id_datos = id_datos;
            this.id_juego = id_juego;
            this.id_modulo = id_modulo;
            this.base_datos = base_datos;
            this.origen_datos = origen_datos;
            this.password = password;
            this.login = login;
            this.servidor = servidor;
            this.descripcion = descripcion;
            this.backup_antes = backup_antes;
            this.backup_desp = backup_desp;
            this.linked_server = linked_server;
            this.eliminado = eliminado;
        }

        public int id_datos
        {
            set { this._id_datos = value; }
            get { return this._id_datos; }
        }

        public int id_juego
        {
            set { this._id_juego = value; }
            get { return this._id_juego; }
        }

        public int id_modulo
        {
            set { this._id_modulo = value; }
            get { return this._id_modulo; }
        }

        public string base_datos
        {
            set { this._base_datos = value; }
            get { return this._base_datos; }
        }

        public string origen_datos
        {
            set { this._origen_datos = value; }
            get { return this._origen_datos; }
        }

        public string password
        {
            set { this._password = value; }
            get { return this._password; }
        }

        public string login
        {
            set { this._login = value; }
            get { return this._login; }
        }

        public string servidor
        {
            set { this._servidor = value; }
            get { return this._servidor; }
        }

        public string descripcion
        {
            set { this._descripcion = value; }
            get { return this._descripcion; }
        }

        public string backup_antes
        {
            set { this._backup_antes = value; }
            get { return this._backup_antes; }
        }

        public string backup_desp
        {
            set { this._backup_desp = value; }
            get { return this._backup_desp; }
        }

        public string linked_server
        {
            set { this._linked_server = value; }
            get { return this._linked_server; }
        }

        public int eliminado
        {
            set { this._eliminado = value; }
            get { return this._eliminado; }
        }
    }

    /// <summary>
    /// This holds two int ids and a description. id_modulo is a bare int, not a reference to a
    /// Modulo object.
    /// </summary>
    public class Aplicacion
    {
	private int _id_app;
	private int _id_modulo;
	private string _desc_app;

        public Aplicacion()
        {

        }

        /// <summary>
        /// The arguments are stored through the setters unchanged.
        /// </summary>
        public Aplicacion(int id_app, int id_modulo, string desc_app)
        {
            this.id_app = id_app;
            this.id_modulo = id_modulo;
            this.desc_app = desc_app;
        }

        public int id_app
        {
            set { this._id_app = value; }
            get { return this._id_app; }
        }

        public int id_modulo
        {
            set { this._id_modulo = value; }
            get { return this._id_modulo; }
        }

        public string desc_app
        {
            set { this._desc_app = value; }
            get { return this._desc_app; }
        }
    }

    public class Modulo
    {
	private int _id_modulo;
	private string _desc_modulo;
	/// <summary>
	/// conexion and base_datos are kept exactly as given. This class neither opens nor checks the
	/// connection they describe.
	/// </summary>
	private string _conexion;
	private string _base_datos;
	private bool _activo;

        public Modulo()
        {

        }

        /// <summary>
        /// The setters store each argument as given. activo is false unless the caller passes true.
        /// </summary>
        public Modulo(int id_modulo, string desc_modulo, string conexion, string base_datos, bool activo)
        {
            this.id_modulo = id_modulo;
            this.desc_modulo = desc_modulo;
            this.conexion = conexion;
            this.base_datos = base_datos;
            this.activo = activo;
        }

        public int id_modulo
        {
            set { this._id_modulo = value; }
            get { return this._id_modulo; }
        }

        public string desc_modulo
        {
            set { this._desc_modulo = value; }
            get { return this._desc_modulo; }
        }

        public string conexion
        {
            set { this._conexion = value; }
            get { return this._conexion; }
        }

        public string base_datos
        {
            set { this._base_datos = value; }
            get { return this._base_datos; }
        }

        public bool activo
        {
            set { this._activo = value; }
            get { return this._activo; }
        }
    }

    /// <summary>
    /// porc_impu is a decimal, so values keep exact base-10 precision. Nothing here limits its
    /// range.
    /// </summary>
    public class Impuesto
    {
	private int _id_impu;
	private string _desc_impu;
	private decimal _porc_impu;
	/// <summary>
	/// afecta_cange and apli_sup are independent bools. Neither one changes how porc_impu is
	/// stored.
	/// </summary>
	private bool _afecta_cange;
	/// <summary>
	/// This is a plain int. Nothing here orders or limits the values, so two taxes may share the
	/// same nivel.
	/// </summary>
	private int _nivel;
	private bool _apli_sup;
	private bool _eliminado;

        public Impuesto()
        {

        }

        /// <summary>
        /// porc_impu is stored as the exact decimal passed in. For example, 13.5m stays 13.5m, and
        /// no scaling between a percentage and a fraction happens here.
        /// </summary>
        public Impuesto(int id_impu, string desc_impu, decimal porc_impu, bool afecta_cange, int nivel, bool apli_sup, bool eliminado)
        {
            this.id_impu = id_impu;
            this.desc_impu = desc_impu;
            this.porc_impu = porc_impu;
            this.afecta_cange = afecta_cange;
            this.nivel = nivel;
            this.apli_sup = apli_sup;
            this.eliminado = eliminado;
        }

        public int id_impu
        {
            set { this._id_impu = value; }
            get { return this._id_impu; }
        }

        public string desc_impu
        {
            set { this._desc_impu = value; }
            get { return this._desc_impu; }
        }

        public decimal porc_impu
        {
            set { this._porc_impu = value; }
            get { return this._porc_impu; }
        }

        public bool afecta_cange
        {
            set { this._afecta_cange = value; }
            get { return this._afecta_cange; }
        }

        public int nivel
        {
            set { this._nivel = value; }
            get { return this._nivel; }
        }

        public bool apli_sup
        {
            set { this._apli_sup = value; }
            get { return this._apli_sup; }
        }

        public bool eliminado
        {
            set { this._eliminado = value; }
            get { return this._eliminado; }
        }
    }

    public class Nacionalidad
    {
	private int _id_naci;
	/// <summary>
	/// The field and property named nacionalidad differ only in case from the class Nacionalidad.
	/// C# treats them as distinct names, so this.nacionalidad refers to the property, not the type.
	/// </summary>
	private string _nacionalidad;
	private string _desc_nac;
	private bool _eliminado;

        public Nacionalidad()
        {

        }

        /// <summary>
        /// The arguments are stored through the setters with no checks. nacionalidad and desc_nac
        /// are both strings, so swapped arguments compile.
        /// </summary>
        public Nacionalidad(int id_naci, string nacionalidad, string desc_nac, bool eliminado)
        {
            this.id_naci = id_naci;
            this.nacionalidad = nacionalidad;
            this.desc_nac = desc_nac;
            this.eliminado = eliminado;
        }

        public int id_naci
        {
            set { this._id_naci = value; }
            get { return this._id_naci; }
        }

        public string nacionalidad
        {
            set { this._nacionalidad = value; }
            get { return this._nacionalidad; }
        }

        public string desc_nac
        {
            set { this._desc_nac = value; }
            get { return this._desc_nac; }
        }

        public bool eliminado
        {
            set { this._eliminado = value; }
            get { return this._eliminado; }
        }
    }

    /// <summary>
    /// tasa and comision are decimal, and decimales is a plain int with no range check.
    /// </summary>
    public class Moneda
    {
	private int _id_mone;
	private string _cod_mone;
	private string _desc_mone;
	private decimal _tasa;
	private decimal _comision;
	private int _decimales;
	private bool _convertible;
	private bool _facturable;
	/// <summary>
	/// This defaults to DateTime.MinValue when not set. The setters of tasa and comision do not
	/// touch it, so changing a rate leaves fecha_ult unchanged unless the caller updates it too.
	/// </summary>
	private DateTime _fecha_ult;
	/// <summary>
	/// Each Moneda carries its own refer_mone flag. Nothing in this class ensures that only one
	/// currency has it set to true.
	/// </summary>
	private bool _refer_mone;
	private bool _eliminado;

        public Moneda()
        {

        }

        /// <summary>
        /// This takes eleven arguments, and each is stored as given. tasa and comision are adjacent
        /// decimal parameters, so swapped arguments compile.
        /// </summary>
        public Moneda(int id_mone, string cod_mone, string desc_mone, decimal tasa, decimal comision, int decimales, bool convertible, bool facturable, DateTime fecha_ult, bool refer_mone, bool eliminado)
        {
            this.id_mone = id_mone;
            this.cod_mone = cod_mone;
            this.desc_mone = desc_mone;
            this.tasa = tasa;
            this.comision = comision;
            this.decimales = decimales;
            this.convertible = convertible;
            this.facturable = facturable;
            this.fecha_ult = fecha_ult;
            this.refer_mone = refer_mone;
            this.eliminado = eliminado;
        }

        public int id_mone
        {
            set { this._id_mone = value; }
            get { return this._id_mone; }
        }

        public string cod_mone
        {
            set { this._cod_mone = value; }
            get { return this._cod_mone; }
        }

        public string desc_mone
        {
            set { this._desc_mone = value; }
            get { return this._desc_mone; }
        }

        public decimal tasa
        {
            set { this._tasa = value; }
            get { return this._tasa; }
        }

        public decimal comision
        {
            set { this._comision = value; }
            get { return this._comision; }
        }

        public int decimales
        {
            set { this._decimales = value; }
            get { return this._decimales; }
        }

        public bool convertible
        {
            set { this._convertible = value; }
            get { return this._convertible; }
        }

        public bool facturable
        {
            set { this._facturable = value; }
            get { return this._facturable; }
        }

        public DateTime fecha_ult
        {
            set { this._fecha_ult = value; }
            get { return this._fecha_ult; }
        }

        public bool refer_mone
        {
            set { this._refer_mone = value; }
            get { return this._refer_mone; }
        }

        public bool eliminado
        {
            set { this._eliminado = value; }
            get { return this._eliminado; }
        }
    }

    /// <summary>
    /// logo holds the array reference it is given, so changes to that array made elsewhere are
    /// visible through this object.
    /// </summary>
    public class Empresa
    {
	private int _id_entidad;
	private string _nombre;
	/// <summary>
	/// Byte is the System alias for byte, so this field is an ordinary byte array and starts as
	/// null.
	/// </summary>
	private Byte[] _logo;
	private string _direccion1;
	private string _telefonos;
	private string _fax;
	private string _e_mail;
	/// <summary>
	/// This defaults to DateTime.MinValue unless it is set.
	/// </summary>
	private DateTime _fecha_entidad;
	/// <summary>
	/// This is a bare int. It is not tied to any Entidad object or to Entidad.activo.
	/// </summary>
	private int _juego_activo;
	private string _cedula;

        public Empresa()
        {

        }

        public Empresa(int id_entidad, string nombre, Byte[] logo, string direccion1, string telefonos, string fax, string e_mail, DateTime fecha_entidad, int juego_activo, string cedula)
        {
            this.id_entidad = id_entidad;
            this.nombre = nombre;
            this.logo = logo;
            this.direccion1 = direccion1;
            this.telefonos = telefonos;
            this.fax = fax;
            this.e_mail = e_mail;
            this.fecha_entidad = fecha_entidad;
            this.juego_activo = juego_activo;
            this.cedula = cedula;
        }

        public int id_entidad
        {
            set { this._id_entidad = value; }
            get { return this._id_entidad; }
        }

        public string nombre
        {
            set { this._nombre = value; }
            get { return this._nombre; }
        }

        /// <summary>
        /// The getter hands out the stored array itself, not a copy. A caller writing into the
        /// returned array therefore changes this object's logo, and null is allowed.
        /// </summary>
        public Byte[] logo
        {
            set { this._logo = value; }
            get { return this._logo; }
        }

        public string direccion1
        {
            set { this._direccion1 = value; }
            get { return this._direccion1; }
        }

        public string telefonos
        {
            set { this._telefonos = value; }
            get { return this._telefonos; }
        }

        public string fax
        {
            set { this._fax = value; }
            get { return this._fax; }
        }

        public string e_mail
        {
            set { this._e_mail = value; }
            get { return this._e_mail; }
        }

        public DateTime fecha_entidad
        {
            set { this._fecha_entidad = value; }
            get { return this._fecha_entidad; }
        }

        public int juego_activo
        {
            set { this._juego_activo = value; }
            get { return this._juego_activo; }
        }

        public string cedula
        {
            set { this._cedula = value; }
            get { return this._cedula; }
        }
    }

    /// <summary>
    /// Has no parameterless constructor, so all four values must be supplied when an instance is
    /// created.
    /// </summary>
    public class Identidad
    {
        /// <summary>
        /// Two ints and two strings are stored behind plain get/set properties. Values can still be
        /// changed through the setters after construction.
        /// </summary>
        private int _U;
        private string _N;
        private int _D;
        private string _I;

        public int U
        {
            get { return _U; }
            set { _U = value; }
        }

        public string N
        {
            get { return _N; }
            set { _N = value; }
        }

        public int D
        {
            get { return _D; }
            set { _D = value; }
        }

        public string I
        {
            get { return _I; }
            set { _I = value; }
        }

        /// <summary>
        /// Stores the arguments directly into the backing fields, without going through the
        /// property setters.
        /// </summary>
        public Identidad(int U, string N, int D, string I)
        {
            // Writing the fields directly gives the same result as using the setters, since the
            // setters only store the value.
            _U = U;
            _N = N;
            _D = D;
            _I = I;
        }

    }

    /// <summary>
    /// ancho and largo are plain ints. Their unit and valid range are not enforced here.
    /// </summary>
    public class Papel
    {
	private int _id_papel;
	private string _descripcion;
	private int _ancho;
	private int _largo;

        public Papel()
        {

        }

        /// <summary>
        /// ancho and largo are stored as given. Zero, negatives and an ancho larger than largo are
        /// all accepted.
        /// </summary>
        public Papel(int id_papel, string descripcion, int ancho, int largo)
        {
            this.id_papel = id_papel;
            this.descripcion = descripcion;
            this.ancho = ancho;
            this.largo = largo;
        }

        public int id_papel
        {
            set { this._id_papel = value; }
            get { return this._id_papel; }
        }

        public string descripcion
        {
            set { this._descripcion = value; }
            get { return this._descripcion; }
        }

        public int ancho
        {
            set { this._ancho = value; }
            get { return this._ancho; }
        }

        public int largo
        {
            set { this._largo = value; }
            get { return this._largo; }
        }
    }

    public class Entidad
    {
	private int _id_juego;
	private string _descripcion;
	private bool _activo;
	/// <summary>
	/// log_sheet is a separate flag from Opcion.va_log_sheet. This class does not combine the two.
	/// </summary>
	private bool _log_sheet;
	/// <summary>
	/// This is a plain int that defaults to 0, with no range check.
	/// </summary>
	private int _front_principal;

        public Entidad()
        {

        }

        /// <summary>
        /// The arguments are stored through the setters in declaration order, with no checks.
        /// </summary>
        public Entidad(int id_juego, string descripcion, bool activo, bool log_sheet, int front_principal)
        {
            this.id_juego = id_juego;
            this.descripcion = descripcion;
            this.activo = activo;
            this.log_sheet = log_sheet;
            this.front_principal = front_principal;
        }

        public int id_juego
        {
            set { this._id_juego = value; }
            get { return this._id_juego; }
        }

        public string descripcion
        {
            set { this._descripcion = value; }
            get { return this._descripcion; }
        }

        public bool activo
        {
            set { this._activo = value; }
            get { return this._activo; }
        }

        public bool log_sheet
        {
            set { this._log_sheet = value; }
            get { return this._log_sheet; }
        }

        public int front_principal
        {
            set { this._front_principal = value; }
            get { return this._front_principal; }
        }
    }

    public class Terminal
    {
	private int _id_terminal;
	private string _nombre;
	/// <summary>
	/// The property is spelled activa here but activo in Usuario, Modulo and Entidad. Code that
	/// maps properties by name must handle both spellings.
	/// </summary>
	private bool _activa;

        public Terminal()
        {

        }

        /// <summary>
        /// The setters store each argument unchanged. nombre may be null or empty.
        /// </summary>
        public Terminal(int id_terminal, string nombre, bool activa)
        {
            this.id_terminal = id_terminal;
            this.nombre = nombre;
            this.activa = activa;
        }

        public int id_terminal
        {
            set { this._id_terminal = value; }
            get { return this._id_terminal; }
        }

        public string nombre
        {
            set { this._nombre = value; }
            get { return this._nombre; }
        }

        public bool activa
        {
            set { this._activa = value; }
            get { return this._activa; }
        }
    }
}
