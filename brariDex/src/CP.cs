/*
 * Models a SQL Server user-defined type that holds three lists: CPOwn entries, Emt entries and Mjt
 * entries. Indexed get and set methods let SQL code read or replace items by position. Getters
 * return the element type's Null instance for a null or out-of-range index, and most setters
 * append when the index is past the end. GetPocCP takes a count from the CPOwn entries and can
 * cross-check each one against the Emt data and its CPCis counts. Persistence goes through Write
 * and Read, which stream the three lists in the fixed order cpown, emt, mjt.
 */
using System;
using System.Data.SqlTypes;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using Microsoft.SqlServer.Server;

namespace brariDex
{
    /// <summary>
    /// Vlastnictvo cisiel cp
    /// </summary>
    [Serializable()]
    [Microsoft.SqlServer.Server.SqlUserDefinedType(Format.UserDefined, IsByteOrdered = true, MaxByteSize = -1, IsFixedLength = false)]
    public class CP : eLCPRoot, INullable, IBinarySerialize
    {
        /// <summary>
        /// Class identifier passed to the base constructor and compared in Read to decide whether
        /// the CP payload is loaded.
        /// </summary>
        public const int Class_id = eLCPRoot.classID.CP;

        //---
        public List<CPOwn> cpown = new List<CPOwn>();

        /// <summary>
        /// GetPocCP searches these entries for the Ems row whose ems_key matches an owner's ems
        /// key.
        /// </summary>
        public List<Emt> emt = new List<Emt>();

        public List<Mjt> mjt = new List<Mjt>();


        /// <summary>
        /// Konstruktor
        /// </summary>
        public CP() :
            base(eLCPRoot.classID.CP)
        {
        }

        /// <summary>
        /// Lets callers set the null flag directly; the parameterless constructor leaves is_null to
        /// the base class.
        /// </summary>
        public CP(bool isnull) :
            base(eLCPRoot.classID.CP)
        {
            this.is_null = isnull;
        }

        /// <summary>
        /// Builds a deep copy: base state goes through CopyTo, then each list is replaced by a
        /// fresh list of duplicated elements, so adding, removing or editing items in the copy
        /// leaves this instance untouched.
        /// </summary>
        public override eLCPRoot Duplicate()
        {
            CP r = new CP();
            CopyTo(r);

            /*vytvorit nove v kazdej triede*/
            r.cpown = new List<CPOwn>();
            foreach (CPOwn c in this.cpown)
                r.cpown.Add((CPOwn)c.Duplicate());

            r.mjt = new List<Mjt>();
            foreach (Mjt m in this.mjt)
                r.mjt.Add((Mjt)m.Duplicate());

            r.emt = new List<Emt>();
            foreach (Emt m in this.emt)
                r.emt.Add((Emt)m.Duplicate());
            /*end*/

            return r;
        }

        public CPOwn GetCPOwn(SqlInt16 ix)
        {
            // An index equal to Count is already out of range: with 2 owners, ix 2 returns
            // CPOwn.Null.
            if ((ix.IsNull) || (cpown == null) || (cpown.Count <= ix.Value)) return CPOwn.Null;
            // Gives the owner an identity the first time it is fetched; the stored element itself
            // is changed, so later calls and CPOwn.Equals see the same Guid.
            if (cpown[ix.Value].ownuid == null) cpown[ix.Value].ownuid = Guid.NewGuid();
            return cpown[ix.Value];
        }

        public CP SetCPOwn(CPOwn cpowns, SqlInt32 ix)
        {
            // An item flagged as null is ignored and the list stays unchanged.
            if (cpowns.is_null) return this; 
            if (cpown == null) cpown = new List<CPOwn>();
            // A null index, or one at or past Count, appends rather than padding: with 3 owners,
            // ix 5 stores the item at index 3.
            if ((ix.IsNull) || (ix.Value >= cpown.Count))
                cpown.Add(cpowns);
            else
                cpown[ix.Value] = cpowns;
            return this;
        }

