/*
 * Builds trace messages inside SQL Server CLR code, collects them in one process-wide list and
 * moves them into the traces and logs tables. A Trace is created with a constructor or New,
 * optionally given a context, stack text or XML, and then Log or Dump passes it to PutMsg. PutMsg
 * stamps the date, origin, context and a running order number, and appends the trace under a
 * reader-writer lock. pSaveAndGetTraces sorts the list with TraceSort, writes each entry in one
 * transaction, clears the list and streams stored rows back. TraceExt holds the shared counter,
 * list limit, default origin, and the thread and default contexts that PutMsg falls back on.
 */
using System;
using System.IO;
using System.Data;
using System.Data.SqlClient;
using System.Data.SqlTypes;
using System.Collections.Generic;
using System.Collections;
using System.Runtime.Serialization.Formatters;
using System.Runtime.Serialization.Formatters.Binary;
using System.Threading;
using Microsoft.SqlServer.Server;

namespace brariDex
{
    /// <summary>
    /// ELCPROOT distributed trace message.<br />
    /// &nbsp;<br />
    /// LogsGuid - empty for stack message, fill in the log table and has some value.
    /// </summary>
    [Serializable]
    [SqlUserDefinedType(Format.UserDefined, IsByteOrdered = true, MaxByteSize = -1)]
    public class Trace : eLCPRoot, INullable, IBinarySerialize
    {

        #region STATIC FIELDS

        /// <summary>
        /// Guards _msg; every method that touches the list takes this lock, using the writer side
        /// whenever the list may change.
        /// </summary>
        protected static readonly ReaderWriterLock _msg_lck = new ReaderWriterLock();
        /// <summary>
        /// Stack of pending traces shared by all callers in the process; PutMsg appends at the end,
        /// so index 0 holds the oldest entry until pSaveAndGetTraces sorts and clears the list.
        /// </summary>
        protected static readonly List<Trace> _msg = new List<Trace>();
        protected static readonly int _msg_limit = 500;

        #endregion STATIC FIELDS

        /// <summary>
        /// Err usually holds one of these values, but it is a plain int, so any number is accepted.
        /// </summary>
        public enum State
        {
            Unknown = 0
            , Success = 1
            , Info = 2
            , Warning = 3
            , Error = 4
            , Exception = 1000
        }

        #region FIELDS

        internal const int Class_id = 2;

        // main fields
        public bool Permanent = false;
        public String Location = null;
        public int Err = (int)State.Unknown;
        public string Notice = null;
        // sql state fields
        public int Err_i = 0;       // sql error code
        public string Err_m = null; // sql message text
        public string Err_s = null; // sql procedure and line number
        // service fields
        public string Origin = "";                // origin of trace source
        public System.DateTime Date = DateTime.MinValue; // date and time
        /// <summary>
        /// Set by PutMsg from TraceExt._local_order; TraceSort uses it to break ties between traces
        /// with equal Date and Origin.
        /// </summary>
        public long LocOrder = 0;
        // request context fields
        public rid Rids = rid.Null;              // standard request identifiers
        public ctx Ctx = ctx.Null;                // mostly context fields

        // log only
        public Guid? LogsGuid = null;
        /// <summary>
        /// Holds the XML text that XmlObject produces with eLCPRoot.ToXml; it reaches the logs
        /// table only when non-empty.
        /// </summary>
        public string eLCPRoot_xml = null;
        #endregion FIELDS        

