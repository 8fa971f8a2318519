/*
 * Stores a current and a previous CP value with an Slz, a back date and an is_new flag as a SQL
 * Server user-defined type, and exposes two SQL stored procedures that supply description rows.
 * Serialization follows the pattern of the other types: Write and Read handle the base header and
 * the null case, and SaveToBinary and LoadFromBinary keep one field order. o33_A10Desc inserts its
 * description list into the #A10_desc temporary table over the context connection; o33_A05Desc
 * hands an empty list to Others.PutA10Desc.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlTypes;
using System.Data;
using System.Data.SqlClient;
using System.IO;

using Microsoft.SqlServer.Server;


namespace brariDex
{
	[
	Serializable(),
	SqlUserDefinedType(Format.UserDefined, IsByteOrdered = true, MaxByteSize = -1, IsFixedLength = false)
	]
	public class O33 : eLCPRoot, INullable, IBinarySerialize
	{
		/// <summary>
		/// The id comes from classID.O33, the same constant Read checks against.
		/// </summary>
		public const int Class_id = classID.O33;
		//================================
		public Slz Slz = Slz.Null;
		public CP Cp = CP.Null;
		public CP Cp_old = CP.Null;
		public DateTime? back_date = null;
		public Int16? is_new = 0;

		/// <summary>
		/// Version is not set here, so it keeps whatever value the base gives it.
		/// </summary>
		public O33() :
			base(Class_id)
		{
		}

		public O33(bool isnull) :
			base(Class_id)
		{
			is_null = isnull;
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
		public static O33 Null
		{
			get
			{
				return new O33();
			}
		}

		public static O33 Parse(SqlString s)
		{
			if (s.IsNull)
			{
				return Null;
			}
			O33 u = new O33();
			u.is_null = false;
			return u;
		}

		// serializacia do retazca
		[return: SqlFacet(MaxSize = -1)]
		public override string ToString()
		{
			if (is_null)
				return "O33:[null]";
			return "O33:[" + Slz.ToString() + "\n"
				+ "back_date:" + back_date.ToString()
				+ "  is_new:" + is_new.GetValueOrDefault().ToString() + "\n"
				+ Cp.ToString()
				+ Cp_old.ToString()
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
			if (class_id != classID.O33)
				return;
			if (is_null)
				return;
			LoadFromBinary(r);
		}

		protected override void SaveToBinary(BinaryWriter w)
		{
			Slz.Write(w);
			Cp.Write(w);
			Cp_old.Write(w);
			w.Write(BinWrite(back_date).ToBinary());
			w.Write(BinWrite(is_new));
			// Every field is written with no version gate; the Version check marks where later
			// fields would be added.
			if (Version <= 0)
				return;
		}

		protected override void LoadFromBinary(BinaryReader r)
		{
			Slz.Read(r);
			Cp.Read(r);
			Cp_old.Read(r);
			back_date = BinRead(DateTime.FromBinary(r.ReadInt64()));
			is_new = BinRead(r.ReadInt16());
			if (Version <= 0)
				return;
		}

		public sealed override Slz GetSlz()
		{
			return Slz;
		}

		public override eLCPRoot Duplicate()
		{
			O33 t = new O33();
			CopyTo(t);
			t.Slz = (Slz)Slz.Duplicate();
			t.Cp = (CP)Cp.Duplicate();
			t.Cp_old = (CP)Cp_old.Duplicate();
			// back_date and is_new are value types and are copied as they are; Slz and both CP
			// values are duplicated.
			t.back_date = back_date.HasValue ? new DateTime?(back_date.Value) : null;
			t.is_new = is_new;
			return t;
		}

		// setters
		public O33 SetSlz(Slz slz)
		{
			Slz = slz;
			return this;
		}
		public O33 SetCP(CP cp)
		{
			Cp = cp;
			return this;
		}
		public O33 SetCP_old(CP cp)
		{
			Cp_old = cp;
			return this;
		}

		//===========================
		//
		// API
		//
		//===========================

		//
		// O33_A10Desc
		//
		// procedura na naplnenie popisov sluzby do tabulky #A10_desc
		// 
		[Microsoft.SqlServer.Server.SqlProcedure]
		public static SqlInt32 o33_A10Desc(
			O33 o33,
			long? mjt_key,
			SqlBoolean is_mjt_udj,
			SqlBoolean is_cp_cis)
		{
			// Outside a SQL Server CLR context there is no context connection, so the procedure
			// returns -1 without touching the database.
			if (!Microsoft.SqlServer.Server.SqlContext.IsAvailable)
				return -1;
			// zoznam popisov A10
			List<string> desc = new List<string>();
			// The list holds one fixed text, so exactly one row is inserted.
			desc.Add("Opis služby zatiaľ nie je implementovaný");

			using (SqlConnection cn = new SqlConnection("context connection=true"))
			using (SqlCommand cmd = new SqlCommand())
			{
				try
				{
					cn.Open();
					cmd.CommandType = CommandType.Text;
					cmd.Connection = cn;
					string sqlst = "";
					// Builds one batch with its own insert and parameter per entry, @d0, @d1 and
					// so on; two entries would give two inserts using @d0 and @d1, keeping the
					// values out of the SQL text.
					for (int i = 0; i < desc.Count; i++)
					{
						sqlst += "insert into #A10_desc values(@d" + i + ")";
						cmd.Parameters.AddWithValue("@d" + i, desc[i]);
					}
					cmd.CommandText = sqlst;
					cmd.ExecuteNonQuery();
					return ci.err_success;
				}
				catch (System.Exception e)
				{
					Trace log = new Trace("o33_A10Desc", (int)Trace.State.Exception, "exception ..", null, e);
					log.Log();
					return ci.err_exception;
				}
				finally
				{
					cn.Close();
					cmd.Dispose();
				}
			}
		}

		//
		// O33_A05Desc
		//
		// procedura odovzda prazdny zoznam popisov do Others.PutA10Desc
		// 
		[Microsoft.SqlServer.Server.SqlProcedure]
		public static SqlInt32 o33_A05Desc(
			O33 o33,
			SqlBoolean is_cp_cis)
		{
			if (!Microsoft.SqlServer.Server.SqlContext.IsAvailable)
				return -1;
			SqlConnection cn = new SqlConnection("context connection=true");
			List<string> desc = new List<string>();
			// The result of Others.PutA10Desc becomes the procedure's return value.
			return Others.PutA10Desc(cn, desc);
		}
	}
}
