/*
 * Stores one Slz and one Emt value with a list date and Int16 flags as a SQL Server user-defined
 * type. Write and Read handle the base header and the null case, then SaveToBinary and
 * LoadFromBinary move the fields in one fixed order that both must keep; is_ico_order is present
 * only from Version 2.
 */
using System;
using System.Data.SqlTypes;
using System.IO;

using Microsoft.SqlServer.Server;


namespace brariDex
{
	[
	Serializable(),
	SqlUserDefinedType(Format.UserDefined, IsByteOrdered = true, MaxByteSize = -1, IsFixedLength = false)
	]
	public class F16 : eLCPRoot, INullable, IBinarySerialize
	{
		public const int Class_id = 32220;
		public Int16 is_cp_cis = 1;
		public Slz Slz = Slz.Null;
		public Emt Emt = Emt.Null;
		public Int16 is_cp_tab;
		public DateTime? list_date = null;
		public Int16 is_ico_order;

		public F16() :
			base(Class_id)
		{
			Version = 2;
		}

		public F16(bool isnull) :
			base(Class_id)
		{
			is_null = isnull;
			Version = 2;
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
		public static F16 Null
		{
			get
			{
				return new F16();
			}
		}

		/// <summary>
		/// Any non-NULL string yields a blank non-null instance; the text itself is not read.
		/// </summary>
		public static F16 Parse(SqlString s)
		{
			if (s.IsNull)
			{
				return Null;
			}
			F16 u = new F16();
			u.is_null = false;
			return u;
		}

		// serializacia do retazca
		[return: SqlFacet(MaxSize = -1)]
		public override string ToString()
		{
			if (is_null)
				return "F16:[null]";
			// Only Slz and Emt are shown; the flags and list_date are omitted.
			return "F16:[" + Slz.ToString() + "\n" + Emt.ToString() + "]";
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
			// If the base header names another class, or marks the value null, the payload is left
			// unread.
			if (class_id != classID.F16)
				return;

			if (is_null)
				return;

			LoadFromBinary(r);
		}

		/// <summary>
		/// Writes is_cp_cis, list_date, is_cp_tab, Slz and Emt, then is_ico_order only when Version
		/// is above 1; LoadFromBinary reads them back in the same order.
		/// </summary>
		protected override void SaveToBinary(BinaryWriter w)
		{
			w.Write(is_cp_cis);
			w.Write(BinWrite(list_date).ToBinary());
			w.Write(is_cp_tab);
			Slz.Write(w);
			Emt.Write(w);
			if (Version <= 1)
				return;
			w.Write(is_ico_order);
			if (Version <= 2)
				return;
		}

		protected override void LoadFromBinary(BinaryReader r)
		{
			is_cp_cis = r.ReadInt16();
			list_date = BinRead(DateTime.FromBinary(r.ReadInt64()));
			is_cp_tab = r.ReadInt16();
			Slz.Read(r);
			Emt.Read(r);
			if (Version <= 1)
				return;
			is_ico_order = r.ReadInt16();
			if (Version <= 2)
				return;
		}

		public sealed override Slz GetSlz()
		{
			return Slz;
		}

		public override eLCPRoot Duplicate()
		{
			F16 t = new F16();
			CopyTo(t);
			t.Slz = (Slz)Slz.Duplicate();
			// Slz and Emt are duplicated so the copy owns its own nested values.
			t.Emt = (Emt)Emt.Duplicate();
			t.is_cp_cis = this.is_cp_cis;
			t.list_date = this.list_date;
			t.is_cp_tab = this.is_cp_tab;
			t.is_ico_order = this.is_ico_order;
			return t;
		}

		// setters
		public F16 SetSlz(Slz slz)
		{
			Slz = slz;
			return this;
		}
		public F16 SetEmt(Emt emt)
		{
			Emt = emt;
			return this;
		}
	}
}
