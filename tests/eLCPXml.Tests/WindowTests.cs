/*
 * xUnit tests drive the main window through the App helper. They check that code lists fill the
 * lookup boxes, and that entering an issuer and issue and running the change handler copies both
 * into the checked file controls. They also check that an empty ISIN reports an error and leaves
 * the files as they were, and how the code-list helpers format ICO values and descriptions. Issuer
 * and Issue build fixed sample records, and SetIssuerAndIssue loads them and runs the handler.
 * Checks that touch controls run inside App.UI.
 */
using System.Data;
using System.Linq;
using System.Windows.Forms;
using brariDex;
using Xunit;

namespace eLCPXml.Tests
{
    public class WindowTests
    {
        internal static Emt Issuer()
        {
            Emt e = new Emt(false);
            e.id = "35697270"; e.name = "Emitent a.s."; e.tpreos = ci.tpreos_PrvTuz; e.sasub = ci.sasub_Aktiv;
            e.kost = ci.kost_SK; e.adr_kost = ci.kost_SK; e.adr_ul = "Hlavná 1"; e.adr_ms = "Bratislava"; e.adr_psc = "811 01";
            return e;
        }
        /// <summary>
        /// The registration type is the only input, so each test picks it; the other fields are
        /// fixed, and later asserts compare against this ISIN.
        /// </summary>
        internal static Ems Issue(short typregcp)
        {
            Ems s = new Ems(false);
            s.isin = "LP0123456789"; s.typregcp = typregcp; s.pocet = 100; s.mnhd = 10; s.mnhd_mena = ci.mena_Eur; s.hcp_lot = 1;
            return s;
        }

        /// <summary>Job 2: the issuer and issue entered go to the top of every file.</summary>
        internal static void SetIssuerAndIssue(short typregcp)
        {
            App.Get<UCEmt>("ucEmt").Emt = Issuer();
            App.Get<UCEms>("ucEms").Ems = Issue(typregcp);
            // The click handler is called by name with null sender and arguments, and App.Answer
            // replies Yes to any dialog it shows so the test does not block.
            App.Answer(DialogResult.Yes, () => App.Call(App.Window, "EmtEmsZmenit_Click", null, null));
        }

        [Fact]
        public void StartsWithCodeLists()
        {
            App.UI(() =>
            {
                Assert.NotNull(App.Window);
                // The Slovak country code must be in the kost list, and its description has the
                // form "code - description".
                Assert.Contains(UCCis.GetCis("kost").Rows.Cast<DataRow>(), r => r.Field<short>("code") == ci.kost_SK);
                Assert.Equal("703 - Slovensko", UCCis.GetCisDescription("kost", ci.kost_SK));
                UCMenuStrip types = App.Get<UCMjt>("ucMjt").uctpreos.Box;
                // The box must offer one item per row of the tpreos code list.
                Assert.Equal(UCCis.GetCis("tpreos").Rows.Count, types.GetAllItems(true, true).Length);
                UCMenuStripText regtypes = App.Get<UCMenuStripText>(App.Get<UCEms>("ucEms"), "uctypregcp");
                Assert.Equal(UCCis.GetCis("typregcp").Rows.Count, regtypes.Box.GetAllItems(true, true).Length);
            });
        }

        [Fact]
        public void SetPutsIssuerAndIssueIntoEveryFile()
        {
            App.UI(() =>
            {
                SetIssuerAndIssue(ci.typregcp_pocet);
                foreach (string name in new[] { "uccpb56", "uccpb34old", "uccpb34new" })
                {
                    // The first issuer and its first issue in each file must hold the values just
                    // set.
                    CP cp = App.Get<UCCP>(name).cp;
                    Assert.Equal("Emitent a.s.", cp.emt[0].name);
                    Assert.Equal("LP0123456789", cp.emt[0].ems[0].isin);
                }
                // This control holds an old and a new CP, and both are checked.
                UCB03uc b03 = App.Get<UCB03uc>("ucB03uc1");
                Assert.Equal("LP0123456789", b03.uccpb03old.cp.emt[0].ems[0].isin);
                Assert.Equal("LP0123456789", b03.uccpb03new.cp.emt[0].ems[0].isin);
            });
        }

        [Fact]
        public void EmptyIsinListsTheErrorInstead()
        {
            App.UI(() =>
            {
                SetIssuerAndIssue(ci.typregcp_pocet);
                Ems bad = Issue(ci.typregcp_pocet);
                bad.isin = "";
                App.Get<UCEms>("ucEms").Ems = bad;
                // App.Answer returns the texts shown; replying OK dismisses the error message.
                var shown = App.Answer(DialogResult.OK, () => App.Call(App.Window, "EmtEmsZmenit_Click", null, null));
                Assert.Contains(shown, t => t.Contains("ISIN"));
                // The earlier valid ISIN is still in the file, so the invalid issue was not
                // applied.
                Assert.Equal("LP0123456789", App.Get<UCCP>("uccpb56").cp.emt[0].ems[0].isin);

                Spr[] spr; Ems e = null;
                Assert.False(App.Get<UCEms>("ucEms").IsValid(out spr, ref e));
                Assert.Contains(spr, s => s.subject == "ISIN" && s.state == Trace.State.Error);
            });
        }

        [Fact]
        public void CodeListRules()
        {
            // For tpreos_PrvTuz, an ICO is trimmed and left-padded to eight digits, "0012345678"
            // drops its extra leading zeros, and nine digits stay as they are; for tpreos_FyzTuz
            // the value is unchanged.
            Assert.Equal("00000123", UCCis.ICO(" 123 ", ci.tpreos_PrvTuz));
            Assert.Equal("12345678", UCCis.ICO("0012345678", ci.tpreos_PrvTuz));
            Assert.Equal("123456789", UCCis.ICO("123456789", ci.tpreos_PrvTuz));
            Assert.Equal("123", UCCis.ICO("123", ci.tpreos_FyzTuz));
            App.UI(() =>
            {
                Assert.Equal("3 - " + UCCis.GetCis("typregcp").Select("code = 3")[0]["description"], UCCis.GetCisDescription("typregcp", ci.typregcp_bez));
                // An unknown code or list name yields an empty description.
                Assert.Equal("", UCCis.GetCisDescription("typregcp", (short)99));
                Assert.Equal("", UCCis.GetCisDescription("nothing", (short)1));
            });
        }
    }
}
