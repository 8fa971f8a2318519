/*
 * A SQL Server user-defined type that holds four Int16 flags, one Slz value and a list of MjtEmt
 * entries, and stores them in its own binary layout. Write and Read let the base class handle its
 * header first, and only then call SaveToBinary or LoadFromBinary, which must read fields in
 * exactly the order they were written. The list is written with BinaryFormatter and read back
 * through a UdtBinder. Setter methods return the same instance so SQL callers can chain them, and
 * Duplicate builds a copy whose Slz and list entries are duplicated too.
 */
using System;
using System.IO;
using System.Data.SqlTypes;
using System.Collections.Generic;
using System.Runtime.Serialization.Formatters.Binary;
using Microsoft.SqlServer.Server;

namespace brariDex
{
    /// <summary>
    /// Basic Object Unit
    /// </summary>
    [Serializable]
    [SqlUserDefinedType(Format.UserDefined, IsByteOrdered = true, MaxByteSize = -1)]
    public class A10 : eLCPRoot, INullable, IBinarySerialize
    {
        public const int Class_id = classID.A10;
        public Int16 is_cp_cis = 0;
        public Int16 is_cp_tab = 0;
        public Int16 is_empty_emt = 1;
        public Int16 is_mjt_udj = 1;
        public Slz Slz = Slz.Null;
        public List<MjtEmt> Mjtemt = new List<MjtEmt>();

        /// <summary>
        /// Version 2 makes SaveToBinary and LoadFromBinary include the three trailing flags; with
        /// Version 1 or lower only is_cp_cis, Slz and the list are handled.
        /// </summary>
        public A10() : base(Class_id) { Version = 2; }
        public A10(bool isnull) : base(Class_id) { this.is_null = isnull; Version = 2; }
        #region INullable Members
        public bool IsNull { get { return this.is_null; } set { this.is_null = value; } }
        public static A10 Null { get { return new A10(); } }
        /// <summary> Parse string representation of eLCPRoot object</summary>
        public static A10 Parse(SqlString s)
        {
            // Any non-null string yields an empty, non-null instance; the text itself is never
            // read.
            if (s.IsNull) return Null;
            A10 u = new A10();
            u.is_null = false;
            return u;
        }
        #endregion
        #region public virtual eLCPRoot Members
        [return: SqlFacet(MaxSize = -1)]
        public override string ToString()
        {
            if (is_null) return "A10:[null]";
            string localmjtemt = "";
            // Each entry is placed on its own line after the Slz text.
            foreach (MjtEmt i in Mjtemt) localmjtemt += "\n" + i.ToString();
            return
                "A10:["
                + this.Slz.ToString()
                + "\n" + localmjtemt
                + "]";
        }
        #endregion
        #region SERIALIZE
        public override void Write(System.IO.BinaryWriter w)
        {
            base.Write(w);
            if (is_null) return;
            SaveToBinary(w);
        }
        public override void Read(System.IO.BinaryReader r)
        {
            base.Read(r);
            // A header for a different class stops here, leaving every field at its default.
            if (this.class_id != classID.A10) return;
            if (is_null) return;
            LoadFromBinary(r);
        }
        protected override void SaveToBinary(System.IO.BinaryWriter w)
        {
            w.Write(this.is_cp_cis);
            this.Slz.Write(w);
            BinaryFormatter binform = new BinaryFormatter();
            binform.Serialize(w.BaseStream, this.Mjtemt);
            // The three later flags follow the list only when Version is above 1, and
            // LoadFromBinary checks the same condition, so both sides must see the same Version
            // for the stream to line up.
            if (Version <= 1) return;
            w.Write(this.is_cp_tab);
            w.Write(this.is_empty_emt);
            w.Write(this.is_mjt_udj);
        }
        protected override void LoadFromBinary(System.IO.BinaryReader r)
        {
            is_cp_cis = r.ReadInt16();
            this.Slz.Read(r);
            BinaryFormatter binform = new BinaryFormatter();
            binform.Binder = new UdtBinder();
            Mjtemt = (List<MjtEmt>)binform.Deserialize(r.BaseStream);
            if (Version <= 1) return;
            is_cp_tab = r.ReadInt16();
            is_empty_emt = r.ReadInt16();
            is_mjt_udj = r.ReadInt16();
        }
        #endregion
        #region PUBLIC SLZ EXTENSION METHODS
        public sealed override Slz GetSlz() { return Slz; }
        public override eLCPRoot Duplicate()
        {
            A10 w = new A10();
            CopyTo(w);
            w.is_cp_cis = this.is_cp_cis;
            w.is_cp_tab = this.is_cp_tab;
            w.is_empty_emt = this.is_empty_emt;
            w.is_mjt_udj = this.is_mjt_udj;
            w.Slz = (Slz)this.Slz.Duplicate(); // need for remove ref pointer!
            // Each entry is duplicated as well, so changes to the copy's list or its entries do
            // not reach this instance.
            w.Mjtemt = new List<MjtEmt>();
            foreach (MjtEmt the_mjtemt in Mjtemt)
            {
                w.Mjtemt.Add((MjtEmt)the_mjtemt.Duplicate());
            }
            return w;
        }
        #endregion getter/setter

        #region SQL BASEUNIT GETTER/SETTER
        // GET COMPONENTS + MJT
        public MjtEmt GetMjtEmt(SqlInt16 ix)
        {
            // A null, negative or past-the-end index gives MjtEmt.Null; with three entries, ix 3
            // gives Null and ix 2 gives the last entry.
            if (ix.IsNull || ix.Value < 0 || Mjtemt == null || Mjtemt.Count <= ix.Value) return MjtEmt.Null;
            return Mjtemt[ix.Value];
        }
        // MAX INDEX
        public Int16? GetMaxMjtEmtIndex() {
            if (Mjtemt == null) Mjtemt = new List<MjtEmt>();
            // This is the entry count, one above the highest valid index: three entries return 3.
            return (Int16)Mjtemt.Count;
        }
        // SLZ
        public A10 SetSlz(Slz slz)
        {
            Slz = slz;
            return this;
        }
        // MJT + EMP
        public A10 SetMjtEmt(MjtEmt me, SqlInt16 ix)
        {
            if (ix.IsNull) return this;
            if (Mjtemt == null) Mjtemt = new List<MjtEmt>();
            // A negative or too-large index appends instead of failing; with two entries, ix 5
            // puts me at index 2, while ix 1 replaces the second entry.
            if (Mjtemt.Count <= ix.Value || ix.Value < 0) Mjtemt.Add(me);
            else Mjtemt[ix.Value] = me;
            return this;
        }
        #endregion
    } // class A10
}
