/*
 * Holds a certificate number with an optional count and change key as a SQL Server user-defined
 * type that serializes itself. Write puts the base header first and then, for a non-null instance,
 * the three fields in a fixed order. Read consumes the header and reads the fields back in that
 * same order, but only when the class id matches and the instance is not null.
 */
using System;
using System.IO;
using System.Data.SqlTypes;
using Microsoft.SqlServer.Server;
using System.Runtime.Serialization.Formatters.Binary;

namespace brariDex
{
    //-----------
    // data class for the certificate numbers of a cp
    //-----------
    [Serializable]
    [SqlUserDefinedType(Format.UserDefined, IsByteOrdered = true, MaxByteSize = -1, IsFixedLength = false)]
    public class CPCis : eLCPRoot, INullable, IBinarySerialize
    {
	public const int Class_id = eLCPRoot.classID.CPCis;
	public CPCis() : base(eLCPRoot.classID.CPCis) { }
	/// <summary>
	/// Builds a non-null value; the change key stays unset.
	/// </summary>
	public CPCis(String cis_, Int32? pocet_) : base(eLCPRoot.classID.CPCis) { 
	    cis = cis_;
	    hcp_pocet = pocet_;
	    is_null = false;
	}
	public CPCis(bool isnull) : base(eLCPRoot.classID.CPCis) { is_null = isnull; }
	/// <summary>
	/// Base state goes through CopyTo, then the three own fields are copied; the string and
	/// nullable values carry over by value.
	/// </summary>
	public override eLCPRoot Duplicate()
	{
	    CPCis r = new CPCis();
	    CopyTo(r);
	    r.cis = cis;
	    r.hcp_pocet = hcp_pocet;
	    r.cp_cis_chng_key = cp_cis_chng_key;
	    return r;
	}
	//---
	// ToRawString
	//---
	[return: SqlFacet(MaxSize = -1)]
	public override string ToString()
	{
	    if (is_null) return "CPRow:[null]";
	    return "CPCis:[" +
		"cis:" + BinWrite(cis) + " " +
		"hcp_pocet:" + hcp_pocet + " " +
		"]";
	}

	public bool IsNull { get { return is_null; } set { is_null = value; } }
	public static CPCis Null
	{
	    get
	    {
		CPCis h = new CPCis();
		return h;
	    }
	}
	public static CPCis Parse(SqlString s)
	{
	    if (s.IsNull)
		return Null;
	    CPCis u = new CPCis();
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
	    // A header that belongs to another class ends the read here and leaves the fields
	    // untouched.
	    if (class_id != eLCPRoot.classID.CPCis)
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
	    w.Write(BinWrite(cis));
	    w.Write(BinWrite(hcp_pocet));
	    w.Write(BinWrite(cp_cis_chng_key));
	}
	//---
	// LoadFromBinary  
	//---
	override protected void LoadFromBinary(System.IO.BinaryReader r)
	{
	    // Reads must mirror SaveToBinary in order and width: a string, then Int32, then Int64.
	    cis = BinRead(r.ReadString());
	    hcp_pocet = BinRead(r.ReadInt32());
	    cp_cis_chng_key = BinRead(r.ReadInt64());
	    return;
	}
	public String cis;
	//
	// fields for update
	//
	public Int32? hcp_pocet;
	public Int64? cp_cis_chng_key;
    }
}
