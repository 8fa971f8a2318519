/*
 * Holds one record as a SQL Server user-defined type: keys, name parts, titles, identifiers, two
 * address sets (the second with _f suffixes), audit times and users, a notice and three n_emt
 * fields. Constructors set Version to 2. SaveToBinary and LoadFromBinary write and read the fields
 * one by one in a single fixed order, and include the n_emt fields only when Version is above 1.
 * Duplicate copies every field, and ToString gives a diagnostic dump. The static GetFullName and
 * GetFullAddress build display strings from the name and address parts.
 */
using System;
using System.IO;
using Microsoft.SqlServer.Server;
using System.Data.SqlTypes;

namespace brariDex
{
    [Serializable()]
    [SqlUserDefinedType(Format.UserDefined, IsByteOrdered = true, MaxByteSize = -1, IsFixedLength = false)]
    public class Osb : eLCPRoot, INullable, IBinarySerialize
    {
        /// <summary>
        /// Identifier given to the base and compared in Read before the fields are loaded.
        /// </summary>
        public const int Class_id = eLCPRoot.classID.Osb;
        //keys
        public Int64? osb_key;
        public Int64? emt_key;
        public Int64? mjt_key;

        public String id;
        public Int16? tpreos;
        public Int16? kost;
        public String name;
        public String fname;
        public String btitle;
        public String etitle;
        public String id_dic;
        public String id_dph;
        public Int16? adr_kost;
        public String adr_ul;
        public String adr_ms;
        public String adr_psc;
        public Int16? emt_mjt_prior_f;
        public Int16? adr_kost_f;
        public String adr_ul_f;
        public String adr_ms_f;
        public String adr_psc_f;
        /// <summary>
        /// tm_ins, tm_upd, usr_ins and usr_upd are copied and serialized like the other fields;
        /// nothing here sets them.
        /// </summary>
        public DateTime? tm_ins;
        public DateTime? tm_upd;
        public Int32? usr_ins;
        public Int32? usr_upd;
        public String notice;
        public Int16? n_emt;
        /// <summary>
        /// n_emt, n_emt_begin and n_emt_end are present in the binary form only when Version is
        /// above 1.
        /// </summary>
        public DateTime? n_emt_begin;
        public DateTime? n_emt_end;

        /// <summary>
        /// Konstruktor
        /// </summary>
        public Osb() :
            base(eLCPRoot.classID.Osb)
        {
            // Version 2 makes SaveToBinary and LoadFromBinary include the n_emt fields; with
            // Version 1 both sides skip them and a read leaves them untouched.
            Version = 2;
        }

        public Osb(bool isnull) :
            base(eLCPRoot.classID.Osb)
        {
            this.is_null = isnull;
            Version = 2;
        }

        /// <summary>
        /// Copies base state, then each field. The strings are immutable and the rest are nullable
        /// value types, so the copy shares nothing that can change.
        /// </summary>
        public override eLCPRoot Duplicate()
        {
            Osb r = new Osb();
            CopyTo(r);

            /*vytvorit nove v kazdej triede*/
            r.osb_key = this.osb_key;
            r.emt_key = this.emt_key;
            r.mjt_key = this.mjt_key;
            r.id = this.id;
            r.tpreos = this.tpreos;
            r.kost = this.kost;
            r.name = this.name;
            r.fname = this.fname;
            r.btitle = this.btitle;
            r.etitle = this.etitle;
            r.id_dic = this.id_dic;
            r.id_dph = this.id_dph;
            r.adr_kost = this.adr_kost;
            r.adr_ul = this.adr_ul;
            r.adr_ms = this.adr_ms;
            r.adr_psc = this.adr_psc;
            r.tm_ins = this.tm_ins;
            r.tm_upd = this.tm_upd;
            r.usr_ins = this.usr_ins;
            r.usr_upd = this.usr_upd;
            r.notice = this.notice;
            r.adr_kost_f = this.adr_kost_f;
            r.adr_ul_f = this.adr_ul_f;
            r.adr_ms_f = this.adr_ms_f;
            r.adr_psc_f = this.adr_psc_f;
            r.emt_mjt_prior_f = this.emt_mjt_prior_f;
            r.n_emt = this.n_emt;
            r.n_emt_begin = this.n_emt_begin;
            r.n_emt_end = this.n_emt_end;
            
            /*end*/

            return r;
        }


