/*
 * Holds one transfer record as two parallel lists of ownership states, Cp_old (before) and Cp
 * (after), together with a header and an error list, and stores it as a SQL Server user-defined
 * type. Write and Read lay the bytes out as the base header, then Slz, then both lists and then
 * Err, and the two must keep that same order. The accessor and setter methods edit single entries
 * by index, and SetMjtKey rewrites one party key across both lists and the errors. GetCPMinus and
 * GetCPPlus reduce each index to what was given up and what was gained. CheckCP and CheckCPCIS
 * validate the record, and the two static SQL procedures turn it into text lines and pass them to
 * Others.PutA10Desc.
 */
namespace brariDex
{
    using System;
    using System.Data.SqlTypes;
    using System.Data.SqlClient;
    using Microsoft.SqlServer.Server;
    using System.Xml.Serialization;
    using System.Runtime.Serialization.Formatters.Binary;
    using System.Runtime.Serialization;
    using System.IO;
    using System.Collections.Generic;
    using System.Linq;

    /// <summary>
    /// With Format.UserDefined, SQL Server gets the bytes only through the IBinarySerialize Write
    /// and Read overrides below, and MaxByteSize=-1 removes the fixed size cap.
    /// </summary>
    [Serializable]
    [Microsoft.SqlServer.Server.SqlUserDefinedType(Microsoft.SqlServer.Server.Format.UserDefined, IsByteOrdered=true, MaxByteSize=-1, IsFixedLength = false)]
    public class B03 : eLCPRoot, INullable, IBinarySerialize
    {
        /// <summary>
        /// The type id passed to the base constructor. Read also checks it, so a stored value with
        /// another id loads no payload.
        /// </summary>
        public const int Class_id = classID.B03;
        /// <summary>
        /// The record header. It is serialized first, and b03_A10Desc and b03_A05Desc read its
        /// tm_slz value when they fetch party details.
        /// </summary>
        public Slz Slz = Slz.Null;
        /// <summary>
        /// The ownership state before each transfer, one CP per transfer. CheckCP and GetCPMinus
        /// expect exactly one cpown in each entry.
        /// </summary>
        public List<CP> Cp_old = new List<CP>();
        /// <summary>
        /// The ownership state after each transfer, kept by index in step with Cp_old. CheckCP
        /// reports an error when the two counts differ, and SetMjtKey and both SQL procedures index
        /// Cp with each Cp_old index.
        /// </summary>
        public List<CP> Cp = new List<CP>();
        /// <summary>
        /// Errors collected for this record. CheckCP appends to this same instance when it is
        /// non-null, and SetErrList can replace it.
        /// </summary>
        public BErrList Err = new BErrList(false);

        public B03()
            : base(Class_id)
        {
        }

        /// <summary>
        /// Lets the caller set the null flag directly. The parameterless constructor leaves the
        /// flag as the base sets it.
        /// </summary>
        public B03(bool isnull)
            : base(Class_id)
        {
            is_null = isnull;
        }

        public bool IsNull
        {
            get { return is_null; }
            set { is_null = value; }
        }

        /// <summary>
        /// Each read builds a new instance through the parameterless constructor, so callers never
        /// share one object.
        /// </summary>
        public static B03 Null
        {
            get
            {
                return new B03();
            }
        }

        /// <summary>
        /// Only the SQL null state of the input is used. Any non-null string yields an empty,
        /// non-null record with no CP entries.
        /// </summary>
        public static B03 Parse(SqlString s)
        {
            if (s.IsNull)
            {
                return Null;
            }
            else
            {
                B03 p = new B03();
                p.is_null = false;
                return p;
            }
        }

        /// <summary>
        /// The two lists are printed as "(ix:n cp:...)" entries, with Cp_old before Cp, then Slz
        /// and Err. The facet lets SQL return text longer than the default string limit.
        /// </summary>
        [return: SqlFacet(MaxSize = -1)]
        public override string ToString()
        {
            if (this.is_null)
                return "B03:[null]";

            string scp = @"CPold:";
            for (int i = 0; i < Cp_old.Count; i++)
            {
                scp += "(ix:" + i.ToString() + " cp:" + Cp_old[i].ToString() + ")\n";
            }
            scp += "\nCPnew:";
            for (int i = 0; i < Cp.Count; i++)
            {
                scp += "(ix:" + i.ToString() + " cp:" + Cp[i].ToString() + ")\n";
            }

            return "B03:[" + Slz.ToString() + "\n" + scp + Err.ToString() + "]";
        }

        /// <summary>
        /// The base header is always written, and the payload only when the record is not null.
        /// Read relies on this by stopping after the header when is_null is set.
        /// </summary>
        public override void Write(BinaryWriter w)
        {
            base.Write(w);
            if (is_null)
                return;
            SaveToBinary(w);
        }

        /// <summary>
        /// The base header is read first, so class_id and is_null are set before the payload is
        /// read.
        /// </summary>
        public override void Read(BinaryReader r)
        {
            base.Read(r);
            // A stored value from a different class stops after the header and leaves the default
            // empty lists in place.
            if (class_id != classID.B03)
                return;
            if (is_null)
                return;
            LoadFromBinary(r);
        }
        /// <summary>
        /// The order Slz, Cp_old, Cp, Err must match LoadFromBinary exactly, because the lists are
        /// written straight to the base stream between the BinaryWriter calls.
        /// </summary>
        protected override void SaveToBinary(BinaryWriter w)
        {
            Slz.Write(w);

            // dynamicke do serialize cp_old
            IFormatter formatter_cp_old = new BinaryFormatter();
            // BinaryFormatter writes the whole List<CP> graph into the underlying stream, so the
            // writer and the formatter share one byte position.
            formatter_cp_old.Serialize(w.BaseStream, Cp_old);

            IFormatter formatter_cp = new BinaryFormatter();
            formatter_cp.Serialize(w.BaseStream, Cp);

            Err.Write(w);
        }

