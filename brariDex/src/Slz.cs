/*
 * Defines two SQL Server CLR user-defined types that derive from eLCPRoot. Slz holds a record with
 * a list of Doc entries, an optional FT value and a log of Spr entries arranged as roots, children
 * and grandchildren by three counters. Ems holds a flat record of nullable fields. Both write
 * through Write, which writes the base header and then the SaveToBinary payload unless the value
 * is null, and read through Read, which returns early on a class-id mismatch or a null header
 * before calling LoadFromBinary. In both types LoadFromBinary must read fields in exactly the
 * order and width SaveToBinary wrote them, or every later field is misread.
 */
using System;
using System.Data.SqlTypes;
using Microsoft.SqlServer.Server;
using System.Data.Sql;
using System.Xml.Serialization;
using System.IO;
using System.Collections.Generic;
using System.Runtime.Serialization.Formatters.Binary;

namespace brariDex
{
    /// <summary>
    /// Format.UserDefined makes SQL Server use the IBinarySerialize Read and Write methods,
    /// IsByteOrdered lets the server compare values by their serialized bytes, and MaxByteSize -1
    /// removes the 8000-byte limit.
    /// </summary>
    [
        Serializable,
        SqlUserDefinedType (Format.UserDefined, IsByteOrdered=true, IsFixedLength=false, MaxByteSize=-1)
    ]
    public class Slz : eLCPRoot, INullable, IBinarySerialize
    {
        /// <summary>
        /// Passed to the base constructor; Read compares the class_id it reads back with this value
        /// and skips the payload when they differ.
        /// </summary>
        public const int Class_id = eLCPRoot.classID.Slz;

        /// <summary>
        /// Stored in opt_enum and exposed to SQL as an integer through opt_int.
        /// </summary>
        public enum Option

        {
            Unknown = 0,
            Test = 1,
            Exec = 2,
            Null = 3,

        }

        /// <summary>
        /// Version 6 selects the full layout in SaveToBinary, including the deletion fields,
        /// slz_plt and ft.
        /// </summary>
        public Slz() : base(Slz.Class_id) 
        {
            Version = 6;
        }

        public Slz (bool isnull) : base(Slz.Class_id) 
        {
            is_null = isnull;
            Version = 6;
        }

        /// <summary>
        /// clv must not be null, since its ToString result is what is stored in cl_ver.
        /// </summary>
        public Slz (int usrid, int slzid, Version clv) : base (Slz.Class_id)
        {
            Version = 6;
            is_null = false;
            slz_id = slzid;
            usr_key = usrid;
            cl_ver = clv.ToString();
        }

        /// <summary>
        /// Deep copy: each Doc, each Spr and ft are duplicated rather than shared, so changes to
        /// the copy leave the source untouched; docs and sprv must be non-null or the foreach loops
        /// throw. The private Spr counters are copied as well, so new log entries on the copy
        /// continue the same numbering.
        /// </summary>
        public override eLCPRoot Duplicate()
        {
            Slz sl = new Slz();

            CopyTo (sl);

            sl.slz_key = slz_key;
            sl.slz_id = slz_id;
            sl.tm_slz = tm_slz;
            sl.nako = nako;
            sl.usr_key = usr_key;
            sl.pgn = pgn;
            sl.cl_ver = cl_ver;
            sl.opt_enum = opt_enum;
            sl.notice = notice;

            sl.docs = new List<Doc>();
            foreach (Doc d in docs)
                sl.docs.Add( (Doc) d.Duplicate() );

            sl.sprv = new List<Spr>();

            foreach (Spr s in sprv)
                sl.sprv.Add( s.Duplicate());

            sl.usr_key_del = usr_key_del;
            sl.tm_del = tm_del;
            sl.notice_del = notice_del;
            sl.slz_plt = slz_plt;
            sl.ft = (FT) ft.Duplicate();
            sl.spr_last_id = spr_last_id;
            sl.spr_last_id_parent = spr_last_id_parent;
            sl.spr_last_id_child = spr_last_id_child;

            return sl;        
        }


        /// <summary>
        /// Exposes opt_enum to SQL as an integer.
        /// </summary>
        public SqlInt32 opt_int 
        { 
            get {
                return (SqlInt32) (int) opt_enum;
            }
            set {
                // A SQL NULL makes value.Value throw, and the catch turns that into Unknown. An
                // integer outside the enum, such as 7, does not throw and is kept as (Option)7.
                try {
                    opt_enum = (Option) value.Value;
                } catch {
                    opt_enum = Option.Unknown;
                }
            }
        }


