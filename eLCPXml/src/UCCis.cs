/*
 * Keeps lookup tables loaded once from an XML-serialized DataSet and turns codes into "code -
 * description" text, plus a helper that pads or trims identifiers to a fixed length. LoadCis must
 * run first: it fills a static dictionary keyed by table name that GetCis and every description
 * lookup read. Lookups return null or an empty string instead of throwing when a table, row or
 * column is missing.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using brariDex;
using System.Data;
using System.Windows.Forms;
using System.IO;
using System.Xml.Serialization;

namespace eLCPXml
{
    internal class UCCis
    {
        /// <summary>
        /// Shared for the process lifetime; only LoadCis adds entries.
        /// </summary>
        private static Dictionary<string, DataTable> m_cis = new Dictionary<string, DataTable>();

        /// <summary>
        /// Rewrites each id in place, using that item's own tpreos.
        /// </summary>
        internal static void SetICOLen(List<Mjt> mjts)
        {
            foreach (Mjt m in mjts)
            {
                m.id = ICO(m.id, (short)m.tpreos);
            }
        }

        internal static int ICOLength { get { return 8; } }

        /// <summary>
        /// Only when tpreos equals ci.tpreos_PrvTuz is the trimmed value normalized to ICOLength:
        /// leading zeros are dropped while it is longer, then zeros are prepended while it is
        /// shorter. " 1234 " gives "00001234" and "0012345678" gives "12345678". "1234567890" stays
        /// at ten characters since it has no leading zero. Other tpreos values are only trimmed; a
        /// null ico throws.
        /// </summary>
        internal static string ICO(string ico, short tpreos)
        {
            if (tpreos != ci.tpreos_PrvTuz)
                return ico.Trim();

            string retv = ico.Trim();
            // An empty identifier stays empty instead of becoming all zeros.
            if (retv.Length == 0)
                return retv;

            while (retv.Length > ICOLength)
            {
                if (retv[0] == '0')
                {
                    retv = retv.Substring(1);
                    continue;
                }
                break;
            }

            while (retv.Length < ICOLength)
                retv = "0" + retv;

            return retv;
        }

        /// <summary>
        /// Reads eLCPXml_cis.xml relative to the current working directory. Any failure, including
        /// a duplicate table name on a second call, is shown in a message box and returns false.
        /// Tables added before the failure stay in the dictionary.
        /// </summary>
        internal static bool LoadCis()
        {
            try
            {
                XmlSerializer reader = new XmlSerializer(typeof(DataSet));            
                using (System.IO.TextReader stream = new StreamReader("eLCPXml_cis.xml"))
                {
                    DataSet ds = (DataSet)reader.Deserialize(stream);
                    stream.Close();

                    foreach (DataTable t in ds.Tables)
                    {
                        m_cis.Add(t.TableName, t);
                    }
                }
                return true;
            }
            catch (Exception e)
            {
                MessageBox.Show("Pri nahrávaní číselníkov sa vyskytla chyba :\n\n" + e.Message, "Chyba číselníkov", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return false;
            }
        }

        /// <summary>
        /// Returns a copy so callers may change it without altering the cached table; an unknown
        /// name gives null.
        /// </summary>
        internal static DataTable GetCis(string name)
        {
            try
            {
                return m_cis[name].Copy();
            }
            catch (Exception) { }
            return null;
        }


        /// <summary>
        /// Takes the first row whose code equals value and returns "code - description", so code 3
        /// with description "A" gives "3 - A". A missing table or row, or a code column not stored
        /// as short, throws inside and yields "". A null value matches a row whose code is null.
        /// </summary>
        internal static string GetCisDescription(string name, short? value)
        {
            try
            {
                return GetCis(name).Rows.Cast<DataRow>().Where(aaa => aaa.Field<short?>("code") == value).First().Field<short?>("code") + " - " +
                    GetCis(name).Rows.Cast<DataRow>().Where(aaa => aaa.Field<short?>("code") == value).First().Field<string>("description");
            }
            catch { }
            return "";
        }

        /// <summary>
        /// Same lookup for int codes; the column's stored type must match the overload, since
        /// Field&lt;T&gt; casts rather than converts.
        /// </summary>
        internal static string GetCisDescription(string name, int? value)
        {
            try
            {
                return GetCis(name).Rows.Cast<DataRow>().Where(aaa => aaa.Field<int?>("code") == value).First().Field<int?>("code") + " - " +
                    GetCis(name).Rows.Cast<DataRow>().Where(aaa => aaa.Field<int?>("code") == value).First().Field<string>("description");
            }
            catch { }
            return "";
        }

        /// <summary>
        /// The row must also match drdoc, so one table can hold the same code under several drdoc
        /// values.
        /// </summary>
        internal static string GetCisSubDocDescription(string name, short? value, short? drdoc)
        {
            try
            {
                return GetCis(name).Rows.Cast<DataRow>().Where(aaa => aaa.Field<short?>("drdoc") == drdoc && aaa.Field<short?>("code") == value).First().Field<short?>("code") + " - " +
                    GetCis(name).Rows.Cast<DataRow>().Where(aaa => aaa.Field<short?>("drdoc") == drdoc && aaa.Field<short?>("code") == value).First().Field<string>("description");
            }
            catch { }
            return "";
        }

        internal static string GetCisSubDocDescription(string name, int? value, short? drdoc)
        {
            try
            {
                return GetCis(name).Rows.Cast<DataRow>().Where(aaa => aaa.Field<short?>("drdoc") == drdoc && aaa.Field<int?>("code") == value).First().Field<int?>("code") + " - " +
                    GetCis(name).Rows.Cast<DataRow>().Where(aaa => aaa.Field<short?>("drdoc") == drdoc && aaa.Field<int?>("code") == value).First().Field<string>("description");
            }
            catch { }
            return "";
        }

        /// <summary>
        /// String codes match only on exact, case-sensitive equality with no trimming.
        /// </summary>
        internal static string GetCisDescription(string name, string value)
        {
            try
            {
                return GetCis(name).Rows.Cast<DataRow>().Where(aaa => aaa.Field<string>("code") == value).First().Field<string>("code") + " - " +
                    GetCis(name).Rows.Cast<DataRow>().Where(aaa => aaa.Field<string>("code") == value).First().Field<string>("description");
            }
            catch { }
            return "";
        }

    }
}
