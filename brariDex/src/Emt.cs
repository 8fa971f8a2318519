/*
 * Defines three SQL Server CLR user-defined types that carry record data between the database and
 * .NET code: Emt, which holds a list of Ems entries; Mjt; and MjtEmt, which bundles one Mjt with a
 * list of Emt. Each type builds on eLCPRoot. Its Write and Read handle a shared header, then the
 * type-specific SaveToBinary and LoadFromBinary run, and each pair must write and read fields in
 * exactly the same order. Scalar fields pass through the base BinWrite and BinRead helpers, while
 * nested lists are written with BinaryFormatter into the same underlying stream. Duplicate makes
 * deep copies of nested objects, and the indexed getters and setters let SQL callers walk the
 * lists one position at a time.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlTypes;
using Microsoft.SqlServer.Server;
using System.IO;

namespace brariDex
{
    /// <summary>
    /// BinaryFormatter needs the Serializable attribute to write lists of Emt, which MjtEmt does.
    /// The UDT attribute declares a user-defined, unbounded binary format, so SQL Server calls
    /// Write and Read instead of using a native layout.
    /// </summary>
    [Serializable()]
    [SqlUserDefinedType(Format.UserDefined, IsByteOrdered = true, MaxByteSize = -1, IsFixedLength = false)]
    public class Emt : eLCPRoot, INullable, IBinarySerialize
    {
        /// <summary>
        /// Passed to the base constructor and compared with class_id in Read. A stream carrying a
        /// different class id leaves every field of this type unloaded.
        /// </summary>
        public const Int32 Class_id = classID.Emt;

        public long? emt_key;
        public String id;
        public Int16? tpreos;
        public Int16? sasub;
        public Int16? kost;
        public String name;
        public Int16? adr_kost;
        public String adr_ul;
        public String adr_ms;
        public String adr_psc;
        public String id_dic;
        public String id_dph;
        /// <summary>
        /// SqlFacet fixes the SQL-side type of zak_ima at 20 digits, 6 of them after the decimal
        /// point.
        /// </summary>
        [SqlFacet(Precision = 20, Scale = 6)]
        public decimal ? zak_ima;
        public String zak_ima_mena;
        public DateTime? tm_ins;
        public DateTime? tm_upd;
        public DateTime? tm_del;
        public String notice;
        public long? emt_chng_key;
        public long? slz_key;
        public String internal_note;
        /// <summary>
        /// Starts as an empty list, so a fresh instance serialises an empty list. LoadFromBinary
        /// replaces this list object rather than filling it.
        /// </summary>
        public List<Ems> ems = new List<Ems>();
        /// <summary>
        /// Part of format version 2 only; SaveToBinary and LoadFromBinary skip it when Version is 1
        /// or lower.
        /// </summary>
        public int? emt_flg;

        public Emt() : base(Class_id)
        {
            // Version 2 makes SaveToBinary and LoadFromBinary include emt_flg after the ems list.
            Version = 2; //emt_flg
        }
        public Emt(bool isnull) : base(Class_id)
        {
            // For a null instance, Write emits only the base part and stops before SaveToBinary.
            is_null = isnull;
            Version = 2; //emt_flg
        }

        /// <summary>
        /// Copies the base-class state through CopyTo, then each field. Value-type and string
        /// fields are taken as they are, while the ems list is rebuilt with a Duplicate of every
        /// entry, so edits to the copy's entries never reach the original.
        /// </summary>
        public override eLCPRoot Duplicate()
        {
            Emt r;
            r = new Emt();
            CopyTo(r);

            r.emt_key = emt_key;
            r.id = id;
            r.tpreos = tpreos;
            r.sasub = sasub;
            r.kost = kost;
            r.name = name;
            r.adr_kost = adr_kost;
            r.adr_ul = adr_ul;
            r.adr_ms = adr_ms;
            r.adr_psc = adr_psc;
            r.id_dic = id_dic;
            r.id_dph = id_dph;
            r.zak_ima = zak_ima;
            r.zak_ima_mena = zak_ima_mena;
            r.tm_ins = tm_ins;
            r.tm_upd = tm_upd;
            r.tm_del = tm_del;
            r.notice = notice;
            r.emt_chng_key = emt_chng_key;
            r.slz_key = slz_key;
            r.internal_note = internal_note;
            r.emt_flg = emt_flg;
            //v 2
            r.ems = new List<Ems>();
            foreach (Ems em in ems)
            {
                r.ems.Add((Ems)em.Duplicate());
            }
            return r;
        }

        /// <summary>
        /// Assigns the 21 scalar fields in one call and returns this so calls can be chained.
        /// emt_flg and the ems list are left as they were.
        /// </summary>
        public Emt SetValues(
            long? emt_key_,
            String id_,
            Int16? tpreos_,
            Int16? sasub_,
            Int16? kost_,
            String name_,
            Int16? adr_kost_,
            String adr_ul_,
            String adr_ms_,
            String adr_psc_,
            String id_dic_,
            String id_dph_,
            decimal? zak_ima_,
            String zak_ima_mena_,
            DateTime? tm_ins_,
            DateTime? tm_upd_,
            DateTime? tm_del_,
            String notice_,
            long? emt_chng_key_,
            long? slz_key_,
            String internal_note_
            )
        {
            this.emt_key = emt_key_;
            this.id = id_;
            this.tpreos = tpreos_;
            this.sasub = sasub_;
            this.kost = kost_;
            this.name = name_;
            this.adr_kost = adr_kost_;
            this.adr_ul = adr_ul_;
            this.adr_ms = adr_ms_;
            this.adr_psc = adr_psc_;
            this.id_dic = id_dic_;
            this.id_dph = id_dph_;
            this.zak_ima = zak_ima_;
            this.zak_ima_mena = zak_ima_mena_;
            this.tm_ins = tm_ins_;
            this.tm_upd = tm_upd_;
            this.tm_del = tm_del_;
            this.notice = notice_;
            this.emt_chng_key = emt_chng_key_;
            this.slz_key = slz_key_;
            this.internal_note = internal_note_;
            return this;
        }
        /// <summary>
        /// Vrati instanci E-Mailu/telefonu dle indexu.
        /// </summary>
        /// <param name="ix"></param>
        /// <returns>E-Mail</returns>
        public Ems GetEms(SqlInt16 ix)
        {
            // Null or out-of-range positions yield Ems.Null instead of throwing. With three
            // entries, ix 3 already returns Ems.Null, since valid positions are 0 to 2.
            if (ix.IsNull || ems == null || ems.Count <= ix.Value)
                return Ems.Null;
            // Stamps the stored entry with its list position before returning it. This changes the
            // element kept in the list, not a copy.
            ems[ix.Value].index = ix.Value;
            return ems[ix.Value];
        }
        /// <summary>
        /// Ulozi instanci E-Mailu/telefony.
        /// </summary>
        /// <param name="emss"></param>
        /// <param name="ix"></param>
        /// <returns></returns>

        public Emt SetEms(Ems emss, SqlInt32 ix)
        {
            // An Ems flagged as null is ignored and the list stays unchanged.
            if (emss.is_null == true)
                return this;
            if (ems == null)
                ems = new List<Ems>();
            // A null or too-large index appends rather than padding: with two entries, ix 5 puts
            // the new entry at position 2. Smaller indexes overwrite the existing entry in place.
            if (ix.IsNull == true || ix.Value >= ems.Count)
                ems.Add(emss);
            else
                ems[ix.Value] = emss;
            return this;
        }

        /// <summary>
        /// Vrati max index mailu/telefonu v aktualni instanci puvoda
        /// </summary>
        /// <returns></returns>
        public Int16? GetMaxEmsIndex()
        {
            // Recreates the list when it is null, so the count is 0 instead of a failure.
            if (ems == null)
                ems = new List<Ems>();
            // Returns the entry count, which is one past the highest valid index. Three entries
            // give 3, while GetEms accepts 0 to 2, so callers loop while the index is below this
            // value.
            return (short)ems.Count;
        }

        /// <summary>
        /// MaxSize -1 lets the SQL side receive the text without a length limit.
        /// </summary>
        [return: SqlFacet(MaxSize = -1)]
        public override string ToString()
        {
            if (this.is_null)
                return "Emt:[null]";
            // Each Ems is rendered on its own line after the scalar fields. notice, emt_chng_key
            // and slz_key do not appear in this text.
            String ems_s = "";
            foreach (Ems em in ems)
                ems_s += "\n" + em.ToString();

            return "Emt:[key:" + emt_key.ToString() + " id:" + BinWrite(id)
                + " name:" + BinWrite(name)
                + " tpreos:" + tpreos.ToString()
                + " sasub:" + sasub.ToString()
                + " kost:" + kost.ToString()
                + " adr_kost:" + adr_kost.ToString()
                + " adr_ul:" + BinWrite(adr_ul)
                + " adr_ms:" + BinWrite(adr_ms)
                + " adr_psc:" + BinWrite(adr_psc)
                + " id_dic:" + BinWrite(id_dic)
                + " id_dph:" + BinWrite(id_dph)
                + " zak_ima:" + zak_ima.ToString()
                + " zak_ima_mena:" + BinWrite(zak_ima_mena)
                + " tm_ins:" + tm_ins.ToString()
                + " tm_upd:" + tm_upd.ToString()
                + " tm_del:" + tm_del.ToString()
                + " i_note:" + BinWrite(internal_note)
                + " flg:" + emt_flg.ToString()
                + ems_s + "]";
        }

        /// <summary>
        /// Vraci, zda se jedna o null odpoved
        /// </summary>
        public Boolean IsNull
        {
            get
            {
                return is_null;
            }
            set
            {
                is_null = value;
            }
        }

        /// <summary>
        /// Vraci null
        /// </summary>
        public static Emt Null
        {
            get
            {
                // Builds a new instance on every access, so two Null results are different objects
                // and must be tested through IsNull, not by reference.
                return new Emt();
            }
        }
        /// <summary>
        ///  Inicace z pole
        /// </summary>
        /// <param name="s"></param>
        /// <returns></returns>

        public static Emt Parse(SqlString s)
        {
            // Only the null check uses the input. Any non-null string yields an empty instance
            // marked non-null, with all fields unset.
            if (s.IsNull)
                return Null;

            Emt u = new Emt();
            u.is_null = false;
            return u;
        }

        public override void Write(BinaryWriter w)
        {
            // The shared header goes first; a null instance stops after it, and Read relies on the
            // same flag to stop at the same point.
            base.Write(w);
            if (is_null == true)
                return;
            SaveToBinary(w);
        }

        public override void Read(BinaryReader r)
        {
            base.Read(r);
            // When the header names another class id, Read returns after the base part and leaves
            // the fields unset.
            if (class_id != classID.Emt)
                return;

            if (is_null == true)
                return;
            LoadFromBinary(r);
        }

        /// <summary>
        /// Field order here is the wire format. LoadFromBinary reads the same 21 values in the same
        /// order, so adding, removing or reordering a write needs the matching change there.
        /// DateTime values travel as the Int64 produced by ToBinary.
        /// </summary>
        protected override void SaveToBinary(BinaryWriter w)
        {
            w.Write(BinWrite(emt_key));
            w.Write(BinWrite(id));
            w.Write(BinWrite(tpreos));
            w.Write(BinWrite(sasub));
            w.Write(BinWrite(kost));
            w.Write(BinWrite(name));
            w.Write(BinWrite(adr_kost));
            w.Write(BinWrite(adr_ul));
            w.Write(BinWrite(adr_ms));
            w.Write(BinWrite(adr_psc));
            w.Write(BinWrite(id_dic));
            w.Write(BinWrite(id_dph));
            w.Write(BinWrite(zak_ima));
            w.Write(BinWrite(zak_ima_mena));
            w.Write(BinWrite(tm_ins).ToBinary());
            w.Write(BinWrite(tm_upd).ToBinary());
            w.Write(BinWrite(tm_del).ToBinary());
            w.Write(BinWrite(notice));
            w.Write(BinWrite(emt_chng_key));
            w.Write(BinWrite(slz_key));
            w.Write(BinWrite(internal_note));
            // The ems list goes into w.BaseStream right after the scalar fields, in
            // BinaryFormatter format, so the reader must deserialize it at exactly this point.
            System.Runtime.Serialization.Formatters.Binary.BinaryFormatter formatter = new System.Runtime.Serialization.Formatters.Binary.BinaryFormatter();
            formatter.Serialize(w.BaseStream, this.ems);
            // Fields from later versions follow the list; a version 1 stream ends here.
            if (Version <= 1)
                return;
            w.Write(BinWrite(emt_flg));
        }

        protected override void LoadFromBinary(BinaryReader r)
        {
            emt_key = BinRead(r.ReadInt64());
            id = BinRead(r.ReadString());
            tpreos = BinRead(r.ReadInt16());
            sasub = BinRead(r.ReadInt16());
            kost = BinRead(r.ReadInt16());
            name = BinRead(r.ReadString());
            adr_kost = BinRead(r.ReadInt16());
            adr_ul = BinRead(r.ReadString());
            adr_ms = BinRead(r.ReadString());
            adr_psc = BinRead(r.ReadString());
            id_dic = BinRead(r.ReadString());
            id_dph = BinRead(r.ReadString());
            zak_ima = BinRead(r.ReadDecimal());
            zak_ima_mena = BinRead(r.ReadString());
            // FromBinary reverses the ToBinary call in SaveToBinary, restoring the DateTime value
            // together with its Kind.
            tm_ins = BinRead(DateTime.FromBinary(r.ReadInt64()));
            tm_upd = BinRead(DateTime.FromBinary(r.ReadInt64()));
            tm_del = BinRead(DateTime.FromBinary(r.ReadInt64()));
            notice = BinRead(r.ReadString());
            emt_chng_key = BinRead(r.ReadInt64());
            slz_key = BinRead(r.ReadInt64());
            internal_note = BinRead(r.ReadString());

            System.Runtime.Serialization.Formatters.Binary.BinaryFormatter formatter = new System.Runtime.Serialization.Formatters.Binary.BinaryFormatter();
            // UdtBinder controls how type names in the stream are resolved to types while the list
            // is rebuilt.
            formatter.Binder = new UdtBinder();
            ems = (List<Ems>)formatter.Deserialize(r.BaseStream);
            // Mirrors SaveToBinary: emt_flg is read only when Version is above 1.
            if (Version <= 1)
                return;
            emt_flg = BinRead(r.ReadInt32());
        }

        /// <summary>
        /// Vrati celou adresu
        /// </summary>
        /// <param name="e"></param>
        /// <returns></returns>
        public static string GetFullAddress(Emt e)
        {
            // Trims spaces and tabs from adr_ul, adr_ms and adr_psc, treats null as empty, joins
            // them with single spaces and trims the ends. Inner gaps remain: "A", null, "B" gives
            // "A  B" with two spaces, while null, " X ", "" gives "X".
            string out_s = ((e.adr_ul ?? "").Trim(' ', '\t') + " "
                        + (e.adr_ms ?? "").Trim(' ', '\t') + " "
                        + (e.adr_psc ?? "").Trim(' ', '\t')).Trim(' ', '\t');
            // An address with no text becomes "?", so callers never receive an empty string.
            return out_s == "" ? "?" : out_s;
        }

    };
    /// <summary>
    /// Mjt follows the same pattern as Emt but has no nested list, so its binary form is scalar
    /// fields only, including when MjtEmt writes it.
    /// </summary>
    [Serializable()]
    [SqlUserDefinedType(Format.UserDefined, IsByteOrdered = true, MaxByteSize = -1, IsFixedLength = false)]
    public class Mjt : eLCPRoot, INullable, IBinarySerialize
    {
        public const Int32 Class_id = classID.Mjt;

        public long? mjt_key;
        public long? emt_key;
        public String id;
        public Int16? tpreos;
        public Int16? sasub;
        public Int16? kost;
        public String name;
        public String fname;
        public String btitle;
        public String etitle;
        public Int16? adr_kost;
        public String adr_ul;
        public String adr_ms;
        public String adr_psc;
        public DateTime? tm_ins;
        public DateTime? tm_upd;
        public DateTime? tm_del;
        public String notice;
        public long? mjt_chng_key;
        public long? slz_key;
        public String internal_note;
        /// <summary>
        /// Version 2 field; it is written and read only when Version exceeds 1.
        /// </summary>
        public Int16? reg_opt;

        public Mjt() : base(Class_id)
        {
            // Version 2 adds reg_opt to the end of the binary format.
            Version = 2; //reg_opt
        }

        public Mjt(bool isnull) : base(Class_id)
        {
            is_null = isnull;
            Version = 2; //reg_opt
        }

        /// <summary>
        /// Copies the base state through CopyTo and then every field. Mjt holds no nested objects,
        /// so this field-wise copy is complete.
        /// </summary>
        public override eLCPRoot Duplicate()
        {
            Mjt r;
            r = new Mjt();
            CopyTo(r);
            r.mjt_key = mjt_key;
            r.emt_key = emt_key;
            r.id = id;
            r.tpreos = tpreos;
            r.sasub = sasub;
            r.kost = kost;
            r.name = name;
            r.fname = fname;
            r.btitle = btitle;
            r.etitle = etitle;
            r.adr_kost = adr_kost;
            r.adr_ul = adr_ul;
            r.adr_ms = adr_ms;
            r.adr_psc = adr_psc;
            r.tm_ins = tm_ins;
            r.tm_upd = tm_upd;
            r.tm_del = tm_del;
            r.notice = notice;
            r.mjt_chng_key = mjt_chng_key;
            r.slz_key = slz_key;
            r.internal_note = internal_note;
            r.reg_opt = reg_opt;
            return r;
        }

        [return: SqlFacet(MaxSize = -1)]
        public override string ToString()
        {
            if (this.is_null)
                return "Mjt:[null]";
            // notice, mjt_chng_key and slz_key are not part of this text.
            return "Mjt:[key"+ mjt_key.ToString()
                + " emt_key:" + emt_key.ToString() + " id:" + BinWrite(id)
                    + " name:" + BinWrite(name)
                    + " tpreos:" + tpreos.ToString()
                    + " sasub:" + sasub.ToString()
                    + " kost:" + kost.ToString()
                    + " name:" + BinWrite(name)
                    + " fname:" + BinWrite(fname)
                    + " btitle:" + BinWrite(btitle)
                    + " etitle:" + BinWrite(etitle)
                    + " adr_kost:" + adr_kost.ToString()
                    + " adr_ul:" + BinWrite(adr_ul)
                    + " adr_ms:" + BinWrite(adr_ms)
                    + " adr_psc:" + BinWrite(adr_psc)
                    + " tm_ins:" + tm_ins.ToString()
                    + " tm_upd:" + tm_upd.ToString()
                    + " tm_del:" + tm_del.ToString()
                    + " i_note:" + BinWrite(internal_note)
                    + " reg_opt:" + reg_opt.ToString() + "]";
        }

        /// <summary>
        /// Vraci, zda se jedna o null odpoved
        /// </summary>
        public Boolean IsNull
        {
            get
            {
                return is_null;
            }
            set
            {
                is_null = value;
            }
        }

        /// <summary>
        /// Vraci null
        /// </summary>
        public static Mjt Null
        {
            get
            {
                return new Mjt();
            }
        }
        /// <summary>
        ///  Inicace z pole
        /// </summary>
        /// <param name="s"></param>
        /// <returns></returns>

        public static Mjt Parse(SqlString s)
        {
            if (s.IsNull)
                return Null;

            Mjt u = new Mjt();
            u.is_null = false;
            return u;
        }

        public override void Write(BinaryWriter w)
        {
            base.Write(w);
            if (is_null == true)
                return;
            SaveToBinary(w);
        }

        public override void Read(BinaryReader r)
        {
            base.Read(r);
            // A stream for another class id leaves the fields unloaded after the base header.
            if (class_id != classID.Mjt)
                return;

            if (is_null == true)
                return;
            LoadFromBinary(r);
        }

        protected override void SaveToBinary(BinaryWriter w)
        {
            // Order must match LoadFromBinary. mjt_key and emt_key come first, and reg_opt trails
            // only for version 2.
            w.Write(BinWrite(mjt_key));
            w.Write(BinWrite(emt_key));
            w.Write(BinWrite(id));
            w.Write(BinWrite(tpreos));
            w.Write(BinWrite(sasub));
            w.Write(BinWrite(kost));
            w.Write(BinWrite(name));
            w.Write(BinWrite(fname));
            w.Write(BinWrite(btitle));
            w.Write(BinWrite(etitle));
            w.Write(BinWrite(adr_kost));
            w.Write(BinWrite(adr_ul));
            w.Write(BinWrite(adr_ms));
            w.Write(BinWrite(adr_psc));
            w.Write(BinWrite(tm_ins).ToBinary());
            w.Write(BinWrite(tm_upd).ToBinary());
            w.Write(BinWrite(tm_del).ToBinary());
            w.Write(BinWrite(notice));
            w.Write(BinWrite(mjt_chng_key));
            w.Write(BinWrite(slz_key));
            w.Write(BinWrite(internal_note));
            if (Version <= 1)
                return;
            w.Write(BinWrite(reg_opt));
        }

        protected override void LoadFromBinary(BinaryReader r)
        {
            mjt_key = BinRead(r.ReadInt64());
            emt_key = BinRead(r.ReadInt64());
            id = BinRead(r.ReadString());
            tpreos = BinRead(r.ReadInt16());
            sasub = BinRead(r.ReadInt16());
            kost = BinRead(r.ReadInt16());
            name = BinRead(r.ReadString());
            fname = BinRead(r.ReadString());
            btitle = BinRead(r.ReadString());
            etitle = BinRead(r.ReadString());
            adr_kost = BinRead(r.ReadInt16());
            adr_ul = BinRead(r.ReadString());
            adr_ms = BinRead(r.ReadString());
            adr_psc = BinRead(r.ReadString());
            tm_ins = BinRead(DateTime.FromBinary(r.ReadInt64()));
            tm_upd = BinRead(DateTime.FromBinary(r.ReadInt64()));
            tm_del = BinRead(DateTime.FromBinary(r.ReadInt64()));
            notice = BinRead(r.ReadString());
            mjt_chng_key = BinRead(r.ReadInt64());
            slz_key = BinRead(r.ReadInt64());
            internal_note = BinRead(r.ReadString());
            if (Version <= 1)
                return;
            reg_opt = BinRead(r.ReadInt16());
        }

        /// <summary>
        /// Vrati cele jmeno
        /// </summary>
        /// <param name="m"></param>
        /// <returns></returns>
        public static string GetFullName(Mjt m)
        {
            // A null tpreos or ci.tpreos_ine gives name then fname, trimmed and joined by a space,
            // with no "?" fallback, so both empty yields "".
            if (m.tpreos == null || m.tpreos == ci.tpreos_ine)
                return ((m.name ?? "").Trim(' ', '\t') + " " + (m.fname ?? "").Trim(' ', '\t')).Trim(' ', '\t');

            // For ci.tpreos_FyzTuz and ci.tpreos_FyzZah the order flips to fname then name,
            // wrapped by btitle and etitle: btitle "T1", fname "F", name "N", etitle "T2" gives
            // "T1 F N T2".
            if (((Int16)m.tpreos == ci.tpreos_FyzTuz) || ((Int16)m.tpreos == ci.tpreos_FyzZah))
            {
                string name = ((m.fname ?? "").Trim(' ', '\t') + " " + (m.name ?? "").Trim(' ', '\t')).Trim(' ', '\t');
                // An empty name becomes "?", so the titles still surround a placeholder, for
                // example "T1 ? T2".
                name = name == "" ? "?" : name;
                return ((m.btitle ?? "").Trim(' ', '\t') + " " + name + " " + (m.etitle ?? "").Trim(' ', '\t')).Trim(' ', '\t');
            }
            // Any other tpreos value falls back to the same name-then-fname form as the first
            // branch.
            return ((m.name ?? "").Trim(' ', '\t') + " " + (m.fname ?? "").Trim(' ', '\t')).Trim(' ', '\t');
        }
        /// <summary>
        /// Vrati celou adresu
        /// </summary>
        /// <param name="m"></param>
        /// <returns></returns>
        public static string GetFullAddress(Mjt m)
        {
            // Same joining as Emt.GetFullAddress: trimmed parts, single spaces between them and
            // "?" when nothing remains.
            string out_s = ((m.adr_ul ?? "").Trim(' ', '\t') + " "
                        + (m.adr_ms ?? "").Trim(' ', '\t') + " "
                        + (m.adr_psc ?? "").Trim(' ', '\t')).Trim(' ', '\t');
            return out_s == "" ? "?" : out_s;

        }

    }
    /// <summary>
    /// Bundles one Mjt with an ordered list of Emt. The Mjt is written through its own Write, and
    /// the list through BinaryFormatter.
    /// </summary>
    [Serializable()]
    [SqlUserDefinedType(Format.UserDefined, IsByteOrdered = true, MaxByteSize = -1, IsFixedLength = false)]
    public class MjtEmt : eLCPRoot, INullable, IBinarySerialize
    {
        public const Int32 Class_id = classID.MjtEmt;
        /// <summary>
        /// Created as a non-null instance so LoadFromBinary can call Read on it directly. This
        /// class sets no Version of its own.
        /// </summary>
        public Mjt mjt = new Mjt(false);
        public List<Emt> emt = new List<Emt>();

        public MjtEmt() : base(Class_id)
        {
        }

        public MjtEmt(bool isnull) : base(Class_id)
        {
            is_null = isnull;
        }
        public override eLCPRoot Duplicate()
        {
            // Deep copy: the Mjt and every Emt are duplicated, and each Emt copy rebuilds its own
            // Ems list.
            MjtEmt r;
            r = new MjtEmt();
            CopyTo(r);
            r.mjt = (Mjt)mjt.Duplicate();
            r.emt = new List<Emt>();
            foreach (Emt e in emt)
            {
                r.emt.Add((Emt)e.Duplicate());
            }
            return r;
        }

        /// <summary>
        /// Ulozi novy mjt v ramci instace mentu
        /// </summary>
        /// <param name="mjtt"></param>
        public MjtEmt SetMjt(Mjt mjtt)
        {
            // Stores the given reference without copying, so later changes to the argument show
            // through here. LoadFromBinary later calls Read on whatever object is stored.
            mjt = mjtt;
            return this;
        }

        /// <summary>
        /// Ulozi instanci EMT.
        /// </summary>
        /// <param name="emtt"></param>
        /// <param name="ix"></param>
        /// <returns></returns>
        public MjtEmt SetEmt(Emt emtt, SqlInt16 ix)
        {
            // A null index is ignored, unlike SetEms, where it appends. The Emt argument itself is
            // not checked for null.
            if (ix.IsNull)
                return this;
            if (emt == null)
                emt = new List<Emt>();
            // Appends when ix is at or past the count: with one entry, ix 4 lands at position 1.
            // Otherwise the entry at ix is replaced.
            if (emt.Count <= ix.Value)
                emt.Add(emtt);
            else
                emt[ix.Value] = emtt;
            return this;
        }
        /// <summary>
        /// Vrati instanci EMT.
        /// </summary>
        /// <param name="ix"></param>
        /// <returns></returns>
        public Emt GetEmt(SqlInt32 ix)
        {
            // Works like GetEms but returns the element without stamping an index on it.
            if (ix.IsNull || emt == null || emt.Count <= ix.Value)
                return Emt.Null;
            return emt[ix.Value];
        }

        /// <summary>
        /// Vrati max index EMT v aktualni instanci MJT
        /// </summary>
        public Int32? GetMaxEmtIndex()
        {
            if (emt == null)
                emt = new List<Emt>();
            // Returns the count, one past the highest valid index: two entries give 2 while GetEmt
            // accepts 0 and 1.
            return emt.Count;
        }


        [return: SqlFacet(MaxSize = -1)]
        public override string ToString()
        {
            if (this.is_null)
                return "MjtEmt:[null]";
            String emts_s = "";
            // Each Emt is rendered on its own line after the Mjt text, and each includes its own
            // Ems lines.
            foreach (Emt ermt in emt)
                emts_s += "\n" + ermt.ToString();

            return "MjtEmt:[Mjt:" + mjt.ToString()
                + emts_s + "]";
        }
        /// <summary>
        /// Vraci, zda se jedna o null odpoved
        /// </summary>
        public Boolean IsNull
        {
            get
            {
                return is_null;
            }
            set
            {
                is_null = value;
            }
        }

        /// <summary>
        /// Vraci null
        /// </summary>
        public static MjtEmt Null
        {
            get
            {
                return new MjtEmt();
            }
        }
        /// <summary>
        ///  Inicace z pole
        /// </summary>
        /// <param name="s"></param>
        /// <returns></returns>

        public static MjtEmt Parse(SqlString s)
        {
            if (s.IsNull)
                return Null;

            MjtEmt u = new MjtEmt();
            u.is_null = false;
            return u;
        }

        public override void Write(BinaryWriter w)
        {
            base.Write(w);
            if (is_null == true)
                return;
            SaveToBinary(w);
            return;
        }

        public override void Read(BinaryReader r)
        {
            base.Read(r);
            // A stream for another class id leaves mjt and emt as they were after the base header.
            if (class_id != classID.MjtEmt)
                return;
            if (is_null == true)
                return;
            LoadFromBinary(r);
            return;
        }

        protected override void SaveToBinary(BinaryWriter w)
        {
            // Writes the nested Mjt with its full header through Mjt.Write, then the Emt list in
            // BinaryFormatter format; LoadFromBinary must consume them in the same order.
            mjt.Write(w);

            System.Runtime.Serialization.Formatters.Binary.BinaryFormatter formatter = new System.Runtime.Serialization.Formatters.Binary.BinaryFormatter();
            formatter.Serialize(w.BaseStream, this.emt);
            return;
        }

        protected override void LoadFromBinary(BinaryReader r)
        {
            // Reads into the existing mjt instance through Mjt.Read, which applies its own class
            // id and null checks before loading fields.
            mjt.Read(r);
            System.Runtime.Serialization.Formatters.Binary.BinaryFormatter formatter = new System.Runtime.Serialization.Formatters.Binary.BinaryFormatter();
            // UdtBinder resolves the type names in the stream while the Emt list is rebuilt, and
            // the new list replaces the old one.
            formatter.Binder = new UdtBinder();
            emt = (List<Emt>)formatter.Deserialize(r.BaseStream);
            return;
        }

    }
}