        public long? slz_key;

        public int? slz_id;

        public DateTime? tm_slz;

        public int? nako;

        public int? usr_key;

        public int? pgn;

        public string cl_ver;

        /// <summary>
        /// New instances start as Test unless opt_int or LoadFromBinary sets another value.
        /// </summary>
        public Option opt_enum = Option.Test;
        
        public string notice;


        /// <summary>
        /// Replaced by a new list from the stream in LoadFromBinary.
        /// </summary>
        public List<Doc> docs = new List<Doc>();

        public List<Spr> sprv = new List<Spr>();

        /// <summary>
        /// A null index or one at or past the end returns a new empty Doc instead of throwing. A
        /// negative index is not caught here and throws from the list indexer.
        /// </summary>
        public Doc GetDoc (SqlInt32 ix)
        {
            if (ix.IsNull || (ix.Value >= docs.Count ))
                return new Doc();
            return docs[ix.Value];
        }

        /// <summary>
        /// A Doc flagged null is ignored. A null index, or one at or past the end, appends instead
        /// of replacing, so with two docs an index of 5 puts the new Doc at position 2. The method
        /// returns this so calls can be chained.
        /// </summary>
        public Slz SetDoc (Doc docix, SqlInt32 ix)
        {
            if (docix.is_null)
                return this;
            if (docs == null)
                docs = new List<Doc>();
            if (ix.IsNull || (ix.Value >= docs.Count ))
                docs.Add (docix);
            else
                docs[ix.Value] = docix;
            return this;
        }

        public Slz ClearDoc ()
        {
            if (docs == null)
                docs = new List<Doc>();
            docs.Clear();
            return this;
        }

        /// <summary>
        /// Returns Count, which is one past the last valid index: with three docs it returns 3, and
        /// passing 3 to SetDoc appends.
        /// </summary>
        public int? GetMaxDocIndex()
        {
            if (docs == null)
                docs = new List<Doc>();
            return docs.Count;
        }

        public short? slz_plt = 0;

        /// <summary>
        /// ft is written and read last, and only when Version is at least 6. Duplicate calls
        /// ft.Duplicate, so it should not be left null.
        /// </summary>
        public FT ft = FT.Null;


        /// <summary>
        /// Replaces ft outright. A null argument would make Duplicate, and Write at Version 6,
        /// throw when they call through ft.
        /// </summary>
        public Slz SetFT (FT ftt)
        {
            ft = ftt;
            return this;
        }


        /// <summary>
        /// The deletion fields are persisted only when Version is at least 4.
        /// </summary>
        public DateTime? tm_del;
        public int? usr_key_del;
        public string notice_del;

        /// <summary>
        /// MaxSize -1 lets SQL Server return the text as an unbounded string. Nullable fields with
        /// no value print as empty text, string fields go through BinWrite, and each Doc is
        /// appended on its own line after the scalar fields.
        /// </summary>
        [return: SqlFacet(MaxSize=-1)]
        public override string ToString()
        {
            if (is_null)
                return "Slz:[null]";
            string l = "";
            foreach (Doc d in docs)
                l = l + "\n" + d.ToString();
            return  "Slz:["
                +"slz_key:"+slz_key.ToString()
                +" slz_id:"+slz_id.ToString()
                +" tm_slz:"+tm_slz.ToString()
                +" nako:"+nako.ToString()
                +" usr_key:"+usr_key.ToString()
                +" pgn:"+pgn.ToString()
                +" cl_ver:"+BinWrite(cl_ver)
                +" notice:"+BinWrite(notice)
                +" plt:"+slz_plt.ToString()
                +" FT:"+ft.ToString()
                +"  "+l
                +"]";
        }


        /// <summary>
        /// INullable member that SQL Server checks before touching the value.
        /// </summary>
        public bool IsNull 	{
                get {	return (is_null);	}
                set {	is_null = value;	}
        }

        /// <summary>
        /// Builds a new instance on every access.
        /// </summary>
        public static Slz Null
        {
                get	{	return new  Slz();	}
        }

        /// <summary>
        /// The content of a non-null string is ignored: any such input gives a default Slz with
        /// is_null set to false.
        /// </summary>
        public static Slz Parse(SqlString s)
        {
                if (s.IsNull)
                        return Null;
                else
                        return new Slz{is_null=false};
        }
        
        public sealed override Slz GetSlz() 
        {
            return this;
        }


        // Customs ---------------------------------------------