        public int? GetMaxCPOwnIndex()
        {
            if (cpown == null) cpown = new List<CPOwn>();
            // Returns Count, one past the last valid index (3 owners give 3), after creating an
            // empty list if needed.
            return cpown.Count;
        }


        public int? GetMaxEmtIndex()
        {
            // Same contract as GetMaxCPOwnIndex, applied to emt.
            if (emt == null) emt = new List<Emt>();
            return emt.Count;
        }


        public Emt GetEmt(SqlInt32 ix)
        {
            // A null or out-of-range index yields Emt.Null instead of throwing.
            if ((ix.IsNull) || (emt == null) || (emt.Count <= ix.Value)) return Emt.Null;
            return emt[ix.Value];
        }

        public CP SetEmt(Emt eemt, SqlInt32 ix)
        {
            // Unlike SetCPOwn, a null index leaves the list unchanged instead of appending, and
            // the null flag of eemt is not checked.
            if (ix.IsNull) return this;

            // An index at or past Count appends, so the item may land at a lower position than the
            // one requested.
            if (ix.Value >= emt.Count)
                emt.Add(eemt);
            else
                emt[ix.Value] = eemt;

            return this;
        }


        //MJT

        public int? GetMaxMjtIndex()
        {
            // The Mjt accessors follow the Emt rules: Count as the max index, Mjt.Null for a
            // missing index, and a null index ignored by SetMjt.
            if (mjt == null) mjt = new List<Mjt>();
            return mjt.Count;
        }

        public Mjt GetMjt(SqlInt32 ix)
        {
            if ((ix.IsNull) || (mjt == null) || (mjt.Count <= ix.Value)) return Mjt.Null;
            return mjt[ix.Value];
        }

        public CP SetMjt(Mjt emjt, SqlInt32 ix)
        {
            if (ix.IsNull) return this;

            if (ix.Value >= mjt.Count)
                mjt.Add(emjt);
            else
                mjt[ix.Value] = emjt;

            return this;
        }

        /// <summary>
        /// Walks the owners and takes each one's count from CPOwn.GetPocetCP. With with_check set,
        /// it also requires a matching Ems row and equal pocet in every row, plus a matching CPCis
        /// sum for the typregcp tested below. The first failure returns a message string instead of
        /// a number.
        /// </summary>
        public string GetPocCP(bool with_check)
        {
            Int64? pocCP = 0;
            foreach (CPOwn cpo in cpown)
            {
                pocCP = cpo.GetPocetCP();
                if (with_check)
                {
                    Ems ems_row;
                    try
                    {
                        // Finds the Emt holding an Ems entry with this owner's ems key, then that
                        // entry. If no Emt matches, Find returns null and reading .ems throws; the
                        // catch turns this into the not-found message.
                        ems_row = emt.Find(aaa => aaa.ems.Exists(bbb => bbb.ems_key == cpo.GetEmsKey()))
                                .ems.Find(ccc => ccc.ems_key == cpo.GetEmsKey());
                    }
                    catch
                    {
                        return "Nebola nájdená emisia";
                    }
                    
                    // Every row must carry exactly the owner's count. GetPocetCP takes the first
                    // non-null pocet, so a row with a different or null pocet fails here.
                    foreach (CPRow cpr in cpo.cprow)
                        if (cpr.pocet != pocCP)
                            return "Nekonzistencia počtov v riadkoch vlastníctva";

                    // The CPCis total must match only when the Ems row's typregcp equals
                    // ci.typregcp_cislo. For example, hcp_pocet 4 and null sum to 5, so the
                    // owner's count must be 5.
                    if (ems_row.typregcp == ci.typregcp_cislo)
                        if (cpo.GetPocetCPCis() != pocCP) 
                            return "Súčet počtov uvedených pri číslach CP nezodpovedá počtu v riadkoch vlastníctva";
                }
            }
            // The result is the last owner's count, not a total: owners with 5 then 7 give "7",
            // and no owners give "0".
            return pocCP.ToString();
        }

