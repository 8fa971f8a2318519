/*
 * Represents one ownership entry inside a CP: a list of CPRow rows, a list of CPCis entries and an
 * optional Guid identity. The Get* helpers derive owner-level values by taking the first non-null
 * value in the rows, and GetPocetCPCis totals the CPCis counts; CP.GetPocCP combines these in its
 * consistency check. Indexed getters and setters follow CP's rules: Null for a missing index,
 * append when past the end. Equals compares ownuid first, which CP.GetCPOwn assigns lazily, then
 * the row-derived own key; IsLike compares row by row. Serialization writes both lists with
 * BinaryFormatter, then ownuid.
 */
using System;
using System.Data.SqlTypes;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using Microsoft.SqlServer.Server;
using System.Runtime.Serialization.Formatters.Binary;

namespace brariDex
{
    /// <summary>
    /// Vlastnictvo cisiel cp
    /// </summary>
    [Serializable()]
    [Microsoft.SqlServer.Server.SqlUserDefinedType(Format.UserDefined, IsByteOrdered = true, MaxByteSize = -1, IsFixedLength = false)]
    public class CPOwn : eLCPRoot, INullable, IBinarySerialize, IEquatable<CPOwn>
    {
        /// <summary>
        /// Identifier given to the base and checked in Read before the payload is loaded.
        /// </summary>
        public const int Class_id = eLCPRoot.classID.CPOwn;

        //---
        public List<CPRow> cprow = new List<CPRow>();

        /// <summary>
        /// GetPocetCPCis adds up the hcp_pocet values of these entries, and RemoveCis matches them
        /// by their cis field.
        /// </summary>
        public List<CPCis> cis = new List<CPCis>();

        /// <summary>
        /// Identity checked first by Equals; stays null until set, for example by CP.GetCPOwn, and
        /// is carried over by Duplicate.
        /// </summary>
        public Guid? ownuid;

        /// <summary>
        /// Konstruktor
        /// </summary>
        public CPOwn() :
            base(eLCPRoot.classID.CPOwn)
        {
        }

        public CPOwn(bool isnull) :
            base(eLCPRoot.classID.CPOwn)
        {
            this.is_null = isnull;
        }

        /// <summary>
        /// Deep copy with fresh row and CPCis lists of duplicated items; ownuid is copied, so the
        /// copy still Equals the original when ownuid is set.
        /// </summary>
        public override eLCPRoot Duplicate()
        {
            CPOwn r = new CPOwn();
            CopyTo(r);

            /*vytvorit nove v kazdej triede*/
            r.cprow = new List<CPRow>();
            foreach (CPRow c in this.cprow)
                r.cprow.Add((CPRow)c.Duplicate());

            r.cis = new List<CPCis>();
            foreach (CPCis c in this.cis)
                r.cis.Add((CPCis)c.Duplicate());

            r.ownuid = this.ownuid;
            /*end*/

            return r;
        }

        /// <summary>
        /// Scans rows in order and returns the first non-null own_key; any exception, such as a
        /// null cprow list, yields null.
        /// </summary>
        public Int64? GetOwnKey()
        {
            try
            {
                foreach (CPRow r in cprow)
                    if (r.own_key != null) return r.own_key;
                return null;
            }
            catch { return null; }
        }


        /// <summary>
        /// Same first-non-null scan, for ems_key; CP.GetPocCP and IsLike depend on it.
        /// </summary>
        public Int64? GetEmsKey()
        {
            try
            {
                foreach (CPRow r in cprow)
                    if (r.ems_key != null) return r.ems_key;
                return null;
            }
            catch { return null; }
        }

        /// <summary>
        /// The first non-null pocet becomes the owner's count. Unlike the other scans, no match
        /// returns 0, while an exception still returns null.
        /// </summary>
        public Int64? GetPocetCP()
        {
            try
            {
                foreach (CPRow r in cprow)
                    if (r.pocet != null) return r.pocet;
                return 0;
            }
            catch { return null; }
        }

