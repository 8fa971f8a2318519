/*
 * Holds a before-and-after pair of CP states (Cp_old and Cp) together with an Slz, an error list
 * and two restriction flags, as a SQL Server CLR user-defined type. Write and Read wrap the base
 * header around SaveToBinary and LoadFromBinary, which use one fixed member order and add the two
 * flags only when Version is above 1. Setters return the instance for chaining, and SetMjtKey and
 * SetOwnKey rewrite keys across both states. CheckCP and CheckCPCIS compare each new ownership
 * with the old one at the same index. The two SqlProcedure methods turn the same pairing into
 * report lines and pass them to Others.PutA10Desc over the context connection.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Linq;
using Microsoft.SqlServer.Server;
using System.Data.SqlTypes;
using System.Data;
using System.Data.SqlClient;
using System.Diagnostics;
using System.Xml.Serialization;

namespace brariDex
{
    /// <summary>
    /// With IsByteOrdered set, SQL Server compares and orders values by their serialized bytes, so
    /// SaveToBinary's member order also decides how B34 values sort.
    /// </summary>
    [Serializable()]
    [SqlUserDefinedType(Format.UserDefined, MaxByteSize = -1, IsFixedLength = false, IsByteOrdered = true)]
    public class B34 : eLCPRoot, INullable, IBinarySerialize
    {
        /// <summary>
        /// Passed to the base constructor as this type's class identifier; Read separately checks
        /// the identifier the base header read against eLCPRoot.classID.B34.
        /// </summary>
        public const int Class_id = 41400;

        /// <summary>
        /// A value above 0 makes CheckCP require each new ownership to be IsLike the old one, and
        /// makes CheckCPCIS also scan the new numbers. Serialized only when Version is above 1, so
        /// older records load it as 0.
        /// </summary>
        public short allow_only_cp_count;
        /// <summary>
        /// A value above 0 makes CheckCP demand that each ownership's new count be strictly below
        /// its old count. It has the same version gate as allow_only_cp_count.
        /// </summary>
        public short allow_only_cp_down;

        /// <summary>
        /// Slz and both CP states start as their Null instances. Err starts as a fresh
        /// BErrList(false), the same value SetErrList and CheckCP use when a list is missing.
        /// </summary>
        public Slz Slz = Slz.Null;
        public CP Cp_old = CP.Null;
        public CP Cp = CP.Null;
        public BErrList Err = new BErrList(false);


        /// <summary>
        /// Version 2 makes new instances write and read the two flag fields after the error list.
        /// </summary>
        public B34() : base(Class_id) { Version = 2; }
        /// <summary>
        /// Lets the caller set the null state directly, while keeping Version 2 like the
        /// parameterless constructor.
        /// </summary>
        public B34(bool isnull) : base(Class_id)
        {
            this.is_null = isnull;
            Version = 2;
        }
        /// <summary>
        /// Implements INullable by reading and writing the base is_null field that Write, Read and
        /// ToString test.
        /// </summary>
        public bool IsNull
        {
            get
            {
                return (is_null);
            }
           set
            {
                is_null = value;
            }

        }

        /// <summary>
        /// Builds a new instance on each access, so changing the returned value never affects
        /// another caller's copy.
        /// </summary>
        public static B34 Null
        {
            get { return (new B34()); }
        }

        /// <summary>
        /// Ignores the text of s apart from its null state: any non-null string yields a non-null
        /// B34 whose members keep their defaults.
        /// </summary>
        public static B34 Parse(SqlString s)
        {
            if (s.IsNull)
                return (Null);
            B34 u = new B34
            {
                is_null = false,
            };

            return u;
        }

        /// <summary>
        /// MaxSize -1 lets the SQL-side string be any length. Members appear in the order Slz, Cp,
        /// Cp_old, Err on separate lines, which differs from the serialized order.
        /// </summary>
        [return: SqlFacet(MaxSize = -1)]
        public override string ToString()
        {
            if (this.is_null)
                return ("B34:[null]");
            return ("B34:[" +
                      this.Slz.ToString() + "\n" +
                      Cp.ToString() + "\n" +
                      Cp_old.ToString() + "\n" +
                      Err.ToString() +
                  "]");
        }

        /// <summary>
        /// The base header is written first. A null instance stops right after it, and Read stops
        /// at the same point, so the two stay in step.
        /// </summary>
        public override void Write(BinaryWriter w)
        {
            base.Write(w);
            if (this.is_null == true) return;

            this.SaveToBinary(w);
        }

        /// <summary>
        /// When the header's class identifier is not B34, no body is read and the fields keep
        /// whatever values they had.
        /// </summary>
        public override void Read(BinaryReader r)
        {
            base.Read(r);
            if (this.class_id != eLCPRoot.classID.B34) return;

            if (this.is_null == true) return;

            this.LoadFromBinary(r);
        }

        // Utility method for Write
        protected override void SaveToBinary(BinaryWriter w)
        {
            // Write the data to the stream, typically calling
            // Write on each of the user defined types' members.

            this.Slz.Write(w);
            // Cp_old is written before Cp here, and LoadFromBinary must keep that same order.
            Cp_old.Write(w);
            Cp.Write(w);
            Err.Write(w);

            // Records at Version 1 or below end after the error list. LoadFromBinary applies the
            // same test, so both sides must see the same Version value for the two shorts to line
            // up.
            if (Version <= 1) return;
            w.Write(this.allow_only_cp_count);
            w.Write(this.allow_only_cp_down);
        }

        // Utility method for Read
        protected override void LoadFromBinary(BinaryReader r)
        {
            // Read the data from the stream.  Be sure to read the data
            // in the same order that it was written to.

            this.Slz.Read(r);
            Cp_old.Read(r);
            Cp.Read(r);
            Err.Read(r);

            // For Version 1 or below the flags are not read and keep their current values, which
            // are 0 on a fresh instance, and 0 turns off both CheckCP restrictions.
            if (Version <= 1) return;
            this.allow_only_cp_count = r.ReadInt16();
            this.allow_only_cp_down = r.ReadInt16();
        }

        /// <summary>
        /// Sealed, so subclasses cannot change which Slz the base type sees.
        /// </summary>
        public sealed override Slz GetSlz()
        {
            return Slz;
        }

        /// <summary>
        /// CopyTo carries over the base state. Each member is then replaced by the result of its
        /// own Duplicate, so later edits through the copy's member references do not touch this
        /// instance. The flags are value types and are assigned directly.
        /// </summary>
        override public eLCPRoot Duplicate()
        {
            B34 q = new B34();
            this.CopyTo(q);
            q.Slz = (Slz)this.Slz.Duplicate();
            q.Cp = (CP)this.Cp.Duplicate();
            q.Cp_old = (CP)this.Cp_old.Duplicate();
            q.Err = (BErrList)this.Err.Duplicate();
            q.allow_only_cp_count = this.allow_only_cp_count;
            q.allow_only_cp_down = this.allow_only_cp_down;
            return q;
        }

        /// <summary>
        /// The setters store the reference they are given and return this, so calls can be chained.
        /// </summary>
        public B34 SetSlz(Slz slz)
        {
            this.Slz = slz;
            return this;
        }

        public B34 SetCP_old(CP cp)
        {
            this.Cp_old = cp;
            return this;
        }

        public B34 SetCP(CP cp)
        {
            this.Cp = cp;
            return this;
        }
        public B34 SetErr(BErrList err)
        {
            this.Err = err;
            return this;
        }
        /// <summary>
        /// Forwards all arguments unchanged to Err.AddBErrON. The last argument is the same one
        /// CheckCP sets to 1 for Cp_old problems and 0 for Cp problems.
        /// </summary>
        public B34 AddErr(string subj, int stat, string notice, long? ok, long? mk, short? oldcp)
        {
            this.Err.AddBErrON(subj, stat, notice, ok, mk, oldcp);
            return this;
        }
        /// <summary>
        /// A null list, or one marked is_null, is replaced with a fresh BErrList(false) so that
        /// later AddErr and CheckCP calls have a list to append to.
        /// </summary>
        public B34 SetErrList(BErrList errlist)
        {
            if (errlist == null || errlist.is_null)
            {
                this.Err = new BErrList(false);
                return this;
            }
            this.Err = errlist;
            return this;
        }
        /// <summary>
        /// Replaces old_key with new_key wherever it appears: row mjt_key and mjt_key_bpsv in both
        /// states, each state's mjt list, and error entries. Lifted nullable equality treats two
        /// nulls as equal, so old_key = null with new_key = 5 turns every null key in those places,
        /// including empty mjt_key_bpsv values, into 5.
        /// </summary>
        public B34 SetMjtKey(long? old_key, long? new_key)
        {
            if (old_key == new_key) return this;
            for (int i = 0; i < this.Cp_old.cpown.Count; i++)
            {
                for (int j = 0; j < this.Cp_old.cpown[i].cprow.Count; j++)
                {
                    // The two tests are independent, so a row whose mjt_key and mjt_key_bpsv both
                    // equal old_key gets both replaced.
                    if (this.Cp_old.cpown[i].cprow[j].mjt_key == old_key) this.Cp_old.cpown[i].cprow[j].mjt_key = new_key;
                    if (this.Cp_old.cpown[i].cprow[j].mjt_key_bpsv == old_key) this.Cp_old.cpown[i].cprow[j].mjt_key_bpsv = new_key;
                }
            }
            for (int i = 0; i < this.Cp_old.mjt.Count; i++)
            {
                if (this.Cp_old.mjt[i].mjt_key == old_key) this.Cp_old.mjt[i].mjt_key = new_key;
            }
            for (int i = 0; i < this.Cp.cpown.Count; i++)
            {
                for (int j = 0; j < this.Cp.cpown[i].cprow.Count; j++)
                {
                    if (this.Cp.cpown[i].cprow[j].mjt_key == old_key) this.Cp.cpown[i].cprow[j].mjt_key = new_key;
                    if (this.Cp.cpown[i].cprow[j].mjt_key_bpsv == old_key) this.Cp.cpown[i].cprow[j].mjt_key_bpsv = new_key;
                }
            }
            for (int i = 0; i < this.Cp.mjt.Count; i++)
            {
                if (this.Cp.mjt[i].mjt_key == old_key) this.Cp.mjt[i].mjt_key = new_key;
            }
            // Only mjt_key is rewritten in the error entries.
            foreach (var x in this.Err.berr)
            {
                if (x.mjt_key == old_key) x.mjt_key = new_key;
            }
            return (this);
        }
        /// <summary>
        /// Writes own_key into every row of ownership ix in both states. A null or negative ix, or
        /// one at or past Cp_old's ownership count, returns without changes. For example, with 3
        /// old ownerships, ix = 3 does nothing. The bound is checked against Cp_old only, and Cp is
        /// then indexed with the same ix.
        /// </summary>
        public B34 SetOwnKey(int? ix, long? own_key)
        {
            if ((ix??-1) < 0 || this.Cp_old.cpown.Count <= ix.Value) return (this);

            for (int i = 0; i < this.Cp_old.cpown[ix.Value].cprow.Count; i++)
            {
                this.Cp_old.cpown[ix.Value].cprow[i].own_key = own_key;
            }
            for (int i = 0; i < this.Cp.cpown[ix.Value].cprow.Count; i++)
            {
                this.Cp.cpown[ix.Value].cprow[i].own_key = own_key;
            }
            return (this);
        }


        /// <summary>
        /// Returns the total count over the new ownerships minus the total over the old ones. For
        /// example, old counts 100 and 50 with new counts 120 and 50 give 20.
        /// </summary>
        public long? PripisanyPocetCP()
        {
            long? old_pocet = 0, new_pocet = 0;

            foreach (CPOwn cp in this.Cp_old.cpown)
                old_pocet += cp.GetPocetCP();
            foreach (CPOwn cp in this.Cp.cpown)
                new_pocet += cp.GetPocetCP();

            // Nullable addition keeps a sum null once a null has been added, and a null on either
            // side makes the result null.
            if (!new_pocet.HasValue || !old_pocet.HasValue) return null;
            return new_pocet.Value - old_pocet.Value;
        }

        /// <summary>
        /// Returns this.Err itself when one is present, so errors found here accumulate in the
        /// instance's own list across calls. Nothing is checked when either state is null or Cp_old
        /// has no ownerships. Each old ownership i is checked against new ownership i.
        /// </summary>
        public BErrList CheckCP() {

            BErrList berr = this.Err == null || this.Err.is_null ? new BErrList(false) : this.Err;

            if (this.Cp.is_null || this.Cp_old.is_null || this.Cp_old.cpown.Count == 0)
                return (berr);

            for (int i = 0; i < this.Cp_old.cpown.Count; i++)
            {
                if (this.allow_only_cp_count > 0)
                {//dovoleny iba pocet, takze CIP a PS musia zostat rovnake, kontrola
                    // Runs only when allow_only_cp_count is set. A new ownership that is not
                    // IsLike its old counterpart is reported against the new ownership's key.
                    if (!this.Cp_old.cpown[i].IsLike(this.Cp.cpown[i]))
                        berr.AddBErrON("CP", ci.err_error, "Je dovolené meniť len počet CP", this.Cp.cpown[i].GetOwnKey(), null, 0);
                }
                if (this.allow_only_cp_down > 0)
                {
                    // Equal counts also fail: old 100 and new 100 add an error, and only a new
                    // count such as 99 passes.
                    if (this.Cp_old.cpown[i].GetPocetCP() <= this.Cp.cpown[i].GetPocetCP())
                        berr.AddBErrON("CP", ci.err_error, "Je dovolené len zmenšiť počet CP", this.Cp.cpown[i].GetOwnKey(), null, 0);
                }

                //podiely musia davat dohromady 1/1
                Fraction pod = new Fraction();
                // Shares are summed with a null pod_zlm read as "1/1". Rows "1/2" and "1/2" reach
                // 1 and pass, while "1/2" and null reach 3/2 and fail.
                foreach (CPRow cpr in this.Cp_old.cpown[i].cprow)
                {
                    try
                    {
                        pod = pod + Fraction.ToFraction(cpr.pod_zlm ?? "1/1");
                    }
                    catch
                    {
                        // A share that cannot be parsed ends the loop early. The partial sum then
                        // usually differs from 1, so the check below can add a second error for
                        // the same ownership.
                        berr.AddBErrON("CP", ci.err_error, "Chyba zlomkov", this.Cp_old.cpown[i].GetOwnKey(), null, 1);
                        break;
                    }
                }
                if (pod != 1)
                {
                    berr.AddBErrON("CP", ci.err_error, "Súčet zlomkov != 1", this.Cp_old.cpown[i].GetOwnKey(), null, 1);
                }
                //nove
                pod = new Fraction();
                // Repeats the share check on the new ownership, reporting with last argument 0
                // instead of 1 to mark the new state.
                foreach (CPRow cpr in this.Cp.cpown[i].cprow)
                {
                    try
                    {
                        pod = pod + Fraction.ToFraction(cpr.pod_zlm ?? "1/1");
                    }
                    catch
                    {
                        berr.AddBErrON("CP", ci.err_error, "Chyba zlomkov", this.Cp.cpown[i].GetOwnKey(), null, 0);
                        break;
                    }
                }
                if (pod != 1)
                {
                    berr.AddBErrON("CP", ci.err_error, "Súčet zlomkov != 1", this.Cp.cpown[i].GetOwnKey(), null, 0);
                }
            }
            return (berr);
        }
        /// <summary>
        /// Returns null when every number matches, otherwise one message. It removes each matched
        /// entry from own.cis, so the caller's list is changed. For example, old numbers X, X
        /// against own numbers X, Y: the first X is matched and removed, and the second X is
        /// reported as not found. The count check only compares list sizes.
        /// </summary>
        public string CheckCPCIS(int? own_i, CPOwn own, int? lot)
        {
            if (own_i == null || own == null || own.is_null || this.Cp_old.cpown.Count <= own_i)
                return "Chybný index vlastníctva alebo nulový OWN";
            if (this.Cp_old.cpown[own_i.Value].cis.Count != own.cis.Count)
                return "Pôvodná registrácia má rozdielny počet čísiel CP";

            string nfoundlist = "", rozdielneHcp = "", nfoundlist_new = "", rozdielneHcp_new = "";
            try
            {
                // cnt counts problems across both passes, and the passes stop once it reaches 10.
                int cnt = 0, p;
                foreach (CPCis cp in this.Cp_old.cpown[own_i.Value].cis)
                {
                    p = own.cis.FindIndex(x => x.cis == cp.cis);
                    if (p == -1)
                    {
                        cnt++; nfoundlist = nfoundlist + "," + cp.cis;
                        // A missing number skips the removal below and goes on to the next old
                        // number.
                        if (cnt == 10) break; continue;
                    }
                    // A null hcp_pocet counts as 1 on both sides. After a mismatch the entry is
                    // still removed unless the limit of 10 was just reached.
                    if ((own.cis[p].hcp_pocet ?? 1) != (cp.hcp_pocet ?? 1))
                    {
                        cnt++; rozdielneHcp = rozdielneHcp + "," + cp.cis + "(" + (cp.hcp_pocet ?? 1) + ")";
                        if (cnt == 10) break;
                    }
                    own.cis.RemoveAt(p);
                }

                // The second pass reads this.Cp rather than own, finds numbers with no old
                // counterpart or a different hcp_pocet, and removes nothing.
                if (cnt == 0 && this.allow_only_cp_count > 0)
                {//hladame pripadne nove cislo, ktore v originali nebolo
                    foreach (CPCis cp in this.Cp.cpown[own_i.Value].cis)
                    {
                        p = this.Cp_old.cpown[own_i.Value].cis.FindIndex(x => x.cis == cp.cis);
                        if (p == -1)
                        {
                            cnt++; nfoundlist_new = nfoundlist_new + "," + cp.cis;
                            if (cnt == 10) break; continue;
                        }
                        if ((this.Cp_old.cpown[own_i.Value].cis[p].hcp_pocet ?? 1) != (cp.hcp_pocet ?? 1))
                        {
                            cnt++; rozdielneHcp_new = rozdielneHcp_new + "," + cp.cis + "(" + (cp.hcp_pocet ?? 1) + ")";
                            if (cnt == 10) break;
                        }
                    }
                }

                if (cnt == 0) return (null);
                // Each non-empty list starts with a comma, which Substring(1) drops. Not-found
                // numbers 12 and 15 build ",12,15" and give "Nenájdené čísla [max.10]: 12,15, ".
                // Every section except the last ends with ", ".
                return (1 > nfoundlist.Length ? "" : "Nenájdené čísla [max.10]: " + nfoundlist.Substring(1) + ", ") +
                       (1 > rozdielneHcp.Length ? "" : "Rozdielny počet CP (hromadné)[max.10]: " + rozdielneHcp.Substring(1) + ", ") +
                       (1 > nfoundlist_new.Length ? "" : "Zmena čísla [max.10]: " + nfoundlist_new.Substring(1) + ", ") +
                       (1 > rozdielneHcp_new.Length ? "" : "Zmena počtu CP (hromadné)[max.10]: " + rozdielneHcp_new.Substring(1));
            }
            catch (Exception e) { return ("Cyba pri kontrole čísiel CP :" + e.Message); }
        }
        /// <summary>
        /// Bumps the shared counter and returns a prefix. Successive calls give "", "[ZMENA: 2] ",
        /// "[ZMENA: 3] ", so only the first reported ownership has no marker.
        /// </summary>
        private static string Zmn(ref int z)
        {
            z++;
            if (z == 1) return "";
            return ("[ZMENA: " + z.ToString() + "] ");
        }

        /// <summary>
        /// Returns -1 when not running inside SQL Server. Otherwise it builds report lines for each
        /// ownership pair in which mjt_key appears, directly or as mjt_key_bpsv, and hands them to
        /// Others.PutA10Desc. The mjts list is filled by Others.A10MjtList across all ownerships
        /// and is used once at the end for holder details.
        /// </summary>
        [SqlProcedure]
        public static SqlInt32 b34_A10Desc(B34 b34, long? mjt_key, SqlBoolean is_mjt_udj, SqlBoolean is_cp_cis)
        {
            if(!SqlContext.IsAvailable)
                return -1;

            List<string> report = new List<string>();
            SqlConnection cnn = new SqlConnection("context connection=true");
            try
            {
                report.AddRange(Others.A10AddMjtReg(cnn, b34.Cp.mjt, mjt_key));
                string[] jtexts;
                // Only the first emt and its first ems are read. If either is missing, the
                // exception is caught below and becomes a report line.
                Others.GetCisValue(cnn, new string[] { "citypregcp" }, new string[] { b34.Cp.emt[0].ems[0].typregcp.ToString() }, out jtexts);
                report.Add("  Číslo emisie : " + b34.Cp.emt[0].ems[0].isin + "  [Počet CP emisie : " + b34.Cp.emt[0].ems[0].pocet.ToString() +
                                       " ,  Menovitá hodnota : " + b34.Cp.emt[0].ems[0].mnhd.ToString() + " " +
                                       b34.Cp.emt[0].ems[0].mnhd_mena + " (" + jtexts[0] + ") ]");
                List<Mjt> mjts = new List<Mjt>();
                int z_indx = 0;
                // Ownerships are paired by index, so Cp must have at least as many ownerships as
                // Cp_old.
                for (int i = 0; i < b34.Cp_old.cpown.Count; i++)
                {
                    // in_old means mjt_key appears in the old rows, directly or as a joint
                    // spouse, and in_new means it appears in the new rows. An ownership is
                    // reported only if either holds.
                    bool in_old = false, in_new = false;
                    CPOwn own_old = b34.Cp_old.cpown[i], own_new = b34.Cp.cpown[i];

                    foreach (CPRow cpr in own_old.cprow)
                    {
                        if (cpr.mjt_key != mjt_key && cpr.mjt_key_bpsv != mjt_key) continue;
                        in_old = true; break;
                    }
                    foreach (CPRow cpr in own_new.cprow)
                    {
                        if (cpr.mjt_key != mjt_key && cpr.mjt_key_bpsv != mjt_key) continue;
                        in_new = true; break;
                    }

                    if (in_old || in_new)
                    {
                        string opis = "", sprava = "", spravaBPS = "", sprava2 = "", sprava2BPS = "";
                        // When the pair IsLike each other, only the count changed. A single line
                        // gives old and new totals, and only the old rows are described.
                        if (own_old.IsLike(own_new))
                        {
                            sprava = "Uvedenému akcionárovi bol zmenený počet cenných papierov z " + own_old.GetPocetCP().ToString() + " na " + own_new.GetPocetCP().ToString();
                            foreach (CPRow cpr in own_old.cprow)
                            {
                                if (cpr.mjt_key == mjt_key || cpr.mjt_key_bpsv == mjt_key)
                                {
                                    if (opis.Length == 0)
                                    {
                                        opis = "      Uvedený akcionár mal pôvodne registrované CP v počte : " + cpr.pocet.ToString() +
                                            ((cpr.pod_zlm ?? "1/1") == "1/1" ? "" : " s podielom : " + cpr.pod_zlm);
                                        // The else pairs with the inner if, so the partner named
                                        // is always the other key of the pair: mjt_key when the
                                        // reported holder is the mjt_key_bpsv side, otherwise
                                        // mjt_key_bpsv.
                                        if (cpr.mjt_key_bpsv != null)
                                            if (cpr.mjt_key_bpsv == mjt_key)
                                                opis += " v bezpodielovom spoluvlastníctve s akcionárom : (" + Others.A10MjtList(mjts, b34.Cp_old.mjt, cpr.mjt_key) + ")";
                                            else
                                                opis += " v bezpodielovom spoluvlastníctve s akcionárom : (" + Others.A10MjtList(mjts, b34.Cp_old.mjt, cpr.mjt_key_bpsv) + ")";
                                    }
                                    else
                                    {
                                        opis = opis + " a podielom : " + (cpr.pod_zlm ?? "1/1") + " na tom istom vlastníctve";
                                        if (cpr.mjt_key_bpsv != null)
                                            if (cpr.mjt_key_bpsv == mjt_key)
                                                opis += " v bezpodielovom spoluvlastníctve s akcionárom : (" + Others.A10MjtList(mjts, b34.Cp_old.mjt, cpr.mjt_key) + ")";
                                            else
                                                opis += " v bezpodielovom spoluvlastníctve s akcionárom : (" + Others.A10MjtList(mjts, b34.Cp_old.mjt, cpr.mjt_key_bpsv) + ")";
                                    }
                                }
                                else
                                {//je bud primy, individy alebo prvy v skupine
                                    // Rows not involving mjt_key are co-owners. The first one
                                    // starts sprava2 and later ones are appended with " a
                                    // podielom".
                                    if (sprava2.Length == 0)
                                    {
                                        sprava2 = "        spolu s podielom : " + (cpr.pod_zlm ?? "1/1")
                                              + " pre akcionára : (" +
                                              Others.A10MjtList(mjts, b34.Cp_old.mjt, cpr.mjt_key) + ")";
                                        if (cpr.mjt_key_bpsv != null)
                                            sprava2 += " v bezpodielovom spoluvlastníctve s akcionárom : (" + Others.A10MjtList(mjts, b34.Cp_old.mjt, cpr.mjt_key_bpsv) + ")";
                                    }
                                    else
                                    {
                                        sprava2 = sprava2 + " a podielom : " + (cpr.pod_zlm ?? "1/1")
                                              + " pre akcionára : (" +
                                              Others.A10MjtList(mjts, b34.Cp_old.mjt, cpr.mjt_key) + ")";
                                        if (cpr.mjt_key_bpsv != null)
                                            sprava2 += " v bezpodielovom spoluvlastníctve s akcionárom : (" + Others.A10MjtList(mjts, b34.Cp_old.mjt, cpr.mjt_key_bpsv) + ")";
                                    }
                                }
                            }
                        }
                        else
                        {//mohla nastat aj zmena podielu a nie len pripocitanie, tj pripis na dvoch stranach
                            // Otherwise old and new rows are described separately, because shares
                            // may have changed and not only counts.
                            sprava = "Registrácia cenných papierov uvedenému akcionárovi bola zmenená ";
                            foreach (CPRow cpr in own_old.cprow)
                            {
                                if (cpr.mjt_key == mjt_key || cpr.mjt_key_bpsv == mjt_key)
                                {
                                    if (opis.Length == 0)
                                    {
                                        opis = "      Uvedený akcionár mal pôvodne registrované CP v počte : " + cpr.pocet.ToString() +
                                            ((cpr.pod_zlm ?? "1/1") == "1/1" ? "" : " s podielom : " + cpr.pod_zlm);
                                        if (cpr.mjt_key_bpsv != null)
                                            if (cpr.mjt_key_bpsv == mjt_key)
                                                opis += " v bezpodielovom spoluvlastníctve s akcionárom : (" + Others.A10MjtList(mjts, b34.Cp_old.mjt, cpr.mjt_key) + ")";
                                            else
                                                opis += " v bezpodielovom spoluvlastníctve s akcionárom : (" + Others.A10MjtList(mjts, b34.Cp_old.mjt, cpr.mjt_key_bpsv) + ")";
                                    }
                                    else
                                    {
                                        opis = opis + " a podielom : " + (cpr.pod_zlm ?? "1/1") + " na tom istom vlastníctve";
                                        if (cpr.mjt_key_bpsv != null)
                                            if (cpr.mjt_key_bpsv == mjt_key)
                                                opis += " v bezpodielovom spoluvlastníctve s akcionárom : (" + Others.A10MjtList(mjts, b34.Cp_old.mjt, cpr.mjt_key) + ")";
                                            else
                                                opis += " v bezpodielovom spoluvlastníctve s akcionárom : (" + Others.A10MjtList(mjts, b34.Cp_old.mjt, cpr.mjt_key_bpsv) + ")";
                                    }
                                }
                                else
                                {
                                    // When mjt_key is missing from the old rows, the first old row
                                    // fills opis as the header holder and later rows become
                                    // co-owners. For example, with old rows A and B, A goes to
                                    // opis and B goes to sprava2.
                                    if (in_old || opis.Length != 0)
                                    {
                                        if (sprava2.Length == 0)
                                        {
                                            sprava2 = "        spolu s podielom : " + (cpr.pod_zlm ?? "1/1") +
                                                       " akcionára : (" +
                                                      Others.A10MjtList(mjts, b34.Cp_old.mjt, cpr.mjt_key) + ")";
                                            if (cpr.mjt_key_bpsv != null)
                                                sprava2 += " v bezpodielovom spoluvlastníctve s akcionárom : (" + Others.A10MjtList(mjts, b34.Cp_old.mjt, cpr.mjt_key_bpsv) + ")";
                                        }
                                        else
                                        {
                                            sprava2 = sprava2 + " a podielom : " + (cpr.pod_zlm ?? "1/1") +
                                                       " akcionára : (" +
                                                      Others.A10MjtList(mjts, b34.Cp_old.mjt, cpr.mjt_key) + ")";
                                            if (cpr.mjt_key_bpsv != null)
                                                sprava2 += " v bezpodielovom spoluvlastníctve s akcionárom : (" + Others.A10MjtList(mjts, b34.Cp_old.mjt, cpr.mjt_key_bpsv) + ")";
                                        }
                                    }
                                    else
                                    {
                                        opis = "      Akcionár : (" + Others.A10MjtList(mjts, b34.Cp_old.mjt, cpr.mjt_key) +
                                            ")  mal pôvodne registrované CP v počte : " + cpr.pocet.ToString() +
                                            ((cpr.pod_zlm ?? "1/1") == "1/1" ? "" : " s podielom : " + cpr.pod_zlm);
                                        if (cpr.mjt_key_bpsv != null)
                                        {
                                            opis += " v bezpodielovom spoluvlastníctve s akcionárom : (" + Others.A10MjtList(mjts, b34.Cp_old.mjt, cpr.mjt_key_bpsv) + ")";
                                        }
                                    }
                                }
                            }
                            // Mirrors the old-row pass on the new rows. It builds spravaBPS and
                            // sprava2BPS and looks up names in Cp's mjt list instead of Cp_old's.
                            foreach (CPRow cpr in own_new.cprow)
                            {
                                if (cpr.mjt_key == mjt_key || cpr.mjt_key_bpsv == mjt_key)
                                {
                                    if (spravaBPS.Length == 0)
                                    {
                                        spravaBPS = "      Uvedený akcionár mal po zmene registrované CP v počte : " + cpr.pocet.ToString() +
                                            ((cpr.pod_zlm ?? "1/1") == "1/1" ? "" : " s podielom : " + cpr.pod_zlm);
                                        if (cpr.mjt_key_bpsv != null)
                                            if (cpr.mjt_key_bpsv == mjt_key)
                                                spravaBPS += " v bezpodielovom spoluvlastníctve s akcionárom : (" + Others.A10MjtList(mjts, b34.Cp.mjt, cpr.mjt_key) + ")";
                                            else
                                                spravaBPS += " v bezpodielovom spoluvlastníctve s akcionárom : (" + Others.A10MjtList(mjts, b34.Cp.mjt, cpr.mjt_key_bpsv) + ")";
                                    }
                                    else
                                    {
                                        spravaBPS = spravaBPS + " a podielom : " + (cpr.pod_zlm ?? "1/1") + " na tom istom vlastníctve";
                                        if (cpr.mjt_key_bpsv != null)
                                            if (cpr.mjt_key_bpsv == mjt_key)
                                                spravaBPS += " v bezpodielovom spoluvlastníctve s akcionárom : (" + Others.A10MjtList(mjts, b34.Cp.mjt, cpr.mjt_key) + ")";
                                            else
                                                spravaBPS += " v bezpodielovom spoluvlastníctve s akcionárom : (" + Others.A10MjtList(mjts, b34.Cp.mjt, cpr.mjt_key_bpsv) + ")";
                                    }
                                }
                                else
                                {
                                    if (in_new || spravaBPS.Length != 0)
                                    {
                                        if (sprava2BPS.Length == 0)
                                        {
                                            sprava2BPS = "        spolu s podielom : " + (cpr.pod_zlm ?? "1/1") +
                                                       " akcionára : (" +
                                                        Others.A10MjtList(mjts, b34.Cp.mjt, cpr.mjt_key) + ")";
                                            if (cpr.mjt_key_bpsv != null)
                                                sprava2BPS += " v bezpodielovom spoluvlastníctve s akcionárom : (" + Others.A10MjtList(mjts, b34.Cp.mjt, cpr.mjt_key_bpsv) + ")";
                                        }
                                        else
                                        {
                                            sprava2BPS = sprava2BPS + " a podielom : " + (cpr.pod_zlm ?? "1/1") +
                                                       " akcionára : (" +
                                                        Others.A10MjtList(mjts, b34.Cp.mjt, cpr.mjt_key) + ")";
                                            if (cpr.mjt_key_bpsv != null)
                                                sprava2BPS += " v bezpodielovom spoluvlastníctve s akcionárom : (" + Others.A10MjtList(mjts, b34.Cp.mjt, cpr.mjt_key_bpsv) + ")";
                                        }
                                    }
                                    else
                                    {
                                        spravaBPS = "      Akcionár : (" + Others.A10MjtList(mjts, b34.Cp.mjt, cpr.mjt_key) +
                                            ")  mal po zmene registrované CP v počte : " + cpr.pocet.ToString() +
                                            ((cpr.pod_zlm ?? "1/1") == "1/1" ? "" : " s podielom : " + cpr.pod_zlm);
                                        if (cpr.mjt_key_bpsv != null)
                                        {
                                            spravaBPS += " v bezpodielovom spoluvlastníctve s akcionárom : (" + Others.A10MjtList(mjts, b34.Cp.mjt, cpr.mjt_key_bpsv) + ")";
                                        }
                                    }
                                }
                            }
                        }
                        // opis is added even when empty, and sprava2BPS only when spravaBPS is
                        // present.
                        report.Add("    " + Zmn(ref z_indx) + sprava);
                        report.Add(opis);
                        if (sprava2.Length != 0)
                            report.Add(sprava2);
                        if (spravaBPS.Length != 0)
                        {
                            report.Add(spravaBPS);
                            if (sprava2BPS.Length != 0)
                                report.Add(sprava2BPS);
                        }
                    }
                }
                // Holder details are fetched only when is_mjt_udj is true. Otherwise a notice is
                // appended to the heading line.
                if (report.Count > 0 && mjts.Count > 0)
                {
                    report.Add("  Údaje dotknutých akcionárov : " + (is_mjt_udj.IsTrue ? "" : " .. údaje druhých osôb nie sú zverejnené .."));
                    if (is_mjt_udj.IsTrue)
                        report.AddRange(Others.A10AddMjt(cnn, mjts, b34.Slz.tm_slz));
                }
            }
            catch(Exception e)
            {
                // The exception is logged and turned into a report line, so PutA10Desc still runs
                // with whatever lines were collected before the failure.
                Trace tr = new Trace("c02_A10Desc", (int)Trace.State.Exception, "exception ..", null, e);
                tr.Log();
                report.Add("Pri vytvorení výpisu sa vyskytla chyba : " + e.Message);
            }

            return Others.PutA10Desc(cnn, report);
        }

        /// <summary>
        /// Returns -1 outside SQL Server. For each ownership pair it writes an old line and a new
        /// line that list holders by their position in mjts, followed by their details. Empty or
        /// unequal ownership counts produce a one-line error report and return early.
        /// </summary>
        [Microsoft.SqlServer.Server.SqlProcedure]
        public static SqlInt32 b34_A05Desc(B34 b34, SqlBoolean is_cp_cis)
        {
            if (!Microsoft.SqlServer.Server.SqlContext.IsAvailable)
                return -1;

            List<string> report = new List<string>();
            SqlConnection cnn = new SqlConnection("context connection=true");
            try
            {
                CP cpNew = b34.Cp, cpOld = b34.Cp_old;
                if (cpNew.cpown.Count == 0)
                {
                    report.Add("Chyba dát služby : CP new owns == 0 ");
                    return Others.PutA10Desc(cnn, report);
                }
                if (cpOld.cpown.Count == 0)
                {
                    report.Add("Chyba dát služby : CP old owns == 0 ");
                    return Others.PutA10Desc(cnn, report);
                }
                if (cpOld.cpown.Count != cpNew.cpown.Count)
                {
                    report.Add("Chyba dát služby : count of new owns != old owns ");
                    return Others.PutA10Desc(cnn, report);
                }

                List<Mjt> mjts = new List<Mjt>();
                for (int i = 0; i < cpOld.cpown.Count; i++)
                {
                    string skupina = "";
                    CPOwn own_old = cpOld.cpown[i], own_new = cpNew.cpown[i];
                    // Any row with an mjt_key_bpsv adds the BPS note, and more than one row adds
                    // the PS note, joined by "; " when both apply.
                    if (own_old.cprow.Where(x => x.mjt_key_bpsv != null).Count() > 0)
                        skupina = " [Poz.: BPS-bezpodielové spoluvlastníctvo manželov";
                    if (own_old.cprow.Count() > 1)
                        skupina = skupina.Length == 0 ? " [Poz.: PS-podielové spoluvlastníctvo" : skupina + "; PS - podielové spoluvlastníctvo";
                    skupina = skupina.Length == 0 ? "" : skupina + "]";
                    string mjtjoined = "";
                    foreach (CPRow cpr in own_old.cprow)
                    {
                        string mjtcls = "";
                        int j = Others.A10MjtList(mjts, cpOld.mjt, cpr.mjt_key);
                        // A10MjtList returns a 1-based position in mjts, hence j-1. The old side
                        // marks only ci.mjt_reg_upd, and the new side also marks ci.mjt_reg_new.
                        if (mjts[j-1].reg_opt == ci.mjt_reg_upd)
                            mjtcls = "Akcionár (" + j.ToString() + " +zmena reg.)";
                        else
                            mjtcls = "Akcionár (" + j.ToString() + ")";
                        string mjtclsS = "";
                        if (cpr.mjt_key_bpsv != null)
                        {
                            j = Others.A10MjtList(mjts, cpOld.mjt, cpr.mjt_key_bpsv);

                            if (mjts[j-1].reg_opt == ci.mjt_reg_upd)
                                mjtclsS = " a (" + j.ToString() + " +zmena reg.) v BPS" + ((cpr.pod_zlm ?? "1/1") == "1/1" ? "" : " ,spolu");
                            else
                                mjtclsS = " a (" + j.ToString() + ") v BPS" + ((cpr.pod_zlm ?? "1/1") == "1/1" ? "" : " ,spolu");
                        }
                        mjtjoined = mjtjoined + (mjtjoined.Length == 0 ? "" : ", ") + mjtcls + mjtclsS + ((cpr.pod_zlm ?? "1/1") == "1/1" ? "" : " s podielom (PS) : " + cpr.pod_zlm);
                    }
                    // The count shown is the first row's pocet. An ownership with no rows makes
                    // cprow[0] throw, and the catch below reports it.
                    report.Add("  Pôvodný počet CP : " + own_old.cprow[0].pocet.ToString() + " pre : " + mjtjoined + skupina);

                    skupina = "";
                    if (own_new.cprow.Where(x => x.mjt_key_bpsv != null).Count() > 0)
                        skupina = " [Poz.: BPS-bezpodielové spoluvlastníctvo manželov";
                    if (own_new.cprow.Count() > 1)
                        skupina = skupina.Length == 0 ? " [Poz.: PS-podielové spoluvlastníctvo" : skupina + "; PS - podielové spoluvlastníctvo";
                    skupina = skupina.Length == 0 ? "" : skupina + "]";
                    mjtjoined = "";
                    foreach (CPRow cpr in own_new.cprow)
                    {
                        string mjtcls = "";
                        int j = Others.A10MjtList(mjts, cpNew.mjt, cpr.mjt_key);
                        if (mjts[j-1].reg_opt == ci.mjt_reg_upd)
                            mjtcls = "Akcionár (" + j.ToString() + " +zmena reg.)";
                        else if (mjts[j-1].reg_opt == ci.mjt_reg_new)
                            mjtcls = "Akcionár (" + j.ToString() + " +nová reg.)";
                        else
                            mjtcls = "Akcionár (" + j.ToString() + ")";
                        string mjtclsS = "";
                        if (cpr.mjt_key_bpsv != null)
                        {
                            j = Others.A10MjtList(mjts, cpNew.mjt, cpr.mjt_key_bpsv);

                            if (mjts[j-1].reg_opt == ci.mjt_reg_upd)
                                mjtclsS = " a (" + j.ToString() + " +zmena reg.) v BPS" + ((cpr.pod_zlm ?? "1/1") == "1/1" ? "" : " ,spolu");
                            else if (mjts[j-1].reg_opt == ci.mjt_reg_new)
                                mjtclsS = " a (" + j.ToString() + " +nová reg.) v BPS" + ((cpr.pod_zlm ?? "1/1") == "1/1" ? "" : " ,spolu");
                            else
                                mjtclsS = " a (" + j.ToString() + ") v BPS" + ((cpr.pod_zlm ?? "1/1") == "1/1" ? "" : " ,spolu");
                        }
                        mjtjoined = mjtjoined + (mjtjoined.Length == 0 ? "" : ", ") + mjtcls + mjtclsS + ((cpr.pod_zlm ?? "1/1") == "1/1" ? "" : " s podielom (PS) : " + cpr.pod_zlm);
                    }
                    report.Add("  Nový počet CP : " + own_new.cprow[0].pocet.ToString() + " pre : " + mjtjoined + skupina);
                    if (report.Count > 0 && mjts.Count > 0)
                        report.AddRange(Others.A10AddMjt(cnn, mjts, b34.Slz.tm_slz));
                    // Clearing mjts after each ownership restarts the holder numbering at 1, so
                    // each ownership's holder details follow its own two lines.
                    mjts.Clear();
                }
            }
            catch(Exception e)
            {
                Trace tr = new Trace("c02_B34Desc", (int)Trace.State.Exception, "exception ..", null, e);
                tr.Log();
                report.Add("Pri vytvorení výpisu sa vyskytla chyba : " + e.Message);
            }

            // Reached on success and after a caught exception alike, so the collected report is
            // always handed to PutA10Desc.
            return Others.PutA10Desc(cnn, report);
        }
    }
}