        #region CONSTRUCTORS
        public Trace() : base(Class_id) { }
        /// <summary>
        /// Each constructor marks the trace non-null; the ones without a perm argument leave
        /// Permanent false until Log is called.
        /// </summary>
        public Trace(String loc, int err, String notice)
            : base(Class_id)
        {
            this.is_null = false;
            this.Location = loc;
            this.Err = err;
            this.Notice = notice;
        }
        public Trace(bool perm, String loc, int err, String notice)
            : base(Class_id)
        {
            this.is_null = false;
            this.Permanent = perm;
            this.Location = loc;
            this.Err = err;
            this.Notice = notice;
        }
        public Trace(String loc, int err, String notice, rid rd)
            : base(Class_id)
        {
            this.is_null = false;
            this.Location = loc;
            this.Err = err;
            this.Notice = notice;
            this.Rids = rd;
        }
        public Trace(bool perm, String loc, int err, String notice, rid rd)
            : base(Class_id)
        {
            this.is_null = false;
            this.Permanent = perm;
            this.Location = loc;
            this.Err = err;
            this.Notice = notice;
            this.Rids = rd;
        }
        public Trace(String loc, int err, String notice, rid rd, int er_i, string er_m)
            : base(Class_id)
        {
            this.is_null = false;
            this.Location = loc;
            this.Err = err;
            this.Notice = notice;
            this.Rids = rd;
            this.Err_i = er_i;
            this.Err_m = er_m;
        }
        public Trace(bool perm, String loc, int err, String notice, rid rd, int er_i, string er_m)
            : base(Class_id)
        {
            this.is_null = false;
            this.Permanent = perm;
            this.Location = loc;
            this.Err = err;
            this.Notice = notice;
            this.Rids = rd;
            this.Err_i = er_i;
            this.Err_m = er_m;
        }
        /// <summary>
        /// Exception traces are always permanent; Err_i and Err_m then describe the exception
        /// rather than coming from the caller.
        /// </summary>
        public Trace(String loc, int err, String notice, rid rd, Exception e)
            : base(Class_id)
        {
            this.is_null = false;
            this.Permanent = true;
            this.Location = loc;
            this.Err = err;
            this.Notice = notice;
            this.Rids = rd;
            // A null exception is recorded as Err_i -1 instead of throwing.
            if (e == null)
            {
                this.Err_i = -1;
                this.Err_m = "null Exception instance";
                this.Err_s = "";
                return;
            }
            if (e is System.Data.SqlClient.SqlException)
            {
                System.Data.SqlClient.SqlException sqlex = (System.Data.SqlClient.SqlException)e;
                this.Err_i = sqlex.Number;
                this.Err_m = sqlex.Message;
                // Procedure name and stack trace are joined with the vStack marker into one Err_s
                // string.
                this.Err_s = sqlex.Procedure + "vStack:" + sqlex.StackTrace;
                return;
            }
            // Any exception other than SqlException gets the fixed code 5004 and a NoSqlException
            // prefix on its message.
            this.Err_i = 5004;
            this.Err_m = "NoSqlException:" + e.Message;
            this.Err_s = e.StackTrace;
        }
        #endregion CONSTRUCTORS 
        #region TOSTRING
        [return: SqlFacet(MaxSize = -1)]
        public override string ToString()
        {
            // A null trace yields null rather than text.
            if (this.is_null) return null;
            // Each field goes on its own labelled line; an empty Location prints unknown, and a
            // context location, when present, is placed before Location with a dot.
            return "CId: " + eLCPRoot.classID.Trace.ToString()
            + " Log: " + (Permanent ? "A" : "N")
            + " " + Origin + "/" + Date.ToString("dd.MM.yyyy HH:mm:ss.fff")
            + "\n  Lct: " + ((this.Ctx == null || this.Ctx.loc == null || this.Ctx.loc.Length == 0) ? "" : this.Ctx.loc + ".") 
            + (Location == null || Location.Length == 0 ? "unknown" : Location)
            + "\n  Err: " + Err.ToString()
            + "\n  Not: " + (Notice == null ? "" : Notice)
            + "\n  Ctx: " + (this.Ctx == null ? ctx.Null : this.Ctx).ToString()
            + "\n  SEi: " + Err_i.ToString()
            + "\n  SEm: " + (Err_m == null ? "" : Err_m)
            + "\n  SEs: " + (Err_s == null ? "" : Err_s)
            + "\n  Rid:" + Rids.ToString()
            + "\n  Xml:" + (eLCPRoot_xml == null ? "" : eLCPRoot_xml);
        }
        #endregion TOSTRING
        #region Parse (INullable)
        ///<summary> Create a null object </summary>
        public bool IsNull { get { return this.is_null; } }
        ///<summary> Create a null object </summary>
        public static Trace Null { get { return new Trace(); } }
        ///<summary> Parse string representation of eLCPRoot object </summary>
        public static Trace Parse([SqlFacet(MaxSize = -1)]SqlString s)
        {
            if (s.IsNull) return Null;
            // Any non-null text gives an empty non-null trace; the string is not parsed.
            Trace u = new Trace();
            u.is_null = false;
            return u;
        }
        #endregion Parse(INullable)
        #region SERIALIZE AND DESERIALIZE
        public override void Write(System.IO.BinaryWriter w)
        {
            base.Write(w);
            if (this.is_null) return;
            SaveToBinary(w);
        }
        public override void Read(System.IO.BinaryReader r)
        {
            base.Read(r);
            // Stops after the header when it belongs to another class.
            if (this.class_id != classID.Trace) return;
            if (this.is_null) return;
            LoadFromBinary(r);
        }
        /// <summary>
        /// Reads fields in exactly the order SaveToBinary writes them, so adding or moving a field
        /// needs the same change in both methods.
        /// </summary>
        protected override void LoadFromBinary(System.IO.BinaryReader r)
        {
            Permanent = r.ReadBoolean();
            Location = r.ReadString();
            Err = r.ReadInt32();
            Notice = r.ReadString();
            Err_i = r.ReadInt32();
            Err_m = r.ReadString();
            Err_s = r.ReadString();
            Origin = r.ReadString();
            Date = DateTime.FromBinary(r.ReadInt64());
            LocOrder = r.ReadInt64();
            string glog = r.ReadString();
            // An empty string marks a missing LogsGuid; anything else must be the 32-digit N
            // format that SaveToBinary writes, or ParseExact throws.
            if (glog.Length == 0) LogsGuid = null;
            else LogsGuid = Guid.ParseExact(glog, "N");
            eLCPRoot_xml = r.ReadString();
            // Rids and Ctx read their own layouts into the instances already held in the fields.
            Rids.Read(r);
            Ctx.Read(r);
        }
        protected override void SaveToBinary(System.IO.BinaryWriter w)
        {
            w.Write(Permanent);
            // Null strings are stored as empty strings, so after a round trip Location, Notice,
            // Err_m, Err_s and eLCPRoot_xml come back as empty text, not null.
            w.Write((Location == null) ? "" : Location);
            w.Write(Err);
            w.Write((Notice == null) ? "" : Notice);
            w.Write(Err_i);
            w.Write((Err_m == null) ? "" : Err_m);
            w.Write((Err_s == null) ? "" : Err_s);
            w.Write(Origin);
            // ToBinary keeps the DateTimeKind along with the ticks, and FromBinary restores both.
            w.Write(Date.ToBinary());
            w.Write(LocOrder);
            w.Write(!LogsGuid.HasValue ? "" : LogsGuid.Value.ToString("N"));
            w.Write((eLCPRoot_xml == null) ? "" : eLCPRoot_xml);
            // The exception constructor can be given a null rid, so both nested objects are
            // replaced with their Null forms before writing.
            if (Rids == null) Rids = rid.Null;
            Rids.Write(w);
            if (Ctx == null)  Ctx = ctx.Null;
            Ctx.Write(w);
        }
        #endregion SERIAL AND DESERIAL
        #region SQLMETHODS
        /// <summary>
        /// Mark the trace as Permanent (Logs)
        /// </summary>
        [SqlMethod(IsDeterministic = true, IsPrecise = true, DataAccess = DataAccessKind.Read, SystemDataAccess = SystemDataAccessKind.Read)]
        public Trace Log()
        {
            // Each Log call creates a new LogsGuid and hands the trace to PutMsg; calling Log or
            // Dump again on the same instance adds that same object to the stack again.
            this.Permanent = true;
            this.LogsGuid = Guid.NewGuid();
            PutMsg(true);
            return this;
        }
        /// <summary>
        /// Mark the trace as Nonpermanent (Dump)
        /// </summary>
        [SqlMethod(IsDeterministic = true, IsPrecise = true, DataAccess = DataAccessKind.Read, SystemDataAccess = SystemDataAccessKind.Read)]
        public Trace Dump()
        {
            // A dumped trace is saved by pSaveAndGetTraces only to the traces table, never to
            // logs.
            this.Permanent = false;
            PutMsg(true);
            return this;
        }
        /// <summary>
        /// Assign stack property
        /// Often used to log sql exception or application stack trace.
        /// </summary>
        /// <param name="stck">Stack text</param>
        [SqlMethod(IsDeterministic = true, IsPrecise = true, DataAccess = DataAccessKind.Read, SystemDataAccess = SystemDataAccessKind.Read)]
        public Trace Stack(SqlString stck)
        {
            // A null argument clears the stack text to an empty string.
            Err_s = (stck.IsNull) ? "" : stck.Value;
            return this;
        }

