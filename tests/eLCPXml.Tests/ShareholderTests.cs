using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using BrightIdeasSoftware;
using brariDex;
using Xunit;

namespace eLCPXml.Tests
{
    public class ShareholderTests
    {
        internal static Mjt Company(string id, string name)
        {
            Mjt m = new Mjt(false);
            m.id = id; m.name = name; m.tpreos = ci.tpreos_PrvTuz; m.kost = ci.kost_SK;
            m.adr_kost = ci.kost_SK; m.adr_ul = "Hlavná 5"; m.adr_ms = "Košice"; m.adr_psc = "040 01";
            return m;
        }

        internal static Mjt Person(string rc, string name, string fname)
        {
            Mjt m = Company(rc, name);
            m.tpreos = ci.tpreos_FyzTuz; m.fname = fname;
            return m;
        }

        /// <summary>The B56 tab active, its file holding only the issuer and issue, the form cleared.</summary>
        internal static void FreshB56(short typregcp)
        {
            Shown(Grid);
            Shown(App.Get<UCCP>("uccpb56").gridCP);
            ShowTab(0);
            Clear();
            App.Answer(DialogResult.OK, () => App.Get<UCCP>("uccpb56").CP = null);
            WindowTests.SetIssuerAndIssue(typregcp);
        }

        /// <summary>Gives the list the window handle it has once the window is on screen (selection needs it under Mono).</summary>
        internal static void Shown(Control c)
        {
            IntPtr handle = c.Handle;
        }

        /// <summary>Brings the tab of a file to the front (the grid then lists that file's shareholders).</summary>
        internal static void ShowTab(int index)
        {
            TabControl tabs = App.Get<TabControl>("tabControl");
            Shown(tabs);
            App.Answer(DialogResult.OK, () => tabs.SelectedIndex = index);
        }

        /// <summary>"Vyčistiť údaje akcionára" (a dialog it opens is answered).</summary>
        internal static void Clear()
        {
            App.Answer(DialogResult.OK, () => App.Call(App.Window, "VymazMjt_Click", null, null));
        }

        /// <summary>Fills the form with the shareholder as typed (no row selected).</summary>
        internal static void Type(Mjt m)
        {
            UCMjt uc = App.Get<UCMjt>("ucMjt");
            Clear();
            App.Answer(DialogResult.OK, () => { uc.Mjt = m; uc.originalMjt = null; });
        }

        /// <summary>Presses "Pridať akcionára"; returns the dialogs shown.</summary>
        internal static List<string> Add()
        {
            return App.Answer(DialogResult.Yes, () => App.Call(App.Window, "MjtPridat_Click", null, null));
        }

        /// <summary>Types the shareholder into the form and presses "Pridať akcionára"; returns the dialogs shown.</summary>
        internal static List<string> Enter(Mjt m)
        {
            Type(m);
            return Add();
        }

        internal static void Select(MjtShow s)
        {
            App.Answer(DialogResult.OK, () => Grid.SelectedObject = s);
        }

        internal static ObjectListView Grid { get { return App.Get<ObjectListView>("gridMjt"); } }
        internal static MjtShow Row(string id)
        {
            return Grid.Objects.Cast<MjtShow>().FirstOrDefault(s => s.id == id);
        }
        static OLVListItem Item(MjtShow s) { return (OLVListItem)Grid.Items[Grid.IndexOf(s)]; }

