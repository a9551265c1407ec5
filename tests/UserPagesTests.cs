/*
 * Provides SesionMaestro, the admin session arguments and helpers shared by the Maestro tests, and
 * uses it to drive the user, template, permission, printer and log operations as the pages do.
 * Each test makes fresh operators or templates with random names, saves through a Put and reads
 * back through the matching Get. Filas turns that Get's jqGrid JSON into rows keyed by id.
 * Permission Puts take a level, an id and eliminado, where "0" grants and "1" withdraws;
 * Seguridad.VerificarPermiso checks the effect directly.
 */
using System;
using System.Data;
using System.Linq;
using System.Web.Script.Serialization;
using CyteLin.Business;
using CyteLin.Globals;
using Xunit;

namespace CyteLin.Tests
{
    // The session arguments the pages send to Maestro.svc (Cyte.sesion): the seeded operator admin (1) on database 1
    public static class SesionMaestro
    {
        /// <summary>
        /// Encrypted with Enigma.Encriptar because Maestro's operations take session values in that
        /// form; other tests encrypt an operator id the same way to act as that operator.
        /// </summary>
        public static readonly string U = Enigma.Encriptar("1");
        public static readonly string N = Enigma.Encriptar("admin");
        public static readonly string D = Enigma.Encriptar("1");
        public static readonly string I = Enigma.Encriptar("127.0.0.1");
        /// <summary>
        /// Culture code passed to every Maestro call; UserPagesTests also formats dates with it for
        /// GetLogSheet.
        /// </summary>
        public const string LangCode = "es-NI";

        // a new operator (through Maestro, as Usuarios and PermisosUsuarios.aspx do) with database 1 and the options given
        public static string NuevoOperador(params string[] opciones)
        {
            Maestro m = new Maestro();
            // Id "0" makes PutUsuario create the operator and answer its id; the random name keeps
            // repeated runs from reusing one.
            string id = m.PutUsuario("0", "t" + Guid.NewGuid().ToString("N").Substring(0, 8), "Prueba", "clave", "", "", "0", "1", "0", "", "0", "", "", "", "", "", "", "0", U, N, D, I, LangCode);
            m.PutPermisosDatosUsuario("1", id, "0", U, N, D, I, LangCode);
            // Level 3 grants one option by its id; with no options given, the operator gets only
            // database 1.
            foreach (string opcion in opciones)
                m.PutPermisosOpcionesUsuario("3", opcion, id, "0", U, N, D, I, LangCode);
            return id;
        }

        // the rows of a Get's jqGrid JSON, by id: its cells
        public static System.Collections.Generic.Dictionary<string, object[]> Filas(string json)
        {
            // DeserializeObject turns JSON objects into Dictionary<string, object> and arrays into
            // object[]. The casts therefore need a top-level object with a rows array of objects
            // holding id and cell, and a duplicate id makes ToDictionary throw.
            var filas = (object[])((System.Collections.Generic.Dictionary<string, object>)new JavaScriptSerializer().DeserializeObject(json))["rows"];
            return filas.Cast<System.Collections.Generic.Dictionary<string, object>>().ToDictionary(f => (string)f["id"], f => (object[])f["cell"]);
        }
    }

    // Needs the database of CyteLin.Data/mariadb-start.sh; the calls are those of Usuarios, Plantillas,
    // PermisosUsuarios, PermisosPlantillas, ConfiguracionUsuario and Log.aspx
    public class UserPagesTests
    {
        private readonly Maestro m = new Maestro();
        private static readonly string U = SesionMaestro.U, N = SesionMaestro.N, D = SesionMaestro.D, I = SesionMaestro.I, L = SesionMaestro.LangCode;

        private static string Nombre()
        {
            return "t" + Guid.NewGuid().ToString("N").Substring(0, 8);
        }

        [Fact]
        public void UnaPlantillaConPermisosDadaAUnUsuarioLeAbreSusOpciones()
        {
            string plantilla = m.PutPlantillas("0", Nombre(), "Prueba", "0", U, N, D, I, L);
            Assert.True(int.Parse(plantilla) > 0);
            Assert.Contains(plantilla, SesionMaestro.Filas(m.GetPlantillas("0", "", U, N, D, I, L)).Keys);
            // application 12 (Configuracion): its options 980007, 980008, 980009
            m.PutPermisosOpcionesPlantilla("2", "12", plantilla, "0", U, N, D, I, L);
            // Level 2 with application 12 grants all its options at once; cell 4 of each row is
            // the granted flag.
            var opciones = SesionMaestro.Filas(m.GetPermisosOpcionesPlantilla("2", "12", plantilla, "", U, N, D, I, L));
            Assert.Equal(new[] { "980007", "980008", "980009" }, opciones.Keys.OrderBy(k => k));
            Assert.All(opciones.Values, c => Assert.Equal("1", c[4]));

            string usuario = SesionMaestro.NuevoOperador();
            int id = int.Parse(usuario);
            // The template's options reach the operator only once PutBtnPlantillaUsuario assigns
            // it, which answers the operator id; 980001 lies outside application 12 and stays at
            // 0.
            Assert.Equal(0, CyteLin.Data.Seguridad.VerificarPermiso(id, 980008));
            Assert.Equal(usuario, m.PutBtnPlantillaUsuario(usuario, plantilla, U, N, D, I, L));
            Assert.Equal(1, CyteLin.Data.Seguridad.VerificarPermiso(id, 980008));
            Assert.Equal(0, CyteLin.Data.Seguridad.VerificarPermiso(id, 980001));
        }

