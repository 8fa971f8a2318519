/*
 * Static helpers for a WinForms app. They convert decimal text to and from the current culture's
 * decimal separator, size and filter ObjectListView columns, and validate an XML file against a
 * schema, collecting readable messages in an out string. The methods are independent and none
 * reads the static form field.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;
using System.Xml.Linq;
using System.Xml.Schema;

namespace eLCPXml {
    class Helper {

        static internal Form DLG;

        static internal string DecimalToString(decimal? d) {
            // A null decimal? yields an empty string. Zeros are trimmed only when a separator is
            // present, so "100" stays "100", while "12.500" becomes "12.5" and "3.000" becomes
            // "3".
            string s = d.ToString();
            if (s.Contains(Convert.ToChar(System.Globalization.CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator))) {
                return s.TrimEnd('0').TrimEnd(Convert.ToChar(System.Globalization.CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator));
            }
            return s;
        }



        static internal string GetDecimal(string dec) {
            if (dec == null) return null;

            // Either separator is rewritten to the culture's one. For example, " 1 234,5 " under a
            // "." culture becomes "1 234.5", and the loop below then strips the grouping spaces to
            // give "1234.5".
            String d = System.Globalization.CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator == "." ? dec.Trim().Replace(',', '.') : dec.Trim().Replace('.', ',');
            while (d.IndexOf(' ') != -1) d = d.Replace(" ", null);
            return d;            
        }


        static internal void AutoResCol(BrightIdeasSoftware.ObjectListView olv) {
            if (olv.Columns.Count == 0) {
                return;
            }
            olv.AutoResizeColumn(0, ColumnHeaderAutoResizeStyle.HeaderSize);
            olv.AutoResizeColumns(ColumnHeaderAutoResizeStyle.ColumnContent);


        }

        static internal void FullAutoResCol(BrightIdeasSoftware.ObjectListView olv, Boolean header, Boolean no_zero, Boolean editable) {
            if (olv.Columns.Count == 0) {
                return;
            }
            // Header widths become each column's minimum, so the later content pass cannot shrink
            // a column below its header.
            if (header) {
                olv.AutoResizeColumns(ColumnHeaderAutoResizeStyle.HeaderSize);
                foreach (BrightIdeasSoftware.OLVColumn cl in olv.AllColumns) {
                    cl.MinimumWidth = cl.Width;
                    cl.IsEditable = editable;
                }
                olv.AllColumns[0].MinimumWidth -= 5;
            }

            // With no_zero set, column 0 may shrink to its content but never grows past the width
            // it had before the content pass.
            int width = olv.Columns[0].Width;
            olv.AutoResizeColumns(ColumnHeaderAutoResizeStyle.ColumnContent);
            if (no_zero && olv.Columns[0].Width > width) {
                olv.Columns[0].Width = width;
            }
        }


        static internal void GridFilter_TextChanged(BrightIdeasSoftware.ObjectListView grid, string text) {

            if (grid.Columns.Count == 0) {
                return;
            }
            BrightIdeasSoftware.TextMatchFilter filter = null;
                // Null or empty text leaves the filter null, which clears the highlight renderer
                // and the additional filter below, so all rows are shown again.
                if (!String.IsNullOrEmpty(text))
                    filter = BrightIdeasSoftware.TextMatchFilter.Contains(grid, text);

            if (filter == null)
                grid.DefaultRenderer = null;
            else {
                BrightIdeasSoftware.HighlightTextRenderer rend = new BrightIdeasSoftware.HighlightTextRenderer(filter);
                rend.FillBrush = new System.Drawing.SolidBrush(System.Drawing.Color.Salmon);
                grid.DefaultRenderer = rend;
            }

            // Some lists have renderers already installed
            BrightIdeasSoftware.HighlightTextRenderer highlightingRenderer = grid.GetColumn(0).Renderer as BrightIdeasSoftware.HighlightTextRenderer;
            // The same filter, or null, is passed on so that column 0's own highlighting follows
            // the current text.
            if (highlightingRenderer != null)
                highlightingRenderer.Filter = filter;

            grid.AdditionalFilter = filter;
        }


        static internal bool ValidataXML(string fn, out string error) {
            error = "";
            XmlSchemaSet schemas = new XmlSchemaSet();
            try {
                // If the schema fails to load, the method returns false before the file is read.
                schemas.Add("http://tempuri.org/eLCP.xsd", "eLCP.xsd");
            }
            catch (Exception e) {
                error = "Nahratie validačného XLS sub. : Chyba\n  >>> " + e.Message;
                return false;
            }

            try {
                XDocument doc;
                try {
                    // Line info is kept so that each validation message can report the row and
                    // position of the error.
                    doc = XDocument.Load(fn, LoadOptions.PreserveWhitespace | LoadOptions.SetLineInfo);
                }
                catch (Exception e) {
                    error += "Parsovanie XML dokumentu : Chyba\n  >>> " + e.Message;
                    return false;
                }
                Boolean is_err = false;
                string ve = "";
                // Because a handler is supplied, validation does not stop at the first problem;
                // every error is appended to ve and the result is false if any was seen.
                doc.Validate(schemas, (o, ee) => {
                    ve += ("  >>> Riadok: " + ee.Exception.LineNumber + "  Pozícia: " + ee.Exception.LinePosition + "  Chyba: " + ee.Message + "\n");
                    is_err = true;
                });
                if (is_err) {
                    error += "Validácia XML dokumentu : Chyba\n" + ve;
                    return false;
                }
                return true;
            }
            catch (Exception e) {
                error += "Exception : Chyba\n  >>> " + e.Message;
                return false;
            }            
        }

    }


}
