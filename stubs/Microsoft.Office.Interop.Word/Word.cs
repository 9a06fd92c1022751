// Stand-in for Microsoft Word's COM interop (Microsoft.Office.Interop.Word), which cannot be had
// here: a plain .NET class, not a COM object, with only the members 002_Documents calls. Its PDF
// export is NOT Word's rendering: it writes a minimal valid PDF carrying the document's text in its
// plainest form (one Helvetica line per paragraph). Text comes from a .docx's word/document.xml, or
// from the file read as text when it is not a .docx.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Text;
using System.Xml;

namespace Microsoft.Office.Interop.Word
{
    public enum WdExportFormat { wdExportFormatPDF }
    public enum WdExportOptimizeFor { wdExportOptimizeForPrint }
    public enum WdExportRange { wdExportAllDocument }
    public enum WdExportItem { wdExportDocumentContent }
    public enum WdExportCreateBookmarks { wdExportCreateNoBookmarks }

    public class Application
    {
        private Documents documents = new Documents();

        /// <summary>
        /// The Word version this stand-in answers as (Word 2016 and later give "16.0").
        /// </summary>
        public string Version
        {
            get { return "16.0"; }
        }

        public Documents Documents
        {
            get { return documents; }
        }

        public void Quit()
        {
            foreach (Document d in new List<Document>(documents.open))
                d.Close();
        }
    }

    public class Documents
    {
        internal List<Document> open = new List<Document>();

        /// <summary>
        /// Takes only the file name; Word's Open also accepts optional arguments such as ReadOnly
        /// and Visible, which are absent here.
        /// </summary>
        public Document Open(string FileName)
        {
            Document d = new Document(this, FileName);
            open.Add(d);
            return d;
        }
    }

    public class Document
    {
        private Documents owner;
        private List<string> paragraphs = new List<string>();

        internal Document(Documents owner, string fileName)
        {
            this.owner = owner;
            byte[] bytes = File.ReadAllBytes(fileName);
            if (bytes.Length > 1 && bytes[0] == 'P' && bytes[1] == 'K')
            {
                using (ZipArchive zip = new ZipArchive(new MemoryStream(bytes)))
                {
                    XmlDocument xml = new XmlDocument();
                    xml.XmlResolver = null;
                    using (Stream s = zip.GetEntry("word/document.xml").Open())
                        xml.Load(s);
                    foreach (XmlNode p in xml.SelectNodes("//*[local-name()='p']"))
                    {
                        StringBuilder line = new StringBuilder();
                        foreach (XmlNode t in p.SelectNodes(".//*[local-name()='t']"))
                            line.Append(t.InnerText);
                        paragraphs.Add(line.ToString());
                    }
                }
            }
            else
                paragraphs.AddRange(Encoding.UTF8.GetString(bytes).Replace("\r", "").Split('\n'));
        }

        /// <summary>
        /// Writes the text as a PDF, 50 lines to a page; only the PDF format exists here.
        /// </summary>
        public void ExportAsFixedFormat(string OutputFileName, WdExportFormat ExportFormat, bool OpenAfterExport = false,
            WdExportOptimizeFor OptimizeFor = WdExportOptimizeFor.wdExportOptimizeForPrint, WdExportRange Range = WdExportRange.wdExportAllDocument,
            int From = 1, int To = 1, WdExportItem Item = WdExportItem.wdExportDocumentContent, bool IncludeDocProps = false, bool KeepIRM = true,
            WdExportCreateBookmarks CreateBookmarks = WdExportCreateBookmarks.wdExportCreateNoBookmarks, bool DocStructureTags = true,
            bool BitmapMissingFonts = true, bool UseISO19005_1 = false)
        {
            // Every argument after OutputFileName is ignored here: the whole text is always
            // written and the file is never opened afterwards, while Word honours Range, From, To
            // and OpenAfterExport.
            List<string> objects = new List<string>();
            objects.Add("<< /Type /Catalog /Pages 2 0 R >>");
            objects.Add(null);
            objects.Add("<< /Type /Font /Subtype /Type1 /BaseFont /Helvetica /Encoding /WinAnsiEncoding >>");
            List<string> kids = new List<string>();
            for (int first = 0; first == 0 || first < paragraphs.Count; first += 50)
            {
                StringBuilder content = new StringBuilder("BT /F1 11 Tf 14 TL 50 800 Td\n");
                for (int i = first; i < Math.Min(first + 50, paragraphs.Count); i++)
                    content.Append("(" + paragraphs[i].Replace("\\", "\\\\").Replace("(", "\\(").Replace(")", "\\)") + ") Tj T*\n");
                content.Append("ET");
                objects.Add("<< /Length " + Latin1(content.ToString()).Length + " >>\nstream\n" + content + "\nendstream");
                objects.Add("<< /Type /Page /Parent 2 0 R /MediaBox [0 0 595 842] /Resources << /Font << /F1 3 0 R >> >> /Contents " + (objects.Count) + " 0 R >>");
                kids.Add(objects.Count + " 0 R");
            }
            objects[1] = "<< /Type /Pages /Kids [" + string.Join(" ", kids.ToArray()) + "] /Count " + kids.Count + " >>";

            StringBuilder pdf = new StringBuilder("%PDF-1.4\n");
            List<int> offsets = new List<int>();
            for (int i = 0; i < objects.Count; i++)
            {
                offsets.Add(Latin1(pdf.ToString()).Length);
                pdf.Append(i + 1).Append(" 0 obj\n").Append(objects[i]).Append("\nendobj\n");
            }
            int xref = Latin1(pdf.ToString()).Length;
            pdf.Append("xref\n0 ").Append(objects.Count + 1).Append("\n0000000000 65535 f \n");
            foreach (int offset in offsets)
                pdf.Append(offset.ToString("D10")).Append(" 00000 n \n");
            pdf.Append("trailer\n<< /Size ").Append(objects.Count + 1).Append(" /Root 1 0 R >>\nstartxref\n").Append(xref).Append("\n%%EOF\n");
            File.WriteAllBytes(OutputFileName, Latin1(pdf.ToString()));
        }

        public void Close()
        {
            // Word's Close also takes a SaveChanges argument; this one only drops the document
            // from the open list and saves nothing.
            owner.open.Remove(this);
        }

        private static byte[] Latin1(string text)
        {
            return Encoding.GetEncoding(1252).GetBytes(text);
        }
    }
}
