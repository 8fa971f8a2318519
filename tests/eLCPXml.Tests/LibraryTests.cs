/*
 * These tests exercise the library types directly, with no window and no database connection. They
 * cover binary write and read through IBinarySerialize, null values, Duplicate, the bin helpers,
 * Fraction arithmetic and parsing, the ownership checks, the trace queue and the trace context,
 * plus the paths the procedures take without SQL Server's context. RoundTrip, Row and Cp build the
 * values that the tests compare, mostly through their ToString text.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlTypes;
using System.IO;
using System.Linq;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using App.Lcp;
using Microsoft.SqlServer.Server;
using brariDex;
using Xunit;

namespace eLCPXml.Tests
{
    public class LibraryTests
    {
        /// <summary>
        /// The stream is rewound to 0 so that Read starts at the first written byte. T may be a
        /// different type from v's, which lets a test read one class's bytes as another.
        /// </summary>
        static T RoundTrip<T>(IBinarySerialize v) where T : IBinarySerialize, new()
        {
            MemoryStream ms = new MemoryStream();
            v.Write(new BinaryWriter(ms));
            ms.Position = 0;
            T r = new T();
            r.Read(new BinaryReader(ms));
            return r;
        }

        /// <summary>
        /// Every row gets own_key 7 and count 10, which is why CheckFraction reports key 7 below.
        /// </summary>
        static CPRow Row(long mjt, long? bpsv, string zlm)
        {
            CPRow r = new CPRow(false);
            r.own_key = 7; r.mjt_key = mjt; r.mjt_key_bpsv = bpsv; r.pod_zlm = zlm; r.pocet = 10;
            return r;
        }

        /// <summary>
        /// One row is made per share text, with person keys numbered from 1, so Cp("1/2", "1/3")
        /// gives rows for persons 1 and 2. Only person 1 is added to the list of persons.
        /// </summary>
        static CP Cp(params string[] shares)
        {
            CP cp = new CP(false);
            CPOwn own = new CPOwn(false);
            own.ownuid = Guid.NewGuid();
            for (int i = 0; i < shares.Length; i++) own.cprow.Add(Row(i + 1, null, shares[i]));
            cp.cpown.Add(own);
            Mjt m = new Mjt(false);
            m.mjt_key = 1; m.name = "Novák"; m.tpreos = ci.tpreos_FyzTuz; m.kost = ci.kost_SK; m.tm_ins = new DateTime(2020, 1, 2);
            cp.mjt.Add(m);
            return cp;
        }

        [Fact]
        public void NestedValuesSurviveWriteAndRead()
        {
            CP cp = Cp("1/2", "1/2");
            CP back = RoundTrip<CP>(cp);
            Assert.False(back.IsNull);
            // Comparing ToString text compares every nested value at once, both for a read-back
            // copy and for Duplicate.
            Assert.Equal(cp.ToString(), back.ToString());
            Assert.Equal(cp.ToString(), cp.Duplicate().ToString());

            A10 a = new A10(false);
            a.Slz = new Slz(false);
            a.Slz.notice = "pozn";
            MjtEmt me = new MjtEmt(false);
            me.mjt = cp.mjt[0];
            me.emt.Add(new Emt(false));
            a.Mjtemt.Add(me);
            Assert.Equal(a.ToString(), RoundTrip<A10>(a).ToString());
        }

        [Fact]
        public void ParseNullAndForeignHeader()
        {
            Assert.True(CP.Null.IsNull);
            Assert.True(CP.Parse(SqlString.Null).IsNull);
            Assert.False(CP.Parse("x").IsNull);
            Assert.True(RoundTrip<CP>(CP.Null).IsNull);
            // a value of another class: Read stops after the header
            A10 other = RoundTrip<A10>(Cp("1/1"));
            // The header's class id is kept even though the bytes belong to a CP, and nothing past
            // the header fills Mjtemt.
            Assert.Equal(eLCPRoot.classID.CP, other.class_id);
            Assert.Empty(other.Mjtemt);
            // a stored list of a type that Write never stores is refused before it is created
            MemoryStream ms = new MemoryStream();
            BinaryWriter w = new BinaryWriter(ms);
            // These bytes are written by hand in the shape of a CP stream whose payload is a
            // BinaryFormatter list of Version, so Read meets a type that a CP write never
            // produces.
            w.Write(eLCPRoot.classID.CP); w.Write(false); w.Write(1);
            new BinaryFormatter().Serialize(ms, new List<Version> { new Version(1, 0) });
            ms.Position = 0;
            Assert.Throws<SerializationException>(() => new CP().Read(new BinaryReader(ms)));
        }

        [Fact]
        public void DuplicateAndStoreKeepEveryPart()
        {
            FTExp exp = new FTExp(false);
            exp.file_exp = "exp.xml";
            // SetOsb returns the FT itself, so the FTExp's file name must appear both after a
            // binary round trip and in a Duplicate.
            FT ft = new FT(false).SetOsb(exp);
            Assert.Contains("file_exp:exp.xml", RoundTrip<FT>(ft).ToString());
            Assert.Contains("file_exp:exp.xml", ft.Duplicate().ToString());

            UT ut = new UT(false);
            ut.notice = "pozn";
            Assert.Equal("pozn", ((UT)ut.Duplicate()).notice);

            // a copy goes on numbering its entries where the original stopped
            Slz slz = new Slz(false).SprAddRoot(1, "a", "", "").SprAddChild(1, "b", "", "");
            // The root took id 1 and the child id 2, so the copy's next entry must get 3 rather
            // than start again.
            Slz copy = (Slz)slz.Duplicate();
            copy.SprAdd(1, "c", "", "");
            Assert.Equal(3, copy.sprv.Last().id);
            Assert.Equal(2, copy.sprv.Last().id_parent);
        }

        [Fact]
        public void BinHelpersKeepNullApartFromValue()
        {
            // Each pair shows that null and the plain value survive as different results: a null
            // int and 0, a null string and "", and null and a GUID. The DateTime case also passes
            // through ToBinary and FromBinary.
            Assert.Null(eLCPRoot.BinRead(eLCPRoot.BinWrite((int?)null)));
            Assert.Equal(0, eLCPRoot.BinRead(eLCPRoot.BinWrite((int?)0)));
            Assert.Null(eLCPRoot.BinRead(eLCPRoot.BinWrite((string)null)));
            Assert.Equal("", eLCPRoot.BinRead(eLCPRoot.BinWrite("")));
            Assert.Null(eLCPRoot.BinRead(DateTime.FromBinary(eLCPRoot.BinWrite((DateTime?)null).ToBinary())));
            Guid g = Guid.NewGuid();
            Assert.Equal(g, eLCPRoot.BinReadGUID(eLCPRoot.BinWrite((Guid?)g)));
            Assert.Null(eLCPRoot.BinReadGUID(eLCPRoot.BinWrite((Guid?)null)));
        }

        [Fact]
        public void FractionSumsAndRefusesBadText()
        {
            Fraction f = new Fraction();
            // 1/3 + 1/6 + 0,5 is 2/6 + 1/6 + 3/6, exactly 1, so the text is "1/1". A decimal comma
            // is accepted, and a whole number "2" reads as "2/1".
            f += Fraction.ToFraction("1/3");
            f += Fraction.ToFraction("1/6");
            f += Fraction.ToFraction("0,5");
            Assert.Equal("1/1", f.ToString());
            Assert.True(f == 1 && f <= 1 && !(f > 1));
            Assert.Equal("2/1", Fraction.ToFraction("2").ToString());
            Assert.Throws<FractionException>(() => Fraction.ToFraction("a/b"));
            Assert.Throws<FractionException>(() => Fraction.ToFraction("1/0"));
        }

        [Fact]
        public void CheckFractionCodes()
        {
            long? key;
            // Two halves sum to 1, giving success and no key. 1/2 + 1/3 is 5/6, giving an error
            // with key 7, the own_key set by Row. A share text of "x" gives the exception code.
            Assert.Equal(ci.err_success, (int)Others.CheckFraction(Cp("1/2", "1/2"), out key));
            Assert.Null(key);
            Assert.Equal(ci.err_error, (int)Others.CheckFraction(Cp("1/2", "1/3"), out key));
            Assert.Equal(7, key);
            Assert.Equal(ci.err_exception, (int)Others.CheckFraction(Cp("1/2", "x"), out key));
        }

        [Fact]
        public void ReorganizeOwnFollowsSourceOrder()
        {
            CPOwn f = new CPOwn(false), t = new CPOwn(false);
            // In f, person 1's row carries the second key 2, then person 3 follows. In t the rows
            // start in the order 3, 2, and after the call they must run 2, 3. A source whose
            // shares add to 5/6 returns 3 instead.
            f.cprow.Add(Row(1, 2, "1/2")); f.cprow.Add(Row(3, null, "1/2"));
            t.cprow.Add(Row(3, null, "1/2")); t.cprow.Add(Row(2, 1, "1/2"));
            Assert.Equal(0, (int)Others.pReorganizeOwn(false, ci.typregcp_pocet, f, ref t));
            Assert.Equal(new long?[] { 2, 3 }, t.cprow.ConvertAll(r => r.mjt_key).ToArray());

            CPOwn bad = new CPOwn(false);
            bad.cprow.Add(Row(1, null, "1/3")); bad.cprow.Add(Row(3, null, "1/2"));
            Assert.Equal(3, (int)Others.pReorganizeOwn(false, ci.typregcp_pocet, bad, ref t));
            // a register with certificate numbers needs SQL Server's context connection
            Assert.Equal(-1, (int)Others.pReorganizeOwn(false, ci.typregcp_cislo, f, ref t));
        }

        [Fact]
        public void TracesAndHelpersWithoutDatabase()
        {
            rid r = rid.New().TabPKI("cp", 110);
            Assert.Contains("val=\"[110]\"", RoundTrip<rid>(r).ToString());

            while (Trace.MsgCount() > 0) Trace.GetMsg(true);
            // The queue is drained first so that the count reflects only this message. Log adds
            // exactly one entry, and GetMsg(true) removes it, leaving zero.
            Trace t = Trace.New("test", (int)Trace.State.Error, "pozn", r, 0, SqlString.Null);
            Mjt m = Cp("1/1").mjt[0];
            MemoryStream ms = new MemoryStream();
            m.Write(new BinaryWriter(ms));
            t.XmlObject(new SqlBinary(ms.ToArray())).Log();
            Assert.Equal(1, Trace.MsgCount());
            Trace got = Trace.GetMsg(true);
            Assert.StartsWith("<Mjt class_id=\"50\"", got.eLCPRoot_xml);
            Assert.Contains("Novák", got.eLCPRoot_xml);
            Assert.Equal(0, Trace.MsgCount());

            ctx c = new ctx();
            // The bytes MakeTraceContext returns read back into a ctx with the location text
            // intact.
            c.Read(new BinaryReader(new MemoryStream(Trace.MakeTraceContext(5, "loc", "srv", "ins", "db", "lgn", "host").Value)));
            Assert.Equal("loc", c.loc);
            // every field at or past its cap, in two-byte characters, still fits MaxByteSize 128
            string s = new string('č', 40);
            ctx full = new ctx { IsNull = false, loc = s, ctx_srv = s, ctx_ins = s, ctx_db = s, ctx_lgn = s, ctx_host = s };
            ms = new MemoryStream();
            full.Write(new BinaryWriter(ms));
            // Six 40-character strings are 240 characters before any length prefix, so staying
            // within 128 bytes requires Write to shorten them.
            Assert.InRange(ms.Length, 1, 128);

            m.fname = "Ján"; m.btitle = "Ing.";
            // The full name joins title, first name and name with single spaces. A person with no
            // address fields gives "?".
            Assert.Equal("Ing. Ján Novák", Mjt.GetFullName(m));
            Assert.Equal("?", Mjt.GetFullAddress(m));
            Assert.True(Ems.IsHromadne(ci.drcp_AkcKmenHrom));
            Assert.False(Ems.IsHromadne(1));
        }

        [Fact]
        public void ContextProceduresTakeTheirNoContextPath()
        {
            // Outside SQL Server no context is available, so both procedures return -1 instead of
            // reaching the database.
            Assert.False(SqlContext.IsAvailable);
            B56 b56 = new B56(false);
            b56.Cp = Cp("1/1");
            Assert.Equal(-1, (int)B56.b56_A10Desc(b56, 1, false, true));
            Assert.Equal(-1, (int)B34.b34_A10Desc(new B34(false), 1, false, true));
        }
    }
}
