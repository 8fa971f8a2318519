/*
 * BErr holds one error entry: a subject, a notice, a Trace.State severity, two optional long keys
 * and the optional old and cp_ix values. BErrList keeps an ordered list of such entries. Both are
 * SQL Server CLR user-defined types with a user-defined binary format. Write emits the base header
 * through base.Write and adds a payload only for a non-null value, and Read reverses this. BErr
 * writes its fields one by one behind Version gates, while BErrList hands the whole list to
 * BinaryFormatter. Lists are filled through the AddBErr methods or SetErr, each returning the list
 * for chaining, and are read with GetErr and IsError.
 */
using System;
using System.IO;
using System.Data.SqlTypes;
using Microsoft.SqlServer.Server;
using System.Collections.Generic;
using System.Runtime.Serialization.Formatters.Binary;

namespace brariDex
{
	/// <summary>
	/// Constructed entries get Version 3, which makes SaveToBinary include both old and cp_ix.
	/// </summary>
	[Serializable]
	[SqlUserDefinedType(Format.UserDefined, IsByteOrdered=true, MaxByteSize=-1, IsFixedLength=false)]
	public class BErr : eLCPRoot, INullable, IBinarySerialize
	{
		public	long?		own_key;
		public	long?		mjt_key;
		public	short?		old;
		public	Trace.State	state;
		public	string		subject;
		public	string		notice;
		public	int?		cp_ix;
		
 		public const int	Class_id	= 80; 

		#region constructors
		//------------------------------------------------
		public BErr() : base (classID.BErr)
		{Version = 3;}
		//------------------------------------------------
		public BErr(string subj, Trace.State stat, string notic, long? ok, long? mk)	: base (classID.BErr)
		{
			// is_null is cleared so a constructed entry counts as a value; the parameterless
			// constructor does not touch is_null.
			Version		= 3;
			is_null		= false;
			own_key 	= ok;
			mjt_key 	= mk;
			state		= stat; 
			notice	 	= notic;
			subject = subj;
		}
		//------------------------------------------------
		public BErr(string subj, Trace.State stat, string notic, long? ok, long? mk, 
				    short? oldcp)	: base (classID.BErr)
		{
			Version		= 3;
			is_null		= false;
			own_key 	= ok;
			mjt_key 	= mk;
			state		= stat; 
			notice	 	= notic;
			subject = subj;
			old = oldcp;
		}
		//------------------------------------------------
		public BErr(string subj, Trace.State stat, string notic, long? ok, long? mk, 
				    short? oldcp, int? cpix)	: base (classID.BErr)
		{
			// Only this overload sets cp_ix. The shorter ones leave it null, so it is serialized
			// as a null value.
			Version		= 3;
			is_null		= false;
			own_key 	= ok;
			mjt_key 	= mk;
			state		= stat; 
			notice	 	= notic;
			subject = subj;
			old = oldcp;
			cp_ix = cpix;
		}
		//------------------------------------------------
		#endregion
		//------------------------------------------------
		public override eLCPRoot Duplicate() 
		{
			// CopyTo copies the eLCPRoot-level state first, and then every field declared here is
			// assigned across.
			BErr n		= new BErr();
			CopyTo(n);
			
			n.own_key		= this.own_key ;
			n.mjt_key		= this.mjt_key ;
				
			n.state		= this.state ;
			n.notice		= this.notice ;
			n.subject		= this.subject ;
			n.old		= this.old;
			n.cp_ix		= this.cp_ix;

			return n;
		}
		//------------------------------------------------
       [return: SqlFacet(MaxSize =-1)]
      	 public override string ToString()
		{
			// Nullable ToString yields an empty string when there is no value, so absent keys
			// print as "ok: mk:". Null notice and subject are shown as empty text as well.
			return "BErr:[ok:" + own_key.ToString() + " mk:" + mjt_key.ToString() + 
 				    " old:" + old.ToString() + 
 				    " state:" + state.ToString() + 
				    " notice:" + (notice == null? "":notice).ToString() + 
				    " subject:" + (subject == null? "":subject).ToString() +
				    " cpix:" + cp_ix.ToString() +
				    "]";
		}
		//------------------------------------------------
		public bool IsNull
		{ get {	return is_null;	}
		  set { is_null = value;   }		}
		//------------------------------------------------
		public static BErr Null
		{ 
			// Each access builds a new instance with the parameterless constructor, so callers
			// never share or change a common null object.
			get {return new BErr();} 	
		}
		//------------------------------------------------ 
		public static BErr Parse(SqlString s)
		{
			// The text content is ignored. Any non-null string yields an empty entry with is_null
			// false.
			if (s.IsNull)	return Null;
			else			return new BErr() { is_null = false };
		}
		//------------------------------------------------
		#region serialization  
		//------------------------------------------------
		public override void Write(BinaryWriter w)
		{
			// A null value stops after the base header, so its payload is never written.
			base.Write(w);
			if (IsNull)	return;
			SaveToBinary(w);
		}
		//------------------------------------------------
		public override void Read(BinaryReader r)
		{
			base.Read(r);
			// A header that names another class leaves the payload unread and the fields at their
			// defaults.
			if (class_id != classID.BErr) return;

			if (IsNull)	return;
			LoadFromBinary(r);
		}
		//------------------------------------------------
		protected override void SaveToBinary	(BinaryWriter w)
		{
			// The field order here must match LoadFromBinary exactly. state is written as its int
			// value.
			w.Write(BinWrite(own_key )); 
			w.Write(BinWrite(mjt_key )); 
			w.Write(BinWrite((int)state)); 
			w.Write(BinWrite(subject)); 
			w.Write(BinWrite(notice)); 
			// Version 1 stops after notice, 2 adds old and 3 adds cp_ix. LoadFromBinary uses the
			// same thresholds, so the Version in effect when reading must equal the one used when
			// writing.
			if (Version < 2) return;
			w.Write(BinWrite(old));
			if (Version < 3) return;
			w.Write(BinWrite(cp_ix));
		}
		//------------------------------------------------
		protected override void LoadFromBinary	(BinaryReader r)
		{
			own_key		= BinRead(r.ReadInt64() );
			mjt_key		= BinRead(r.ReadInt64() );
			// state is not nullable, so the nullable result of BinRead is unwrapped with .Value
			// and cast back to Trace.State.
			state 		= (Trace.State)BinRead(r.ReadInt32() ).Value;
			subject		= BinRead(r.ReadString());
			notice		= BinRead(r.ReadString());
			if (Version < 2) return;
			old			= BinRead(r.ReadInt16() );
			if (Version < 3) return;
			cp_ix		= BinRead(r.ReadInt32());

		}
		#endregion
	}


