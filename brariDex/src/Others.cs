/*
 * Reads data from SQL Server tables such as cp, cp_cis, emt, ems and mjt over the in-process
 * context connection, builds CP, CPOwn, CPCis, Emt, Ems and Mjt objects from it, and writes report
 * text lines. mgr_FillB33CPForDel fills one CP with loaded rows and produces a second CP whose
 * counts are zeroed. It uses the private ToX readers, GetEmt and GetMjt to map named columns to
 * nullable fields. Some entry points read a temp table (#mgr_cp_cis, #IUMSetMjkKey or a named one)
 * that the calling session must create first. The A10 helpers look up codebook descriptions
 * through GetCisValue, and PutA10Desc stores the resulting lines in #A10_desc. Most failures are
 * logged through Trace and returned as ci codes or CPOwn.Null.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Data.SqlTypes;
using Microsoft.SqlServer.Server;
using System.Runtime.Serialization.Formatters.Binary;
using System.Linq;
using System.Collections.Generic;
using System.Security;
using System.Security.Cryptography;

namespace brariDex
{
    /// <summary>
    /// Only static members follow, so no state is kept between calls: each call works only from its
    /// arguments and the connection it queries.
    /// </summary>
    [Serializable()]
    public class Others
    {
        /// <summary>
        /// Returns null for DBNull and otherwise unboxes the column value directly, so the stored
        /// type must be exactly Int64 (bigint); a boxed int would throw InvalidCastException
        /// instead of widening.
        /// </summary>
        static private long? ToLong(DataRow dr, string nm)
        {
            if (!dr.IsNull(nm)) return (long?)dr[nm];
            else return null;
        }
        /// <summary>
        /// Same DBNull-to-null rule as ToLong; the column must hold a boxed decimal, since unboxing
        /// does no numeric conversion.
        /// </summary>
        static private decimal? ToDecimal(DataRow dr, string nm)
        {
            if (!dr.IsNull(nm)) return (decimal?)dr[nm];
            else return null;
        }
        /// <summary>
        /// Same rule as ToLong; the column must hold a boxed Int32, so a bigint or smallint column
        /// here throws InvalidCastException.
        /// </summary>
        static private int? ToInt(DataRow dr, string nm)
        {
            if (!dr.IsNull(nm)) return (int?)dr[nm];
            else return null;
        }
        /// <summary>
        /// Same rule as ToLong; the column must be smallint (Int16), since an int column cannot be
        /// unboxed to short?.
        /// </summary>
        static private short? ToShort(DataRow dr, string nm)
        {
            if (!dr.IsNull(nm)) return (short?)dr[nm];
            else return null;
        }
        /// <summary>
        /// Overloads the inherited ToString; calls with a row and a column name resolve here. A
        /// non-string column value throws InvalidCastException.
        /// </summary>
        static private string ToString(DataRow dr, string nm)
        {
            if (!dr.IsNull(nm)) return (string)dr[nm];
            else return null;
        }
        /// <summary>
        /// Same rule as ToLong; the column must hold a boxed DateTime.
        /// </summary>
        static private DateTime? ToDateTime(DataRow dr, string nm)
        {
            if (!dr.IsNull(nm)) return (DateTime?)dr[nm];
            else return null;
        }
        /// <summary>
        /// Builds one Emt for emt_key from the joined result, or returns null when cp.emt already
        /// has that key, so callers add each emt at most once. The first row with the key supplies
        /// the emt fields. Every row with that key and a non-null ems_key then adds one Ems, and
        /// ems_keys already attached are skipped. First throws InvalidOperationException if no row
        /// carries the key, so callers pass only keys taken from dt.
        /// </summary>
        static private Emt GetEmt(CP cp, DataTable dt, long emt_key)
        {

            // This duplicate check is what lets mgr_FillB33CPForDel call this method repeatedly on
            // a CP passed in as cp_add without adding the same emt twice.
            if ((from aaa in cp.emt where aaa.emt_key == emt_key select aaa).Count() > 0) return null;

            Emt emt = new Emt(false);
            // In the emt/ems join built by mgr_FillB33CPForDel, the e.* columns repeat on every
            // row of one emt_key, so the first row is enough for the emt fields.
            DataRow dr = (from aaa in dt.Rows.Cast<DataRow>() where ToLong(aaa, "emt_key") == emt_key select aaa).First<DataRow>();
            emt.emt_key = ToLong(dr, "emt_key");
            emt.id = ToString(dr, "id");
            emt.name = ToString(dr, "name");
            emt.sasub = ToShort(dr, "sasub");
            emt.tpreos = ToShort(dr, "tpreos");
            emt.kost = ToShort(dr, "kost");
            emt.adr_kost = ToShort(dr, "adr_kost");
            emt.adr_ul = ToString(dr, "adr_ul");
            emt.adr_ms = ToString(dr, "adr_ms");
            emt.adr_psc = ToString(dr, "adr_psc");
            emt.id_dic = ToString(dr, "id_dic");
            emt.id_dph = ToString(dr, "id_dph");
            emt.zak_ima = ToDecimal(dr, "zak_ima");
            emt.zak_ima_mena = ToString(dr, "zak_ima_mena");
            emt.tm_ins = ToDateTime(dr, "tm_ins");
            emt.tm_upd = ToDateTime(dr, "tm_upd");
            emt.tm_del = ToDateTime(dr, "tm_del");
            emt.notice = ToString(dr, "notice");
            // These columns are read only when present, so the same mapper accepts result sets
            // without them. Fields for absent columns keep whatever the Emt(false) constructor
            // left.
            if (dt.Columns.Contains("slz_key")) emt.slz_key = ToLong(dr, "slz_key");
            if (dt.Columns.Contains("emt_chng_key")) emt.emt_chng_key = ToLong(dr, "emt_chng_key");
            if (dt.Columns.Contains("internal_note_emt")) emt.internal_note = ToString(dr, "internal_note_emt");
            // Ems children are built only when the table carries ems columns; otherwise the Emt is
            // returned with just its own fields.
            if (dt.Columns.Contains("ems_key"))
            {
                // The nested query only filters: it keeps rows of this emt_key whose ems_key is
                // not null, so a row without an ems produces no Ems entry.
                foreach (DataRow dre in ((from aaa in
                                              from bbb in dt.Rows.Cast<DataRow>()
                                              where ToLong(bbb, "emt_key") == emt_key && ToLong(bbb, "ems_key") != null
                                              select bbb
                                          select aaa)))
                {
                    Ems ems = new Ems(false);
                    ems.ems_key = ToLong(dre, "ems_key");
                    // One Ems per distinct ems_key. A later row with an ems_key already added is
                    // ignored, and the freshly created object is discarded.
                    if ((from aaa in emt.ems where aaa.ems_key == ems.ems_key select aaa).Count() == 0)
                    {
                        ems.emt_key = ToLong(dre, "emt_key");
                        ems.isin = ToString(dre, "isin");
                        // The _e suffixes read the ems copies of columns that emt also has (sasub,
                        // tm_ins, tm_upd, tm_del, notice). The join query aliases them so that e.*
                        // does not clash with them.
                        ems.sasub = ToShort(dre, "sasub_e");
                        ems.drcp = ToShort(dre, "drcp");
                        ems.prvems = ToShort(dre, "prvems");
                        ems.typregcp = ToShort(dre, "typregcp");
                        ems.pocet = ToLong(dre, "pocet");
                        ems.mnhd = ToDecimal(dre, "mnhd");
                        ems.mnhd_mena = ToString(dre, "mnhd_mena");
                        ems.hcp_lot = ToInt(dre, "hcp_lot");
                        ems.skratka = ToString(dre, "skratka");
                        ems.tm_vydems = ToDateTime(dre, "tm_vydems");
                        ems.tm_ins = ToDateTime(dre, "tm_ins_e");
                        ems.tm_upd = ToDateTime(dre, "tm_upd_e");
                        ems.tm_del = ToDateTime(dre, "tm_del_e");
                        ems.eu_mnhd = ToDecimal(dre, "eu_mnhd");
                        ems.eu_sk_typ = ToShort(dre, "eu_sk_typ");
                        ems.eu_r25 = ToDateTime(dre, "eu_r25");
                        ems.eu_obchreg = ToDateTime(dre, "eu_obchreg");
                        ems.notice = ToString(dre, "notice_e");
                        if (dt.Columns.Contains("slz_key_e")) ems.slz_key = ToLong(dre, "slz_key_e");
                        if (dt.Columns.Contains("ems_chng_key")) ems.ems_chng_key = ToLong(dre, "ems_chng_key");
                        if (dt.Columns.Contains("internal_note_ems")) ems.internal_note = ToString(dre, "internal_note_ems");

                        emt.ems.Add(ems);
                    }
                }
            }
            return emt;
        }
        /// <summary>
        /// Maps every row of dt to a Mjt, skipping keys already in cp.mjt. Returns null for a null
        /// table and an empty array for a table without rows. The filter checks only cp.mjt, which
        /// is not updated inside the loop, so two rows with one key in dt would both be returned.
        /// </summary>
        static private Mjt[] GetMjt(CP cp, DataTable dt)
        {
            if (dt == null) return null;
            List<Mjt> mjts = new List<Mjt>();
            foreach (DataRow dr in dt.Rows)
            {
                Mjt mjt = new Mjt(false);
                mjt.mjt_key = ToLong(dr, "mjt_key");
                // The key is read first so the duplicate test can run before the remaining columns
                // are mapped.
                if ((from aaa in cp.mjt where aaa.mjt_key == mjt.mjt_key select aaa).Count() == 0)
                {
                    mjt.emt_key = ToLong(dr, "emt_key");
                    mjt.id = ToString(dr, "id");
                    mjt.name =ToString(dr, "name");
                    mjt.fname = ToString(dr, "fname");
                    mjt.btitle = ToString(dr, "btitle");
                    mjt.etitle = ToString(dr, "etitle");
                    mjt.sasub = ToShort(dr, "sasub");
                    mjt.tpreos = ToShort(dr,"tpreos");
                    mjt.kost = ToShort(dr, "kost");
                    mjt.adr_kost = ToShort(dr, "adr_kost");
                    mjt.adr_ul = ToString(dr, "adr_ul");
                    mjt.adr_ms = ToString(dr, "adr_ms");
                    mjt.adr_psc = ToString(dr, "adr_psc");
                    mjt.tm_ins = ToDateTime(dr, "tm_ins");
                    mjt.tm_upd = ToDateTime(dr, "tm_upd");
                    mjt.tm_del = ToDateTime(dr, "tm_del");
                    mjt.notice = ToString(dr, "notice");
                    // Optional columns, read only when the result set includes them, as in GetEmt.
                    if (dt.Columns.Contains("slz_key")) mjt.slz_key = ToLong(dr, "slz_key");
                    if (dt.Columns.Contains("mjt_chng_key")) mjt.mjt_chng_key = ToLong(dr, "mjt_chng_key");
                    mjts.Add(mjt);
                }
            }
            return mjts.ToArray();
        }
        /// <summary>
        /// Loads the cp rows of one ems_key for the holder pair (mjt_key, mjt_key_bpsv), matched in
        /// either order, into cp_old, together with the owners' cis numbers, the emt/ems data and
        /// the mjt records. It then sets cp to cp_old.Duplicate() and zeroes every row's pocet and
        /// clears every cis list. Returns -1 outside a SQL CLR context, ci.err_success when done,
        /// and ci.err_exception after logging any failure.
        /// </summary>
        [Microsoft.SqlServer.Server.SqlProcedure]
        public static SqlInt32 mgr_FillB33CPForDel(SqlInt64 ems_key, SqlInt64 mjt_key, SqlInt64 mjt_key_bpsv, Boolean only_normal
            , Boolean full_cp, out CP cp_old, out CP cp, CP cp_add)
        {

            // When cp_add is not null, cp_old is that same object, so the caller's CP is extended
            // in place. Both out parameters are assigned before the early return because C#
            // requires out values on every exit path.
            cp_old = (cp_add.is_null) ? new CP(false) : cp_add;
            cp = new CP();

            if (!SqlContext.IsAvailable)
            {
                return -1;
            }

            SqlConnection con = new SqlConnection("context connection=true");
            SqlDataAdapter da = new SqlDataAdapter();
            DataSet ds = new DataSet();
            SqlCommand cmd = new SqlCommand();

            // Select-into with 1=0 copies cp's column layout into an empty #cp and appends two
            // null columns, cp_key_chng and tm_upd. The inserts below and the mapping code
            // therefore see those extra columns.
            string sql = "select *, cast(null as bigint) as cp_key_chng " +
                                 ", cast(null as datetime) as tm_upd into #cp from cp where 1=0;";
            // With only_normal, only rows whose pod_zlm is null, '1/1' or '1' are taken; isnull
            // makes a null pod_zlm count as '1/1'.
            if (only_normal)
            {
                // The two OR branches match the holder pair in either column order, and a null
                // bpsv is compared as 0. Example: mjt_key 5 and bpsv null select rows with
                // (mjt_key 5, bpsv null or 0) and rows with (mjt_key 0, bpsv 5). mjt_key.Value is
                // read outside the try block, so a null mjt_key raises SqlNullValueException to
                // the caller.
                sql += "insert into #cp select c.*,null,null from cp c where isnull(c.pod_zlm,'1/1') in ('1/1','1') and c.ems_key = " + ems_key.ToString() + " and \r\n" +
                            "\t\t\t\t\t\t\t( (c.mjt_key = " + mjt_key.Value.ToString() + " and isnull(c.mjt_key_bpsv,0) = " + ((mjt_key_bpsv.IsNull) ? "0" : mjt_key_bpsv.Value.ToString()) + ") or\r\n" +
                            "\t\t\t\t\t\t\t  (c.mjt_key = " + ((mjt_key_bpsv.IsNull) ? "0" : mjt_key_bpsv.Value.ToString()) + " and isnull(c.mjt_key_bpsv,0) = " + mjt_key.Value.ToString() + ") );";
            }
            else
            {
                sql += "insert into #cp select c.*,null,null from cp c where c.ems_key = " + ems_key.ToString() + " and \r\n" +
                            "\t\t\t\t\t\t\t( (c.mjt_key = " + mjt_key.Value.ToString() + " and isnull(c.mjt_key_bpsv,0) = " + ((mjt_key_bpsv.IsNull) ? "0" : mjt_key_bpsv.Value.ToString()) + ") or\r\n" +
                            "\t\t\t\t\t\t\t  (c.mjt_key = " + ((mjt_key_bpsv.IsNull) ? "0" : mjt_key_bpsv.Value.ToString()) + " and isnull(c.mjt_key_bpsv,0) = " + mjt_key.Value.ToString() + ") );";
            }
            // With full_cp, every other cp row of the same own_key values is added, so each owner
            // found above is loaded with all of its rows and not only those of this holder pair.
            if (full_cp)
            {
                sql += "\r\ninsert into #cp select c.*, null as cp_key_chng ,null as tm_upd from cp c where c.own_key in (select distinct own_key from #cp) and not exists (select 1 from #cp ct where ct.cp_key = c.cp_key);";
            }
            // The batch returns four result sets in a fixed order: Tables[0] is #cp, Tables[1] is
            // cp_cis for those owners, Tables[2] is the emt/ems join for ems_key, and Tables[3] is
            // mjt for every mjt_key and non-null mjt_key_bpsv in #cp. The code below indexes the
            // tables by this order.
            sql += "\r\nselect* from #cp;\r\n" +
                      "select * from cp_cis cc where cc.own_key in  (select distinct c.own_key from #cp c);\r\n" +
                      "select " +
                                "\ts.ems_key\t,s.isin\t\t\t\t\t, s.sasub\tas sasub_e\t, s.drcp\t\t\t\t,s.prvems\t,s.typregcp\t\t,s.pocet\t,s.mnhd\t\t\t,s.hcp_lot\t,s.mnhd_mena ,s.skratka ,\r\n" +
                                "\t\ts.tm_vydems ,s.tm_ins  as tm_ins_e\t, s.tm_upd  as tm_upd_e ,s.tm_del  as tm_del_e\t,s.eu_mnhd\t,s.eu_sk_typ\t,s.eu_r25\t,s.eu_obchreg\t,s.notice  as notice_e,\r\n" +
                                "\t\te.*\r\n" +
                                    "\tfrom emt e inner join ems s on e.emt_key = s.emt_key\r\n"+
                                    "\t\t\twhere s.ems_key = " + ems_key.ToString() + ";\r\n" +
                        "select * from mjt m where m.mjt_key in (select distinct c.mjt_key from #cp c union select cc.mjt_key_bpsv from #cp cc where cc.mjt_key_bpsv is not null);\r\n";


            try
            {

                cmd.CommandType = CommandType.Text;
                cmd.Connection = con;
                cmd.CommandText = sql;

                da.SelectCommand = cmd;
                // Fill opens the closed context connection, runs the whole batch and closes it
                // again. Creating #cp and reading from it happen in the same batch.
                da.Fill(ds);

                // Builds one CPOwn for each distinct own_key. Lifted equality treats null == null
                // as true, so rows with a null own_key are grouped into one owner as well.
                foreach (long? own_key in (from aaa in ds.Tables[0].Rows.Cast<DataRow>() select ToLong(aaa, "own_key")).Distinct())
                {
                    CPOwn own = new CPOwn(false);
                    foreach (DataRow dr in (from aaa in ds.Tables[0].Rows.Cast<DataRow>() where ToLong(aaa, "own_key") == own_key select aaa))
                    {
                        CPRow cpr = new CPRow(false);
                        cpr.cp_key = ToLong(dr, "cp_key");
                        cpr.ems_key = ToLong(dr, "ems_key");
                        cpr.mjt_key = ToLong(dr, "mjt_key");
                        cpr.mjt_key_bpsv = ToLong(dr, "mjt_key_bpsv");
                        cpr.own_key = own_key;
                        cpr.pocet = ToLong(dr, "pocet");
                        cpr.pod_zlm = ToString(dr, "pod_zlm");
                        cpr.tm_ins = ToDateTime(dr, "tm_ins");
                        // #cp always has these two columns from the select-into; the Contains
                        // checks keep the mapping usable for tables without them.
                        if (dr.Table.Columns.Contains("tm_upd")) cpr.tm_upd = ToDateTime(dr, "tm_upd");
                        if (dr.Table.Columns.Contains("cp_key_chng")) cpr.cp_chng_key = ToLong(dr, "cp_key_chng");
                        own.cprow.Add(cpr);
                    }
                    // The cis numbers of the owner come from the cp_cis result matched on the same
                    // own_key.
                    foreach (DataRow dr in (from aaa in ds.Tables[1].Rows.Cast<DataRow>() where ToLong(aaa, "own_key") == own_key select aaa))
                    {
                        CPCis cpc = new CPCis(false);
                        cpc.cis = ToString(dr, "cis");
                        cpc.hcp_pocet = ToInt(dr, "hcp_pocet");
                        own.cis.Add(cpc);
                    }
                    cp_old.cpown.Add(own);
                }


                // Distinct non-null emt_keys; the cast to long is safe because nulls are filtered
                // first. GetEmt returns null for keys cp_old already holds, for example from an
                // earlier call on the same cp_add.
                foreach (long emt_key in (from aaa in ds.Tables[2].Rows.Cast<DataRow>() select ToLong(aaa, "emt_key"))
                        .Distinct().Where(bbb => bbb != null).ToArray())
                {
                    Emt emt = GetEmt(cp_old, ds.Tables[2], emt_key);
                    if (emt != null)
                    {
                        cp_old.emt.Add(emt);
                    }
                }
                // Adds only mjt records whose keys are not yet in cp_old.mjt.
                cp_old.mjt.AddRange((from aaa in GetMjt(cp_old, ds.Tables[3]) select aaa));


                // cp receives the Duplicate of cp_old, and the zeroing and clearing below are
                // applied to that duplicate.
                cp = (CP)cp_old.Duplicate();
                foreach (CPOwn own in cp.cpown)
                {
                    foreach (CPRow cpr in own.cprow) cpr.pocet = 0;
                    own.cis.Clear();
                }

                return ci.err_success;
            }
            catch (System.Exception ex)
            {
                // The exception is logged and reported only as an error code. cp_old may already
                // hold part of the loaded data at this point.
                Trace trace = new Trace("mgr_FillB33CPForDel", (int)Trace.State.Exception, "exception fill CP..", null, ex);
                trace.Log();
                return ci.err_exception;
            }
            finally
            {
                ds.Dispose();
                da.Dispose();
                cmd.Dispose();
            }
        }
        /// <summary>
        /// Same as mgr_fFillCPCISn with the temp table #mgr_cp_cis, which the calling session must
        /// create and fill before the call.
        /// </summary>
        [SqlFunction(DataAccess = DataAccessKind.Read)]
        public static CPOwn mgr_fFillCPCIS(CPOwn own)
        {
            return mgr_fFillCPCISn(own, "#mgr_cp_cis");
        }
        /// <summary>
        /// Reads every row of the named table and appends one CPCis per row to own.cis, then
        /// returns the same own. Existing entries are kept, and nothing removes duplicates. Returns
        /// CPOwn.Null outside a SQL CLR context or after a logged failure.
        /// </summary>
        [SqlFunction(DataAccess = DataAccessKind.Read)]
        public static CPOwn mgr_fFillCPCISn(CPOwn own,string tmp_name)
        {

            if (!SqlContext.IsAvailable)
            {
 		return CPOwn.Null;
            }


            SqlConnection con = new SqlConnection("context connection=true");
            SqlDataAdapter da = new SqlDataAdapter();
            DataTable dt = new DataTable();
            SqlCommand cmd = new SqlCommand();

            // The name is bracket-quoted part by part, so "#t" becomes "[#t]" and "dbo.t" becomes
            // "[dbo].[t]".
            string sql = "select * from " + QuoteObjectName(tmp_name);

            try
            {

                cmd.CommandType = CommandType.Text;
                cmd.Connection = con;
                cmd.CommandText = sql;

                da.SelectCommand = cmd;
                da.Fill(dt);

                // Both columns are required: IndexOf returns -1 for a missing column, IsNull(-1)
                // then throws, and the catch returns CPOwn.Null. hcp_pocet must be int and cis a
                // character column for the casts.
                int i_cis = dt.Columns.IndexOf("cis");
                int i_pocet = dt.Columns.IndexOf("hcp_pocet");
                foreach (DataRow dr in dt.Rows)
                {
                    CPCis cpc = new CPCis(false);
                    cpc.cis = (dr.IsNull(i_cis)) ? (string) null : (string) dr[i_cis];
                    cpc.hcp_pocet = (dr.IsNull(i_pocet)) ? (int?)null : (int?)dr[i_pocet];
                    own.cis.Add(cpc);
                }
                return own;

            }
            catch (System.Exception ex)
            {
                Trace trace = new Trace("mgr_fFillCPCIS", (int)Trace.State.Exception, "exception fill Own..", null, ex);
                trace.Log();
                return CPOwn.Null;
            }
            finally
            {
                dt.Dispose();
                da.Dispose();
                cmd.Dispose();
            }
        }
        /// <summary>
        /// Splits on every dot and wraps each non-empty part in brackets, doubling any ']'.
        /// Example: "dbo.a]b" becomes "[dbo].[a]]b]", and "db..t" becomes "[db]..[t]" because the
        /// empty middle part is left as is. The input must be unquoted: "[a.b]" splits inside the
        /// brackets into "[[a]" and "[b]]]". A null name is returned as null.
        /// </summary>
        static private string QuoteObjectName(string name)
        {
            if (name == null) return name;
            string[] parts = name.Split('.');
            for (int i = 0; i < parts.Length; i++)
            {
                if (parts[i].Length > 0) parts[i] = "[" + parts[i].Replace("]", "]]") + "]";
            }
            return string.Join(".", parts);
        }
        /// <summary>
        /// When own_f has more than one row, rebuilds own_t.cprow in own_f's order. Each own_f row
        /// takes the first own_t row with the same holder pair, in either order, and the same
        /// pod_zlm. Returns 3 if any own_f row has no match, leaving own_t.cprow unchanged. After
        /// that, only when typreg is ci.typregcp_cislo or null, the owner's cis rows are appended
        /// from cp_cis_chng (is_arch) or cp_cis.
        /// </summary>
        [SqlProcedure]
        public static SqlInt32 pReorganizeOwn(bool is_arch, short? typreg, CPOwn own_f, ref CPOwn own_t)
        {
            if ((from aaa in own_f.cprow select aaa).Count() > 1)
            {
                List<CPRow> rows = new List<CPRow>();
                bool found = false;
                foreach (CPRow f_row in from aaa in own_f.cprow select aaa)
                {
                    found = false;
                    foreach (CPRow t_row in own_t.cprow)
                    {
                        // A null bpsv counts as 0. Example: f (7, null) matches t (7, null), t (7,
                        // 0) or the swapped t (0, 7). One own_t row may be chosen for more than
                        // one own_f row.
                        if ((f_row.mjt_key == t_row.mjt_key && (f_row.mjt_key_bpsv ?? 0) == (t_row.mjt_key_bpsv ?? 0)) ||
                            (f_row.mjt_key == (t_row.mjt_key_bpsv ?? 0) && (f_row.mjt_key_bpsv ?? 0) == t_row.mjt_key))
                        {
                            // A null pod_zlm on either side is compared as "1/1", the same default
                            // the SQL filters use.
                            if((f_row.pod_zlm ?? "1/1") == (t_row.pod_zlm ?? "1/1")){
                                rows.Add(t_row);
                                found = true;
                                break;
                            }
                        }
                    }
                    // Returning before the assignment at the end of this block keeps own_t.cprow
                    // unchanged on a mismatch.
                    if (!found) return 3;
                }
                own_t.cprow = rows;
            }



            // A typreg other than ci.typregcp_cislo ends with success without loading cis numbers;
            // a null typreg is treated as ci.typregcp_cislo.
            if ((typreg ?? ci.typregcp_cislo) != ci.typregcp_cislo) return ci.err_success;

            if (!SqlContext.IsAvailable)
            {
                return -1;
            }

            SqlConnection con = new SqlConnection("context connection=true");
            SqlDataAdapter da = new SqlDataAdapter();
            DataTable dt = new DataTable();
            SqlCommand cmd = new SqlCommand();

            string sql;

            if (is_arch)
            {
                // The owner key is written into the SQL text. A null key from GetOwnKey turns into
                // empty text, the batch then fails to parse, and the catch returns
                // ci.err_exception.
                sql = "select * from cp_cis_chng where own_key = " + own_t.GetOwnKey().ToString();
            }
            else
            {
                sql = "select * from cp_cis where own_key = " + own_t.GetOwnKey().ToString();
            }

            try
            {

                cmd.CommandType = CommandType.Text;
                cmd.Connection = con;
                cmd.CommandText = sql;

                da.SelectCommand = cmd;
                da.Fill(dt);

                int i_cis = dt.Columns.IndexOf("cis");
                int i_pocet = dt.Columns.IndexOf("hcp_pocet");
                // cp_cis_chng_key is optional: when the table lacks it, IndexOf gives -1 and the
                // field is not set.
                int i_cp_cis_chng_key = dt.Columns.IndexOf("cp_cis_chng_key");
                foreach (DataRow dr in dt.Rows)
                {
                    CPCis cpc = new CPCis(false);
                    cpc.cis = (dr.IsNull(i_cis)) ? (string)null : (string)dr[i_cis];
                    cpc.hcp_pocet = (dr.IsNull(i_pocet)) ? (int?)null : (int?)dr[i_pocet];
                    if (i_cp_cis_chng_key != -1)
                    {
                        cpc.cp_cis_chng_key = (dr.IsNull(i_cp_cis_chng_key)) ? (long?)null : (long?)dr[i_cp_cis_chng_key];
                    }

                    // Rows are appended to whatever own_t.cis already holds.
                    own_t.cis.Add(cpc);
                }
                return ci.err_success;

            }
            catch (System.Exception ex)
            {
                Trace trace = new Trace("pReorganizeOwn", (int)Trace.State.Exception, "exception fill Own..", null, ex);
                trace.Log();
                return ci.err_exception;
            }
            finally
            {
                dt.Dispose();
                da.Dispose();
                cmd.Dispose();
            }


        }
        /// <summary>
        /// Appends the owner's cis rows from cp_cis_chng (is_arch) or cp_cis to own.cis and returns
        /// own, mapping columns the same way as pReorganizeOwn. An owner without rows is logged and
        /// returned unchanged. CPOwn.Null is returned outside a SQL CLR context or after a logged
        /// exception.
        /// </summary>
        [SqlFunction(DataAccess = DataAccessKind.Read)]
        public static CPOwn fFillCPCIS(bool is_arch,CPOwn own)
        {
            // The check needs at least one row, which suggests the owner key is taken from the
            // rows, although GetOwnKey itself is not shown here.
            if ((from aaa in own.cprow select aaa).Count() == 0)
            {
                Trace trace = new Trace("fFillCPCIS", (int)Trace.State.Error, "CPOwn nemá žiadny CPRow ");
                trace.Log();
                return own;
            }


            if (!SqlContext.IsAvailable)
            {
                return CPOwn.Null;
            }


            SqlConnection con = new SqlConnection("context connection=true");
            SqlDataAdapter da = new SqlDataAdapter();
            DataTable dt = new DataTable();
            SqlCommand cmd = new SqlCommand();

            string sql;

            if (is_arch)
            {
                // Same SQL text as in pReorganizeOwn, with the same effect of a null owner key.
                sql = "select * from cp_cis_chng where own_key = " + own.GetOwnKey().ToString();
            }
            else
            {
                sql = "select * from cp_cis where own_key = " + own.GetOwnKey().ToString();
            }

            try
            {

                cmd.CommandType = CommandType.Text;
                cmd.Connection = con;
                cmd.CommandText = sql;

                da.SelectCommand = cmd;
                da.Fill(dt);

                int i_cis = dt.Columns.IndexOf("cis");
                int i_pocet = dt.Columns.IndexOf("hcp_pocet");
                int i_cp_cis_chng_key = dt.Columns.IndexOf("cp_cis_chng_key");
                foreach (DataRow dr in dt.Rows)
                {
                    CPCis cpc = new CPCis(false);
                    cpc.cis = (dr.IsNull(i_cis)) ? (string)null : (string)dr[i_cis];
                    cpc.hcp_pocet = (dr.IsNull(i_pocet)) ? (int?)null : (int?)dr[i_pocet];
                    if (i_cp_cis_chng_key != -1)
                    {
                        cpc.cp_cis_chng_key = (dr.IsNull(i_cp_cis_chng_key)) ? (long?)null : (long?)dr[i_cp_cis_chng_key];
                    }

                    own.cis.Add(cpc);
                }
                return own;

            }
            catch (System.Exception ex)
            {
                Trace trace = new Trace("fFillCPCIS", (int)Trace.State.Exception, "exception fill Own..", null, ex);
                trace.Log();
                return CPOwn.Null;
            }
            finally
            {
                dt.Dispose();
                da.Dispose();
                cmd.Dispose();
            }
        }
        /// <summary>
        /// Streams own.cis to the client as one result set through SqlContext.Pipe, one row per
        /// CPCis. ems_key and own_key come from the owner, and the last four columns are sent as
        /// null. Returns ci.err_error, after logging, when the owner has no rows or no SQL CLR
        /// context exists.
        /// </summary>
        [SqlProcedure]
        public static SqlInt32 pSelectCPCis(CPOwn own)
        {
            if ((from aaa in own.cprow select aaa).Count() == 0)
            {
                Trace trace = new Trace("pSelectCPCis", (int)Trace.State.Error, "CPOwn nemá žiadny CPRow ");
                trace.Log();
                return ci.err_error;
            }

            if (!SqlContext.IsAvailable)
            {
                Trace trace = new Trace("pSelectCPCis", (int)Trace.State.Error, "No connection ");
                trace.Log();
                return ci.err_error;
            }


            SqlConnection con = new SqlConnection("context connection=true");
            SqlDataAdapter da = new SqlDataAdapter();
            DataTable dt = new DataTable();
            SqlCommand cmd = new SqlCommand();


            long? own_key = own.GetOwnKey();
            long? ems_key = own.GetEmsKey();

            try
            {
                // The connection is opened here, and the finally block disposes it.
                if (con.State == ConnectionState.Closed) { con.Open(); }

                // Declares a variable of table type cp_cist and selects from it, which yields the
                // type's columns and no rows. dt is used below only for the list's starting
                // capacity; the columns sent come from the eight hard-coded SqlMetaData entries.
                string sql = "declare @cpt cp_cist ; select * from @cpt ;";

                cmd.CommandType = CommandType.Text;
                cmd.Connection = con;
                cmd.CommandText = sql;

                da.SelectCommand = cmd;
                da.Fill(dt);

                List<SqlMetaData> lsqlmetadata = new List<SqlMetaData>(dt.Columns.Count);

                lsqlmetadata.Add(new SqlMetaData("ems_key", SqlDbType.BigInt));
                lsqlmetadata.Add(new SqlMetaData("cis", SqlDbType.VarChar, 64));
                lsqlmetadata.Add(new SqlMetaData("hcp_pocet", SqlDbType.Int));
                lsqlmetadata.Add(new SqlMetaData("own_key", SqlDbType.BigInt));
                lsqlmetadata.Add(new SqlMetaData("tm_ins", SqlDbType.DateTime));
                lsqlmetadata.Add(new SqlMetaData("slz_key", SqlDbType.BigInt));
                lsqlmetadata.Add(new SqlMetaData("cp_cis_chng_key", SqlDbType.BigInt));
                lsqlmetadata.Add(new SqlMetaData("tm_upd", SqlDbType.DateTime));

                // One record object is reused for all rows; SetValues replaces all eight values
                // each time, in the metadata order.
                SqlDataRecord record = new SqlDataRecord(lsqlmetadata.ToArray());
                // SendResultsStart sends the column layout. Each SendResultsRow then adds a row,
                // and SendResultsEnd closes the result set. An owner with an empty cis list
                // produces a result set with columns but no rows.
                SqlContext.Pipe.SendResultsStart(record);

                foreach (CPCis cpis in own.cis)
                {
                    record.SetValues(new Object[] { ems_key, cpis.cis, cpis.hcp_pocet, own_key, null, null, null, null });
                    SqlContext.Pipe.SendResultsRow(record);
                }


                SqlContext.Pipe.SendResultsEnd();

                return ci.err_success;

            }
            catch (System.Exception ex)
            {
                Trace trace = new Trace("pSelectCPCis", (int)Trace.State.Exception, "exception fill Own..", null, ex);
                trace.Log();
                return ci.err_exception;
            }
            finally
            {
                dt.Dispose();
                da.Dispose();
                cmd.Dispose();
                con.Dispose();
            }
        }

        /// <summary>
        /// Reads #IUMSetMjkKey, which the calling session must create, and passes every row's (old,
        /// new) key pair to b56.SetMjtKey. Columns are read by position, so the first column is the
        /// old key and the second the new key, and both must be bigint. Rows with a null on either
        /// side are skipped. Returns -1 outside a SQL CLR context and ci.err_exception after a
        /// logged failure.
        /// </summary>
        [SqlProcedure]
        public static SqlInt32 IUMSetMjkKey_b56(ref B56 b56)
        {
            if (!SqlContext.IsAvailable)
            {
                return -1;
            }

            SqlConnection con = new SqlConnection("context connection=true");
            SqlDataAdapter da = new SqlDataAdapter();
            DataTable dt = new DataTable();
            SqlCommand cmd = new SqlCommand();

            string sql = "select * from #IUMSetMjkKey";


            try
            {

                cmd.CommandType = CommandType.Text;
                cmd.Connection = con;
                cmd.CommandText = sql;

                da.SelectCommand = cmd;
                da.Fill(dt);

                foreach (DataRow dr in dt.Rows)
                {
                    // The (long?) cast unboxes directly, so an int column here throws and is
                    // handled by the catch.
                    long? old_key = (!dr.IsNull(0)) ? (long?)dr[0] : (long?)null;
                    long? new_key = (!dr.IsNull(1)) ? (long?)dr[1] : (long?)null;
                    if (old_key != null && new_key != null)
                    {
                            b56.SetMjtKey(old_key, new_key);
                    }
                }
                return ci.err_success;

            }
            catch (System.Exception ex)
            {
                Trace trace = new Trace("IUMSetMjkKey_b56", (int)Trace.State.Exception, "exception ..", null, ex);
                trace.Log();
                return ci.err_exception;
            }
            finally
            {
                dt.Dispose();
                da.Dispose();
                cmd.Dispose();
            }
        }
        /// <summary>
        /// Same reading of #IUMSetMjkKey as IUMSetMjkKey_b56, applied to b34.SetMjtKey.
        /// </summary>
        [SqlProcedure]
        public static SqlInt32 IUMSetMjkKey_b34(ref B34 b34)
        {
            if (!SqlContext.IsAvailable)
            {
                return -1;
            }

            SqlConnection con = new SqlConnection("context connection=true");
            SqlDataAdapter da = new SqlDataAdapter();
            DataTable dt = new DataTable();
            SqlCommand cmd = new SqlCommand();

            string sql = "select * from #IUMSetMjkKey";


            try
            {

                cmd.CommandType = CommandType.Text;
                cmd.Connection = con;
                cmd.CommandText = sql;

                da.SelectCommand = cmd;
                da.Fill(dt);

                foreach (DataRow dr in dt.Rows)
                {
                    long? old_key = (!dr.IsNull(0)) ? (long?)dr[0] : (long?)null;
                    long? new_key = (!dr.IsNull(1)) ? (long?)dr[1] : (long?)null;
                    if (old_key != null && new_key != null)
                    {
                        b34.SetMjtKey(old_key, new_key);
                    }
                }
                return ci.err_success;

            }
            catch (System.Exception ex)
            {
                Trace trace = new Trace("IUMSetMjkKey_b34", (int)Trace.State.Exception, "exception ..", null, ex);
                trace.Log();
                return ci.err_exception;
            }
            finally
            {
                dt.Dispose();
                da.Dispose();
                cmd.Dispose();
            }
        }
        /// <summary>
        /// Same reading of #IUMSetMjkKey as IUMSetMjkKey_b56, applied to b03.SetMjtKey.
        /// </summary>
        [SqlProcedure]
        public static SqlInt32 IUMSetMjkKey_b03(ref B03 b03)
        {
            if (!SqlContext.IsAvailable)
            {
                return -1;
            }

            SqlConnection con = new SqlConnection("context connection=true");
            SqlDataAdapter da = new SqlDataAdapter();
            DataTable dt = new DataTable();
            SqlCommand cmd = new SqlCommand();

            string sql = "select * from #IUMSetMjkKey";


            try
            {

                cmd.CommandType = CommandType.Text;
                cmd.Connection = con;
                cmd.CommandText = sql;

                da.SelectCommand = cmd;
                da.Fill(dt);

                foreach (DataRow dr in dt.Rows)
                {
                    long? old_key = (!dr.IsNull(0)) ? (long?)dr[0] : (long?)null;
                    long? new_key = (!dr.IsNull(1)) ? (long?)dr[1] : (long?)null;
                    if (old_key != null && new_key != null)
                    {
                        b03.SetMjtKey(old_key, new_key);
                    }
                }
                return ci.err_success;

            }
            catch (System.Exception ex)
            {
                Trace trace = new Trace("IUMSetMjkKey_b03", (int)Trace.State.Exception, "exception ..", null, ex);
                trace.Log();
                return ci.err_exception;
            }
            finally
            {
                dt.Dispose();
                da.Dispose();
                cmd.Dispose();
            }
        }
        /// <summary>
        /// For each i, looks up the description in table cis[i] for code value[i] and returns it in
        /// descr[i]. Entries without a match keep the default "[value]", for example "[12]", and a
        /// null value gives "[]". value must be at least as long as cis. Returns false after
        /// logging any failure, and descr then holds only the bracketed defaults.
        /// </summary>
        internal static bool GetCisValue(SqlConnection con, string[] cis, string[] value, out string[] descr)
        {

            List<String> descr_list = new List<string>();
            for (int i = 0; i < cis.Count() ; i++)
            {
                descr_list.Add("[" + value[i] + "]");
            }
            // descr is assigned here so the out parameter is set even if the query fails; it is a
            // separate array, so only the assignment after the query carries the looked-up
            // descriptions out.
            descr = descr_list.ToArray();
 
            SqlCommand cmd = new SqlCommand();
            SqlDataAdapter da = new SqlDataAdapter();
            DataSet dsres = new DataSet();

            string sql = "";


            try
            {
                // The connection is opened when needed and left open; PutA10Desc, by contrast,
                // closes it.
                if (con.State != ConnectionState.Open) { con.Open(); }

                cmd.CommandType = CommandType.Text;
                cmd.Connection = con;
                for (int i = 0; i < cis.Count(); i++)
                {
                    // One select per pair in a single batch, so result table i belongs to pair i.
                    // The value is inserted unquoted and so must read as a SQL literal such as a
                    // number; an empty or null value is replaced by -1 so the statement still
                    // parses.
                    sql += "select description from " + cis[i] + " where code = " + ((value[i] ?? "").Length == 0 ? "-1" :value[i]) + ";";
                }
                cmd.CommandText = sql;

                da.SelectCommand = cmd;
                da.Fill(dsres);

                for (int i = 0; i < dsres.Tables.Count; i++)
                {
                    // Takes the first row's first column. The cast needs a non-null character
                    // description; DBNull there throws and leads to a false return.
                    if (dsres.Tables[i].Rows.Count > 0) descr_list[i] = (string)dsres.Tables[i].Rows[0].ItemArray[0];
                }
                descr = descr_list.ToArray();

                return true;
            }
            catch (System.Exception ex)
            {
                Trace trace = new Trace("GetCisValue", (int)Trace.State.Exception, "" + sql, null, ex);
                trace.Log();
                return false;
            }
            finally
            {
                da.Dispose();
                cmd.Dispose();
            }
        }

        /// <summary>
        /// Returns name alone when tpreos equals ci.tpreos_PrvTuz or ci.tpreos_PrvZah. Otherwise it
        /// joins btitle, fname, name and etitle with single spaces and trims only the ends.
        /// Example: btitle "Ing.", fname null, name "B", etitle null gives "Ing.  B", with a double
        /// space left inside. A null mjt gives "".
        /// </summary>
        internal static string GetName(Mjt mjt)
        {
            if (mjt == null) return "";
            if (mjt.tpreos == ci.tpreos_PrvTuz || mjt.tpreos == ci.tpreos_PrvZah) return mjt.name;
            return ((mjt.btitle ?? "")+" "+ (mjt.fname ?? "")+" "+ (mjt.name ?? "")+" "+ (mjt.etitle ?? "")).Trim();
        }
        /// <summary>
        /// For each owner, adds the Fraction of every row's pod_zlm (null read as "1/1") and
        /// requires the sum to equal 1. The first owner that fails sets err_own_key:
        /// ci.err_exception when a value cannot be converted, ci.err_error when the sum is not 1.
        /// An empty cpown returns ci.err_success.
        /// </summary>
        [SqlProcedure]
        public static SqlInt32 CheckFraction(CP cp, out long? err_own_key)
        {
            err_own_key = null;
            foreach (CPOwn own in cp.cpown)
            {
                Fraction fr = new Fraction();

                foreach (CPRow row in own.cprow)
                {
                    try
                    {
                        fr = fr + Fraction.ToFraction(row.pod_zlm ?? "1/1");
                    }
                    catch
                    {
                        err_own_key = own.GetOwnKey();
                        return ci.err_exception;
                    }
                }
                if (fr != 1)
                {
                    err_own_key = own.GetOwnKey();
                    return ci.err_error;
                }
            }
            return ci.err_success;
        }
        /// <summary>
        /// Inserts every string into #A10_desc in one batch, doubling single quotes, so "it's" is
        /// stored from 'it''s'. A null or empty list returns success without touching the
        /// connection. A null entry makes Replace throw, so nothing is inserted and
        /// ci.err_exception is returned. The finally block closes con even if it was open on entry.
        /// </summary>
        internal static int PutA10Desc(SqlConnection con, List<string> desc)
        {

            if (desc == null || desc.Count == 0) return ci.err_success;

            SqlCommand cmd = new SqlCommand();

            string sql = "";
            try
            {
                if (con.State != ConnectionState.Open) { con.Open(); }

                cmd.CommandType = CommandType.Text;
                cmd.Connection = con;
                
                foreach (string d in desc)
                {
                    sql += "insert into #A10_desc values('" + d.Replace("'","''") + "'); ";
                }
                cmd.CommandText = sql;

                cmd.ExecuteNonQuery();


                return ci.err_success;

            }
            catch (System.Exception ex)
            {
                Trace trace = new Trace("PutA10Desc", (int)Trace.State.Exception, "exception .." + ((sql ?? "sql:null")), null, ex);
                trace.Log();
                return ci.err_exception;
            }
            finally
            {
                // After this close, later helpers reopen the connection themselves: GetCisValue
                // and A10AddMjt open it when it is not open.
                con.Close();
                cmd.Dispose();
            }
        }
        /// <summary>
        /// Returns the 1-based position of mjt_key in mjts. When the key is already listed, the
        /// entry is replaced by the matching all_mjts item if one exists. Otherwise a Duplicate of
        /// the all_mjts item marked "NEW" is appended, or, when none exists, a bare Mjt with only
        /// the key, marked "ABS". Example: mjts keys [4, 9] with key 9 returns 2; key 11 found in
        /// all_mjts is appended and returns 3.
        /// </summary>
        internal static int A10MjtList(List<Mjt> mjts, List<Mjt> all_mjts, long? mjt_key)
        {
            for (int i = 0; i < mjts.Count; i++)
            {
                if (mjts[i].mjt_key == mjt_key)
                {
                    try
                    {
                        // First throws when all_mjts lacks the key; the empty catch keeps the
                        // existing entry and still returns its position.
                        mjts[i] = (from aaa in all_mjts where aaa.mjt_key == mjt_key select aaa).First();
                    }
                    catch { }
                    return i + 1;
                }
            }
            for (int i = 0; i < all_mjts.Count; i++)
            {
                if (all_mjts[i].mjt_key == mjt_key)
                {
                    Mjt mm = (Mjt)all_mjts[i].Duplicate();
                    mm.internal_note = "NEW";
                    mjts.Add(mm);
                    return mjts.Count;
                }
            }
            Mjt m = new Mjt(false);
            m.mjt_key = mjt_key;
            m.internal_note = "ABS";
            mjts.Add(m);
            return mjts.Count;
        }
        /// <summary>
        /// For each Mjt in dm, queries the mjt data valid at tm_slz: the current mjt row when
        /// isnull(tm_upd, tm_ins) &lt;= tm_slz, or the mjt_chng row with tm_ins &lt;= tm_slz &lt;
        /// tm_upd. It overwrites dm[i]'s text fields with that data and adds one numbered
        /// description line. dm is therefore modified. Without a matching row, the line is built
        /// from dm's own codes via GetCisValue. An empty dm returns an empty list.
        /// </summary>
        internal static List<string> A10AddMjt(SqlConnection con, List<Mjt> dm, DateTime? tm_slz)
        {
            List<String> desc = new List<string>();

            if (dm.Count == 0) return desc;
            string sql = "";
            SqlCommand cmd = new SqlCommand();
            SqlDataAdapter da = new SqlDataAdapter();
            DataSet dsres = new DataSet();

            for (int i = 0; i < dm.Count; i++)
            {
                // A null mjt_key gives empty text from ToString and is replaced by -1, which
                // yields an empty result so the fallback branch runs for that entry.
                sql += "\r\nselect  t.description as tpreos,k.description as kost, us.id,us.name,us.fname,us.btitle,us.etitle,ka.description as adr_kost, us.adr_ms,us.adr_ul,us.adr_psc\r\n" +
                         "\tfrom (\r\n" +
                         "\t\t\tselect m.tpreos,m.kost, m.id,m.name,m.fname,m.btitle,m.etitle,m.adr_kost,m.adr_ms,m.adr_ul,m.adr_psc from mjt m where m.mjt_key = " + ((dm[i].mjt_key.ToString() ?? "").Length == 0 ? "-1" : dm[i].mjt_key.ToString()) + " and isnull(m.tm_upd,m.tm_ins) <= @tm_slz\r\n" +
                         "\t\t\tunion\r\n" +
                         "\t\t\tselect m.tpreos,m.kost, m.id,m.name,m.fname,m.btitle,m.etitle,m.adr_kost,m.adr_ms,m.adr_ul,m.adr_psc from mjt_chng m where m.mjt_key =" + ((dm[i].mjt_key.ToString() ?? "").Length == 0 ? "-1" : dm[i].mjt_key.ToString()) + " and @tm_slz >= m.tm_ins and  @tm_slz < m.tm_upd\r\n" +
                         "\t\t) us left outer join cikost k on k.code = us.kost left outer  join cikost ka on ka.code = us.adr_kost left outer join citpreos t on t.code = us.tpreos ; ";
            }

            try
            {

 		if (con.State != ConnectionState.Open) { con.Open(); }
 
               cmd.CommandType = CommandType.Text;
                cmd.Connection = con;
                cmd.CommandText = sql;

                // One @tm_slz parameter serves every statement in the batch.
                cmd.Parameters.Add("@tm_slz", SqlDbType.DateTime);
                cmd.Parameters[0].Value = tm_slz;

                da.SelectCommand = cmd;
                da.Fill(dsres);

                // Each statement returns one result set, so table i describes dm[i].
                for (int i = 0; i < dsres.Tables.Count; i++)
                {
                    if (dsres.Tables[i].Rows.Count > 0)
                    {
                        DataRow dr = dsres.Tables[i].Rows[0];
                        // Column positions follow the select list: 0 tpreos, 1 kost, 2 id, 3 name,
                        // 4 fname, 5 btitle, 6 etitle, 7 adr_kost, 8 adr_ms, 9 adr_ul, 10 adr_psc.
                        // A missing id, name or adr_ms becomes the text "null"; the other fields
                        // become "".
                        dm[i].id = (dr.IsNull(2)) ? "null" : dr.ItemArray[2].ToString();
                        dm[i].name = (dr.IsNull(3)) ? "null" : dr.ItemArray[3].ToString();
                        dm[i].fname = (dr.IsNull(4)) ? "" : dr.ItemArray[4].ToString();
                        dm[i].btitle = (dr.IsNull(5)) ? "" : dr.ItemArray[5].ToString();
                        dm[i].etitle = (dr.IsNull(6)) ? "" : dr.ItemArray[6].ToString();
                        dm[i].adr_ms = (dr.IsNull(8)) ? "null" : dr.ItemArray[8].ToString();
                        dm[i].adr_ul = (dr.IsNull(9)) ? "" : dr.ItemArray[9].ToString();
                        dm[i].adr_psc = (dr.IsNull(10)) ? "" : dr.ItemArray[10].ToString();
                        // descr is ordered [kost, adr_kost, tpreos] to match the GetCisValue call
                        // in the fallback branch, so both branches produce the same line layout:
                        // "(n) id; name  [tpreos, kost], street, town, postcode, address kost".
                        string[] descr = new string[] { (dr.IsNull(1)) ? "null" : dr.ItemArray[1].ToString(), (dr.IsNull(7)) ? "null" : dr.ItemArray[7].ToString(), (dr.IsNull(0)) ? "null" : dr.ItemArray[0].ToString() };
                        desc.Add("    (" + (i + 1).ToString() + ") " + dm[i].id + "; " + GetName(dm[i]) + "  [" + descr[2] + ", " + descr[0] + "], " + dm[i].adr_ul + ", " + dm[i].adr_ms + ", " + dm[i].adr_psc + ", " + descr[1]);
                    }
                    else
                    {
                        string[] descr;
                        // If the lookup fails, descr keeps the bracketed codes, so the line is
                        // still produced.
                        GetCisValue(con, new string[] { "cikost", "cikost", "citpreos" }, new string[] { dm[i].kost.ToString(), dm[i].adr_kost.ToString(), dm[i].tpreos.ToString() }, out descr);
                        desc.Add("    (" + (i + 1).ToString() + ") " + dm[i].id + "; " + GetName(dm[i]) + "  [" + descr[2] + ", " + descr[0] + "], " + dm[i].adr_ul + ", " + dm[i].adr_ms + ", " + dm[i].adr_psc + ", " + descr[1]);
                    }
                }
            }
            catch (System.Exception ex)
            {
                Trace trace = new Trace("A10AddMjt", (int)Trace.State.Exception, sql, null, ex);
                trace.Log();
                // The list is cleared so lines built before the exception are not repeated; every
                // line is rebuilt from dm's current fields, some of which may already hold queried
                // values.
                desc.Clear();
                for (int i = 0; i < dm.Count; i++)
                {
                    string[] descr;
                    GetCisValue(con, new string[] { "cikost", "cikost", "citpreos" }, new string[] { dm[i].kost.ToString(), dm[i].adr_kost.ToString(), dm[i].tpreos.ToString() }, out descr);
                    desc.Add("    (" + (i + 1).ToString() + ") " + dm[i].id + "; " + GetName(dm[i]) + "  [" + descr[2] + ", " + descr[0] + "], " + dm[i].adr_ul + ", " + dm[i].adr_ms + ", " + dm[i].adr_psc + ", " + descr[1]);
                }
            }
            finally
            {
                da.Dispose();
                cmd.Dispose();
            }
            return desc;
        }
        /// <summary>
        /// Returns the lines of the first CP whose mjt list yields any for mjt_key, or an empty
        /// list if none does.
        /// </summary>
        internal static List<string> A10AddMjtReg(SqlConnection con, List<CP> cp, long? mjt_key)
        {
            List<string> res = new List<string>();

            foreach (CP cpp in cp)
            {
                res = A10AddMjtReg(con, cpp.mjt, mjt_key);
                if (res.Count > 0) return res;
            }

            return res;


        }
        /// <summary>
        /// Looks at the first Mjt with mjt_key and adds a header line, an id/name/types line and an
        /// address line when reg_opt equals ci.mjt_reg_new or ci.mjt_reg_upd. A null reg_opt is
        /// read as 0 by GetValueOrDefault. The method returns at that first key match even when no
        /// line was added.
        /// </summary>
        internal static List<string> A10AddMjtReg(SqlConnection con,List<Mjt> all_mjts, long? mjt_key)
        {
            List<string> ret = new List<string>();

            for (int i = 0; i < all_mjts.Count; i++)
            {
                if ( all_mjts[i].mjt_key == mjt_key) 
                {
                    if (all_mjts[i].reg_opt.GetValueOrDefault() == ci.mjt_reg_new)
                    {
                        try
                        {
                            string[] descr;
                            // descr is ordered [kost, adr_kost, tpreos, sasub], matching the
                            // indexes used in the lines below. A failed lookup leaves bracketed
                            // codes rather than throwing.
                            GetCisValue(con, new string[] { "cikost", "cikost", "citpreos", "cisasub" }, new string[]{all_mjts[i].kost.ToString(), all_mjts[i].adr_kost.ToString(), 
                                                                        all_mjts[i].tpreos.ToString(), all_mjts[i].sasub.ToString()}, out descr);
                            ret.Add("  Služba vykonala registráciu akcionára s nasledovnými údajmi :");
                            ret.Add("    " + all_mjts[i].id + "; " + GetName(all_mjts[i]) +  "  [" + descr[2] + ", " + descr[0] + " (" + descr[3] + ") ]");
                            ret.Add("    " + all_mjts[i].adr_ul + ", " + all_mjts[i].adr_ms + ", " + all_mjts[i].adr_psc + ", " + descr[1]);
                        }
                        catch (System.Exception ex)
                        {
                            Trace trace = new Trace("A10AddMjtReg", (int)Trace.State.Exception, "exception ..", null, ex);
                            trace.Log();
                            // The error text is added as a line of its own, so the caller still
                            // receives output, possibly after lines added before the failure.
                            ret.Add("Pri vytvorení výpisu sa vyskytla chyba : " + ex.Message);  
                        }                      
                    }
                    if (all_mjts[i].reg_opt.GetValueOrDefault() == ci.mjt_reg_upd)
                    {
                        try
                        {
                            string[] descr;
                            GetCisValue(con, new string[] { "cikost", "cikost", "citpreos", "cisasub" }, new string[] {all_mjts[i].kost.ToString(), all_mjts[i].adr_kost.ToString(), 
                                                                        all_mjts[i].tpreos.ToString(), all_mjts[i].sasub.ToString()}, out descr);
                            ret.Add("  Služba vykonala zmenu registrácie akcionára s nasledovnými údajmi :");
                            ret.Add("    " + all_mjts[i].id + "; " + GetName(all_mjts[i]) + "  [" + descr[2] + ", " + descr[0] + " (" + descr[3] + ") ]");
                            ret.Add("    " + all_mjts[i].adr_ul + ", " + all_mjts[i].adr_ms + ", " + all_mjts[i].adr_psc + ", " + descr[1]);
                        }
                        catch (System.Exception ex)
                        {
                            Trace trace = new Trace("A10AddMjtReg", (int)Trace.State.Exception, "exception ..", null, ex);
                            trace.Log();
                            ret.Add("Pri vytvorení výpisu sa vyskytla chyba : " + ex.Message);
                        }
                    }
                    return ret;
                }
            }
            
            return ret;
        }

        /// <summary>
        /// Joins the cis numbers with ", " in chunks of 100 and labels each line with its 1-based
        /// range. Example: 250 entries give the ranges 1–100, 101–200 and 201–250. An empty list
        /// gives no lines, and a null cis adds empty text between commas.
        /// </summary>
        internal static List<string> A10AddCPCis(List<CPCis> cis)
        {
            List<String> ret = new List<string>();
            int cycle = 0;
            int row = 0;
            string tmp = "";
            foreach (CPCis cp in cis)
            {
                row++;
                // Every item is prefixed with ", ", and Substring(2) removes the leading separator
                // when the line is written.
                tmp += ", " + cp.cis;
                // A full chunk is written, and the counters reset so the next line starts at
                // cycle*100+1.
                if (row == 100)
                {
                    ret.Add("[čísla CP od " + ((cycle * 100) + 1).ToString() + ". po " + ((cycle * 100) + row).ToString() + ".]  " + tmp.Substring(2));
                    cycle += 1;
                    row = 0;
                    tmp = "";
                }
            }
            // Writes the last partial chunk; when the count is an exact multiple of 100, row is 0
            // and no extra line is added.
            if (row > 0)
            {
                ret.Add("[čísla CP od " + ((cycle * 100) + 1).ToString() + ". po " + ((cycle * 100) + row).ToString() + ".]  " + tmp.Substring(2));
            }
            return ret;
        }       
    }


}
