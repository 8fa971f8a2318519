/*
 * Tests of the ownership trees: drag-and-drop of shareholders, ownerships and numbers; cell edits;
 * double-click adds and deletes; bulk number editing; share validation; and the row filter. The
 * helpers reproduce user gestures by calling the tree's non-public handlers through App.Call or
 * reflection. App.Answer answers every dialog and returns the texts shown, which the tests assert
 * on. Each test first resets the trees it uses, with FreshB56, by setting CP to null, or with a
 * hand-built F16 list. The selected tab decides which file's shareholders the shareholder grid
 * lists, so tests switch tabs before entering shareholders for B34 or B03.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using BrightIdeasSoftware;
using brariDex;
using Xunit;

namespace eLCPXml.Tests
{
    public class TreeTests
    {
        /// <summary>
        /// Looked up on each use, so it always refers to the window's current B56 control.
        /// </summary>
        static UCCP B56 { get { return App.Get<UCCP>("uccpb56"); } }

        static IEnumerable<CPShow> Rows(UCCP c)
        {
            // Items holds only the rows on display, so rows hidden by the filter or by collapsing
            // are not returned.
            return c.gridCP.Items.Cast<OLVListItem>().Select(i => (CPShow)i.RowObject);
        }
        static CPShow OwnRow(UCCP c, CPOwn own)
        {
            // Throws if no row matches, which makes a missing ownership row fail the test.
            return Rows(c).First(r => r.subtyp == CPShow.Type.Own && r.own == own);
        }
        static CPShow HolderRow(UCCP c, long? mjt_key)
        {
            // A holder row's sub is its CPRow; the shareholder is matched by that row's key.
            return Rows(c).First(r => r.subtyp == CPShow.Type.Mjt && ((CPRow)r.sub).mjt_key == mjt_key);
        }

        /// <summary>Drops the model dragged from the list (default: gridMjt) on the tree's row (null: below the rows) as a user does; returns the drag message and the dialogs.</summary>
        static List<string> Drop(UCCP c, object model, CPShow target, ObjectListView from = null)
        {
            TreeListView tree = c.gridCP;
            // With a null target the point lies far below the last row, so the drop lands on empty
            // space. Otherwise it lies 2 pixels inside the target row. The point is converted to
            // screen coordinates, which DragEventArgs expects.
            Point p = tree.PointToScreen(new Point(5, target == null ? 10000 : tree.Items[tree.IndexOf(target)].Bounds.Y + 2));
            // The list's data object has a non-public constructor, so it is created by reflection
            // from the source list and the one dragged model.
            object data = Activator.CreateInstance(typeof(OLVDataObject), BindingFlags.Instance | BindingFlags.NonPublic, null, new object[] { from ?? ShareholderTests.Grid, new[] { model } }, null);
            string msg = null;
            // CanDrop carries the feedback text the tree chose for this drop; the handler captures
            // it and is detached right after.
            EventHandler<OlvDropEventArgs> seen = (s, e) => msg = e.InfoMessage;
            tree.CanDrop += seen;
            List<string> shown = App.Answer(DialogResult.OK, () => App.Call(tree, "OnDragDrop", new DragEventArgs((IDataObject)data, 0, p.X, p.Y, DragDropEffects.All, 0)));
            tree.CanDrop -= seen;
            // The drag message goes first and may be null; the dialog texts follow it.
            shown.Insert(0, msg);
            return shown;
        }

        /// <summary>Edits a cell as a double-click does: the editor opens, the text is typed and committed.</summary>
        static List<string> EditCell(UCCP c, CPShow row, int column, string text)
        {
            TreeListView tree = c.gridCP;
            return App.Answer(DialogResult.OK, () =>
            {
                // Opens the cell editor as a double-click would, then fills the private editor
                // TextBox.
                tree.EditSubItem((OLVListItem)tree.Items[tree.IndexOf(row)], column);
                TextBox editor = App.Get<TextBox>(tree, "editor");
                editor.Text = text;
                // FinishCellEdit(true) is non-public and commits the typed text, which runs the
                // tree's own validation.
                typeof(ObjectListView).GetMethod("FinishCellEdit", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(tree, new object[] { true });
            });
        }

        static List<string> DoubleClick(UCCP c, CPShow row, DialogResult answer = DialogResult.OK)
        {
            return App.Answer(answer, () =>
            {
                // The double-click handler reads the current selection, so the row is selected
                // first and the handler is called with null arguments.
                c.gridCP.SelectedObject = row;
                c.gridCP_MouseDoubleClick(null, null);
            });
        }

        static MjtShow Shareholder(string id, string name)
        {
            // Enter shows no dialog when the shareholder is accepted; the grid row is then looked
            // up by its id.
            Assert.Empty(ShareholderTests.Enter(ShareholderTests.Company(id, name)));
            return ShareholderTests.Row(id);
        }

        /// <summary>Job 7: a shareholder dropped on the tree makes an ownership, on an ownership a co-holder, on a holder a joint co-owner.</summary>
        [Fact]
        public void DropShareholderMakesOwnershipAndCoHolder()
        {
            App.UI(() =>
            {
                ShareholderTests.FreshB56(ci.typregcp_pocet);
                MjtShow a = Shareholder("10000001", "Alfa a.s."), b = Shareholder("10000002", "Beta a.s."), c = Shareholder("10000003", "Gama a.s.");
                CP cp = B56.cp;

                // A drop below the rows creates a new ownership with the shareholder as its sole
                // holder.
                Assert.Equal("Vytvorte nové Vlastníctvo", Drop(B56, a, null)[0]);
                CPOwn own = cp.cpown.Single();
                Assert.Equal(a.mjt_key, own.cprow.Single().mjt_key);
                // New ownerships get negative keys and hang under the file's single issue.
                Assert.True(own.GetOwnKey() < 0);
                Assert.Equal(cp.emt[0].ems[0].ems_key, own.GetEmsKey());
                Assert.Contains(cp.mjt, m => m.mjt_key == a.mjt_key);

                // A drop on an ownership row adds a co-holder under the same ownership key.
                Assert.Equal("Pridajte nového akcionára", Drop(B56, b, OwnRow(B56, own))[0]);
                Assert.Equal(new[] { a.mjt_key, b.mjt_key }, own.cprow.Select(r => r.mjt_key).ToArray());
                Assert.Equal(own.GetOwnKey(), own.cprow[1].own_key);
                // Dropping the same shareholder again is refused with a dialog, and the count
                // stays 2.
                Assert.Contains(Drop(B56, b, OwnRow(B56, own)), t => t.Contains("Duplicitný"));
                Assert.Equal(2, own.cprow.Count);

                // A drop on a holder row sets the joint co-owner field of that holder's row and
                // adds a Mjt_BPSV row to the tree.
                Assert.Equal("Pridajte, alebo vymeňte akcionára v BPSV", Drop(B56, c, HolderRow(B56, a.mjt_key))[0]);
                Assert.Equal(c.mjt_key, own.cprow[0].mjt_key_bpsv);
                Assert.Contains(Rows(B56), r => r.subtyp == CPShow.Type.Mjt_BPSV && r.mjt.mjt_key == c.mjt_key);
                // A holder dropped onto its own row is refused, and the earlier joint co-owner
                // stays.
                Assert.Equal("V bezpodielovom spoluvlastníctve nemôže byť totožný Akcionár", Drop(B56, a, HolderRow(B56, a.mjt_key))[0]);
                Assert.Equal(c.mjt_key, own.cprow[0].mjt_key_bpsv);

                // The shareholders now in a file are no longer grey, and cannot be deleted from the grid.
                Assert.NotEqual(Color.Gainsboro, ((OLVListItem)ShareholderTests.Grid.Items[ShareholderTests.Grid.IndexOf(ShareholderTests.Row("10000001"))]).BackColor);
                ShareholderTests.Select(ShareholderTests.Row("10000001"));
                // A Yes is given, but the delete is still refused because an ownership uses the
                // shareholder.
                var shown = App.Answer(DialogResult.Yes, () => App.Call(App.Window, "gridMjt_MouseDoubleClick", ShareholderTests.Grid, null));
                Assert.Contains(shown, t => t.Contains("Nie je možné vymazať"));
                Assert.NotNull(ShareholderTests.Row("10000001"));
            });
        }

        /// <summary>
        /// Builds an F16 file by hand with positive keys: issuer 501, issue 601, shareholder 701
        /// and one ownership. For a numbered issue the ownership holds two numbers, F1 and F2, and
        /// a count of 2; otherwise its count is 40.
        /// </summary>
        static CP F16List(short typregcp)
        {
            CP cp = new CP(false);
            Emt emt = WindowTests.Issuer(); emt.emt_key = 501;
            Ems ems = WindowTests.Issue(typregcp); ems.ems_key = 601; ems.emt_key = 501;
            emt.ems.Add(ems); cp.emt.Add(emt);
            Mjt x = ShareholderTests.Company("20000001", "Zoznam a.s."); x.mjt_key = 701; x.emt_key = 501;
            cp.mjt.Add(x);
            CPOwn own = new CPOwn(false);
            own.cprow.Add(new CPRow(false) { own_key = 801, cp_key = 901, mjt_key = 701, ems_key = 601, pocet = typregcp == ci.typregcp_cislo ? 2 : 40 });
            if (typregcp == ci.typregcp_cislo) { own.cis.Add(new CPCis("F1", 1)); own.cis.Add(new CPCis("F2", 1)); }
            cp.cpown.Add(own);
            return cp;
        }

        /// <summary>The F16 tree showing the list, unfiltered.</summary>
        static UCCP ShowF16(short typregcp)
        {
            UCCP f16 = App.Get<UCCP>("uccpf16");
            // The issue filter is cleared before the list is set, so every ownership of the list
            // shows.
            App.Answer(DialogResult.OK, () => { f16.Ems_key_filter = null; f16.CP = F16List(typregcp); });
            return f16;
        }

        /// <summary>Job 7: an ownership copied from F16 into B56 and B34 (both sides kept in step), then into a B03 page.</summary>
        [Fact]
        public void CopyOwnershipFromF16AndBetweenTrees()
        {
            App.UI(() =>
            {
                ShareholderTests.FreshB56(ci.typregcp_pocet);
                UCCP f16 = ShowF16(ci.typregcp_pocet);
                CPShow source = OwnRow(f16, f16.cp.cpown[0]);

                // Copying from the F16 tree gives B56 a new ownership object with a negative key
                // under B56's own issue. The shareholder is copied into B56's list as well.
                Assert.Equal("Pridajte Vlastníctvo", Drop(B56, source, null, f16.gridCP)[0]);
                CPOwn copy = B56.cp.cpown.Single();
                Assert.NotSame(f16.cp.cpown[0], copy);
                Assert.True(copy.GetOwnKey() < 0);
                Assert.Equal(B56.cp.emt[0].ems[0].ems_key, copy.GetEmsKey());
                Assert.Equal(0, copy.GetPocetCP());                 // B56 takes the holders, not the count
                Assert.Contains(B56.cp.mjt, m => m.id == "20000001");
                Assert.NotNull(ShareholderTests.Row("20000001"));

                UCCP b34old = App.Get<UCCP>("uccpb34old"), b34new = App.Get<UCCP>("uccpb34new");
                ShareholderTests.Shown(b34old.gridCP); ShareholderTests.Shown(b34new.gridCP);
                // Both B34 trees are emptied and then given the issuer and issue, so the drop
                // starts from empty files.
                App.Answer(DialogResult.OK, () => { b34old.CP = null; b34new.CP = null; });
                WindowTests.SetIssuerAndIssue(ci.typregcp_pocet);
                // The second tab shows the B34 files, so the shareholder grid follows them.
                ShareholderTests.ShowTab(1);
                // A drop on the new-state B34 tree also creates the ownership in the old-state
                // tree. Both keep the count of 40 and share one ownership key.
                Drop(b34new, source, null, f16.gridCP);
                Assert.Equal(40, b34new.cp.cpown.Single().GetPocetCP());
                Assert.Equal(40, b34old.cp.cpown.Single().GetPocetCP());
                Assert.Equal(b34new.cp.cpown[0].GetOwnKey(), b34old.cp.cpown[0].GetOwnKey());
                Assert.NotNull(ShareholderTests.Row("20000001"));

                // A B03 page takes one original ownership: a second drop replaces the first.
                UCB03uc page = App.Get<UCB03uc>("ucB03uc1");
                ShareholderTests.Shown(page.uccpb03old.gridCP);
                App.Answer(DialogResult.OK, () => page.uccpb03old.CP = null);
                WindowTests.SetIssuerAndIssue(ci.typregcp_pocet);
                ShareholderTests.ShowTab(2);
                // The page's original tree holds one ownership, so even the first drop is offered
                // as a replacement.
                Assert.Equal("Vymente Vlastníctvo", Drop(page.uccpb03old, OwnRow(b34old, b34old.cp.cpown[0]), null, b34old.gridCP)[0]);
                Drop(page.uccpb03old, OwnRow(b34old, b34old.cp.cpown[0]), null, b34old.gridCP);
                // After the second drop there is still a single ownership.
                Assert.Single(page.uccpb03old.cp.cpown);
                Assert.Equal(40, page.uccpb03old.cp.cpown[0].GetPocetCP());
                Assert.NotNull(ShareholderTests.Row("20000001"));
                ShareholderTests.ShowTab(0);
            });
        }

        /// <summary>Job 14: a B03 page's remainder shows at once what the target's edited count, and its deletion, leave.</summary>
        [Fact]
        public void B03RemainderFollowsTheTargetCount()
        {
            App.UI(() =>
            {
                UCCP f16 = ShowF16(ci.typregcp_pocet);
                UCB03uc page = App.Get<UCB03uc>("ucB03uc1");
                UCCP target = page.uccpb03new;
                App.Answer(DialogResult.OK, () => { page.uccpb03old.CP = null; target.CP = null; });
                WindowTests.SetIssuerAndIssue(ci.typregcp_pocet);
                ShareholderTests.ShowTab(2);
                // The F16 ownership is added straight into the page's original tree. After that,
                // the target tree's single ownership is the remainder that still has to be placed.
                App.Answer(DialogResult.Yes, () => page.uccpb03old.Add(OwnRow(f16, f16.cp.cpown[0]), null));
                CPOwn rest = target.cp.cpown.Single();
                // Dropping a new shareholder on empty space gives the target a second ownership.
                Drop(target, Shareholder("80000001", "Cieľ a.s."), null);

                EditCell(target, OwnRow(target, target.cp.cpown[1]), 1, "10");
                // The remainder's count cell shows 40 - 10 = 30 right after the edit.
                Assert.Equal("30", target.gridCP.Items[target.gridCP.IndexOf(OwnRow(target, rest))].SubItems[1].Text);
                DoubleClick(target, OwnRow(target, target.cp.cpown[1]));
                // Deleting the edited ownership returns its 10 to the remainder, so the cell shows
                // 40 again.
                Assert.Equal("40", target.gridCP.Items[target.gridCP.IndexOf(OwnRow(target, rest))].SubItems[1].Text);
                ShareholderTests.ShowTab(0);
            });
        }

        /// <summary>Job 8: a count, a share as a fraction and a certificate number edited in their cells.</summary>
        [Fact]
        public void EditCountShareAndNumberInCells()
        {
            App.UI(() =>
            {
                ShareholderTests.FreshB56(ci.typregcp_pocet);
                MjtShow a = Shareholder("30000001", "Alfa a.s."), b = Shareholder("30000002", "Beta a.s.");
                Drop(B56, a, null);
                CPOwn own = B56.cp.cpown.Single();

                EditCell(B56, OwnRow(B56, own), 1, "50");
                Assert.Equal(50, own.GetPocetCP());
                // A negative count and a non-number are both refused, so the count stays 50.
                EditCell(B56, OwnRow(B56, own), 1, "-5");
                EditCell(B56, OwnRow(B56, own), 1, "päť");
                Assert.Equal(50, own.GetPocetCP());

                // A sole holder has no share to edit; with two, each share is a fraction in (0, 1].
                Assert.False(HolderRow(B56, a.mjt_key).IsEditable);
                // The added co-holder takes the ownership's count of 50.
                Drop(B56, b, OwnRow(B56, own));
                Assert.All(own.cprow, r => Assert.Equal(50, r.pocet));
                EditCell(B56, HolderRow(B56, a.mjt_key), 1, "1/2");
                EditCell(B56, HolderRow(B56, b.mjt_key), 1, "0.5");
                // A fraction and a decimal are both stored as the fraction "1/2".
                Assert.Equal(new[] { "1/2", "1/2" }, own.cprow.Select(r => r.pod_zlm).ToArray());
                EditCell(B56, HolderRow(B56, b.mjt_key), 1, "3/2");
                EditCell(B56, HolderRow(B56, b.mjt_key), 1, "polovica");
                EditCell(B56, HolderRow(B56, b.mjt_key), 1, "0");
                // A share above one, a word and zero are all refused, so the second share stays
                // "1/2".
                Assert.Equal("1/2", own.cprow[1].pod_zlm);

                // Certificate numbers (numbered issue): typed in the number cell; one in use is refused.
                ShareholderTests.FreshB56(ci.typregcp_cislo);
                Drop(B56, a, null);
                own = B56.cp.cpown.Single();
                // Adds one used number and one empty number, then reassigns CP so the tree
                // rebuilds its number rows.
                own.cis.Add(new CPCis("N1", 1)); own.cis.Add(new CPCis("", 1));
                App.Answer(DialogResult.OK, () => B56.CP = B56.cp);
                CPShow empty = Rows(B56).First(r => r.subtyp == CPShow.Type.CP_CIS && r.ciscp.cis == "");
                // Typing a number the ownership already has shows a message, and the empty number
                // stays empty.
                Assert.Contains(EditCell(B56, empty, 2, "N1"), t => t.Contains("už existuje"));
                Assert.Equal("", own.cis[1].cis);
                // The empty row is looked up again before the edit, and the surrounding spaces are
                // trimmed from " N2 ".
                EditCell(B56, Rows(B56).First(r => r.subtyp == CPShow.Type.CP_CIS && r.ciscp.cis == ""), 2, " N2 ");
                Assert.Equal(new[] { "N1", "N2" }, own.cis.Select(x => x.cis).ToArray());
            });
        }

        /// <summary>Fractional shares of an ownership must add up to one (checked when the file is validated).</summary>
        [Fact]
        public void SharesMustSumToOne()
        {
            App.UI(() =>
            {
                ShareholderTests.FreshB56(ci.typregcp_pocet);
                MjtShow a = Shareholder("40000001", "Alfa a.s."), b = Shareholder("40000002", "Beta a.s."), c = Shareholder("40000003", "Gama a.s.");
                Drop(B56, a, null);
                CPOwn own = B56.cp.cpown.Single();
                Drop(B56, b, OwnRow(B56, own));
                Drop(B56, c, OwnRow(B56, own));
                // All counts are set equal, so only the fractional shares decide the result.
                foreach (CPRow r in own.cprow) r.pocet = 30;
                Func<string[], bool> valid = shares =>
                {
                    for (int i = 0; i < 3; i++) own.cprow[i].pod_zlm = shares[i];
                    Spr[] spr; CP copy = null;
                    bool ok = B56.IsValid(out spr, ref copy);
                    // Errors on the share subject must appear exactly when validation fails.
                    Assert.Equal(!ok, spr.Any(s => s.subject == "Podiel CP"));
                    return ok;
                };
                // 1/2 + 1/3 + 1/6 = 1, which is valid.
                Assert.True(valid(new[] { "1/2", "1/3", "1/6" }));
                // 1/2 + 1/2 + 1/3 = 4/3, which exceeds one.
                Assert.False(valid(new[] { "1/2", "1/2", "1/3" }));
                // 1/3 + 1/3 + 1/4 = 11/12, which falls short of one.
                Assert.False(valid(new[] { "1/3", "1/3", "1/4" }));
                // The null share counts as 1, so the sum is 1 + 1/2 + 1/2 = 2.
                Assert.False(valid(new[] { null, "1/2", "1/2" }));   // a missing share counts as the whole
            });
        }

        /// <summary>Job 9: the "cp" button edits an ownership's certificate numbers in bulk; the count follows.</summary>
        [Fact]
        public void CpButtonEditsNumbersInBulk()
        {
            App.UI(() =>
            {
                ShareholderTests.FreshB56(ci.typregcp_cislo);
                MjtShow a = Shareholder("50000001", "Alfa a.s."), b = Shareholder("50000002", "Beta a.s.");
                Drop(B56, a, null);
                CPOwn own = B56.cp.cpown.Single();
                Drop(B56, b, OwnRow(B56, own));

                App.Answer(DialogResult.OK, () => B56.gridCP.SelectedObject = OwnRow(B56, own));
                // The editor's lines are trimmed, and blank lines and repeats are dropped in
                // order, giving A1, A2, A3. Each holder's count becomes 3.
                ShareholderTests.TypeIntoEditor("A1\n A2 \n\nA3\nA2", () => App.Call(App.Window, "edit_cp_b56_Click", null, null));
                Assert.Equal(new[] { "A1", "A2", "A3" }, own.cis.Select(x => x.cis).ToArray());
                Assert.All(own.cprow, r => Assert.Equal(3, r.pocet));
                Assert.Equal("3", OwnRow(B56, own).pocet);

                // From a number row the editor shows the ownership's numbers; a shorter list lowers the count.
                App.Answer(DialogResult.OK, () => B56.gridCP.SelectedObject = Rows(B56).First(r => r.subtyp == CPShow.Type.CP_CIS && r.ciscp.cis == "A3"));
                string before = null;
                ShareholderTests.TypeIntoEditor("A1", () =>
                {
                    // The editor is modal, so a timer ticking in its message loop reads the
                    // editor's first text once.
                    Timer peek = new Timer { Interval = 10 };
                    peek.Tick += (s, e) => { TextEdit te = Application.OpenForms.OfType<TextEdit>().FirstOrDefault(); if (te != null && before == null) before = te.Text; };
                    peek.Start();
                    App.Call(App.Window, "edit_cp_b56_Click", null, null);
                    peek.Stop();
                });
                // Selected from a number row, the editor lists all of the ownership's numbers, one
                // per line.
                Assert.Equal("A1\nA2\nA3", before);
                Assert.Equal(new[] { "A1" }, own.cis.Select(x => x.cis).ToArray());
                // Answering with a single number cuts the list to A1, and each holder's count
                // falls to 1.
                Assert.All(own.cprow, r => Assert.Equal(1, r.pocet));

                // Numbers dragged from F16 onto an ownership are added to it.
                UCCP f16 = ShowF16(ci.typregcp_cislo);
                CPShow numbers = Rows(f16).First(r => r.subtyp == CPShow.Type.CP_);
                // The F16 numbers group dropped onto the ownership appends F1 and F2 after A1. The
                // count becomes 3.
                Assert.Equal("Pridajte čísla CP", Drop(B56, numbers, OwnRow(B56, own), f16.gridCP)[0]);
                Assert.Equal(new[] { "A1", "F1", "F2" }, own.cis.Select(x => x.cis).ToArray());
                Assert.All(own.cprow, r => Assert.Equal(3, r.pocet));
            });
        }

        /// <summary>Job 10: a double-click in the tree adds a number, removes a number, a holder and an ownership.</summary>
        [Fact]
        public void DoubleClickAddsAndDeletes()
        {
            App.UI(() =>
            {
                ShareholderTests.FreshB56(ci.typregcp_cislo);
                MjtShow a = Shareholder("60000001", "Alfa a.s."), b = Shareholder("60000002", "Beta a.s.");
                Drop(B56, a, null);
                CPOwn own = B56.cp.cpown.Single();
                Drop(B56, b, OwnRow(B56, own));
                // Shares are set so the test can later check that a sole remaining holder loses
                // its share.
                own.cprow[0].pod_zlm = "1/2"; own.cprow[1].pod_zlm = "1/2";

                // A double-click on the numbers group row adds one empty number, so each count
                // becomes 1.
                Assert.Empty(DoubleClick(B56, Rows(B56).First(r => r.subtyp == CPShow.Type.CP_)));
                Assert.Single(own.cis);
                Assert.Equal("", own.cis[0].cis ?? "");
                Assert.All(own.cprow, r => Assert.Equal(1, r.pocet));
                // A double-click on a number row removes it, and the counts drop to 0.
                Assert.Empty(DoubleClick(B56, Rows(B56).First(r => r.subtyp == CPShow.Type.CP_CIS)));
                Assert.Empty(own.cis);
                Assert.All(own.cprow, r => Assert.Equal(0, r.pocet));

                // Cancelling the confirmation keeps both holders.
                Assert.Contains(DoubleClick(B56, HolderRow(B56, b.mjt_key), DialogResult.Cancel), t => t.Contains("odstrániť vybratého akcionára"));
                Assert.Equal(2, own.cprow.Count);
                DoubleClick(B56, HolderRow(B56, b.mjt_key));
                Assert.Equal(new[] { a.mjt_key }, own.cprow.Select(r => r.mjt_key).ToArray());
                // With one holder left, its share is cleared to null.
                Assert.Null(own.cprow[0].pod_zlm);

                Assert.Contains(DoubleClick(B56, OwnRow(B56, own)), t => t.Contains("vybraté vlastníctvo"));
                Assert.Empty(B56.cp.cpown);
                Assert.DoesNotContain(Rows(B56), r => r.subtyp == CPShow.Type.Own);
                // With its only ownership gone, the shareholder's grid row turns grey again.
                Assert.Equal(Color.Gainsboro, ((OLVListItem)ShareholderTests.Grid.Items[ShareholderTests.Grid.IndexOf(ShareholderTests.Row("60000001"))]).BackColor);
            });
        }

        /// <summary>Job 11: the filter box hides the tree rows that do not contain its text.</summary>
        [Fact]
        public void FilterHidesRowsThatDoNotMatch()
        {
            App.UI(() =>
            {
                ShareholderTests.FreshB56(ci.typregcp_pocet);
                MjtShow a = Shareholder("70000001", "Alfa a.s."), b = Shareholder("70000002", "Beta a.s.");
                Drop(B56, a, null);
                Drop(B56, b, null);
                // Row count before filtering, to compare against once the filter is cleared.
                int all = B56.gridCP.Items.Count;
                UCFilter filter = App.Get<UCFilter>(B56, "ucFilter");
                Assert.Same(B56.gridCP, filter.Grid);

                filter.textBox.Text = "beta";
                // Matching ignores case, so "beta" leaves only Beta's row on display.
                Assert.Equal(new[] { "70000002" }, Rows(B56).Select(r => r.id).ToArray());
                // While text is present, the filter box widens from its base width of 50 by
                // AddLength.
                Assert.Equal(50 + filter.AddLength, filter.Width);
                filter.textBox.Text = "7000000";
                // A text shared by both ids keeps both rows.
                Assert.Equal(2, B56.gridCP.Items.Count);
                filter.textBox.Text = "";
                // Empty text brings back every row and the base width.
                Assert.Equal(all, B56.gridCP.Items.Count);
                Assert.Equal(50, filter.Width);
            });
        }
    }
}