	/// <summary>
	/// An ordered list of BErr entries. The list itself carries is_null, and the add and set
	/// methods clear it.
	/// </summary>
	[Serializable]
	[SqlUserDefinedType(Format.UserDefined, IsByteOrdered=true, MaxByteSize=-1, IsFixedLength=false)]
	public class BErrList : eLCPRoot, INullable, IBinarySerialize
	{
		public	List<BErr>	berr = new List<BErr>();
		
 		public const int	Class_id	= 81; 

		#region constructors
		//------------------------------------------------
		public BErrList() : base (classID.BErrList)
		{}
		//------------------------------------------------
		public BErrList(bool isnull)  : base (classID.BErrList)
		{
			is_null = isnull; 
		}
		//------------------------------------------------
		#endregion
		//------------------------------------------------
		public override eLCPRoot Duplicate() 
		{
			// Each entry is duplicated, so editing the copy's entries leaves the original list
			// untouched.
			BErrList n		= new BErrList();
			CopyTo(n);

			n.berr		= new List<BErr>();
			foreach(BErr e in this.berr) n.berr.Add((BErr) e.Duplicate());
			return n;
		}
		//------------------------------------------------
       [return: SqlFacet(MaxSize =-1)]
      	 public override string ToString()
		{
			// Each entry is prefixed with " \n ", so every entry starts on its own line.
			if (is_null)	return "BErrList:[null]";
			string s_er = "";
			foreach(BErr e in berr) s_er +=  " \n " + e.ToString();
			
			return "BErrList:[" + s_er + " ]";
		}
		//------------------------------------------------
		public bool IsNull
		{ get {	return is_null;	}
		  set { is_null = value;   }		}
		//------------------------------------------------
		public static BErrList Null
		{ 
			get {return new BErrList();} 	
		}
		//------------------------------------------------ 
		public static BErrList Parse(SqlString s)
		{
			if (s.IsNull)	return Null;
			else			return new BErrList(false);
		}
		//------------------------------------------------
		#region serialization  
		//------------------------------------------------
		public override void Write(BinaryWriter w)
		{
			base.Write(w);
			if (IsNull)	return;
			SaveToBinary(w);
		}
		//------------------------------------------------
		public override void Read(BinaryReader r)
		{
			base.Read(r);
			if (class_id != classID.BErrList) return;
			if (IsNull)	return;
			LoadFromBinary(r);
		}
		//------------------------------------------------
		protected override void SaveToBinary	(BinaryWriter w)
		{ 
			// The whole list is written to the underlying stream by BinaryFormatter. Its entries
			// go through field serialization, not through BErr.Write.
			BinaryFormatter bf = new BinaryFormatter();
			bf.Serialize(w.BaseStream, berr);
		}
		//------------------------------------------------
		protected override void LoadFromBinary	(BinaryReader r)
		{
			BinaryFormatter bf = new BinaryFormatter();
			// Type resolution during deserialization goes through UdtBinder.
			bf.Binder = new UdtBinder();
			berr = (List<BErr>)bf.Deserialize(r.BaseStream);
		}
		#endregion  
		//------------------------------------------------
		public BErr		GetErr(SqlInt32 ix) 
		{
			// A null index, a null list or an out-of-range index gives BErr.Null. For example,
			// with 3 entries, ix 3 or ix -1 both return BErr.Null.
			if (ix.IsNull || berr == null || berr.Count <= (int)ix || (int)ix < 0) return BErr.Null;
			return berr[(int)ix];
		}
		//------------------------------------------------
		public BErrList	SetErr(BErr er, SqlInt32 ix) 
		{ 
			// A null entry is ignored and the list is returned unchanged.
			if (er.is_null) return this; 
			if (berr == null) berr = new List<BErr>();
			is_null = false;
			// A null or out-of-range index appends instead of replacing. With 2 entries, ix 5 adds
			// the entry at index 2.
			if (ix.IsNull || (int)ix > berr.Count - 1 || (int)ix < 0) 
				berr.Add(er); 
			else 
				berr[(int)ix] = er;
			return this;
		}
		//------------------------------------------------
		public int? GetMaxBErrIndex()
		{
			// The result is the count, not the last index. With 3 entries it returns 3, the index
			// at which SetErr would append.
			if (berr == null) berr = new List<BErr>();
			return berr.Count;
		}
		//------------------------------------------------
		public BErrList	AddBErr(string subj, int stat, string notice, long? ok, long? mk)
		{ 
			// The int severity is cast to Trace.State, and the list is marked non-null once it
			// holds an entry.
			is_null = false;
			berr.Add(new BErr(subj, (Trace.State)stat,notice, ok, mk));
			return this;
		}
		//------------------------------------------------
		public BErrList	AddBErrON(string subj, int stat, string notice, long? ok, long? mk, short? old)
		{ 
			is_null = false;
			berr.Add(new BErr(subj, (Trace.State)stat, notice, ok, mk, old));
			return this;
		}
		//------------------------------------------------
		public BErrList	AddBErrONCP(string subj, int stat, string notice, long? ok, long? mk, short? old, int? cp_ix)
		{ 
			is_null = false;
			berr.Add(new BErr(subj, (Trace.State)stat, notice, ok, mk, old, cp_ix));
			return this;
		}
		//------------------------------------------------
		//------------------------------------------------
		public bool		IsError()	
		{ 
			// True when any entry's state ranks above ci.err_warning. An empty list gives false.
			return berr.Exists(aaa=>aaa.state > (Trace.State)ci.err_warning) ; 
		} 
 
	}
}
