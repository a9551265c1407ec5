using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Security.Cryptography;
using System.Web;
using System.Web.Script.Serialization;
using CyteLin.Globals;
using Xunit;

namespace CyteLin.Tests
{
    public class GlobalsTests
    {
        [Fact]
        public void EncriptarVuelveEnteroPorCookieYQueryString()
        {
            string valor = Enigma.Encriptar("Ana María; 127.0.0.1");
            Assert.Equal("Ana María; 127.0.0.1", Enigma.Desencriptar(valor));
            Assert.Equal("Ana María; 127.0.0.1", Enigma.Desencriptar(HttpUtility.UrlDecode(HttpUtility.UrlEncode(valor))));
        }

        [Fact]
        public void DesencriptarRechazaTextoAjeno()
        {
            string ajeno = Enigma.Encriptar("15").Substring(1) + "A";
            Assert.ThrowsAny<CryptographicException>(() => Enigma.Desencriptar(ajeno));
        }

        [Fact]
        public void JQGridJSONEsJSONValido()
        {
            DataTable tabla = new DataTable();
            tabla.Columns.Add("id", typeof(int));
            tabla.Columns.Add("nombre", typeof(string));
            tabla.Columns.Add("fecha", typeof(DateTime));
            DateTime fecha = new DateTime(2024, 3, 5, 10, 30, 0);
            tabla.Rows.Add(7, "Hotel \"Sol\"\r\nNorte", fecha);

            var json = (IDictionary<string, object>)new JavaScriptSerializer().DeserializeObject(jqGridGenie.DataTableToJQGridJSON(tabla));
            Assert.Equal(1, json["records"]);
            var fila = (IDictionary<string, object>)((object[])json["rows"])[0];
            Assert.Equal("7", fila["id"]);
            Assert.Equal(new object[] { "7", "Hotel \"Sol\"\r\nNorte", fecha.ToString() }, (object[])fila["cell"]);
        }

        [Fact]
        public void JQGridComboDeDosColumnas()
        {
            DataTable tabla = new DataTable();
            tabla.Columns.Add("id", typeof(int));
            tabla.Columns.Add("nombre", typeof(string));
            tabla.Rows.Add(1, "Central");
            tabla.Rows.Add(2, "Playa");
            Assert.Equal("1:Central;2:Playa", jqGridGenie.DataTableToJQGridCombo(tabla));
        }
    }
}