        [Fact]
        public void LosPermisosPropiosDeUnUsuarioSeDanYSeQuitan()
        {
            string nombre = Nombre();
            string usuario = m.PutUsuario("0", nombre, "Prueba", "clave", "", "", "0", "1", "0", "", "0", "", "", "", "", "", "", "0", U, N, D, I, L);
            Assert.Equal(nombre, SesionMaestro.Filas(m.GetUsuario("0", "0", "0", "0", "1", "", U, N, D, I, L))[usuario][1]);

            // the permission Puts answer -1 (Access sets no other value)
            m.PutPermisosDatosUsuario("1", usuario, "0", U, N, D, I, L);
            // Database permissions carry the flag in cell 5, option permissions in cell 4.
            Assert.Equal("1", SesionMaestro.Filas(m.GetPermisosDatosUsuario(usuario, "", U, N, D, I, L))["1"][5]);
            m.PutPermisosOpcionesUsuario("3", "980001", usuario, "0", U, N, D, I, L);
            Assert.Equal("1", SesionMaestro.Filas(m.GetPermisosOpcionesUsuario("3", "980001", usuario, "", U, N, D, I, L))["980001"][4]);

            // The same call with eliminado 1 withdraws the option, and the flag drops to 0.
            m.PutPermisosOpcionesUsuario("3", "980001", usuario, "1", U, N, D, I, L);
            Assert.Equal("0", SesionMaestro.Filas(m.GetPermisosOpcionesUsuario("3", "980001", usuario, "", U, N, D, I, L))["980001"][4]);
        }

        [Fact]
        public void TodosDaYQuitaCadaOpcionYCadaBaseDeUnUsuarioYDeUnaPlantilla()
        {
            // "[Todos]" in the lists of PermisosUsuarios / PermisosPlantillas.aspx: level 0, id 0
            string usuario = m.PutUsuario("0", Nombre(), "Prueba", "clave", "", "", "0", "1", "0", "", "0", "", "", "", "", "", "", "0", U, N, D, I, L);
            string plantilla = m.PutPlantillas("0", Nombre(), "Prueba", "0", U, N, D, I, L);
            // The first pass, eliminado 0, grants everything and expects flag 1 on each row; the
            // second pass, eliminado 1, withdraws it and expects 0.
            foreach (string eliminado in new[] { "0", "1" })
            {
                string permiso = eliminado == "0" ? "1" : "0";
                m.PutPermisosOpcionesUsuario("0", "0", usuario, eliminado, U, N, D, I, L);
                m.PutPermisosDatosUsuario("0", usuario, eliminado, U, N, D, I, L);
                m.PutPermisosOpcionesPlantilla("0", "0", plantilla, eliminado, U, N, D, I, L);
                m.PutPermisosDatosPlantilla("0", plantilla, eliminado, U, N, D, I, L);

                Assert.All(SesionMaestro.Filas(m.GetPermisosOpcionesUsuario("0", "0", usuario, "", U, N, D, I, L)).Values, c => Assert.Equal(permiso, c[4]));
                Assert.All(SesionMaestro.Filas(m.GetPermisosDatosUsuario(usuario, "", U, N, D, I, L)).Values, c => Assert.Equal(permiso, c[5]));
                Assert.All(SesionMaestro.Filas(m.GetPermisosOpcionesPlantilla("0", "0", plantilla, "", U, N, D, I, L)).Values, c => Assert.Equal(permiso, c[4]));
                Assert.All(SesionMaestro.Filas(m.GetPermisosDatosPlantilla(plantilla, "", U, N, D, I, L)).Values, c => Assert.Equal(permiso, c[5]));
            }
        }

        [Fact]
        public void LasImpresorasDelOperadorSeGuardanYSeLeen()
        {
            string usuario = SesionMaestro.NuevoOperador("980008");
            string impresora = Nombre();

            // The session is the new operator's own, and that operator holds option 980008. The
            // answer is its id, and of the three named printers the second is read back as
            // impresora_fact.
            Assert.Equal(usuario, m.PutConfiguracionUsuario(usuario, impresora, "Cheques", "Facturas", "Recibos", "0", Enigma.Encriptar(usuario), N, D, I, L));
            var leida = Logica.GetConfiguracionUsuario(new CyteLin.Objects.Identidad(int.Parse(usuario), "x", 1, "127.0.0.1"));
            Assert.Equal(impresora, leida.impresora);
            Assert.Equal("Facturas", leida.impresora_fact);
        }

        [Fact]
        public void ElLogSheetListaLosCambiosPorPaginas()
        {
            string nombre = Nombre();
            m.PutPlantillas("0", nombre, "Prueba", "0", U, N, D, I, L);
            // Dates go to GetLogSheet as es-NI short date text, as the page sends them.
            string hoy = DateTime.Today.ToString("d", new System.Globalization.CultureInfo(L));

            string pagina1 = m.GetLogSheet(hoy, hoy, 1, U, N, D, I, L);
            Assert.Contains(nombre, pagina1);
            Assert.DoesNotContain("logPagina(0)", pagina1);
            // over 20 rows today: a link to the next page, and that page links back
            for (int i = 0; i < 21; i++)
                m.PutPlantillas("0", Nombre(), "Prueba", "0", U, N, D, I, L);
            // With 21 more templates today the log exceeds 20 rows, so page 1 links to page 2 and
            // page 2 links back to page 1.
            Assert.Contains("logPagina(2)", m.GetLogSheet(hoy, hoy, 1, U, N, D, I, L));
            Assert.Contains("logPagina(1)", m.GetLogSheet(hoy, hoy, 2, U, N, D, I, L));
        }
    }
}
