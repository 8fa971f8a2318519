/*
 * Represents a nullable SQL Server user-defined record holding just one Slz and one Emt,
 * serialized through IBinarySerialize as the base header followed by Slz and Emt. Read skips the
 * payload when the header names another class or marks the value null. Duplicate produces an
 * independent copy of both parts.
 */
using System;
using System.IO;
using System.Data.SqlTypes;
using Microsoft.SqlServer.Server;

namespace brariDex
{
[Serializable]
[SqlUserDefinedType(Format.UserDefined, IsByteOrdered = true, MaxByteSize = -1)]
public class R44 : eLCPRoot, INullable, IBinarySerialize
{

    public const int Class_id = classID.R44;

    public Slz Slz = Slz.Null;
    public Emt Emt = Emt.Null;

    public R44() : base(classID.R44)
    {
    }
    public R44(bool isnull)
        : base(classID.R44)
    {
        is_null = isnull;
    }

        public bool IsNull
        {
            get { return is_null; }
            set { is_null = value; }
        }

        public static R44 Null
        {
            get { return new R44(); }
        }

        /// <summary>
        /// The text of s is ignored; any non-null string gives an empty non-null instance.
        /// </summary>
        public static R44 Parse(SqlString s)
        {
            if (s.IsNull)
                return Null;

            R44 t = new R44();
            t.is_null = false;

            return t;
        }

        [return: SqlFacet(MaxSize = -1)]
        public override string ToString()
        {
            if (is_null)
                return "R44:[null]";
            else
                return "R44:[" + Slz.ToString() + "\n" + Emt.ToString() + "]";
        }

        public override void Write(BinaryWriter w) 
        {
            base.Write(w);
            if (is_null)
return;
            SaveToBinary(w);
        }

        public override void Read(BinaryReader r)
        {
            base.Read(r);
            // When the header names another class or the value is null, Slz and Emt stay at their
            // initial values.
            if (class_id != eLCPRoot.classID.R44)
            return;
            if (is_null)
                return;

            LoadFromBinary(r);
        }

        override protected void SaveToBinary(BinaryWriter w)
        {
            // Slz must precede Emt here and in LoadFromBinary, because the reader relies on
            // position alone.
            Slz.Write(w);
            Emt.Write(w);
            // No extra fields exist for later versions, so the layout does not depend on Version.
            if (Version > (int)versions.version_1)
            { // next version
            }
        }

        override protected void LoadFromBinary(BinaryReader r)
        {
            Slz.Read(r);
            Emt.Read(r);
            if (Version > (int)versions.version_1)
            { // next version
            }
        }

        sealed public override Slz GetSlz()
        {
            return Slz;
        }

        /// <summary>
        /// CopyTo carries the inherited fields; Slz and Emt are duplicated so the copy shares
        /// neither with the original.
        /// </summary>
        override public eLCPRoot Duplicate()
        {
            R44 r44 = new R44();
            CopyTo(r44);
            r44.Slz = (Slz)Slz.Duplicate();
            r44.Emt = (Emt)Emt.Duplicate();
            return r44;
        }

    public R44 SetSlz(Slz slz)
    {
        Slz = slz;
        return this;
    }
    public R44 SetEmt(Emt emt)
    {
        Emt = emt;
        return this;
    }

 }
}
