/*
 * Represents a nullable SQL Server user-defined record of one Slz, one Emt and one Mjt, serialized
 * through IBinarySerialize. The base header comes first, then the three parts in a fixed order.
 * The constructors leave Version as the base constructor sets it, and no version-dependent fields
 * exist yet. r11_A10Desc runs inside SQL Server, resolves descriptions for four Mjt codes and
 * stores a report stating that the holder's registered data were changed.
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
public class R11 : eLCPRoot, INullable, IBinarySerialize
{

    public const int Class_id = classID.R11;

    public Slz Slz = Slz.Null;
    public Emt Emt = Emt.Null;
    public Mjt Mjt = Mjt.Null;

    public R11() : base(classID.R11)
    {
    }
    public R11(bool isnull)
        : base(classID.R11)
    {
        is_null = isnull;
    }

        public bool IsNull
        {
            get { return is_null; }
            set { is_null = value; }
        }

        public static R11 Null
        {
            get { return new R11(); }
        }

        public static R11 Parse(SqlString s)
        {
            if (s.IsNull)
                return Null;

            R11 u = new R11();
            u.is_null = false;

            return u;
        }

        [return: SqlFacet(MaxSize = -1)]
        public override string ToString()
        {
            if (is_null)
                return "R11:[null]";
            else
                return "R11:[" + Slz.ToString() + "\n" + Emt.ToString() + "]\n" + Mjt.ToString() + "]";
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
            // Reading stops after the header when the stored class differs or the value is null,
            // which leaves Slz, Emt and Mjt at their initial values.
            if (class_id != eLCPRoot.classID.R11)
            return;
            if (is_null)
                return;

            LoadFromBinary(r);
        }

        /// <summary>
        /// Write and read order is Slz, Emt, Mjt; changing one side without the other misaligns
        /// every later field.
        /// </summary>
        override protected void SaveToBinary(BinaryWriter w)
        {
            Slz.Write(w);
            Emt.Write(w);
            Mjt.Write(w);
            // Nothing is written beyond the three parts for any version, so the byte layout is the
            // same whatever Version holds.
            if (Version > (int)versions.version_1)
            { // next version
            }
        }

        override protected void LoadFromBinary(BinaryReader r)
        {
            Slz.Read(r);
            Emt.Read(r);
            Mjt.Read(r);
            if (Version > (int)versions.version_1)
            { // next version
            }
        }

        sealed public override Slz GetSlz()
        {
            return Slz;
        }

        override public eLCPRoot Duplicate()
        {
            // CopyTo carries the inherited fields, and each part is duplicated so the copy shares
            // nothing with the original.
            R11 r11 = new R11();
            CopyTo(r11);
            r11.Slz = (Slz)Slz.Duplicate();
            r11.Emt = (Emt)Emt.Duplicate();
            r11.Mjt = (Mjt)Mjt.Duplicate();
            return r11;
        }

    public R11 SetSlz(Slz slz)
    {
        Slz = slz;
        return this;
    }
    public R11 SetEmt(Emt emt)
    {
        Emt = emt;
        return this;
    }
    public R11 SetMjt(Mjt mjt)
    {
        Mjt = mjt;
        return this;
    }
    [SqlProcedure]
    public static SqlInt32 r11_A10Desc(R11 r11, Int64 ?mjt_key, SqlBoolean is_mjt_udj)
    {
        // Outside a SQL Server context there is no context connection, so the procedure returns -1
        // at once.
        if (!SqlContext.IsAvailable) return -1;

        SqlConnection cn = new SqlConnection("context connection=true");

        List<string> report = new List<string>();
        try
        {
            string[] descr;
            // The code and value arrays are paired by position, and descr follows that order:
            // descr[0] for kost, descr[1] for adr_kost, descr[2] for tpreos and descr[3] for
            // sasub.
            Others.GetCisValue(cn, new string[] {
                elcp_ci.cikost, elcp_ci.cikost, elcp_ci.citpreos, elcp_ci.cisasub
            }, new string[] {
                r11.Mjt.kost.ToString(), r11.Mjt.adr_kost.ToString(),
                r11.Mjt.tpreos.ToString(), r11.Mjt.sasub.ToString()
            }, out descr);
            // After this heading come the id and name with the tpreos, kost and sasub
            // descriptions, then the address with the adr_kost description.
            report.Add("  Akcionárovi boli zmenené registrované údaje na :");
            report.Add("    " + r11.Mjt.id + "; " + Others.GetName(r11.Mjt) + "  [" + descr[2] + ", " + descr[0] + " (" + descr[3] + ") ]");
            report.Add("    " + r11.Mjt.adr_ul + ", " + r11.Mjt.adr_ms + ", " + r11.Mjt.adr_psc + ", " + descr[1]);
        }
        catch (Exception e)
        {
            // A failure is logged and reported as an error line, and the report with whatever
            // lines it already holds is still stored.
            Trace tr = new Trace("r11_A10Desc", (int)Trace.State.Exception, "exception ..", null, e);
            tr.Log();
            report.Add("Pri vytvorení výpisu sa vyskytla chyba : " + e.Message);
        }
        // Others.PutA10Desc receives the context connection and the report lines, and its result
        // is returned to the caller.
        return Others.PutA10Desc(cn, report);
    }
 }
}
