using System;
using System.Data;
using System.Linq;
using System.Text;
using System.Web;

namespace CyteLin.Globals
{
    public static class jqGridGenie
    {
        /// <summary>
        /// La tabla en el JSON del lector por defecto de jqGrid: id = primera columna, cell = todas las columnas como texto.
        /// </summary>
        public static string DataTableToJQGridJSON(DataTable Tabla)
        {
            StringBuilder json = new StringBuilder();
            json.Append("{\"page\":1,\"total\":1,\"records\":").Append(Tabla.Rows.Count).Append(",\"rows\":[");
            for (int i = 0; i < Tabla.Rows.Count; i++)
            {
                DataRow fila = Tabla.Rows[i];
                if (i > 0)
                    json.Append(",");
                json.Append("{\"id\":\"").Append(HttpUtility.JavaScriptStringEncode(Convert.ToString(fila[0]))).Append("\",\"cell\":[");
                json.Append(string.Join(",", fila.ItemArray.Select(v => "\"" + HttpUtility.JavaScriptStringEncode(Convert.ToString(v)) + "\"")));
                json.Append("]}");
            }
            return json.Append("]}").ToString();
        }

        /// <summary>
        /// "id:texto;id:texto" de las dos primeras columnas, para editoptions value de jqGrid.
        /// </summary>
        public static string DataTableToJQGridCombo(DataTable Tabla)
        {
            return string.Join(";", Tabla.Rows.Cast<DataRow>().Select(r => Convert.ToString(r[0]) + ":" + Convert.ToString(r[1])));
        }
    }
}
