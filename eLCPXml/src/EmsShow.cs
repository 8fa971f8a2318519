/*
 * Wraps a brariDex.Ems issue record in a view object whose properties read and write straight
 * through to that record. Code-list fields are shown as text from UCCis.GetCisDescription and
 * written back by parsing the leading number of that text. MaxDate gives the latest insert, update
 * or delete time. The static GetList overloads wrap a set of records and sort them newest first by
 * MaxDate. Equality and hashing follow the record's ems_key and, when either side has one, its
 * change key.
 */
using System;
using System.Collections.Generic;
using System.Linq;
namespace eLCPXml
{
    public class EmsShow
    {
        internal brariDex.Ems ems;
        internal object Tag;
        /// <summary>
        /// The wrapper keeps the passed record instead of copying it, so every setter below changes
        /// that record; with a null record, any property read throws.
        /// </summary>
        public EmsShow(brariDex.Ems obj)
        {
            ems = obj;
        }

        #region Get Properties
        public long? ems_key { get { return ems.ems_key; } set { ems.ems_key = value; } }
        public long? emt_key { get { return ems.emt_key; } set { ems.emt_key = value; } }
        public string isin { get { return ems.isin; } set { ems.isin = value; } }
        /// <summary>
        /// Code-list setters take the text before the first '-', trimmed, as a short integer, so
        /// "12 - text" stores 12 and plain "12" also works. A null value throws
        /// NullReferenceException, non-numeric text throws FormatException, and numbers outside the
        /// Int16 range throw OverflowException.
        /// </summary>
        public string sasub { get { return UCCis.GetCisDescription("sasub", ems.sasub); } set { ems.sasub = Convert.ToInt16(value.Split('-')[0].Trim()); } }
        public string drcp { get { return UCCis.GetCisDescription("drcp", ems.drcp); } set { ems.drcp = Convert.ToInt16(value.Split('-')[0].Trim()); } }
        public string prvems { get { return UCCis.GetCisDescription("prvems", ems.prvems); } set { ems.prvems = Convert.ToInt16(value.Split('-')[0].Trim()); } }
        public string typregcp { get { return UCCis.GetCisDescription("typregcp", ems.typregcp); } set { ems.typregcp = Convert.ToInt16(value.Split('-')[0].Trim()); } }
        public long? pocet { get { return ems.pocet; } set { ems.pocet = value; } }
        public decimal? mnhd { get { return ems.mnhd; } set { ems.mnhd = value; } }
        public string mnhd_mena { get { return ems.mnhd_mena; } set { ems.mnhd_mena = value; } }
        public int? hcp_lot { get { return ems.hcp_lot; } set { ems.hcp_lot = value; } }
        public string skratka { get { return ems.skratka; } set { ems.skratka = value; } }
        public DateTime? tm_vydems { get { return ems.tm_vydems; } set { ems.tm_vydems = value; } }
        public DateTime? tm_ins { get { return ems.tm_ins; } set { ems.tm_ins = value; } }
        public DateTime? tm_upd { get { return ems.tm_upd; } set { ems.tm_upd = value; } }
        public DateTime? tm_del { get { return ems.tm_del; } set { ems.tm_del = value; } }
        public decimal? eu_mnhd { get { return ems.eu_mnhd; } set { ems.eu_mnhd = value; } }
        /// <summary>
        /// This getter and setter use the code list "skeu", not a list named after the property.
        /// </summary>
        public string eu_sk_typ { get { return UCCis.GetCisDescription("skeu", ems.eu_sk_typ); } set { ems.eu_sk_typ = Convert.ToInt16(value.Split('-')[0].Trim()); } }
        public DateTime? eu_r25 { get { return ems.eu_r25; } set { ems.eu_r25 = value; } }
        public DateTime? eu_obchreg { get { return ems.eu_obchreg; } set { ems.eu_obchreg = value; } }
        public string notice { get { return ems.notice; } set { ems.notice = value; } }
        #endregion

        #region Common
        /// <summary>
        /// Latest of tm_ins, tm_upd and tm_del, skipping nulls. If only tm_upd and an earlier
        /// tm_del are set, the result is tm_upd. With none set it is DateTime.MinValue, so such
        /// records sort last in GetList.
        /// </summary>
        public DateTime MaxDate
        {
            get
            {
                DateTime dt = DateTime.MinValue;

                if (ems.tm_ins.HasValue)
                {
                    dt = ems.tm_ins.Value;
                }

                if (ems.tm_upd.HasValue && ems.tm_upd.Value > dt)
                {
                    dt = ems.tm_upd.Value;
                }

                if (ems.tm_del.HasValue && ems.tm_del.Value > dt)
                {
                    dt = ems.tm_del.Value;
                }

                return dt;
            }
        }

        public override bool Equals(object obj)
        {
            if (obj == null)
                return false;

            EmsShow aaa = obj as EmsShow;

            if (aaa == null)
                return false;

            if (ReferenceEquals(this, aaa))
                return true;

            // Otherwise equality needs both wrappers to hold an Ems with a key; a missing Ems or a
            // null ems_key equals only the same instance.
            if (((object)ems == null) || (!ems.ems_key.HasValue) || ((object)aaa.ems == null) || (!aaa.ems.ems_key.HasValue))
                return false;

            // The change key takes part when either side has one, so a.Equals(b) and b.Equals(a)
            // agree.
            if (!ems.ems_chng_key.HasValue && !aaa.ems.ems_chng_key.HasValue)
                return ems.ems_key == aaa.ems.ems_key;
            else
                return ems.ems_key == aaa.ems.ems_key && ems.ems_chng_key == aaa.ems.ems_chng_key;
        }

        /// <summary>
        /// Wrappers with an issue key hash by it, so two that compare equal hash alike; the rest,
        /// equal only to themselves, keep the per-instance hash.
        /// </summary>
        public override int GetHashCode()
        {
            if ((object)ems == null || !ems.ems_key.HasValue)
                return base.GetHashCode();
            return ems.ems_key.Value.GetHashCode();
        }

        #endregion

        #region IDataSourceShowable
        public string ds_subject { get { return "Emisia"; } }
        /// <summary>
        /// The record is identified to the data-source display by its ISIN.
        /// </summary>
        public string ds_ident { get { return isin; } }
        public string ds_name { get { return ""; } }
        #endregion

        #region Static
        /// <summary>
        /// Returns null for a null source, otherwise one wrapper per item of emt.ems, and an empty
        /// source gives an empty array. OrderByDescending is stable, so records with equal MaxDate
        /// keep their source order.
        /// </summary>
        internal static EmsShow[] GetList(brariDex.Emt emt)
        {
            if ((object)emt == null)
                return null;

            List<EmsShow> lst = new List<EmsShow>();

            foreach (brariDex.Ems obj in emt.ems)
            {
                lst.Add(new EmsShow(obj));
            }

            return lst.OrderByDescending(aaa=> aaa.MaxDate).ToArray();
        }

        /// <summary>
        /// Works the same as the overload above, but takes a plain array of records: null gives
        /// null and ties keep array order.
        /// </summary>
        internal static EmsShow[] GetList(brariDex.Ems[] emss)
        {
            if (emss == null)
                return null;

            List<EmsShow> lst = new List<EmsShow>();

            foreach (brariDex.Ems obj in emss)
            {
                lst.Add(new EmsShow(obj));
            }

            return lst.OrderByDescending(aaa => aaa.MaxDate).ToArray(); ;
        }
        #endregion
    }
}
