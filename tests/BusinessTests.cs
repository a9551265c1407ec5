using System;
using CyteLin.Business;
using CyteLin.Objects;
using Xunit;

namespace CyteLin.Tests
{
    // Needs the database of 003_CyteLinData/mariadb-start.sh
    public class BusinessTests
    {
        [Fact]
        public void OperadoresMarcaElElegidoConSuScript()
        {
            string select = HTMLSelects.Operadores("ver();", 1, "X", 120);

            Assert.StartsWith("<select id=\"cbOperadorX\" name=\"cbOperadorX\" onchange=\"ver();\" style=\"width:120px\">", select);
            Assert.Contains("<option value=\"0\">[Todos]</option>", select);
            Assert.Contains("<option value=\"1\" selected=\"selected\">admin - ", select);
            Assert.EndsWith("</select>", select);
        }

        [Fact]
        public void LogSheetPaginaHastaElTotalDePaginas()
        {
            Identidad iden = new Identidad(1, "admin", 1, "127.0.0.1");
            var log = Logica.GetLogSheet(new DateTime(2000, 1, 1), DateTime.Today, 1, iden).Rows;
            int total = log.Count == 0 ? 1 : int.Parse(log[0]["Total"].ToString());

            string tabla = Tablas.LogSheet(new DateTime(2000, 1, 1), DateTime.Today, 1, iden);

            Assert.Contains("<th style=\"width:20%\">LblGENDate</th>", tabla);
            Assert.Contains("Página 1 / " + total, tabla);
            Assert.Equal(total > 1, tabla.Contains("logPagina(2)"));
        }
    }
}