        /// <summary>
        /// Reads back in the same order SaveToBinary writes. Each list is read by its own
        /// BinaryFormatter call from the shared base stream.
        /// </summary>
        protected override void LoadFromBinary(BinaryReader r)
        {
            Slz.Read(r);

            // desrialize dynamic cp_old
            IFormatter formatter_cp_old = new BinaryFormatter();
            // UdtBinder is the serialization binder that resolves the serialized types while the
            // lists are deserialized.
            formatter_cp_old.Binder = new UdtBinder();
            Cp_old = (List<CP>)formatter_cp_old.Deserialize(r.BaseStream);
            
            // deserialize dynamic cp
            IFormatter formatter_cp = new BinaryFormatter();
            formatter_cp.Binder = new UdtBinder();
            Cp = (List<CP>)formatter_cp.Deserialize(r.BaseStream);

            Err.Read(r);
        }

        public sealed override Slz GetSlz()
        {
            return Slz;
        }

        /// <summary>
        /// A deep copy. Base fields go through CopyTo, and Slz, every CP in both lists and Err are
        /// each duplicated, so changes to the copy do not reach this record.
        /// </summary>
        public override eLCPRoot Duplicate()
        {
            B03 ret = new B03();
            CopyTo(ret);
            ret.Slz = (Slz)Slz.Duplicate();
            ret.Cp = new List<CP>();
            foreach (CP c in Cp) ret.Cp.Add((CP)c.Duplicate());
            ret.Cp_old = new List<CP>();
            foreach (CP c in Cp_old) ret.Cp_old.Add((CP)c.Duplicate());
            ret.Err = (BErrList)Err.Duplicate();
            return ret;
        }

        /// <summary>
        /// Returns the first emission of the first old CP. Emt.Null is returned when the list, its
        /// first entry's emt list, or that list is null or empty.
        /// </summary>
        public Emt GetEmt()
        {
            if (Cp_old == null || Cp_old.Count == 0 || Cp_old[0].emt == null || Cp_old[0].emt.Count == 0) return Emt.Null;
            return Cp_old[0].emt[0];
        }

        public B03 SetSlz(Slz slz)
        {
            Slz = slz;
            return this;
        }

        /// <summary>
        /// Only replaces an existing slot. A null, negative or too-large index leaves the list
        /// unchanged and never appends. Example: with 2 entries, index 2 does nothing.
        /// </summary>
        public B03 SetCP_old(CP cp, SqlInt32 ix)
        {
            if (ix.IsNull || ix < 0 || ix >= Cp_old.Count) return this;
            Cp_old[ix.Value] = cp;
            return this;
        }

        /// <summary>
        /// Follows the same replace-only rule as SetCP_old, applied to the new list.
        /// </summary>
        public B03 SetCP(CP cp, SqlInt32 ix)
        {
            if (ix.IsNull || ix < 0 || ix >= Cp.Count) return this;
            Cp[ix.Value] = cp;
            return this;
        }

        // max index cp - cp_old=count cp=count (same) - counter from 1
        public int? GetMaxCPIndex()
        {
            // A null list is replaced by an empty one first, so the method returns 0 instead of
            // failing. The count of the old list stands in for both lists.
            if (Cp_old == null) Cp_old = new List<CP>();
            return (short)Cp_old.Count;
        }

        /// <summary>
        /// Returns CP.Null when the index is null, the list is null, or the index is at or past the
        /// end.
        /// </summary>
        public CP GetCP(SqlInt16 ix)
        {
            if (ix.IsNull || Cp == null || Cp.Count <= ix.Value) return CP.Null;
            return Cp[ix.Value];
        }

        public CP GetCP_old(SqlInt16 ix)
        {
            if (ix.IsNull || Cp_old == null || Cp_old.Count <= ix.Value) return CP.Null;
            return Cp_old[ix.Value];
        }

        /// <summary>
        /// Appends at the end, so the new entry's index is the old Count. Filling Cp and Cp_old in
        /// the same order keeps the pairs aligned.
        /// </summary>
        public B03 AddCP(CP cp)
        {
            Cp.Add(cp);
            return this;
        }

        public B03 AddCP_old(CP cp)
        {
            Cp_old.Add(cp);
            return this;
        }

        /// <summary>
        /// Forwards to Err.AddBErrONCP, with the CP index moved to the last argument.
        /// </summary>
        public B03 AddErr(int? ix, string subj, int stat, string notice, long? ok, long? mk, short? oldcp)
        {
            Err.AddBErrONCP(subj, stat, notice, ok, mk, oldcp, ix);
            return this;
        }

        // set error list - errors added from select
        public B03 SetErrList(BErrList errlist)
        {
            // A null or SQL-null list is replaced by a fresh empty list, so Err stays usable for
            // CheckCP and ToString.
            if (errlist == null || errlist.is_null)
            {
                Err = new BErrList(false);
                return this;
            }
            Err = errlist;
            return this;
        }

        // nastavenie mjt_key na dokumentovi
        /// <param name="old_key">aktualny kluc v dokumente</param>
        /// <param name="new_key">novy</param>
        public B03 SetMjtKey(long? old_key, long? new_key)
        {
            // Equal keys, including both null, return at once. Otherwise every matching mjt_key
            // and mjt_key_bpsv on rows, every mjt entry in both lists, and every error entry gets
            // the new key.
            if (old_key == new_key) return this;
            // CP old new
            for (int i = 0; i < Cp_old.Count; i++)
            {
                foreach (var o in Cp_old[i].cpown)
                {

                    foreach (var r in o.cprow)
                    {
                        if (r.mjt_key == old_key) r.mjt_key = new_key;
                        if (r.mjt_key_bpsv == old_key) r.mjt_key_bpsv = new_key;

                    }
                }

                foreach (var m in Cp_old[i].mjt)
                    if (m.mjt_key == old_key) m.mjt_key = new_key;

                // Uses the old list's index i on Cp as well, so the rewrite assumes Cp has at
                // least as many entries as Cp_old.
                foreach (var o in Cp[i].cpown)
                {

                    foreach (var r in o.cprow)
                    {
                        if (r.mjt_key == old_key) r.mjt_key = new_key;
                        if (r.mjt_key_bpsv == old_key) r.mjt_key_bpsv = new_key;
                    }
                }

                foreach (var m in Cp[i].mjt)
                    if (m.mjt_key == old_key) m.mjt_key = new_key;
            }

            // B03 err
            foreach (var be in Err.berr)
                if (be.mjt_key == old_key) be.mjt_key = new_key;

            return this;
        }

