/*
 * Represents a submitted document as a SQL Server user-defined type that carries its keys, type
 * codes, timestamps, user ids, file name and a requested action. SetValues fills the data fields
 * in one call and Duplicate copies them all. Write and Read stream the fields after the base
 * header, in a fixed order that SaveToBinary and LoadFromBinary must keep identical. Version gates
 * the trailing slz_tm: instances made by either constructor set Version to 2 and carry it, while
 * with Version 1 the payload ends after action.
 */
using System;
using System.IO;
using System.Data.SqlTypes;
using Microsoft.SqlServer.Server;

namespace brariDex
{
    //-----------
    // class for a submitted document
    //-----------
    [Serializable]
    [SqlUserDefinedType(Format.UserDefined, IsByteOrdered = true, MaxByteSize = -1, IsFixedLength = false)]
    public class Doc : eLCPRoot, INullable, IBinarySerialize
    {
        public const int Class_id = eLCPRoot.classID.Doc;
        /// <summary>
        /// Version 2 is set here so that new documents write and expect the slz_tm field.
        /// </summary>
        public Doc() : base(eLCPRoot.classID.Doc) { Version = 2; }
        public Doc(bool isnull) : base(eLCPRoot.classID.Doc) { is_null = isnull; Version = 2; }
        //--- parameter action ---
        static public readonly short action_insert = 1;
        /// <summary>
        /// Codes for the action field; action_update is its default.
        /// </summary>
        static public readonly short action_update = 2;
        static public readonly short action_delete_file = 3;
        static public readonly short action_delete = 4;
        //--- access class for attachments
        [Serializable]
        public class UGPrv
        {
            /// <summary>
            /// Pairs a ug_key with a ug_prv code as a serializable value holder.
            /// </summary>
            public UGPrv(Int32 ug_key_, Int16 ug_prv_) { ug_key = ug_key_; ug_prv = ug_prv_; }
            public Int32 ug_key;
            public Int16 ug_prv;
        }

        /// <summary>
        /// After CopyTo passes on the base state, every field, action and slz_tm included, is
        /// copied, so the duplicate carries the same field values.
        /// </summary>
        public override eLCPRoot Duplicate()
        {
            Doc r = new Doc();
            CopyTo(r);
            r.doc_key = doc_key;
            r.label = label;
            r.drdoc = drdoc;
            r.subdrdoc = subdrdoc;
            r.sadoc = sadoc;
            r.prvdoc = prvdoc;
            r.tm_doc = tm_doc;
            r.emt_key = emt_key;
            r.emt_text = emt_text;
            r.slz_key = slz_key;
            r.slz_id = slz_id;
            r.slz_usr = slz_usr;
            r.notice = notice;
            r.tm_ins = tm_ins;
            r.tm_upd = tm_upd;
            r.usr_ins = usr_ins;
            r.usr_upd = usr_upd;
            r.filename = filename;
            r.action = action;
            r.slz_tm = slz_tm;
            return r;
        }
        //---
        // ToRawString
        //---
        [return: SqlFacet(MaxSize = -1)]
        public override string ToString()
        {
            if (is_null) return "Zml:[null]";
            return "Doc:[" +
                "key:" + doc_key + " " +
                "label:" + BinWrite(label) + " " +
                "action:" + action + " " +
                "drdoc:" + drdoc + " " +
                "subdrdoc:" + subdrdoc + " " +
                "sadoc:" + sadoc + " " +
                "prvdoc:" + prvdoc + " " +
                "emt_key:" + emt_key + " " +
                "tm_doc:" + tm_doc + " " +
                "]";
        }