        /// <summary>
        /// Dumps keys and fields for diagnostics. Strings pass through BinWrite, unset nullable
        /// values print as empty text, and notice is not included.
        /// </summary>
        [return: SqlFacet(MaxSize = -1)]
        public override string ToString()
        {
            if (this.is_null)
                return "Osb:[null]";

            return "Osb:[key" + osb_key.ToString() + " mjt_key:" + mjt_key.ToString() + " emt_key:" + emt_key.ToString() + 
                " emt_mjt_prior_f:" + emt_mjt_prior_f.ToString() +
                " id:" + BinWrite(id) + 
                " name:" + BinWrite(name) + 
                " tpreos:" + tpreos.ToString() + 
                " kost:" + kost.ToString() + 
                " name:" + BinWrite(name) +
                " fname:" + BinWrite(fname) +
                " btitle:" + BinWrite(btitle) +
                " etitle:" + BinWrite(etitle) +
                " id_dic:" + BinWrite(id_dic) +
                " id_dph:" + BinWrite(id_dph) +
                " adr_kost:" + adr_kost.ToString() +
                " adr_ul:" + BinWrite(adr_ul) +
                " adr_ms:" + BinWrite(adr_ms) +
                " adr_psc:" + BinWrite(adr_psc) +
                " adr_kost_f:" + adr_kost_f.ToString() +
                " adr_ul_f:" + BinWrite(adr_ul_f) +
                " adr_ms_f:" + BinWrite(adr_ms_f) +
                " adr_psc_f:" + BinWrite(adr_psc_f) +
                " tm_ins:" + tm_ins.ToString() +
                " tm_upd:" + tm_upd.ToString() +
                " usr_ins:" + usr_ins.ToString() +
                " usr_upd:" + usr_upd.ToString() +
                "n_emt" + n_emt.ToString() +
                "n_emt_begin" + n_emt_begin.ToString() +
                "n_emt_end" + n_emt_end.ToString() +
                "]";
            
        }

        public bool IsNull
        {
            get { return is_null; }
            set { is_null = value; }
        }

        public static Osb Null
        {
            get { return new Osb(); }
        }

        // This is a place-holder static method 
        public static Osb Parse(SqlString s)
        {
            if (s.IsNull)
                return Null;
            else
            {
                Osb u = new Osb();
                u.is_null = false;
                return u;
            }

        }

        /*---*/

        //SERIALIZACIA----------------
        public override void Write(System.IO.BinaryWriter w)
        {
            base.Write(w);
            // Null-flagged values stop after the base data.
            if (this.is_null) return;
            SaveToBinary(w);
        }

        public override void Read(System.IO.BinaryReader r)
        {
            base.Read(r);
            // Fields are read only when the base data named an Osb and the value is not null.
            if (class_id != eLCPRoot.classID.Osb) return;
            if (this.is_null) return;
            LoadFromBinary(r);
        }

        /// <summary>
        /// Each BinWrite result goes straight to BinaryWriter.Write, so the type BinWrite returns
        /// for a field decides its bytes. LoadFromBinary must read the same types in the same
        /// order, because one mismatch shifts every later field.
        /// </summary>
        protected override void SaveToBinary(System.IO.BinaryWriter w)
        {
            //write long
            w.Write(BinWrite(osb_key));

            //write long
            w.Write(BinWrite(emt_key));

            //write long
            w.Write(BinWrite(mjt_key));

            //write string
            w.Write(BinWrite(id));

            //write short
            w.Write(BinWrite(tpreos));

            //write short
            w.Write(BinWrite(kost));

            //write string
            w.Write(BinWrite(name));

            //write string
            w.Write(BinWrite(fname));

            //write string
            w.Write(BinWrite(btitle));

            //write string
            w.Write(BinWrite(etitle));

            //write string
            w.Write(BinWrite(id_dic));

            //write string
            w.Write(BinWrite(id_dph));

            //write short
            w.Write(BinWrite(adr_kost));

            //write string
            w.Write(BinWrite(adr_ul));

            //write string
            w.Write(BinWrite(adr_ms));

            //write string
            w.Write(BinWrite(adr_psc));

            //write DateTime
            w.Write(BinWrite(tm_ins).ToBinary());

            //write DateTime
            w.Write(BinWrite(tm_upd).ToBinary());

            //write int
            w.Write(BinWrite(usr_ins));

            //write int
            w.Write(BinWrite(usr_upd));

            //write string
            w.Write(BinWrite(notice));
            
            // The fields from emt_mjt_prior_f on follow notice in the stream, in a different order
            // from their declarations, so new code must follow this sequence rather than the field
            // list.
            w.Write(BinWrite(emt_mjt_prior_f));
            
            w.Write(BinWrite(adr_kost_f));

            w.Write(BinWrite(adr_ul_f));

            w.Write(BinWrite(adr_ms_f));

            w.Write(BinWrite(adr_psc_f));

            // Version-gated tail: the n_emt short and the two dates are appended only here. The
            // reader tests the same condition, so writer and reader must see the same Version for
            // the stream to line up.
            if (Version > 1)
            {
                //write short
                w.Write(BinWrite(n_emt));

                //write DateTime
                w.Write(BinWrite(n_emt_begin).ToBinary());

                //write DateTime
                w.Write(BinWrite(n_emt_end).ToBinary());
            }
        }



