/*
 * Represents a nullable SQL Server user-defined record that combines one Slz, one Emt and one Mjt
 * with an action code, serialized through IBinarySerialize. Write emits the base header and then,
 * unless the value is null, the three parts in order and, from version 2 on, the action; Read
 * mirrors that order. The static procedure r10_A10Desc runs inside SQL Server and looks up
 * descriptions for four Mjt codes. It then stores a Slovak report about the registered holder
 * through Others.PutA10Desc.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Data.SqlTypes;
using System.Data.SqlClient;
using Microsoft.SqlServer.Server;

namespace brariDex
{
[Serializable]
[SqlUserDefinedType(Format.UserDefined, IsByteOrdered = true, MaxByteSize = -1)]
public class R10 : eLCPRoot, INullable, IBinarySerialize
{
    /// <summary>
    /// These are the action codes stored in action; the value 2 is not used by this class.
    /// </summary>
    public static readonly Int16 action_insert = 1; // added by service
    public static readonly Int16 action_delete = 3; // deleted by service

    public const int Class_id = classID.R10;

    /// <summary>
    /// Defaults to insert and is stored only when Version is above version_1, so a version_1 record
    /// read into a new instance still reports insert.
    /// </summary>
    public Int16 action = action_insert;

    public Slz Slz = Slz.Null;
    public Emt Emt = Emt.Null;
    public Mjt Mjt = Mjt.Null;

    public R10() : base(classID.R10)
    {
        Version = (int)versions.version_2;
    }
    public R10(bool isnull) : base(classID.R10)
    {
        is_null = isnull;
        Version = (int)versions.version_2;
    }

    public bool IsNull
    {
        get { return is_null; }
        set { is_null = value; }
    }

    public static R10 Null
    {
        get { return new R10(); }
    }

    public static R10 Parse(SqlString s)
    {
        if (s.IsNull)
            return Null;

        R10 u = new R10();
        u.is_null = false;

        return u;
    }

    public int version
    {
        get { return Version; }
    }

    [return: SqlFacet(MaxSize = -1)]
    public override string ToString()
    {
        if (is_null)
            return "R10:[null]";
        else
            return "R10:[" + Slz.ToString() + "\n" + Emt.ToString() + "]\n" + Mjt.ToString() + "]";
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
        // Reading stops after the header when the stored class differs or the value is null, which
        // leaves the parts at their initial values.
        if (class_id != eLCPRoot.classID.R10)
return;
        if (is_null)
return;
        LoadFromBinary(r);
    }

    /// <summary>
    /// The field order here must match LoadFromBinary exactly, because the stream carries no field
    /// markers.
    /// </summary>
    override protected void SaveToBinary(BinaryWriter w)
    {
        Slz.Write(w);
        Emt.Write(w);
        Mjt.Write(w);
        // V2
        if (Version <= (int)versions.version_1)
return;
        w.Write(action);
        if (Version > (int)versions.version_2)
        { // next version
        }
    }

    override protected void LoadFromBinary(BinaryReader r)
    {
        Slz.Read(r);
        Emt.Read(r);
        Mjt.Read(r);
        // V2
        if (Version <= (int)versions.version_1)
return;
        action = r.ReadInt16();
        if (Version > (int)versions.version_2)
        { // next version
        }
    }

    sealed public override Slz GetSlz()
    {
        return Slz;
    }

    /// <summary>
    /// Each part is duplicated rather than shared, so changing the copy's Slz, Emt or Mjt leaves
    /// the original untouched; CopyTo handles the inherited fields.
    /// </summary>
    override public eLCPRoot Duplicate()
    {
        R10 r10 = new R10();
        CopyTo(r10);
        r10.Slz = (Slz)Slz.Duplicate();
        r10.Emt = (Emt)Emt.Duplicate();
        r10.Mjt = (Mjt)Mjt.Duplicate();
        r10.action = action;
        return r10;
    }

    public R10 SetSlz(Slz slz)
    {
        Slz = slz;
        return this;
    }
    public R10 SetEmt(Emt emt)
    {
        Emt = emt;
        return this;
    }
    public R10 SetMjt(Mjt mjt)
    {
        Mjt = mjt;
        return this;
    }
    [SqlProcedure]
    public static SqlInt32 r10_A10Desc(R10 r10, Int64 ?mjt_key, SqlBoolean is_mjt_udj)
    {
        // Outside a SQL Server context there is no context connection, so the procedure returns -1
        // without building a report.
        if (!SqlContext.IsAvailable) return -1;

        SqlConnection cn = new SqlConnection("context connection=true");

        List<string> report = new List<string>();
        try
        {
            string[] descr;
            // The code and value arrays are paired by position, and descr is read back the same
            // way: descr[0] for kost, descr[1] for adr_kost, descr[2] for tpreos and descr[3] for
            // sasub, which the report lines below rely on.
            Others.GetCisValue(cn, new string[] {
                elcp_ci.cikost, elcp_ci.cikost, elcp_ci.citpreos, elcp_ci.cisasub
            }, new string[] {
                r10.Mjt.kost.ToString(), r10.Mjt.adr_kost.ToString(),
                r10.Mjt.tpreos.ToString(), r10.Mjt.sasub.ToString()
            }, out descr);
            report.Add("  Akcionár bol registrovaný s nasledovnými údajmi :");
            // Gives the holder's id and name followed by the tpreos, kost and sasub descriptions;
            // the next line gives the address with the adr_kost description.
            report.Add("    " + r10.Mjt.id + "; " + Others.GetName(r10.Mjt) + "  [" + descr[2] + ", " + descr[0] + " (" + descr[3] + ") ]");
            report.Add("    " + r10.Mjt.adr_ul + ", " + r10.Mjt.adr_ms + ", " + r10.Mjt.adr_psc + ", " + descr[1]);
        }
        catch (Exception e)
        {
            // Any failure in the lookup or formatting is logged and turned into an error line. The
            // report, including any lines already added, is still passed on.
            Trace tr = new Trace("r10_A10Desc", (int)Trace.State.Exception, "exception ..", null, e);
            tr.Log();
            report.Add("Pri vytvorení výpisu sa vyskytla chyba : " + e.Message);
        }
        // The report lines and the context connection go to Others.PutA10Desc, and its result
        // becomes the procedure's return value.
        return Others.PutA10Desc(cn, report);
    }
 }
}
