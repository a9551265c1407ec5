// Stand-in for the report viewer control's local report: keeps the data sources and parameters, and renders
// "Image" as one EMF page per ROWS_PER_PAGE rows (a rule under each row) in the page settings' size; no .rdlc is read.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Data;
using System.Drawing.Printing;
using System.IO;
using System.Text;

namespace Microsoft.Reporting.WebForms
{
    public delegate Stream CreateStreamCallback(string name, string extension, Encoding encoding, string mimeType, bool willSeek);

    public sealed class LocalReport
    {
        private const int ROWS_PER_PAGE = 40;
        private readonly ReportPageSettings pageSettings = new ReportPageSettings();
        internal readonly List<ReportParameter> Parameters = new List<ReportParameter>();

        public string ReportPath { get; set; }

        public Collection<ReportDataSource> DataSources { get; } = new Collection<ReportDataSource>();

        public void SetParameters(ReportParameter parameter)
        {
            Parameters.RemoveAll(p => p.Name == parameter.Name);
            Parameters.Add(parameter);
        }

        public ReportPageSettings GetDefaultPageSettings()
        {
            return pageSettings;
        }

        /// <summary>
        /// The format and deviceInfo arguments are ignored and warnings are always empty, so any
        /// format yields EMF pages of ruled lines, unlike the real LocalReport, which renders the
        /// report definition in the format named.
        /// </summary>
        public void Render(string format, string deviceInfo, CreateStreamCallback createStream, out Warning[] warnings)
        {
            int rows = 0;
            foreach (ReportDataSource source in DataSources)
                rows += ((DataTable)source.Value).Rows.Count;
            int pages = Math.Max(1, (rows + ROWS_PER_PAGE - 1) / ROWS_PER_PAGE);
            for (int page = 0; page < pages; page++)
            {
                Stream stream = createStream("Page" + (page + 1), "emf", null, "image/emf", true);
                WritePage(stream, Math.Min(ROWS_PER_PAGE, rows - page * ROWS_PER_PAGE));
            }
            warnings = new Warning[0];
        }

        // An EMF in hundredths of an inch: header, a line (move to, line to) under each row, end of file.
        private void WritePage(Stream stream, int rows)
        {
            int width = pageSettings.IsLandscape ? pageSettings.PaperSize.Height : pageSettings.PaperSize.Width;
            int height = pageSettings.IsLandscape ? pageSettings.PaperSize.Width : pageSettings.PaperSize.Height;
            Margins m = pageSettings.Margins;
            int rowHeight = (height - m.Top - m.Bottom) / ROWS_PER_PAGE;
            BinaryWriter w = new BinaryWriter(stream);
            w.Write(1); w.Write(88);
            w.Write(0); w.Write(0); w.Write(width - 1); w.Write(height - 1);
            w.Write(0); w.Write(0); w.Write(width * 254 / 10); w.Write(height * 254 / 10);
            w.Write(0x464D4520); w.Write(0x10000); w.Write(88 + rows * 32 + 20); w.Write(rows * 2 + 2);
            w.Write((short)1); w.Write((short)0); w.Write(0); w.Write(0); w.Write(0);
            w.Write(width); w.Write(height); w.Write(width * 254 / 1000); w.Write(height * 254 / 1000);
            for (int i = 1; i <= rows; i++)
            {
                int y = m.Top + i * rowHeight;
                w.Write(27); w.Write(16); w.Write(m.Left); w.Write(y);
                w.Write(54); w.Write(16); w.Write(width - m.Right); w.Write(y);
            }
            w.Write(14); w.Write(20); w.Write(0); w.Write(16); w.Write(20);
            w.Flush();
        }
    }

    public sealed class ReportPageSettings
    {
        /// <summary>
        /// Letter size, one-inch margins and portrait are fixed whatever ReportPath holds, unlike
        /// the real control, whose default page settings come from the report definition.
        /// </summary>
        public PaperSize PaperSize { get; } = new PaperSize("Letter", 850, 1100);

        public Margins Margins { get; } = new Margins(100, 100, 100, 100);

        public bool IsLandscape { get; }
    }

    public sealed class ReportDataSource
    {
        public ReportDataSource(string name, DataTable dataSourceValue)
        {
            Name = name;
            Value = dataSourceValue;
        }

        public string Name { get; set; }

        public object Value { get; set; }
    }

    public sealed class ReportParameter
    {
        public ReportParameter(string name, string value)
        {
            Name = name;
            Values.Add(value);
        }

        public string Name { get; set; }

        public StringCollection Values { get; } = new StringCollection();
    }

    public sealed class Warning
    {
    }
}