        /// <summary>
        /// Mirrors SaveToBinary read for read: Int64 for the keys, strings, Int16 for the short
        /// fields, Int32 for the users, and the Int64 form from DateTime.ToBinary for dates, each
        /// passed through BinRead.
        /// </summary>
        protected override void LoadFromBinary(System.IO.BinaryReader r)
        {
            //read long
            osb_key = BinRead(r.ReadInt64());

            //read long
            emt_key = BinRead(r.ReadInt64());

            //read long
            mjt_key = BinRead(r.ReadInt64());

            //read string
            id = BinRead(r.ReadString());

            //read short
            tpreos = BinRead(r.ReadInt16());

            //read short
            kost = BinRead(r.ReadInt16());

            //read string
            name = BinRead(r.ReadString());

            //read string
            fname = BinRead(r.ReadString());

            //read string
            btitle = BinRead(r.ReadString());

            //read string
            etitle = BinRead(r.ReadString());

            //read string
            id_dic = BinRead(r.ReadString());

            //read string
            id_dph = BinRead(r.ReadString());

            //read short
            adr_kost = BinRead(r.ReadInt16());

            //read string
            adr_ul = BinRead(r.ReadString());

            //read string
            adr_ms = BinRead(r.ReadString());

            //read string
            adr_psc = BinRead(r.ReadString());

            //read DateTime
            tm_ins = BinRead(DateTime.FromBinary(r.ReadInt64()));

            //read DateTime
            tm_upd = BinRead(DateTime.FromBinary(r.ReadInt64()));

            //read int
            usr_ins = BinRead(r.ReadInt32());

            //read int
            usr_upd = BinRead(r.ReadInt32());

            //read string
            notice = BinRead(r.ReadString());

            // Read in the same order as written after notice: emt_mjt_prior_f, then adr_kost_f and
            // the three _f strings.
            emt_mjt_prior_f = BinRead(r.ReadInt16());

            adr_kost_f = BinRead(r.ReadInt16());

            adr_ul_f = BinRead(r.ReadString());

            adr_ms_f = BinRead(r.ReadString());

            adr_psc_f = BinRead(r.ReadString());

            // The n_emt fields are read only under the same Version test used when writing.
            if (Version > 1)
            {
                //read short
                n_emt = BinRead(r.ReadInt16());

                //read DateTime
                n_emt_begin = BinRead(DateTime.FromBinary(r.ReadInt64()));

                //read DateTime
                n_emt_end = BinRead(DateTime.FromBinary(r.ReadInt64()));
            }
        }

        /*---*/
        //EXTENDED PROPERTIES
        public static String GetFullName(Osb m)
        {
            // A null tpreos is switched on as ci.tpreos_ine.
            switch (m.tpreos ?? ci.tpreos_ine)
            {
                // For ci.tpreos_FyzTuz and ci.tpreos_FyzZah, fname and name form the core, with
                // btitle and etitle wrapped around it: btitle "T", fname "A", name "B" and no
                // etitle give "T A B".
                case ci.tpreos_FyzTuz:
                case ci.tpreos_FyzZah:
                    // Only spaces and tabs are trimmed, from each part and from the joined result,
                    // so a missing part leaves no leading or trailing space.
                    String name = ((m.fname ?? "").Trim(' ', '\t') + " " + (m.name ?? "").Trim(' ', '\t')).Trim(' ', '\t');
                    // A core with both name parts blank becomes "?", so this branch never returns
                    // an empty string.
                    name = name.Length == 0 ? "?" : name;
                    return ((m.btitle ?? "").Trim(' ', '\t') + " " + name + " " + (m.etitle ?? "").Trim(' ', '\t')).Trim(' ', '\t');
                // Other types put name before fname, with no titles and no "?" fallback, so two
                // blank parts give an empty string.
                default:
                    return ((m.name ?? "").Trim(' ', '\t') + " " + (m.fname ?? "").Trim(' ', '\t')).Trim(' ', '\t');
            }
        }
        public static String GetFullAddress(Osb m)
        {
            // adr_ul, adr_ms and adr_psc are each trimmed of spaces and tabs and joined with
            // single spaces; a blank middle part leaves two spaces between the others.
            String addr = ((m.adr_ul ?? "").Trim(' ', '\t') + " " + (m.adr_ms ?? "").Trim(' ', '\t') + " " + (m.adr_psc ?? "").Trim(' ', '\t')).Trim(' ', '\t');
            // Returns "?" only when all three parts are blank.
            if (addr.Length != 0) return addr;
            return "?";
        }
    }
}
