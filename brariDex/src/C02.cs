/*
 * Defines a SQL Server CLR user-defined type that holds an Slz value and two CP snapshots: the
 * current holding (Cp) and the previous one (Cp_old). Binary serialization writes the base
 * eLCPRoot header first and then the three members in a fixed order, which Read must mirror.
 * GetCPMinus and GetCPPlus compare the two snapshots. They yield the side that gave up securities
 * and the owners that received them. The two SQL procedures turn these deltas into Slovak
 * description lines and store them through Others.PutA10Desc over the in-process context
 * connection.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Data.SqlTypes;
using System.Data.SqlClient;
using Microsoft.SqlServer.Server;
using System.Linq;

namespace brariDex
{
    /// <summary>
    /// Format.UserDefined is paired with IBinarySerialize below. IsByteOrdered tells SQL Server to
    /// compare instances by their serialized bytes, so the order of fields written in SaveToBinary
    /// also fixes the sort order. MaxByteSize -1 lifts the 8000-byte limit.
    /// </summary>
    [Serializable]
    [SqlUserDefinedType(Format.UserDefined, IsByteOrdered = true, MaxByteSize = -1, IsFixedLength = false)]
    public class C02 : eLCPRoot, INullable, IBinarySerialize
	{
		public const int Class_id = 33220;

		/// <summary>
		/// These three members are serialized, duplicated and printed in this same order: Slz, Cp,
		/// Cp_old.
		/// </summary>
		public Slz Slz = Slz.Null;
		public CP Cp = CP.Null;
		public CP Cp_old = CP.Null;

		public C02() : base (classID.C02) { }
		public C02(bool isnull) : base(classID.C02) { is_null = isnull;}
		public bool IsNull
		{
			get { return (is_null); }
			set { is_null = value; }
		}
		/// <summary>
		/// Returns a new instance on each access, so callers may modify it without affecting other
		/// users of Null.
		/// </summary>
		public static C02 Null { get { return (new C02()); } }

		//parse
		public static C02 Parse(SqlString s) { if (s.IsNull) return (Null); return (new C02() { is_null = false }); }
		
		/// <summary>
		/// MaxSize -1 lets the SQL-side result exceed 4000 characters. The three members are joined
		/// with newlines.
		/// </summary>
		[return: SqlFacet(MaxSize = -1)]
		public override string ToString()
		{
			if (is_null) return ("C02:[null]");
			return("C02:[" + Slz.ToString() + "\n" + Cp.ToString() + "\n" + Cp_old.ToString() + "]");
		}
		/// <summary>
		/// The base header is always written, including the null flag. For a null instance nothing
		/// follows it, which is why Read stops at the same point.
		/// </summary>
		public override void Write(BinaryWriter w)
		{
            base.Write(w);
			if (is_null) return;
			SaveToBinary(w);
		}
		public override void Read(BinaryReader r)
		{
			base.Read(r);
            // If the header read from the stream names a different class, nothing more is
            // consumed. The members then keep their current values.
            if (class_id != eLCPRoot.classID.C02) return;
			if (is_null) return;
			LoadFromBinary(r);
		}
        /// <summary>
        /// Must stay in step with LoadFromBinary. Reordering either side would make existing stored
        /// values read back wrong.
        /// </summary>
        protected override void SaveToBinary(BinaryWriter w)
		{
			Slz.Write(w);
			Cp.Write(w);
			Cp_old.Write(w);
		}
        protected override void LoadFromBinary(BinaryReader r)
		{
			Slz.Read(r);
			Cp.Read(r);
			Cp_old.Read(r);
		}
        public sealed override Slz GetSlz() { return (Slz); }
		/// <summary>
		/// CopyTo transfers the base state. Each member is then replaced by its own Duplicate, so
		/// the copy does not share these member objects with the original.
		/// </summary>
		public override eLCPRoot Duplicate()
		{
			C02 x = new C02();
			CopyTo(x);
			x.Slz = (Slz)Slz.Duplicate();
			x.Cp = (CP)Cp.Duplicate();
			x.Cp_old = (CP)Cp_old.Duplicate();
			return (x);
		}
        /// <summary>
        /// Setters return this so that construction calls can be chained.
        /// </summary>
        public C02 SetSlz(Slz slz) { Slz = slz; return (this); }
        public C02 SetCP(CP cp) { Cp = cp; return (this); }
        public C02 SetCP_old(CP cp) { Cp_old = cp; return (this); }

        /// <summary>
        /// Builds the "given away" view from the single old owner. Every row count is reset to 0,
        /// and then the total of every new owner that is not IsLike the old owner is subtracted.
        /// For example, if new owners B (30) and C (20) differ from the old owner, each old row
        /// ends at -50 and the cis of B and C are appended. The result has at most one owner. If
        /// Cp_old does not have exactly one owner, an empty CP is returned.
        /// </summary>
        public CP GetCPMinus() 
        {
            if (Cp_old.cpown.Count != 1) return (new CP());
            CP ret = (CP)Cp_old.Duplicate();
            foreach (CPRow r in ret.cpown[0].cprow)  r.pocet = 0;
            ret.cpown[0].cis.Clear();
            foreach (CPOwn item in Cp.cpown)
            {
                if (!Cp_old.cpown[0].IsLike(item))
                {
                    // The same total is subtracted from every row, so all rows of the result carry
                    // an identical negative count.
                    foreach (CPRow r in ret.cpown[0].cprow) r.pocet -= item.GetPocetCP();
                    ret.cpown[0].cis.AddRange(item.cis);
                }
            }
            return (ret);
        }
        /// <summary>
        /// Returns a copy of Cp with every owner that IsLike the old owner removed. What remains
        /// are the receiving owners. An empty CP comes back when Cp_old does not have exactly one
        /// owner or Cp has none.
        /// </summary>
        public CP GetCPPlus()
        {
            if (Cp_old.cpown.Count != 1) return (new CP());
            if (Cp.cpown.Count < 1) return (new CP());
            CP ret = (CP)Cp.Duplicate();
            // Walks backwards so that RemoveAt does not shift the positions still to be visited.
            // This relies on the duplicate keeping Cp's owner order, because indices taken from Cp
            // are applied to ret.
            for (int i = Cp.cpown.Count - 1; i >= 0; i--)
            {
                if (Cp_old.cpown[0].IsLike(Cp.cpown[i])) ret.cpown.RemoveAt(i);
            }
            return (ret);
        }

        //delta : cp old --> cp new
        [SqlProcedure]
        public static SqlInt32 c02_A10Desc(C02 c02, long? mjt_key, SqlBoolean is_mjt_udj, SqlBoolean is_cp_cis)
        {
            // Outside a SQL Server context the procedure does nothing and reports -1.
            if (!SqlContext.IsAvailable) return (-1);
            // The in-process connection is only handed to the Others helpers. Nothing here opens
            // it.
            SqlConnection conn = new SqlConnection("context connection=true");

            List<string> desc = new List<string>();   
            // Both deltas are computed before the try block, so an exception thrown by them is not
            // turned into an error line.
            CP deltacp_old = c02.GetCPMinus();
            CP deltacp_new = c02.GetCPPlus();
            try
            {
                string[] typregcp_desc;
                // Looks up the text for the first emission's typregcp code in the "citypregcp"
                // list. Index 0 of the output is used below.
                Others.GetCisValue(conn, new string[] {
                    "citypregcp"}, new string[] {
                    c02.Cp.emt[0].ems[0].typregcp.ToString() },
                    out typregcp_desc);

                // me starts empty and is passed to every A10MjtList call. It later decides whether
                // the section on affected shareholders is written.
                List<Mjt> me = new List<Mjt>();

                // The header line always uses the first emission of the current Cp. The security
                // count, nominal value and currency come from that emission.
                desc.Add("  Číslo emisie : " + c02.Cp.emt[0].ems[0].isin + "  [Počet CP emisie : " + c02.Cp.emt[0].ems[0].pocet.ToString() + " ,  Menovitá hodnota : " + c02.Cp.emt[0].ems[0].mnhd.ToString() + " " + c02.Cp.emt[0].ems[0].mnhd_mena + " (" + typregcp_desc[0] + ") ]");

                bool is_equest = false;
                foreach (CPOwn item in deltacp_old.cpown)
                {
                    foreach (CPRow row in item.cprow)
                    {
                        // mjt_key and the row keys are nullable. If mjt_key is null, a row whose
                        // bpsv key is also null counts as a match, because lifted equality treats
                        // two nulls as equal.
                        if (row.mjt_key == mjt_key || row.mjt_key_bpsv == mjt_key)
                        {
                            is_equest = true;
                            break;
                        }
                    }
                    if (is_equest) break;
                }

                // plus collects the sentence about the transferor, and equest collects the
                // co-owners listed alongside it.
                string plus=""; 
                string equest = "";
                foreach (CPOwn item in deltacp_old.cpown)
                {
                    foreach (CPRow row in item.cprow)
                    {
                        if (row.mjt_key == mjt_key || row.mjt_key_bpsv == mjt_key)
                        {
                            if (plus.Length == 0)
                            {
                                // The share is shown only when pod_zlm is set and differs from
                                // "1/1". A missing share is treated as a whole share.
                                plus = "    Uvedený akcionár bol prevodca cenných papierov v počte : " + row.pocet.ToString() + ((row.pod_zlm??"1/1") == "1/1" ? "" : " , s podielom : " + row.pod_zlm );
                                // When the queried shareholder is the row's bpsv partner rather
                                // than its main key, the partner named is the row's main key
                                // instead.
                                if (row.mjt_key_bpsv != null)
                                    if (row.mjt_key_bpsv != mjt_key)
                                        plus += " v bezpodielovom spoluvlastníctve s akcionárom : (" + Others.A10MjtList(me, deltacp_old.mjt, row.mjt_key_bpsv).ToString() + ")";
                                    else
                                        plus += " v bezpodielovom spoluvlastníctve s akcionárom : (" + Others.A10MjtList(me, deltacp_old.mjt, row.mjt_key).ToString() + ")";
                            }
                            else
                            {
                                plus += " a podielom : " + ((row.pod_zlm ?? "1/1") ) + " na tom istom vlastníctve";
                                if (row.mjt_key_bpsv != null)
                                    if (row.mjt_key_bpsv != mjt_key)
                                        plus += " v bezpodielovom spoluvlastníctve s akcionárom : (" + Others.A10MjtList(me, deltacp_old.mjt, row.mjt_key_bpsv).ToString() + ")";
                                    else
                                        plus += " v bezpodielovom spoluvlastníctve s akcionárom : (" + Others.A10MjtList(me, deltacp_old.mjt, row.mjt_key).ToString() + ")";
                            }
                            // Matching rows never fall through into the co-owner branch below.
                            continue;
                        }
                        // Once the queried key is known to be present, or a transferor sentence
                        // exists, every remaining row is listed as a co-owner. For example, with
                        // rows R1 and R2 and no match, R1 fills plus and R2 goes to equest.
                        if (is_equest || plus.Length != 0)
                        {
                            if (equest.Length == 0)
                            {
                                equest = "      spolu s podielom : "  + ((row.pod_zlm ?? "1/1") ) + " akcionára : (" + Others.A10MjtList(me, deltacp_old.mjt, row.mjt_key).ToString() + ")";
                                if (row.mjt_key_bpsv != null)
                                    equest += " v bezpodielovom spoluvlastníctve s akcionárom : (" + Others.A10MjtList(me, deltacp_old.mjt, row.mjt_key_bpsv).ToString() + ")";
                            }
                            else
                            {
                                equest += " a podielom : " + ((row.pod_zlm ?? "1/1") ) + " akcionára : (" + Others.A10MjtList(me, deltacp_old.mjt, row.mjt_key).ToString() + ")";
                                if (row.mjt_key_bpsv != null)
                                    equest += " v bezpodielovom spoluvlastníctve s akcionárom : (" + Others.A10MjtList(me, deltacp_old.mjt, row.mjt_key_bpsv).ToString() + ")";
                            }
                        }
                        else
                        {
                            // Reached only while plus is still empty and the key is absent, so
                            // this handles just the first row of the old side.
                            plus = "    Akcionár : (" + Others.A10MjtList(me, deltacp_old.mjt, row.mjt_key).ToString() + ") bol prevodca cenných papierov v počte : " + row.pocet.ToString() + ((row.pod_zlm ?? "1/1") == "1/1" ? "" : " s podielom : " + row.pod_zlm);
                            if (row.mjt_key_bpsv != null)
                                plus += " v bezpodielovom spoluvlastníctve s akcionárom : (" + Others.A10MjtList(me, deltacp_old.mjt, row.mjt_key_bpsv).ToString() + ")";
                        }
                    }
                }

                // These three lists are parallel and are indexed by the receiving owner's position
                // in deltacp_new. The same sentence logic is rebuilt for each owner, with a "+"
                // before the count.
                List<string> plus2 = new List<string>();
                List<string> equest2 = new List<string>();
                List<bool> is_equest2 = new List<bool>();
                for (int i2 = 0; i2 < deltacp_new.cpown.Count; i2++)
                {
                    plus2.Add("");
                    equest2.Add("");
                    is_equest2.Add(false);
                    foreach (CPRow row in deltacp_new.cpown[i2].cprow)
                    {
                        if (row.mjt_key == mjt_key || row.mjt_key_bpsv == mjt_key)
                        {
                            is_equest2[i2] = true;
                            break;
                        }
                    }
                    foreach (CPRow row in deltacp_new.cpown[i2].cprow)
                    {
                        if (row.mjt_key == mjt_key || row.mjt_key_bpsv == mjt_key)
                        {
                            if (plus2[i2].Length == 0)
                            {
                                plus2[i2] = "    Uvedený akcionár bol nadobúdateľom cenných papierov v počte : +" + row.pocet.ToString() + (((row.pod_zlm ?? "1/1") == "1/1") ? "" : " s podielom : " + row.pod_zlm);
                                if (row.mjt_key_bpsv != null)
                                    if (row.mjt_key_bpsv != mjt_key)
                                        plus2[i2] += " v bezpodielovom spoluvlastníctve s akcionárom : (" + Others.A10MjtList(me, deltacp_new.mjt, row.mjt_key_bpsv).ToString() + ")";
                                    else
                                        plus2[i2] += " v bezpodielovom spoluvlastníctve s akcionárom : (" + Others.A10MjtList(me, deltacp_new.mjt, row.mjt_key).ToString() + ")";
                            }
                            else
                            {
                                plus2[i2] += " a podielom : " + ((row.pod_zlm ?? "1/1") ) + " na tom istom vlastníctve";
                                if (row.mjt_key_bpsv != null)
                                    if (row.mjt_key_bpsv != mjt_key)
                                        plus2[i2] += " v bezpodielovom spoluvlastníctve s akcionárom : (" + Others.A10MjtList(me, deltacp_new.mjt, row.mjt_key_bpsv).ToString() + ")";
                                    else
                                        plus2[i2] += " v bezpodielovom spoluvlastníctve s akcionárom : (" + Others.A10MjtList(me, deltacp_new.mjt, row.mjt_key).ToString() + ")";
                            }
                            continue;
                        }
                        if (is_equest2[i2] || plus2[i2].Length != 0)
                        {
                            if (equest2[i2].Length == 0)
                            {
                                equest2[i2] = "      spolu s podielom : " + ((row.pod_zlm ?? "1/1") ) + " akcionára : (" + Others.A10MjtList(me, deltacp_new.mjt, row.mjt_key).ToString() + ")";
                                if (row.mjt_key_bpsv != null)
                                    equest2[i2] += " v bezpodielovom spoluvlastníctve s akcionárom : (" + Others.A10MjtList(me, deltacp_new.mjt, row.mjt_key_bpsv).ToString() + ")";
                            }
                            else
                            {
                                equest2[i2] += " a podielom : " + ((row.pod_zlm ?? "1/1") ) + " akcionára : (" + Others.A10MjtList(me, deltacp_new.mjt, row.mjt_key).ToString() + ")";
                                if (row.mjt_key_bpsv != null)
                                    equest2[i2] += " v bezpodielovom spoluvlastníctve s akcionárom : (" + Others.A10MjtList(me, deltacp_new.mjt, row.mjt_key_bpsv).ToString() + ")";
                            }
                        }
                        else
                        {
                            plus2[i2] = "    Akcionár : (" + Others.A10MjtList(me, deltacp_new.mjt, row.mjt_key).ToString() + ") bol nadobúdateľ cenných papierov v počte : +" + row.pocet.ToString() + ((row.pod_zlm ?? "1/1") == "1/1" ? "" : " s podielom : " + row.pod_zlm);
                            if (row.mjt_key_bpsv != null)
                                plus2[i2] += " v bezpodielovom spoluvlastníctve s akcionárom : (" + Others.A10MjtList(me, deltacp_new.mjt, row.mjt_key_bpsv).ToString() + ")";
                        }
                    }
                }

                // When the queried shareholder was a transferor, the old side comes first.
                // Receiving owners follow, those containing the key before the rest.
                if (is_equest)
                {
                    desc.Add(plus);
                    if (equest.Length != 0) desc.Add(equest);
                    for (int i = 0; i < plus2.Count; i++)
                    {
                        if (is_equest2[i])
                        {
                            desc.Add(plus2[i]);
                            if (equest2[i].Length != 0) desc.Add(equest2[i]);
                        }
                    }
                    for (int i = 0; i < plus2.Count; i++)
                    {
                        if (!is_equest2[i])
                        {
                            desc.Add(plus2[i]);
                            if (equest2[i].Length != 0) desc.Add(equest2[i]);
                        }
                    }
                }
                else
                {
                    // Otherwise the receiving owners are listed first, those containing the key
                    // before the rest. The old side goes last, and plus is added even when it is
                    // an empty string.
                    for (int i = 0; i < plus2.Count; i++)
                    {
                        if (is_equest2[i])
                        {
                            desc.Add(plus2[i]);
                            if (equest2[i].Length != 0) desc.Add(equest2[i]);
                        }
                    }
                    for (int i = 0; i < plus2.Count; i++)
                    {
                        if (!is_equest2[i])
                        {
                            desc.Add(plus2[i]);
                            if (equest2[i].Length != 0) desc.Add(equest2[i]);
                        }
                    }
                    desc.Add(plus);
                    if (equest.Length != 0) desc.Add(equest);

                }
                // desc already holds the header line, so in practice this depends on whether the
                // helpers added anything to me.
                if (desc.Count > 0 && me.Count > 0)
                {
                    // A SqlBoolean that is Null behaves as false here. It gives the note that
                    // other persons' data are not published and omits the detail lines.
                    desc.Add("  Údaje dotknutých akcionárov : " + (is_mjt_udj? "" : " .. údaje druhých osôb nie sú zverejnené .."));
                    if (is_mjt_udj) desc.AddRange( Others.A10AddMjt(conn, me, c02.Slz.tm_slz));
                }
            }
            catch (Exception e)
            {
                Trace trace = new Trace("c02_A10Desc", (int)Trace.State.Exception, "exception ..", null, e);
                trace.Log();
                // The error text is appended to whatever lines were built so far. Those partial
                // lines are still stored by PutA10Desc below.
                desc.Add("Pri vytvorení výpisu sa vyskytla chyba : " + e.Message);
            }

            // The procedure's result is whatever PutA10Desc returns for the collected lines.
            return (Others.PutA10Desc(conn, desc));
        }
        [SqlProcedure]
        public static SqlInt32 c02_A05Desc(C02 c02, SqlBoolean is_cp_cis)
        {
            if (!SqlContext.IsAvailable) return (-1);
            SqlConnection conn = new SqlConnection("context connection=true");
            List<string> desc = new List<string>();   
            try
            {
                // In this procedure the deltas are computed inside the try, so failures there are
                // logged and reported as a line.
                CP deltacp_old = c02.GetCPMinus();
                CP deltacp_new = c02.GetCPPlus();
                // Requires the single-owner, non-empty shape that GetCPMinus gives when the old
                // holding is valid. Otherwise one error line is stored and the procedure returns
                // early.
                if (deltacp_old.cpown.Count != 1 || deltacp_old.cpown[0].cprow.Count == 0)
                {
                    desc.Add("Chyba dát služby : CP old owns != 1 or rows == 0");
                    return (Others.PutA10Desc(conn, desc));
                }
                // Only the first receiving owner is checked for rows.
                if (deltacp_new.cpown.Count == 0 || deltacp_new.cpown[0].cprow.Count == 0)
                {
                    desc.Add("Chyba dát služby : CP new owns == 0 or rows == 0");
                    return (Others.PutA10Desc(conn, desc));
                }
                List<Mjt> me = new List<Mjt>();

                foreach (CPOwn own in deltacp_old.cpown)
                {
                    string doplnok = "";
                    // The note mentions BPS when any row has a bpsv partner and PS when the owner
                    // has more than one row. If both apply they are joined with a semicolon, and a
                    // closing bracket is added at the end.
                    if (own.cprow.Where(aaa => aaa.mjt_key_bpsv != null).Count() > 0)
                    {
                        doplnok = " [Poz.: BPS-bezpodielové spoluvlastníctvo manželov";
                    }
                    if (own.cprow.Count() > 1)
                    {
                        if (doplnok.Length == 0) doplnok = " [Poz.: PS-podielové spoluvlastníctvo";
                        else doplnok += "; PS - podielové spoluvlastníctvo";
                    }
                    if (doplnok.Length != 0) doplnok = doplnok + "]";

                    string z = "";
                    foreach (CPRow row in own.cprow)
                    {
                        z += (z.Length == 0) ? "" : ", ";
                        // Each row names the shareholder and, if present, the BPS partner. When
                        // the share is not "1/1", ",spolu" and the PS share are appended.
                        z += "Akcionár (" + Others.A10MjtList(me, deltacp_old.mjt, row.mjt_key).ToString() + ")" + ((row.mjt_key_bpsv == null) ? "" : " a (" + Others.A10MjtList(me, deltacp_old.mjt, row.mjt_key_bpsv).ToString() + ") v BPS" + (( row.pod_zlm ?? "1/1" ) == "1/1" ? "" : " ,spolu"))
                              + ((( row.pod_zlm ?? "1/1" ) == "1/1") ? "" : " s podielom (PS) : " + row.pod_zlm);
                    }
                    // The count comes from the first row. On the old side this is the negative
                    // total set by GetCPMinus, so a transfer of 50 prints as -50.
                    desc.Add("  Prevodca cenných papierov v počte " + own.cprow[0].pocet.ToString() + " CP : " + z + doplnok);
                }

                foreach (CPOwn own in deltacp_new.cpown)
                {
                    string doplnok = "";
                    if (own.cprow.Where(aaa => aaa.mjt_key_bpsv != null).Count() > 0)
                    {
                        doplnok = " [Poz.: BPS-bezpodielové spoluvlastníctvo manželov";
                    }
                    if (own.cprow.Count() > 1)
                    {
                        if (doplnok.Length == 0) doplnok = " [Poz.: PS-podielové spoluvlastníctvo";
                        else doplnok += "; PS - podielové spoluvlastníctvo";
                    }
                    if (doplnok.Length != 0) doplnok = doplnok + "]";

                    string z = "";
                    foreach (CPRow row in own.cprow)
                    {
                        z += (z.Length == 0) ? "" : ", ";
                        z += "Akcionár (" + Others.A10MjtList(me, deltacp_new.mjt, row.mjt_key).ToString() + ")" + ((row.mjt_key_bpsv == null) ? "" : " a (" + Others.A10MjtList(me, deltacp_new.mjt, row.mjt_key_bpsv).ToString() + ") v BPS" + (( row.pod_zlm ?? "1/1" ) == "1/1" ? "" : " ,spolu"))
                             + ((( row.pod_zlm ?? "1/1" ) == "1/1") ? "" : " s podielom (PS) : " + row.pod_zlm);
                    }
                    // On the receiving side the first row's count is printed as stored in Cp,
                    // without a sign prefix.
                    desc.Add("  Nadobúdateľ cenných papierov v počte " + own.cprow[0].pocet.ToString() + " CP : " + z + doplnok);
                }

                // Unlike c02_A05Desc's sibling, this always adds the detail lines whenever me is
                // non-empty, with no flag to hide them.
                if (desc.Count > 0 && me.Count > 0)
                {
                    desc.Add("  Údaje dotknutých akcionárov : ");
                    desc.AddRange( Others.A10AddMjt(conn, me, c02.Slz.tm_slz));
                }
            }
            catch (Exception e)
            {
                Trace trace = new Trace("c02_A05Desc", (int)Trace.State.Exception, "exception ..", null, e);
                trace.Log();
                desc.Add("Pri vytvorení výpisu sa vyskytla chyba : " + e.Message);
            }

            // Lines from a successful run and lines from a caught failure are both stored through
            // the same call.
            return (Others.PutA10Desc(conn, desc));
        }
    }
}