        /// <summary>
        /// Adds hcp_pocet over all CPCis entries: values 100, null and 50 give 151, and an empty
        /// list gives 0.
        /// </summary>
        public Int64? GetPocetCPCis()
        {
            try
            {
                Int64? sum = 0;
                foreach (CPCis cpc in cis)
                    sum += (cpc.hcp_pocet ?? 1); //pre ine ako samostpane cp sum+=1
                return sum;
            }
            catch { return null; }
        }

        /// <summary>
        /// Creation time of the first row that has one; GetTmUpd below does the same for tm_upd.
        /// </summary>
        public DateTime? GetTmIns()
        {
            try
            {
                foreach (CPRow r in cprow)
                    if (r.tm_ins != null) return r.tm_ins;
                return null;
            }
            catch { return null; }
        }

        public DateTime? GetTmUpd()
        {
            try
            {
                foreach (CPRow r in cprow)
                    if (r.tm_upd != null) return r.tm_upd;
                return null;
            }
            catch { return null; }
        }

        /// <summary>
        /// Returns Count (one past the last index), creating the list first if it is null.
        /// </summary>
        public int? GetMaxCPRowIndex()
        {
            if (cprow == null) cprow = new List<CPRow>();
            return cprow.Count;
        }

        public CPRow GetCPRow(SqlInt32 ix)
        {
            if ((ix.IsNull) || (cprow == null) || (cprow.Count <= ix.Value)) return CPRow.Null;
            return cprow[ix.Value];
        }

        /// <summary>
        /// Null-flagged rows are ignored; a null index, or one at or past Count, appends, so with 2
        /// rows ix 9 lands at index 2.
        /// </summary>
        public CPOwn SetCPRow(CPRow cprows, SqlInt32 ix)
        {
            if (cprows.is_null) return this;
            if (cprow == null) cprow = new List<CPRow>();
            if ((ix.IsNull) || (ix.Value >= cprow.Count))
                cprow.Add(cprows);
            else
                cprow[ix.Value] = cprows;
            return this;
        }

        public int? GetMaxCisIndex()
        {
            if (cis == null) cis = new List<CPCis>();
            return cis.Count;
        }

        public CPCis GetCis(SqlInt32 ix)
        {
            if ((ix.IsNull) || (cis == null) || (cis.Count <= ix.Value)) return CPCis.Null;
            return cis[ix.Value];
        }

        /// <summary>
        /// The list is created even when the entry is null-flagged and then ignored.
        /// </summary>
        public CPOwn AddCis(CPCis ciscp)
        {
            if (cis == null) cis = new List<CPCis>();
            if (ciscp.IsNull) return this;
            cis.Add(ciscp);

            return this;
        }

        /// <summary>
        /// Requires both a non-null entry and a non-null index; an index at or past Count appends.
        /// </summary>
        public CPOwn SetCis(CPCis ciscp, SqlInt32 ix)
        {
            if (cis == null) cis = new List<CPCis>();
            if (ciscp.IsNull) return this;
            if (ix.IsNull) return this;
            if (ix.Value >= cis.Count)
                cis.Add(ciscp);
            else
                cis[ix.Value] = ciscp;

            return this;
        }

        /// <summary>
        /// For each entry in own.cis, removes only the first entry here whose cis equals it by ==;
        /// if this list holds two equal entries and own holds one, one remains. A null own, or one
        /// with no entries, changes nothing.
        /// </summary>
        public CPOwn RemoveCis(CPOwn own)
        {
            if ((own == null) || (own.cis.Count == 0)) return this;
            foreach (CPCis ccp in own.cis)
            {
                int i = cis.FindIndex(c => c.cis == ccp.cis);
                if (i > -1) cis.RemoveAt(i);
            }
            return this;
        }

