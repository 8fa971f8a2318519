/*
 * Each test drives the single shared window on its own thread through App.UI and follows the same
 * cycle. It builds ownership trees in the window's UCCP controls with Person, Own and Number,
 * notes the rows the control shows through Tree, and saves them with Click. It then empties the
 * controls, loads the same file back and compares the rows. After that, WithKey rewrites the saved
 * file so that only one person keeps a negative key, and Holders counts the distinct persons after
 * a reload. The F16 tests load an inline document instead and check read-only display, the issue
 * filter and schema refusal.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using brariDex;
using Xunit;

namespace eLCPXml.Tests
{
    /// <summary>Jobs 3, 4, 12, 13, 14: the service files, through the window's own buttons.</summary>
    public class FileTests
    {
        /// <summary>
        /// Clicks a button as the user does: the file dialog it opens (Mono's own dialog form) gets
        /// the path typed in and its Open/Save pressed; every other modal dialog is answered.
        /// Returns the texts of the dialogs answered.
        /// </summary>
        static List<string> Click(string handler, string path, DialogResult answer = DialogResult.OK)
        {
            // App.Call invokes the handler by name with a null sender and EventArgs.Empty. Answer
            // runs the lambda on every timer tick for each modal form, and returning true keeps
            // the file dialog's form out of the returned texts. An empty result therefore means
            // that no message or question appeared.
            return App.Answer(answer, () => App.Call(App.Window, handler, null, EventArgs.Empty), f =>
            {
                // A form counts as a file dialog's form only when it has a private field named
                // owner holding a FileDialog. Any other form makes the lambda return false, so
                // Answer gives it the default answer and records its text.
                FieldInfo owner = f.GetType().GetField("owner", BindingFlags.Instance | BindingFlags.NonPublic);
                FileDialog file = owner == null ? null : owner.GetValue(f) as FileDialog;
                if (file == null) return false;
                // Setting the combo box text and pressing the dialog's own button is how the path
                // reaches the dialog. The button is pressed on the UI thread inside the tick,
                // while the handler's dialog call is still waiting.
                App.Get<ComboBox>(file, "fileNameComboBox").Text = path;
                App.Get<Button>(file, "openSaveButton").PerformClick();
                return true;
            });
        }

        /// <summary>
        /// The "N" format gives 32 hex digits with no dashes, so every call yields a fresh path and
        /// tests never read each other's files. The files are left in the temp folder.
        /// </summary>
        static string NewFile() { return Path.Combine(Path.GetTempPath(), "eLCP_" + Guid.NewGuid().ToString("N") + ".xml"); }

        /// <summary>The rows of a tree as shown: the texts of every cell.</summary>
        static string[] Tree(UCCP c)
        {
            // Each row becomes its subitem texts joined by "|", so comparing two arrays checks row
            // order and every cell at once.
            return c.gridCP.Items.Cast<ListViewItem>()
                .Select(i => string.Join("|", i.SubItems.Cast<ListViewItem.ListViewSubItem>().Select(x => x.Text))).ToArray();
        }

        /// <summary>
        /// The person's key, id and name come from the caller, and the other fields are fixed
        /// values from ci, so persons built here differ only in those three.
        /// </summary>
        static Mjt Person(long key, string id, string name)
        {
            Mjt m = new Mjt(false);
            m.mjt_key = key; m.id = id; m.name = name; m.tpreos = ci.tpreos_FyzTuz; m.kost = ci.kost_SK; m.sasub = ci.sasub_Aktiv;
            return m;
        }

        /// <summary>Adds an ownership of the file's issue held in equal parts by the persons given.</summary>
        static CPOwn Own(CP cp, long key, long count, params Mjt[] owners)
        {
            // Every owner gets one row carrying the full count. The row's share text is "1/" plus
            // the number of owners, for example "1/2" for two.
            CPOwn own = new CPOwn(false);
            foreach (Mjt m in owners)
            {
                CPRow row = new CPRow(false);
                // cp_key counts down from key*10 as rows are added, so an ownership with key -2
                // and two owners gets rows -20 and -21.
                row.ems_key = cp.emt[0].ems[0].ems_key; row.own_key = key; row.cp_key = key * 10 - own.cprow.Count;
                row.mjt_key = m.mjt_key; row.pocet = count; row.pod_zlm = "1/" + owners.Length;
                own.cprow.Add(row);
                m.emt_key = cp.emt[0].emt_key;
                // A person already in cp.mjt under the same key is not added again, so one person
                // held in two ownerships appears once.
                if (!cp.mjt.Any(x => x.mjt_key == m.mjt_key)) cp.mjt.Add(m);
            }
            cp.cpown.Add(own);
            return own;
        }

        static CPCis Number(string cis, int count)
        {
            CPCis c = new CPCis(false);
            c.cis = cis; c.hcp_pocet = count;
            return c;
        }

        /// <summary>The file's text with no negative key but one, given to the nth (from 0) person of that id.</summary>
        static string WithKey(string file, string id, int nth, long key)
        {
            // The pattern removes every negative key element together with the whitespace after
            // it, across the whole file, before one key is put back.
            string xml = Regex.Replace(File.ReadAllText(file), @"<key>-\d+</key>\s*", "");
            int at = -1;
            // Each IndexOf starts one past the previous hit, so nth = 1 stops at the id's second
            // occurrence. The key element is then inserted just before that id element.
            for (int i = 0; i <= nth; i++) at = xml.IndexOf("<id>" + id + "</id>", at + 1);
            return xml.Insert(at, "<key>" + key + "</key>");
        }

        /// <summary>How many persons the rows of a tree's ownerships point at.</summary>
        static int Holders(UCCP c) { return c.cp.cpown.SelectMany(o => o.cprow).Select(r => r.mjt_key).Distinct().Count(); }

        /// <summary>
        /// The window and its controls live for the whole process, so each test empties the
        /// ownerships and persons that earlier tests left behind.
        /// </summary>
        static void Clear(params UCCP[] files)
        {
            foreach (UCCP c in files) { c.cp.cpown.Clear(); c.cp.mjt.Clear(); }
        }

        /// <summary>
        /// One ownership has a single holder and the other is split between two persons, so the
        /// tree holds both a one-person and a shared ownership.
        /// </summary>
        [Fact]
        public void B56IsSavedAndLoadedBackWithTheSameTree()
        {
            App.UI(() =>
            {
                WindowTests.SetIssuerAndIssue(ci.typregcp_pocet);
                UCCP b56 = App.Get<UCCP>("uccpb56");
                Clear(b56);
                Own(b56.cp, -1, 60, Person(-1, "7001011234", "Novák"));
                Own(b56.cp, -2, 40, Person(-2, "8001011111", "Kováč"), Person(-3, "7002021234", "Nováková"));
                // Assigning the control's own cp back to CP makes it show the ownerships just
                // added. Tree is read only after this assignment.
                b56.CP = b56.cp;
                string[] tree = Tree(b56);

                string file = NewFile();
                Assert.Empty(Click("xml_save_b56_Click", file));
                // Emptying the control first means the comparison below can pass only on rows
                // rebuilt from the file.
                b56.CP = null;
                Assert.Empty(Click("xml_load_b56_Click", file));

                Assert.Equal(tree, Tree(b56));
                Assert.Equal(2, b56.cp.cpown.Count);
                Assert.Contains(tree, r => r.Contains("Nováková"));

                // a person that the file gives a negative key stays apart from those given new keys
                File.WriteAllText(file, WithKey(file, "8001011111", 0, -1));
                // Three distinct holders means the two persons whose keys were stripped got new
                // keys that differ from -1 and from each other, instead of merging into one
                // person.
                Assert.Empty(Click("xml_load_b56_Click", file));
                Assert.Equal(3, Holders(b56));
            });
        }

        /// <summary>
        /// On the new side one person holds part of the first ownership and all of the second, so
        /// Own adds that person to the new side's list only once.
        /// </summary>
        [Fact]
        public void B34KeepsOldAndNewSidesThroughSaveAndLoad()
        {
            App.UI(() =>
            {
                WindowTests.SetIssuerAndIssue(ci.typregcp_pocet);
                UCCP old = App.Get<UCCP>("uccpb34old"), now = App.Get<UCCP>("uccpb34new");
                Clear(old, now);
                Own(old.cp, -1, 60, Person(-1, "7001011234", "Novák"));
                Own(old.cp, -2, 40, Person(-2, "8001011111", "Kováč"));
                Own(now.cp, -1, 60, Person(-1, "7001011234", "Novák"), Person(-2, "8001011111", "Kováč"));
                Own(now.cp, -2, 40, Person(-2, "8001011111", "Kováč"));
                old.CP = old.cp; now.CP = now.cp;
                string[] oldTree = Tree(old), newTree = Tree(now);

                string file = NewFile();
                Assert.Empty(Click("xml_save_b34_Click", file));
                old.CP = null; now.CP = null;
                Assert.Empty(Click("xml_load_b34_Click", file));

                Assert.Equal(oldTree, Tree(old));
                Assert.Equal(newTree, Tree(now));
                // After loading, the first ownership on each side carries the same own key. This
                // key is what links an old side to its new side.
                Assert.Equal(old.cp.cpown[0].GetOwnKey(), now.cp.cpown[0].GetOwnKey());

                // the second change's old holder keeps the file's negative key apart from new keys
                File.WriteAllText(file, WithKey(file, "8001011111", 1, -1));
                Assert.Empty(Click("xml_load_b34_Click", file));
                // Only two distinct holders remain on the old side after this reload, one per
                // ownership.
                Assert.Equal(2, Holders(old));

                // sides that no longer pair up are reported and no file is written
                now.cp.cpown.RemoveAt(1);
                string unpaired = NewFile();
                // With one ownership removed, the old side has two ownerships and the new side
                // one. The save shows a message with the text checked here instead of writing the
                // file.
                Assert.Contains(Click("xml_save_b34_Click", unpaired), t => t.Contains("Chyba"));
                Assert.False(File.Exists(unpaired));
            });
        }

        [Fact]
        public void B03TransferPagesAndNumberedTransferThroughSaveAndLoad()
        {
            App.UI(() =>
            {
                WindowTests.SetIssuerAndIssue(ci.typregcp_cislo);
                // Pages are deleted until one remains, because earlier tests may have left more. A
                // new page is then added, and the page texts must read "1" and "2".
                TabControl pages = App.Get<TabControl>("tabControl2");
                while (pages.TabPages.Count > 1) App.Call(App.Window, "b03_del_prevod_Click", null, EventArgs.Empty);
                App.Call(App.Window, "b03_new_prevod_Click", null, EventArgs.Empty);
                Assert.Equal(new[] { "1", "2" }, pages.TabPages.Cast<TabPage>().Select(p => p.Text));
                // Each page's Tag holds its UCB03uc, and the new page's target tree already
                // carries the issue code asserted here.
                Assert.Equal("LP0123456789", ((UCB03uc)pages.TabPages[1].Tag).uccpb03new.cp.emt[0].ems[0].isin);
                App.Call(App.Window, "b03_del_prevod_Click", null, EventArgs.Empty);
                Assert.Equal(1, pages.TabPages.Count);

                UCB03uc page = (UCB03uc)pages.TabPages[0].Tag;
                UCCP source = page.uccpb03old, target = page.uccpb03new;
                Clear(source, target);
                // The source ownership of 60 holds two numbered parts, 20 and 40. The target gives
                // the part of 20 to the same person and the part of 40 to a second person, each
                // with the matching number text.
                Own(source.cp, -1, 60, Person(-1, "7001011234", "Novák")).cis.AddRange(new[] { Number("A-1", 20), Number("A-2", 40) });
                Own(target.cp, -2, 20, Person(-1, "7001011234", "Novák")).cis.Add(Number("A-1", 20));
                Own(target.cp, -3, 40, Person(-2, "8001011111", "Kováč")).cis.Add(Number("A-2", 40));
                source.CP = source.cp; target.CP = target.cp;
                string[] sourceTree = Tree(source), targetTree = Tree(target);

                string file = NewFile();
                Assert.Empty(Click("b03_save_Click", file));
                source.CP = null; target.CP = null;
                Assert.Empty(Click("b03_load_Click", file));

                Assert.Equal(sourceTree, Tree(source));
                Assert.Equal(targetTree, Tree(target));
                Assert.Contains(targetTree, r => r.Contains("A-2"));

                // a new holder with a negative key in the file stays apart from those given new keys
                File.WriteAllText(file, WithKey(file, "8001011111", 0, -2));
                Assert.Empty(Click("b03_load_Click", file));
                // The second person is given key -2 at the id's first occurrence and stays apart
                // from the person given a new key, so the target has two holders.
                Assert.Equal(2, Holders(target));
            });
        }

        /// <summary>
        /// The document has a header, an issuer with key 42, and two registrations. Only the first
        /// owner in each registration carries a key, and the second registration has a numbered
        /// part B-1. The test below breaks this text by replacing every type value of 3.
        /// </summary>
        const string F16 = @"<?xml version='1.0' encoding='utf-8'?>
<eLCP xmlns='http://tempuri.org/eLCP.xsd'>
  <Service><short>F16</short><date>2024-03-01T10:30:00</date><pagina>3</pagina><key>9001</key></Service>
  <F16>
    <Issuer><key>42</key><id>35697271</id><name>Akciovka a.s.</name><type>3</type><nationality>703</nationality>
      <Particulars><StreetAddress>Hlavná 1</StreetAddress><CityAddress>Bratislava</CityAddress><Zip>811 01</Zip><AddressNation>703</AddressNation></Particulars></Issuer>
    <Registrations>
      <Issue><key>7</key><id>LP0000001234</id><nominal_value>10</nominal_value><nominal_value_curr>EUR</nominal_value_curr><lot>1</lot><securities_count>100</securities_count></Issue>
      <securities_count>100</securities_count>
      <Ownership><key>11</key><securities_count>60</securities_count>
        <Owner><key>101</key><id>7001011234</id><name>Novák</name><type>1</type><nationality>703</nationality><portion>1/1</portion></Owner></Ownership>
      <Ownership><securities_count>40</securities_count>
        <Owner><id>8001011111</id><name>Kováč</name><type>1</type><nationality>703</nationality><portion>1/2</portion></Owner>
        <Owner><id>87654321</id><name>Firma s.r.o.</name><type>3</type><nationality>703</nationality><portion>1/2</portion></Owner></Ownership>
    </Registrations>
    <Registrations>
      <Issue><id>LP0000005678</id><nominal_value>5</nominal_value><nominal_value_curr>EUR</nominal_value_curr><lot>1</lot><securities_count>20</securities_count></Issue>
      <securities_count>20</securities_count>
      <Ownership><securities_count>20</securities_count>
        <Owner><key>101</key><id>7001011234</id><name>Novák</name><type>1</type><nationality>703</nationality><portion>1/1</portion></Owner>
        <Shares><Name dep='20'>B-1</Name></Shares></Ownership>
    </Registrations>
    <backdate>2023-12-31</backdate>
  </F16>
</eLCP>";

        /// <summary>
        /// The filter is first reset to its first entry so that a selection left by another test
        /// doesn't hide rows. Dates are checked in day.month.year form, taken from the header date
        /// and the backdate element.
        /// </summary>
        [Fact]
        public void F16LoadsReadOnlyAndTheIssueFilterNarrowsAndAdopts()
        {
            App.UI(() =>
            {
                ComboBox filter = App.Get<ComboBox>("FilterIsin");
                filter.SelectedIndex = 0;
                string file = NewFile();
                File.WriteAllText(file, F16);
                Assert.Empty(Click("Nahrat_f16_Click", file));

                UCCP f16 = App.Get<UCCP>("uccpf16");
                Assert.True(f16.IsReadolny);
                Assert.Equal("01.03.2024", App.Get<Label>("f16_date").Text);
                Assert.Equal("31.12.2023", App.Get<Label>("f16_bckdate").Text);
                Assert.Equal("Akciovka a.s.", App.Get<UCEmt>("ucEmt").Emt.name);
                Assert.Equal(42, App.Get<UCEmt>("ucEmt").Emt.emt_key);
                string[] all = Tree(f16);
                Assert.Contains(all, r => r.Contains("LP0000001234"));
                Assert.Contains(all, r => r.Contains("B-1"));
                Assert.Equal(new[] { "-- VŠETKY --", "LP0000001234", "LP0000005678" }, filter.Items.Cast<object>().Select(i => i.ToString()));

                // Choosing the second issue raises a question, answered Yes. Narrowing drops the
                // first issue's rows, and the question's answer copies the issuer and the chosen
                // issue into the b56 control's cp.
                List<string> asked = App.Answer(DialogResult.Yes, () => filter.SelectedIndex = 2);
                string[] narrowed = Tree(f16);
                Assert.DoesNotContain(narrowed, r => r.Contains("LP0000001234"));
                Assert.Contains(narrowed, r => r.Contains("LP0000005678"));
                Assert.True(narrowed.Length < all.Length);
                Assert.Contains(asked, t => t.Contains("Nastaviť daného emitenta a emisiu"));
                CP b56 = App.Get<UCCP>("uccpb56").cp;
                Assert.Equal("Akciovka a.s.", b56.emt[0].name);
                Assert.Equal("LP0000005678", b56.emt[0].ems[0].isin);
            });
        }

        [Fact]
        public void FileBreakingTheSchemaIsRefusedWithTheValidationMessage()
        {
            App.UI(() =>
            {
                UCCP f16 = App.Get<UCCP>("uccpf16");
                CP before = f16.cp;
                string file = NewFile();
                File.WriteAllText(file, F16.Replace("<type>3</type>", "<type>tri</type>"));
                List<string> shown = Click("Nahrat_f16_Click", file);
                Assert.Contains(shown, t => t.Contains("Validácia XML dokumentu") && t.Contains("Riadok: 5"));
                // Assert.Same checks the instance, not its content, so a refused file must leave
                // the control holding the very object it held before.
                Assert.Same(before, f16.cp);
            });
        }
    }
}
