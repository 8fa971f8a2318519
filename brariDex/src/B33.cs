/*
 * Defines B33, a SQL Server CLR user-defined type holding a Slz record and two CP holding
 * snapshots: Cp_old, read as the state before a change, and Cp, the state after it. Serialization
 * goes through the base class: Write and Read handle the base header first, then the three parts
 * in a fixed order, and skip the parts when the value is null. PripisanyPocetCP compares total
 * counts across the two snapshots. Two stored procedures pair old and new owner groups by list
 * index and build Slovak description lines. They can append shareholder details, then pass the
 * list to Others.PutA10Desc over the context connection.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.Data;
using System.Data.SqlClient;
using System.Data.SqlTypes;
using Microsoft.SqlServer.Server;

namespace brariDex
{
    /// <summary>
    /// UserDefined format means SQL Server stores the bytes produced by Write. IsByteOrdered makes
    /// comparisons and indexes use those raw bytes, so changing the write order changes sort order.
    /// MaxByteSize -1 removes the 8000-byte limit.
    /// </summary>
    [Serializable]
    [Microsoft.SqlServer.Server.SqlUserDefinedType(Format.UserDefined, IsByteOrdered = true, MaxByteSize = -1, IsFixedLength = false)]
    // B33
    public class B33 : eLCPRoot, INullable, IBinarySerialize
    {
        // Constructor
        public B33() : base(Class_id)
        {
        }

        /// <summary>
        /// Passes the B33 class id to the base like the parameterless constructor, then sets the
        /// null flag explicitly.
        /// </summary>
        public B33(bool isnull) : base(Class_id)
        {
            is_null = isnull;
        }

        //
        // IsNull
        //
        public bool IsNull
        {
            get
            {
                return this.is_null;
            }
            set
            {
                this.is_null = value;
            }
        } // IsNull


        //
        //Null
        //
        public static B33 Null
        {
            // Builds a fresh instance through the parameterless constructor on every call, so
            // callers never share one Null object.
            get
            {
                return new B33();
            }
        } // Null


        //
        // Parse
        //
        public static B33 Parse(SqlString s)
        {
            // A SQL NULL input maps to the Null instance.
            if (s.IsNull)
                return Null;

            // The text content of s is not read. A non-null input yields an instance marked
            // non-null with the default Slz, Cp and Cp_old parts.
            var u = new B33();
            u.is_null = false;
            return u;
        } // Parse


        //
        // ToString
        //
        [return: Microsoft.SqlServer.Server.SqlFacet(MaxSize = -1)]
        public override string ToString()
        {
            if (this.IsNull)
                return "B33:[null]";

            // Cp and Cp_old are concatenated with no separator between them; only Slz is followed
            // by a newline. The SqlFacet MaxSize -1 lets the result exceed 4000 characters.
            return "B33:[" + Slz.ToString() + "\n" + Cp.ToString() + Cp_old.ToString() + "]";
        } // ToString


        public override void Write(BinaryWriter w)
        {
            // The base header always goes first, even for a null value, so Read can restore the
            // null flag and class id before deciding whether a payload follows.
            base.Write(w);
            if (this.is_null)
                return;

            this.SaveToBinary(w);
        }

        /// <summary>
        /// Mirrors Write. After base.Read sets class_id and is_null, the payload is loaded only
        /// when the stream belongs to a B33 and the value is not null.
        /// </summary>
        public override void Read(BinaryReader r)
        {
            base.Read(r);
            // A stream whose header carries another class id stops here and leaves Slz, Cp and
            // Cp_old at their current values.
            if (class_id != eLCPRoot.classID.B33)
                return;
            if (this.is_null)
                return;

            LoadFromBinary(r);
        }

        /// <summary>
        /// The order Slz, Cp, Cp_old must match LoadFromBinary exactly. With IsByteOrdered it also
        /// decides how stored values compare.
        /// </summary>
        protected override void SaveToBinary(BinaryWriter w)
        {
            Slz.Write(w);
            Cp.Write(w);
            Cp_old.Write(w);
        }

        /// <summary>
        /// Reads the parts in the same order SaveToBinary wrote them; any reordering would misalign
        /// the stream.
        /// </summary>
        protected override void LoadFromBinary(BinaryReader r)
        {
            Slz.Read(r);
            Cp.Read(r);
            Cp_old.Read(r);
        }


        /// <summary>
        /// Sealed so types deriving from B33 cannot replace how the Slz part is exposed.
        /// </summary>
        public sealed override Slz GetSlz()
        {
            return Slz;
        }

        /// <summary>
        /// CopyTo carries over the base state. Each part is then replaced with its own Duplicate()
        /// result instead of the original reference, so later SetSlz or SetCP calls on the copy do
        /// not rebind the source's fields.
        /// </summary>
        public override eLCPRoot Duplicate()
        {
            var a = new B33();
            CopyTo(a);

            a.Slz = (Slz)Slz.Duplicate();
            a.Cp = (CP)Cp.Duplicate();
            a.Cp_old = (CP)Cp_old.Duplicate();
            return a;
        }

        /// <summary>
        /// Returns this so setters can be chained, e.g. new
        /// B33().SetSlz(s).SetCP(cp).SetCP_old(old).
        /// </summary>
        public B33 SetSlz(Slz slz)
        {
            Slz = slz;
            return this;
        }

        public B33 SetCP(CP cp)
        {
            Cp = cp;
            return this;
        }

        public B33 SetCP_old(CP cp)
        {
            Cp_old = cp;
            return this;
        }


        /// <summary>
        /// Sums GetPocetCP over every owner group in Cp_old and in Cp, then returns the new total
        /// minus the old. Example: old groups 100 and 50, new groups 120 and 50 give 170 - 150 =
        /// 20. With no groups in either snapshot the result is 0. The sums use lifted nullable
        /// arithmetic, so a null term makes the result null.
        /// </summary>
        public long? PripisanyPocetCP()
        {
            long? a = 0;
            long? b = 0;

            foreach (CPOwn v in Cp_old.cpown)
            {
                a = a + v.GetPocetCP();
            }

            foreach (CPOwn v in Cp.cpown)
            {
                b = b + v.GetPocetCP();
            }

            return b - a;
        } // PripisanyPocetCP

        /// <summary>
        /// Advances the shared change counter and returns a prefix for the next change heading. The
        /// first call (z becomes 1) returns an empty string. Later calls return "[ZMENA: 2] ",
        /// "[ZMENA: 3] " and so on, so a single change gets no number.
        /// </summary>
        private static string Zmn(ref int z)
        {
            z = z + 1;
            if (z == 1)
                return "";
            return "[ZMENA: " + z.ToString() + "] ";
        }


        [Microsoft.SqlServer.Server.SqlProcedure]
        public static SqlInt32 b33_A10Desc(B33 b33
           , long? mjt_key
           , SqlBoolean is_mjt_udj
           , SqlBoolean is_cp_cis
       )
        {
            // Outside a SQL Server CLR context the context connection cannot be opened, so the
            // procedure returns -1 without producing any output.
            if (!SqlContext.IsAvailable)
                return -1;

            SqlConnection conn = new SqlConnection("context connection=true");
            List<string> lst = new List<string>();
            string[] vals;
            try
            {
                // Looks up the code-table entry "citypregcp" for the issue's registration type.
                // The header describes only the first issue of the first emission entry in Cp, and
                // vals[0] is the looked-up text.
                Others.GetCisValue(conn, new string[] { "citypregcp" }, new string[] { b33.Cp.emt[0].ems[0].typregcp.ToString() }, out vals);

                lst.Add("  Číslo emisie : " + b33.Cp.emt[0].ems[0].isin + "  [Počet CP emisie : " + b33.Cp.emt[0].ems[0].pocet.ToString() +
                    " ,  Menovitá hodnota : " + b33.Cp.emt[0].ems[0].mnhd + " " + b33.Cp.emt[0].ems[0].mnhd_mena + " (" + vals[0] + ") ]");


                // z counts the change blocks emitted for this shareholder and feeds Zmn. mjtLst
                // collects shareholder references across all blocks; it is passed to every
                // A10MjtList call and later to A10AddMjt.
                int z = 0;
                List<Mjt> mjtLst = new List<Mjt>();
                // Old and new owner groups are paired by index, so Cp.cpown must have at least as
                // many entries as Cp_old.cpown and position i must mean the same holding in both.
                for (int i = 0; i < b33.Cp_old.cpown.Count; i++)
                {
                    CPOwn old_owns = b33.Cp_old.cpown[i];
                    CPOwn new_own = b33.Cp.cpown[i];

                    bool is_in_old = false;
                    bool is_in_new = false;

                    // The shareholder counts as present in a group when it is either the main
                    // owner of a row (mjt_key) or the spouse in joint marital ownership
                    // (mjt_key_bpsv).
                    foreach (CPRow oCpR in old_owns.cprow)
                    {
                        if (oCpR.mjt_key == mjt_key)
                        {
                            is_in_old = true;
                            break;
                        }

                        if (oCpR.mjt_key_bpsv == mjt_key)
                        {
                            is_in_old = true;
                            break;
                        }
                    }

                    foreach (CPRow nCpR in new_own.cprow)
                    {
                        if (nCpR.mjt_key == mjt_key)
                        {
                            is_in_new = true;
                            break;
                        }

                        if (nCpR.mjt_key_bpsv == mjt_key)
                        {
                            is_in_new = true;
                            break;
                        }
                    }

                    // Groups that involve neither side of mjt_key are skipped, and z does not
                    // advance for them.
                    if (is_in_new || is_in_old)
                    {
                        // pzmn is the original holding line, prvy lists co-owners in the old
                        // group, druhy is the holding line after the change and ndruhy lists
                        // co-owners in the new group.
                        string pzmn = "";
                        string prvy = "";
                        string nprvy = "";
                        string druhy = "";
                        string ndruhy = "";
                        // When IsLike reports the two groups as the same ownership, only the count
                        // differs. The text states old and new totals and describes the old rows,
                        // and druhy and ndruhy stay empty.
                        if (old_owns.IsLike(new_own))
                        {
                            nprvy = "Uvedenému akcionárovi bol zmenený počet cenných papierov z " + old_owns.GetPocetCP().ToString() +
                                " na " + new_own.GetPocetCP().ToString();

                            foreach (CPRow o in old_owns.cprow)
                            {
                                // Rows not involving the shareholder become co-owners in prvy. The
                                // first starts the phrase and the rest are appended with " a
                                // podielom"; a missing share is shown as "1/1".
                                if ((o.mjt_key != mjt_key) && (o.mjt_key_bpsv != mjt_key))
                                {
                                    if (prvy.Length == 0)
                                    {
                                        prvy = "        spolu s podielom : " + (o.pod_zlm ?? "1/1") + " pre akcionára : (" + Others.A10MjtList(mjtLst, b33.Cp_old.mjt, o.mjt_key) + ")";
                                        if (o.mjt_key_bpsv != null)
                                            prvy += " v bezpodielovom spoluvlastníctve s akcionárom : (" + Others.A10MjtList(mjtLst, b33.Cp_old.mjt, o.mjt_key_bpsv) + ")";
                                    }
                                    else
                                    {
                                        prvy += " a podielom : " + (o.pod_zlm ?? "1/1") + " pre akcionára : (" + Others.A10MjtList(mjtLst, b33.Cp_old.mjt, o.mjt_key) + ")";
                                        if (o.mjt_key_bpsv != null)
                                            prvy += " v bezpodielovom spoluvlastníctve s akcionárom : (" + Others.A10MjtList(mjtLst, b33.Cp_old.mjt, o.mjt_key_bpsv) + ")";
                                    }
                                    continue;
                                }
                                // The first row involving the shareholder starts pzmn with its
                                // count. A share of null or "1/1" is omitted as whole ownership,
                                // and later rows for the same shareholder append only their share.
                                if (pzmn.Length == 0)
                                {
                                    pzmn = "      Uvedený akcionár mal pôvodne registrované CP v počte : " + o.pocet +
                                        ((o.pod_zlm == null || o.pod_zlm == "1/1") ? "" : " s podielom : " + o.pod_zlm);
                                    if (o.mjt_key_bpsv != null)
                                    {
                                        // When the shareholder is the spouse on this row, the
                                        // partner to name is the main owner, mjt_key; otherwise it
                                        // is the spouse key.
                                        if (o.mjt_key_bpsv == mjt_key)
                                            pzmn += " v bezpodielovom spoluvlastníctve s akcionárom : (" + Others.A10MjtList(mjtLst, b33.Cp_old.mjt, o.mjt_key) + ")";
                                        else
                                            pzmn += " v bezpodielovom spoluvlastníctve s akcionárom : (" + Others.A10MjtList(mjtLst, b33.Cp_old.mjt, o.mjt_key_bpsv) + ")";
                                    }
                                }
                                else
                                {
                                    pzmn += " a podielom : " + (o.pod_zlm ?? "1/1") + " na tom istom vlastníctve";
                                    if (o.mjt_key_bpsv != null)
                                    {
                                        if (o.mjt_key_bpsv == mjt_key)
                                            pzmn += " v bezpodielovom spoluvlastníctve s akcionárom : (" + Others.A10MjtList(mjtLst, b33.Cp_old.mjt, o.mjt_key) + ")";
                                        else
                                            pzmn += " v bezpodielovom spoluvlastníctve s akcionárom : (" + Others.A10MjtList(mjtLst, b33.Cp_old.mjt, o.mjt_key_bpsv) + ")";
                                    }
                                }
                            }
                        }
                        else
                        {
                            // Different ownership structure. Both the old rows and the new rows
                            // are described, each against its own snapshot's shareholder table.
                            nprvy = "Registrácia cenných papierov uvedenému akcionárovi bola zmenená ";

                            foreach (CPRow n in old_owns.cprow)
                            {
                                if ((n.mjt_key != mjt_key) && (n.mjt_key_bpsv != mjt_key))
                                {
                                    // If the shareholder was absent from the old group and no line
                                    // has been started, the first foreign row becomes the pzmn
                                    // line under that other holder's name. Every later foreign row
                                    // is then listed in prvy.
                                    if ((is_in_old) || (pzmn.Length > 0))
                                    {
                                        if (prvy.Length == 0)
                                        {
                                            prvy = "        spolu s podielom : " + (n.pod_zlm ?? "1/1") + " akcionára : (" + Others.A10MjtList(mjtLst, b33.Cp_old.mjt, n.mjt_key) + ")";
                                            if (n.mjt_key_bpsv != null)
                                                prvy += " v bezpodielovom spoluvlastníctve s akcionárom : (" + Others.A10MjtList(mjtLst, b33.Cp_old.mjt, n.mjt_key_bpsv) + ")";
                                        }
                                        else
                                        {
                                            prvy += " a podielom : " + (n.pod_zlm ?? "1/1") + " akcionára : (" + Others.A10MjtList(mjtLst, b33.Cp_old.mjt, n.mjt_key) + ")";
                                            if (n.mjt_key_bpsv != null)
                                                prvy += " v bezpodielovom spoluvlastníctve s akcionárom : (" + Others.A10MjtList(mjtLst, b33.Cp_old.mjt, n.mjt_key_bpsv) + ")";
                                        }
                                    }
                                    else
                                    {
                                        pzmn = "      Akcionár : (" + Others.A10MjtList(mjtLst, b33.Cp_old.mjt, n.mjt_key) +
                                            ")  mal pôvodne registrované CP v počte : " + n.pocet +
                                            ((n.pod_zlm == null || n.pod_zlm == "1/1") ? "" : " s podielom : " + n.pod_zlm);
                                        if (n.mjt_key_bpsv != null)
                                            pzmn += " v bezpodielovom spoluvlastníctve s akcionárom : (" + Others.A10MjtList(mjtLst, b33.Cp_old.mjt, n.mjt_key_bpsv) + ")";
                                    }
                                    continue;
                                }
                                if (pzmn.Length == 0)
                                {
                                    pzmn = "      Uvedený akcionár mal pôvodne registrované CP v počte : " + n.pocet +
                                        ((n.pod_zlm == null || n.pod_zlm == "1/1") ? "" : " s podielom : " + n.pod_zlm);
                                    if (n.mjt_key_bpsv != null)
                                    {
                                        if (n.mjt_key_bpsv == mjt_key)
                                            pzmn += " v bezpodielovom spoluvlastníctve s akcionárom : (" + Others.A10MjtList(mjtLst, b33.Cp_old.mjt, n.mjt_key) + ")";
                                        else
                                            pzmn += " v bezpodielovom spoluvlastníctve s akcionárom : (" + Others.A10MjtList(mjtLst, b33.Cp_old.mjt, n.mjt_key_bpsv) + ")";
                                    }
                                }
                                else
                                {
                                    pzmn += " a podielom : " + (n.pod_zlm ?? "1/1") + " na tom istom vlastníctve";
                                    if (n.mjt_key_bpsv != null)
                                    {
                                        if (n.mjt_key_bpsv == mjt_key)
                                            pzmn += " v bezpodielovom spoluvlastníctve s akcionárom : (" + Others.A10MjtList(mjtLst, b33.Cp_old.mjt, n.mjt_key) + ")";
                                        else
                                            pzmn += " v bezpodielovom spoluvlastníctve s akcionárom : (" + Others.A10MjtList(mjtLst, b33.Cp_old.mjt, n.mjt_key_bpsv) + ")";
                                    }
                                }
                            }

                            foreach (CPRow nn in new_own.cprow)
                            {
                                if ((nn.mjt_key != mjt_key) && (nn.mjt_key_bpsv != mjt_key))
                                {
                                    // Mirrors the old-holding logic for the new rows, keyed on
                                    // is_in_new. Lines built from the new holding look up
                                    // shareholders in Cp.mjt, while lines from the old holding use
                                    // Cp_old.mjt.
                                    if (is_in_new || (druhy.Length > 0))
                                    {
                                        if (ndruhy.Length == 0)
                                        {
                                            ndruhy = "        spolu s podielom : " + (nn.pod_zlm ?? "1/1") + " akcionára : (" + Others.A10MjtList(mjtLst, b33.Cp.mjt, nn.mjt_key) + ")";
                                            if (nn.mjt_key_bpsv != null)
                                                ndruhy += " v bezpodielovom spoluvlastníctve s akcionárom : (" + Others.A10MjtList(mjtLst, b33.Cp.mjt, nn.mjt_key_bpsv) + ")";
                                        }
                                        else
                                        {
                                            ndruhy += " a podielom : " + (nn.pod_zlm ?? "1/1") + " akcionára : (" + Others.A10MjtList(mjtLst, b33.Cp.mjt, nn.mjt_key) + ")";
                                            if (nn.mjt_key_bpsv != null)
                                                ndruhy += " v bezpodielovom spoluvlastníctve s akcionárom : (" + Others.A10MjtList(mjtLst, b33.Cp.mjt, nn.mjt_key_bpsv) + ")";
                                        }
                                    }
                                    else
                                    {
                                        druhy = "      Akcionár : (" + Others.A10MjtList(mjtLst, b33.Cp.mjt, nn.mjt_key) +
                                            ")  mal po zmene registrované CP v počte : " + nn.pocet +
                                            ((nn.pod_zlm == null || nn.pod_zlm == "1/1") ? "" : " s podielom : " + nn.pod_zlm);
                                        if (nn.mjt_key_bpsv != null)
                                            druhy += " v bezpodielovom spoluvlastníctve s akcionárom : (" + Others.A10MjtList(mjtLst, b33.Cp.mjt, nn.mjt_key_bpsv) + ")";
                                    }
                                    continue;
                                }
                                if (druhy.Length == 0)
                                {
                                    druhy = "      Uvedený akcionár mal po zmene registrované CP v počte : " + nn.pocet +
                                        ((nn.pod_zlm == null || nn.pod_zlm == "1/1") ? "" : " s podielom : " + nn.pod_zlm);
                                    if (nn.mjt_key_bpsv != null)
                                    {
                                        if (nn.mjt_key_bpsv == mjt_key)
                                            druhy += " v bezpodielovom spoluvlastníctve s akcionárom : (" + Others.A10MjtList(mjtLst, b33.Cp.mjt, nn.mjt_key) + ")";
                                        else
                                            druhy += " v bezpodielovom spoluvlastníctve s akcionárom : (" + Others.A10MjtList(mjtLst, b33.Cp.mjt, nn.mjt_key_bpsv) + ")";
                                    }
                                }
                                else
                                {
                                    druhy += " a podielom : " + (nn.pod_zlm ?? "1/1") + " na tom istom vlastníctve";
                                    if (nn.mjt_key_bpsv != null)
                                    {
                                        if (nn.mjt_key_bpsv == mjt_key)
                                            druhy += " v bezpodielovom spoluvlastníctve s akcionárom : (" + Others.A10MjtList(mjtLst, b33.Cp.mjt, nn.mjt_key) + ")";
                                        else
                                            druhy += " v bezpodielovom spoluvlastníctve s akcionárom : (" + Others.A10MjtList(mjtLst, b33.Cp.mjt, nn.mjt_key_bpsv) + ")";
                                    }
                                }
                            }
                        }

                        // Block layout: a numbered heading, then the original line, then
                        // co-owners. The after-change lines appear only when druhy was built,
                        // which happens only in the differing-structure branch.
                        lst.Add("    " + Zmn(ref z) + nprvy);
                        lst.Add(pzmn);
                        if (prvy.Length > 0)
                            lst.Add(prvy);
                        if (druhy.Length > 0)
                        {
                            lst.Add(druhy);
                            if (ndruhy.Length > 0)
                                lst.Add(ndruhy);
                        }
                    }
                }

                // The shareholder-details section is added only when some shareholder reference
                // was collected. When is_mjt_udj is not true, only a note about withheld personal
                // data is written.
                if ((lst.Count > 0) && (mjtLst.Count > 0))
                {
                    lst.Add("  Údaje dotknutých akcionárov : " + (is_mjt_udj == true ? "" : " .. údaje druhých osôb nie sú zverejnené .."));
                    if (is_mjt_udj == true)
                        lst.AddRange(Others.A10AddMjt(conn, mjtLst, b33.Slz.tm_slz));
                }
            }
            catch (Exception ex)
            {
                // On any exception the error is logged and its message is appended as a final
                // line. The lines built so far are kept and still stored below.
                Trace err = new Trace("c02_A10Desc", (int)Trace.State.Exception, "exception ..", null, ex);
                err.Log();
                lst.Add("Pri vytvorení výpisu sa vyskytla chyba : " + ex.Message);
            }
            // Every path that got past the context check ends here, so the built lines, including
            // an error line, are always handed to PutA10Desc.
            return Others.PutA10Desc(conn, lst);
        }


        /// <summary>
        /// Describes every owner group pair in order, not only those touching one shareholder. Each
        /// change lists the original and new holders with annotations, followed by details of all
        /// shareholders referenced.
        /// </summary>
        [Microsoft.SqlServer.Server.SqlProcedure]
        public static SqlInt32 b33_A05Desc(B33 b33
     , SqlBoolean is_cp_cis
    )
        {
            if (!SqlContext.IsAvailable)
                return -1;

            SqlConnection conn = new SqlConnection("context connection=true");
            List<string> lst = new List<string>();
            try
            {
                CP cp = b33.Cp;
                CP cp_old = b33.Cp_old;

                // These checks guarantee both snapshots are non-empty and equally long before the
                // loop indexes cp.cpown[i]. Each failure writes one error line and returns early
                // through PutA10Desc.
                if (cp.cpown.Count == 0)
                {
                    lst.Add("Chyba dát služby : CP new owns == 0 ");
                    return Others.PutA10Desc(conn, lst);
                }
                if (cp_old.cpown.Count == 0)
                {
                    lst.Add("Chyba dát služby : CP old owns == 0 ");
                    return Others.PutA10Desc(conn, lst);
                }
                if (cp_old.cpown.Count != cp.cpown.Count)
                {
                    lst.Add("Chyba dát služby : count of new owns != old owns ");
                    return Others.PutA10Desc(conn, lst);
                }

                List<Mjt> mjtLst = new List<Mjt>();
                for (int i = 0; i < cp_old.cpown.Count; i++)
                {
                    CPOwn nCpOwn = cp.cpown[i];
                    CPOwn oCpOwn = cp_old.cpown[i];

                    // Change numbers are 1-based: the first pair prints "Zmena číslo : 1".
                    lst.Add("Zmena číslo : " + (i + 1));
                    string bpx = "";
                    // The note mentions joint marital ownership when any row has a spouse key, and
                    // shared ownership when the group has more than one row. Example: two rows,
                    // one with a spouse, yield " [Poz.: BPS-...; PS - ...]".
                    if (oCpOwn.cprow.Where(aaa => aaa.mjt_key_bpsv != null).Count() > 0)
                        bpx = " [Poz.: BPS-bezpodielové spoluvlastníctvo manželov";

                    if (oCpOwn.cprow.Count() > 1)
                        bpx = (bpx.Length == 0 ? " [Poz.: PS-podielové spoluvlastníctvo" : bpx + "; PS - podielové spoluvlastníctvo");

                    bpx = (bpx.Length == 0 ? "" : bpx + "]");
                    string slst = "";
                    foreach (CPRow cpr in oCpOwn.cprow)
                    {
                        // Each row renders as the holder, then the spouse with "v BPS" when
                        // present. ",spolu" is added only when a partial share follows; a null or
                        // "1/1" share counts as whole and is omitted.
                        slst += (slst.Length == 0 ? "" : ", ") + "Akcionár (" + Others.A10MjtList(mjtLst, cp_old.mjt, cpr.mjt_key) + ")" +
                            (cpr.mjt_key_bpsv != null ? " a (" + Others.A10MjtList(mjtLst, cp_old.mjt, cpr.mjt_key_bpsv) + ") v BPS" + (cpr.pod_zlm == null || cpr.pod_zlm == "1/1" ? "" : " ,spolu") : "") +
                            ((cpr.pod_zlm == null || cpr.pod_zlm == "1/1") ? "" : " s podielom (PS) : " + cpr.pod_zlm);
                    }
                    // The count shown is that of the first row only. A group with no rows makes
                    // cprow[0] throw, which the catch turns into an error line.
                    lst.Add("  Pôvodný počet CP : " + oCpOwn.cprow[0].pocet + " pre : " +
                        slst + bpx);

                    // Repeats the annotation for the new group, resolving shareholders against
                    // cp.mjt instead of cp_old.mjt.
                    bpx = "";
                    if (nCpOwn.cprow.Where(aaa => aaa.mjt_key_bpsv != null).Count() > 0)
                        bpx = " [Poz.: BPS-bezpodielové spoluvlastníctvo manželov";

                    if (nCpOwn.cprow.Count() > 1)
                        bpx = (bpx.Length == 0 ? " [Poz.: PS-podielové spoluvlastníctvo" : bpx + "; PS - podielové spoluvlastníctvo");

                    bpx = (bpx.Length == 0 ? "" : bpx + "]");
                    string llst = "";
                    foreach (CPRow cpr in nCpOwn.cprow)
                    {
                        llst += (llst.Length == 0 ? "" : ", ") + "Akcionár (" +
                            Others.A10MjtList(mjtLst, cp.mjt, cpr.mjt_key) +
                            ")" + (cpr.mjt_key_bpsv != null ? " a (" + Others.A10MjtList(mjtLst, cp.mjt, cpr.mjt_key_bpsv) + ") v BPS" + (cpr.pod_zlm == null || cpr.pod_zlm == "1/1" ? "" : " ,spolu") : "") +
                            ((cpr.pod_zlm == null || cpr.pod_zlm == "1/1") ? "" : " s podielom (PS) : " + cpr.pod_zlm);
                    }
                    lst.Add("  Nový počet CP : " + nCpOwn.cprow[0].pocet + " pre : " +
                        llst + bpx);
                }
                // Unlike b33_A10Desc, there is no flag here: shareholder details are always
                // appended when any shareholder was referenced.
                if ((lst.Count > 0) && (mjtLst.Count > 0))
                {
                    lst.Add("  Údaje dotknutých akcionárov : ");
                    lst.AddRange(Others.A10AddMjt(conn, mjtLst, b33.Slz.tm_slz));
                }
            }
            catch (Exception ex)
            {
                Trace err = new Trace("c02_B34Desc", (int)Trace.State.Exception, "exception ..", null, ex);
                err.Log();
                lst.Add("Pri vytvorení výpisu sa vyskytla chyba : " + ex.Message);
            }
            return Others.PutA10Desc(conn, lst);
        }

        #region Constantns
        /// <summary>
        /// Passed to the base constructor and compared by Read to recognise a B33 stream.
        /// </summary>
        public const int Class_id = classID.B33;
        #endregion
        #region Fields
        /// <summary>
        /// All three parts start as their types' Null objects, so a new B33 can be serialized or
        /// printed before any setter runs.
        /// </summary>
        public Slz Slz = Slz.Null;
        public CP Cp = CP.Null;
        /// <summary>
        /// Cp_old is the before-change snapshot, compared with Cp by PripisanyPocetCP and described
        /// as the original state by both procedures.
        /// </summary>
        public CP Cp_old = CP.Null;
        #endregion
    }

}
