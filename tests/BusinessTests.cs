/*
 * Exercises business-layer calls against a live database. One test checks the markup of the
 * operator dropdown. The other checks that a captcha setting saved through Logica is still read as
 * true after the configuration is reloaded.
 */
using System;
using CyteLin.Business;
using CyteLin.Objects;
using Xunit;

namespace CyteLin.Tests
{
    // Needs the database of CyteLin.Data/mariadb-start.sh
    public class BusinessTests
    {
        [Fact]
        public void OperadoresMarcaElElegidoConSuScript()
        {
            string select = HTMLSelects.Operadores("ver();", 1, "X", 120);

            Assert.StartsWith("<select id=\"cbOperadorX\" name=\"cbOperadorX\" onchange=\"ver();\" style=\"width:120px\">", select);
            Assert.Contains("<option value=\"0\">[Todos]</option>", select);
            // The option text goes on past "admin - ", so only its start is matched.
            Assert.Contains("<option value=\"1\" selected=\"selected\">admin - ", select);
            Assert.EndsWith("</select>", select);
        }

        [Fact]
        public void ElCaptchaGuardadoSeLeeDeLaBaseAlCargarLaConfiguracion()
        {
            // as Configuracion.aspx saves it, then loads the configuration on the next request
            Identidad iden = new Identidad(1, "admin", 1, "127.0.0.1");
            Assert.Equal(1, Logica.PutConfiguracion(new Config { Captcha = true }, iden));
            // The in-memory flag is cleared first, so it does not already hold true when the
            // configuration is reloaded.
            CyteLin.Globals.Memoria.CAPTCHA = false;

            Assert.Equal(1, Seguridad.CargarConfiguracionManagement());
            Assert.True(Logica.GetConfiguracion(iden).Captcha);
            // Saves captcha off again, so the stored setting is false once the test ends; this
            // line is not reached if an assertion above fails.
            Logica.PutConfiguracion(new Config { Captcha = false }, iden);
        }
    }
}
