/*
 * Holds a set of filter settings as a SQL Server user-defined type stored in a hand-written binary
 * layout: an Slz value, nullable Int16 filters, a date range, a day range, an ico string and two
 * lists of nullable Int16 values. SQL Server calls Write and Read, which handle the base header
 * and the null case and then pass to SaveToBinary and LoadFromBinary. Those two must write and
 * read the same fields in the same order, and the Version checks cut the layout where each format
 * version ends. Duplicate builds an independent copy, and the indexed getters let SQL code walk
 * the two lists.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data.SqlTypes;
using System.IO;

using Microsoft.SqlServer.Server;

namespace brariDex
{
	/// <summary>
	/// IsByteOrdered makes SQL Server compare and index values by their serialized bytes, so the
	/// field order in SaveToBinary also sets the sort order; MaxByteSize -1 lets a value grow past
	/// 8000 bytes.
	/// </summary>
	[
	Serializable(),
	SqlUserDefinedType(Format.UserDefined, IsByteOrdered = true, MaxByteSize = -1, IsFixedLength = false)
	]
	public class F04 : eLCPRoot, INullable, IBinarySerialize
	{
		public const int Class_id = 31210;
		/// <summary>
		/// The flt_* and flt_reg_* groups reuse the numbers 0 to 2, so a raw value alone does not
		/// show which group it belongs to.
		/// </summary>
		public static readonly Int16 flt_all = 0;
		public static readonly Int16 flt_reg = 1;
		public static readonly Int16 flt_eur = 2;
		public static readonly Int16 flt_reg_emt = 0;
		public static readonly Int16 flt_reg_ems = 1;
		public static readonly Int16 flt_reg_cp = 2;
		public Slz Slz = Slz.Null;
		public Int16? flt = null;
		public Int16? flt_reg_sub = null;
		public DateTime? date_from = null;
		public DateTime? date_to = null;
		public Int16? days_min = null;
		public Int16? days_max = null;
		public List<Int16?> sasub = new List<Int16?>();
		public List<Int16?> sasubEms = new List<Int16?>();
		public string ico = null;
		public Int16? is_ems = 0;
		public Int16? is_flt_all_ems = 0;

		public F04() :
			base(Class_id)
		{
			Version = 4;
		}

		public F04(bool isnull) :
			base(Class_id)
		{
			is_null = isnull;
			Version = 4;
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
		public static F04 Null
		{
			get
			{
				return new F04();
			}
		}

		/// <summary>
		/// The string's content is ignored: any non-NULL input gives a fresh instance with is_null
		/// cleared and every field at its default.
		/// </summary>
		public static F04 Parse(SqlString s)
		{
			if (s.IsNull)
			{
				return Null;
			}
			F04 u = new F04();
			u.is_null = false;
			return u;
		}

		// sirializacia do retazca
		[return: SqlFacet(MaxSize = -1)]
		public override string ToString()
		{
			// A null Nullable field prints as empty text after its label; sasubEms and
			// is_flt_all_ems are not part of the text.
			if (is_null)
				return "F04:[null]";
			string s = " sasub:";
			foreach (var sc in sasub)
				s += "\n" + sc.ToString();
			return "F04:[" + Slz.ToString()
				+ "\n" + s
				+ " flt:" + flt.ToString()
				+ " flt_reg:" + flt_reg_sub.ToString()
				+ " daymin:" + days_min.ToString()
				+ " daymax:" + days_max.ToString()
				+ " date_from:" + date_from.ToString()
				+ " date_tp:" + date_to.ToString()
				+ " ico:" + ico
				+ " is_ems:" + is_ems.ToString()
				+ "]";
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
			// class_id and is_null are tested as they stand after base.Read; for another class id
			// or a null value no payload is read.
			if (class_id != classID.F04)
				return;

			if (is_null)
				return;

			LoadFromBinary(r);
		}

		/// <summary>
		/// Fields follow a fixed order that LoadFromBinary mirrors. With Version 2, for example,
		/// the stream ends after is_ems, since sasubEms is written only from Version 3 and
		/// is_flt_all_ems only from Version 4.
		/// </summary>
		protected override void SaveToBinary(BinaryWriter w)
		{
			Slz.Write(w);
			w.Write(BinWrite(flt));
			w.Write(BinWrite(flt_reg_sub));
			// Dates go through ToBinary as 64-bit values so LoadFromBinary can rebuild them with
			// FromBinary, keeping their DateTimeKind.
			w.Write(BinWrite(date_from).ToBinary());
			w.Write(BinWrite(date_to).ToBinary());
			w.Write(BinWrite(days_min));
			w.Write(BinWrite(days_max));
			// serializuj list pomocou BinaryFormatter
			System.Runtime.Serialization.Formatters.Binary.BinaryFormatter bf =
				new System.Runtime.Serialization.Formatters.Binary.BinaryFormatter();
			// BinaryFormatter writes the list straight into the writer's underlying stream,
			// between the BinaryWriter fields.
			bf.Serialize(w.BaseStream, sasub);
			if (Version <= 1)
				return;
			w.Write(BinWrite(ico));
			w.Write(BinWrite(is_ems));
			if (Version <= 2)
				return;
			bf = new System.Runtime.Serialization.Formatters.Binary.BinaryFormatter();
			bf.Serialize(w.BaseStream, sasubEms);
			if (Version <= 3)
				return;
			w.Write(BinWrite(is_flt_all_ems));
			if (Version <= 4)
				return;
		}

		protected override void LoadFromBinary(BinaryReader r)
		{
			Slz.Read(r);
			flt = BinRead(r.ReadInt16());
			flt_reg_sub = BinRead(r.ReadInt16());
			date_from = BinRead(DateTime.FromBinary(r.ReadInt64()));
			date_to = BinRead(DateTime.FromBinary(r.ReadInt64()));
			days_min = BinRead(r.ReadInt16());
			days_max = BinRead(r.ReadInt16());
			System.Runtime.Serialization.Formatters.Binary.BinaryFormatter bf =
				new System.Runtime.Serialization.Formatters.Binary.BinaryFormatter();
			// UdtBinder decides how the type names stored in the stream are resolved before the
			// list is rebuilt.
			bf.Binder = new UdtBinder();
			sasub = (List<Int16?>)bf.Deserialize(r.BaseStream);
			if (Version <= 1)
				return;
			ico = BinRead(r.ReadString());
			is_ems = BinRead(r.ReadInt16());
			if (Version <= 2)
				return;
			bf = new System.Runtime.Serialization.Formatters.Binary.BinaryFormatter();
			bf.Binder = new UdtBinder();
			sasubEms = (List<Int16?>)bf.Deserialize(r.BaseStream);
			if (Version <= 3)
				return;
			is_flt_all_ems = BinRead(r.ReadInt16());
			if (Version <= 4)
				return;
		}

		public sealed override Slz GetSlz()
		{
			return Slz;
		}

		public override eLCPRoot Duplicate()
		{
			F04 t = new F04();
			CopyTo(t);
			// Slz is duplicated, not shared; list items are Int16? values, so adding each one
			// copies it, null entries included.
			t.Slz = (Slz)Slz.Duplicate();
			t.flt = this.flt;
			t.flt_reg_sub = this.flt_reg_sub;
			t.date_from = this.date_from;
			t.date_to = this.date_to;
			t.days_min = this.days_min;
			t.days_max = this.days_max;
			t.sasub = new List<short?>();
			foreach (short? c in this.sasub)
				t.sasub.Add(c.HasValue ? c.Value : (Int16?)null);
			t.ico = this.ico;
			t.is_ems = this.is_ems;
			t.sasubEms = new List<short?>();
			foreach (short? c in this.sasubEms)
				t.sasubEms.Add(c.HasValue ? c.Value : (Int16?)null);
			t.is_flt_all_ems = this.is_flt_all_ems;
			return t;
		}

		// setters
		public F04 SetSlz(Slz slz)
		{
			Slz = slz;
			return this;
		}

		public Int16? GetSasub(SqlInt16 ix)
		{
			// With three entries, ix 2 returns the last item and ix 3 or more returns null, the
			// same result as a stored null entry.
			if (ix.IsNull || sasub == null || sasub.Count <= ix.Value)
				return null;
			return sasub[ix.Value];
		}

		public Int16? GetMaxSasubIndex()
		{
			if (sasub == null)
				sasub = new List<Int16?>();
			// Returns the entry count, one past the highest valid index; a null list is first
			// replaced by an empty one, so the result is then 0.
			return (Int16)this.sasub.Count;
		}
		public Int16? GetSasubEms(SqlInt16 ix)
		{
			if (ix.IsNull || sasubEms == null || sasubEms.Count <= ix.Value)
				return null;
			return sasubEms[ix.Value];
		}

		public Int16? GetMaxSasubEmsIndex()
		{
			if (sasubEms == null)
				sasubEms = new List<Int16?>();
			return (Int16)this.sasubEms.Count;
		}
	}
}