        /// <summary>
        /// Lists each owner, Emt and Mjt on its own line inside a CP:[ ... ] wrapper; a
        /// null-flagged value prints only CP:[null].
        /// </summary>
        [return: SqlFacet(MaxSize = -1)]
        public override string ToString()
        {
            if (this.is_null)
                return "CP:[null]";

            string o = "";
            foreach (CPOwn e in cpown)
                o += "\n" + e.ToString();

            string emts = "";
            foreach (Emt em in emt)
                emts += "\n" + em.ToString();

            string mjts = "";
            foreach (Mjt mm in mjt)
                mjts += "\n" + mm.ToString();

            return "CP:[" + o + "\n" + emts + "\n" + mjts + " ]";
        }

        public bool IsNull
        {
            get { return is_null; }
            set { is_null = value; }
        }

        public static CP Null
        {
            // Each access returns a new default-constructed instance, so a caller that modifies
            // the result affects no other user of Null.
            get { return new CP(); }
        }

        // This is a place-holder static method 
        public static CP Parse(SqlString s)
        {
            // No text is parsed: any non-null string yields an empty CP with is_null cleared.
            if (s.IsNull)
                return Null;
            else
            {
                CP u = new CP();
                u.is_null = false;
                return u;
            }

        }

        /*---*/

        //SERIALIZACIA----------------
        public override void Write(System.IO.BinaryWriter w)
        {
            base.Write(w);
            // A null-flagged value stops after the base data and writes no lists; Read must stop
            // at the same point.
            if (this.is_null) return;
            SaveToBinary(w);
        }

        public override void Read(System.IO.BinaryReader r)
        {
            base.Read(r);
            // If the base data did not identify a CP, or the value is null, the list payload is
            // not read.
            if (class_id != eLCPRoot.classID.CP) return;
            if (this.is_null) return;
            LoadFromBinary(r);
        }

        /// <summary>
        /// Serializes the three lists back to back onto the underlying stream, each with its own
        /// BinaryFormatter; LoadFromBinary must read them in the same cpown, emt, mjt order.
        /// </summary>
        protected override void SaveToBinary(System.IO.BinaryWriter w)
        {
            System.Runtime.Serialization.Formatters.Binary.BinaryFormatter bf = new System.Runtime.Serialization.Formatters.Binary.BinaryFormatter();
            bf.Serialize(w.BaseStream, this.cpown);

            System.Runtime.Serialization.Formatters.Binary.BinaryFormatter be = new System.Runtime.Serialization.Formatters.Binary.BinaryFormatter();
            be.Serialize(w.BaseStream, this.emt);

            System.Runtime.Serialization.Formatters.Binary.BinaryFormatter bm = new System.Runtime.Serialization.Formatters.Binary.BinaryFormatter();
            bm.Serialize(w.BaseStream, this.mjt);
        }



        protected override void LoadFromBinary(System.IO.BinaryReader r)
        {
            System.Runtime.Serialization.Formatters.Binary.BinaryFormatter bf = new System.Runtime.Serialization.Formatters.Binary.BinaryFormatter();
            // Setting Binder lets UdtBinder choose the type each serialized type name is bound to
            // during deserialization.
            bf.Binder = new UdtBinder();
            // Each Deserialize call consumes one object graph from the stream, so the three reads
            // must follow the write order.
            cpown = (List<CPOwn>)bf.Deserialize(r.BaseStream);

            System.Runtime.Serialization.Formatters.Binary.BinaryFormatter be = new System.Runtime.Serialization.Formatters.Binary.BinaryFormatter();
            be.Binder = new UdtBinder();
            emt = (List<Emt>)be.Deserialize(r.BaseStream);

            System.Runtime.Serialization.Formatters.Binary.BinaryFormatter bm = new System.Runtime.Serialization.Formatters.Binary.BinaryFormatter();
            bm.Binder = new UdtBinder();
            mjt = (List<Mjt>)bm.Deserialize(r.BaseStream);
        }

        /*---*/

    }
}
