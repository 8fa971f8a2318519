/*
 * Represents a nullable SQL Server user-defined record of one Slz, one Emt and a change_poccp
 * flag, serialized through IBinarySerialize as the base header followed by Slz, Emt and the flag.
 * SetChangePocCP merges a nullable SQL boolean into the flag, and the other setters replace parts
 * and return the instance for chaining. r25_A10Desc runs inside SQL Server and writes a report
 * that compares two emission states. The first ems entry of the record's Emt is the state after
 * the service, and the separate ems argument is the state before. The report also lists the
 * holder's share counts before and after.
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
public class R25 : eLCPRoot, INullable, IBinarySerialize
{

    public const int Class_id = classID.R25;

    /// <summary>
    /// Stored as a single byte after Emt in every version.
    /// </summary>
    public Boolean change_poccp = false;
    
    public Slz Slz = Slz.Null;
    public Emt Emt = Emt.Null;

    public R25() : base(classID.R25)
    {
    }
    public R25(bool isnull)
        : base(classID.R25)
    {
        is_null = isnull;
    }

        public bool IsNull
        {
            get { return is_null; }
            set { is_null = value; }
        }

        public static R25 Null
        {
            get { return new R25(); }
        }

        public static R25 Parse(SqlString s)
        {
            if (s.IsNull)
                return Null;

            R25 t = new R25();
            t.is_null = false;

            return t;
        }

        [return: SqlFacet(MaxSize = -1)]
        public override string ToString()
        {
            if (is_null)
                return "R25:[null]";
            else
                return "R25:[" + Slz.ToString() + "\n" + Emt.ToString() + "]";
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
            // Reading stops after the header for another class or a null value, so the flag keeps
            // false.
            if (class_id != eLCPRoot.classID.R25)
            return;
            if (is_null)
                return;

            LoadFromBinary(r);
        }

        override protected void SaveToBinary(BinaryWriter w)
        {
            Slz.Write(w);
            Emt.Write(w);
            w.Write(change_poccp);
            if (Version > (int)versions.version_1)
            { // next version
            }
        }

        override protected void LoadFromBinary(BinaryReader r)
        {
            Slz.Read(r);
            Emt.Read(r);
            change_poccp = r.ReadBoolean();
            if (Version > (int)versions.version_1)
            { // next version
            }
        }

        sealed public override Slz GetSlz()
        {
            return Slz;
        }

        /// <summary>
        /// CopyTo carries the inherited fields; Slz and Emt are duplicated and the flag is copied
        /// by value.
        /// </summary>
        override public eLCPRoot Duplicate()
        {
            R25 r25 = new R25();
            CopyTo(r25);
            r25.Slz = (Slz)Slz.Duplicate();
            r25.Emt = (Emt)Emt.Duplicate();
            r25.change_poccp = change_poccp;
            return r25;
        }

        public R25 SetChangePocCP(SqlBoolean changepoccp)
        {
            // A SQL NULL keeps the current value, so passing NULL leaves true as true.
            change_poccp = (changepoccp.IsNull) ? change_poccp : changepoccp.Value;
            return this;
        }

    public R25 SetSlz(Slz slz)
    {
        Slz = slz;
        return this;
    }
    public R25 SetEmt(Emt emt)
    {
        Emt = emt;
        return this;
    }
    [SqlProcedure]
    public static SqlInt32 r25_A10Desc(R25 r25, Int64 ?mjt_key, SqlBoolean is_mjt_udj, Ems ems, Int64? vv, Int64? ps, Int64? bsm, Int64? ps_bsm, Int64? suma, Int64? avv, Int64? aps, Int64? absm, Int64? aps_bsm, Int64? asuma)
    {
        // Outside a SQL Server context the procedure returns -1 without touching the database.
        if (!SqlContext.IsAvailable) return -1;

        SqlConnection cn = new SqlConnection("context connection=true");

        List<string> report = new List<string>();
        try
        {
            string[] descr;
            // Looks up the registration type description for the record's first ems entry into
            // descr[0] and for the passed ems into descr[1]. An Emt with no ems entries makes
            // ems[0] throw, which the catch turns into an error line.
            Others.GetCisValue(cn, new string[] { elcp_ci.citypregcp, elcp_ci.citypregcp }, 
                new string[] { r25.Emt.ems[0].typregcp.ToString(), ems.typregcp.ToString() }, out descr);
            // The header line shows the isin, the count, the nominal value and currency of the
            // first ems entry, and descr[0].
            report.Add("  Číslo emisie : " + r25.Emt.ems[0].isin +
                "  [Počet CP emisie : " + r25.Emt.ems[0].pocet.ToString() + " ,  Menovitá hodnota : " + r25.Emt.ems[0].mnhd.ToString() + " " + r25.Emt.ems[0].mnhd_mena + " (" + descr[0] + ") ]");

            // Reported only when the record's sasub is ci.sasub_Zrusena and the passed ems's sasub
            // is not, so only the transition into that state is reported.
            if (r25.Emt.ems[0].sasub == ci.sasub_Zrusena && ems.sasub != ci.sasub_Zrusena)
                report.Add("    Služba uskutočnila zrušenie registrácie emisie v registri listinných cenných papierov");

            if (r25.Emt.ems[0].typregcp != ems.typregcp)
                report.Add("    Služba uskutočnila zmenu typu registrácie emisie z : " + descr[1] + "  na : " + descr[0]);

            // A null lot counts as 1 on both sides: null against 1 adds nothing, while null before
            // and 100 after reports a change from 1 to 100.
            if ((r25.Emt.ems[0].hcp_lot ?? 1) != (ems.hcp_lot ?? 1))
                report.Add("    Služba uskutočnila zmenu lotu emisie z : " + (ems.hcp_lot ?? 1).ToString() + "  na : " + (r25.Emt.ems[0].hcp_lot ?? 1).ToString());
            
            // Each count line prints the a-prefixed argument first and the plain one second. A
            // null Int64? prints as an empty string, which leaves that side blank.
            report.Add("    Počet CP akcionára pre danú emisiu  : pred službou R25 / po službe R25 : ");
            report.Add("      Výlučné vlastníctvo                                                     :  " + avv.ToString() + " / " + vv.ToString());
            report.Add("      Podielové spoluvlastníctvo (PS)                               :  " + aps.ToString() + " / " + ps.ToString());
            report.Add("      Bezpodielové spoluvlastníctvo manželov (BPSV) :  " + absm.ToString() + " / " + bsm.ToString());
            report.Add("      PS a BPSV súčasne                                                      :  " + aps_bsm.ToString() + " / " + ps_bsm.ToString());
      }
        catch (Exception e)
        {
            // A failure is logged and an error line is appended, and the collected report is still
            // stored below.
            Trace tr = new Trace("r25_A10Desc", (int)Trace.State.Exception, "exception ..", null, e);
            tr.Log();
            report.Add("Pri vytvorení výpisu sa vyskytla chyba : " + e.Message);
        }
        return Others.PutA10Desc(cn, report);
    }
 }
}