        public override void Write (System.IO.BinaryWriter w)
        {
            // The header is always written, and a null value stops there, so Read has to stop at
            // the same point.
            base.Write (w);
            if (is_null)
                return;
            SaveToBinary (w);
        }

        public override void Read (System.IO.BinaryReader r)
        {
            // class_id and is_null are tested only after base.Read, so the header decides whether
            // a payload follows. LoadFromBinary branches on Version, so the Version in effect when
            // it runs must match the one used when the bytes were written.
            base.Read(r);
            if (class_id != eLCPRoot.classID.Slz)
                return;
            if (is_null)
                return;
            LoadFromBinary (r);
        }


        protected override void SaveToBinary (System.IO.BinaryWriter w)
        {
            // Fields are written in a fixed order that LoadFromBinary repeats. The enum goes out
            // as an int and the three Spr counters go out through BinWrite as int?.
            w.Write (BinWrite ((int?) (int) opt_enum));
            w.Write (BinWrite (cl_ver));
            w.Write (BinWrite (slz_key));
            w.Write (BinWrite (slz_id));
            w.Write (BinWrite (tm_slz).ToBinary());
            w.Write (BinWrite (nako));
            w.Write (BinWrite (usr_key));
            w.Write (BinWrite (pgn));
            w.Write (BinWrite (notice));
            w.Write (BinWrite ((int?) spr_last_id));
            w.Write (BinWrite ((int?) spr_last_id_parent));
            w.Write (BinWrite ((int?) spr_last_id_child));
            
            // sprv and then docs are serialized by BinaryFormatter straight onto the underlying
            // stream, between BinaryWriter output, so the reader must deserialize the same two
            // graphs in the same order.
            BinaryFormatter bf = new BinaryFormatter();
            bf.Serialize(w.BaseStream, sprv);

            BinaryFormatter bsf = new BinaryFormatter();
            bsf.Serialize (w.BaseStream, docs);

            // Each later field group is gated by Version. Version 3 stops after docs, 4 adds the
            // deletion fields, 5 adds slz_plt and 6 adds ft. A new field must go behind a new
            // check so that shorter layouts stay readable.
            if (Version < 4)
                return;

            w.Write (BinWrite (usr_key_del));
            w.Write (BinWrite (tm_del).ToBinary());
            w.Write (BinWrite (notice_del));

            if (Version < 5)
                return;

            w.Write (BinWrite (slz_plt));

            if (Version < 6)
                return;

            ft.Write (w);
        }

        protected override void LoadFromBinary (System.IO.BinaryReader r)
        {
            // Mirrors SaveToBinary step by step. Each Read call must match the width written, such
            // as ReadInt64 for slz_key and tm_slz.
            opt_enum = (Option) BinRead (r.ReadInt32()).Value;
            cl_ver  = BinRead (r.ReadString());
            slz_key = BinRead (r.ReadInt64());
            slz_id  = BinRead (r.ReadInt32());
            tm_slz  = BinRead (DateTime.FromBinary(r.ReadInt64()));
            nako    = BinRead (r.ReadInt32());
            usr_key = BinRead (r.ReadInt32());
            pgn     = BinRead (r.ReadInt32());
            notice  = BinRead (r.ReadString());
            // The three counters are read as plain ints without BinRead.
            spr_last_id = r.ReadInt32();
            spr_last_id_parent = r.ReadInt32();
            spr_last_id_child = r.ReadInt32();

            BinaryFormatter bf = new BinaryFormatter();
            // The UdtBinder set as Binder decides which types the stream's type names resolve to
            // during deserialization.
            bf.Binder = new UdtBinder();
            sprv = (List<Spr>) bf.Deserialize (r.BaseStream);
    
            BinaryFormatter bsf = new BinaryFormatter();
            bsf.Binder = new UdtBinder();
            docs = (List<Doc>) bsf.Deserialize (r.BaseStream);

            // Uses the same Version gates as SaveToBinary, so a payload written at a lower Version
            // leaves the later fields at their current values.
            if (Version < 4)
                return;

            usr_key_del  = BinRead (r.ReadInt32());
            tm_del  = BinRead (DateTime.FromBinary(r.ReadInt64()));
            notice_del  = BinRead (r.ReadString());

            if (Version < 5)
                return;

            slz_plt = BinRead (r.ReadInt16());

            if (Version < 6)
                return;

            ft.Read (r);
        }


