/*
 * Wraps an Mjt record so it can be shown and edited as text. Most properties read and write the
 * wrapped object's fields directly. The three coded short fields, plus adr_kost, are shown as
 * descriptions from UCCis.GetCisDescription and are stored again from the number before the first
 * '-'. GetList builds wrappers from an array, skips records flagged IsNull and orders them by
 * their latest timestamp, newest first. Equals matches wrappers by record keys.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using brariDex;

namespace eLCPXml
{
    public class MjtShow
    {
        /// <summary>
        /// The wrapped record. No value is cached here, so every property read reflects the
        /// record's current state.
        /// </summary>
        internal Mjt mjt;

        internal object Tag;

        public MjtShow(Mjt obj)
        {
            this.mjt = obj;
        }

        public Int64? mjt_key
        {
            get { return mjt.mjt_key; }
            set { mjt.mjt_key = value; }
        }

        public Int64? emt_key
        {
            get { return mjt.emt_key; }
            set { mjt.emt_key = value; }
        }

        public string id
        {
            get { return mjt.id; }
            set{ mjt.id = value; }
        }

        public string tpreos
        {
            // The category name and the stored code are both passed to the lookup, so the string
            // shown depends entirely on that lookup.
            get { return UCCis.GetCisDescription("tpreos", mjt.tpreos); }
            // Only the text before the first '-' is parsed, so "3 - xyz" stores 3. Text without
            // '-' is parsed whole, and non-numeric text throws FormatException.
            set{ mjt.tpreos = Convert.ToInt16(value.Split('-')[0].Trim()); }
        }
        public string sasub
        {
            get { return UCCis.GetCisDescription("sasub", mjt.sasub); }
            set { mjt.sasub = Convert.ToInt16(value.Split('-')[0].Trim()); }
        }
        public string kost
        {
            get { return UCCis.GetCisDescription("kost", mjt.kost); }
            set { mjt.kost = Convert.ToInt16(value.Split('-')[0].Trim()); }
        }

        public string name
        {
            get { return mjt.name; }
            set{ mjt.name = value; }
        }

        public string fname
        {
            get { return mjt.fname; }
            set { mjt.fname = value; }
        }
        public string btitle
        {
            get { return mjt.btitle; }
            set { mjt.btitle = value; }
        }
        public string etitle
        {
            get { return mjt.etitle; }
            set { mjt.etitle = value; }
        }

        public string adr_kost
        {
            // Uses the same "kost" category as the kost property, but reads and writes the
            // separate adr_kost field.
            get { return UCCis.GetCisDescription("kost", mjt.adr_kost); }
            set { mjt.adr_kost = Convert.ToInt16(value.Split('-')[0].Trim()); }
        }
        public string adr_ul
        {
            get { return mjt.adr_ul; }
            set { mjt.adr_ul = value; }
        }
        public string adr_ms
        {
            get { return mjt.adr_ms; }
            set { mjt.adr_ms = value; }
        }
        public string adr_psc
        {
            get { return mjt.adr_psc; }
            set { mjt.adr_psc = value; }
        }
        
        public DateTime? tm_ins
        {
            get { return mjt.tm_ins; }
            set { mjt.tm_ins = value; }
        }
        public DateTime? tm_upd
        {
            get { return mjt.tm_upd; }
            set { mjt.tm_upd = value; }
        }
        public DateTime? tm_del
        {
            get { return mjt.tm_del; }
            set { mjt.tm_del = value; }
        }
        
        public string notice
        {
            get { return mjt.notice; }
            set { mjt.notice = value; }
        }
        public string reg
        {
            get {
                // A null reg_opt becomes 0 before matching. Any code not matched by the three
                // constants is shown as "?".
                switch (mjt.reg_opt.GetValueOrDefault())
                {
                    case ci.mjt_reg_noa: return "Je registrovaný";
                    case ci.mjt_reg_upd: return "Bude zmenený";
                    case ci.mjt_reg_new: return "Bude nový";
                    default: return "?";
                }
            }

            set {
                // Takes the numeric code as a string, not the text the getter returns. For
                // example, "2" stores 2, and a null string converts to 0.
                mjt.reg_opt = Convert.ToInt16(value);
            }
        }

        /// <summary>
        /// Returns the latest of the insert, update and delete times, ignoring nulls. For example,
        /// with insert set, a later update and an earlier delete, the update time wins. It returns
        /// DateTime.MinValue when all three are null.
        /// </summary>
        public DateTime MaxDate
        {
            get {
                DateTime dt = DateTime.MinValue;
                if (mjt.tm_ins != null) dt = mjt.tm_ins.Value;
                if (mjt.tm_upd != null && mjt.tm_upd.Value>dt) dt = mjt.tm_upd.Value;
                if (mjt.tm_del != null && mjt.tm_del.Value > dt) dt = mjt.tm_del.Value;
                return dt;
            }
        }


        /// <summary>
        /// Returns false for null, for non-MjtShow objects and when either side lacks an mjt_key.
        /// Only this instance's mjt_chng_key decides whether the change key is compared as well.
        /// </summary>
        public override bool Equals(Object obj)
        {
            if (obj == null) return false;
            MjtShow p = obj as MjtShow;
            if ((Object)p == null) return false;
            if (mjt == null || mjt.mjt_key == null || p.mjt == null || p.mjt.mjt_key == null)
                return false;
            if (mjt.mjt_chng_key == null)
                return (mjt.mjt_key == p.mjt.mjt_key);
            else
                return (mjt.mjt_key == p.mjt.mjt_key) && (mjt.mjt_chng_key == p.mjt.mjt_chng_key);
        }
        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        public string ds_subject
        {
            get { return "Akcionár"; }
        }
        public string ds_ident
        {
            get { return id; }
        }
        /// <summary>
        /// For other types, for example btitle "A.", fname "B", name "C" and an empty etitle, the
        /// result is "A. B C".
        /// </summary>
        public string ds_name
        {
            get
            {
                // These two person types show only the name; for the rest, the titles and names
                // that are present are joined with single spaces.
                if (mjt.tpreos == ci.tpreos_PrvTuz || mjt.tpreos == ci.tpreos_PrvZah)
                    return name;
                else
                    return string.Join(" ", new[] { btitle, fname, name, etitle }.Where(aaa => !string.IsNullOrEmpty(aaa)));
            }
        }
        /// <summary>
        /// A null array gives null, not an empty array. LINQ ordering is stable, so records with
        /// equal MaxDate keep their input order.
        /// </summary>
        internal static MjtShow[] GetList(Mjt[] mjts)
        {
            if (mjts == null) return null;
            List<MjtShow> lst = new List<MjtShow>();
            foreach (Mjt m in mjts)
                if (!m.IsNull)
                    lst.Add(new MjtShow(m));
            // sort by latest change date in descending order
            return (from n in lst orderby n.MaxDate descending select n).ToArray();
        }
    }
}