        public bool IsNull { get { return is_null; } set { is_null = value; } }
        public static Doc Null
        {
            get
            {
                Doc h = new Doc();
                return h;
            }
        }
        /// <summary>
        /// Only the null check looks at the input; any other string gives a non-null document with
        /// the data fields unset.
        /// </summary>
        public static Doc Parse(SqlString s)
        {
            if (s.IsNull)
                return Null;
            Doc u = new Doc();
            u.is_null = false;
            return u;
        }
        //---
        // Write 
        //---
        public override void Write(System.IO.BinaryWriter w)
        {
            base.Write(w);
            if (is_null)
                return;
            SaveToBinary(w);
        }
        //---
        // Read 
        //---
        public override void Read(System.IO.BinaryReader r)
        {
            base.Read(r);
            // Another class id ends reading after the header, and a null document has no payload
            // to read.
            if (class_id != eLCPRoot.classID.Doc)
                return;
            if (is_null)
                return;
            LoadFromBinary(r);
        }
        //---
        // SaveToBinary 
        //---
        override protected void SaveToBinary(System.IO.BinaryWriter w)
        {
            w.Write(BinWrite(doc_key));
            w.Write(BinWrite(label));
            w.Write(BinWrite(drdoc));
            w.Write(BinWrite(subdrdoc));
            w.Write(BinWrite(sadoc));
            w.Write(BinWrite(prvdoc));
            // DateTime values are stored as the Int64 from ToBinary and rebuilt with
            // DateTime.FromBinary, which keeps their kind.
            w.Write(BinWrite(tm_doc).ToBinary());
            w.Write(BinWrite(emt_key));
            w.Write(BinWrite(emt_text));
            w.Write(BinWrite(slz_key));
            w.Write(BinWrite(slz_id));
            w.Write(BinWrite(slz_usr));
            w.Write(BinWrite(notice));
            w.Write(BinWrite(tm_ins).ToBinary());
            w.Write(BinWrite(tm_upd).ToBinary());
            w.Write(BinWrite(usr_ins));
            w.Write(BinWrite(usr_upd));
            w.Write(BinWrite(filename));
	    // action is non-nullable and is read back with a plain ReadInt16 rather than through
	    // BinRead.
	    w.Write(BinWrite(action));
	    // Only a Version above 1 appends slz_tm. LoadFromBinary applies the same test, so both
	    // sides must see the same Version or the following bytes are misread.
	    if(Version > 1)
	    {
		w.Write(BinWrite(slz_tm).ToBinary());
	    }
        }
        //---
        // LoadFromBinary  
        //---
        override protected void LoadFromBinary(System.IO.BinaryReader r)
        {
            doc_key = BinRead(r.ReadInt64());
            label = BinRead(r.ReadString());
            // Widths must match the writes field for field: drdoc, sadoc and prvdoc are Int16,
            // while subdrdoc, slz_id, slz_usr, usr_ins and usr_upd are Int32.
            drdoc = BinRead(r.ReadInt16());
            subdrdoc = BinRead(r.ReadInt32());
            sadoc = BinRead(r.ReadInt16());
            prvdoc = BinRead(r.ReadInt16());
            tm_doc = BinRead(DateTime.FromBinary(r.ReadInt64()));
            emt_key = BinRead(r.ReadInt64());
            emt_text = BinRead(r.ReadString());
            slz_key = BinRead(r.ReadInt64());
            slz_id = BinRead(r.ReadInt32());
            slz_usr = BinRead(r.ReadInt32());
            notice = BinRead(r.ReadString());
            tm_ins = BinRead(DateTime.FromBinary(r.ReadInt64()));
            tm_upd = BinRead(DateTime.FromBinary(r.ReadInt64()));
            usr_ins = BinRead(r.ReadInt32());
            usr_upd = BinRead(r.ReadInt32());
            filename = BinRead(r.ReadString());
	    action = r.ReadInt16();
	    if (Version > 1)
	    {
		slz_tm = BinRead(DateTime.FromBinary(r.ReadInt64()));
	    }
            return;
        }
        /// <summary>
        /// Sets every data field, slz_tm included, and returns this so that calls can be chained;
        /// action and the base state are left as they were.
        /// </summary>
        public Doc SetValues(
            Int64? doc_key_, String label_, Int16? drdoc_, Int32? subdrdoc_,
            Int16? sadoc_, Int16? prvdoc_, DateTime? tm_doc_, Int64? emt_key_,
            String emt_text_, Int64? slz_key_, Int32? slz_id_, Int32? slz_usr_,
            String notice_, DateTime? tm_ins_, DateTime? tm_upd_, Int32? usr_ins_,
            Int32? usr_upd_, String filename_, DateTime? slz_tm_
        )
        {
            doc_key = doc_key_;
            label = label_;
            drdoc = drdoc_;
            subdrdoc = subdrdoc_;
            sadoc = sadoc_;
            prvdoc = prvdoc_;
            tm_doc = tm_doc_;
            emt_key = emt_key_;
            emt_text = emt_text_;
            slz_key = slz_key_;
            slz_id = slz_id_;
            slz_usr = slz_usr_;
            notice = notice_;
            tm_ins = tm_ins_;
            tm_upd = tm_upd_;
            usr_ins = usr_ins_;
            usr_upd = usr_upd_;
            filename = filename_;
            slz_tm = slz_tm_;
            return this;
        }
        public Int64? doc_key;
        public String label;
        public Int16? drdoc;
        public Int32? subdrdoc;
        public Int16? sadoc;
        public Int16? prvdoc;
        public DateTime? tm_doc;
        public Int64? emt_key;
        public String emt_text;
        public Int64? slz_key;
        public Int32? slz_id;
        public Int32? slz_usr;
        public String notice;
        public DateTime? tm_ins;
        public DateTime? tm_upd;
        public Int32? usr_ins;
        public Int32? usr_upd;
        public String filename;
        //--- 
        // fields for insert / update
        public Int16 action = action_update;
        /// <summary>
        /// Stays null unless it is set through SetValues or read from a payload whose Version is
        /// above 1.
        /// </summary>
        public DateTime? slz_tm = null;
    }
}
