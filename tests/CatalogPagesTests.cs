/*
 * Most tests call a Put method with string arguments laid out as the page's grid sends them, and
 * require a positive id as the answer. They then read the matching Get answer back, either by
 * searching the raw text for a quoted value or through SesionMaestro.Filas, which indexes the
 * cells by id. Names are randomised so that runs do not collide, and the rows created stay in the
 * database. A rejected Put is expected to answer an HTML paragraph of class SevenMsgError instead
 * of an id.
 */
using System;
using System.Linq;
using Xunit;

namespace CyteLin.Tests
{
    // Each catalog page's Put/Get pair through Maestro as its grid calls it (session: SesionMaestro
    // in UserPagesTests.cs). Needs the database of
    // CyteLin.Data/mariadb-start.sh and the settings of App.config.
    public class CatalogPagesTests
    {
        /// <summary>
        /// xUnit builds a new instance for each test, so each test gets its own Maestro.
        /// </summary>
        private readonly Maestro m = new Maestro();
        /// <summary>
        /// These session values are passed in every call just before the culture "es-NI".
        /// </summary>
        private static readonly string U = SesionMaestro.U, N = SesionMaestro.N, D = SesionMaestro.D, I = SesionMaestro.I;

        private static string Nuevo(string prefijo)
        {
            // The prefix is followed by the first 8 hex digits of a new GUID, so "T" gives a
            // 9-character name.
            return prefijo + Guid.NewGuid().ToString("N").Substring(0, 8);
        }

        private static int Id(string respuesta)
        {
            // If the answer is not a positive integer, the answer itself becomes the failure
            // message, so an error paragraph from a Put shows in the test output.
            Assert.True(int.TryParse(respuesta, out int id) && id > 0, respuesta);
            return id;
        }

        [Fact]
        public void MonedasCreaLaFilaQueElGridLee()
        {
            // Cut to 3 characters, "M" plus two hex digits, which gives one of 256 possible codes.
            string cod = Nuevo("M").Substring(0, 3);
            Id(m.PutMonedas("0", cod, "Prueba", "1.5", "0", "2", "1", "0", "", "0", "0", U, N, D, I, "es-NI"));
            Assert.Contains("\"" + cod + "\"", m.GetMonedas("0", "", U, N, D, I, "es-NI"));
        }

        [Fact]
        public void MonedasConTextoEnUnNumeroRespondeElErrorYNoEscribeNada()
        {
            string cod = Nuevo("X").Substring(0, 3);
            // "abc" stands in the fourth argument, where the valid case sends "1.5", and the
            // answer must be the error paragraph instead of an id.
            Assert.StartsWith("<p class=\"SevenMsgError\"", m.PutMonedas("0", cod, "Prueba", "abc", "0", "2", "1", "0", "", "0", "0", U, N, D, I, "es-NI"));
            // The first argument is "1" here instead of "0"; in the terminal test that argument
            // also lists inactive rows.
            Assert.DoesNotContain("\"" + cod + "\"", m.GetMonedas("1", "", U, N, D, I, "es-NI"));
        }

        [Fact]
        public void ImpuestosCreaLaFilaQueElGridLee()
        {
            // as Impuestos.aspx sends it: the yes/no columns as 1/0
            string desc = Nuevo("I");
            int id = Id(m.PutImpuestos("0", desc, "15.5", "1", "1", "0", "0", U, N, D, I, "es-NI"));
            // Of the four flags sent as "1","1","0","0", the second comes back as "1" while the
            // others read True or False; the rate keeps its text "15.5".
            Assert.Equal(new object[] { id.ToString(), desc, "15.5", "True", "1", "False", "False" }, SesionMaestro.Filas(m.GetImpuestos("0", "", U, N, D, I, "es-NI"))[id.ToString()]);
        }

        [Fact]
        public void TerminalesEliminarQuitaLaFilaDelGrid()
        {
            string nombre = Nuevo("T");
            int id = Id(m.PutTerminales("0", nombre, "1", "0", U, N, D, I, "es-NI"));
            Assert.Contains("\"" + nombre + "\"", m.GetTerminales("0", "", U, N, D, I, "es-NI"));
            // Same id with the last argument "1" deletes the terminal; the name must be sent
            // again.
            m.PutTerminales(id.ToString(), nombre, "1", "1", U, N, D, I, "es-NI");
            Assert.DoesNotContain("\"" + nombre + "\"", m.GetTerminales("0", "", U, N, D, I, "es-NI"));

            // the active flag given is kept: a terminal saved inactive is left out too
            string inactiva = Nuevo("T");
            // The third argument "0" saves this terminal as inactive.
            int otra = Id(m.PutTerminales("0", inactiva, "0", "0", U, N, D, I, "es-NI"));
            Assert.DoesNotContain("\"" + inactiva + "\"", m.GetTerminales("0", "", U, N, D, I, "es-NI"));
            // Listing with "1" includes inactive rows, and cell 2 holds the active flag.
            Assert.Equal("False", SesionMaestro.Filas(m.GetTerminales("1", "", U, N, D, I, "es-NI"))[otra.ToString()][2]);
        }

