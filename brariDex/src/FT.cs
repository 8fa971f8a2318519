/*
 * FT is a SQL Server CLR user-defined type that groups keys, a label, a state, insert and update
 * stamps, an Osb, an FTExp held in fle and a list of UT rows. FTExp is a smaller type of the same
 * kind with a fixed field set. In FT.SaveToBinary the scalar fields go through the BinaryWriter,
 * then Osb and the UT list go through BinaryFormatter into the same stream. Version-gated fields
 * follow, and finally fle writes itself with its own header. LoadFromBinary must read the same
 * sequence in the same order. Duplicate deep-copies the nested objects, SetOsb replaces osb or
 * fle, and GetUT and SetUT address the UT list by index.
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
	/// Holds a key, a was_imported flag, a timestamp, a user id, a file name and a notice. Nothing
	/// is Version-gated, so every non-null value carries all six fields.
	/// </summary>
	[Serializable]
	[SqlUserDefinedType(Format.UserDefined, IsByteOrdered=true, MaxByteSize=-1, IsFixedLength=false)]
	public class FTExp : eLCPRoot,INullable, IBinarySerialize 
	{
		public	long?		exp_key;
		/// <summary>
		/// Starts at 0 rather than null, so a new instance serializes a concrete flag value.
		/// </summary>
		public	short?		was_imported = 0 ;  
		public  DateTime?	tm_exp;
		public	int?		usr_exp;
		public  string		file_exp;
		public	string		notice;
		
 		public const int	Class_id	= 71; 

		#region constructors
		//------------------------------------------------
		public FTExp() : base (classID.FTExp)
		{}
		//------------------------------------------------
		public FTExp(bool isnull)  : base (classID.FTExp)
		{
			is_null = isnull; 
		}
		//------------------------------------------------
		#endregion
		//------------------------------------------------
		public override eLCPRoot Duplicate() 
		{
			FTExp n		= new FTExp();
			CopyTo(n);
			
			n.exp_key	= this.exp_key ;
			n.was_imported = this.was_imported ;
			n.tm_exp	= this.tm_exp ;
			n.usr_exp	= this.usr_exp ;
			n.file_exp		= this.file_exp ;
			n.notice	= this.notice ;

			return n;
		}
		//------------------------------------------------
       [return: SqlFacet(MaxSize =-1)]
      	 public override string ToString()
		{
			// The notice is passed through BinWrite before display.
			if (is_null)	return "FAExp:[null]";
			return "FAExp:[key" + exp_key.ToString() + " was_imported:" + was_imported.ToString() +
				    " tm_exp:" + tm_exp.ToString() + " usr_exp:" + usr_exp.ToString() +
				    " file_exp:" + file_exp + 
				    " notice:" + BinWrite(notice).ToString() + "]";
		}
		//------------------------------------------------
		public bool IsNull
		{ get {	return is_null;	}
		  set { is_null = value;   }		}
		//------------------------------------------------
		public static FTExp Null
		{ 
			get {return new FTExp();} 	
		}
		//------------------------------------------------ 
		public static FTExp Parse(SqlString s)
		{
			if (s.IsNull)	return Null;
			else			return new FTExp(false);
		}
		//------------------------------------------------
		#region serialization  
		//------------------------------------------------
		public override void Write(BinaryWriter w)
		{
			base.Write(w);
			// A null value writes only the base header, which also holds when it is embedded
			// through FT.fle.
			if (IsNull)	return;
			SaveToBinary(w);
		}
		//------------------------------------------------
		public override void Read(BinaryReader r)
		{
			base.Read(r);
			if (class_id != classID.FTExp) return;
			if (IsNull)	return;
			LoadFromBinary(r);
		}
		//------------------------------------------------
		protected override void SaveToBinary	(BinaryWriter w)
		{ 
			w.Write(BinWrite(exp_key)); 
			w.Write(BinWrite(was_imported )); 
			// The DateTime from BinWrite is stored in its 64-bit ToBinary form, which
			// LoadFromBinary restores with DateTime.FromBinary.
			w.Write(BinWrite(tm_exp) .ToBinary()); 
			w.Write(BinWrite(usr_exp)); 
			w.Write(BinWrite(file_exp)); 
			w.Write(BinWrite(notice)); 
		}
		//------------------------------------------------
		protected override void LoadFromBinary	(BinaryReader r)
		{
			// The read order mirrors SaveToBinary field for field.
			exp_key		= BinRead(r.ReadInt64());
			was_imported = BinRead(r.ReadInt16() );
			tm_exp		= BinRead(DateTime.FromBinary(r.ReadInt64()));
			usr_exp 	= BinRead(r.ReadInt32() );
			file_exp	= BinRead(r.ReadString());
			notice		= BinRead(r.ReadString());
		}
		#endregion
	 
	}

	/// <summary>
	/// Constructors set Version 4, which makes SaveToBinary emit every gated section, the embedded
	/// fle included.
	/// </summary>
	[Serializable]
	[SqlUserDefinedType(Format.UserDefined, IsByteOrdered=true, MaxByteSize=-1, IsFixedLength=false)]
	public class FT : eLCPRoot,INullable, IBinarySerialize 
	{
		public	long?		ft_key;
		public	long?		osb_key;
		public	long?		exp_key;
 		public	string		label;
		public	short?		state;
		public	short?		prv;
		/// <summary>
		/// Starts at ci.fa_ft_id_next_exp. The same value is used when a null ft_id_gen is written
		/// or read.
		/// </summary>
		public	int?		ft_id_gen = ci.fa_ft_id_next_exp;
		/// <summary>
		/// osb, fle and uts start non-null because Duplicate, ToString and SaveToBinary call into
		/// them directly.
		/// </summary>
		public	Osb			osb = new Osb();
		public	FTExp		fle	= new FTExp();
		public	List<UT>	uts = new List<UT>();
		public	DateTime?	tm_fak;
		public	DateTime?	tm_spl;
		public	long?       ft_id;

		public	DateTime?	tm_ins;
		public	int?		usr_ins;
		public	DateTime?	tm_upd;
		public	int?		usr_upd;
		
		public	string		notice;

 		public const int	Class_id	= 25000; 

		#region constructors
		//------------------------------------------------
		public FT() : base (classID.FT)
		{Version = 4;}
		//------------------------------------------------
		public FT(bool isnull)  : base (classID.FT)
		{
			is_null = isnull; 
			Version = 4;
		}
		//------------------------------------------------
		#endregion
		//------------------------------------------------
		public override eLCPRoot Duplicate() 
		{
			// osb, fle and each UT are duplicated rather than shared, so edits to the copy stay
			// local.
			FT n		= new FT();
			CopyTo(n);
			
			n.ft_key		= this.ft_key ;
			n.osb_key		= this.osb_key ;
			n.exp_key			= this.exp_key ;
			n.label		= this.label ;
			
			n.state		= this.state ;
			n.prv		= this.prv ;

			n.tm_ins	= this.tm_ins ;
			n.usr_ins	= this.usr_ins ;
			
			n.tm_upd	= this.tm_upd ;
			n.usr_upd	= this.usr_upd ;
			n.notice	= this.notice ;
			n.osb		= (Osb)this.osb.Duplicate();
			n.fle		= (FTExp)this.fle.Duplicate();
			n.uts		= new List<UT>();
			foreach(UT t in this.uts) n.uts.Add((UT)t.Duplicate());
			n.tm_fak	= this.tm_fak;
			n.tm_spl	= this.tm_spl;
			n.ft_id		= this.ft_id;
			n.ft_id_gen	= this.ft_id_gen;

			return n;
		}
		//------------------------------------------------
       [return: SqlFacet(MaxSize =-1)]
      	 public override string ToString()
		{
			if (is_null)	return "FT:[null]";
			string s_u = "";
			// UT entries are joined with " / " after each one, so the text ends with a trailing
			// separator.
			foreach(UT u in uts) s_u += u.ToString() + " / " ;
			
			return "FT:[ft_key:" + ft_key.ToString() + "   osb_key:" + osb_key.ToString() + " exp_key:" + exp_key.ToString() + 
				    " label:" + BinWrite(label) + " state:" + state.ToString() + " prv:" + prv.ToString() +
				    " tm_ins:" + tm_ins.ToString() + " usr_ins:" + usr_ins.ToString() +
				    " tm_upd:" + tm_upd.ToString() + " usr_upd:" + usr_upd.ToString() +
				    " notice:" + BinWrite(notice) + 
				    " tm_fak:" + tm_fak.ToString() + " tm_spl:" + tm_spl.ToString() +
				    "  ft_id:" + ft_id.ToString() + "  ft_id_gen:" + ft_id_gen.ToString() +
				    " " + osb.ToString() + "  " + fle.ToString() +"  " + s_u +
				    " ]";
		}
		//------------------------------------------------
		public bool IsNull
		{ get {	return is_null;	}
		  set { is_null = value;   }		}
		//------------------------------------------------
		public static FT Null
		{ 
			get {return new FT();} 	
		}
		//------------------------------------------------ 
		public static FT Parse(SqlString s)
		{
			if (s.IsNull)	return Null;
			else			return new FT(false);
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
			if (class_id != classID.FT) return;
			if (IsNull)	return;
			LoadFromBinary(r);
		}
		//------------------------------------------------
		protected override void SaveToBinary	(BinaryWriter w)
		{

			// The order here is the wire format. Every read in LoadFromBinary must follow the same
			// sequence.
			w.Write(BinWrite(ft_key		)); 
			w.Write(BinWrite(osb_key	)); 
			w.Write(BinWrite(exp_key			)); 
			w.Write(BinWrite(label	)); 
			w.Write(BinWrite(state	 	 )); 
			w.Write(BinWrite(prv	 		 )); 
			w.Write(BinWrite(tm_ins			) .ToBinary()); 
			w.Write(BinWrite(usr_ins 		)); 
			w.Write(BinWrite(tm_upd			) .ToBinary()); 
			w.Write(BinWrite(usr_upd 		)); 

			w.Write(BinWrite(notice)); 
			// The formatter output sits in the same stream between writer fields, so osb must come
			// before uts and both must come before the gated fields.
			BinaryFormatter bf = new BinaryFormatter();
			bf.Serialize(w.BaseStream, osb);
			bf = new BinaryFormatter();
			bf.Serialize(w.BaseStream, uts );
			// Version 2 adds tm_fak and tm_spl, 3 adds ft_id and ft_id_gen, and 4 adds fle. The
			// reader uses the same thresholds.
			if (Version <= 1) return;
			w.Write(BinWrite(tm_fak ) .ToBinary());
			w.Write(BinWrite(tm_spl ) .ToBinary());
			if (Version <= 2) return;
			w.Write(BinWrite(ft_id));
			// A null ft_id_gen is replaced by ci.fa_ft_id_next_exp before writing.
			w.Write(BinWrite((int?)(ft_id_gen ?? ci.fa_ft_id_next_exp)));
			if (Version <= 3) return;
			// fle.Write emits its own base header before its payload, and fle.Read consumes both
			// at the same point.
			fle.Write(w);
		}
		//------------------------------------------------
		protected override void LoadFromBinary	(BinaryReader r)
		{
			ft_key		= BinRead(r.ReadInt64() );
			osb_key		= BinRead(r.ReadInt64() );
			exp_key		= BinRead(r.ReadInt64() );
			label		= BinRead(r.ReadString());
			state 		= BinRead(r.ReadInt16() );
			prv 		= BinRead(r.ReadInt16() );
			tm_ins		= BinRead(DateTime.FromBinary(r.ReadInt64() ));
			usr_ins		= BinRead(r.ReadInt32() );
			tm_upd		= BinRead(DateTime.FromBinary(r.ReadInt64() ));
			usr_upd		= BinRead(r.ReadInt32() );
			
			notice	= BinRead(r.ReadString());
			BinaryFormatter bf = new BinaryFormatter();
			// A fresh formatter with UdtBinder is built for each object, matching the two separate
			// Serialize calls.
			bf.Binder = new UdtBinder();
			osb = (Osb)bf.Deserialize(r.BaseStream); 
			bf = new BinaryFormatter();
			bf.Binder = new UdtBinder();
			uts = (List<UT>)bf.Deserialize(r.BaseStream);
			if (Version <= 1) return;
			tm_fak = BinRead(DateTime.FromBinary(r.ReadInt64() ));
			tm_spl = BinRead(DateTime.FromBinary(r.ReadInt64() ));
			if (Version <= 2) return;
			ft_id = BinRead(r.ReadInt64());
			// A null value read back falls back to ci.fa_ft_id_next_exp, the same default used
			// when writing.
			ft_id_gen = BinRead(r.ReadInt32()) ?? ci.fa_ft_id_next_exp;
			if (Version <= 3) return;
			fle.Read(r);
		}
		#endregion

		//------------------------------------------------
		public FT				SetOsb	(Osb osb_)
		{ osb = osb_; return this; } 
		//------------------------------------------------
		public FT				SetOsb	(FTExp fle_)
		{ fle = fle_; return this; } 
		//------------------------------------------------
		//------------------------------------------------
		public UT	GetUT(SqlInt32 ix) 
		{
			// A null index, a null list or an out-of-range index returns UT.Null instead of
			// throwing.
			if (ix.IsNull || uts == null || uts.Count <= (int)ix || (int)ix < 0) return UT.Null;
			return uts[(int)ix];
		}
		//------------------------------------------------
		public FT	SetUT(UT ut, SqlInt16 ix) 
		{ 
			// A null UT is ignored. A null or out-of-range index appends, and an index inside the
			// list replaces that row. Unlike BErrList.SetErr, this leaves is_null as it was.
			if (ut.is_null) return this; 
			if (uts == null) uts = new List<UT>();
			if (ix.IsNull || (int)ix > uts.Count - 1 || (int)ix < 0) 
				uts.Add(ut);
			else 
				uts[(int)ix] = ut;
			return this;
		}
		//------------------------------------------------
		public int? GetMaxUTIndex()
		{
			// Returns the row count, for example 2 for two rows, which is also the next append
			// index.
			if (uts == null) uts = new List<UT>();
			return uts.Count;
		}
	}
}