        [SqlMethod(IsDeterministic = true, IsPrecise = true, DataAccess = DataAccessKind.Read, SystemDataAccess = SystemDataAccessKind.Read)]
        public Trace XmlObject([SqlFacet(MaxSize = -1)] SqlBinary obj)
        {
            // A null binary clears the XML; otherwise eLCPRoot.ToXml converts the bytes.
            if (obj.IsNull) eLCPRoot_xml = null;
            else eLCPRoot_xml = eLCPRoot.ToXml(obj.Value);
            return this;
        }

        /// <summary>
        /// Attach context to issuer trace
        /// Context information defines saving information about issuer location in the call stack (procedure name)
        /// and current session information dependent data (user name, database name, server name, instance etc)
        /// By default context is attached to each trace by PutMsg method.
        /// You could only use this method to manual overwrite context fields if you'ere need.
        /// </summary>
        [SqlMethod(IsDeterministic = true, IsPrecise = true, DataAccess = DataAccessKind.Read, SystemDataAccess = SystemDataAccessKind.Read)]
        public Trace Context(SqlBinary context)
        {
            if (context.IsNull)
            {
                Ctx = ctx.Null;
                return this;
            }
            try
            {
                // Bytes built by MakeTraceContext use the matching ctx.Write layout; any read
                // failure is swallowed and leaves Ctx as ctx.Null.
                Ctx = ctx.Null;
                // binary to memory stream
                MemoryStream ms = new MemoryStream(context.Value);
                BinaryReader br = new BinaryReader(ms);
                Ctx.Read(br);
                br.Dispose();
                ms.Dispose();
            }
            catch (Exception) {
                // In any case, don't allow this exception to be thrown to the caller
                Ctx = ctx.Null;
            }
            return this;
        }
        ///<summary>create new trace </summary>
        [SqlMethod(IsDeterministic = true, IsPrecise = true, DataAccess = DataAccessKind.Read, SystemDataAccess = SystemDataAccessKind.Read)]
        public static Trace New(SqlString loc, SqlInt32 err, SqlString notice, rid r, SqlInt32 er_i, SqlString er_m)
        {
            // Null SQL arguments become the location unknown, error 0, empty notice, SQL code 0
            // and empty SQL message.
            return new Trace(loc.IsNull ? "unknown" : loc.Value, err.IsNull ? 0 : err.Value, notice.IsNull ? "" : notice.Value, r, er_i.IsNull ? 0 : er_i.Value, er_m.IsNull ? "" : er_m.Value);
        }
        /// <summary>Do it first from begin of procedure to save js token and other strings in ctx for achieve error report accuracy.</summary>
        [SqlMethod(IsDeterministic = true, IsPrecise = true, DataAccess = DataAccessKind.Read, SystemDataAccess = SystemDataAccessKind.Read)]
        public static SqlBinary MakeTraceContext(SqlInt32 user, SqlString locat, SqlString srv, SqlString ins, SqlString db, SqlString lgn, SqlString host)
        {
            // Null inputs become -1 for the user and empty strings elsewhere; the result is the
            // ctx.Write byte form that Context reads back.
            ctx new_ctx = ctx.Null;
            MemoryStream ms = null;
            BinaryWriter bw = null;
            new_ctx.is_null = false;
            new_ctx.usr = (user.IsNull) ? -1 : user.Value;
            new_ctx.loc = (locat.IsNull) ? "" : locat.Value;
            new_ctx.ctx_srv = (srv.IsNull) ? "" : srv.Value;
            new_ctx.ctx_ins = (ins.IsNull) ? "" : ins.Value;
            new_ctx.ctx_db = (db.IsNull) ? "" : db.Value;
            new_ctx.ctx_lgn = (lgn.IsNull) ? "" : lgn.Value;
            new_ctx.ctx_host = (host.IsNull) ? "" : host.Value;
            // object to binary
            using (ms = new MemoryStream())
            {
                bw = new BinaryWriter(ms);
                new_ctx.Write(bw);
                return ms.ToArray();
            }
        }
        /// <summary>
        /// Get dumped or logged message counnt.
        /// </summary>
        /// <returns>thhe number of messages</returns>
        [SqlMethod(IsDeterministic = true, IsPrecise = true, DataAccess = DataAccessKind.Read, SystemDataAccess = SystemDataAccessKind.Read)]
        public static int MsgCount()
        {
            // Waits up to 5000 ms for the read lock; ReaderWriterLock throws ApplicationException
            // when that time runs out.
            _msg_lck.AcquireReaderLock(5000);
            try { return _msg.Count; }
            finally { _msg_lck.ReleaseLock(); }
        }
        /// <summary>
        /// Get dumped or logged message from the stack .
        /// </summary>
        /// <param name="remove">Remove from stack or not.</param>
        /// <returns>the message trace</returns>
        [SqlMethod(IsDeterministic = true, IsPrecise = true, DataAccess = DataAccessKind.Read, SystemDataAccess = SystemDataAccessKind.Read)]
        public static Trace GetMsg(SqlBoolean remove)
        {
            // Takes the writer lock because the call may remove an entry; it returns the oldest
            // trace, or Null when the stack is empty.
            _msg_lck.AcquireWriterLock(10000);
            try
            {
                if (_msg.Count == 0) return Null;
                Trace m = _msg[0];
                // A null or false remove only peeks at the entry.
                if (!remove.IsNull && remove.Value) _msg.RemoveAt(0);
                return m;
            }
            finally { _msg_lck.ReleaseLock(); }
        }
        /// <summary>
        /// Saves all stacked trace messages to the traces table (permanent ones also to the logs table),
        /// clears the stack and sends to the client at most msg_max stored traces with id greater than msg_from.
        /// </summary>
        /// <returns>-1 outside of SQL context, otherwise 0</returns>
        [SqlProcedure]
        public static SqlInt32 pSaveAndGetTraces(SqlInt64 msg_from, SqlInt32 msg_max, SqlBoolean msg_del)
        {
            // -1 tells the caller there is no context connection to write through.
            if (!SqlContext.IsAvailable) return -1;
            using (SqlConnection new_conn = new SqlConnection("context connection=true"))
            using (SqlCommand put_cmd = new SqlCommand())
            using (SqlCommand log_cmd = new SqlCommand())
            {
                // The writer lock is held across all inserts so no trace is added or removed
                // between saving the list and clearing it.
                _msg_lck.AcquireWriterLock(10000);
                try
                {
                    new_conn.Open();
                    put_cmd.Connection = new_conn;
                    put_cmd.CommandType = CommandType.Text;
                    // Each trace goes to traces as its full Write serialization; the Size of -1
                    // set below sends it as max-length binary.
                    put_cmd.CommandText = "insert into traces values(NEXT VALUE FOR sq_dump, getdate() ,@body)";
                    put_cmd.Parameters.Add("@body", SqlDbType.Binary).Direction = ParameterDirection.Input;
                    log_cmd.Connection = new_conn;
                    log_cmd.CommandType = CommandType.Text;
                    // The parameters below are filled by position, so they must stay in the order
                    // they are added here.
                    log_cmd.CommandText = "insert into logs values(NEXT VALUE FOR sq_log, getdate(), @origin ,@tm_msg, @err, @lopcation, @notice, @err_i, @err_m, @err_s, @rids, @ctx, @guid, @xml)";
                    log_cmd.Parameters.Add("@origin", SqlDbType.NVarChar).Direction = ParameterDirection.Input;
                    log_cmd.Parameters.Add("@tm_msg", SqlDbType.DateTime).Direction = ParameterDirection.Input;
                    log_cmd.Parameters.Add("@err", SqlDbType.Int).Direction = ParameterDirection.Input;
                    log_cmd.Parameters.Add("@lopcation", SqlDbType.NVarChar).Direction = ParameterDirection.Input;
                    log_cmd.Parameters.Add("@notice", SqlDbType.NVarChar).Direction = ParameterDirection.Input;
                    log_cmd.Parameters.Add("@err_i", SqlDbType.Int).Direction = ParameterDirection.Input;
                    log_cmd.Parameters.Add("@err_m", SqlDbType.NVarChar).Direction = ParameterDirection.Input;
                    log_cmd.Parameters.Add("@err_s", SqlDbType.NVarChar).Direction = ParameterDirection.Input;
                    log_cmd.Parameters.Add("@rids", SqlDbType.Binary).Direction = ParameterDirection.Input;
                    log_cmd.Parameters.Add("@ctx", SqlDbType.Binary).Direction = ParameterDirection.Input;
                    log_cmd.Parameters.Add("@guid", SqlDbType.UniqueIdentifier).Direction = ParameterDirection.Input;
                    log_cmd.Parameters.Add("@xml", SqlDbType.Xml).Direction = ParameterDirection.Input;
                    // into procedure save and del trace with db connect
                    TraceSort DateLocSorter = new TraceSort();
                    // Sorting by Date, then Origin descending, then LocOrder fixes the insert
                    // order, so rows take their sequence values in that order.
                    _msg.Sort(DateLocSorter);
                    // One transaction covers both commands, so either all traces are saved or, on
                    // failure, none are.
                    put_cmd.Transaction = new_conn.BeginTransaction();
                    log_cmd.Transaction = put_cmd.Transaction;
                    foreach (Trace tr in _msg)
                    {
                        MemoryStream ms = new MemoryStream();
                        BinaryWriter bw = new BinaryWriter(ms);
                        tr.Write(bw);
                        byte[] buf = ms.ToArray();
                        bw.Dispose(); ms.Dispose();
                        put_cmd.Parameters[0].Value = buf;
                        put_cmd.Parameters[0].Size = -1;
                        put_cmd.ExecuteNonQuery();
                        // Only permanent traces also get a logs row, where rid and ctx are stored
                        // as their own Write bytes.
                        if (tr.Permanent)
                        {
                            log_cmd.Parameters[0].Value = tr.Origin;
                            log_cmd.Parameters[1].Value = tr.Date;
                            log_cmd.Parameters[2].Value = tr.Err;
                            log_cmd.Parameters[3].Value = (tr.Location == null) ? "unknown" : tr.Location;
                            log_cmd.Parameters[4].Value = (object)tr.Notice ?? DBNull.Value;
                            log_cmd.Parameters[5].Value = tr.Err_i;
                            log_cmd.Parameters[6].Value = (object)tr.Err_m ?? DBNull.Value;
                            log_cmd.Parameters[7].Value = (object)tr.Err_s ?? DBNull.Value;
                            ms = new MemoryStream();
                            bw = new BinaryWriter(ms);
                            if (tr.Rids == null) rid.Null.Write(bw); else tr.Rids.Write(bw);
                            buf = ms.ToArray();
                            bw.Dispose(); ms.Dispose();
                            log_cmd.Parameters[8].Value = buf;
                            log_cmd.Parameters[8].Size = buf.Length;
                            ms = new MemoryStream();
                            bw = new BinaryWriter(ms);
                            if (tr.Ctx == null) ctx.Null.Write(bw); else tr.Ctx.Write(bw);
                            buf = ms.ToArray();
                            bw.Dispose(); ms.Dispose();
                            log_cmd.Parameters[9].Value = buf;
                            log_cmd.Parameters[9].Size = buf.Length;
                            log_cmd.Parameters[10].Value = (object)tr.LogsGuid ?? DBNull.Value;
                            log_cmd.Parameters[11].Value = (tr.eLCPRoot_xml == null || tr.eLCPRoot_xml.Length == 0) ? (object)DBNull.Value : tr.eLCPRoot_xml;
                            log_cmd.ExecuteNonQuery();
                        }
                    }
                    // The list is cleared only after every insert succeeded; on failure the traces
                    // stay on the stack for a later call.
                    _msg.Clear();
                }
                catch (Exception ex)
                {
                    // The failure is itself logged; PutMsg takes the writer lock again on this
                    // thread, which ReaderWriterLock allows while that thread holds it, and the
                    // new trace joins the unsaved ones.
                    Trace tr = new Trace("pSaveAndGetTraces", (int)State.Exception, "exception move traces from stack to tables", null, ex);
                    tr.Log();
                    if (put_cmd.Transaction != null)
                    {
                        // Setting Transaction to null after the rollback stops the finally block
                        // from committing it.
                        put_cmd.Transaction.Rollback();
                        put_cmd.Transaction = null;
                    }
                    throw;
                }
                finally
                {
                    _msg_lck.ReleaseLock();
                    // On success the commit happens here, after the lock has been released.
                    if (put_cmd.Transaction != null)
                    {
                        put_cmd.Transaction.Commit();
                        put_cmd.Transaction = null;
                    }
                }
                // get logs
                using (SqlCommand get_cmd = new SqlCommand())
                {
                    try
                    {
                        get_cmd.Connection = new_conn;
                        get_cmd.CommandType = CommandType.Text;
                        // Returns up to msg_max stored rows with an id above msg_from, oldest
                        // first; null arguments default to 0 and 500.
                        get_cmd.CommandText =
                            @"select top (@msg_max) * from traces t where t.id > @msg_from order by t.id asc ;";
                        get_cmd.Parameters.Add("@msg_from", SqlDbType.BigInt).Direction = ParameterDirection.Input;
                        get_cmd.Parameters.Add("@msg_max", SqlDbType.Int).Direction = ParameterDirection.Input;
                        get_cmd.Parameters.Add("@msg_del", SqlDbType.Bit).Direction = ParameterDirection.Input;
                        get_cmd.Parameters[0].Value = msg_from.IsNull ? 0 : msg_from.Value;
                        get_cmd.Parameters[1].Value = msg_max.IsNull ? 500 : msg_max.Value;
                        get_cmd.Parameters[2].Value = (!msg_del.IsNull && msg_del.Value);
                        // ExecuteAndSend streams the result set straight to the calling client.
                        SqlContext.Pipe.ExecuteAndSend(get_cmd);
                    }
                    catch (Exception ex)
                    {
                        // A failure here comes after the commit, so the saved traces stay saved;
                        // the error is put on the stack and rethrown.
                        Trace tr = new Trace("pSaveAndGetTraces", (int)State.Exception, "exception delete or get traces or logs from from tables", null, ex);
                        tr.Log();
                        throw;
                    }
                }
            }
            return 0;
        }
        #endregion SQLMETHODS

