/*
 * Represents one cp row as a SQL Server user-defined type with eleven nullable fields. Duplicate
 * copies them, ToString renders most of them, and SaveToBinary and LoadFromBinary stream them in
 * one fixed order after the base header. Besides serialization it offers two comparisons. Equals
 * treats rows as the same when both carry the same cp_key. IsLike matches rows by ems_key, share
 * and the pair of holder keys, and accepts the two holder keys swapped between the rows.
 */
using System;
using System.IO;
using System.Data.SqlTypes;
using Microsoft.SqlServer.Server;
using System.Runtime.Serialization.Formatters.Binary;

namespace brariDex
{
    //-----------
    // class for a cp row
    //-----------
    [Serializable]
    [SqlUserDefinedType(Format.UserDefined, IsByteOrdered = true, MaxByteSize = -1, IsFixedLength = false)]
    public class CPRow : eLCPRoot, INullable, IBinarySerialize, IEquatable<CPRow>
    {
        public const int Class_id = eLCPRoot.classID.CPRow;
        public CPRow() : base(eLCPRoot.classID.CPRow) { }
	public CPRow(bool isnull) : base(eLCPRoot.classID.CPRow) { is_null = isnull; }
	public override eLCPRoot Duplicate()
	{
	    CPRow r = new CPRow();
	    CopyTo(r);
	    r.cp_key = cp_key;
	    r.own_key = own_key;
	    r.ems_key = ems_key;
	    r.mjt_key = mjt_key;
	    r.mjt_key_bpsv = mjt_key_bpsv;
	    r.pocet = pocet;
	    r.pod_zlm = pod_zlm;
	    r.tm_ins = tm_ins;
	    r.slz_key = slz_key;
	    r.cp_chng_key = cp_chng_key;
	    r.tm_upd = tm_upd;
	    return r;
	}
	//---
	// ToRawString
	//---
	[return: SqlFacet(MaxSize = -1)]
	public override string ToString()
	{
	    if (is_null) return "CPRow:[null]";
	    return "CPRow:[" +
		"key:" + cp_key + " " +
		"own_key:" + own_key + " " +
		"ems_key:" + ems_key + " " +
		"mjt_key:" + mjt_key + " " +
		"mjt_key_bpsv:" + mjt_key_bpsv + " " +
		"pocet:" + pocet + " " +
		"pod_zlm:" + BinWrite(pod_zlm) + " " +
		"tm_ins:" + tm_ins + " " +
		"tm_upd:" + tm_upd + " " +
		"]";
	}

	public bool IsNull { get { return is_null; } set { is_null = value; } }
	public static CPRow Null
	{
	    get
	    {
		CPRow h = new CPRow();
		return h;
	    }
	}
	/// <summary>
	/// Only the null check looks at the input; any other string gives a non-null row with every
	/// field unset.
	/// </summary>
	public static CPRow Parse(SqlString s)
	{
	    if (s.IsNull)
		return Null;
	    CPRow u = new CPRow();
	    u.is_null = false;
	    return u;
	}
	//---
	// Write 
	//---
	public override void Write(System.IO.BinaryWriter w)
	{
	    base.Write(w);
	    if (is_null)
		return;
	    SaveToBinary(w);
	}
	//---
	// Read 
	//---
	public override void Read(System.IO.BinaryReader r)
	{
	    base.Read(r);
	    // A header of another class ends the read here, so the row keeps its current field values.
	    if (class_id != eLCPRoot.classID.CPRow)
		return;
	    if (is_null)
		return;
	    LoadFromBinary(r);
	}
	//---
	// SaveToBinary 
	//---
	override protected void SaveToBinary(System.IO.BinaryWriter w)
	{
	    w.Write(BinWrite(cp_key));
	    w.Write(BinWrite(own_key));
	    w.Write(BinWrite(ems_key));
	    w.Write(BinWrite(mjt_key));
	    w.Write(BinWrite(mjt_key_bpsv));
	    w.Write(BinWrite(pocet));
	    w.Write(BinWrite(pod_zlm));
	    // Timestamps are stored as the Int64 from DateTime.ToBinary, which keeps the DateTime
	    // kind, and are rebuilt with DateTime.FromBinary on load.
	    w.Write(BinWrite(tm_ins).ToBinary());
	    w.Write(BinWrite(slz_key));
	    w.Write(BinWrite(cp_chng_key));
	    w.Write(BinWrite(tm_upd).ToBinary());
	}
	//---
	// LoadFromBinary  
	//---
	override protected void LoadFromBinary(System.IO.BinaryReader r)
	{
	    // Every key and pocet is read as Int64 and pod_zlm as a string, in the order SaveToBinary
	    // wrote them.
	    cp_key = BinRead(r.ReadInt64());
	    own_key = BinRead(r.ReadInt64());
	    ems_key = BinRead(r.ReadInt64());
	    mjt_key = BinRead(r.ReadInt64());
	    mjt_key_bpsv = BinRead(r.ReadInt64());
	    pocet = BinRead(r.ReadInt64());
	    pod_zlm = BinRead(r.ReadString());
	    tm_ins = BinRead(DateTime.FromBinary(r.ReadInt64()));
	    slz_key = BinRead(r.ReadInt64());
	    cp_chng_key = BinRead(r.ReadInt64());
	    tm_upd = BinRead(DateTime.FromBinary(r.ReadInt64()));
	    return;
	}
	public bool IsLike(CPRow r)
	{
	    if (is_null || r == null || r.is_null)
		return false;
	    if (ems_key != r.ems_key)
		return false;
	    // A missing share counts as "1/1", so a null pod_zlm equals an explicit "1/1".
	    if ((pod_zlm == null ? "1/1" : pod_zlm) != (r.pod_zlm == null ? "1/1" : r.pod_zlm))
		return false;
	    // the given row may name the same holder, then
	    if ((mjt_key ?? -1) == (r.mjt_key ?? -2) && (mjt_key_bpsv ?? 0) == (r.mjt_key_bpsv ?? 0))
		// a full match
		return true;
	    // Cross check, for example: this row has mjt_key 5 and bpsv 7, and the given row has
	    // mjt_key 7 and bpsv 5. The test above fails (5 vs 7), this test passes (5 equals 5), and
	    // the next one (7 equals 7) returns true.
	    if ((mjt_key ?? -1) != (r.mjt_key_bpsv ?? 0))
		// no match, nothing more to check
		return false;
	    // the given row claims BPSV for an existing holder
	    if ((mjt_key_bpsv ?? 0) != (r.mjt_key ?? -2))
		// no match, nothing more to check
		return false;
	    // all attributes match
	    return true;
	}
	#region IEquatable<CPRow>
	public bool Equals(CPRow obj)
	{
	    if (obj == null) return false;
	    CPRow r = obj;
	    if (r == null) return false;
	    // A null instance on either side never equals anything; equality then rests only on both
	    // cp_key values being set and the same, so two rows without cp_key differ even when all
	    // other fields agree.
	    if (is_null || r.is_null) return false;
	    if (cp_key != null && r.cp_key != null)
		if (cp_key == r.cp_key)
		    return true;
	    return false;
	}
	#endregion
	public override int GetHashCode()
	{
	    return base.GetHashCode();
	}
	public Int64? cp_key;
        public Int64? own_key;
        public Int64? ems_key;
        public Int64? mjt_key;
        public Int64? mjt_key_bpsv;
        public Int64? pocet;
        public String pod_zlm;
        public DateTime? tm_ins;
        public Int64? slz_key;
        public Int64? cp_chng_key;
        public DateTime? tm_upd;
    }
}