        /// <summary>Job 5: add, change (with the "change" mark), clear and delete a shareholder.</summary>
        [Fact]
        public void AddChangeClearAndDeleteShareholder()
        {
            App.UI(() =>
            {
                FreshB56(ci.typregcp_pocet);
                CP cp = App.Get<UCCP>("uccpb56").cp;
                Assert.Empty(Enter(Company("12345678", "Alfa a.s.")));
                MjtShow added = Row("12345678");
                Assert.NotNull(added);
                Assert.True(added.mjt_key < 0);
                Assert.Same(added.mjt, cp.mjt.Single());
                Assert.Equal(1, Item(added).ImageIndex);
                Assert.Equal(Color.Gainsboro, Item(added).BackColor); // no ownership uses it yet

                // Selecting the row loads it into the form; the name is changed and marked as a change.
                Select(added);
                UCMjt uc = App.Get<UCMjt>("ucMjt");
                Assert.Equal("Upraviť akcionára", App.Get<Button>("MjtPridat").Text);
                Assert.Equal("Alfa a.s.", uc.ucnazov.Text);
                uc.ucnazov.Text = "Alfa Beta a.s.";
                App.Get<CheckBox>("Mjt_Chng").Checked = true;
                Assert.Empty(Add());
                MjtShow changed = Row("12345678");
                Assert.Single(Grid.Objects.Cast<MjtShow>());
                Assert.Equal("Alfa Beta a.s.", changed.name);
                Assert.Equal("Bude zmenený", changed.reg);
                Assert.Equal("Alfa Beta a.s.", cp.mjt.Single().name);
                Assert.Equal(Color.ForestGreen, Item(changed).ForeColor);

                // "Vyčistiť údaje akcionára" empties the form and forgets the selection.
                Clear();
                Assert.Equal("", uc.ucnazov.Text);
                Assert.Null(uc.originalMjt);
                Assert.Null(Grid.SelectedObject);
                Assert.False(App.Get<CheckBox>("Mjt_Chng").Checked);
                Assert.Equal("Pridať akcionára", App.Get<Button>("MjtPridat").Text);

                // A double-click deletes it after a Yes.
                Select(changed);
                var shown = App.Answer(DialogResult.Yes, () => App.Call(App.Window, "gridMjt_MouseDoubleClick", Grid, null));
                Assert.Contains(shown, t => t.Contains("vymazať akcionára"));
                Assert.Null(Row("12345678"));
                Assert.Empty(cp.mjt);

                // The form's dates show their text although the window is not on screen.
                Mjt dated = Company("12345678", "Alfa a.s.");
                dated.tm_ins = new DateTime(2020, 1, 2);
                Type(dated);
                Assert.Equal("02.01.2020 00:00:00", App.Get<Label>(uc.ucod, "BoxText").Text);
                Clear();
            });
        }

        /// <summary>Job 5: a bad IČO, a missing city and a duplicate are refused with a message, and nothing is added.</summary>
        [Fact]
        public void BadIdMissingCityAndDuplicateAreRefused()
        {
            App.UI(() =>
            {
                FreshB56(ci.typregcp_pocet);
                Assert.Empty(Enter(Company("11111111", "Prvá a.s.")));

                Mjt badId = Company("12A45678", "Druhá a.s.");
                Assert.Contains(Enter(badId), t => t.Contains("IČO/RČ/DN"));

                Mjt noCity = Company("22222222", "Tretia a.s.");
                noCity.adr_ms = null;
                Assert.Contains(Enter(noCity), t => t.Contains("Sídlo, mesto"));

                Assert.Contains(Enter(Company("11111111", "Iná a.s.")), t => t.Contains("duplicitnými"));
                Assert.Equal(new[] { "11111111" }, Grid.Objects.Cast<MjtShow>().Select(s => s.id).ToArray());
                Assert.Single(App.Get<UCCP>("uccpb56").cp.mjt);

                // A person with the same RČ but another name is only similar: asked, then added.
                Assert.Empty(Enter(Person("8555121234", "Novák", "Ján")));
                var shown = Enter(Person("8555121234", "Nováková", "Jana"));
                Assert.Contains(shown, t => t.Contains("podobnými") && t.Contains("Chcete pridať akcionára"));
                Assert.Equal(2, Grid.Objects.Cast<MjtShow>().Count(s => s.id == "8555121234"));
            });
        }