        ///<summary> Put object to stack </summary>
        ///<param name="fill_context"> Autofil </param>
        public void PutMsg(bool fill_context)
        {
            // Date and Origin are filled only while still unset, so values set earlier are kept.
            if (this.Date == System.DateTime.MinValue) this.Date = System.DateTime.Now;
            if (this.Origin == null || this.Origin.Length == 0) this.Origin = TraceExt._default_origin;
            // TraceExt.GetCtx picks the context; inside SQL context the trace keeps whatever Ctx
            // it already has.
            if (fill_context) this.Ctx = TraceExt.GetCtx(this.Ctx);
            _msg_lck.AcquireWriterLock(10000);
            try
            {
                // The counter and the append share one lock, so LocOrder values are unique and
                // rise in append order within the process.
                TraceExt._local_order = TraceExt._local_order + 1;
                this.LocOrder = TraceExt._local_order;
                _msg.Add(this);
                // Once more than _local_msg_limit traces are held, the oldest is dropped; with the
                // default 1000, adding the 1001st removes the first.
                if (_msg.Count > TraceExt._local_msg_limit) _msg.RemoveAt(0);
            }
            finally { _msg_lck.ReleaseLock(); }
        }
    } // class Trace

    public class TraceExt
    {
        /// <summary>
        /// Process-wide settings used by Trace.PutMsg; _local_order is changed only under Trace's
        /// list lock.
        /// </summary>
        public static long _local_order = 0;
        public static int _local_msg_limit = 1000;
        public static string _default_origin = "SQL";

