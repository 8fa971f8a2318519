/*
 * UTAP is a SQL Server CLR user-defined type that holds one name/value string pair, used as an
 * entry of UT.atr. After the shared base header, Write emits the name and then the value for a
 * non-null pair, and Read restores them in that same order.
 */
using System;
using System.IO;
using System.Data.SqlTypes;
using Microsoft.SqlServer.Server;
using System.Runtime.Serialization.Formatters.Binary;

namespace brariDex
{
	/// <summary>
	/// Both fields are plain strings, so a copy or serialized round trip only has to carry two
	/// values.
	/// </summary>
	[Serializable]
	[SqlUserDefinedType(Format.UserDefined, IsByteOrdered=true, MaxByteSize=-1, IsFixedLength=false)]
	public class UTAP : eLCPRoot,INullable, IBinarySerialize 
	{
		public	string		name;
		public	string		value;

		public const int	Class_id	= 72;

		#region constructors
		//------------------------------------------------
		public UTAP() : base (classID.UTAP)
		{}
		//------------------------------------------------
		public UTAP(bool isnull)  : base (classID.UTAP)
		{
			is_null = isnull; 
		}
		//------------------------------------------------
		public UTAP(string _name, string _value)  : base (classID.UTAP)
		{
			// Building a pair with values marks it non-null, so it is serialized with a payload.
			is_null	= false;
			name	= _name;
			value	= _value;
		}
		//------------------------------------------------
		#endregion
		//------------------------------------------------
		public override eLCPRoot Duplicate() 
		{
			UTAP n		= new UTAP();
			// CopyTo carries over the base-level state before the two strings are assigned.
			CopyTo(n);
			
			n.name		= this.name ;
			n.value		= this.value ;
			return n;
		}
		//------------------------------------------------
       [return: SqlFacet(MaxSize =-1)]
      	 public override string ToString()
		{
			if (is_null)	return "UT:[null]";
			// Both strings pass through BinWrite before display.
			return "UTAP:[name:" + BinWrite(name) + 
 				    " value:" + BinWrite(value) + " ]";
		}
		//------------------------------------------------
		public bool IsNull
		{ get {	return is_null;	}
		  set { is_null = value;   }		}
		//------------------------------------------------
		public static UTAP Null
		{ 
			get {return new UTAP();} 	
		}
		//------------------------------------------------ 
		public static UTAP Parse(SqlString s)
		{
			if (s.IsNull)	return Null;
			else			return new UTAP(false);
		}
		//------------------------------------------------
		#region serialization  
		//------------------------------------------------
		public override void Write(BinaryWriter w)
		{
			base.Write(w);
			// A null pair stops after the base header.
			if (IsNull)	return;
			SaveToBinary(w);
		}
		//------------------------------------------------
		public override void Read(BinaryReader r)
		{
			base.Read(r);
			if (class_id != classID.UTAP) return;
			if (IsNull)	return;
			LoadFromBinary(r);
		}
		//------------------------------------------------
		protected override void SaveToBinary	(BinaryWriter w)
		{
			// The name is written before the value, and LoadFromBinary reads them in that same
			// order.
			w.Write(BinWrite(name )); 
			w.Write(BinWrite(value)); 
		}
		//------------------------------------------------
		protected override void LoadFromBinary	(BinaryReader r)
		{
			name	= BinRead(r.ReadString() );
			value	= BinRead(r.ReadString() );
		}
		#endregion
	}
}
