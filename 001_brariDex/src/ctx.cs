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
			// Each string is capped (32, 20, 20, 16, 16, 16 chars) to keep the value within
			// MaxByteSize of 128; null is written as "", so it reads back as empty, never null.
			w.Write(loc == null ? "" : loc.Substring(0, loc.Length > 32 ? 32 : loc.Length));
			w.Write(ctx_srv == null ? "" : ctx_srv.Substring(0, ctx_srv.Length > 20 ? 20 : ctx_srv.Length));
			w.Write(ctx_ins == null ? "" : ctx_ins.Substring(0, ctx_ins.Length > 20 ? 20 : ctx_ins.Length));
			w.Write(ctx_db == null ? "" : ctx_db.Substring(0, ctx_db.Length > 16 ? 16 : ctx_db.Length));
			w.Write(ctx_lgn == null ? "" : ctx_lgn.Substring(0, ctx_lgn.Length > 16 ? 16 : ctx_lgn.Length));
			w.Write(ctx_host == null ? "" : ctx_host.Substring(0, ctx_host.Length > 16 ? 16 : ctx_host.Length));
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
