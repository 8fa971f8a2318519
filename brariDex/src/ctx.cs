namespace brariDex {
	using System;
	using Microsoft.SqlServer.Server;
	using System.IO;

	[Serializable()]
	[Microsoft.SqlServer.Server.SqlUserDefinedType(Format.UserDefined,
			 IsByteOrdered=true,MaxByteSize=128,IsFixedLength=false)]
	public class ctx : System.Data.SqlTypes.INullable,
									  Microsoft.SqlServer.Server.IBinarySerialize
	{
		internal bool is_null = true;
		public int usr=-1;
		public string loc="";
		public string ctx_srv="";
		public string ctx_ins="";
		public string ctx_db="";
		public string ctx_lgn="";
		public string ctx_host="";

		public ctx() {}

		/// <summary>
		/// Copies every field, including the null flag, so a copy of a null ctx stays null.
		/// </summary>
		public ctx(ctx c) {
			this.is_null = c.is_null;
			this.usr = c.usr;
			this.loc = c.loc;
			this.ctx_srv = c.ctx_srv;
			this.ctx_ins = c.ctx_ins;
			this.ctx_db = c.ctx_db;
			this.ctx_lgn = c.ctx_lgn;
			this.ctx_host = c.ctx_host;
		}

		public override string ToString() {
			if (is_null)
				return null;
			return "Usr: " + usr.ToString() + "  Loc: " + loc + "  Srv: " + ctx_srv + "  Ins: " + ctx_ins + "  DB: " + ctx_db + "  Lgn: " + ctx_lgn + "  Hst: " + ctx_host;
		}

		public bool IsNull {
			get {
				return is_null;
			}
			set {
				is_null = value;
			}
		}

		public static ctx Null {
			get {
				return new ctx();
			}
		}

		/// <summary>
		/// Any non-null text gives a default non-null ctx with usr -1 and empty strings; the
		/// content is ignored.
		/// </summary>
		public static ctx Parse(System.Data.SqlTypes.SqlString s) {
			if (s.IsNull)
				return Null;
			else
				return new ctx{is_null=false};
		}

		public void Write(BinaryWriter w) {
			w.Write(is_null);
			if (is_null)
				return;

			// Field order here must match Read exactly, since BinaryWriter writes no field names.
			w.Write(usr);
			// Each string is capped to 29, 20, 20, 16, 16 and 16 bytes of UTF-8, so with the null
			// flag, usr and the six one-byte length prefixes the value stays within MaxByteSize of
			// 128; null is written as "", so it reads back as empty, never null.
			w.Write(Cap(loc, 29));
			w.Write(Cap(ctx_srv, 20));
			w.Write(Cap(ctx_ins, 20));
			w.Write(Cap(ctx_db, 16));
			w.Write(Cap(ctx_lgn, 16));
			w.Write(Cap(ctx_host, 16));
		}

		// The longest start of s that takes at most max bytes in UTF-8, cut between characters.
		private static string Cap(string s, int max) {
			if (s == null)
				return "";
			int n = s.Length > max ? max : s.Length;
			while (System.Text.Encoding.UTF8.GetByteCount(s.Substring(0, n)) > max || (n > 0 && char.IsHighSurrogate(s[n - 1])))
				n--;
			return s.Substring(0, n);
		}

		public void Read(BinaryReader r) {
			is_null = r.ReadBoolean();
			if (is_null)
				return;
			usr = r.ReadInt32();
			loc = r.ReadString();
			ctx_srv = r.ReadString();
			ctx_ins = r.ReadString();
			ctx_db = r.ReadString();
			ctx_lgn = r.ReadString();
			ctx_host = r.ReadString();
		}

	}
}
