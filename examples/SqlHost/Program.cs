/*
 * Exercises brariDex types outside SQL Server. It builds a CP from an owner with two rows, an
 * issuer and a holder, and puts these and other values through their binary Write and Read,
 * printing each before and after. It then calls fraction checking and row reordering on in-memory
 * values, builds a rid and a Trace that carries a stored Emt, and ends by calling a procedure with
 * no context connection. StoreAndLoad and ToBytes both serialize through a MemoryStream, and Row
 * builds the CPRow test rows.
 */
using System;
using System.Data.SqlTypes;
using System.IO;
using Microsoft.SqlServer.Server;
using brariDex;

// Does SQL Server's part with brariDex, on values built here: stores and loads user-defined types,
// calls what works without a database, and shows a procedure's no-context result.
class Program
{
    // SQL Server stores a UDT value by IBinarySerialize.Write and loads it by Read into a new instance.
    static T StoreAndLoad<T>(T value) where T : IBinarySerialize, new()
    {
        using (MemoryStream ms = new MemoryStream())
        {
            value.Write(new BinaryWriter(ms));
            // Rewinds so that Read starts at the first byte Write produced; otherwise Read would
            // begin at the end of the stream.
            ms.Position = 0;
            T loaded = new T();
            loaded.Read(new BinaryReader(ms));
            return loaded;
        }
    }

    static byte[] ToBytes(IBinarySerialize value)
    {
        using (MemoryStream ms = new MemoryStream())
        {
            value.Write(new BinaryWriter(ms));
            // ToArray returns every written byte whatever the Position is; the result lets an
            // Emt's stored form travel inside a Trace.
            return ms.ToArray();
        }
    }

    static CPRow Row(long own_key, long mjt_key, string pod_zlm)
    {
        // cp_key is derived from mjt_key, so Row(1, 11, "1/2") gives cp_key 110, own_key 1,
        // ems_key 7 and pocet 100.
        return new CPRow(false) { cp_key = mjt_key * 10, own_key = own_key, ems_key = 7, mjt_key = mjt_key, pocet = 100, pod_zlm = pod_zlm };
    }

    static void Main()
    {
        Console.WriteLine("SqlContext.IsAvailable: " + SqlContext.IsAvailable);

        // --- user-defined types: store and load, Parse, Null
        CPOwn own = new CPOwn(false);
        // Both rows belong to owner 1 and each holds "1/2", so their shares add up to one.
        own.SetCPRow(Row(1, 11, "1/2"), SqlInt32.Null).SetCPRow(Row(1, 12, "1/2"), SqlInt32.Null);
        own.AddCis(new CPCis(false) { cis = "A-001", hcp_pocet = 100 });
        // Key 7 is the same value that the rows' ems_key and the Mjt's emt_key carry.
        Emt emt = new Emt(false).SetValues(7, "12345678", ci.tpreos_PrvTuz, ci.sasub_Aktiv, ci.kost_SK, "Emitent a.s.",
            ci.kost_SK, "Hlavná 1", "Bratislava", "81101", null, null, 25000m, ci.mena_Eur, new DateTime(2020, 1, 2), null, null, null, null, null, null);
        Mjt mjt = new Mjt(false) { mjt_key = 11, emt_key = 7, name = "Novák", fname = "Ján", tpreos = ci.tpreos_FyzTuz, reg_opt = ci.mjt_reg_new };
        CP cp = new CP(false);
        cp.SetCPOwn(own, SqlInt32.Null).SetEmt(emt, 0).SetMjt(mjt, 0);

        Console.WriteLine("== CP written:\n" + cp);
        Console.WriteLine("== CP read:\n" + StoreAndLoad(cp));
        Console.WriteLine("== Emt written: " + emt);
        Console.WriteLine("== Emt read:    " + StoreAndLoad(emt));
        Console.WriteLine("== Mjt written: " + mjt);
        Console.WriteLine("== Mjt read:    " + StoreAndLoad(mjt));
        Console.WriteLine("CP.Parse('x'): " + CP.Parse("x") + "  CP.Parse(NULL): " + CP.Parse(SqlString.Null) + "  CP.Null read: " + StoreAndLoad(CP.Null));
        Console.WriteLine("Emt.Parse('x'): " + Emt.Parse("x").IsNull + " (IsNull)  Emt.Null: " + Emt.Null + "  Mjt.Null read: " + StoreAndLoad(Mjt.Null));

        // --- procedures and functions that need no connection
        long? err_own_key;
        SqlInt32 rc = Others.CheckFraction(cp, out err_own_key);
        Console.WriteLine("CheckFraction(1/2 + 1/2): " + rc + ", err_own_key: " + err_own_key);
        CP bad = new CP(false);
        CPOwn badOwn = new CPOwn(false);
        // Owner 2's shares of 1/2 and 1/3 add up to 5/6 rather than one, which gives CheckFraction
        // an uneven case to compare against the first.
        badOwn.SetCPRow(Row(2, 21, "1/2"), SqlInt32.Null).SetCPRow(Row(2, 22, "1/3"), SqlInt32.Null);
        bad.SetCPOwn(badOwn, SqlInt32.Null);
        rc = Others.CheckFraction(bad, out err_own_key);
        Console.WriteLine("CheckFraction(1/2 + 1/3): " + rc + ", err_own_key: " + err_own_key);

        // own_t holds the rows of own in the opposite order; pReorganizeOwn puts them in own's order.
        CPOwn own_t = new CPOwn(false);
        own_t.SetCPRow(Row(1, 12, "1/2"), SqlInt32.Null).SetCPRow(Row(1, 11, "1/2"), SqlInt32.Null);
        rc = Others.pReorganizeOwn(false, ci.typregcp_pocet, own, ref own_t);
        Console.WriteLine("pReorganizeOwn(typregcp_pocet): " + rc + ", own_t rows mjt_key: " + own_t.cprow[0].mjt_key + ", " + own_t.cprow[1].mjt_key);

        // 110 is the cp_key of the first row built by Row(1, 11, ...).
        rid r = rid.New().TabPKI("cp", 110);
        Console.WriteLine("rid.New().TabPKI('cp', 110): " + r + "  read: " + StoreAndLoad(r));

        // The count is read before and after Log so the output shows whether logging added a
        // message.
        int before = Trace.MsgCount();
        Trace t = Trace.New("SqlHost", (int)Trace.State.Info, "a trace with a serialized Emt", r, 0, SqlString.Null);
        t.XmlObject(new SqlBinary(ToBytes(emt))).Log();
        Console.WriteLine("Trace.MsgCount before/after Log: " + before + "/" + Trace.MsgCount());
        Console.WriteLine("== Trace written:\n" + t);
        Console.WriteLine("== Trace read:\n" + StoreAndLoad(t));

        // --- a procedure that needs SQL Server's context connection
        B56 b56 = new B56(false) { Cp = cp };
        Console.WriteLine("B56.b56_A10Desc without SQL context: " + B56.b56_A10Desc(b56, 11, false, true));
    }
}
