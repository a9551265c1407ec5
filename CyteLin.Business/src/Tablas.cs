/*
 * Builds the HTML grid for one page of the activity log in a date range: rows from
 * Logica.GetLogSheet are copied into a three-column table and handed to Maestro.MTabla, whose
 * Generar output is returned.
 */
using System;
using System.Data;
using System.Runtime.Remoting.Channels;       
using CyteLin.Globals;
using CyteLin.Objects;

namespace CyteLin.Business
{
    public class Tablas
    {
        /// <summary>
        /// Construye la tabla del registro de actividades para el control
        /// </summary>
        /// <param name="Inicio"></param>
        /// <param name="Final"></param>
        /// <param name="Pagina"></param>
        /// <param name="iden"></param>
        /// <returns></returns>
        public static string LogSheet(DateTime Inicio, DateTime Final, int Pagina, Identidad iden)
        {
            int Total = 0;
            DataTable dt = Logica.GetLogSheet(Inicio, Final, Pagina, iden);

            // The page count comes from the Total column of the first row; an empty result throws
            // on Rows[0] and falls back to 1.
            try { Total = int.Parse(dt.Rows[0]["Total"].ToString()); }
            catch (IndexOutOfRangeException) { Total = 1; }

            DataTable dt_2 = new DataTable();
            dt_2.Columns.Add(new DataColumn("Marca"));
            dt_2.Columns.Add(new DataColumn("desc_opc"));
            dt_2.Columns.Add(new DataColumn("observaciones"));

            foreach (DataRow r in dt.Rows)
            {
                DataRow dr = dt_2.NewRow();
                // Two non-breaking spaces pad the date column in the rendered cell.
                dr["Marca"] = r["Marca"] + "&nbsp;&nbsp;";
                dr["desc_opc"] = r["desc_opc"];
                dr["observaciones"] = r["observaciones"];
                dt_2.Rows.Add(dr);
            }

            // Column names are label keys, widths 20, 30 and 50 add up to 100, and editing,
            // deletion and printing are switched off.
            Maestro.MTabla t = new Maestro.MTabla()
            {
                Datos = dt_2,
                NombreCols = new string[] { "LblGENDate", "LblGENPermit", "LblGENObservations" },
                AnchoCols = new int[] { 20, 30, 50 },
                Edita = false,
                Elimina = false,
                Pagina = Pagina,
                MaxPags = Total,
                Nombre = "log",
                MostrarPrimaria = true,
                Imprime = false
            };
            return t.Generar();
        }
    }
}