        /// <summary>The checks of the form: IČO padding, RČ date and modulo, PSČ of SK and CZ, type against seat country.</summary>
        [Fact]
        public void FormChecksIcoRcPscAndSeatCountry()
        {
            App.UI(() =>
            {
                UCMjt uc = App.Get<UCMjt>("ucMjt");
                Func<Mjt, Tuple<bool, Spr[], Mjt>> check = m =>
                {
                    Type(m);
                    Spr[] spr; Mjt got = null;
                    bool ok = uc.IsValid(out spr, ref got);
                    return Tuple.Create(ok, spr, got);
                };

                // A short IČO is padded with zeros (a warning), letters are refused.
                var r = check(Company("123", "Firma"));
                Assert.True(r.Item1);
                Assert.Equal("00000123", r.Item3.id);
                Assert.Contains(r.Item2, s => s.state == Trace.State.Warning && s.subject == "IČO/RČ/DN");
                Assert.False(check(Company("12A45678", "Firma")).Item1);
                Assert.False(check(Company("0", "Firma")).Item1);

                // RČ: the birth date and the modulo 11 are warnings only.
                Mjt person = Company("8555121234", "Nováková");
                person.tpreos = ci.tpreos_FyzTuz; person.fname = "Eva";
                r = check(person);
                Assert.True(r.Item1);
                Assert.DoesNotContain(r.Item2, s => s.description == "Chybné modulo");
                person.id = "8555121235";
                Assert.Contains(check(person).Item2, s => s.description == "Chybné modulo" && s.state == Trace.State.Warning);
                person.id = "8513451234";
                Assert.Contains(check(person).Item2, s => s.subject == "RČ" && s.notice.Contains("chybný dátum"));
                person.fname = null;
                Assert.Contains(check(person).Item2, s => s.subject == "Meno (fyz.osoba)" && s.state == Trace.State.Error);

                // PSČ: SK must start with 0, 8 or 9; CZ must not.
                Mjt sk = Company("12345678", "Firma");
                sk.adr_psc = "123 45";
                Assert.Contains(check(sk).Item2, s => s.subject == "Sídlo, psč" && s.state == Trace.State.Error);
                sk.adr_psc = "811 01";
                Assert.True(check(sk).Item1);
                Mjt cz = Company("1234", "Firma CZ");
                cz.tpreos = ci.tpreos_PrvZah; cz.kost = ci.kost_CZ; cz.adr_kost = ci.kost_CZ; cz.adr_psc = "811 01";
                Assert.Contains(check(cz).Item2, s => s.subject == "Sídlo, psč" && s.state == Trace.State.Error);
                cz.adr_psc = "110 00";
                Assert.True(check(cz).Item1);

                // A domestic type with a foreign seat country is warned about; no seat country is not.
                Type(Company("12345678", "Firma"));
                Func<object[], List<string>> seat = c => App.Answer(DialogResult.OK, () => App.Call(App.Window, "uckost_adr_Box_CheckItemEvent", "kost_min", c));
                Assert.Contains(seat(new object[] { (int)ci.kost_CZ }), t => t.Contains("nezodpovedá"));
                Assert.Empty(seat(new object[] { (int)ci.kost_SK }));
                Assert.Empty(seat(new object[0]));
                Clear();
            });
        }

        /// <summary>IsDupl: a hard duplicate (2), a similar one to confirm (1), or none (0).</summary>
        [Fact]
        public void DuplicateDetection()
        {
            App.UI(() =>
            {
                Func<Mjt, Mjt[], bool, int> dupl = (m, mm, n) => (int)App.Call(App.Window, "IsDupl", m, mm, n);
                Mjt a = Company("12345678", "Alfa a.s."); a.mjt_key = -1;
                Mjt b = Company("12345678", "Iná a.s.");
                Assert.Equal(2, dupl(b, new[] { a }, true));
                b.mjt_key = -1;
                Assert.Equal(0, dupl(b, new[] { a }, false));     // editing the same row
                b.kost = ci.kost_CZ;
                Assert.Equal(0, dupl(b, new[] { a }, true));

                Mjt p = Company("8555121234", "Šťastný"); p.tpreos = ci.tpreos_FyzTuz; p.mjt_key = -2;
                Mjt q = Company("8555121234", "STASTNY"); q.tpreos = ci.tpreos_FyzTuz;
                Assert.Equal(2, dupl(q, new[] { p }, true));
                q.name = "Novák";
                Assert.Equal(1, dupl(q, new[] { p }, true));

                Mjt f = Company("01011980", "Smith"); f.tpreos = ci.tpreos_FyzZah; f.kost = 826; f.fname = "John"; f.mjt_key = -3;
                Mjt g = Company("01011980", "SMITH"); g.tpreos = ci.tpreos_FyzZah; g.kost = 826; g.fname = "Jane";
                Assert.Equal(1, dupl(g, new[] { f }, true));
                g.fname = "john";
                Assert.Equal(2, dupl(g, new[] { f }, true));
            });
        }

        /// <summary>Job 5: the "new" and "change" marks exclude each other, need an address, and colour the row.</summary>
        [Fact]
        public void RegistrationMarksAndRowColours()
        {
            App.UI(() =>
            {
                FreshB56(ci.typregcp_pocet);
                Assert.Empty(Enter(Company("33333333", "Bez sídla s.r.o.")));
                Row("33333333").mjt.adr_kost = null;             // no seat country, as loaded from a file
                Assert.Empty(Enter(Company("44444444", "So sídlom s.r.o.")));
                CheckBox nw = App.Get<CheckBox>("Mjt_New"), chng = App.Get<CheckBox>("Mjt_Chng");

                Select(Row("33333333"));
                var shown = App.Answer(DialogResult.OK, () => nw.Checked = true);
                Assert.Contains(shown, t => t.Contains("Sídlo - mesto"));
                Assert.False(nw.Checked);

                Select(Row("44444444"));
                chng.Checked = true;
                Assert.Equal(ci.mjt_reg_upd, Row("44444444").mjt.reg_opt);
                nw.Checked = true;
                Assert.False(chng.Checked);
                Assert.Equal(ci.mjt_reg_new, Row("44444444").mjt.reg_opt);
                Assert.Equal("Bude nový", Row("44444444").reg);
                Assert.Equal(Color.Firebrick, Item(Row("44444444")).ForeColor);

                // Selecting another row shows that row's marks.
                Select(Row("33333333"));
                Assert.False(nw.Checked);
                Assert.False(chng.Checked);

                // A mark set before adding goes with the new shareholder.
                Type(Company("55555555", "Nový s.r.o."));
                nw.Checked = true;
                Assert.Empty(Add());
                Assert.Equal(ci.mjt_reg_new, Row("55555555").mjt.reg_opt);
            });
        }

