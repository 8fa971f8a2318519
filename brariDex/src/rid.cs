namespace brariDex {

	using System;
	using Microsoft.SqlServer.Server;
	using System.Collections.Generic;
	using System.IO;
	using System.Runtime.Serialization;

	[Serializable()]
	[Microsoft.SqlServer.Server.SqlUserDefinedType(Format.UserDefined,
			 IsByteOrdered=true,MaxByteSize=-1,IsFixedLength=false)]
	public class rid : System.Data.SqlTypes.INullable,
									  Microsoft.SqlServer.Server.IBinarySerialize
	{
		public List<tabcol> tabcols = new List<tabcol>();
		/// <summary>
		/// Starts true, so a default-constructed instance, as returned by Null, is the SQL NULL;
		/// New, Tab and Parse of a non-null string clear it.
		/// </summary>
		private bool is_null = true;

		public rid() { }

		public override string ToString() {
			if (is_null)
				return null;
			string rslt = "<RIDS>";
			foreach (tabcol tc in tabcols) {
				// Each entry is rendered by tabcol's own ToString, one per line; for example, two
				// tables give "<RIDS><TABLE … />\n<TABLE … />\n</RIDS>".
				rslt += "<TABLE " + tc.ToString() + " />\n";
			}
			return rslt + "</RIDS>";
		}

		public bool IsNull {
			get {
				return is_null;
			}
		}

		public static rid Null {
			get {
				return new rid();
			}
		}

		/// <summary>
		/// Any non-null string yields an empty non-null value; its text is not read.
		/// </summary>
		public static rid Parse(System.Data.SqlTypes.SqlString s) {
			if (s.IsNull)
				return Null;
			else
				return new rid{is_null=false};
		}

		public void Write(BinaryWriter w) {
			// The flag is written first so that Read can stop after one byte for a null value;
			// Read must consume fields in exactly this order.
			w.Write(is_null);
			if (is_null)
				return;
			System.Runtime.Serialization.Formatters.Binary.BinaryFormatter bf = new System.Runtime.Serialization.Formatters.Binary.BinaryFormatter();
			// The list is written straight to the underlying stream after the flag; MaxByteSize of
			// -1 sets no size limit.
			bf.Serialize(w.BaseStream, tabcols);
		}

		public void Read(BinaryReader r) {
			is_null = r.ReadBoolean();
			if (is_null)
				return;
			System.Runtime.Serialization.Formatters.Binary.BinaryFormatter bf = new System.Runtime.Serialization.Formatters.Binary.BinaryFormatter();
			bf.Binder = new RidBinder();
			tabcols = (List<tabcol>)(bf.Deserialize(r.BaseStream));
		}

		private sealed class RidBinder : SerializationBinder {
			/// <summary>
			/// Arrays are unwrapped to their element type, then one List&lt;&gt; layer to its
			/// argument, so List&lt;tabcol&gt; is checked as tabcol and passes because tabcol is in
			/// this assembly. Only types from this assembly, primitives and string pass; an
			/// unresolvable or other type throws and stops deserialization.
			/// </summary>
			public override Type BindToType(string assemblyName, string typeName) {
				Type t = Type.GetType(typeName + ", " + assemblyName, false);
				if (t == null)
					throw new SerializationException("Unexpected type: " + typeName);
				Type e = t;
				while (e.IsArray)
					e = e.GetElementType();
				if (e.IsGenericType && e.GetGenericTypeDefinition() == typeof(List<>))
					e = e.GetGenericArguments()[0];
				if (e.Assembly == typeof(rid).Assembly || e.IsPrimitive || e == typeof(string))
					return t;
				throw new SerializationException("Unexpected type: " + typeName);
			}
		}

		[Microsoft.SqlServer.Server.SqlMethod(IsDeterministic=true, IsPrecise=true,
																	DataAccess=Microsoft.SqlServer.Server.DataAccessKind.Read,
																	SystemDataAccess=Microsoft.SqlServer.Server.SystemDataAccessKind.Read)]
		public static rid New() {
			return new rid{is_null=false};
		}

		[Microsoft.SqlServer.Server.SqlMethod(IsDeterministic=true, IsPrecise=true,
																	DataAccess=Microsoft.SqlServer.Server.DataAccessKind.Read,
																	SystemDataAccess=Microsoft.SqlServer.Server.SystemDataAccessKind.Read)]
		public rid Tab(System.Data.SqlTypes.SqlString table) {
			// A null table name is stored as "unknown".
			tabcols.Add(new tabcol(table.IsNull ? "unknown" : table.Value));
			this.is_null = false;
			return this;
		}

		[Microsoft.SqlServer.Server.SqlMethod(IsDeterministic=true, IsPrecise=true,
																	DataAccess=Microsoft.SqlServer.Server.DataAccessKind.Read,
																	SystemDataAccess=Microsoft.SqlServer.Server.SystemDataAccessKind.Read)]
		public rid TabPKI(System.Data.SqlTypes.SqlString table, System.Data.SqlTypes.SqlInt64 value) {
			// For example, TabPKI('Orders', 42) appends table Orders, adds a parameterless column
			// entry, then marks it "I" with value "42".
			return Tab(table).ColPK().I(value);
		}

		[Microsoft.SqlServer.Server.SqlMethod(IsDeterministic=true, IsPrecise=true,
																	DataAccess=Microsoft.SqlServer.Server.DataAccessKind.Read,
																	SystemDataAccess=Microsoft.SqlServer.Server.SystemDataAccessKind.Read)]
		public rid TabPKC(System.Data.SqlTypes.SqlString table, System.Data.SqlTypes.SqlString value) {
			return Tab(table).ColPK().C(value);
		}

		[Microsoft.SqlServer.Server.SqlMethod(IsDeterministic=true, IsPrecise=true,
																	DataAccess=Microsoft.SqlServer.Server.DataAccessKind.Read,
																	SystemDataAccess=Microsoft.SqlServer.Server.SystemDataAccessKind.Read)]
		public rid Col(System.Data.SqlTypes.SqlString colname) {
			// With no table yet there is nothing to attach the column to, so the call returns
			// unchanged.
			if (tabcols.Count == 0)
				return this;
			tabcols[tabcols.Count-1].colvals.Add(
				new tabcol.colval(colname.IsNull ? "unknown" : colname.Value));
			return this;
		}

		[Microsoft.SqlServer.Server.SqlMethod(IsDeterministic=true, IsPrecise=true,
																	DataAccess=Microsoft.SqlServer.Server.DataAccessKind.Read,
																	SystemDataAccess=Microsoft.SqlServer.Server.SystemDataAccessKind.Read)]
		public rid ColPK() {
			if (tabcols.Count == 0)
				return this;
			tabcols[tabcols.Count-1].colvals.Add(
				new tabcol.colval());
			return this;
		}

		[Microsoft.SqlServer.Server.SqlMethod(IsDeterministic=true, IsPrecise=true,
																	DataAccess=Microsoft.SqlServer.Server.DataAccessKind.Read,
																	SystemDataAccess=Microsoft.SqlServer.Server.SystemDataAccessKind.Read)]
		public rid I(System.Data.SqlTypes.SqlInt64 value) {
			if (tabcols.Count == 0)
				return this;
			tabcol tc = tabcols[tabcols.Count-1];
			if (tabcols[tabcols.Count-1].colvals.Count == 0)
				return this;
			tabcol.colval cv = tc.colvals[tc.colvals.Count-1];
			cv._typ = "I";
			// A null value is stored as "0", the same as zero.
			cv._val = (value.IsNull ? 0L : value.Value).ToString();
			return this;
		}

		[Microsoft.SqlServer.Server.SqlMethod(IsDeterministic=true, IsPrecise=true,
																	DataAccess=Microsoft.SqlServer.Server.DataAccessKind.Read,
																	SystemDataAccess=Microsoft.SqlServer.Server.SystemDataAccessKind.Read)]
		public rid C(System.Data.SqlTypes.SqlString value) {
			if (tabcols.Count == 0)
				return this;
			tabcol tc = tabcols[tabcols.Count-1];
			if (tabcols[tabcols.Count-1].colvals.Count == 0)
				return this;
			tabcol.colval cv = tc.colvals[tc.colvals.Count-1];
			cv._typ = "C";
			// A null value is stored as the text "null", the same as the string 'null'.
			cv._val = (value.IsNull ? "null" : value.Value);
			return this;
		}

	}
}