        /// <summary>
        /// A null index makes both comparisons false and returns unchanged. Otherwise own_key is
        /// set on every row of the first cpown of that old CP.
        /// </summary>
        public B03 SetOwnKey_old(int? ix_cp, long? own_key)
        {
            if (ix_cp >= 0 && Cp_old.Count > ix_cp)
            {}
            else { return this; }

            foreach (var r in Cp_old[ix_cp.Value].cpown[0].cprow)
            {
                r.own_key = own_key;
            }

            return this;
        }

        /// <summary>
        /// Builds what the old owner gave up at this index. It copies the single old own, zeroes
        /// its row counts and clears its numbers, then subtracts each new own that is not IsLike
        /// the old one. Example: old own 100, new owns same-owner 70 and other 30 gives each row
        /// pocet 0 - 30 = -30, with the 30-own's numbers.
        /// </summary>
        public CP GetCPMinus(SqlInt16 ix)
        {
            if (ix.IsNull || Cp == null || Cp.Count <= ix.Value) return CP.Null;
            if (Cp_old == null || Cp_old.Count <= ix.Value) return CP.Null;
            // An empty CP, not CP.Null, signals that the old side does not hold exactly one own.
            if (Cp_old[ix.Value].cpown.Count != 1) return new CP();
            CP c = (CP)Cp_old[ix.Value].Duplicate();
            // Counts start from zero so the result holds only the transferred amount, not the old
            // holding.
            foreach (var r in c.cpown[0].cprow) r.pocet = 0;
            c.cpown[0].cis.Clear();
            // Each foreign new own reduces every row of the copied own by that own's total, so the
            // result goes negative by the amount that left.
            foreach (var o in Cp[ix.Value].cpown)
            {
                if (!Cp_old[ix.Value].cpown[0].IsLike(o))
                {
                    foreach (var r in c.cpown[0].cprow) r.pocet = r.pocet - o.GetPocetCP();
                    c.cpown[0].cis.AddRange(o.cis);
                }
            }
            return c;
        }

        /// <summary>
        /// Builds what was gained at this index. It copies the new CP and drops owns that are
        /// IsLike the old own. If nothing remains, it returns the old own with zero counts and no
        /// numbers, so callers always get one own to describe.
        /// </summary>
        public CP GetCPPlus(SqlInt16 ix)
        {
            if (ix.IsNull || Cp == null || Cp.Count <= ix.Value) return CP.Null;
            if (Cp_old == null || Cp_old.Count <= ix.Value) return CP.Null;
            if (Cp_old[ix.Value].cpown.Count != 1) return new CP();
            // A new CP with no owns returns an empty CP before any copy is made.
            if (Cp[ix.Value].cpown.Count < 1) return new CP();
            CP c = (CP)Cp[ix.Value].Duplicate();
            // Walks backwards so RemoveAt does not shift the positions still to be checked.
            for (int i = Cp[ix.Value].cpown.Count - 1; i >= 0; i--)
            {
                if (Cp_old[ix.Value].cpown[0].IsLike(Cp[ix.Value].cpown[i]))
                {
                    c.cpown.RemoveAt(i);
                }
            }
            // Every new own matched the old owner, so the zeroed old own stands in as a
            // placeholder.
            if (c.cpown.Count == 0)
            {
                c = (CP)Cp_old[ix.Value].Duplicate();
                foreach (var r in c.cpown[0].cprow) r.pocet = 0;
                c.cpown[0].cis.Clear();
            }
            return c;
        }

