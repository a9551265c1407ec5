/*
 * Registers two databases through Logica.PutDatos, links them with Logica.PutEnlace and checks
 * three things: the link makes a view in the first database answer rows, deleting the link removes
 * that view, and both steps reach the Log_Sheet.
 */
using System;
using System.Data;
using System.Linq;
using CyteLin.Business;
using CyteLin.Objects;
using Xunit;

namespace CyteLin.Tests
{
    // Needs the database of CyteLin.Data/mariadb-start.sh with the stand-ins of stubs/databases
    public class EnlaceTests
    {
        /// <summary>
        /// Adds a database row with nombre in several of its fields and returns the id PutDatos
        /// answers; every call adds a new row.
        /// </summary>
        private static int Base(string nombre, Identidad iden)
        {
            return Logica.PutDatos(new Dato(0, 1, 0, nombre, nombre, "cytelin", "cytelin", CyteLin.Data.Configuracion.DBMS, nombre, "", "", "", 0), iden);
        }

        [Fact]
        public void EnlaceDeHoteleroAlPMSCreaLaVistaYAlEliminarLaQuita()
        {
            Identidad iden = new Identidad(1, "admin", 1, "127.0.0.1");
            Enlace enlace = new Enlace(0, Base("CyteHotelero", iden), Base("CyteHotel", iden), 0);
            string vista = "SELECT * FROM CyteHotelero.Folios_CyteHotel";

            // as Enlaces.aspx saves and deletes it (Maestro.PutEnlace)
            enlace.id_enla_datos = Logica.PutEnlace(enlace, iden);
            Assert.NotEmpty(Logica.GetInfo(vista, iden).Rows);

            // The same Enlace, now carrying its saved id, goes back with eliminado 1, which the
            // log records as Eliminar.
            enlace.eliminado = 1;
            Logica.PutEnlace(enlace, iden);
            Assert.ThrowsAny<Exception>(() => Logica.GetInfo(vista, iden));
            var log = Logica.GetLogSheet(DateTime.Today, DateTime.Today, 1, iden).Rows.Cast<DataRow>().Select(r => r["observaciones"].ToString()).ToList();
            // The Crear entry shows id 0, the id the link had when it was first saved, followed by
            // its origin database id.
            Assert.Contains(log, t => t.StartsWith("Crear Enlace [0 - " + enlace.id_datos_origen + " - "));
            Assert.Contains(log, t => t.StartsWith("Eliminar Enlace [" + enlace.id_enla_datos + " - "));
        }
    }
}
