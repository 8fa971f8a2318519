/*
 * UT is a SQL Server CLR user-defined type that holds keys, a type code, a state, a tax amount
 * with a tax_auto flag, insert and update stamps, a notice and a list of UTAP name/value
 * attributes. Scalars are written one by one and then the attribute list is written through
 * BinaryFormatter, with reads mirroring that order. GetAtr and SetAtr find attributes by a
 * composite name built from two codes.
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
	/// Has no Version gating, so the payload layout is fixed.
	/// </summary>
	[Serializable]
	[SqlUserDefinedType(Format.UserDefined, IsByteOrdered=true, MaxByteSize=-1, IsFixedLength=false)]
	public class UT : eLCPRoot,INullable, IBinarySerialize 
	{
		public	long?		ut_key;
		public	long?		ft_key;
 		public	string		type;
		public	short?		state;
		/// <summary>
		/// SQL sees tax as a decimal with 20 digits in all, 6 of them after the point.
		/// </summary>
		[SqlFacet(Precision=20, Scale=6)]
		public	decimal?	tax;
		public	short?		tax_auto = 0;

		public	DateTime?	tm_ins;
		public	int?		usr_ins;
		public	DateTime?	tm_upd;
		public	int?		usr_upd;
		
		public	string		notice;
		/// <summary>
		/// Starts empty so Duplicate can append copies and ToString can iterate without a null
		/// check.
		/// </summary>
		public	List<UTAP>  atr = new List<UTAP>();

 		public const int	Class_id	= 25100; 

		#region constructors
		//------------------------------------------------
		public UT() : base (classID.UT)
		{}
		//------------------------------------------------
		public UT(bool isnull)  : base (classID.UT)
		{
			is_null = isnull; 
		}
		//------------------------------------------------
		#endregion
		//------------------------------------------------
		public override eLCPRoot Duplicate() 
		{
			// The new instance already has an empty atr list, and each attribute is duplicated
			// into it.
			UT n		= new UT();
			CopyTo(n);
			
			n.ut_key		= this.ut_key ;
			n.ft_key		= this.ft_key ;
				
			n.type		= this.type ;
			n.state		= this.state ;
			n.tax		= this.tax ;
			n.tax_auto	= this.tax_auto ;

			n.tm_ins	= this.tm_ins ;
			n.usr_ins	= this.usr_ins ;
			
			n.tm_upd	= this.tm_upd ;
			n.usr_upd	= this.usr_upd ;
			n.notice	= this.notice ;

			foreach(UTAP a in this.atr) n.atr.Add((UTAP)a.Duplicate());
			return n;
		}
		//------------------------------------------------
       [return: SqlFacet(MaxSize =-1)]
      	 public override string ToString()
		{
			if (is_null)	return "UT:[null]";
			string s_u = "  ATR:"; 
			// A null attribute value is shown as the text "null".
			foreach(UTAP a in atr) s_u += " (k:" + a.name + " v:" + (a.value == null ? "null" : a.value) + ")";
			
			return "UT:[ut_key:" + ut_key.ToString() + " ft_key:" + ft_key.ToString() + 
 				    " type:" + type + " state:" + state.ToString() + " tax:" + tax.ToString() + 
				    " tax_auto:" + tax_auto.ToString() +
				    " tm_ins:" + tm_ins.ToString() + " usr_ins:" + usr_ins.ToString() + 
				    " tm_upd:" + tm_upd.ToString() + " usr_upd:" + usr_upd.ToString() +
				    " notice:" + notice + "  " + s_u +
				    " ]";
		}
		//------------------------------------------------
		public bool IsNull
		{ get {	return is_null;	}
		  set { is_null = value;   }		}
		//------------------------------------------------
		public static UT Null
		{ 
			get {return new UT();} 	
		}
		//------------------------------------------------ 
		public static UT Parse(SqlString s)
		{
			if (s.IsNull)	return Null;
			else			return new UT(false);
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
			if (class_id != classID.UT) return;
			if (IsNull)	return;
			LoadFromBinary(r);
		}
		//------------------------------------------------
		protected override void SaveToBinary	(BinaryWriter w)
		{
			w.Write(BinWrite(ut_key )); 
			w.Write(BinWrite(ft_key));
			w.Write(BinWrite(type));
			w.Write(BinWrite(state )); 
			// tax goes through BinWrite as a decimal and is read back with ReadDecimal.
			w.Write(BinWrite(tax )); 
			w.Write(BinWrite(tax_auto 	 ));
			w.Write(BinWrite(tm_ins  	 ) .ToBinary()); 
			w.Write(BinWrite(usr_ins 	 )); 
			w.Write(BinWrite(tm_upd  	 ) .ToBinary()); 
			w.Write(BinWrite(usr_upd 	 )); 
			w.Write(BinWrite(notice)); 
			// The attribute list follows the scalars in the same stream, so it must stay last.
			BinaryFormatter bf = new BinaryFormatter();
			bf.Serialize(w.BaseStream, atr);
		}
		//------------------------------------------------
		protected override void LoadFromBinary	(BinaryReader r)
		{
			ut_key	= BinRead(r.ReadInt64() );
			ft_key	= BinRead(r.ReadInt64() );
			type	= BinRead(r.ReadString());
			state 	= BinRead(r.ReadInt16() );
			tax 	= BinRead(r.ReadDecimal() );
			tax_auto = BinRead(r.ReadInt16() );
			tm_ins	= BinRead(DateTime.FromBinary(r.ReadInt64() ));
			usr_ins	= BinRead(r.ReadInt32() );
			tm_upd	= BinRead(DateTime.FromBinary(r.ReadInt64() ));
			usr_upd	= BinRead(r.ReadInt32() );
			
			notice	= BinRead(r.ReadString());
			BinaryFormatter bf = new BinaryFormatter();
			bf.Binder = new UdtBinder();
			atr = (List<UTAP>)bf.Deserialize(r.BaseStream);
		}
		#endregion

		//------------------------------------------------
		public string	GetAtr(string u_code, string a_code)
		{
			if (u_code == null || a_code == null)  return null;
			// The name matched is u_code + "." + a_code. For example, u_code "A" and a_code "B"
			// match the first attribute named "A.B". With no match, or with either code null, the
			// result is null.
			foreach(UTAP a in atr) if (a.name == u_code + "." + a_code) return a.value;
			return null;
		}
		//------------------------------------------------
		public UT SetAtr(string u_code, string a_code, string value)
		{
			if (u_code == null || a_code == null)  return this;
			// Only an existing attribute is updated. An unknown name adds nothing and the UT comes
			// back unchanged.
			for(int i = 0; i < atr.Count; ++i) if (atr[i].name == u_code + "." + a_code) {atr[i].value = value;  return this;}
			return this;
		}
		//------------------------------------------------
	 
	}
}