        [Fact]
        public void EmpresasCreaLaEmpresa()
        {
            string nombre = Nuevo("E");
            // The date is formatted in the test process's current culture, not in the "es-NI"
            // passed last.
            Id(m.PutEmpresas("0", nombre, "", "Managua", "2222", "", "a@b.c", DateTime.Today.ToString(), "0", "J031", U, N, D, I, "es-NI"));
            Assert.Contains("\"" + nombre + "\"", m.GetEmpresas("0", "", U, N, D, I, "es-NI"));
        }

        [Fact]
        public void EntidadesYSusBasesDeDatos()
        {
            string desc = Nuevo("J");
            // The new entity's id becomes the parent of the database added further down.
            string juego = Id(m.PutEntidades("0", desc, "1", "1", "0", "0", U, N, D, I, "es-NI")).ToString();
            Assert.Contains("\"" + desc + "\"", m.GetEntidades("0", "", U, N, D, I, "es-NI"));
            // saved with activo 0 (not deleted) it leaves the entities in use
            m.PutEntidades(juego, desc, "0", "1", "0", "0", U, N, D, I, "es-NI");
            Assert.DoesNotContain("\"" + desc + "\"", m.GetEntidades("0", "", U, N, D, I, "es-NI"));
            // A database can still be added under the entity after it was made inactive; its
            // description reuses desc so that the Get and the report can find it.
            Id(m.PutDatos("0", juego, "2", "CyteConta", desc, "", "cytelin", "cytelin", CyteLin.Data.Configuracion.DBMS, "", "", "", "0", U, N, D, I, "es-NI"));
            Assert.Contains("\"" + desc + "\"", m.GetDatos(juego, "", U, N, D, I, "es-NI"));
            // the databases' report lists databases
            var informe = CyteLin.Business.Logica.RepDatos(new CyteLin.Objects.Dato(), false, new CyteLin.Objects.Identidad(1, "admin", 1, "127.0.0.1"));
            // Called with an empty Dato and false, the report must hold a row whose descripcion
            // and base_datos match the database just added.
            Assert.Contains(informe.Rows.Cast<System.Data.DataRow>(), r => r["descripcion"].ToString() == desc && r["base_datos"].ToString() == "CyteConta");
        }

        [Fact]
        public void FechaHoteleraDeUnaBaseDelHotel()
        {
            // Exactly one record is expected from the CyteHotel database reached with these
            // credentials.
            Assert.Contains("\"records\":1", m.GetFechaHotelera(CyteLin.Data.Configuracion.DBMS, "CyteHotel", "cytelin", "cytelin", "", U, N, D, I, "es-NI"));
        }

        [Fact]
        public void ServidoresYSusServicios()
        {
            string desc = Nuevo("S");
            string server = Id(m.PutServidorServicio("0", "1", desc, "9000", "0", U, N, D, I, "es-NI")).ToString();
            Assert.Contains("\"" + desc + "\"", m.GetServidorServicio("0", "", U, N, D, I, "es-NI"));
            m.PutServicios(server, "1", "1", "1", "0", U, N, D, I, "es-NI");
            // The raw answer must hold cells "1","Interfaces","1" for service 1 on the new server.
            Assert.Contains("\"1\",\"Interfaces\",\"1\"", m.GetServicios(server, "1", "", U, N, D, I, "es-NI"));
        }

        [Fact]
        public void EnlacesCreaElEnlace()
        {
            // Two new databases under entity 1, one for CyteConta and one for CyteInventario,
            // serve as the two ends of the link.
            string origen = Id(m.PutDatos("0", "1", "0", "CyteConta", Nuevo("O"), "", "cytelin", "cytelin", CyteLin.Data.Configuracion.DBMS, "", "", "", "0", U, N, D, I, "es-NI")).ToString();
            string destino = Id(m.PutDatos("0", "1", "0", "CyteInventario", Nuevo("D"), "", "cytelin", "cytelin", CyteLin.Data.Configuracion.DBMS, "", "", "", "0", U, N, D, I, "es-NI")).ToString();
            int id = Id(m.PutEnlace("0", origen, destino, "0", U, N, D, I, "es-NI"));
            // The row holds the link id, the origin id, the destination id and "0".
            Assert.Equal(new object[] { id.ToString(), origen, destino, "0" }, SesionMaestro.Filas(m.GetEnlace("0", "", U, N, D, I, "es-NI"))[id.ToString()]);

            // a link whose databases can't be joined answers the error and is not kept
            Assert.StartsWith("<p class=\"SevenMsgError\"", m.PutEnlace("0", "999999", destino, "0", U, N, D, I, "es-NI"));
            // Cell 1 is the origin, so no listed link may start at the id 999999 used in the
            // rejected Put.
            Assert.DoesNotContain(SesionMaestro.Filas(m.GetEnlace("0", "", U, N, D, I, "es-NI")).Values, c => (string)c[1] == "999999");
        }

        [Fact]
        public void ImpresorasCambiaElTipoDeUnReporte()
        {
            m.PutImpresoras("13", "RoomingList", "2", "1", "0", U, N, D, I, "es-NI");
            // Cell 2 of report 13's row holds the type that was just set.
            Assert.Equal("2", SesionMaestro.Filas(m.GetImpresoras(U, N, D, I, "es-NI"))["13"][2]);
            // Sets type 3 back afterwards; this line is not reached if the assertion above fails.
            m.PutImpresoras("13", "RoomingList", "3", "1", "0", U, N, D, I, "es-NI");
        }
    }
}
