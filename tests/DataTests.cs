using System;
using System.Data;
using System.Linq;
using CyteLin.Data;
using CyteLin.Objects;
using Xunit;

namespace CyteLin.Tests
{
    // Needs the database of CyteLin.Data/mariadb-start.sh --tests and the settings of App.config
    public class DataTests
    {
        // operator 1 (admin/admin), entity 1 and database 1: the seed rows of 01_core.sql
        private static readonly Identidad Admin = new Identidad(1, "admin", 1, "127.0.0.1");

        private static string Nombre()
        {
            return "T" + Guid.NewGuid().ToString("N").Substring(0, 10);
        }

        [Fact]
        public void GetBitacoraLeeElFiltroYLasEntradasDeUnProcedimientoConDosResultados()
        {
            string nombre = Nombre();
            Access.PutTerminales(new Terminal { nombre = nombre, activa = true }, Admin);

            // as report 1000 of Informe.aspx calls it
            DataSet ds = Business.Logica.GetBitacora(new Bitacora { id_oper = 1, fec_ini = DateTime.Today, fec_fin = DateTime.Today, id_opc = 940008, filtro = nombre });

            Assert.Equal(2, ds.Tables.Count);
            Assert.Equal("admin", ds.Tables[0].Rows[0]["usuario"]);
            Assert.Equal("LblGENAll", ds.Tables[0].Rows[0]["modulo"]);
            Assert.Single(ds.Tables[1].Rows);
            Assert.StartsWith("Crear Terminales [0 - " + nombre + "]", ds.Tables[1].Rows[0]["observaciones"].ToString());
        }

        [Fact]
        public void PutPlantillasDeshaceLaPlantillaSiFallaElLogSheet()
        {
            // no operator 999999: the Log_Sheet row fails after the template was written
            string nombre = Nombre();

            Assert.ThrowsAny<Exception>(() => Access.PutPlantillas(new Plantilla { nombre = nombre, descripcion = "x" }, new Identidad(999999, "nadie", 1, "127.0.0.1")));

            Assert.DoesNotContain(Access.GetPlantillas(new Plantilla(), true, Admin).Rows.Cast<DataRow>(), r => r["nombre"].ToString() == nombre);
        }
    }
}