        /// <summary>
        /// Takes the next id and makes it the current parent. Roots are inserted at the front of
        /// sprv while children are appended, so roots appear newest first ahead of all children.
        /// spr_last_id_child is left unchanged, so SprAdd keeps using the last child recorded.
        /// </summary>
        public Slz SprAddRoot (SqlInt32 state, SqlString descr, SqlString notice, SqlString subject)
        {
            Trace.State astate = Trace.State.Unknown;
            spr_last_id ++;
            spr_last_id_parent = spr_last_id;
            try {
                if (!state.IsNull)
                    astate = (Trace.State) state.Value;
            } catch {}
            Spr sra = new Spr();
            sra.time = DateTime.Now;
            sra.id = spr_last_id;
            sra.state = astate;
            sra.description = (descr.IsNull ? null : descr.Value);
            sra.notice = (notice.IsNull ? null : notice.Value);
            sra.subject = (subject.IsNull ? null : subject.Value);
            sprv.Insert (0, sra);
            return this;
        }

        /// <summary>
        /// Falls back to a root when no parent exists yet and returns without adding a child.
        /// Otherwise the new entry points to the current parent and becomes the current child.
        /// </summary>
        public Slz SprAddChild (SqlInt32 state, SqlString descr, SqlString notice, SqlString subject)
        {
            if (spr_last_id_parent == 0)
            {
                SprAddRoot (state, descr, notice, subject);
                return this;
            }
            Trace.State astate = Trace.State.Unknown;
            spr_last_id ++;
            spr_last_id_child = spr_last_id;
            try {
                if (!state.IsNull)
                    astate = (Trace.State) state.Value;
            } catch {}
            Spr sra = new Spr();
            sra.time = DateTime.Now;
            sra.id = spr_last_id;
            sra.id_parent = spr_last_id_parent;
            sra.state = astate;
            sra.description = (descr.IsNull ? null : descr.Value);
            sra.notice = (notice.IsNull ? null : notice.Value);
            sra.subject = (subject.IsNull ? null : subject.Value);
            sprv.Add (sra);
            return this;
        }

        /// <summary>
        /// Chains the fallbacks. On a fresh Slz the first call becomes root 1 through SprAddChild
        /// and SprAddRoot, the second becomes child 2 under parent 1, and the third becomes entry 3
        /// with id_parent 2.
        /// </summary>
        public Slz SprAdd (SqlInt32 state, SqlString descr, SqlString notice, SqlString subject)
        {
            if (spr_last_id_child == 0)
            {
                SprAddChild (state, descr, notice, subject);
                return this;
            }
            Trace.State astate = Trace.State.Unknown;
            spr_last_id ++;
            try {
                if (!state.IsNull)
                    astate = (Trace.State) state.Value;
            } catch {}
            Spr sra = new Spr();
            sra.time = DateTime.Now;
            sra.id = spr_last_id;
            sra.id_parent = spr_last_id_child;
            sra.state = astate;
            sra.description = (descr.IsNull ? null : descr.Value);
            sra.notice = (notice.IsNull ? null : notice.Value);
            sra.subject = (subject.IsNull ? null : subject.Value);
            sprv.Add (sra);
            return this;
        }

        /// <summary>
        /// Feeds an existing Spr's fields through the implicit int-to-SqlInt32 and
        /// string-to-SqlString conversions, so the log gets a new id and the current time instead
        /// of the Spr's own.
        /// </summary>
        public Slz SprAddRoot_ (Spr s)
        {
            return SprAddRoot ((int) s.state, s.description, s.notice, s.subject);
        }

        public Slz SprAddChild_ (Spr s)
        {
            return SprAddChild ((int) s.state, s.description, s.notice, s.subject);
        }

        public Slz SprAdd_ (Spr s)
        {
            return SprAdd ((int) s.state, s.description, s.notice, s.subject);
        }

        /// <summary>
        /// 0 means no entry of that kind yet; the SprAdd methods test for that value. All three
        /// counters are persisted in the payload and copied by Duplicate.
        /// </summary>
        int spr_last_id = 0;

        int spr_last_id_parent = 0;

        int spr_last_id_child = 0;

        /// <summary>
        /// Exposes the current parent id to SQL; 0 means no root has been added.
        /// </summary>
        public SqlInt32 SprLastParent
        {
            get {
                return spr_last_id_parent;
            }
        }

        public SqlInt32 SprLastChild
        {
            get {
                return spr_last_id_child;
            }
        }
    }


