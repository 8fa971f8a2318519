/*
 * Wraps one Slz and one Emt with an action code as a SQL Server user-defined type. Write and Read
 * handle the base header and the null case, then SaveToBinary and LoadFromBinary move action, Slz
 * and Emt in that order, which both must keep.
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
	public class R05 : eLCPRoot, INullable, IBinarySerialize
	{
		public const int Class_id = 32110;
		/// <summary>
		/// action starts as action_update (2); action_delete is 3.
		/// </summary>
		public static readonly Int16 action_update = 2;
		public static readonly Int16 action_delete = 3;
		public Int16 action = action_update;
		public Slz Slz = Slz.Null;
		public Emt Emt = Emt.Null;

		public R05() :
			base(Class_id)
		{
		}

		public R05(bool isnull) :
			base(Class_id)
		{
			is_null = isnull;
		}

		////
		//// pattern pre SqlUserDefinedType
		//// tieto verejne atributy su povinne
		////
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
		public static R05 Null
		{
			get
			{
				return new R05();
			}
		}

		/// <summary>
		/// Any non-NULL string yields a blank non-null instance; the text itself is not read.
		/// </summary>
		public static R05 Parse(SqlString s)
		{
			if (s.IsNull)
			{
				return Null;
			}
			R05 u = new R05();
			u.is_null = false;
			return u;
		}

		// serializacia do retazca
		[return: SqlFacet(MaxSize = -1)]
		public override string ToString()
		{
			if (is_null)
				return "R05:[null]";
			return "R05:[" + Slz.ToString() + "\n" + Emt.ToString() + "]";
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
			if (class_id != classID.R05)
				return;

			if (is_null)
				return;

			LoadFromBinary(r);
		}

		protected override void SaveToBinary(BinaryWriter w)
		{
			// action comes first in the layout; the Version check marks where later fields would
			// be added.
			w.Write(action);
			Slz.Write(w);
			Emt.Write(w);
			if (Version <= 0)
				return;
		}

		protected override void LoadFromBinary(BinaryReader r)
		{
			action = r.ReadInt16();
			Slz.Read(r);
			Emt.Read(r);
			if (Version <= 0)
				return;
		}

		public sealed override Slz GetSlz()
		{
			return Slz;
		}

		public override eLCPRoot Duplicate()
		{
			R05 t = new R05();
			CopyTo(t);
			// Slz and Emt are duplicated, so the copy can change without touching the original.
			t.Slz = (Slz)Slz.Duplicate();
			t.Emt = (Emt)Emt.Duplicate();
			t.action = action;
			return t;
		}

		// setters
		public R05 SetSlz(Slz slz)
		{
			Slz = slz;
			return this;
		}
		public R05 SetEmt(Emt emt)
		{
			Emt = emt;
			return this;
		}
	}
}
