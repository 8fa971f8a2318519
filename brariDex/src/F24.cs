/*
 * Holds a nullable SQL Server user-defined value: one Slz, an ordered list of Emt entries and a
 * 16-bit mjt_list number, stored through the IBinarySerialize Write/Read pair. Write emits the
 * base header and then, unless the value is null, writes Slz, the Emt list through BinaryFormatter
 * and, from version 2 on, mjt_list. Read consumes the same pieces in the same order. GetEmt and
 * SetEmt give indexed access to the list, and the setters return the instance so calls can be
 * chained.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Data.SqlTypes;
using Microsoft.SqlServer.Server;
using System.Runtime.Serialization.Formatters.Binary;

namespace brariDex
{
[Serializable]
[SqlUserDefinedType(Format.UserDefined, IsByteOrdered = true, MaxByteSize = -1)]
public class F24 : eLCPRoot, INullable, IBinarySerialize
{
    public const int Class_id = classID.F24;

    /// <summary>
    /// Serialized only when Version is above version_1, so a record read at version_1 keeps the 0
    /// from this initializer.
    /// </summary>
    public Int16 mjt_list = 0;

    public Slz Slz = Slz.Null;
    public List<Emt> emt = new List<Emt>();

    public F24() : base(classID.F24)
    {
        // New values start at version_2, so SaveToBinary writes mjt_list for them.
        Version = (int)versions.version_2;
    }
    public F24(bool isnull)
        : base(classID.F24)
    {
        is_null = isnull;
        Version = (int)versions.version_2;
    }

    public bool IsNull
    {
        get { return is_null; }
        set { is_null = value; }
    }

    public static F24 Null
    {
        get { return new F24(); }
    }

    /// <summary>
    /// The text of s is not parsed, so any non-null string yields an empty non-null instance.
    /// </summary>
    public static F24 Parse(SqlString s)
    {
        if (s.IsNull)
            return Null;

        F24 u = new F24();
        u.is_null = false;

        return u;
    }

    [return: SqlFacet(MaxSize = -1)]
    public override string ToString()
    {
        if (is_null)
            return "F24:[null]";
        else
        {
            string ems = "";
            foreach (Emt e in emt)
                ems += "\n" + e.ToString();

            return "F24:[" + Slz.ToString() + "\n" + ems + "]";
        }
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
        // class_id and is_null are tested only after base.Read, so the values it leaves decide
        // whether the payload is read; a value of another class stops here without consuming it.
        if (class_id != eLCPRoot.classID.F24)
        return;
        if (is_null)
                return;

        LoadFromBinary(r);
    }

    override protected void SaveToBinary(BinaryWriter w)
    {
        Slz.Write(w);

        // The whole list goes out as one BinaryFormatter graph written straight to the base stream
        // between the Slz bytes and mjt_list, so LoadFromBinary must deserialize at exactly the
        // same point.
        BinaryFormatter bf = new BinaryFormatter();
        bf.Serialize(w.BaseStream, emt);

        if (Version <= (int)versions.version_1)
return;
/// V2 : mjt_udj
        w.Write(mjt_list);

        if (Version > (int)versions.version_2)
        { // next version
        }
    }

    override protected void LoadFromBinary(BinaryReader r)
    {
        Slz.Read(r);

        BinaryFormatter bf = new BinaryFormatter();
        // UdtBinder is attached before Deserialize so that it takes part in resolving the types
        // named in the stored graph.
        bf.Binder = new UdtBinder();
        emt = (List<Emt>)bf.Deserialize(r.BaseStream);

        if (Version <= (int)versions.version_1)
            return;
        /// V2 :==> mjt_udj
        mjt_list = r.ReadInt16();

        if (Version > (int)versions.version_2)
        { // next version
        }
    }

    sealed public override Slz GetSlz()
    {
        return Slz;
    }

    override public eLCPRoot Duplicate()
    {
        F24 f24 = new F24();
        CopyTo(f24);
        f24.Slz = (Slz)Slz.Duplicate();
        f24.emt = new List<Emt>();
        foreach (Emt e in emt)
            f24.emt.Add((Emt)e.Duplicate());
        f24.mjt_list = mjt_list;

        return f24;
    }
    /// <summary>
    /// A null or out-of-range index returns Emt.Null instead of throwing; with 2 entries, an ix of
    /// 2 or more gives Emt.Null.
    /// </summary>
    public Emt GetEmt(SqlInt16 ix)
    {
        if (ix.IsNull || emt == null || emt.Count <= ix.Value)
            return Emt.Null;
        return emt[ix.Value];
    }
    /// <summary>
    /// Returns the element count, not the last index: three entries give 3. A null list is first
    /// replaced by an empty one, which makes the result 0.
    /// </summary>
    public Int16? GetMaxEmtIndex()
    {
        if (emt == null) emt = new List<Emt>();
        return (Int16)emt.Count;
    }
    public F24 SetSlz(Slz slz)
    {
        Slz = slz;
        return this;
    }
    public F24 SetEmt(Emt me, SqlInt16 ix)
    {
        if (ix.IsNull)
            return this;
        if (emt == null) emt = new List<Emt>();

        // An index at or beyond Count appends at the end rather than at ix: with 2 entries, ix 5
        // adds the item at index 2.
        if (emt.Count <= ix.Value)
            emt.Add(me);
        else
            emt[ix.Value] = me;


        return this;
    }

 }
}