    /// <summary>
    /// Same UDT settings as Slz. Its payload has no Version gates, so adding a field changes the
    /// layout of every stored value.
    /// </summary>
    [
        Serializable,
        SqlUserDefinedType (Format.UserDefined, IsByteOrdered=true, IsFixedLength=false, MaxByteSize=-1)
    ]
    public class Ems : eLCPRoot, INullable, IBinarySerialize
    {
        public const int Class_id = eLCPRoot.classID.Ems;

        /// <summary>
        /// Unlike Slz, Version is not set here, because Ems serialization does not depend on it.
        /// </summary>
        public Ems() : base(Ems.Class_id) { }

        public Ems (bool isnull) : base (Ems.Class_id) {
            is_null = isnull;
        }

        public long? ems_key;
        public long? emt_key;
        public string isin;
        public short? sasub;
        public short? drcp;
        public short? prvems;
        public short? typregcp;
        public long? pocet;
        /// <summary>
        /// Precision 20 and scale 6 set how SQL Server sees this decimal.
        /// </summary>
        [SqlFacet (Precision=20, Scale=6)]
        public decimal? mnhd;
        public string mnhd_mena;
        public int? hcp_lot;
        public string skratka;
        public DateTime? tm_vydems;
        public DateTime? tm_ins;
        public DateTime? tm_upd;
        public DateTime? tm_del;
        [SqlFacet (Precision=20, Scale=6)]
        public decimal? eu_mnhd;
        public short? eu_sk_typ;
        public DateTime? eu_r25;
        public DateTime? eu_obchreg;
        public string notice;
        public long? ems_chng_key;
        public long? slz_key;
        public string internal_note;
        /// <summary>
        /// Internal, yet still serialized and copied by Duplicate. ToString does not print it.
        /// </summary>
        internal short? index;

        /// <summary>
        /// Copies every field after CopyTo. No field here is a reference to a mutable object, so
        /// the copy shares no state with the source.
        /// </summary>
        public override eLCPRoot Duplicate()
        {
            Ems em = new Ems();

            CopyTo (em);

            em.ems_key = ems_key;
            em.emt_key = emt_key;
            em.isin = isin;
            em.sasub = sasub;
            em.drcp = drcp;
            em.prvems = prvems;
            em.typregcp = typregcp;
            em.pocet = pocet;
            em.mnhd = mnhd;
            em.mnhd_mena = mnhd_mena;
            em.hcp_lot = hcp_lot;
            em.skratka = skratka;
            em.tm_vydems = tm_vydems;
            em.tm_ins = tm_ins;
            em.tm_upd = tm_upd;
            em.tm_del = tm_del;
            em.eu_mnhd = eu_mnhd;
            em.eu_sk_typ = eu_sk_typ;
            em.eu_r25 = eu_r25;
            em.eu_obchreg = eu_obchreg;
            em.notice = notice;
            em.ems_chng_key = ems_chng_key;
            em.slz_key = slz_key;
            em.index = index;
            em.internal_note = internal_note;

            return em;
        }

        /// <summary>
        /// Prints most fields but leaves out typregcp, pocet, ems_chng_key, slz_key and index.
        /// </summary>
        [return: SqlFacet(MaxSize=-1)]
        public override string ToString()
        {
            if (is_null)
                return "Ems:[null]";
            return  "Ems:["
                +"key:"+ems_key.ToString()
                +" emtkey:"+emt_key.ToString()
                +" isin:"+BinWrite(isin)
                +" drcp:"+drcp.ToString()
                +" sasub:"+sasub.ToString()
                +" prvems:"+prvems.ToString()
                +" mnhd:"+mnhd.ToString()
                +" mnhd_mena:"+BinWrite(mnhd_mena)
                +" hcp_lot:"+hcp_lot.ToString()
                +" skratka:"+BinWrite(skratka)
                +" tm_vydems:"+tm_vydems.ToString()
                +" tm_ins:"+tm_ins.ToString()
                +" tm_upd:"+tm_upd.ToString()
                +" tm_del:"+tm_del.ToString()
                +" eu_mnhd:"+eu_mnhd.ToString()
                +" eu_sk_typ:"+eu_sk_typ.ToString()
                +" eu_r25:"+eu_r25.ToString()
                +" eu_obchreg:"+eu_obchreg.ToString()
                +" notice:"+BinWrite(notice)
                +" i_note:"+BinWrite(internal_note)
                +"]";
        }


        public bool IsNull 	{
                get {	return (is_null);	}
                set {	is_null = value;	}
        }

        public static Ems Null
        {
                get	{	return new  Ems();	}
        }

        public static Ems Parse(SqlString s)
        {
                if (s.IsNull)
                        return Null;
                else
                        return new Ems{is_null=false};
        }

