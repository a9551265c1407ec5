// Stand-in for the report viewer control: renders its LocalReport's parameters and each data source as an HTML table.
using System.Data;
using System.Linq;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace Microsoft.Reporting.WebForms
{
    public class ReportViewer : WebControl
    {
        private readonly LocalReport localReport = new LocalReport();

        public LocalReport LocalReport
        {
            get { return localReport; }
        }

        protected override HtmlTextWriterTag TagKey
        {
            get { return HtmlTextWriterTag.Div; }
        }

        /// <summary>
        /// ReportPath plays no part here, unlike the real viewer, which lays the data out as the
        /// report definition describes.
        /// </summary>
        protected override void RenderContents(HtmlTextWriter writer)
        {
            foreach (ReportParameter parameter in localReport.Parameters)
            {
                writer.AddAttribute(HtmlTextWriterAttribute.Title, parameter.Name);
                writer.RenderBeginTag(HtmlTextWriterTag.P);
                writer.WriteEncodedText(string.Join(", ", parameter.Values.Cast<string>()));
                writer.RenderEndTag();
            }
            foreach (ReportDataSource source in localReport.DataSources)
            {
                DataTable table = (DataTable)source.Value;
                writer.RenderBeginTag(HtmlTextWriterTag.Table);
                writer.RenderBeginTag(HtmlTextWriterTag.Caption);
                writer.WriteEncodedText(source.Name);
                writer.RenderEndTag();
                writer.RenderBeginTag(HtmlTextWriterTag.Tr);
                foreach (DataColumn column in table.Columns)
                {
                    writer.RenderBeginTag(HtmlTextWriterTag.Th);
                    writer.WriteEncodedText(column.ColumnName);
                    writer.RenderEndTag();
                }
                writer.RenderEndTag();
                foreach (DataRow row in table.Rows)
                {
                    writer.RenderBeginTag(HtmlTextWriterTag.Tr);
                    foreach (object value in row.ItemArray)
                    {
                        writer.RenderBeginTag(HtmlTextWriterTag.Td);
                        writer.WriteEncodedText(value.ToString());
                        writer.RenderEndTag();
                    }
                    writer.RenderEndTag();
                }
                writer.RenderEndTag();
            }
        }
    }
}
