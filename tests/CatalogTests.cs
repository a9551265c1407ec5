using System;
using System.Data;
using System.Linq;
using CyteLin.Business;
using CyteLin.Objects;
using Xunit;

namespace CyteLin.Tests
{
    // Needs the database of 003_CyteLinData/mariadb-start.sh and the settings of App.config
    public class CatalogTests
    {
        private static Moneda NuevaMoneda(string codigo)
        {
            return new Moneda(0, codigo, "Prueba " + codigo, 1.5m, 0.25m, 2, true, false, DateTime.Now, false, false);
        }

        private static string CodigoNuevo()
        {
            return "Z" + Guid.NewGuid().ToString("N").Substring(0, 2).ToUpper();
        }

        [Fact]
        public void PutMonedasCreaLaMonedaQueGetMonedasLeeYLaAnotaEnElLogSheet()
        {
            // operator 1: the administrator seeded by 01_core.sql, with every option
            Identidad iden = new Identidad(1, "admin", 1, "127.0.0.1");
            string codigo = CodigoNuevo();

            int id = Logica.PutMonedas(NuevaMoneda(codigo), iden);

            Assert.True(id > 0);
            Moneda leida = Logica.GetMonedas(id, false, iden);
            Assert.Equal(codigo, leida.cod_mone);
            Assert.Equal(1.5m, leida.tasa);
            Assert.True(leida.convertible);
            Assert.Contains(Logica.GetLogSheet(DateTime.Today, DateTime.Today, 1, iden).Rows.Cast<DataRow>(),
                r => r["observaciones"].ToString().StartsWith("Crear Monedas [0 - " + codigo + " - "));
        }

        [Fact]
        public void PutMonedasSinLaOpcion980001NoEscribeNada()
        {
            // an operator id that no operator has, so it holds no option
            Identidad iden = new Identidad(987654, "nadie", 1, "127.0.0.1");
            string codigo = CodigoNuevo();

            Assert.Equal(-2147483647, Logica.PutMonedas(NuevaMoneda(codigo), iden));
            Assert.DoesNotContain(Logica.GetMonedas(new Moneda(), true, iden).Rows.Cast<DataRow>(),
                r => r["cod_mone"].ToString() == codigo);
            Assert.DoesNotContain(Logica.GetLogSheet(DateTime.Today, DateTime.Today, 1, iden).Rows.Cast<DataRow>(),
                r => r["observaciones"].ToString().Contains(codigo));
        }
    }
}
