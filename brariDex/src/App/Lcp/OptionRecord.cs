/*
 * A SQL Server CLR user-defined type that holds an option kind, an optional date range, and Slz
 * and Emt values on top of eLCPRoot. Write and Read let the base class handle its part first. They
 * then write or read this record's own fields only when it is not null. Parse maps SQL NULL to a
 * null record, and Duplicate and the chaining setters build copies and variants.
 */
using System;
using System.IO;
using Microsoft.SqlServer.Server;
using System.Data.SqlTypes;
using brariDex;

namespace App.Lcp
{
    /// <summary>
    /// With Format.UserDefined, SQL Server stores values through Write and Read, and IsByteOrdered
    /// makes it compare values by those serialized bytes, so field order affects sorting.
    /// </summary>
    [Serializable()]
    [SqlUserDefinedType(Format.UserDefined, IsByteOrdered = true,
                        MaxByteSize = -1, IsFixedLength = false)]
    public class OptionRecord : eLCPRoot, INullable, Microsoft.SqlServer.Server.IBinarySerialize
    {
        public OptionRecord()
            : base(Class_id) { }
        public OptionRecord(bool isnull)
            : base(Class_id)
        {
            this.is_null = isnull;
        }

        public bool IsNull { get { return is_null; } set { is_null = value; } }
        public static OptionRecord Null
        {
            get
            {
                return new OptionRecord();
            }
        }

        /// <summary>
        /// The option kinds are distinct powers of two, and is_option starts as is_personal.
        /// </summary>
        public static readonly short is_personal = 1;
        public static readonly short is_cp_cis = 2;
        public static readonly short is_table = 4;

        public const int Class_id = eLCPRoot.classID.A05;

        public DateTime? date_from;
        public DateTime? date_to;
        public short is_option = is_personal;
        public Slz SlzValue = Slz.Null;
        public Emt EmtValue = Emt.Null;

        public static OptionRecord Parse(SqlString s)
        {
            // SQL NULL maps to Null, and any other string yields a non-null record whose fields
            // keep their defaults.
            if (s.IsNull)
                return Null;
            OptionRecord u = new OptionRecord();
            u.is_null = false;

            return u;
        }

        [return: SqlFacet(MaxSize = -1)]
        public override string ToString()
        {
            if (this.is_null)
                return "A05:[null]";
            return "A05:[" +
                   SlzValue.ToString() + "\n" +
                   EmtValue.ToString() + "\n" +
                   "IsOpt:" + is_option.ToString() + "]";
        }

        #region SERIALIZE
        public override void Write(BinaryWriter w)
        {
            base.Write(w);
            // A null record writes only the base portion, and Read relies on this to stop early.
            if (is_null) return;
            SaveToBinary(w);
        }
        public override void Read(BinaryReader r)
        {
            base.Read(r);
            // class_id is filled in by base.Read, so this check must come after it; a different
            // class id or a null record leaves the payload unread.
            if (this.class_id != eLCPRoot.classID.A05) return;
            if (is_null) return;
            LoadFromBinary(r);
        }

        /// <summary>
        /// Layout is an Int16 option, two Int64 dates, then Slz and Emt, and LoadFromBinary must
        /// read them in the same order.
        /// </summary>
        protected override void SaveToBinary(BinaryWriter w)
        {
            w.Write(is_option);
            w.Write(BinWrite(date_from).ToBinary());
            w.Write(BinWrite(date_to).ToBinary());
            SlzValue.Write(w);
            EmtValue.Write(w);
        }
        protected override void LoadFromBinary(BinaryReader r)
        {
            is_option = r.ReadInt16();
            date_from = BinRead(DateTime.FromBinary(r.ReadInt64()));
            date_to = BinRead(DateTime.FromBinary(r.ReadInt64()));
            SlzValue.Read(r);
            EmtValue.Read(r);
        }
        #endregion

        public override sealed Slz GetSlz()
        {
            return SlzValue;
        }

        public override eLCPRoot Duplicate()
        {
            OptionRecord u = new OptionRecord();
            CopyTo(u);
            // Slz and Emt are duplicated so that the copy does not share them with this record.
            u.SlzValue = (Slz)SlzValue.Duplicate();
            u.EmtValue = (Emt)EmtValue.Duplicate();
            u.is_option = is_option;
            u.date_from = date_from;
            u.date_to = date_to;
            return u;
        }

        /// <summary>
        /// Stores the given reference without copying it and returns this for chaining.
        /// </summary>
        public OptionRecord SetSlz( Slz slz )
        {
            this.SlzValue = slz;
            return this;
        }

        public OptionRecord SetEmt(Emt emt)
        {
            this.EmtValue = emt;
            return this;
        }
    }
}