        // Customs ---------------------------------------------

        public override void Write (System.IO.BinaryWriter w)
        {
            // A null value writes only the base header.
            base.Write (w);
            if (is_null)
                return;
            SaveToBinary (w);
        }

        public override void Read (System.IO.BinaryReader r)
        {
            // The payload is read only when the header carries the Ems class id and a non-null
            // flag.
            base.Read (r);
            if (class_id != eLCPRoot.classID.Ems)
                return;
            if (is_null)
                return;
            LoadFromBinary (r);
        }


        /// <summary>
        /// A single fixed sequence with no version checks. The order and widths must match
        /// LoadFromBinary field for field.
        /// </summary>
        protected override void SaveToBinary (System.IO.BinaryWriter w)
        {
            w.Write (BinWrite (ems_key));
            w.Write (BinWrite (emt_key));
            w.Write (BinWrite (isin));
            w.Write (BinWrite (sasub));
            w.Write (BinWrite (drcp));
            w.Write (BinWrite (prvems));
            w.Write (BinWrite (typregcp));
            w.Write (BinWrite (pocet));
            w.Write (BinWrite (mnhd));
            w.Write (BinWrite (mnhd_mena));
            w.Write (BinWrite (hcp_lot));
            w.Write (BinWrite (skratka));
            w.Write (BinWrite (tm_vydems).ToBinary());
            w.Write (BinWrite (tm_ins).ToBinary());
            w.Write (BinWrite (tm_upd).ToBinary());
            w.Write (BinWrite (tm_del).ToBinary());
            w.Write (BinWrite (eu_mnhd));
            w.Write (BinWrite (eu_sk_typ));
            w.Write (BinWrite (eu_r25).ToBinary());
            w.Write (BinWrite (eu_obchreg).ToBinary());
            w.Write (BinWrite (notice));
            w.Write (BinWrite (ems_chng_key));
            w.Write (BinWrite (slz_key));
            w.Write (BinWrite (index));
            w.Write (BinWrite (internal_note));
        }

        /// <summary>
        /// Each read width follows the field type: ReadInt64 for the long keys, ReadInt16 for the
        /// short codes, ReadDecimal for the two amounts, and ReadInt64 through DateTime.FromBinary
        /// for the times.
        /// </summary>
        protected override void LoadFromBinary (System.IO.BinaryReader r)
        {
            ems_key = BinRead (r.ReadInt64());
            emt_key = BinRead (r.ReadInt64());
            isin    = BinRead (r.ReadString());
            sasub   = BinRead (r.ReadInt16());
            drcp    = BinRead (r.ReadInt16());
            prvems  = BinRead (r.ReadInt16());
            typregcp   = BinRead (r.ReadInt16());
            pocet    = BinRead (r.ReadInt64());
            mnhd = BinRead (r.ReadDecimal());
            mnhd_mena = BinRead (r.ReadString());
            hcp_lot  = BinRead (r.ReadInt32());
            skratka  = BinRead (r.ReadString());
            tm_vydems  = BinRead (DateTime.FromBinary(r.ReadInt64()));
            tm_ins  = BinRead (DateTime.FromBinary(r.ReadInt64()));
            tm_upd  = BinRead (DateTime.FromBinary(r.ReadInt64()));
            tm_del  = BinRead (DateTime.FromBinary(r.ReadInt64()));
            eu_mnhd  = BinRead (r.ReadDecimal());
            eu_sk_typ  = BinRead (r.ReadInt16());
            eu_r25  = BinRead (DateTime.FromBinary(r.ReadInt64()));
            eu_obchreg  = BinRead (DateTime.FromBinary(r.ReadInt64()));
            notice  = BinRead (r.ReadString());
            ems_chng_key  = BinRead (r.ReadInt64());
            slz_key  = BinRead (r.ReadInt64());
            index  = BinRead (r.ReadInt16());
            internal_note  = BinRead (r.ReadString());
        }

        /// <summary>
        /// Returns true only when drcp equals one of three constants.
        /// </summary>
        public static bool IsHromadne (short? drcp)
        {
            int? x;

            // For a null drcp, x is null and each lifted == against an int is false, so the method
            // returns false.
            x = (drcp == null ? null : (int?) drcp);

            if (  x == (int) ci.drcp_AkcKmenHrom ||
                  x == (int) ci.drcp_AkcPriorHrom ||
                  x == (int) ci.drcp_AkcZamesHrom )
                return true;

            return false;
        }
    }    
}