        /// <summary>
        /// For a ThreadStatic field the initializer runs once for the type, so on other threads
        /// _thread_ctx starts as null, which GetCtx checks for.
        /// </summary>
        [ThreadStatic]
        internal static ctx _thread_ctx = ctx.Null;
        internal static ctx _default_ctx = ctx.Null;
        private static readonly ReaderWriterLock _default_ctx_lck = new ReaderWriterLock();
        /// <summary>
        /// Get actual context.
        /// Context will set from context connection if called at serverl side,
        /// or will set from caller if already set by caller
        /// or copyed from thread local context
        /// default it will initialize</summary>
        /// <param name="msg_ctx">Caller provided Context</param>
        public static ctx GetCtx(ctx msg_ctx)
        {
            // This is a call from a SQL procedure
            if (SqlContext.IsAvailable || (msg_ctx != null && !msg_ctx.IsNull)) return msg_ctx;
            // Outside SQL context and with no usable caller context, the calling thread's context
            // is preferred, then the default one; if neither is set, msg_ctx comes back as given.
            if (_thread_ctx != null && !_thread_ctx.is_null) return new ctx(_thread_ctx);
            if (_default_ctx != null && !_default_ctx.is_null)
            {
                _default_ctx_lck.AcquireReaderLock(3000);
                // A failure while building the result from the default context falls back to
                // msg_ctx.
                try { return new ctx(_default_ctx); }
                catch (Exception) { return msg_ctx; }
                finally { _default_ctx_lck.ReleaseLock(); }
            }
            return msg_ctx;
        }
        /// <summary> Set the default context </summary>
        public static void SetCtx(ctx td_ctx, bool is_thread_ctx)
        {
            // A thread context affects only traces created on the calling thread; otherwise the
            // shared default is replaced under its writer lock.
            if (is_thread_ctx)
            {
                _thread_ctx = new ctx(td_ctx);
                return;
            }
            _default_ctx_lck.AcquireWriterLock(3000);
            try { _default_ctx = new ctx(td_ctx); }
            catch (Exception) { }
            finally { _default_ctx_lck.ReleaseLock(); }
        }
    }

