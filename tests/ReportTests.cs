using System;
using System.Data;
using System.Drawing.Printing;
using System.Linq;
using CyteLin.Business;
using CyteLin.Objects;
using Xunit;

namespace CyteLin.Tests
{
    // The Logica calls of Informe.aspx (its Page_Load and DirectPrint need a web request). Needs the
    // database of CyteLin.Data/mariadb-start.sh.
    public class ReportTests
    {
        private static readonly Identidad Admin = new Identidad(1, "admin", 1, "127.0.0.1");

        [Fact]
        public void ElInformeDeMonedasR200TraeLasMonedasDeLaBase()
        {
            DataTable tabla = Logica.RepMonedas(new Moneda(), false, Admin);

            Assert.Contains(tabla.Rows.Cast<DataRow>(), r => r["cod_mone"].ToString() == "NIO");
        }

        [Fact]
        public void ElInformeR115DeUnaOpcionQueNadieTieneTraeSuFilaSinOperador()
        {
            // report 115 reads its heading from the first row (Informe.aspx: tabmodacce.Rows[0][3..5])
            Maestro m = new Maestro();
            string nombre = "O" + Guid.NewGuid().ToString("N").Substring(0, 8);
            string app = m.PutAplicaciones("0", "100", nombre, SesionMaestro.U, SesionMaestro.N, SesionMaestro.D, SesionMaestro.I, SesionMaestro.LangCode);
            string opcion = m.PutOpciones("0", app, nombre, "1", "0", "0", "0", SesionMaestro.U, SesionMaestro.N, SesionMaestro.D, SesionMaestro.I, SesionMaestro.LangCode);

            DataTable tabla = Logica.RepModulosAcceso(new Opcion { id_opc = int.Parse(opcion) }, Admin);

            Assert.Equal(nombre, Assert.Single(tabla.Rows.Cast<DataRow>())[5]);
            Assert.Equal(DBNull.Value, tabla.Rows[0]["nombre"]);
        }

        [Fact]
        public void DirectPrintTomaLaImpresoraDelOperadorYElPapelPorNombre()
        {
            // report 15 (Documentos, type 3): without prnt the operator's own printer; paper Letter with
            // ancho and largo 0, which DirectPrint looks up by its PaperKind name
            string impresora = "P" + Guid.NewGuid().ToString("N").Substring(0, 8);
            string usuario = SesionMaestro.NuevoOperador("980008");
            new Maestro().PutConfiguracionUsuario(usuario, impresora, "", "", "", "0", CyteLin.Globals.Enigma.Encriptar(usuario), SesionMaestro.N, SesionMaestro.D, SesionMaestro.I, SesionMaestro.LangCode);
            Identidad iden = new Identidad(int.Parse(usuario), "x", 1, "127.0.0.1");

            Assert.Equal(impresora, Logica.GetImpresora(15, iden));
            Papel papel = Logica.GetPapeles(15, iden);
            Assert.Equal(0, papel.ancho * papel.largo);
            Assert.Equal(PaperKind.Letter, (PaperKind)Enum.Parse(typeof(PaperKind), papel.descripcion));
        }
    }
}