        /// <summary>
        /// Prints the rows, then the CPCis entries after a Cis: label; ownuid is not printed.
        /// </summary>
        [return: SqlFacet(MaxSize = -1)]
        public override string ToString()
        {
            if (this.is_null)
                return "CPOwn:[null]";

            string r = "";
            foreach (CPRow ce in cprow)
                r += "\n" + ce.ToString();

            string c = "";
            foreach (CPCis cc in cis)
                c += "\n" + cc.ToString();


            return "CPOwn:[" + r + "\nCis: " + c + "]";
        }

        public bool IsNull
        {
            get { return is_null; }
            set { is_null = value; }
        }

        public static CPOwn Null
        {
            // Returns a fresh default instance on every access.
            get { return new CPOwn(); }
        }

        // This is a place-holder static method 
        public static CPOwn Parse(SqlString s)
        {
            // Non-null text is not parsed; it only yields an empty CPOwn with is_null cleared.
            if (s.IsNull)
                return Null;
            else
            {
                CPOwn u = new CPOwn();
                u.is_null = false;
                return u;
            }

        }

        /*---*/

        //SERIALIZACIA----------------
        public override void Write(System.IO.BinaryWriter w)
        {
            base.Write(w);
            // Null-flagged values write no payload, and Read stops at the same point.
            if (this.is_null) return;
            SaveToBinary(w);
        }

        public override void Read(System.IO.BinaryReader r)
        {
            base.Read(r);
            // The payload is read only when the base data named a CPOwn and the value is not null.
            if (class_id != eLCPRoot.classID.CPOwn) return;
            if (this.is_null) return;
            LoadFromBinary(r);
        }

        protected override void SaveToBinary(System.IO.BinaryWriter w)
        {
            BinaryFormatter bf = new BinaryFormatter();
            bf.Serialize(w.BaseStream, this.cprow);

            BinaryFormatter bc = new BinaryFormatter();
            bc.Serialize(w.BaseStream, this.cis);

            // ownuid goes last through BinWrite and is read back with ReadString and BinReadGUID,
            // so the write and read orders must stay matched.
            w.Write(BinWrite(ownuid));
        }



        protected override void LoadFromBinary(System.IO.BinaryReader r)
        {
            BinaryFormatter bf = new BinaryFormatter();
            // UdtBinder chooses the types that serialized type names map to.
            bf.Binder = new UdtBinder();
            cprow = (List<CPRow>)bf.Deserialize(r.BaseStream);

            BinaryFormatter bc = new BinaryFormatter();
            bc.Binder = new UdtBinder();
            cis = (List<CPCis>)bc.Deserialize(r.BaseStream);

            ownuid = BinReadGUID(r.ReadString());
        }

        /*---*/

        public Boolean Exist(CPRow r)
        {
            // True when any row here is alike to r according to CPRow.IsLike; null-flagged inputs
            // never match.
            if (this.is_null || r == null || r.is_null) return false;
            foreach (CPRow ce in cprow)
                if (r.IsLike(ce)) return true;
            return false;
        }

        public Boolean IsLike(CPOwn obj)
        {
            if (this.is_null || obj == null || obj.is_null) return false;
            // Owners with different ems keys never match; two keys that are both null count as
            // equal.
            if (this.GetEmsKey() != obj.GetEmsKey()) return false;
            if (this.cprow.Count != obj.cprow.Count) return false;
            // Each of obj's rows must be alike to some row here, but one row may serve several:
            // rows A,B here and A,A in obj pass both the count and the matching checks.
            foreach (CPRow o in obj.cprow)
                if (!Exist(o)) return false;

            return true;
        }

        public Boolean Equals(CPOwn obj)
        {
            if (obj == null) return false;

            CPOwn o = obj;
            if (o == null) return false;

            if ((this.is_null) || (o.is_null)) return false;
            // A shared ownuid decides equality; otherwise both first non-null own_key values must
            // exist and be equal. Null-flagged values never compare equal.
            if ((ownuid != null) && (o.ownuid != null) && (ownuid == o.ownuid)) return true;

            if ((GetOwnKey() != null) && (o.GetOwnKey() != null) &&
                  (GetOwnKey() == o.GetOwnKey())) return true;
            
            return false;
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }


    }
}
