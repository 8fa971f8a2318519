/*
 * Represents a nullable SQL Server user-defined record of one Slz and one Emt, tagged with an
 * action code and an is_object code. Its payload puts the two Int16 codes before Slz and Emt, and
 * LoadFromBinary repeats that order exactly. The setters replace parts and return the instance for
 * chaining.
 */
using System;
using System.IO;
using System.Data.SqlTypes;
using Microsoft.SqlServer.Server;

namespace brariDex
{
[Serializable]
[SqlUserDefinedType(Format.UserDefined, IsByteOrdered = true, MaxByteSize = -1)]
public class R99 : eLCPRoot, INullable, IBinarySerialize
{
    public static readonly Int16 action_insert = 1; // added by service
    public static readonly Int16 action_update = 2;
    public static readonly Int16 action_delete = 3; // deleted by service
    /// <summary>
    /// The values 1 and 2 can be summed into is_object, as its default does.
    /// </summary>
    public static readonly Int16 is_emt = 1;
    public static readonly Int16 is_ems = 2;

    public const int Class_id = classID.R99;

    /// <summary>
    /// Starts as insert; unlike action, which has a fixed default, is_object starts as the sum
    /// described below.
    /// </summary>
    public Int16 action = action_insert;
    /// <summary>
    /// Defaults to 3, the sum of is_emt (1) and is_ems (2).
    /// </summary>
    public Int16 is_object = (short)(is_emt+is_ems); 

    public Slz Slz = Slz.Null;
    public Emt Emt = Emt.Null;

    public R99() : base(classID.R99)
    {
    }
    public R99(bool isnull) : base(classID.R99)
    {
        is_null = isnull;
    }

    public bool IsNull
    {
        get { return is_null; }
        set { is_null = value; }
    }

    public static R99 Null
    {
        get { return new R99(); }
    }

    public static R99 Parse(SqlString s)
    {
        if (s.IsNull) return Null;

        R99 u = new R99();
        u.is_null = false;

        return u;
    }

        [return: SqlFacet(MaxSize = -1)]
        public override string ToString()
        {
            if (is_null)
                return "R99:[null]";
            else
                return "R99:[" + Slz.ToString() + "\n" + Emt.ToString() + "]";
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
            // Another class or a null value ends reading after the header, so both codes keep
            // their defaults.
            if (class_id != eLCPRoot.classID.R99)
            return;
            if (is_null)
                return;

            LoadFromBinary(r);
        }

        override protected void SaveToBinary(BinaryWriter w)
        {
            // The codes lead the payload, so a reader must take two Int16 values before reading
            // Slz.
            w.Write(action);
            w.Write(is_object);

            Slz.Write(w);
            Emt.Write(w);
            if (Version > (int)versions.version_1)
            { // next version
            }
        }

        override protected void LoadFromBinary(BinaryReader r)
        {
            // Both codes are present in every version, so no version test guards them.
            action = r.ReadInt16();
            is_object = r.ReadInt16();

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
        /// The two codes are copied by value and the parts are duplicated, so the copy is
        /// independent of the original.
        /// </summary>
        override public eLCPRoot Duplicate()
        {
            R99 r99 = new R99();
            CopyTo(r99);
            r99.Slz = (Slz)Slz.Duplicate();
            r99.Emt = (Emt)Emt.Duplicate();
            r99.action = action;
            r99.is_object = is_object;
            return r99;
        }

    public R99 SetSlz(Slz slz)
    {
        Slz = slz;
        return this;
    }
    public R99 SetEmt(Emt emt)
    {
        Emt = emt;
        return this;
    }
 }
}