        /// <summary>Job 6: the grid lists the shareholders of the active file; a tree row selects its shareholder.</summary>
        [Fact]
        public void GridFollowsActiveFileAndTreeSelection()
        {
            App.UI(() =>
            {
                FreshB56(ci.typregcp_pocet);
                Assert.Empty(Enter(Company("66666666", "B56 s.r.o.")));
                UCCP b56 = App.Get<UCCP>("uccpb56");
                App.Answer(DialogResult.OK, () => b56.Add(Row("66666666"), null));

                ShowTab(1);
                Assert.Null(Row("66666666"));
                Assert.Empty(Enter(Company("77777777", "B34 s.r.o.")));
                Assert.Contains(App.Get<UCCP>("uccpb34new").cp.mjt, m => m.id == "77777777");

                ShowTab(0);
                Assert.NotNull(Row("66666666"));
                Assert.Null(Row("77777777"));
                Assert.NotEqual(Color.Gainsboro, Item(Row("66666666")).BackColor);

                // Selecting the holder's row in the tree selects the shareholder in the grid.
                Select(null);
                TreeListView tree = b56.gridCP;
                object holder = tree.Items.Cast<OLVListItem>().Select(i => i.RowObject).Cast<CPShow>().First(c => c.subtyp == CPShow.Type.Mjt);
                App.Answer(DialogResult.OK, () => tree.SelectedObject = holder);
                Assert.Equal("66666666", ((MjtShow)Grid.SelectedObject).id);
            });
        }

        /// <summary>Answers each TextEdit opened during the action with the given text and OK.</summary>
        internal static void TypeIntoEditor(string text, Action action)
        {
            // Only TextEdit is answered; any other dialog stays open, as a test fault.
            App.Answer(DialogResult.OK, action, f =>
            {
                TextEdit te = f as TextEdit;
                if (te != null) { te.Text = text; te.DialogResult = DialogResult.OK; }
                return true;
            });
        }

        /// <summary>Job 16: the pop-up editor, the short/full country list and suggestions of earlier entries.</summary>
        [Fact]
        public void TextHelpers()
        {
            App.UI(() =>
            {
                UCMjt uc = App.Get<UCMjt>("ucMjt");
                Clear();

                // A double-click in the note opens the editor; its text comes back on OK.
                uc.ucnotice.Text = "krátka";
                TypeIntoEditor("dlhá\npoznámka", () => App.Call(uc.ucnotice, "Box_MouseDoubleClick", null, null));
                Assert.Equal("dlhá\npoznámka", uc.ucnotice.Text);

                // The toggle shows the full country list and back; a domestic type keeps only SK enabled.
                Type(Company("12345678", "Firma"));
                int shortList = uc.uckost.Box.GetAllItems(true, true).Length;
                uc.uckost_all.Checked = true;
                Assert.Equal("kost", uc.uckost.Table);
                Assert.Equal(UCCis.GetCis("kost").Rows.Count, uc.uckost.Box.GetAllItems(true, true).Length);
                Assert.True(uc.uckost.Box.GetAllItems(true, true).Length > shortList);
                Assert.Equal(new object[] { (int)ci.kost_SK }, uc.uckost.Box.GetAllItems(true, false));
                uc.uckost_all.Checked = false;
                Assert.Equal("kost_min", uc.uckost.Table);
                Assert.Equal(shortList, uc.uckost.Box.GetAllItems(true, true).Length);

                // A valid value left in a box is offered again.
                uc.ucnazov.Text = "Navrhovaná firma a.s.";
                App.Call(uc.ucnazov, "Box_Leave", null, null);
                Assert.Contains("Navrhovaná firma a.s.", uc.ucnazov.Box.AutoCompleteCustomSource.Cast<string>());
                uc.ucnazov.Text = "ab";
                App.Call(uc.ucnazov, "Box_Leave", null, null);
                Assert.DoesNotContain("ab", uc.ucnazov.Box.AutoCompleteCustomSource.Cast<string>());
                Clear();
            });
        }
    }
}