        /// <summary>
        /// Compares the certificate numbers of the old own at cp_i against both the passed own and
        /// all owns of the new CP. It returns null when all of them match, and otherwise a message.
        /// </summary>
        public string CheckCPCIS(int? cp_i, CPOwn own, int? lot)
        {
            // A null index, an index past the old list, or a null own returns a message string
            // rather than throwing.
            if (cp_i == null || cp_i >=Cp_old.Count || own == null || own.is_null) return "Chybný index CP alebo nulový OWN";

            string cis_old = "";
            string cis_old_hcp = "";
            string cis_new = "";
            string cis_new_hcp = "";
            int count = 0;

            try
            {
                // The sizes must agree before any matching. Example: 3 old numbers against 2 in
                // own stops here with its own message.
                if (Cp_old[cp_i.Value].cpown[0].cis.Count != own.cis.Count)
                {
                    return "Pôvodná registrácia má rozdielny počet čísiel CP";
                }
                // The numbers of all new owns are pooled, so an old number can be matched in any
                // new own.
                List<CPCis> clist = new List<CPCis>();
                foreach (var co in Cp[cp_i.Value].cpown)
                    clist.AddRange(co.cis);

                foreach (var oc in Cp_old[cp_i.Value].cpown[0].cis)
                {
                    // Matched entries are removed from own.cis, so the caller's own object loses
                    // them and a duplicate old number cannot match the same entry twice.
                    int ix = own.cis.FindIndex(aaa => aaa.cis == oc.cis);
                    if (ix == -1)
                    {
                        count++;
                        cis_old += @"," + oc.cis;
                        if (count == 10) break; // max 10
                    }
                    else
                    {
                        // A null hcp_pocet counts as 1 on both sides. Example: null against 1
                        // matches, but 2 against 1 records "num(1)" from the old side.
                        if ((own.cis[ix].hcp_pocet ?? 1) != (oc.hcp_pocet ?? 1))
                        {
                            count++;
                            cis_old_hcp += @"," + oc.cis + @"(" + (oc.hcp_pocet ?? 1).ToString() + @")";
                            if (count == 10) break;
                        }
                        // The removal happens even when the counts differ, so that entry is not
                        // reported again as missing.
                        own.cis.RemoveAt(ix); // delete
                    }
                    
                    // nové
                    ix = clist.FindIndex(aaa => aaa.cis == oc.cis);
                    // The count is shared by all four categories, so ten problems in total, not
                    // ten per category, end the scan early.
                    if (ix == -1)
                    {
                        count++;
                        cis_new += @"," + oc.cis;
                        if (count == 10) break; // max 10
                        continue;
                    }
                    if ((clist[ix].hcp_pocet ?? 1) != (oc.hcp_pocet ?? 1))
                    {
                        count++;
                        cis_new_hcp += @"," + oc.cis + @"(" + (oc.hcp_pocet ?? 1).ToString()+@")";
                        if (count == 10) break;
                    }
                    clist.RemoveAt(ix);
                }
                
                // Each non-empty category gets its label, and Substring(1) drops the leading comma
                // that every entry is prefixed with.
                if (count == 0) return null;
                // make string
                return ((cis_old.Length==0)?"":@"Nenájdené čísla (pôvodné)[max.10]: " + cis_old.Substring(1) + ", ") +
                    ((cis_old_hcp.Length==0)?"":@"Rozdielny počet CP (pôvodné-hromadné)[max.10]: " + cis_old_hcp.Substring(1) + ", ") + 
                    ((cis_new.Length==0)?"":@"Nenájdené čísla (nové)[max.10]: " + cis_new.Substring(1) + ", ") +
                    ((cis_new_hcp.Length == 0) ? "" : @"Rozdielny počet CP (nové-hromadné)[max.10]: " + cis_new_hcp.Substring(1));
            }
            catch (Exception ex)
            {
                // Any exception, such as a missing cpown at the index, is returned as message text
                // instead of being thrown.
                return "Cyba pri kontrole čísiel CP :" + ex.Message;
            }

        }

        // kontrola OLD a new cp , vycistenie a kontrola errlistu
        public BErrList CheckCP()
        {
            // When Err is set, the checks append to Err itself and return it, so repeated calls
            // add duplicate entries.
            BErrList e = (Err == null || Err.is_null) ? new BErrList(false) : Err;

            // pocet cp_old musi sedet s cp
            if (Cp.Count != Cp_old.Count)
            {
                e.AddBErr("CP", ci.err_error, "Chyba v súbore - nezodpovedá počet OLD,NEW CP " , null, null);
                return e;
            }

            for (int i = 0; i < Cp.Count; i++)
            {
                // CP
                CP old = Cp_old[i];
                CP nov = Cp[i];
       
                // test povodneho počtu CP
                long? pocet_old = 0;
                // Each old CP must have exactly one own. Otherwise it is flagged with oldcp set to
                // 1, and its count stays 0 for the later comparison.
                if (Cp_old[i].cpown.Count != 1)
                {
                    e.AddBErrONCP("CP", ci.err_error, "Chyba v XML súbore - OLD CP Vcp != 1 ", null, null, 1, i);
                }
                else
                {
                    for (int j = 0; j < old.cpown.Count; j++)
                    {
                        pocet_old = pocet_old + old.cpown[j].GetPocetCP();
                        //test  zlomku povodneho vlastnictva
                        Fraction f = new Fraction();
                        foreach (var cprow in old.cpown[j].cprow)
                        {
                            try
                            {
                                // A null share counts as "1/1", so every row needs an explicit
                                // share unless the own has one row. Example: "1/2" and "1/2" sum
                                // to 1, but two null shares sum to 2 and are flagged.
                                f += Fraction.ToFraction(cprow.pod_zlm ?? "1/1");
                            }
                            catch
                            {
                                e.AddBErrONCP("CP", ci.err_error, "Chyba zlomkov", old.cpown[j].GetOwnKey(), null, 1, i);
                                break;
                            }
                        }
                        // A share that cannot be parsed stops that own's loop, and the partial sum
                        // usually also raises this check.
                        if (f != 1)
                            e.AddBErrONCP("CP", ci.err_error, "Súčet zlomkov != 1", old.cpown[j].GetOwnKey(), null, 1, i);

                    }
                }

                // test noveho poctu
                long? pocet_nov = 0;
                // New owns are checked the same way with oldcp set to 0, and their totals are
                // summed across all owns.
                for (int j = 0; j < nov.cpown.Count; j++)
                {
                    pocet_nov = pocet_nov + nov.cpown[j].GetPocetCP();
                    //test  zlomku noveho vlastnictva
                    Fraction f = new Fraction();
                    foreach (var cprow in nov.cpown[j].cprow)
                    {
                        try
                        {
                            f += Fraction.ToFraction(cprow.pod_zlm ?? "1/1");
                        }
                        catch
                        {
                            e.AddBErrONCP("CP", ci.err_error, "Chyba zlomkov", nov.cpown[j].GetOwnKey(), null, 0, i);
                            break;
                        }

                    }
                    if (f != 1)
                        e.AddBErrONCP("CP", ci.err_error, "Súčet zlomkov != 1", nov.cpown[j].GetOwnKey(), null, 0, i);
                }

                //test rovnakochosti cp
                if (pocet_nov != pocet_old)
                    e.AddBErrONCP("CP", ci.err_error, "Nie je zhodný pôvodný a nový počet CP", null, null, 0, i);

            }

            return e;
        }


        /// <summary>
        /// Marks the first line written for one transfer index with a transfer number. is_prv
        /// allows one increment per index, and no label is shown while the counter is 1. Example:
        /// first qualifying index gives "", second gives "[PREVOD: 2] ".
        /// </summary>
        static string Prv(ref short p, ref bool is_prv)
        {
            if (is_prv) { return ""; }
            is_prv = true;
            p++;
            if (p == 1) { return ""; }
            return "[PREVOD: " + p.ToString() + "] ";
        }

