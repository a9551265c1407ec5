/*
 * Builds the HTML of an accordion menu in one pass over Datos, as a single string. Each row whose
 * Padre is 0 adds a header and opens a div, and every other row adds a link table inside the div
 * opened last, so Datos must list each parent before its children. In Modo 1 each child also gets
 * a checkbox, an order select and a hidden field holding its IdOpcion, pre-filled from the
 * matching rows of DatosUsr. A counter shared by all children numbers these fields, so the posted
 * values can be paired back up.
 */
using System;
using System.Data;

namespace CyteLin.Business
{
    public class Accordion
    {
        /// <summary>
        /// Rows are read in table order, and an empty Datos returns just "&lt;/div&gt;". DatosUsr
        /// is only read when Modo is 1. Padre, IdOpcion and Orden must parse as integers, or
        /// int.Parse throws.
        /// </summary>
        public static string Generar(int Modo, DataTable Datos, DataTable DatosUsr)
        {
            String Resultado = "";
            Boolean SegundoHijo     = true;
            Boolean TodoOk          = false;
            int Count = 0;

            foreach (DataRow drFila in Datos.Rows)
            {
                if (int.Parse(drFila["Padre"].ToString()) == 0)
                {
                    if (TodoOk)
                    {
                        Resultado += "<br /><br /></div>";
                    }

                    Resultado += "<h3>\n" +
                                 "<table>\n" +
                                 "<tr>\n" +
                                 "<td>\n" +
                                 "<img style=\"width: 16px; height: 16px;\" src=\"img/" + drFila["Icono"] + "\" />\n" +
                                 "</td>\n" +
                                 "<td>\n" +
                                 "&nbsp;<a href=\"#\"><span style=\"font-size: 8pt;\">" + drFila["Descripcion"] +
                                 "</span></a>\n" +
                                 "</td>\n" +
                                 "</tr>\n" +
                                 "</table>\n" +
                                 "</h3>" +
                                 "\n";

                    // With SegundoHijo true, as it is initialised, the opened div gets the
                    // SevenMenuAccordionPrimer class; otherwise it is a plain div.
                    if (SegundoHijo)
                    {
                        Resultado += "<div class=\"SevenMenuAccordionPrimer\">\n";
                    }
                    else
                    {
                        Resultado +="<div>\n";
                    }

                    TodoOk = true;
                }
                else
                {
                    // Child rows land in whichever div is open, so a child listed before the first
                    // parent ends up outside any div. The literal $HAYOPCIONES$ marker is appended
                    // after every child, and this method does not replace it.
                    Resultado += "<table>\n" +
                                 "<tr>\n" +
                                 "<td>\n" +
                                 "<img style=\"width: 16px; height: 16px;\" src=\"img/" + drFila["Icono"] + "\" />\n" +
                                 "</td>\n" +
                                 "<td>\n" +
                                 "<a href=\"" +  drFila["Direccion"]                    +  "\"><span style=\"font-size: 8pt;\">&nbsp;"  +  drFila["Descripcion"] + "</a>&nbsp;</span>\n" +
                                 "</td>\n" +
                                 "<td>\n" +
                                 "<a href=\"#\" onclick=\"window.open('" +  drFila["Direccion"] +  "', '_blank');\"><img src=\"img/application-export.png\" /></a>\n" +
                                 "</td>\n" +
                                 "</tr>\n" +
                                 "</table>\n" +
                                 "$HAYOPCIONES$";

                    if (Modo == 1)
                    {
                        int idOpcion = int.Parse(drFila["IdOpcion"].ToString());
                        int Ordinal  = 0;
                        String strChecked = "";

                        // Scans every user row, and if several share this IdOpcion, the last one's
                        // Orden wins. With no match the box stays unchecked and Ordinal stays 0,
                        // so option 0 is preselected.
                        foreach (DataRow drFilaUsr in DatosUsr.Rows)
                        {
                            if (idOpcion == int.Parse(drFilaUsr["IdOpcion"].ToString()))
                            {
                                strChecked = "checked";
                                Ordinal = int.Parse(drFilaUsr["Orden"].ToString());
                            }
                        }

                        // Count gives the field suffix: the first child emits cbAcco0, selAcco0
                        // and hidAcco0, the next cbAcco1, and so on. Clicking the select ticks the
                        // checkbox with the same suffix through jQuery.
                        Resultado += "<table>\n" +
                                     "<tr>\n" +
                                     "<td>\n" +
                                     "<input type=\"checkbox\" name=\"cbAcco" + Count + "\" id=\"cbAcco" + Count + "\" " + strChecked + " />\n" +
                                     "</td>\n" +
                                     "<td>\n" +
                                     "<select name=\"selAcco" + Count + "\" onclick=\"$('#cbAcco" + Count + "').prop('checked', true);\">";

                        // Emits 101 options, 0 through 100 inclusive, so an Orden outside that
                        // range leaves no option marked selected.
                        for (int i = 0; i <= 100; i++)
                        {
                            String strSelected = "";
                            if (i == Ordinal) 
                            {
                                strSelected = "selected";
                            }

                            Resultado += "<option value=\"" + i + "\" " + strSelected + ">" + i + "</option>";
                        
                        }

                        Resultado +=  "</select>" +
                                      "</td>\n" +
                                      "<td>\n" +
                                      "<input type=\"hidden\" name=\"hidAcco" + Count + "\" value=\"" + drFila["IdOpcion"] + "\" />" +
                                      "</td>\n" +
                                      "</tr>\n" +
                                      "</table>" +
                                      "\n";
                        // Count rises only in Modo 1 and only for child rows, keeping the suffixes
                        // contiguous from 0.
                        Count += 1;
                    }
                }
            }
            return Resultado + "</div>";
        }
    }
}
