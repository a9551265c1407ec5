using System;
using System.Data;
using Maestro;

namespace CyteLin.Business
{
    public class HTMLSelects
    {
        /// <summary>
        /// FUNCIONES PARA BARRAS TIPO SELECT
        /// </summary>
        public static String JuegosDatos()
        {
            DataTable tbDatos = Logica.GetComboJuegosDatos();
            DataTable tbSelect = new DataTable();

            tbSelect.Columns.Add(new DataColumn("id_juego"));
            tbSelect.Columns.Add(new DataColumn("descripcion"));

            // Rows are copied in the order Logica returns them and only the two named columns are
            // kept. If a source column is missing, the DataRow indexer throws.
            foreach (DataRow drFila in tbDatos.Rows)
            {
                DataRow drNuevaFila = tbSelect.NewRow();

                drNuevaFila["id_juego"]      = drFila["id_juego"];
                drNuevaFila["descripcion"]   = drFila["descripcion"];
                tbSelect.Rows.Add(drNuevaFila);
            }

            // The script string reads $('#cbJuegos'), matching the control name passed just before
            // it, so the two must change together. The trailing 0 and 180 sit in the positions
            // that other Generar calls fill with Elegir and Ancho.
            return (HTMLSelect.Generar(tbSelect, 0, false, "cbJuegos", "mostrarAjaxDatos($('#cbJuegos').val());", 0, 180));
        }
        /// <summary>
        /// Uses the same copy as JuegosDatos for id_datos and descripcion, filtered by IdJuego, but
        /// renders through GenerarOptions under the name cbDatos with an empty script string.
        /// </summary>
        public static String Datos(int IdJuego)
        {
            DataTable tbDatos = Logica.GetComboDatos(IdJuego);
            DataTable tbSelect = new DataTable();

            tbSelect.Columns.Add(new DataColumn("id_datos"));
            tbSelect.Columns.Add(new DataColumn("descripcion"));

            foreach (DataRow drFila in tbDatos.Rows)
            {
                DataRow drNuevaFila = tbSelect.NewRow();

                drNuevaFila["id_datos"] = drFila["id_datos"];
                drNuevaFila["descripcion"] = drFila["descripcion"];
                tbSelect.Rows.Add(drNuevaFila);
            }

            return (HTMLSelect.GenerarOptions(tbSelect, 0, false, "cbDatos", "", 0, 180));
        }
        /// <summary>
        /// Sellink, Elegir and Ancho are passed through to HTMLSelect.Generar unchanged.
        /// Identificador is appended to the control name, so suffixes A and B yield cbOperadorA and
        /// cbOperadorB.
        /// </summary>
        public static String Operadores(String sellink, int Elegir, String Identificador, int Ancho)
        {
            DataTable tbDatos = Logica.GetOperadores();
            DataTable tbSelect = new DataTable();

            tbSelect.Columns.Add(new DataColumn("id_oper"));
            tbSelect.Columns.Add(new DataColumn("nombre"));

            DataRow drNuevaFila = tbSelect.NewRow();
            drNuevaFila["id_oper"] = 0;
            drNuevaFila["nombre"] = "[Todos]";
            tbSelect.Rows.Add(drNuevaFila);

            foreach (DataRow drFila in tbDatos.Rows)
            {
                drNuevaFila = tbSelect.NewRow();

                drNuevaFila["id_oper"] = drFila["id_oper"];
                // Each label joins two source columns, so nombre X with descripcion Y gives "X -
                // Y". A null column contributes an empty string to the concatenation.
                drNuevaFila["nombre"] = drFila["nombre"] + " - " + drFila["descripcion"];
                tbSelect.Rows.Add(drNuevaFila);
            }

            return (HTMLSelect.Generar(tbSelect, 0, false, "cbOperador" + Identificador, sellink, Elegir, Ancho));
        }
        public static String Aplicaciones(int id_modulo)
        {
            DataTable tbDatos = Logica.GetAplicaciones(id_modulo);
            DataTable tbSelect = new DataTable();

            tbSelect.Columns.Add(new DataColumn("id_app"));
            tbSelect.Columns.Add(new DataColumn("desc_app"));

            DataRow drNuevaFila = tbSelect.NewRow();
            drNuevaFila["id_app"] = 0;
            drNuevaFila["desc_app"] = "[Todos]";
            tbSelect.Rows.Add(drNuevaFila);

            foreach (DataRow drFila in tbDatos.Rows)
            {
                drNuevaFila = tbSelect.NewRow();

                drNuevaFila["id_app"] = drFila["id_app"];
                drNuevaFila["desc_app"] = drFila["desc_app"];
                tbSelect.Rows.Add(drNuevaFila);
            }

            return (HTMLSelect.GenerarOptions(tbSelect, 0, false, "", "", 0, 0));
        }
        public static String DatosLog(int id_modulo)
        {
            DataTable tbDatos = Logica.GetDatos(id_modulo);
            DataTable tbSelect = new DataTable();

            tbSelect.Columns.Add(new DataColumn("id_datos"));
            tbSelect.Columns.Add(new DataColumn("base_datos"));

            DataRow drNuevaFila = tbSelect.NewRow();
            drNuevaFila["id_datos"] = 0;
            drNuevaFila["base_datos"] = "[Todos]";
            tbSelect.Rows.Add(drNuevaFila);

            foreach (DataRow drFila in tbDatos.Rows)
            {
                drNuevaFila = tbSelect.NewRow();

                drNuevaFila["id_datos"] = drFila["id_datos"];
                // Label example: base_datos B1, descripcion "Ventas  " and servidor S1 give "B1
                // (Ventas) - S1". TrimEnd removes only trailing spaces of descripcion, and a null
                // descripcion gives "B1 () - S1".
                drNuevaFila["base_datos"] = drFila["base_datos"] + " (" + drFila["descripcion"].ToString().TrimEnd() + ") - " + drFila["servidor"];
                tbSelect.Rows.Add(drNuevaFila);
            }

            return (HTMLSelect.GenerarOptions(tbSelect, 0, false, "", "", 0, 0));
        }
        public static String Opciones(int id_app)
        {
            DataTable tbDatos = Logica.GetOpciones(id_app);
            DataTable tbSelect = new DataTable();

            tbSelect.Columns.Add(new DataColumn("id_opc"));
            tbSelect.Columns.Add(new DataColumn("desc_opc"));

            DataRow drNuevaFila = tbSelect.NewRow();
            drNuevaFila["id_opc"] = 0;
            drNuevaFila["desc_opc"] = "[Todos]";
            tbSelect.Rows.Add(drNuevaFila);

            foreach (DataRow drFila in tbDatos.Rows)
            {
                drNuevaFila = tbSelect.NewRow();

                drNuevaFila["id_opc"] = drFila["id_opc"];
                drNuevaFila["desc_opc"] = drFila["desc_opc"];
                tbSelect.Rows.Add(drNuevaFila);
            }

            return (HTMLSelect.GenerarOptions(tbSelect, 0, false, "", "", 0, 0));
        }
        public static String Get_BasesFrontCombo(String sellink, int Elegir, String Identificador, int Ancho)
        {
            DataTable tbDatos = Logica.Get_BasesFrontCombo();
            DataTable tbSelect = new DataTable();

            tbSelect.Columns.Add(new DataColumn("id"));
            tbSelect.Columns.Add(new DataColumn("descripcion"));

            DataRow drNuevaFila = tbSelect.NewRow();
            drNuevaFila["id"] = 0;
            drNuevaFila["descripcion"] = "";
            tbSelect.Rows.Add(drNuevaFila);

            foreach (DataRow drFila in tbDatos.Rows)
            {
                drNuevaFila = tbSelect.NewRow();

                drNuevaFila["id"] = drFila["id_datos"];
                // Label example: descripcion D with des_juego J gives "D - (J)".
                drNuevaFila["descripcion"] = drFila["descripcion"] + " - (" + drFila["des_juego"] + ")";
                tbSelect.Rows.Add(drNuevaFila);
            }

            return (HTMLSelect.Generar(tbSelect, 0, false, "cbBasesFront" + Identificador, sellink, Elegir, Ancho));
        }
        /// <summary>
        /// Builds the same rows as Get_BasesFrontCombo, empty first row included, but returns the
        /// table instead of markup.
        /// </summary>
        public static DataTable Get_BasesFrontCombo_JQ()
        {
            DataTable tbDatos  = Logica.Get_BasesFrontCombo();
            DataTable tbSelect = new DataTable();

            tbSelect.Columns.Add(new DataColumn("id"));
            tbSelect.Columns.Add(new DataColumn("descripcion"));

            DataRow drNuevaFila = tbSelect.NewRow();
            drNuevaFila["id"] = 0;
            drNuevaFila["descripcion"] = "";
            tbSelect.Rows.Add(drNuevaFila);

            foreach (DataRow drFila in tbDatos.Rows)
            {
                drNuevaFila = tbSelect.NewRow();

                drNuevaFila["id" ]          = drFila["id_datos"];
                drNuevaFila["descripcion"]  = drFila["descripcion"] + " - (" + drFila["des_juego"] + ")";
                tbSelect.Rows.Add(drNuevaFila);
            }

            return (tbSelect);
        }
        /// <summary>
        /// Unlike the front list, no leading row is added, so the list holds only the queried rows.
        /// Each label is descripcion followed by des_modulo in parentheses.
        /// </summary>
        public static String Get_BasesEnlaceCombo(String sellink, int Elegir, String Identificador, int Ancho)
        {
            DataTable tbDatos = Logica.Get_BasesEnlaceCombo();
            DataTable tbSelect = new DataTable();

            tbSelect.Columns.Add(new DataColumn("id"));
            tbSelect.Columns.Add(new DataColumn("descripcion"));

            DataRow drNuevaFila = tbSelect.NewRow();

            foreach (DataRow drFila in tbDatos.Rows)
            {
                drNuevaFila = tbSelect.NewRow();

                drNuevaFila["id"] = drFila["id_datos"];
                drNuevaFila["descripcion"] = drFila["descripcion"] + " - (" + drFila["des_modulo"] + ")";
                tbSelect.Rows.Add(drNuevaFila);
            }

            return (HTMLSelect.Generar(tbSelect, 0, false, "cbBasesEnlace" + Identificador, sellink, Elegir, Ancho));
        }
        /// <summary>
        /// Produces the same rows as Get_BasesEnlaceCombo, returned as a table.
        /// </summary>
        public static DataTable Get_BasesEnlaceCombo_JQ()
        {
            DataTable tbDatos = Logica.Get_BasesEnlaceCombo();
            DataTable tbSelect = new DataTable();

            tbSelect.Columns.Add(new DataColumn("id"));
            tbSelect.Columns.Add(new DataColumn("descripcion"));

            DataRow drNuevaFila = tbSelect.NewRow();

            foreach (DataRow drFila in tbDatos.Rows)
            {
                drNuevaFila = tbSelect.NewRow();

                drNuevaFila["id"]           = drFila["id_datos"];
                drNuevaFila["descripcion"]  = drFila["descripcion"] + " - (" + drFila["des_modulo"] + ")";
                tbSelect.Rows.Add(drNuevaFila);
            }

            return (tbSelect);
        }
        /// <summary>
        /// Keeps three columns: it maps id_oper to id and copies nombre and descripcion separately
        /// rather than joining them into one label. No leading row is added.
        /// </summary>
        public static String Get_UsuariosCombo(String sellink, int Elegir, String Identificador, int Ancho)
        {
            DataTable tbDatos = Logica.Get_UsuarioCombo();
            DataTable tbSelect = new DataTable();

            tbSelect.Columns.Add(new DataColumn("id"));
            tbSelect.Columns.Add(new DataColumn("nombre"));
            tbSelect.Columns.Add(new DataColumn("descripcion"));

            DataRow drNuevaFila = tbSelect.NewRow();

            foreach (DataRow drFila in tbDatos.Rows)
            {
                drNuevaFila = tbSelect.NewRow();

                drNuevaFila["id"] = drFila["id_oper"];
                drNuevaFila["nombre"] = drFila["nombre"];
                drNuevaFila["descripcion"] = drFila["descripcion"] ;
                tbSelect.Rows.Add(drNuevaFila);
            }

            return (HTMLSelect.Generar(tbSelect, 0, false, "cbPlantillas" + Identificador, sellink, Elegir, Ancho));
        }
        /// <summary>
        /// Builds the same three-column table as Get_UsuariosCombo and returns it without
        /// rendering.
        /// </summary>
        public static DataTable Get_UsuariosCombo_JQ()
        {
            DataTable tbDatos  = Logica.Get_UsuarioCombo();
            DataTable tbSelect = new DataTable();

            tbSelect.Columns.Add(new DataColumn("id"));
            tbSelect.Columns.Add(new DataColumn("nombre"));
            tbSelect.Columns.Add(new DataColumn("descripcion"));

            DataRow drNuevaFila = tbSelect.NewRow();

            foreach (DataRow drFila in tbDatos.Rows)
            {
                drNuevaFila = tbSelect.NewRow();

                drNuevaFila["id"]           = drFila["id_oper"];
                drNuevaFila["nombre"]       = drFila["nombre"];
                drNuevaFila["descripcion"]  = drFila["descripcion"];
                tbSelect.Rows.Add(drNuevaFila);
            }

            return (tbSelect);
        }
        /// <summary>
        /// Maps id_tip_oper to id and joins nombre and descripcion as "nombre - (descripcion)",
        /// with no leading row.
        /// </summary>
        public static String Get_PlantillasCombo(String sellink, int Elegir, String Identificador, int Ancho)
        {
            DataTable tbDatos  = Logica.Get_PlantillasCombo();
            DataTable tbSelect = new DataTable();

            tbSelect.Columns.Add(new DataColumn("id"));
            tbSelect.Columns.Add(new DataColumn("descripcion"));

            DataRow drNuevaFila = tbSelect.NewRow();

            foreach (DataRow drFila in tbDatos.Rows)
            {
                drNuevaFila = tbSelect.NewRow();

                drNuevaFila["id"] = drFila["id_tip_oper"];
                drNuevaFila["descripcion"] = drFila["nombre"] + " - (" + drFila["descripcion"] + ")";
                tbSelect.Rows.Add(drNuevaFila);
            }

            return (HTMLSelect.Generar(tbSelect, 0, false, "cbPlantillas" + Identificador, sellink, Elegir, Ancho));
        }
        /// <summary>
        /// Produces the same rows as Get_PlantillasCombo, returned as a table.
        /// </summary>
        public static DataTable Get_PlantillasCombo_JQ()
        {
            DataTable tbDatos  = Logica.Get_PlantillasCombo();
            DataTable tbSelect = new DataTable();

            tbSelect.Columns.Add(new DataColumn("id"));
            tbSelect.Columns.Add(new DataColumn("descripcion"));

            DataRow drNuevaFila = tbSelect.NewRow();

            foreach (DataRow drFila in tbDatos.Rows)
            {
                drNuevaFila             = tbSelect.NewRow();
                drNuevaFila["id"]       = drFila["id_tip_oper"];
                drNuevaFila["descripcion"] = drFila["nombre"] + " - (" + drFila["descripcion"] + ")";
                tbSelect.Rows.Add(drNuevaFila);
            }

            return (tbSelect);
        }
        /// <summary>
        /// Maps id_terminal to id and nombre to descripcion, with no leading row. The control name
        /// is cbTerminales followed by Identificador.
        /// </summary>
        public static String Get_TerminalCombo(String sellink, int Elegir, String Identificador, int Ancho)
        {
            DataTable tbDatos = Logica.Get_TerminalCombo();
            DataTable tbSelect = new DataTable();

            tbSelect.Columns.Add(new DataColumn("id"));
            tbSelect.Columns.Add(new DataColumn("descripcion"));

            DataRow drNuevaFila = tbSelect.NewRow();

            foreach (DataRow drFila in tbDatos.Rows)
            {
                drNuevaFila = tbSelect.NewRow();

                drNuevaFila["id"] = drFila["id_terminal"];
                drNuevaFila["descripcion"] = drFila["nombre"];
                tbSelect.Rows.Add(drNuevaFila);
            }

            return (HTMLSelect.Generar(tbSelect, 0, false, "cbTerminales" + Identificador, sellink, Elegir, Ancho));
        }
        /// <summary>
        /// Table form of Get_TerminalCombo, with the same mapping and no leading row.
        /// </summary>
        public static DataTable Get_TerminalCombo_JQ()
        {
            DataTable tbDatos  = Logica.Get_TerminalCombo();
            DataTable tbSelect = new DataTable();

            tbSelect.Columns.Add(new DataColumn("id"));
            tbSelect.Columns.Add(new DataColumn("descripcion"));

            DataRow drNuevaFila = tbSelect.NewRow();

            foreach (DataRow drFila in tbDatos.Rows)
            {
                drNuevaFila                    = tbSelect.NewRow();
                drNuevaFila["id"]              = drFila["id_terminal"];
                drNuevaFila["descripcion"]     = drFila["nombre"];
                tbSelect.Rows.Add(drNuevaFila);
            }

            return (tbSelect);
        }
        /// <summary>
        /// Maps id_modulo to id and desc_modulo to descripcion, with no leading row.
        /// </summary>
        public static String Get_ModulosCombo(String sellink, int Elegir, String Identificador, int Ancho)
        {
            DataTable tbDatos  = Logica.Get_ModulosCombo();
            DataTable tbSelect = new DataTable();

            tbSelect.Columns.Add(new DataColumn("id"));
            tbSelect.Columns.Add(new DataColumn("descripcion"));

            DataRow drNuevaFila = tbSelect.NewRow();

            foreach (DataRow drFila in tbDatos.Rows)
            {
                drNuevaFila = tbSelect.NewRow();

                drNuevaFila["id"] = drFila["id_modulo"];
                drNuevaFila["descripcion"] = drFila["desc_modulo"];
                tbSelect.Rows.Add(drNuevaFila);
            }

            return (HTMLSelect.Generar(tbSelect, 0, false, "cbModulos" + Identificador, sellink, Elegir, Ancho));
        }
        /// <summary>
        /// Table form of Get_ModulosCombo.
        /// </summary>
        public static DataTable Get_ModulosCombo_JQ()
        {
            DataTable tbDatos  = Logica.Get_ModulosCombo();
            DataTable tbSelect = new DataTable();

            tbSelect.Columns.Add(new DataColumn("id"));
            tbSelect.Columns.Add(new DataColumn("descripcion"));

            DataRow drNuevaFila = tbSelect.NewRow();

            foreach (DataRow drFila in tbDatos.Rows)
            {
                drNuevaFila             = tbSelect.NewRow();
                drNuevaFila["id"]       = drFila["id_modulo"];
                drNuevaFila["descripcion"] = drFila["desc_modulo"];
                tbSelect.Rows.Add(drNuevaFila);
            }

            return (tbSelect);
        }
        /// <summary>
        /// The module id arrives as a string and is passed unchanged to
        /// Logica.Get_AplicacionesCombo. Rows map id_app to id and desc_app to descripcion.
        /// </summary>
        public static String Get_AplicacionesCombo(String id_modulo, String sellink, int Elegir, String Identificador, int Ancho)
        {
            DataTable tbDatos =Logica.Get_AplicacionesCombo(id_modulo);
            DataTable tbSelect = new DataTable();

            tbSelect.Columns.Add(new DataColumn("id"));
            tbSelect.Columns.Add(new DataColumn("descripcion"));

            DataRow drNuevaFila = tbSelect.NewRow();

            foreach (DataRow drFila in tbDatos.Rows)
            {
                drNuevaFila = tbSelect.NewRow();

                drNuevaFila["id"] = drFila["id_app"];
                drNuevaFila["descripcion"] = drFila["desc_app"];
                tbSelect.Rows.Add(drNuevaFila);
            }

            return (HTMLSelect.Generar(tbSelect, 0, false, "cbAplicaciones" + Identificador, sellink, Elegir, Ancho));
        }
        /// <summary>
        /// Table form of Get_AplicacionesCombo, taking the same string module id.
        /// </summary>
        public static DataTable Get_AplicacionesCombo_JQ(String id_modulo)
        {
            DataTable tbDatos  = Logica.Get_AplicacionesCombo(id_modulo);
            DataTable tbSelect = new DataTable();

            tbSelect.Columns.Add(new DataColumn("id"));
            tbSelect.Columns.Add(new DataColumn("descripcion"));

            DataRow drNuevaFila = tbSelect.NewRow();

            foreach (DataRow drFila in tbDatos.Rows)
            {
                drNuevaFila = tbSelect.NewRow();

                drNuevaFila["id"]           = drFila["id_app"];
                drNuevaFila["descripcion"]  = drFila["desc_app"];
                tbSelect.Rows.Add(drNuevaFila);
            }

            return (tbSelect);
        }
        /// <summary>
        /// Passes id_aplicacion as a string to Logica.Get_OpcionesCombo and maps id_opc to id and
        /// desc_opc to descripcion.
        /// </summary>
        public static String Get_OpcionesCombo(String id_aplicacion, String sellink, int Elegir, String Identificador, int Ancho)
        {
            DataTable tbDatos  = Logica.Get_OpcionesCombo(id_aplicacion);
            DataTable tbSelect = new DataTable();

            tbSelect.Columns.Add(new DataColumn("id"));
            tbSelect.Columns.Add(new DataColumn("descripcion"));

            DataRow drNuevaFila = tbSelect.NewRow();
            // This first row is added with no values set, so both of its columns hold DBNull, and
            // it comes before the queried options.
            tbSelect.Rows.Add(drNuevaFila);

            foreach (DataRow drFila in tbDatos.Rows)
            {
                drNuevaFila = tbSelect.NewRow();

                drNuevaFila["id"] = drFila["id_opc"];
                drNuevaFila["descripcion"] = drFila["desc_opc"];
                tbSelect.Rows.Add(drNuevaFila);
            }

            return (HTMLSelect.Generar(tbSelect, 0, false, "cbOpciones" + Identificador, sellink, Elegir, Ancho));
        }
        /// <summary>
        /// Unlike Get_OpcionesCombo, no empty first row is added here, so the table holds only the
        /// queried options.
        /// </summary>
        public static DataTable Get_OpcionesCombo_JQ(String id_aplicacion)
        {
            DataTable tbDatos  = Logica.Get_OpcionesCombo(id_aplicacion);
            DataTable tbSelect = new DataTable();

            tbSelect.Columns.Add(new DataColumn("id"));
            tbSelect.Columns.Add(new DataColumn("descripcion"));

            DataRow drNuevaFila = tbSelect.NewRow();

            foreach (DataRow drFila in tbDatos.Rows)
            {
                drNuevaFila = tbSelect.NewRow();

                drNuevaFila["id"]           = drFila["id_opc"];
                drNuevaFila["descripcion"]  = drFila["desc_opc"];
                tbSelect.Rows.Add(drNuevaFila);
            }

            return (tbSelect);
        }
        /// <summary>
        /// Copies id_papel and descripcion from Logica.GetManPapeles into a new table with no extra
        /// row, and returns it unrendered.
        /// </summary>
        public static DataTable PapelesJQGrid()
        {
            DataTable tbDatos  = Logica.GetManPapeles();
            DataTable tbSelect = new DataTable();

            tbSelect.Columns.Add(new DataColumn("id_papel"));
            tbSelect.Columns.Add(new DataColumn("descripcion"));

            foreach (DataRow drFila in tbDatos.Rows)
            {
                DataRow drNuevaFila = tbSelect.NewRow();

                drNuevaFila["id_papel"]     = drFila["id_papel"];
                drNuevaFila["descripcion"]  = drFila["descripcion"];
                tbSelect.Rows.Add(drNuevaFila);
            }

            return (tbSelect) ;
        }
    }
}