        /// <summary>
        /// Builds description lines for one party (mjt_key): the emission header, then transferor
        /// and acquirer lines for each index where that key appears, then party details, and saves
        /// them through Others.PutA10Desc.
        /// </summary>
        [Microsoft.SqlServer.Server.SqlProcedure]
        public static SqlInt32 b03_A10Desc(B03 b03, long? mjt_key, SqlBoolean is_mjt_udj, SqlBoolean is_cp_cis)
        {
            // Outside a SQL CLR context there is no context connection, so -1 is returned without
            // work.
            if (!SqlContext.IsAvailable)
                return -1;
            SqlConnection conn = new SqlConnection("context connection=true");
            
            // data
            List<string> strs = new List<string>();
            
            // mjt_key in reg
            strs.AddRange(Others.A10AddMjtReg(conn, b03.Cp, mjt_key));

            // Typ registrácie CP
            string[] reg_tname;
            // The header reads the first emission of the first new CP, so Cp[0].emt[0].ems[0] must
            // exist.
            Others.GetCisValue(conn, new string[] { "citypregcp" }, new string[] { b03.Cp[0].emt[0].ems[0].typregcp.ToString() }, out reg_tname);
            // typ reg, isin, druh, pocet, menovita hodnota
            strs.Add("  Číslo emisie : " + b03.Cp[0].emt[0]
                .ems[0].isin
                + "  [Počet CP emisie : " + b03.Cp[0].emt[0]
                .ems[0].pocet + " ,  Menovitá hodnota : "
                + b03.Cp[0].emt[0].ems[0].mnhd + " " + b03.Cp[0].emt[0].ems[0].mnhd_mena + " ("+reg_tname[0]+") ]");

            // Collects the parties named in the lines. Others.A10MjtList adds to it and returns
            // their index, and it is listed at the end.
            List<Mjt> m = new List<Mjt>();

            // priznak prevodu
            short cp_p = 0;

            // A short counter is used because GetCPMinus and GetCPPlus take SqlInt16, which
            // converts from short.
            for (short i = 0; i < b03.Cp.Count; i++)
            {
                // test na zmenu akcionara - update alebo zapocitany prevod
                bool is_same_own = false;
                // The party counts as involved if it appears as mjt_key or mjt_key_bpsv on any
                // row, old or new.
                foreach (var o in b03.Cp_old[i].cpown)
                {
                    foreach (var cpr in o.cprow)
                    {
                        if (cpr.mjt_key != mjt_key && cpr.mjt_key_bpsv != mjt_key) continue;
                        is_same_own = true; break;
                    }
                    if (is_same_own) break;
                }
                foreach (var o in b03.Cp[i].cpown)
                {
                    foreach (var cpr in o.cprow)
                    {
                        if (cpr.mjt_key != mjt_key && cpr.mjt_key_bpsv != mjt_key) continue;
                        is_same_own = true; break;
                    }
                    if (is_same_own) break;
                }

                // Indexes that do not involve the party produce no lines and no Prv number.
                if (!is_same_own) continue;

                // ADD OTHER CP
                CP cpown_old = b03.GetCPMinus(i);
                // Both describe the transfer delta, so co-owners who did not change are left out
                // of the text.
                CP cpown_new = b03.GetCPPlus(i);

                try
                {
                    // Declared inside the try, so the Prv flag resets per index and each index
                    // gets at most one numbered line.
                    bool is_p_old_obchod_akc = false, is_p_old_mjt_pocet = false;
   
                    foreach (var o in cpown_old.cpown)
                    {
                        foreach (var cpr in o.cprow)
                        {
                            if (cpr.mjt_key != mjt_key && cpr.mjt_key_bpsv != mjt_key) continue;
                            is_p_old_obchod_akc = true; break;
                        }
                        if (is_p_old_obchod_akc) break;
                    }

                    string s_sub_old_1 = @"", s_sub_old_2 = @"";

                    // Rows of other parties become the transferor line when the party is not on
                    // this side and none is set yet. Otherwise they are added to the co-owner line
                    // s_sub_old_2.
                    foreach (var o in cpown_old.cpown)
                    {
                        foreach (var cpr in o.cprow)
                        {
                            // For a spouse row where the party is only mjt_key_bpsv, the condition
                            // is false and the row is treated as the party's own line.
                            if (cpr.mjt_key != mjt_key && cpr.mjt_key_bpsv != mjt_key)
                            {
                                // test ci subscnany akcionar na akcii
                                if (is_p_old_obchod_akc || s_sub_old_1.Length != 0)
                                {
                                    if (s_sub_old_2.Length == 0)
                                    {
                                        s_sub_old_2 = @"      spolu s podielom : " + (cpr.pod_zlm ?? "1/1")
                                            + @" akcionára : (" + Others.A10MjtList(m, cpown_old.mjt, cpr.mjt_key) + ")";
                                        if (cpr.mjt_key_bpsv != null)
                                            s_sub_old_2 += @" v bezpodielovom spoluvlastníctve s akcionárom : (" + Others.A10MjtList(m, cpown_old.mjt, cpr.mjt_key_bpsv) + ")";
                                    }
                                    else
                                    {
                                        s_sub_old_2 += @" a podielom : " + (cpr.pod_zlm ?? "1/1") + @" akcionára : (" + Others.A10MjtList(m, cpown_old.mjt, cpr.mjt_key) + ")";
                                        if (cpr.mjt_key_bpsv != null)
                                            s_sub_old_2 += @" v bezpodielovom spoluvlastníctve s akcionárom : (" + Others.A10MjtList(m, cpown_old.mjt, cpr.mjt_key_bpsv) + ")";
                                    }
                                    continue;
                                }

                                // akcionar prevodca cp
                                s_sub_old_1 = @"Akcionár : (" + Others.A10MjtList(m, cpown_old.mjt, cpr.mjt_key) +
                                    ") bol prevodca cenných papierov v počte : " + cpr.pocet +
                                    ((cpr.pod_zlm ?? "1/1") == "1/1" ? "" : " s podielom : " + cpr.pod_zlm);
                                if (cpr.mjt_key_bpsv != null)
                                {
                                    s_sub_old_1 += @" v bezpodielovom spoluvlastníctve s akcionárom : (" + Others.A10MjtList(m, cpown_old.mjt, cpr.mjt_key_bpsv) + ")";
                                }
                                continue;
                            }

                            // The first row of the party starts the line and later rows append
                            // their shares. When the party is the bpsv partner, the row's mjt_key
                            // is named as the spouse instead.
                            if (s_sub_old_1.Length == 0)
                            {
                                s_sub_old_1 = @"Uvedený akcionár bol prevodca cenných papierov v počte : " +
                                        cpr.pocet + ((cpr.pod_zlm ?? "1/1") == "1/1" ? "" : " , s podielom : " + cpr.pod_zlm);
                                if (cpr.mjt_key_bpsv == null) { continue; }
                                if (cpr.mjt_key_bpsv != mjt_key)
                                    s_sub_old_1 += @" v bezpodielovom spoluvlastníctve s akcionárom : (" + Others.A10MjtList(m, cpown_old.mjt, cpr.mjt_key_bpsv) + @")";
                                else
                                    s_sub_old_1 += @" v bezpodielovom spoluvlastníctve s akcionárom : (" + Others.A10MjtList(m, cpown_old.mjt, cpr.mjt_key) + @")";   
                                continue;
                            }
                            s_sub_old_1 += @" a podielom : " + (cpr.pod_zlm ?? "1/1") + @" na tom istom vlastníctve";
                            if (cpr.mjt_key_bpsv == null) { continue; }
                            if (cpr.mjt_key_bpsv != mjt_key)
                                s_sub_old_1 += @" v bezpodielovom spoluvlastníctve s akcionárom : (" + Others.A10MjtList(m, cpown_old.mjt, cpr.mjt_key_bpsv) + @")";
                            else
                                s_sub_old_1 += @" v bezpodielovom spoluvlastníctve s akcionárom : (" + Others.A10MjtList(m, cpown_old.mjt, cpr.mjt_key) + @")";   

                            continue;
                        } // cpr

                    } // cpown


                    // new owns
                    List<string> s_sub_new_1 = new List<string>(), s_sub_new_2 = new List<string>();
                    // One slot per new own, with the same strings and party flag as the old side,
                    // so each acquiring own keeps its own lines.
                    List<bool> is_p_new_nobchod_akc = new List<bool>();

                    // Each new own gets its slots before its rows are read, so the j indexes stay
                    // aligned across the three lists.
                    for (int j = 0; j < cpown_new.cpown.Count; j++)
                    {
                        s_sub_new_1.Add("");
                        s_sub_new_2.Add("");
                        is_p_new_nobchod_akc.Add(false);
                        foreach (var cpr in cpown_new.cpown[j].cprow)
                        {
                            if (cpr.mjt_key != mjt_key && cpr.mjt_key_bpsv != mjt_key) continue;
                            is_p_new_nobchod_akc[j] = true; break;
                        }

                        // nove
                        foreach (var cpr in cpown_new.cpown[j].cprow)
                        {
                            if (cpr.mjt_key != mjt_key && cpr.mjt_key_bpsv != mjt_key)
                            {
                                // test ci subscnany akcionar na akcii
                                if (is_p_new_nobchod_akc[j] || s_sub_new_1[j].Length != 0)
                                {
                                    if (s_sub_new_2[j].Length == 0)
                                    {
                                        s_sub_new_2[j] = @"      spolu s podielom : " + (cpr.pod_zlm ?? "1/1")
                                            + @" akcionára : (" + Others.A10MjtList(m, cpown_new.mjt, cpr.mjt_key) + ")";
                                        if (cpr.mjt_key_bpsv != null)
                                            s_sub_new_2[j] += @" v bezpodielovom spoluvlastníctve s akcionárom : (" + Others.A10MjtList(m, cpown_new.mjt, cpr.mjt_key_bpsv) + ")";
                                    }
                                    else
                                    {
                                        s_sub_new_2[j] += @" a podielom : " + (cpr.pod_zlm ?? "1/1") + @" akcionára : (" + Others.A10MjtList(m, cpown_new.mjt, cpr.mjt_key) + ")";
                                        if (cpr.mjt_key_bpsv != null)
                                            s_sub_new_2[j] += @" v bezpodielovom spoluvlastníctve s akcionárom : (" + Others.A10MjtList(m, cpown_new.mjt, cpr.mjt_key_bpsv) + ")";
                                    }
                                    continue;
                                }

                                // akcionar nadobudatel cp
                                s_sub_new_1[j] = @"Akcionár : (" + Others.A10MjtList(m, cpown_new.mjt, cpr.mjt_key) +
                                    ") bol nadobúdateľ cenných papierov v počte : +" + cpr.pocet +
                                    ((cpr.pod_zlm ?? "1/1") == "1/1" ? "" : " s podielom : " + cpr.pod_zlm);
                                if (cpr.mjt_key_bpsv != null)
                                {
                                    s_sub_new_1[j] += @" v bezpodielovom spoluvlastníctve s akcionárom : (" + Others.A10MjtList(m, cpown_new.mjt, cpr.mjt_key_bpsv) + ")";
                                }
                                continue;
                            }

                            if (s_sub_new_1[j].Length == 0)
                            {
                                s_sub_new_1[j] = @"Uvedený akcionár bol nadobúdateľom cenných papierov v po?te : +" + cpr.pocet +
                                        ((cpr.pod_zlm ?? "1/1") == "1/1" ? "" : " s podielom : " + cpr.pod_zlm);
                    
                                if (cpr.mjt_key_bpsv == null) { continue; }
                                if (cpr.mjt_key_bpsv != mjt_key)
                                    s_sub_new_1[j] += @" v bezpodielovom spoluvlastníctve s akcionárom : (" + Others.A10MjtList(m, cpown_new.mjt, cpr.mjt_key_bpsv) + ")";
                                else
                                    s_sub_new_1[j] += @" v bezpodielovom spoluvlastníctve s akcionárom : (" + Others.A10MjtList(m, cpown_new.mjt, cpr.mjt_key) + ")";   
                                continue;
                            }
                            s_sub_new_1[j] += @" a podielom : " + (cpr.pod_zlm ?? "1/1") + @" na tom istom vlastníctve";
                            if (cpr.mjt_key_bpsv == null) { continue; }
                            if (cpr.mjt_key_bpsv != mjt_key)
                                s_sub_new_1[j] += @" v bezpodielovom spoluvlastníctve s akcionárom : (" + Others.A10MjtList(m, cpown_new.mjt, cpr.mjt_key_bpsv) + ")";
                            else
                                s_sub_new_1[j] += @" v bezpodielovom spoluvlastníctve s akcionárom : (" + Others.A10MjtList(m, cpown_new.mjt, cpr.mjt_key) + ")";   
                            continue;
                        } // cpr

                    }// new own

                    // When the party gave up securities, its transferor line comes first and
                    // carries the number. Acquiring owns follow, those with the party first.
                    if (is_p_old_obchod_akc)
                    {
                        strs.Add(@"    " + Prv(ref cp_p, ref is_p_old_mjt_pocet) + s_sub_old_1);
                        if (s_sub_old_2.Length != 0)
                            strs.Add(s_sub_old_2);

                        // This pass lists the acquiring owns that include the party, and the pass
                        // below lists the rest.
                        for (int j = 0; j < s_sub_new_1.Count; j++)
                        {
                            if (is_p_new_nobchod_akc[j])
                            {
                                strs.Add(@"    " + s_sub_new_1[j]);
                                if (s_sub_new_2[j].Length != 0)
                                    strs.Add(s_sub_new_2[j]);
                            }
                        }
                        for (int j = 0; j < s_sub_new_1.Count; j++)
                        {
                            if (!is_p_new_nobchod_akc[j])
                            {
                                strs.Add(@"    " + s_sub_new_1[j]);
                                if (s_sub_new_2[j].Length != 0)
                                    strs.Add(s_sub_new_2[j]);
                            }
                        }

                    }// p_old_obchod_akc
                    else
                    {
                        // When the party was only on the acquiring side, those owns come first and
                        // the transferor line goes last. Prv numbers only the first call because
                        // the flag is then set.
                        for (int j = 0; j < s_sub_new_1.Count; j++)
                        {
                            if (is_p_new_nobchod_akc[j])
                            {
                                strs.Add(@"    " + Prv(ref cp_p, ref is_p_old_mjt_pocet) + s_sub_new_1[j]);
                                if (s_sub_new_2[j].Length != 0)
                                    strs.Add(s_sub_new_2[j]);
                            }
                        }
                        for (int j = 0; j < s_sub_new_1.Count; j++)
                        {
                            if (!is_p_new_nobchod_akc[j])
                            {
                                strs.Add(@"    " + Prv(ref cp_p, ref is_p_old_mjt_pocet) + s_sub_new_1[j]);
                                if (s_sub_new_2[j].Length != 0)
                                    strs.Add(s_sub_new_2[j]);
                            }
                        }
                        strs.Add(@"    " + s_sub_old_1);
                        if (s_sub_old_2.Length != 0)
                            strs.Add(s_sub_old_2);
                    }

                }
                catch (Exception e)
                {
                    // The exception is logged and added as a text line, and the loop goes on with
                    // the next index.
                    Trace log = new Trace("c02_A10Desc", (int)Trace.State.Exception, @"exception ..", null, e);
                    log.Log();
                    strs.Add("Pri vytvorení výpisu sa vyskytla chyba : " + e.Message);
                }

            }// b03.cp

            // Party details follow only when some line and some party exist. When is_mjt_udj is
            // false, just a note replaces them.
            if (strs.Count > 0 && m.Count > 0)
            {
                strs.Add(@"  Údaje dotknutých akcionárov : " + (is_mjt_udj ? "" : " .. údaje druhých osôb nie sú zverejnené .."));
                if (is_mjt_udj)
                    strs.AddRange(Others.A10AddMjt(conn, m, b03.Slz.tm_slz));
            }

            return Others.PutA10Desc(conn, strs);
        }