    /// <summary>
    /// Holds one traces table row: the id, the creation time and the serialized Trace body.
    /// </summary>
    [Serializable()]
    public class TraceRow {
        public long id;
        public DateTime tm_crt;
        public byte [] body;
            
        public TraceRow (System.Data.DataRow dr)
        {
            // Columns are taken by position 0, 1 and 2, matching the order the traces insert uses;
            // a DBNull in any of them fails the cast.
            id = (long)dr.ItemArray[0];
            tm_crt = (DateTime)dr.ItemArray[1];
            body = (byte [])dr.ItemArray[2];
        }
        public TraceRow (long id_, DateTime tm_crt_, byte[] body_)
        {
            id = id_;
            tm_crt = tm_crt_;
            body = body_;
        }
    }

    public class TraceSort : IComparer<Trace>
    {
        #region IComparer<Trace> Members

        /// <summary>
        /// Orders by Date ascending, then Origin descending, then LocOrder ascending; for two
        /// traces with the same Date, origin B sorts before A, and with equal origins the lower
        /// LocOrder comes first.
        /// </summary>
        public int Compare(Trace a, Trace b)
        {
            int comp = a.Date.CompareTo(b.Date);
            if (comp == 0) comp = -a.Origin.CompareTo(b.Origin);
            if (comp == 0) comp = a.LocOrder.CompareTo(b.LocOrder);
            return comp;
        }
        #endregion
    }
}
