/*
 * Turns the flat menu rows from Logica.GetMenu into an ordered table of HTML fragments, each
 * tagged with a level: 1 for a top-level link, 2 for opening or closing a submenu container, and 3
 * for a submenu button. A row with Padre equal to 0 starts a new section and advances a running
 * counter. Every other row becomes a button numbered after the most recently opened section, so
 * parents must come before their children.
 */
using System;
using System.Data;

namespace CyteLin.Business
{
    public class MenuTactil
    {
        /// <summary>
        /// Example with op 0 and rows A (Padre 0), B (Padre 5), C (Padre 0): the output is li #M1,
        /// div M1, button id 1, &lt;/div&gt;, li #M2, div M2, and then the final &lt;/div&gt;; an
        /// empty source still yields a single &lt;/div&gt; row.
        /// </summary>
        public static DataTable Get_Menu_JQ(int op, int user, string LangCode, CyteLin.Objects.Identidad iden)
        {
            DataTable t = Logica.GetMenu(op, user, LangCode, iden);
            DataTable t2 = new DataTable();

            t2.Columns.Add(new DataColumn("descripcion"));
            t2.Columns.Add(new DataColumn("nivel"));

            DataRow dr = t2.NewRow();
            // ca numbers the next section and starts at 1 for op 0, while cb holds the section
            // number that a child button belongs to.
            int ca = 1;
            int cb = 1;

            foreach (DataRow r in t.Rows)
            {
                if (op == 0)
                {
                    // A top-level row first closes the previous section's div, except before the
                    // very first output row.
                    if (Convert.ToInt32(r["Padre"]) == 0)
                    {
                        if (t2.Rows.Count != 0)
                        {
                            dr = t2.NewRow();
                            dr["descripcion"] = "</div>";
                            dr["nivel"] = "2";
                            t2.Rows.Add(dr);
                        }

                        dr = t2.NewRow();
                        dr["descripcion"] = "<li><a href=\"#M" + ca + "\"><table><tr><td><img src=\"img/" + r["Icono"] + "\" /></td><td class=\"CLogo\"></td><td>" + r["Descripcion"] + "</td></tr></table></a></li>";
                        dr["nivel"] = "1";
                        t2.Rows.Add(dr);
                        dr = t2.NewRow();
                        dr["descripcion"] = "<div id=\"M" + ca + "\"><table id=\"SubMenu" + ca + "\"><tr></tr></table>";
                        dr["nivel"] = "2";
                        t2.Rows.Add(dr);
                        ca++;
                    }
                    else
                    {
                        // A child is tied to the last section opened, which is ca minus 1; with op
                        // 0, a child that appears before any top-level row gets 0.
                        cb = ca - 1;
                        dr = t2.NewRow();
                        dr["descripcion"] = "<button type=\"button\" id=\"" + cb + "\" class=\"SubMenubutton\" " +
                            "onclick=\"Pagina('" + r["Direccion"] + "');\"><table><tr><td><img src=\"img/" + r["Icono"] +
                            "\" /></td><td style=\"padding-left: 5px;\">" + r["Descripcion"] + "</td></tr></table></button>";
                        dr["nivel"] = "3";
                        t2.Rows.Add(dr);
                    }
                }
                else
                {
                    // For any non-zero op, numbering starts at 0 instead of 1; the reset only
                    // fires while nothing has been output yet, so later rows keep counting up.
                    if (t2.Rows.Count == 0) { ca = 0; cb = 0; }
                    if (Convert.ToInt32(r["Padre"]) == 0)
                    {
                        if (t2.Rows.Count != 0)
                        {
                            dr = t2.NewRow();
                            dr["descripcion"] = "</div>";
                            dr["nivel"] = "2";
                            t2.Rows.Add(dr);
                        }

                        dr = t2.NewRow();
                        // Unlike the op 0 branch, this fragment ends at the opening td and carries
                        // no Descripcion text.
                        dr["descripcion"] = "<li><a href=\"#M" + ca + "\"><table><tr><td><img src=\"img/" + r["Icono"] + 
                            "\" /></td><td class=\"CLogo\"></td><td>";
                        dr["nivel"] = "1";
                        t2.Rows.Add(dr);

                        dr = t2.NewRow();
                        dr["descripcion"] = "<div id=\"M" + ca + "\"><table id=\"SubMenu" + ca + "\"><tr></tr></table>";
                        dr["nivel"] = "2";
                        t2.Rows.Add(dr);
                        ca++;
                    }
                    else
                    {
                        cb = ca - 1;
                        dr = t2.NewRow();
                        dr["descripcion"] = "<button type=\"button\" id=\"" + cb + "\" class=\"SubMenubutton\" " +
                            "onclick=\"Pagina('" + r["Direccion"] + "');\"><table><tr><td><img src=\"img/" + r["Icono"] +
                            "\" /></td><td style=\"padding-left: 5px;\">" + r["Descripcion"] + "</td></tr></table></button>";
                        dr["nivel"] = "3";
                        t2.Rows.Add(dr);
                    }
                }
            }

            // Closes the div of the last section, and is added even when no section was opened.
            dr = t2.NewRow();
            dr["descripcion"] = "</div>";
            dr["nivel"] = "2";
            t2.Rows.Add(dr);

            return t2;
        }
    }
}