        /// <summary>
        /// Builds per-transfer lines for every index: one transferor line for the single old own,
        /// one acquirer line per new own, and the details of the parties named in that transfer.
        /// </summary>
        [Microsoft.SqlServer.Server.SqlProcedure]
        public static SqlInt32 b03_A05Desc(B03 b03, SqlBoolean is_cp_cis)
        {
            if (!SqlContext.IsAvailable)
                return -1;
            SqlConnection conn = new SqlConnection("context connection=true");
            
            // data
            List<string> strs = new List<string>();
            List<Mjt> m = new List<Mjt>();

            try
            {
                // Each pair Cp_old[i] and Cp[i] is wrapped in a C02 whose GetCPMinus and GetCPPlus
                // take no index.
                for (int i = 0; i < b03.Cp_old.Count; i++)
                {
                    // record's owns
                    C02 new_o = new C02(false) { Cp_old = b03.Cp_old[i], Cp = b03.Cp[i], Slz = b03.Slz };
                    CP cpown_old = new_o.GetCPMinus();
                    CP cpown_new = new_o.GetCPPlus();

                    // The old side needs exactly one own with rows, or the error line is saved
                    // right away and later transfers are skipped.
                    if (cpown_old.cpown.Count != 1 || cpown_old.cpown[0].cprow.Count == 0)
                    {
                        strs.Add("Chyba dát služby : CP old owns != 1 or rows == 0 , index: " + i.ToString());
                        return Others.PutA10Desc(conn, strs);
                    }
                    if (cpown_new.cpown.Count == 0 || cpown_new.cpown[0].cprow.Count == 0)
                    {
                        strs.Add("Chyba dát služby : CP new owns == 0 or rows == 0 , index: " + i.ToString());
                        return Others.PutA10Desc(conn, strs);
                    }

                    // Transfers are numbered from 1 for display, so index 0 shows as 1.
                    strs.Add("  Prevod číslo : " + (i + 1));
                    
                    // Old

                    foreach (var o in cpown_old.cpown)
                    {
                        // One row with a spouse adds a BPS note and more than one row adds a PS
                        // note. Example: two rows with one spouse give both notes in one bracket.
                        string status = "";
                        string names = "";
                        if (o.cprow.Where(aaa => aaa.mjt_key_bpsv != null).Count() > 0) status = " [Poz.: BPS-bezpodielové spoluvlastníctvo manželov";
                        if (o.cprow.Count() > 1) status = (status.Length == 0) ? " [Poz.: PS-podielové spoluvlastníctvo" : status + "; PS - podielové spoluvlastníctvo";
                        status = (status.Length == 0) ? "" : status + "]";

                        foreach (var r in o.cprow)
                        {
                            string ak = "", ak_bpsv = "";
                            // A10MjtList returns a 1-based position, which is why m is read at
                            // index - 1.
                            int index = Others.A10MjtList(m, cpown_old.mjt, r.mjt_key);
                            if (m[index - 1].reg_opt == ci.mjt_reg_upd)
                                ak = @"Akcionár (" + index + @" +zmena reg.)";
                            else ak = @"Akcionár (" + index + @")";

                            if (r.mjt_key_bpsv != null)
                            {
                                index = Others.A10MjtList(m, cpown_old.mjt, r.mjt_key_bpsv);
                                if (m[index - 1].reg_opt == ci.mjt_reg_upd)
                                    ak_bpsv = @" a (" + index + @" +zmena reg.) v BPS" + ((r.pod_zlm ?? "1/1") == "1/1" ? "" : " ,spolu");
                                else
                                    ak_bpsv = @" a (" + index + @") v BPS" + ((r.pod_zlm ?? "1/1") == "1/1" ? "" : " ,spolu");
                            }

                            names += (names.Length==0?"":", ")+ ak + ak_bpsv + ((r.pod_zlm ?? "1/1") == "1/1" ? "" : " s podielom (PS) : " + r.pod_zlm);
                        }

                        // The displayed count comes from the first row only.
                        strs.Add(@"  Prevodca cenných papierov v počte " + o.cprow[0].pocet + " CP : " + names + status);
                    }

                    // New

                    foreach (var o in cpown_new.cpown)
                    {
                        string status = "";
                        string names = "";
                        if (o.cprow.Where(aaa => aaa.mjt_key_bpsv != null).Count() > 0) status = " [Poz.: BPS-bezpodielové spoluvlastníctvo manželov";
                        if (o.cprow.Count() > 1) status = (status.Length == 0) ? " [Poz.: PS-podielové spoluvlastníctvo" : status + "; PS - podielové spoluvlastníctvo";
                        status = (status.Length == 0) ? "" : status + "]";

                        foreach (var r in o.cprow)
                        {
                            string ak = "", ak_bpsv = "";
                            int index = Others.A10MjtList(m, cpown_new.mjt, r.mjt_key);
                            // Acquirers can also be marked as newly registered, which the old side
                            // never checks.
                            if (m[index - 1].reg_opt == ci.mjt_reg_upd)
                                ak = @"Akcionár (" + index + @" +zmena reg.)";
                            else
                                if (m[index - 1].reg_opt == ci.mjt_reg_new)
                                    ak = @"Akcionár (" + index + @" +nová reg.)";
                                else
                                    ak = @"Akcionár (" + index + @")";

                            if (r.mjt_key_bpsv != null)
                            {
                                index = Others.A10MjtList(m, cpown_new.mjt, r.mjt_key_bpsv);
                                if (m[index - 1].reg_opt == ci.mjt_reg_upd)
                                    ak_bpsv = @" a (" + index + @" +zmena reg.) v BPS" + ((r.pod_zlm ?? "1/1") == "1/1" ? "" : " ,spolu");
                                else
                                    if (m[index - 1].reg_opt == ci.mjt_reg_new)
                                        ak_bpsv = @" a (" + index + @" +nová reg.) v BPS" + ((r.pod_zlm ?? "1/1") == "1/1" ? "" : " ,spolu");
                                    else
                                        ak_bpsv = @" a (" + index + @") v BPS" + ((r.pod_zlm ?? "1/1") == "1/1" ? "" : " ,spolu");
                            }

                            names += (names.Length == 0 ? "" : ", ") + ak + ak_bpsv + ((r.pod_zlm ?? "1/1") == "1/1" ? "" : " s podielom (PS) : " + r.pod_zlm);
                        }

                        strs.Add(@"  Nadobúdateľ cenných papierov v počte " + o.cprow[0].pocet + " CP : " + names + status);
                    }

                    // Details are added per transfer, right after that transfer's lines.
                    if (strs.Count > 0 && m.Count > 0)
                    {
                        strs.AddRange(Others.A10AddMjt(conn, m, b03.Slz.tm_slz));
                    }
                    // Clearing m restarts party numbering at 1 for the next transfer.
                    m.Clear();
                }
            }
            catch (Exception e)
            {
                // An exception ends the whole loop, and the lines built so far are still saved
                // below.
                Trace log = new Trace("b03_A05Desc", (int)Trace.State.Exception, @"exception ..", null, e);
                log.Log();
                strs.Add("Pri vytvorení výpisu sa vyskytla chyba : " + e.Message);
            }

            // The lines collected so far are saved even after an error.
            return Others.PutA10Desc(conn, strs);
        }
    }
}
