using System.Data;
using CyteLin.Business;
using CyteLin.Objects;
using Xunit;

namespace CyteLin.Tests
{
    // Needs the database of 003_CyteLinData/mariadb-start.sh with the stand-ins of stubs/databases
    public class EnlaceTests
    {
        private static int Base(string nombre, Identidad iden)
        {
            return Logica.PutDatos(new Dato(0, 1, 0, nombre, nombre, "cytelin", "cytelin", "127.0.0.1,3407", nombre, "", "", "", 0), iden);
        }

        [Fact]
        public void EnlaceDeHoteleroAlPMSCreaLaVistaYAlEliminarLaQuita()
        {
            Identidad iden = new Identidad(1, "admin", 1, "127.0.0.1");
            Enlace enlace = new Enlace(0, Base("CyteHotelero", iden), Base("CyteHotel", iden), 0);
            string vista = "SELECT * FROM CyteHotelero.Folios_CyteHotel";

            Logica.PutEnlace_Entre_Bases(enlace, iden);
            Assert.NotEmpty(Logica.GetInfo(vista, iden).Rows);

            enlace.eliminado = 1;
            Logica.PutEnlace_Entre_Bases(enlace, iden);
            Assert.ThrowsAny<System.Exception>(() => Logica.GetInfo(vista, iden));
        }
    }
}
