/*
 * Stores an Slz value, a list date, a few Int16 flags and a list of MjtEmt items as a SQL Server
 * user-defined type with a hand-written binary layout. Write and Read handle the base header and
 * the null case, then SaveToBinary and LoadFromBinary move the fields in one fixed order, with the
 * MjtEmt list serialized by BinaryFormatter. The Version checks end the layout early for older
 * versions. GetMjtEmt, GetMaxMjtEmtIndex and SetMjtEmt give SQL code indexed access to the list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data.SqlTypes;
using System.IO;

using Microsoft.SqlServer.Server;

namespace brariDex
{
	[
	Serializable(),
	SqlUserDefinedType(Format.UserDefined, IsByteOrdered = true, MaxByteSize = -1, IsFixedLength = false)
	]
	public class F11 : eLCPRoot, INullable, IBinarySerialize
	{
		public const int Class_id = 33310;
		public Int16 is_cp_cis = 1;
		public Slz Slz = Slz.Null;
		public Int16 is_cp_tab;
		public DateTime? list_date = null;
		public List<MjtEmt> Mjtemt = new List<MjtEmt>();
		public Int16 is_empty_emt = 1;
		public Int16 is_back_and_curr = 1;

		public F11() :
			base(Class_id)
		{
			// The Version 3 layout adds is_back_and_curr after is_empty_emt, which Version 2
			// added.
			Version = 3;
		}
		public F11(bool isnull) :
			base(Class_id)
		{
			is_null = isnull;
			Version = 3;
		}

		//
		// pattern pre SqlUserDefinedType
		//
		public bool IsNull
		{
			get
			{
				return is_null;
			}
			set
			{
				is_null = value;
			}
		}
		public static F11 Null
		{
			get
			{
				return new F11();
			}
		}

		public static F11 Parse(SqlString s)
		{
			if (s.IsNull)
			{
				return Null;
			}
			F11 u = new F11();
			u.is_null = false;
			return u;
		}

		// serializacia do retazca
		[return: SqlFacet(MaxSize = -1)]
		public override string ToString()
		{
			// Only Slz and each MjtEmt, one per line, appear in the text; the Int16 flags and
			// list_date are left out.
			if (is_null)
				return "F11:[null]";
			// serializuj zoznam mj tov
			string s = "";
			foreach (MjtEmt c in Mjtemt)
				s += "\n" + c.ToString();
			return "F11:[" + Slz.ToString() + "\n" + s + "]";
		}

		public override void Write(BinaryWriter w)
		{
			base.Write(w);

			if (is_null)
				return;

			SaveToBinary(w);
		}

		public override void Read(BinaryReader r)
		{
			base.Read(r);
			if (class_id != classID.F11)
				return;

			if (is_null)
				return;

			LoadFromBinary(r);
		}

		/// <summary>
		/// This order is the stored format: flags and date first, then Slz, then the list, then the
		/// version-gated flags; changing it stops stored values from reading back.
		/// </summary>
		protected override void SaveToBinary(BinaryWriter w)
		{
			w.Write(is_cp_cis);
			w.Write(BinWrite(list_date).ToBinary());
			w.Write(is_cp_tab);
			Slz.Write(w);
			// serializuj list pomocou BinaryFormatter
			System.Runtime.Serialization.Formatters.Binary.BinaryFormatter bf =
				new System.Runtime.Serialization.Formatters.Binary.BinaryFormatter();
			bf.Serialize(w.BaseStream, Mjtemt);

			if (Version <= 1)
				return;

			w.Write(is_empty_emt);
			if (Version <= 2)
				return;
			w.Write(is_back_and_curr);
			if (Version <= 3)
				return;
		}

		protected override void LoadFromBinary(BinaryReader r)
		{
			is_cp_cis = r.ReadInt16();
			list_date = BinRead(DateTime.FromBinary(r.ReadInt64()));
			is_cp_tab = r.ReadInt16();
			Slz.Read(r);
			// deserializuj list pomocou BinaryFormatter
			System.Runtime.Serialization.Formatters.Binary.BinaryFormatter bf =
				new System.Runtime.Serialization.Formatters.Binary.BinaryFormatter();
			// UdtBinder decides how the type names stored in the stream are resolved before the
			// list is rebuilt.
			bf.Binder = new UdtBinder();
			Mjtemt = (List<MjtEmt>)bf.Deserialize(r.BaseStream);

			if (Version <= 1)
				return;
			is_empty_emt = r.ReadInt16();
			if (Version <= 2)
				return;
			is_back_and_curr = r.ReadInt16();
			if (Version <= 3)
				return;
		}

		public sealed override Slz GetSlz()
		{
			return Slz;
		}

		public override eLCPRoot Duplicate()
		{
			F11 t = new F11();
			CopyTo(t);
			t.is_cp_cis = this.is_cp_cis;
			t.list_date = this.list_date;
			t.is_cp_tab = this.is_cp_tab;
			t.is_empty_emt = this.is_empty_emt;
			t.is_back_and_curr = this.is_back_and_curr;
			t.Slz = (Slz)Slz.Duplicate();
			t.Mjtemt = new List<MjtEmt>();
			// Each MjtEmt is duplicated, so changes to the copy's items do not reach the original.
			foreach (MjtEmt m in Mjtemt)
				t.Mjtemt.Add((MjtEmt)m.Duplicate());
			return t;
		}

		//
		// MJT EMTyky
		//
		public MjtEmt GetMjtEmt(SqlInt16 ix)
		{
			// A NULL, negative or too-large index returns MjtEmt.Null instead of throwing.
			if (ix.IsNull || ix.Value < 0 || Mjtemt == null || Mjtemt.Count <= ix.Value)
				return MjtEmt.Null;
			return Mjtemt[ix.Value];
		}

		public Int16? GetMaxMjtEmtIndex()
		{
			if (Mjtemt == null)
				Mjtemt = new List<MjtEmt>();
			return (Int16)this.Mjtemt.Count;
		}

		// setters
		public F11 SetSlz(Slz slz)
		{
			Slz = slz;
			return this;
		}

		public F11 SetMjtEmt(MjtEmt me, SqlInt16 ix)
		{
			if (ix.IsNull)
				return this;
			if (Mjtemt == null)
				Mjtemt = new List<MjtEmt>();
			// With two items, ix 1 replaces the second, while ix 5 or -1 appends at index 2, so
			// the index the item ends up at can differ from the one passed.
			if (Mjtemt.Count <= ix.Value || ix.Value < 0)
				Mjtemt.Add(me);
			else
				Mjtemt[ix.Value] = me;
			return this;
		}
	}
}
