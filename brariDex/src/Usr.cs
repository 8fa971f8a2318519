/*
 * Represents a user or group record as a SQL Server user-defined type. It holds scalar attributes,
 * an action code and four integer lists (prv_granted, prv_revoked, ug_add, ug_rem). SaveToBinary
 * writes the scalars through the BinaryWriter, then each list with its own BinaryFormatter
 * straight onto the underlying stream, then the sec_ fields when Version is above 1.
 * LoadFromBinary reads them back in exactly that order, so the writer's fields and the formatter
 * output share one stream. The Get accessors return single list entries for a SqlInt32 index.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.Data.SqlTypes;
using Microsoft.SqlServer.Server;
using System.Runtime.Serialization.Formatters.Binary;

namespace brariDex
{
    //-----------
    // data class for users
    //-----------
    [Serializable]
    [SqlUserDefinedType(Format.UserDefined, IsByteOrdered = true, MaxByteSize = -1, IsFixedLength = false)]
    public class Usr : eLCPRoot, INullable, IBinarySerialize
    {
	public const int Class_id = 52000;
	/// <summary>
	/// Version 2 makes new instances write and read the four sec_ fields.
	/// </summary>
	public Usr() : base(eLCPRoot.classID.Usr) { Version = 2; }
	public Usr(bool isnull) : base(eLCPRoot.classID.Usr) { is_null = isnull; Version = 2; }
	public override eLCPRoot Duplicate()
	{
	    Usr r = new Usr();
	    CopyTo(r);
	    // copy the fields
	    r.ug_key = ug_key;
	    r.login_group = login_group;
	    r.owner = owner;
	    r.notice = notice;
	    r.tm_exp = tm_exp;
	    r.is_object = is_object;
	    r.action = action;
	    // Each list is copied into a new List, so changing the duplicate's lists leaves this
	    // instance's lists unchanged.
	    r.prv_granted = new List<int>(prv_granted);
	    r.prv_revoked = new List<int>(prv_revoked);
	    r.ug_add = new List<int>(ug_add);
	    r.ug_rem = new List<int>(ug_rem);
	    r.sec_type = sec_type;
	    r.sec_crt_thb = sec_crt_thb;
	    r.sec_crt_desc = sec_crt_desc;
	    r.sec_usr = sec_usr;
	    return r;
	}
	/// <summary>
	/// Returns null for a null index or for one at or past the end; with prv_granted [3, 8], index
	/// 1 gives 8 and index 2 gives null.
	/// </summary>
	public int? GetPrvGranted(SqlInt32 ix) { if (ix.IsNull || prv_granted == null || prv_granted.Count <= ix.Value) { return null; } return prv_granted[ix.Value]; }
	public int? GetPrvRevoked(SqlInt32 ix) { if (ix.IsNull || prv_revoked == null || prv_revoked.Count <= ix.Value) { return null; } return prv_revoked[ix.Value]; }
	public int? GetUGAdd(SqlInt32 ix) { if (ix.IsNull || ug_add == null || ug_add.Count <= ix.Value) { return null; } return ug_add[ix.Value]; }
	public int? GetUGRem(SqlInt32 ix) { if (ix.IsNull || ug_rem == null || ug_rem.Count <= ix.Value) { return null; } return ug_rem[ix.Value]; }
	//---
	// ToRawString
	//---
	[return: SqlFacet(MaxSize = -1)]
	public override string ToString()
	{
	    if (is_null) return "Usr:[null]";
	    // Each list becomes its values, each followed by a space, so [3, 8] renders as "3 8 "
	    // inside the braces.
	    String sprv_granted = ""; foreach (int i in prv_granted) sprv_granted += i + " ";
	    String sprv_revoked = ""; foreach (int i in prv_revoked) sprv_revoked += i + " ";
	    String sug_add = ""; foreach (int i in ug_add) sug_add += i + " ";
	    String sug_rem = ""; foreach (int i in ug_rem) sug_rem += i + " ";
	    return "Usr:[" +
		"key:" + ug_key + " " +
		"is_object:" + is_object + " " +
		"action:" + action + " " +
		"login_group:" + BinWrite(login_group) + " " +
		"owner:" + BinWrite(owner) + " " +
		"tm_exp:" + tm_exp + " " +
		"notice:" + BinWrite(notice) + " " +
		"prv_grn: {" + BinWrite(sprv_granted) + "} " +
		"prv_rev: {" + BinWrite(sprv_revoked) + "} " +
		"ug_add: {" + BinWrite(sug_add) + "} " +
		"ug_rem: {" + BinWrite(sug_rem) + "}" +
		"]";
	}

	public bool IsNull { get { return is_null; } set { is_null = value; } }
	public static Usr Null
	{
	    get
	    {
		return new Usr();
	    }
	}
	public static Usr Parse(SqlString s)
	{
	    if (s.IsNull)
		return Null;
	    Usr u = new Usr();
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
	    // Reading stops after the header for another class id or a null user.
	    if (class_id != eLCPRoot.classID.Usr)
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
	    w.Write(BinWrite(ug_key));
	    w.Write(BinWrite(login_group));
	    w.Write(BinWrite(owner));
	    w.Write(BinWrite(notice));
	    w.Write(BinWrite(tm_exp).ToBinary());
	    // is_object and action are non-nullable shorts, and LoadFromBinary reads them with a plain
	    // ReadInt16.
	    w.Write(BinWrite(is_object));
	    w.Write(BinWrite(action));
	    // Each list goes through the formatter directly on BaseStream, between the writer's scalar
	    // fields and the sec_ fields, and must be read back from the same position and in the same
	    // order.
	    BinaryFormatter formatter1 = new BinaryFormatter();
	    //--- prv_granted
	    formatter1.Serialize(w.BaseStream, prv_granted);
	    //--- prv_revoked
	    BinaryFormatter formatter2 = new BinaryFormatter();
	    formatter2.Serialize(w.BaseStream, prv_revoked);
	    //--- ug_add 
	    BinaryFormatter formatter3 = new BinaryFormatter();
	    formatter3.Serialize(w.BaseStream, ug_add);
	    //--- ug_rem
	    BinaryFormatter formatter4 = new BinaryFormatter();
	    formatter4.Serialize(w.BaseStream, ug_rem);
	    if (Version > 1)
	    {
		w.Write(BinWrite(sec_type));
		w.Write(BinWrite(sec_crt_thb));
		w.Write(BinWrite(sec_crt_desc));
		w.Write(BinWrite(sec_usr));
	    }
	}
	//---
	// LoadFromBinary  
	//---
	override protected void LoadFromBinary(System.IO.BinaryReader r)
	{
	    ug_key = BinRead(r.ReadInt32());
	    login_group = BinRead(r.ReadString());
	    owner = BinRead(r.ReadString());
	    notice = BinRead(r.ReadString());
	    tm_exp = BinRead(DateTime.FromBinary(r.ReadInt64()));
	    is_object = r.ReadInt16();
	    action = r.ReadInt16();
	    //--- prv_granted
	    BinaryFormatter formatter1 = new BinaryFormatter();
	    // Deserialization uses a UdtBinder for type resolution, and the result is cast to
	    // List<int>, which throws InvalidCastException if the stream holds another type.
	    formatter1.Binder = new UdtBinder();
	    prv_granted = (List<int>)formatter1.Deserialize(r.BaseStream);
	    //--- prv_revoked
	    BinaryFormatter formatter2 = new BinaryFormatter();
	    formatter2.Binder = new UdtBinder();
	    prv_revoked = (List<int>)formatter2.Deserialize(r.BaseStream);
	    //--- ug_add 
	    BinaryFormatter formatter3 = new BinaryFormatter();
	    formatter3.Binder = new UdtBinder();
	    ug_add = (List<int>)formatter3.Deserialize(r.BaseStream);
	    //--- ug_rem
	    BinaryFormatter formatter4 = new BinaryFormatter();
	    formatter4.Binder = new UdtBinder();
	    ug_rem = (List<int>)formatter4.Deserialize(r.BaseStream);
	    // This is the same Version test as in SaveToBinary; both must agree or the sec_ fields are
	    // misread.
	    if (Version > 1)
	    {
		sec_type = BinRead(r.ReadInt16());
		sec_crt_thb = BinRead(r.ReadString());
		sec_crt_desc = BinRead(r.ReadString());
		sec_usr = BinRead(r.ReadString());
	    }
	    return;
	}
	public int? ug_key;
	public String login_group;
	public String owner;
	public String notice;
	public DateTime? tm_exp;
	public static readonly short is_usr = 1;
	public static readonly short is_grp = 2;
	public static readonly short action_insert = 1;
	public static readonly short action_update = 2;
	public static readonly short action_delete = 3;
	public static readonly short action_prv_update = 4;
	public static readonly short action_pass_delete = 5;
	// fields for insert /update
	public short is_object = is_usr;
	public short action = action_update;
	public List<int> prv_granted = new List<int>();
	public List<int> prv_revoked = new List<int>();
	public List<int> ug_add = new List<int>();
	public List<int> ug_rem = new List<int>();
	// kept in the application code, not in the DB
	public Int16? sec_type;
	public String sec_crt_thb;
	public String sec_crt_desc;
	public String sec_usr;
    }
}
