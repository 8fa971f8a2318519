/*
 * Shows the current data held in `cp` as a tree of `CPShow` rows (emitter, emission, ownership,
 * shareholder, co-owner and security-number rows) and lets the user change it. Edits come from
 * in-place cell editing, double clicks that delete or add rows, and drag and drop, which goes
 * through `CanAdd` and then `Add`. Nearly every change ends with `CP = cp`: that setter rebuilds
 * the roots, keeps the user's collapsed nodes collapsed, restores the selection and refreshes the
 * note overlay. Mode flags set by the host decide what may change. The events tell the host about
 * each change, and `IsValid` checks a duplicate of the data before it is used.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using BrightIdeasSoftware;
using brariDex;

namespace eLCPXml
{
    public partial class UCCP : UserControl
    {

        #region UserDefined

        /// <summary>
        /// The grid and its handlers are set up only when `DesignMode` is false; otherwise only the
        /// designer-built controls exist.
        /// </summary>
        public UCCP()
        {
            InitializeComponent();
            if (this.DesignMode == false)
            {
                InitGrid();

                // Columns are first sized to their header text, and each resulting width then
                // becomes that column's minimum, so no column can later be narrowed below its
                // header.
                this.gridCP.AutoResizeColumns(ColumnHeaderAutoResizeStyle.HeaderSize);

                foreach (var col in this.gridCP.AllColumns)
                    col.MinimumWidth = col.Width;

                gridCP.MouseDoubleClick += gridCP_MouseDoubleClick;
                gridCP.SelectedIndexChanged += gridCP_SelectedIndexChanged;
                gridCP.Resize += new EventHandler(gridCP_Resize);
                contentMenu.Init(gridCP);
                gridCP.Leave += new EventHandler(gridCP_Leave);
            }
        }

        /// <summary>
        /// Rebuilds the grid columns when focus leaves the grid, but only if a row is selected;
        /// with no selection nothing happens.
        /// </summary>
        private void gridCP_Leave(object sender, EventArgs e)
        {
            if (gridCP.SelectedObject == null) return;

            gridCP.RebuildColumns();
        }


        private void gridCP_Resize(object sender, EventArgs e)
        {
        }

        #endregion

        #region Defines

        /// <summary>
        /// Raised by `AddEms` when the emitter was replaced or first set; it takes precedence over
        /// `EmsChangedEvent` for the same call.
        /// </summary>
        public delegate void EmtChangedDelegate(EmtShow emt, EmsShow ems);

        public event EmtChangedDelegate EmtChangedEvent;

        /// <summary>
        /// Raised by `AddEms` when only the emission changed and the emitter stayed the same.
        /// </summary>
        public delegate void EmsChangedDelegate(EmtShow emt, EmsShow ems);

        public event EmsChangedDelegate EmsChangedEvent;

        /// <summary>
        /// The flag is true after an ownership is added (`AddMjt`, `AddOwn`) and false after one is
        /// removed by a double click.
        /// </summary>
        public delegate void OwnChangedDelegate(CPShow sc, bool add);

        public event OwnChangedDelegate OwnChangedEvent;

        /// <summary>
        /// Carries the selected row, or null when nothing is selected; it is also raised directly
        /// after each double-click change.
        /// </summary>
        public delegate void SelectedIndexChangedDelegate(CPShow sc);

        public event SelectedIndexChangedDelegate SelectedIndexChangedEvent;

        /// <summary>
        /// Raised instead of any edit when the control is read-only and the double-clicked row may
        /// not be changed in this mode.
        /// </summary>
        public delegate void CPDoubleClicDelegate(CPShow sc);

        public event CPDoubleClicDelegate CPDoubleClicEvent;

        /// <summary>
        /// Raised after removals that may leave shareholders in `cp.mjt` that no row refers to any
        /// more.
        /// </summary>
        public delegate void DeleteObsoleteMjtDelegate();

        public event DeleteObsoleteMjtDelegate DeleteObsoleteMjtEvent;

        public delegate void DeleteAllOwnDelegate();

        public event DeleteAllOwnDelegate DeleteAllOwnEvent;

        /// <summary>
        /// Raised at the end of every assignment to `CP`, including the frequent `CP = cp`
        /// refreshes.
        /// </summary>
        public delegate void RebuildMjtDelegate();

        public event RebuildMjtDelegate RebuildMjtEvent;
            
        #endregion

        /// <summary>
        /// The reference ownership. When `IsEQOwnRecalculated` is on, the first ownership in `cp`
        /// that matches it by shareholders and shares gets the remainder of its count or numbers.
        /// Own rows that do not match it are painted yellow.
        /// </summary>
        internal    CPOwn                       equal_own;

        /// <summary>
        /// Row of the last redirected edit on a non-editable cell. If a redirect lands on the same
        /// row again, the edit is cancelled, which stops endless hopping between cells.
        /// </summary>
        private     object                      last_noeditable_object;
        private     bool                        _read_only;
        private     bool                        _is_one_ownership;
        private     bool                        _is_DD_source;
        private     bool                        _is_DD_target;
        private     bool                        _is_cpcis_read_only;
        private     bool                        _is_cppoc_read_only;
        private     bool                        _is_onlyOriginOwn;
        private     bool                        _is_nocp_allowed;
        private     bool                        _is_chngkey_ignored;
        private     bool                        _showFilter;
        private     bool                        _is_eq_own_recalculated;
        /// <summary>
        /// Defaults to true, so `AddOwn` keeps the security numbers and counts of a dropped
        /// ownership; false clears them.
        /// </summary>
        private     bool                        _is_DD_OWNCP_moving = true;

        /// <summary>
        /// The setter replaces null with `new CP(false)`, so after any assignment this field is
        /// non-null.
        /// </summary>
        internal    CP                          cp = new CP(false);
        internal    CP                          CP
        {
            set
            {
                // The selection is captured before the roots are replaced so it can be found again
                // afterwards by subtype and key.
                var selO = gridCP.SelectedObject as CPShow;

                // `CO` ends up holding the nodes that were collapsed: they are not expanded before
                // `ExpandAll` but are expanded after it. For example, if ownership X was
                // collapsed, X appears in `COnew` but not in `COold`, so X stays collapsed after
                // the rebuild.
                var COold = new System.Collections.Generic.List<CPShow>();
                COold.AddRange(gridCP.ExpandedObjects.Cast<CPShow>());

                gridCP.ExpandAll();

                var COnew = new System.Collections.Generic.List<CPShow>();
                COnew.AddRange(gridCP.ExpandedObjects.Cast<CPShow>());
                var CO = COnew.Where(aaa => !COold.Contains(aaa)).ToList();

                if (value == null)
                    cp = new CP(false);
                else
                {
                    cp = value;
                    this.gridCP.OverlayText.Text = "";
                }

                // The grid's `Tag` holds the current data, so code that has only the grid can
                // reach it.
                this.gridCP.Tag = cp;

                try
                {

                    // Finds the most negative temporary `own_key` across all rows, so the next
                    // `--own_key_internal` gives a fresh key. For example, keys -1 and -3 give -3,
                    // and the next new ownership gets -4. If there are no negative keys, the Min
                    // calls yield null and the result is 0; any exception also falls back to 0.
                    own_key_internal = cp.cpown.Min(aaa => aaa.cprow.Where(bbb => bbb.own_key < 0).Min(bbb => bbb.own_key)).GetValueOrDefault();
                }
                catch { own_key_internal = 0; }

                try
                {

                    // Same scheme as above for the temporary `cp_key` of rows.
                    cp_key_internal = cp.cpown.Min(aaa => aaa.cprow.Where(bbb => bbb.cp_key < 0).Min(bbb => bbb.cp_key)).GetValueOrDefault();
                }
                catch { cp_key_internal = 0; }

                // Both the roots and the children come from the current data and the emission
                // filter, so the tree is rebuilt from scratch here.
                gridCP.Roots = CPShow.GetRoots(cp, Ems_key_filter);

                // Re-expands the emitter, emission, ownership and CP_/shareholder levels, skipping
                // any node whose subtype and `SubjKey` match an entry in `CO`. Matching is by key
                // because the rebuilt rows are new objects. Children of a node left collapsed are
                // not visited; `ToArray` takes a snapshot before `Expand` changes the item list.
                foreach (CPShow c in gridCP.Roots.Cast<CPShow>())
                    if (CO.Where(aaa => aaa.subtyp == CPShow.Type.Emt && aaa.SubjKey == c.SubjKey).Count() == 0)
                    {
                        gridCP.Expand(c);

                        foreach (var cc in gridCP.GetChildren(c).Cast<CPShow>().ToArray())
                            if (CO.Where(aaa => aaa.subtyp == CPShow.Type.Ems && aaa.SubjKey == cc.SubjKey).Count() == 0)
                            {
                                gridCP.Expand(cc);
                                foreach (var ccc in gridCP.GetChildren(cc).Cast<CPShow>().ToArray())
                                    if (CO.Where(aaa => aaa.subtyp == CPShow.Type.Own && aaa.SubjKey == ccc.SubjKey).Count() == 0)
                                    {
                                        gridCP.Expand(ccc);
                                        foreach (var cccc in gridCP.GetChildren(ccc).Cast<CPShow>().Where(aaa => aaa.subtyp == CPShow.Type.CP_).ToArray())
                                            if (CO.Where(aaa => aaa.subtyp == CPShow.Type.CP_ && aaa.SubjKey == cccc.SubjKey).Count() == 0)
                                                gridCP.Expand(cccc);
                                        foreach (var cccc in gridCP.GetChildren(ccc).Cast<CPShow>().Where(aaa => aaa.subtyp == CPShow.Type.Mjt).ToArray())
                                            if (CO.Where(aaa => aaa.subtyp == CPShow.Type.Mjt && aaa.SubjKey == cccc.SubjKey).Count() == 0)
                                                gridCP.Expand(cccc);
                                    }
                            }
                    }

                Helper.AutoResCol(gridCP);

                // Restores the selection by subtype and `SubjKey`. The loop does not stop at the
                // first match, so the last matching row ends up selected and scrolled into view.
                if (selO != null)
                    for (int i = 0; i < gridCP.Items.Count; i++)
                    {
                        var aaa = (CPShow)((OLVListItem)gridCP.Items[i]).RowObject;
                        if (aaa.subtyp == selO.subtyp && aaa.SubjKey == selO.SubjKey)
                        {
                            gridCP.SelectedObject = aaa;
                            gridCP.EnsureVisible(i);

                        }
                    }

                // Joins the non-empty internal notes of each emitter and each of its emissions
                // with newlines and drops the final newline. For example, notes "a" and "b" become
                // "a\nb". The result is shown as the grid's overlay text.
                string note = "";

                foreach (var emt in cp.emt)
                {
                    if (String.IsNullOrEmpty(emt.internal_note) == false)
                        note += emt.internal_note + "\n";

                    foreach (var ems in emt.ems)
                        if (String.IsNullOrEmpty(ems.internal_note) == false)
                            note += ems.internal_note + "\n";
                }

                if (note.Length > 1) note = note.Substring(0, note.Length - 1);

                this.gridCP.OverlayText.Text = note;

                if (RebuildMjtEvent != null)
                    RebuildMjtEvent();
            }
            get
            {
                return cp;
            }
        }

        /// <summary>
        /// Counters of negative temporary keys. They are decremented before use, so keys handed out
        /// run -1, -2, and so on from the current minimum.
        /// </summary>
        internal    long?                       own_key_internal = 0;
        private     long?                       cp_key_internal = 0;


        /// <summary>
        /// Emission filter passed to `GetRoots` and `GetChilds`.
        /// </summary>
        private     long?                       ems_key_filter;
        internal    long?                       Ems_key_filter
        {
            set
            {
                // Null and 0 compare as equal, so changing from null to 0 does not rebuild. Any
                // real change re-runs the `CP` setter on the same data.
                var refr = value.GetValueOrDefault() != ems_key_filter.GetValueOrDefault();
                ems_key_filter = value;
                if (refr) CP = CP;
            }
            get
            {
                return ems_key_filter;
            }
        }

        /// <summary>
        /// Children are computed on demand from the current `CP` and filter. `CanExpandGetter`
        /// builds the full child list just to test whether it is empty.
        /// </summary>
        private void InitGrid()
        {
            gridCP.CanExpandGetter = delegate(Object x)
            {
                return CPShow.GetChilds(CP, x as CPShow, ems_key_filter).Count() > 0;
            };

            gridCP.ChildrenGetter = delegate(Object x)
            {
                return CPShow.GetChilds(CP, x as CPShow, ems_key_filter);
            };

            // EVENTS

            gridCP.FormatRow += new EventHandler<FormatRowEventArgs>(gridCP_FormatRow);

            gridCP.FormatCell += new EventHandler<FormatCellEventArgs>(gridCP_FormatCell);

            gridCP.CellEditStarting += new CellEditEventHandler(gridCP_CellEditStarting);

            gridCP.CellEditValidating += new CellEditEventHandler(gridCP_CellEditValidating);

            gridCP.CanDrop += new EventHandler<OlvDropEventArgs>(gridCP_CanDrop);

            gridCP.Dropped += new EventHandler<OlvDropEventArgs>(gridCP_Dropped);

            gridCP.CellEditFinished += new CellEditEventHandler(GridCP_CellEditFinished);
        }

        /// <summary>
        /// A double click deletes or adds, depending on the row subtype. Deleting an emitter or
        /// emission row clears all ownerships; an ownership row removes that ownership; a
        /// shareholder row removes the shareholder; a co-owner row clears the co-owner; a CP_ row
        /// adds an empty security number; and a number row removes that number. Each change asks
        /// for confirmation where shown and ends with a rebuild through `CP`.
        /// </summary>
        internal void gridCP_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            if (gridCP.SelectedObject == null) return;

            var s = gridCP.SelectedObject as CPShow;

            // In read-only mode without one-ownership mode, a double click only notifies the host.
            if (_read_only && _is_one_ownership == false)
            {
                if (CPDoubleClicEvent != null)
                    CPDoubleClicEvent(s);
                return;
            }
            // In read-only one-ownership mode, only ownership, emission and emitter rows go on to
            // the delete logic; all other rows only notify the host.
            if (_read_only && _is_one_ownership == true && s.subtyp != CPShow.Type.Own && s.subtyp != CPShow.Type.Ems && s.subtyp != CPShow.Type.Emt)
            {
                if (CPDoubleClicEvent != null)
                    CPDoubleClicEvent(s);
                return;
            }

            // A double click on an editable cell returns here, so the grid's double-click cell
            // editing runs instead of a delete. When called in code with a null sender, no hit
            // test is done.
            if (sender != null && s.IsEditable == true)
            {
                var hit = gridCP.HitTest(e.Location);
                var subitemindex = hit.Item.SubItems.IndexOf(hit.SubItem);
                if (IsEditableCell(s, subitemindex) == true)
                    return;

            }

            if (s.subtyp == CPShow.Type.Emt || s.subtyp == CPShow.Type.Ems)
            {
                if (DialogResult.OK != MessageBox.Show(Helper.DLG, "Skutočne chcete odstrániť všetky vlastníctva ? ", "eLCPXml", MessageBoxButtons.OKCancel, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2))
                    return;
                
                // Clears every ownership of the data, without removing the emitter or emission.
                cp.cpown.Clear();

                if (cp.mjt.Count > 0)
                {
                    if (DeleteObsoleteMjtEvent != null)
                        DeleteObsoleteMjtEvent();

                }

                // Rebuild first, then report the selection, which is now gone or changed.
                this.CP = cp;

                this.gridCP_SelectedIndexChanged(null, null);
                
                if (DeleteAllOwnEvent != null)
                    DeleteAllOwnEvent();
            }
            
            if (s.subtyp == CPShow.Type.Own)
            {
                if (DialogResult.OK != MessageBox.Show(Helper.DLG, "Skutočne chcete odstrániť vybraté vlastníctvo ? ", "eLCPXml", MessageBoxButtons.OKCancel, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2))
                    return;

                var o = s.sub as CPOwn;

                // The ownership object is removed by reference. After the removal, shareholders
                // that are no longer used are cleaned up and the host is told.
                cp.cpown.Remove(o);

                if (CPShow.DeleteObsoleteMjt(cp, false) == true)
                    if (DeleteObsoleteMjtEvent != null)
                        DeleteObsoleteMjtEvent();

                this.CP = cp;

                this.gridCP_SelectedIndexChanged(null, null);

                if (OwnChangedEvent != null)
                    OwnChangedEvent(s, false);

                // The removed ownership is passed in only to trigger the recalculation. A true
                // result means the remainder ownership's counts changed, so the tree is rebuilt
                // again.
                if (RecalculateEqualsOwn(o))
                    this.CP = cp;
            }

            if (s.subtyp == CPShow.Type.Mjt)
            {
                var row = s.sub as CPRow;
                var own = s.own;

                // If the shareholder is the ownership's only row, removing the shareholder removes
                // the whole ownership, and the host gets an ownership-removed event.
                if (own.cprow.Count == 1)
                {
                    if (DialogResult.OK != MessageBox.Show(Helper.DLG, "Skutočne chcete odstrániť vybratého akcionára a vlastníctvo ? ", "eLCPXml", MessageBoxButtons.OKCancel, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2))
                        return;

                    cp.cpown.Remove(own);

                    if (CPShow.DeleteObsoleteMjt(cp, false) == true)
                        if (DeleteObsoleteMjtEvent != null)
                            DeleteObsoleteMjtEvent();

                    this.CP = cp;

                    this.gridCP_SelectedIndexChanged(null, null);

                    if (OwnChangedEvent != null)
                        OwnChangedEvent(new CPShow(cp, own, CPShow.Type.Own), false);

                    if (RecalculateEqualsOwn(own))
                        this.CP = cp;

                }
                else
                {

                    if (DialogResult.OK != MessageBox.Show(Helper.DLG, "Skutočne chcete odstrániť vybratého akcionára ? ", "eLCPXml", MessageBoxButtons.OKCancel, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2))
                        return;

                    own.cprow.Remove(row);

                    if (CPShow.DeleteObsoleteMjt(cp, false) == true)
                        if (DeleteObsoleteMjtEvent != null)
                            DeleteObsoleteMjtEvent();

                    // When one shareholder is left, its share fraction is cleared; `IsValid`
                    // treats a null fraction as "1/1", so the sole holder owns the whole.
                    if (own.cprow.Count == 1) own.cprow[0].pod_zlm = null;

                    this.CP = cp;

                    this.gridCP_SelectedIndexChanged(null, null);
                }
            }

            if (s.subtyp == CPShow.Type.Mjt_BPSV)
            {
                var row = s.sub as CPRow;

                if (DialogResult.OK != MessageBox.Show(Helper.DLG, "Skutočne chcete odstrániť vybratého bezpodielového spolumajiteľa ? ", "eLCPXml", MessageBoxButtons.OKCancel, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2))
                    return;

                // Only the co-owner link on the row is cleared; the row and its main shareholder
                // stay.
                row.mjt_key_bpsv = null;

                if (CPShow.DeleteObsoleteMjt(cp, false) == true)
                    if (DeleteObsoleteMjtEvent != null)
                        DeleteObsoleteMjtEvent();

                this.CP = cp;

                this.gridCP_SelectedIndexChanged(null, null);
            }

            if (s.subtyp == CPShow.Type.CP_)
            {
                var own = s.own;

                // The new number's count is the lot size of the first emission, or 1 when the lot
                // is null. This expects `cp.emt[0].ems[0]` to exist.
                CPCis cis = new CPCis(false) { hcp_pocet = cp.emt[0].ems[0].hcp_lot ?? 1 };

                own.cis.Add(cis);

                // Recomputes every row's count from the ownership's number list.
                this.RefreshCisCPPocet(s);

                this.CP = cp;

                this.gridCP_SelectedIndexChanged(null, null);
            }
            if (s.subtyp == CPShow.Type.CP_CIS)
            {
                var own = s.own;

                // An empty number is removed without asking; a filled one needs confirmation.
                if ((s.ciscp.cis ?? "").Length > 0)
                    if (DialogResult.OK != MessageBox.Show(Helper.DLG, "Skutočne chcete odstrániť číslo CP ? ", "eLCPXml", MessageBoxButtons.OKCancel, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2))
                        return;

                own.cis.Remove(s.ciscp);

                this.RefreshCisCPPocet(s);

                this.CP = cp;

                this.gridCP_SelectedIndexChanged(null, null);

                if (RecalculateEqualsOwn(own))
                    this.CP = cp;
            }
        }

        /// <summary>
        /// Only runs for rows where `gridCP_FormatRow` set `UseCellFormatEvents`.
        /// </summary>
        void gridCP_FormatCell(object sender, FormatCellEventArgs e)
        {
            // Column 0 of an existing ownership (key above 0) whose first row carries a
            // `cp_chng_key` is painted gold. The return means ownership rows get no other cell
            // formatting.
            if (_is_chngkey_ignored == false && e.ColumnIndex==0 && ((CPShow)e.Model).subtyp == CPShow.Type.Own)
            {
                var c = (CPShow)e.Model;
                if (c.own.GetOwnKey() > 0 && c.own.cprow.Count > 0 && c.own.cprow[0].cp_chng_key!=null)
                    e.SubItem.BackColor = Color.Gold;
                return;
            }               

            if (_read_only) return;

            var cll = e.Model as CPShow;

            if (this.IsEditableCell(cll, e.ColumnIndex) == false)
                return;

            // Editable cells are light green; after that, only column 2 of number rows is checked
            // further.
            e.SubItem.BackColor = Color.FromArgb(200, 255, 210);

            if (e.ColumnIndex != 2) return;

            if (cll.subtyp != CPShow.Type.CP_CIS) return;

            var cis = cll.ciscp;
            if (cis.cis == null || cis.cis.Length == 0)
                { e.SubItem.BackColor = Color.FromArgb(255, 155, 155); return; }

            // A number is painted red when any number in any ownership has the same text but is a
            // different object (`Equals` false), so a repeated number shows red on every copy.
            if (cp.cpown.Where(aaa => aaa.cis.Where(bbb => bbb.cis == cis.cis && bbb.Equals(cis) == false).Count() > 0).Count() > 0)
                { e.SubItem.BackColor = Color.FromArgb(255, 155, 155); return; }
        }

        /// <summary>
        /// Ownership rows are colored by state: red when their security count is 0, yellow when
        /// they do not match `equal_own` (including when it is null), and blue otherwise. Emission
        /// rows are gray. Shareholder text is colored by `reg_opt`, and editable rows turn on cell
        /// formatting.
        /// </summary>
        private void gridCP_FormatRow(object sender, FormatRowEventArgs e)
        {
            var c = e.Model as CPShow;

            if (c.subtyp == CPShow.Type.Own)
            {
                if (_is_chngkey_ignored == false && c.subtyp == CPShow.Type.Own && c.own.cprow.Count > 0)
                {
                    var oky = c.own.GetOwnKey();
                    if (oky > 0 && c.own.cprow[0].cp_chng_key!=null)
                        e.UseCellFormatEvents = true;  
            
                }

                if (((CPOwn)c.sub).GetPocetCP() == 0)
                    e.Item.BackColor = Color.FromArgb(255, 155, 155);
                else if (IsEqualOwn(equal_own, c.sub as CPOwn) == false)
                    e.Item.BackColor = Color.FromArgb(255, 255, 140);
                else
                    e.Item.BackColor = Color.FromArgb(112, 195, 255);
            }

            if (c.subtyp == CPShow.Type.Ems)
                e.Item.BackColor = Color.Gainsboro;

            // In read-only mode only the background colors above apply.
            if (_read_only)
                return;

            // autocolor

            if (c.subtyp == CPShow.Type.Mjt || c.subtyp == CPShow.Type.Mjt_BPSV)
            {
                // Shareholder rows get a text color when `reg_opt` equals `ci.mjt_reg_new` or
                // `ci.mjt_reg_upd`; other values keep the default.
                if (c.mjt.reg_opt == ci.mjt_reg_new)
                    e.Item.ForeColor = Color.Firebrick;
                if (c.mjt.reg_opt == ci.mjt_reg_upd)
                    e.Item.ForeColor = Color.ForestGreen;
            }

            if (c.IsEditable == true)
            {
                e.UseCellFormatEvents = true;
            }
        }


        /// <summary>
        /// Called before a cell edit. An edit aimed at a non-editable cell is moved: from column 1
        /// to column 2 of the same row when that cell is editable, otherwise to column 1 of the
        /// next row. For example, tabbing onto an emitter row's count cell jumps to the next row.
        /// </summary>
        private void gridCP_CellEditStarting(object sender, CellEditEventArgs e)
        {
            if (_read_only == true)
                {e.Cancel = true; return; }

            var c = e.RowObject as CPShow;
            try
            {

                if (IsEditableCell(c, e.SubItemIndex) == false)
                {
                    // The first redirect records the row. If the nested `EditSubItem` call comes
                    // back to the same row, the edit is cancelled and the marker cleared.
                    if (last_noeditable_object == null) last_noeditable_object = e.RowObject;
                    else
                        if (last_noeditable_object.Equals(c) == true)
                    {
                        e.Cancel = true;
                        last_noeditable_object = null;
                        return;
                    }

                    if(e.SubItemIndex==1 && IsEditableCell(c,2))
                        gridCP.EditSubItem((OLVListItem)gridCP.Items[e.ListViewItem.Index], e.SubItemIndex+1);
                    else
                        gridCP.EditSubItem((OLVListItem)gridCP.Items[e.ListViewItem.Index + 1], 1);
                }
            }
            catch { gridCP.EditSubItem((OLVListItem)gridCP.Items[0], 1); }
            // Runs after any redirect has returned, so each new edit attempt starts with no
            // recorded row.
            last_noeditable_object = null;
        }
        /// <summary>
        /// Cancels an edit whose new value breaks the rules for its row type; `e.Cancel` keeps the
        /// editor open with the old value.
        /// </summary>
        private void gridCP_CellEditValidating(object sender, CellEditEventArgs e)
        {
            var c = e.RowObject as CPShow;
            if (c.subtyp == CPShow.Type.Own)
            {
                try
                {
                    // An ownership count must be a non-negative whole number; an empty value
                    // counts as 0.
                    var p = Convert.ToInt64(e.NewValue.ToString().Length == 0 ? "0" : e.NewValue.ToString());
                    if (p < 0) throw new Exception();
                }
                catch
                {
                    e.Cancel = true;
                }
            }

            if (c.subtyp == CPShow.Type.Mjt)
            {
                try
                {
                    // A shareholder's share must parse as a fraction with 0 < p ≤ 1, after '.' is
                    // replaced by ','. For example, "1/2" is accepted and "3/2" or "0" is
                    // rejected.
                    var p = Fraction.ToFraction(((string)e.NewValue).Trim().Replace('.', ','));
                    if (p > 1 || p <= 0) throw new Exception();
                }
                catch
                {
                    e.Cancel = true;
                }
            }

            if (c.subtyp == CPShow.Type.CP_CIS)
            {
                if (e.SubItemIndex == 1)
                {
                    try
                    {
                        // The count of a single number must be a non-negative Int32; an empty
                        // value means 0.
                        var p = Convert.ToInt32(e.NewValue.ToString().Length == 0 ? "0" : e.NewValue.ToString());
                        if (p < 0) throw new Exception();
                    }
                    catch
                    {
                        e.Cancel = true;
                    }
                }
                if (e.SubItemIndex == 2)
                {
                    try
                    {
                        // A number over 64 characters is refused with a message. The duplicate
                        // check below still runs.
                        if (((string)e.NewValue).Length > 64)
                        {
                            MessageBox.Show(Helper.DLG, "Číslo CP môže mať dĺžku max. 64 znakov", "eLCP - registrácia/prevod/zmena cenných papierov", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                            e.Cancel = true;
                        }
                        // Unchanged or empty values skip the duplicate search.
                        if ((string)e.NewValue != (string)e.Value &&(string)e.NewValue !="")
                        {
                            var eq_alert=false;
                            foreach (var own in cp.cpown)
                            {
                                // When recalculation is on, the first ownership matching
                                // `equal_own` is skipped once, because its numbers are filled from
                                // the reference ownership by `RecalculateEqualsOwn`.
                                if (_is_eq_own_recalculated && !eq_alert && IsEqualOwn(equal_own, own))
                                {
                                    eq_alert = true;
                                    continue;
                                }
                                try
                                {
                                    // `First` throws when no number matches, and the empty catch
                                    // treats that as "not found". A match shows a message, cancels
                                    // the edit and stops the search.
                                    own.cis.First(aaa => (aaa.cis ?? "").Length > 0 && aaa.cis == (string)e.NewValue);
                                    MessageBox.Show(Helper.DLG, "Číslo CP už existuje", "eLCP - registrácia/prevod/zmena cenných papierov", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                                    e.Cancel = true;
                                    break;
                                }
                                catch { }
                            }
                        }
                    }
                    catch
                    {
                        e.Cancel = true;
                    }
                }
            }
        }

        private void GridCP_CellEditFinished(object sender, CellEditEventArgs e)
        {
            var c = e.RowObject as CPShow;
            // Every finished edit rebalances the ownership that matches equal_own; true: refresh.
            if (RecalculateEqualsOwn(c.own))
                this.CP = cp;
        }

        /// <summary>
        /// Decides the drag feedback. The emitter and emission must already be set. Drags inside
        /// this same grid are allowed only for number rows (CP_ or CP_CIS) of the ownership that
        /// matches `equal_own` while recalculation is on. Everything else is judged by `CanAdd`
        /// with `dd` set to true.
        /// </summary>
        void gridCP_CanDrop(object sender, OlvDropEventArgs e)
        {
            // Only the first dragged model is looked at.
            var so = ((OLVDataObject)e.DataObject).ModelObjects[0];

            if (cp == null || cp.emt == null || cp.emt.Count() == 0 || cp.emt[0].ems == null || cp.emt[0].ems.Count() == 0)
            { 
                e.Effect = DragDropEffects.None;
                e.InfoMessage = "Nie je vybratý emitent, alebo emisia";
                return;
            }

            if (so is CPShow)
            {
                CPShow so1 = (CPShow)so;
                if (so1.subtyp == CPShow.Type.CP_ || so1.subtyp == CPShow.Type.CP_CIS)
                {
                    if (cp.emt[0].ems[0].typregcp != ci.typregcp_cislo)
                    {
                        e.InfoMessage = "Emisia nie je registrovaná s číslami CP";
                        return;
                    }
                }
            }

            // For a drag inside this grid, `pp` stays non-null only for a number row of the
            // ownership that matches `equal_own`; any other row gets `DragDropEffects.None`.
            if (((ModelDropEventArgs)e).SourceListView.Equals(sender))
            {
                CPShow pp=null;
                if (_is_eq_own_recalculated && equal_own !=null && so is CPShow)
                {
                    pp = (CPShow)so;
                    if (pp.subtyp != CPShow.Type.CP_ && pp.subtyp != CPShow.Type.CP_CIS)
                        pp = null;
                    if (pp != null && IsEqualOwn(equal_own, pp.own)==false)
                        pp = null;
                }
                if(pp==null)
                {
                    e.Effect = DragDropEffects.None;
                    return;
                }
            }

            var drop_target = e.DropTargetItem;
            var tc = drop_target == null ? null : (CPShow)drop_target.RowObject;
            string msg = "";
            if (CanAdd(so, tc, true,out msg) == false)
            {
                e.Effect = DragDropEffects.None;
                e.InfoMessage = msg;
                return;
            }
            e.Effect = DragDropEffects.Copy;
            e.InfoMessage = msg;
        }

        /// <summary>
        /// Performs the drop with the same source/target pair that `gridCP_CanDrop` approved.
        /// </summary>
        void gridCP_Dropped(object sender, OlvDropEventArgs e)
        {
            var so = ((OLVDataObject)e.DataObject).ModelObjects[0];
            var drop_target = e.DropTargetItem;
            var tc = drop_target == null ? null : (CPShow)drop_target.RowObject;
            Add(so, tc);
        }

        void gridCP_Dropped_(object sender, OlvDropEventArgs e)
        {
            var so = ((OLVDataObject)e.DataObject).ModelObjects[0];

            if (so is EmsShow)
            {
                AddEms((EmtShow)((EmsShow)so).Tag, (EmsShow)so);
                return;
            }
            if (so is CPShow)
            {
                var o = (CPShow)so;
                if (o.subtyp == CPShow.Type.Ems)
                {
                    EmtShow emt = new EmtShow(o.emt);
                    EmsShow ems = new EmsShow(o.ems);

                    AddEms(emt, ems);
                    return;
                }
            }

            if (cp.emt.Count() == 0 && so is CPShow)
            {
                var o = (CPShow)so;
                if (o.subtyp == CPShow.Type.Own)
                {
                    EmtShow emt = new EmtShow(o.emt);
                    EmsShow ems = new EmsShow(o.ems);

                    AddEms(emt, ems);
                }
            }


            var drop_target = e.DropTargetItem;
            var sc = so is MjtShow ? null : (CPShow)so;
            var tc = drop_target == null ? null : (CPShow)drop_target.RowObject;

            if (so is MjtShow || sc.subtyp == CPShow.Type.Mjt)
            {
                e.InfoMessage = "";  
                e.Effect = DragDropEffects.None;
                AddMjt(sc == null ? so : sc, tc);
                return;
            }
            if (sc.subtyp == CPShow.Type.Own)
            {
                AddOwn(sc, tc);
                return;
            }

            if (sc.subtyp == CPShow.Type.CP_ || sc.subtyp == CPShow.Type.CP_CIS)
            {
                AddCisCP(sc, tc);
            }

        }

        /// <summary>
        /// Also called in code with null arguments after changes, so the host sees the selection
        /// after each rebuild.
        /// </summary>
        void gridCP_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (SelectedIndexChangedEvent != null)
                SelectedIndexChangedEvent(gridCP.SelectedObject as CPShow);
        }


        public bool IsReadolny
        {
            get { return _read_only; }
            set
            {
                _read_only = value;
            }
        }

        public bool IsOneOwnership
        {
            get { return _is_one_ownership; }
            set { _is_one_ownership = value; }
        }

        /// <summary>
        /// Turning this on also makes the grid a simple drag source.
        /// </summary>
        public bool IsDDSource
        {
            get { return _is_DD_source; }
            set
            {
                _is_DD_source = value;
                gridCP.IsSimpleDragSource = value;
            }
        }

        /// <summary>
        /// Turning this on also makes the grid a simple drop target.
        /// </summary>
        public bool IsDDTarget
        {
            get { return _is_DD_target; }
            set
            {
                _is_DD_target = value;
                gridCP.IsSimpleDropSink = value;
            }
        }

        public bool IsCPCisReadOnly
        {
            get { return _is_cpcis_read_only; }
            set { _is_cpcis_read_only = value; }
        }

        public bool IsCPPocReadOnly
        {
            get { return _is_cppoc_read_only; }
            set { _is_cppoc_read_only = value; }
        }

        public bool IsOnlyOriginOwn
        {
            get { return _is_onlyOriginOwn; }
            set { _is_onlyOriginOwn = value; }
        }

        public bool IsDD_OWNCP_moving
        {
            get { return _is_DD_OWNCP_moving; }
            set { _is_DD_OWNCP_moving = value; }
        }

        public bool IsNocpAllowed
        {
            get { return _is_nocp_allowed; }
            set { _is_nocp_allowed = value; }
        }

        public bool IsChngKeyIgnored
        {
            get { return _is_chngkey_ignored; }
            set { _is_chngkey_ignored = value; }
        }

        /// <summary>
        /// When shown, the filter box is attached to the grid and its text is reset; when hidden,
        /// it is detached.
        /// </summary>
        public bool ShowFilter
        {
            get { return _showFilter; }
            set
            {
                _showFilter = value;
                if (value)
                {
                    ucFilter.Visible = true;
                    ucFilter.textBox.Text = "";
                    ucFilter.Grid = this.gridCP;
                }
                else
                {
                    ucFilter.Visible = false;
                    ucFilter.Grid = null;
                }
                

            }
        }

        public bool IsEQOwnRecalculated
        {
            get { return _is_eq_own_recalculated; }
            set { _is_eq_own_recalculated = value; }
        }

        #region Action

        /// <summary>
        /// Tells whether `so` may be added at target row `tc`, with `msg` as a hint or the reason
        /// for refusal. Rules apply in order: read-only modes, source type, emission sources
        /// (always refused here), missing emitter, then shareholder, ownership and number sources.
        /// For calls without drag and drop (`dd` false), the first three refusals give empty
        /// messages.
        /// </summary>
        internal bool CanAdd(object so, CPShow tc, bool dd,out string msg)
        {
            msg = "";

            if (_read_only == true && _is_one_ownership == false)
            {
                if(dd==true)
                    msg = "Táto tabuľka nie je modifikovateľná. Pre 'drag and drop' operáciu potiahnite subjekt do požadovanej tabuľky"; 
                else
                    msg = ""; 
                return false;
            }

            CPShow sc = so is CPShow ? (CPShow)so : null;

            // In read-only one-ownership mode, only an ownership or an emission can be placed.
            if (_read_only == true && _is_one_ownership == true)
            {
                if ((sc == null || (sc.subtyp != CPShow.Type.Own && sc.subtyp != CPShow.Type.Ems)) && (so is EmsShow) == false)
                {
                    if (dd == true)
                        msg = "Do tejto tabuľky je možné vložiť len emisiu alebo vlastníctvo.";
                    else
                        msg = "";
                    return false;
                }    
                
            }

            if (((so is EmsShow) == false) && ((so is CPShow) == false) && ((so is MjtShow) == false))
            {
                if(dd==true) 
                    msg = "Pre 'drag and drop' operáciu vyberte akcionára, vlastníctvo, alebo čísla CP"; 
                else 
                    msg="";  
                return false;
            }

            if (so is EmsShow)
            {
                msg = "Emitenta a emisiu vyberte stlačením tlačítka nastaviť v ľavej záložke 'Emitent / Emisia'";
                return false;
            }

            if(so is CPShow && ((CPShow)so).subtyp==CPShow.Type.Ems)
            {
                 msg = "Emitenta a emisiu vyberte stlačením tlačítka nastaviť v ľavej záložke 'Emitent / Emisia'";
                return false;
            }

            if (cp.emt.Count() == 0)
            {
                msg = "Prosím vyberte najprv Emisiu, pre ktorú chcete upisovať/prevádzať/meniť registrácie CP";
                return false;
            }


            // `sc` is null only for a `MjtShow` source, and the first test short-circuits before
            // `sc` is read.
            if (so is MjtShow || sc.subtyp == CPShow.Type.Mjt || sc.subtyp == CPShow.Type.Mjt_BPSV)
            {
                Mjt mjt = so is MjtShow ? ((MjtShow)so).mjt : sc.mjt;

                // With no target, no ownerships yet, or an emitter or emission target, a
                // shareholder creates a new ownership, unless only existing ownerships may be
                // added.
                if (tc == null || cp.cpown.Count == 0 || tc.subtyp == CPShow.Type.Emt || tc.subtyp == CPShow.Type.Ems)
                {
                    if (IsOnlyOriginOwn == true)
                    {
                        msg = "Môže sa pridať len existujúce vlastníctvo";
                        return false;
                    }
                    msg = "Vytvorte nové Vlastníctvo";
                    return true;
                }

                if (tc.subtyp == CPShow.Type.Own || tc.subtyp == CPShow.Type.CP_ || tc.subtyp == CPShow.Type.CP_CIS)
                {
                    msg = "Pridajte nového akcionára";
                    return true;
                }

                // Dropped on a shareholder row, the source becomes that row's co-owner; the same
                // key as the row's own shareholder is refused.
                if (tc.subtyp == CPShow.Type.Mjt)
                {
                    var row = (CPRow)tc.sub;
                    if (mjt.mjt_key == row.mjt_key)
                    {
                        msg = "V bezpodielovom spoluvlastníctve nemôže byť totožný Akcionár";
                        return false;
                    }
                    msg = "Pridajte, alebo vymeňte akcionára v BPSV";
                    return true;
                }

                if (tc.subtyp == CPShow.Type.Mjt_BPSV)
                {
                    var row = (CPRow)tc.sub;
                    if (mjt.mjt_key == row.mjt_key)
                    {
                        msg = "V bezpodielovom spoluvlastníctve nemôže byť totožný Akcionár";
                        return false;
                    }
                    msg = "Vymeňte akcionára v BPSV";
                    return true;
                }
            }

            if (sc.subtyp == CPShow.Type.Own)
            {
                var own = (CPOwn)sc.sub;

                // In only-origin mode the ownership must have a positive key, meaning it already
                // existed before; temporary negative keys are refused.
                if (IsOnlyOriginOwn == true)
                {
                    if(own.GetOwnKey() <= 0)
                    { 
                        msg = "Môže sa pridať len existujúce vlastníctvo";
                        return false;
                    }
                } 

                if (_is_one_ownership == true)
                    msg = "Vymente Vlastníctvo";
                else
                    msg = "Pridajte Vlastníctvo";
                return true;

            }

            if (sc.subtyp == CPShow.Type.CP_ || sc.subtyp == CPShow.Type.CP_CIS)
            {
                var own = (CPOwn)sc.sub;

                // Numbers can move only between ownerships of an emission whose `typregcp` is
                // `ci.typregcp_cislo`, and only onto a row that belongs to an ownership.
                if(sc.ems.typregcp != ci.typregcp_cislo)
                {
                    msg = "Cenné papiere danej emisie nie sú registrované";
                    return false;
                }

                if (tc == null || tc.subtyp == CPShow.Type.Ems || tc.subtyp == CPShow.Type.Emt)
                {
                    msg = "Zvoľte vlastníctvo pre ktoré chcete pridať čísla CP";
                    return false;
                }

                msg = "Pridajte čísla CP";
                return true;

            }
            // Fallback for any source/target pair not handled above; it is always refused.
            msg = "Source: " + sc.subject + "  Target: " + (tc == null ? "null" : tc.subject);
            return false;

        }

        /// <summary>
        /// Carries out an addition that `CanAdd` allowed, and rebuilds when the equal-ownership
        /// recalculation reports a change.
        /// </summary>
        internal void Add(object so, CPShow tc)
        {
            if (so is EmsShow)
            {
                AddEms((EmtShow)((EmsShow)so).Tag, (EmsShow)so);
                return;
            }

            if (so is CPShow)
            {
                var o = (CPShow)so;
                if (o.subtyp == CPShow.Type.Ems)
                {
                    EmtShow emt = new EmtShow(o.emt);
                    EmsShow ems = new EmsShow(o.ems);

                    AddEms(emt, ems);
                    return;
                }
            }

            // With no emitter yet, a dropped ownership first sets the emitter and emission from
            // its own data, then goes on to be added.
            if (cp.emt.Count() == 0 && so is CPShow)
            {
                var o = (CPShow)so;
                if (o.subtyp == CPShow.Type.Own)
                {
                    EmtShow emt = new EmtShow(o.emt);
                    EmsShow ems = new EmsShow(o.ems);

                    AddEms(emt, ems);
                }
            }

            var sc = so is CPShow ? (CPShow)so : null;

            if (so is MjtShow || sc.subtyp == CPShow.Type.Mjt || sc.subtyp == CPShow.Type.Mjt_BPSV)
            {
                // `AddMjt` returns null when it refused or warned, and then no recalculation runs.
                if (AddMjt(sc == null ? so : sc, tc) != null)
                    if (RecalculateEqualsOwn(tc == null ? null : tc.own))
                        this.CP = cp;
                return;
            }
            
            if (sc.subtyp == CPShow.Type.Own)
            {
                AddOwn(sc, tc);
                if (RecalculateEqualsOwn(sc.own))
                    this.CP = cp;
                return;
            }

            if (sc.subtyp == CPShow.Type.CP_ || sc.subtyp == CPShow.Type.CP_CIS)
            {
                AddCisCP(sc, tc);
                if (RecalculateEqualsOwn(sc.own))
                    this.CP = cp;
            }
        }

        /// <summary>
        /// Sets the emitter and emission from the given pair. Each must have `sasub` equal to
        /// `ci.sasub_Blok` or `ci.sasub_Aktiv`. Replacing either one, when ownerships exist, needs
        /// confirmation and clears all ownerships and shareholders. Keeping the same keys just
        /// stores fresh `Duplicate()` results.
        /// </summary>
        internal void AddEms(EmtShow emt, EmsShow ems)
        {
            bool changed_emt = false;
            bool changed_ems = false;

            if (emt.emt.sasub != ci.sasub_Blok && emt.emt.sasub != ci.sasub_Aktiv)
            { 
                MessageBox.Show(Helper.DLG, "Emitent nie je v stave - aktívny alebo blokovaný ", "eLCP - registrácia/prevod/zmena cenných papierov", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                return;
            }
            if (ems.ems.sasub != ci.sasub_Blok && ems.ems.sasub != ci.sasub_Aktiv)
            {
                MessageBox.Show(Helper.DLG, "Emisia nie je v stave - aktívna alebo blokovaná", "eLCP - registrácia/prevod/zmena cenných papierov", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                return;
            }

            if (cp.emt.Count != 0)
            {
                // Another emitter: everything is cleared and the new emitter is stored with an
                // empty emission list, so the emission step below always counts as changed.
                if ((cp.emt[0].emt_key == emt.emt_key) == false)
                {
                    if (cp.cpown.Count != 0 && DialogResult.OK != MessageBox.Show(Helper.DLG, "Pri zmene vybratého emitenta bude Vlastníctvo vymazané\n\nSkutočne chcete zmeniť emitenta ? ", "eLCP - registrácia/prevod/zmena cenných papierov", MessageBoxButtons.OKCancel, MessageBoxIcon.Question))
                        return;

                    changed_emt = true;

                    cp.cpown.Clear();
                    cp.emt.Clear();
                    cp.mjt.Clear();
                    cp.emt.Add((Emt)emt.emt.Duplicate());
                    cp.emt[0].ems.Clear();

                }
                else
                {
                    // Same emitter: its data is refreshed, but the current emission object is kept
                    // in its list.
                    Emt new_emt = (Emt)emt.emt.Duplicate();
                    new_emt.ems.Clear();
                    new_emt.ems.Add(cp.emt[0].ems[0]);
                    cp.emt[0] = new_emt;

                }
            }
            else
            {
                cp.emt.Add((Emt)emt.emt.Duplicate());
                cp.emt[0].ems.Clear();
                changed_emt = true;
            }

            if (cp.emt[0].ems.Count != 0)
            {
                if ((cp.emt[0].ems[0].ems_key == ems.ems_key) == false)
                {
                    if (cp.cpown.Count != 0 && DialogResult.OK != MessageBox.Show(Helper.DLG, "Pri zmene vybratej emisie bude Vlastníctvo vymazané\n\nSkutočne chcete zmeniť emisiu ? ", "eLCP - registrácia/prevod/zmena cenných papierov", MessageBoxButtons.OKCancel, MessageBoxIcon.Question))
                        return;

                    changed_ems = true;

                    cp.cpown.Clear();
                    cp.emt[0].ems.Clear();
                    cp.mjt.Clear();
                    cp.emt[0].ems.Add((Ems)ems.ems.Duplicate());
                }
                else
                {
                    cp.emt[0].ems[0] = (Ems)ems.ems.Duplicate();
                }
            }
            else
            {
                changed_ems = true;
                cp.emt[0].ems.Add((Ems)ems.ems.Duplicate());
            }


            // Rebuilds before raising the event, so handlers see the new tree. If the emitter
            // changed, only `EmtChangedEvent` is raised even though the emission also changed.
            CP = cp;


            if (changed_emt && EmtChangedEvent != null)
                EmtChangedEvent(emt, ems);
            else if (changed_ems && EmsChangedEvent != null)
                EmsChangedEvent(emt, ems);

        }

        /// <summary>
        /// Adds a shareholder, with an optional co-owner when the source row has one, at target
        /// `tc`. Without a usable target it creates a new ownership; on an ownership or number row
        /// it adds a row to that ownership; on a shareholder or co-owner row it sets the co-owner.
        /// Returns the stored shareholder, or null when refused.
        /// </summary>
        internal Mjt AddMjt(Object sc, CPShow tc)
        {
            var mjt = sc is MjtShow ? (Mjt)(((MjtShow)sc).mjt).Duplicate() : (Mjt)((CPShow)sc).mjt.Duplicate();
            var mjt_bpsv = sc is MjtShow ? null : ((CPShow)sc).mjt_bpsv;
            mjt_bpsv = (mjt_bpsv != null) ? (Mjt)mjt_bpsv.Duplicate() : null;
                                              

            // Both shareholders are tied to the current emitter's key before they are stored.
            mjt.emt_key = cp.emt[0].emt_key;
            if (mjt_bpsv != null)
                mjt_bpsv.emt_key = cp.emt[0].emt_key;



            if (tc == null || cp.cpown.Count == 0 || tc.subtyp == CPShow.Type.Emt || tc.subtyp == CPShow.Type.Ems)
            {
                if (IsOnlyOriginOwn == true)
                {
                    MessageBox.Show(Helper.DLG, "Môže sa pridať len existujúce vlastníctvo\n\nAk chcete pridať akcionára, pri 'drag and drop operácii' ho nasmerujte na požadované vlastníctvo, pri dvojkliku najprv požadované vlastníctvo selektujte", "eLCP - registrácia/prevod/zmena cenných papierov", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return null;
                }


                // One-ownership mode keeps at most one ownership, so existing ones are dropped
                // before the new one is created.
                if (_is_one_ownership == true)
                {
                    cp.cpown.Clear();

                    if (DeleteObsoleteMjtEvent != null)
                        DeleteObsoleteMjtEvent();

                }

                var own = new CPOwn(false);

                cp.cpown.Add(own);

                // The new ownership gets fresh negative keys. For example, with both counters at
                // 0, the row gets `own_key` -1 and `cp_key` -1.
                var cprow = new CPRow(false)
                {
                    own_key = --own_key_internal,
                    cp_key = --cp_key_internal,
                    mjt_key = mjt.mjt_key,
                    mjt_key_bpsv = mjt_bpsv == null ? null : mjt_bpsv.mjt_key,
                    ems_key = cp.emt[0].ems[0].ems_key
                };

                own.cprow.Add(cprow);

                AddMjtIfNotExists(mjt);
                if (mjt_bpsv != null) AddMjtIfNotExists(mjt_bpsv);
            

                CP = cp;

                if (OwnChangedEvent != null)
                    OwnChangedEvent(new CPShow(cp, own, CPShow.Type.Own), true);

                return mjt;
            }

            if (tc.subtyp == CPShow.Type.Own || tc.subtyp == CPShow.Type.CP_ || tc.subtyp == CPShow.Type.CP_CIS)
            {
                var own = tc.own;
                // The new row shares the ownership's key from its first row, and its count is the
                // ownership's current count, so all rows of the ownership stay equal.
                var cprow = new CPRow(false)
                {
                    own_key = own.cprow[0].own_key,
                    cp_key = --cp_key_internal,
                    mjt_key = mjt.mjt_key,
                    mjt_key_bpsv = mjt_bpsv == null ? null : mjt_bpsv.mjt_key,
                    pocet = tc.own.GetPocetCP(),
                    ems_key = cp.emt[0].ems[0].ems_key
                };
                
                // Refused when the ownership already has the same shareholder pair in either
                // order.
                if (IsOwnDuplMjt(own, cprow.mjt_key, cprow.mjt_key_bpsv) == true)
                {
                    MessageBox.Show(Helper.DLG, "Duplicitný akcionár/akcionári", "eLCP - registrácia/prevod/zmena cenných papierov", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                    return null;
                }
                own.cprow.Add(cprow);
                AddMjtIfNotExists(mjt);
                if (mjt_bpsv != null) AddMjtIfNotExists(mjt_bpsv);
                this.CP = cp;
                return mjt;
            }

            if (tc.subtyp == CPShow.Type.Mjt)
            {
                var row = (CPRow)tc.sub;
                // The check uses the row's shareholder plus the new co-owner, so the result cannot
                // repeat a pair already in the ownership.
                if (IsOwnDuplMjt(tc.own, row.mjt_key, mjt.mjt_key) == true)
                {
                    MessageBox.Show(Helper.DLG, "Duplicitný akcionár/akcionári", "eLCP - registrácia/prevod/zmena cenných papierov", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                    return null;
                }
                row.mjt_key_bpsv = mjt.mjt_key;
                AddMjtIfNotExists(mjt);
                this.CP = cp;
                return mjt;
            }

            if (tc.subtyp == CPShow.Type.Mjt_BPSV)
            {
                var row = (CPRow)tc.sub;
                if (IsOwnDuplMjt(tc.own, row.mjt_key, mjt.mjt_key) == true)
                {
                    MessageBox.Show(Helper.DLG, "Duplicitný akcionár/akcionári", "eLCP - registrácia/prevod/zmena cenných papierov", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                    return null;
                }
                row.mjt_key_bpsv = mjt.mjt_key;
                AddMjtIfNotExists(mjt);
                this.CP = cp;
                return mjt;
            }

            return null;
        }

        /// <summary>
        /// Adds the result of `Duplicate()` on the source ownership. One-ownership mode clears
        /// existing ownerships and shareholders first. Only-origin mode refuses a key already
        /// present and keeps the original keys. Otherwise the ownership gets one new negative
        /// `own_key` and each row gets its own new `cp_key`.
        /// </summary>
        internal void AddOwn(CPShow sc, CPShow tc)
        {
            CPOwn sown = sc.own;
            CPOwn own = (CPOwn)sown.Duplicate();

            if (_is_one_ownership == true)
            { 
                cp.cpown.Clear();
                cp.mjt.Clear();
            }

            if (IsOnlyOriginOwn == true)
            {
                if(cp.cpown.Where(aaa => (aaa.GetOwnKey()) == (sown.GetOwnKey())).Count() > 0)
                {
                    MessageBox.Show(Helper.DLG, "Tabuľka už toto vlastníctvo obsahuje", "eLCP - registrácia/prevod/zmena cenných papierov", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
            
                    return;
                } 
            }

            // When `IsDD_OWNCP_moving` is off, the ownership arrives with no numbers and a zero
            // count on every row.
            if (IsDD_OWNCP_moving == false)
            {
                own.cis.Clear();
                foreach (var row in own.cprow)
                    row.pocet = 0;
            }

            cp.cpown.Add(own);


            if (IsOnlyOriginOwn == false)
            {
                // One key for the whole ownership. For example, from -2 all its rows get -3, and
                // their `cp_key` values continue downward from the cp counter.
                own_key_internal--;
                foreach (var row in own.cprow)
                {
                    row.own_key = own_key_internal;
                    row.cp_key = --cp_key_internal;
                    row.ems_key = cp.emt[0].ems[0].ems_key;
                }
            }

            foreach (var mjt in sc.mjts)
                AddMjtIfNotExists(mjt);

            CP = cp;

            // With the first ownership in place, the whole tree is expanded and the columns are
            // resized.
            if (cp.cpown.Count == 1)
            {
                this.gridCP.ExpandAll();
                Helper.AutoResCol(gridCP);
            }

            if (OwnChangedEvent != null)
                OwnChangedEvent(new CPShow(cp, own, CPShow.Type.Own), true);
        }

        /// <summary>
        /// Appends to the target's ownership either all numbers of the source ownership (for a CP_
        /// row) or the single dragged number, using `Duplicate()` results, then recomputes the row
        /// counts. The target must belong to an ownership, which `CanAdd` requires.
        /// </summary>
        internal void AddCisCP(CPShow sc, CPShow tc)
        {
            CPOwn own = tc.own;
            CPOwn sown = sc.own;

            if (sc.subtyp == CPShow.Type.CP_)
                own.cis.AddRange(sown.cis.Select(aaa => (CPCis)aaa.Duplicate()));
            else
                own.cis.Add((CPCis)sc.ciscp.Duplicate());

            RefreshCisCPPocet(tc);

            if (RecalculateEqualsOwn(own)==false)
                this.CP = cp;
        }

        /// <summary>
        /// Opens a multi-line editor for the numbers of the ownership behind `cps` and replaces its
        /// list with the result. It does nothing for emitter or emission rows, for emissions
        /// without number registration, or when numbers are read-only.
        /// </summary>
        internal void EditCPCis(CPShow cps)
        {
            if (cps == null) return;
            if (cps.subtyp == CPShow.Type.Ems) return;
            if (cps.subtyp == CPShow.Type.Emt) return;
            
            if (cps.ems.typregcp != ci.typregcp_cislo) return;

            if (IsCPCisReadOnly == true) return;

            var ix = gridCP.IndexOf(cps);
            CPShow ccp = null;
            // Finds the CP_ row to anchor the editor: the row itself, the first child of an
            // ownership row after expanding it, or else the nearest CP_ row found by scanning
            // upward. An index out of range ends the scan.
            if(cps.subtyp == CPShow.Type.CP_)
                ccp = cps;
            if (cps.subtyp == CPShow.Type.Own)
            {
                gridCP.Expand(cps);
                ix++;
                ccp = ((OLVListItem)this.gridCP.Items[ix]).RowObject as CPShow;
            }
            if (ccp == null)
            { 
                for (; ix >= 0; ix--)
                {
                    try
                    {
                        ccp = ((OLVListItem)gridCP.Items[ix]).RowObject as CPShow;
                        if (ccp.subtyp == CPShow.Type.CP_) break;

                    }
                    catch { ix = -1; }
                }
                if (ix < 0) return;
            }

            if (ccp.subtyp != CPShow.Type.CP_) return;
            // The CP_ row found must belong to the same ownership as `cps`.
            if (cps.own.GetOwnKey() != ccp.own.GetOwnKey()) return;

            var itm = (OLVListItem)gridCP.Items[ix];
            var pos = gridCP.PointToScreen(itm.Position);
            // The editor is placed 70 pixels before the right edge of column 2 and 3 pixels above
            // the row.
            pos.X += this.gridCP.Columns[0].Width + this.gridCP.Columns[1].Width + this.gridCP.Columns[2].Width - 70;
            pos.Y -= 3;
            TextEdit te = new TextEdit(TextEdit.Type.CisCP);
            te.SetToControlPosition(pos);
            te.Text = "";
            // Existing non-empty numbers are shown one per line, and the last newline is removed.
            foreach (var aaa in ccp.own.cis.Where(bbb => (bbb.cis ?? "").Length > 0).Select(aaa => aaa.cis))
                te.Text += aaa + "\n";

            if (te.Text.Length > 0) te.Text = te.Text.Substring(0, te.Text.Length - 1);

            te.CannCloseEvent += new TextEdit.CannCloseDelegate(editCisCP_CannCloseEvent);

            te.Tag = cps;
            if (te.ShowDialog() == DialogResult.Cancel) { te.Dispose(); return; }

            var cis = te.Text.Trim().Split('\n');
            te.Dispose();
            // Lines are trimmed, duplicates are dropped and empty lines are removed. For example,
            // "A\n A \n\nB" gives ["A","B"].
            cis = cis.Select(aaa => aaa.Trim()).Distinct().Where(bbb => bbb.Length > 0).ToArray();
 
            cps.own.cis.Clear();
            var lot = cps.ems.hcp_lot;
            cps.own.cis.AddRange(cis.Select(aaa => new CPCis(aaa, lot)));

            // Each row's count becomes the sum of the new numbers' `hcp_pocet` values, with null
            // counted as 1.
            var pocet = cps.own.cis.Sum(aaa => aaa.hcp_pocet ?? 1);
            foreach (var row in cps.own.cprow)
                row.pocet = pocet;

            if (RecalculateEqualsOwn(cps.own) == false)
                this.CP = cp;
        }

        /// <summary>
        /// Runs when the editor tries to close and keeps it open on false. Any line over 64
        /// characters is rejected outright. Repeated lines need the user's OK, after which
        /// `EditCPCis` drops the repeats.
        /// </summary>
        private bool editCisCP_CannCloseEvent(TextEdit te)
        { 
             var cps =  (CPShow)te.Tag;

             var cis = te.Text.Trim().Split('\n');
             cis = cis.Select(aaa => aaa.Trim()).Where(bbb => bbb.Length > 0).ToArray();

             if (cis.Where(aaa => aaa.Length >64).Count()>0)
             {
                 MessageBox.Show(Helper.DLG, "Niektoré z čísiel CP majú viac ako 64 znakova", "eLCP - registrácia/prevod/zmena cenných papierov", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                 return false;
             }
             if (cis.Count() != cis.Distinct().Count() && DialogResult.OK != MessageBox.Show(Helper.DLG, "Niektoré z čísiel CP sú duplicitné\n\n Môžu byť duplicitné čísla vymazané ?", "eLCP - registrácia/prevod/zmena cenných papierov", MessageBoxButtons.OKCancel, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2))
                 return false;

             return true;
        }

        #endregion

        #region Helper

        

        /// <summary>
        /// Only columns 1 and 2 can be edited. Column 1 is editable on every editable row, except
        /// number rows when `IsCPPocReadOnly` is set. Column 2 is editable only on number rows when
        /// `IsCPCisReadOnly` is off. For example, column 2 of an ownership row returns false.
        /// </summary>
        internal bool IsEditableCell(CPShow c, int ix)
        {
            if (c.IsEditable == false) return false;
            if (ix > 2 || ix <= 0) return false;
            if (ix == 1) return c.subtyp != CPShow.Type.CP_CIS || _is_cppoc_read_only == false;
            return (c.subtyp == CPShow.Type.CP_CIS && _is_cpcis_read_only == false);
        }

        /// <summary>
        /// True when a row of `own` has the same shareholder pair in either order. A null co-owner
        /// is mapped to `long.MinValue` so two nulls match. For example, a row (5,7) matches a
        /// query (7,5), and a row (5,null) matches (5,null). `First` throws when nothing matches,
        /// which gives false.
        /// </summary>
        internal bool IsOwnDuplMjt(CPOwn own, long? mjt_key, long? mjt_key_bpsv)
        {
            try
            {
                own.cprow.First(aaa => (aaa.mjt_key == mjt_key && (aaa.mjt_key_bpsv??long.MinValue) == (mjt_key_bpsv??long.MinValue)) || (aaa.mjt_key == (mjt_key_bpsv ?? long.MinValue) && (aaa.mjt_key_bpsv ?? long.MinValue) == mjt_key));
                return true;
            }
            catch { return false; }
        }

        /// <summary>
        /// Shareholders are matched only by `mjt_key`; if one is already present, the given object
        /// is not stored.
        /// </summary>
        internal void AddMjtIfNotExists(Mjt mjt)
        {
            try
            {
                cp.mjt.First(aaa => aaa.mjt_key == mjt.mjt_key);
            }
            catch { cp.mjt.Add(mjt); }
        }

        /// <summary>
        /// For number-registered emissions only, sets every row's count to the sum of the
        /// ownership's number counts, with null counted as 1. For example, three numbers with
        /// counts null, null and 10 give 12.
        /// </summary>
        internal void RefreshCisCPPocet(CPShow cps)
        {
            var own = cps.own;

            if (own == null)
                return;

            if (cps.ems == null)
                return;

            if (cps.ems.typregcp != ci.typregcp_cislo)
                return;

            long pocet = own.cis.Sum(aaa => aaa.hcp_pocet ?? 1);

            foreach (var rrr in own.cprow)
                rrr.pocet = pocet;
        }

        /// <summary>
        /// Same sum as above, but without the emission check; `RecalculateEqualsOwn` calls it after
        /// it has already chosen the number branch.
        /// </summary>
        private void RefreshCisCPPocet(CPOwn own)
        {
            if (own == null)
                return;

            long pocet = own.cis.Sum(aaa => aaa.hcp_pocet ?? 1);

            foreach (var rrr in own.cprow)
                rrr.pocet = pocet;
        }

        /// <summary>
        /// Checks a duplicate of the data, returned through `c`. The count normalizations and
        /// unused-shareholder cleanup below act on `c`. Each problem is added to `spr`, and the
        /// `finally` block fills `spr` even after an early return. Returns false when any entry has
        /// a state above `Warning`.
        /// </summary>
        internal bool IsValid(out Spr[] spr, ref CP c)
        {
            spr = null;
            var sprl = new List<Spr>();
            c = (CP)cp.Duplicate();
            try
            {

                if (c.emt.Count == 0)
                {
                    sprl.Add(new Spr("Chýbajúca hodnota", Trace.State.Error, "Nie je zadaný emitent", "Emitent"));
                    return false;
                }
                if (c.emt[0].ems.Count == 0)
                {
                    sprl.Add(new Spr("Chýbajúca hodnota", Trace.State.Error, "Nie je zadaná emisia", "Emisia"));
                    return false;
                }

                var ol = new List<long?>();
                foreach (var own in c.cpown)
                    ol.AddRange(own.cprow.Select(aaa => aaa.ems_key).Distinct());
                var l1 = ol.Distinct().ToArray();

                var ol1 = new List<long?>();
                foreach (var emt in c.emt)
                    ol1.AddRange(emt.ems.Select(aaa => aaa.ems_key).Distinct());
                var l2 = ol1.Distinct().ToArray();

                // The number of distinct emission keys used by rows must equal the number held
                // under the emitters.
                if (l1.Count() != l2.Count())
                {
                    sprl.Add(new Spr("Chýbajúca hodnota", Trace.State.Error, "Nie sú prítomné všetky emisie", "Emisia"));
                }

                var ml = new List<long?>();

                // Unused shareholders are removed before the shareholder keys used by rows are
                // compared with the keys in the list.
                CPShow.DeleteObsoleteMjt(c, true);

                ml.Clear();
                foreach (var own in c.cpown)
                {
                    ml.AddRange(own.cprow.Select(aaa => aaa.mjt_key).Distinct());
                    ml.AddRange(own.cprow.Where(aaa => aaa.mjt_key_bpsv != null).Select(aaa => aaa.mjt_key_bpsv).Distinct());
                }
                var m1 = ml.Distinct().ToArray();
                var m2 = c.mjt.Select(aaa => aaa.mjt_key).Distinct().ToArray();

                if (m1.Count() != m2.Count())
                {
                    sprl.Add(new Spr("Chýbajúca hodnota", Trace.State.Error, "Nie sú prítomní všetci akcionári", "Akcionári"));
                }

                foreach (CPOwn own in c.cpown)
                {
                    var emsk = own.GetEmsKey();

                    Ems ems = null;
                    // For each emitter, `First` throws when no emission has the ownership's key; a
                    // later emitter's match overwrites an earlier one.
                    foreach(Emt emt in c.emt)
                        try { ems = emt.ems.First(aaa => aaa.ems_key == emsk); }
                        catch { }

                    if (ems == null)
                    {
                        sprl.Add(new Spr("Chýbajúca hodnota", Trace.State.Error, "Nie je zadaná emisia (2)", "Emisia"));
                        return false;
                    }
                    if (ems.typregcp == ci.typregcp_pocet)
                    {
                        var pocet = own.GetPocetCP();
                        // A count-registered ownership must be a multiple of the lot size (1 when
                        // the lot is null); for example, lot 100 and count 250 leave 50, which is
                        // an error. A null row count is set to 0, and every row must carry the
                        // ownership's count.
                        if (pocet % (ems.hcp_lot == null ? 1 : ems.hcp_lot) != 0) sprl.Add(new Spr("Chybná hodnota", Trace.State.Error, "Počet CP nie je násobkom LOT-u emisie", "Počet CP"));

                        foreach (var cprow in own.cprow)
                        {
                            cprow.pocet = cprow.pocet ?? 0;
                            if (cprow.pocet != pocet)
                            {
                                sprl.Add(new Spr("Chybná hodnota", Trace.State.Error, "Nie je zadaná, alebo chybná hodnota počtu CP", "Počet CP"));
                                break;
                            }

                        }
                        if (pocet.GetValueOrDefault() == 0 && _is_nocp_allowed == false)
                            sprl.Add(new Spr("Chybná hodnota", Trace.State.Error, "Nie zadaný počet CP", "Počet CP"));

                    }

                    if (ems.typregcp == ci.typregcp_cislo)
                    {
                        
                        // For number registration, the count is the sum of the number counts (null
                        // as 1), and it is written into every row before the lot and number
                        // checks.
                        var pocet = (long?) own.cis.Sum(aaa => aaa.hcp_pocet??1);
                        
                        if (pocet == 0 && _is_nocp_allowed == false)
                            sprl.Add(new Spr("Chybná hodnota", Trace.State.Error, "Nie sú zadané čísla CP", "Číslo CP"));

                        if (pocet % (ems.hcp_lot == null ? 1 : ems.hcp_lot) != 0) 
                            sprl.Add(new Spr("Chybná hodnota", Trace.State.Error, "Počet CP nie je násobkom LOT-u emisie", "Počet CP"));

                        foreach (var cprow in own.cprow)
                            cprow.pocet = pocet;


                        // Each number must be non-empty and at most 64 characters long.
                        if (own.cis.Where(aaa => (aaa.cis ?? "").Length == 0 || aaa.cis.Length > 64).Count() > 0)
                        {
                            sprl.Add(new Spr("Chybná hodnota", Trace.State.Error, "Chybné číslo CP", "Číslo CP"));
                        }

                        

                        if (pocet.GetValueOrDefault() == 0 && _is_nocp_allowed == false)
                            sprl.Add(new Spr("Chybná hodnota", Trace.State.Error, "Nie zadaný žiadny CP", "Počet CP"));
                    }

                    if (ems.typregcp == ci.typregcp_bez)
                    {
                        // For registration without numbers or counts, any count or number on the
                        // ownership is an error.
                        if (own.GetPocetCP().GetValueOrDefault() != 0 || own.cis.Count!= 0)
                            sprl.Add(new Spr("Chybná hodnota", Trace.State.Error, "Sú zadané CP pre registráciu bez čísiel a počtu", "Počet CP"));
                    }

                    // The row shares must add up to exactly 1, with a null share counted as "1/1".
                    // For example, "1/2" and "1/2" pass, and a single row with no share passes. A
                    // share that fails to parse stops the summing.
                    var f = new Fraction();
                    foreach (var row in own.cprow)
                    {
                        try
                        {
                            f += Fraction.ToFraction(row.pod_zlm ?? "1/1");
                        }
                        catch { break; }
                    }

                    if (f != 1)
                        sprl.Add(new Spr("Chybná hodnota", Trace.State.Error, "Chybné zlomoky podielového vlastníctva ", "Podiel CP"));
                }

                // Numbers are gathered from `cp` itself. `First` throws when no number text
                // appears on two different objects, so the duplicate error is added only when a
                // repeat exists.
                var cl = new List<CPCis>();
                foreach (var own in cp.cpown)
                    cl.AddRange(own.cis);
            
                try
                {
                    if (cl.Count > 1)
                    {
                        cl.First(aaa => cl.Where(bbb => bbb.cis == aaa.cis && bbb.Equals(aaa) == false).Count() > 0);
                        sprl.Add(new Spr("Duplicita čísiel CP", Trace.State.Error, "Existujú duplicitné čísla CP", "Číslo CP"));
                    }
                }
                catch { }

            }
            finally
            {
                spr = sprl.ToArray();
            }


            if (spr.Where(aaa => (int)aaa.state > (int)Trace.State.Warning).Count() > 0)
                return false;
            return true;
        }

        /// <summary>
        /// Lets other code raise `DeleteObsoleteMjtEvent` without accessing the event directly.
        /// </summary>
        internal void CallDeleteObsoleteMjtEvent()
        {
            if (DeleteObsoleteMjtEvent != null)
                DeleteObsoleteMjtEvent();
        }

        #endregion

        #region equal_own_helper

        /// <summary>
        /// When `IsEQOwnRecalculated` is on, gives the first ownership that matches `equal_own`
        /// whatever the other ownerships leave over. `eo` only gates the call: it must be non-null
        /// and not `is_null`. `typ` is null unless there is exactly one emitter with exactly one
        /// emission, in which case no branch below applies.
        /// </summary>
        internal bool RecalculateEqualsOwn(CPOwn eo)
        {
            if (_is_eq_own_recalculated == false)
                return false;
            var typ = (cp != null && cp.emt != null && cp.emt.Count == 1 && cp.emt[0].ems != null && cp.emt[0].ems.Count == 1) ? cp.emt[0].ems[0].typregcp : null;

            if (equal_own == null || eo == null || eo.is_null==true)
                return false;
            if (typ == ci.typregcp_bez)
                return false;

            CPOwn own = null;


            long pocet = 0;
            var cpc_o = new System.Collections.Generic.List<string>();
            var cpc_n = new System.Collections.Generic.List<string>();


            // The matching ownership is taken out; counts and numbers are gathered from all the
            // others.
            foreach (var o in cp.cpown)
            {
                if (own == null && IsEqualOwn(equal_own, o))   
                {
                    own = o;
                    cpc_n.AddRange(own.cis.Select(aaa => aaa.cis));
                    continue;
                }

                pocet += o.GetPocetCP() ?? 0;
                if (o.cis != null)
                    cpc_o.AddRange(o.cis.Select(aaa => aaa.cis));

            }
            if (own == null) return false;

            // Count registration: the remainder is the reference count minus the others' counts,
            // with a floor of 0. For example, 1000 minus 300 and 200 gives 500, while others
            // totaling 1200 give 0. True tells the caller to rebuild.
            var pocet1 = (equal_own.GetPocetCP() ?? 0) - pocet;
            if (typ == ci.typregcp_pocet)
            {
                pocet1 = pocet1 < 0 ? 0 : pocet1;
                foreach (var row in own.cprow)
                    row.pocet = pocet1;
                return true;
            }
            if (typ == ci.typregcp_cislo)
            {
                // Number registration: the ownership gets `Duplicate()` results of each reference
                // number that no other ownership uses. For example, reference {A,B,C} with B held
                // elsewhere gives {A,C} and a count of 2. This branch rebuilds the tree itself and
                // returns false.
                var cll = equal_own.cis.Where(aaa => cpc_o.Contains(aaa.cis) == false).Select(aaa => (CPCis)aaa.Duplicate()).ToList();
                own.cis = cll;
                this.RefreshCisCPPocet(own);
                
                this.CP = cp;
                return false;
                
            }
            return false;
        }

        /// <summary>
        /// True when `o1` has the same number of rows as `o`, and each row of `o` has a row in `o1`
        /// with the same share (null as "1/1") and the same shareholder pair in either order (null
        /// co-owner as 0). For example, rows (5,null,"1/2") and (6,null,"1/2") match the same rows
        /// in reverse order. A null `o`, an empty `o`, or any exception gives false.
        /// </summary>
        internal bool IsEqualOwn(CPOwn o, CPOwn o1)
        {
            try
            {
                if (o == null || o.cprow.Count == 0 || o.cprow.Count != o1.cprow.Count)
                    return false;

                foreach (var row in o.cprow)
                {
                    try
                    {
                        o1.cprow.First(aaa => ((aaa.pod_zlm ?? "1/1") == (row.pod_zlm ?? "1/1") &&
                          ((aaa.mjt_key == row.mjt_key && aaa.mjt_key_bpsv.GetValueOrDefault() == row.mjt_key_bpsv.GetValueOrDefault()) ||
                           (aaa.mjt_key == row.mjt_key_bpsv.GetValueOrDefault() && aaa.mjt_key_bpsv.GetValueOrDefault() == row.mjt_key))
                          ));
                    }
                    catch { return false; }
                }
            }
            catch { return false; }
            return true;
        }

        #endregion
    }
}
