/*
 * Wraps an Emt record in a view object whose properties read and write straight through to it, for
 * display in a list. Four coded fields are shown as text looked up through UCCis.GetCisDescription
 * and are written back by parsing the number before the first dash. GetList turns an Emt array
 * into wrappers, drops entries flagged IsNull, and sorts them so the most recently changed come
 * first. Equality is based on the record's key and, when it is set, its change key.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using brariDex;

namespace eLCPXml
{
    public class EmtShow
    {
        /// <summary>
        /// Internal, so Equals can read the other wrapper's record; every property below reads and
        /// writes this one object.
        /// </summary>
        internal Emt emt;

        public EmtShow(Emt obj)
        {
            emt = obj;
        }

        /// <summary>
        /// Creates a fresh Emt that carries only the key.
        /// </summary>
        public EmtShow(long? emt_key)
        {
            emt = new Emt(false);
            emt.emt_key = emt_key;
        }

        public long? emt_key { get { return emt.emt_key; } set { emt.emt_key = value; } }
        public string id { get { return emt.id; } set { emt.id = value; } }
        /// <summary>
        /// The setter keeps only the text before the first dash, trimmed: "12 - text" stores 12,
        /// and "7" with no dash stores 7; a prefix that is not a number makes Convert.ToInt16
        /// throw.
        /// </summary>
        public string tpreos { get { return UCCis.GetCisDescription("tpreos", emt.tpreos); } set { emt.tpreos = Convert.ToInt16(value.Split('-')[0].Trim()); } }
        public string sasub { get { return UCCis.GetCisDescription("sasub", emt.sasub); } set { emt.sasub = Convert.ToInt16(value.Split('-')[0].Trim()); } }
        public string kost { get { return UCCis.GetCisDescription("kost", emt.kost); } set { emt.kost = Convert.ToInt16(value.Split('-')[0].Trim()); } }
        public string name { get { return emt.name; } set { emt.name = value; } }
        /// <summary>
        /// Uses the "kost" lookup category, the same one as kost.
        /// </summary>
        public string adr_kost { get { return UCCis.GetCisDescription("kost", emt.adr_kost); } set { emt.adr_kost = Convert.ToInt16(value.Split('-')[0].Trim()); } }
        public string adr_ul { get { return emt.adr_ul; } set { emt.adr_ul = value; } }
        public string adr_ms { get { return emt.adr_ms; } set { emt.adr_ms = value; } }
        public string adr_psc { get { return emt.adr_psc; } set { emt.adr_psc = value; } }
        public string id_dic { get { return emt.id_dic; } set { emt.id_dic = value; } }
        public string id_dph { get { return emt.id_dph; } set { emt.id_dph = value; } }
        public decimal? zak_ima { get { return emt.zak_ima; } set { emt.zak_ima = value; } }
        public string zak_ima_mena { get { return emt.zak_ima_mena; } set { emt.zak_ima_mena = value; } }
        public DateTime? tm_ins { get { return emt.tm_ins; } set { emt.tm_ins = value; } }
        public DateTime? tm_upd { get { return emt.tm_upd; } set { emt.tm_upd = value; } }
        public DateTime? tm_del { get { return emt.tm_del; } set { emt.tm_del = value; } }
        public string notice { get { return emt.notice; } set { emt.notice = value; } }

        public string btitle { get { return ""; } }
        public string etitle { get { return ""; } }
        public string fname { get { return ""; } }
        /// <summary>
        /// Latest of the insert, update and delete times; a null time is ignored, and
        /// DateTime.MinValue is returned when all three are null.
        /// </summary>
        public DateTime MaxDate
        {
            get
            {
                DateTime ret = DateTime.MinValue;
                if (emt.tm_ins != null) ret = (DateTime)emt.tm_ins;
                if (emt.tm_upd != null && emt.tm_upd > ret) ret = (DateTime)emt.tm_upd;
                if (emt.tm_del != null && emt.tm_del > ret) ret = (DateTime)emt.tm_del;
                return ret;
            }
        }

        /// <summary>
        /// Both records need a non-null emt_key, or the result is false. The change keys are
        /// compared only when this record's emt_chng_key is set; if it is null, matching keys are
        /// enough, whatever the other record's change key is.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (obj == null) return false;

            EmtShow p = obj as EmtShow;

            if (p == null || emt == null || emt.emt_key == null || p.emt == null || p.emt.emt_key == null) return false;

            if (emt.emt_chng_key == null)
            {
                return emt.emt_key == p.emt.emt_key;
            }

            return emt.emt_key == p.emt.emt_key && emt.emt_chng_key == p.emt.emt_chng_key;
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        /// <summary>
        /// Fixed subject label; ds_ident and ds_name pass on id and name.
        /// </summary>
        public string ds_subject { get { return "Emitent"; } }
        public string ds_ident { get { return id; } }
        public string ds_name { get { return name; } }

        /// <summary>
        /// Returns null for null input. Otherwise records flagged IsNull are skipped, and the rest
        /// are sorted by MaxDate, newest first, so an entry with no times at all goes last.
        /// </summary>
        internal static EmtShow[] GetList(Emt[] emts)
        {
            if (emts == null) return null;
            List<EmtShow> list = new List<EmtShow>();
            foreach (Emt emt in emts)
            {
                if (!emt.IsNull) list.Add(new EmtShow(emt));
            }
            return list.OrderByDescending(aaa => aaa.MaxDate).ToArray();
        }
    }
}
