// Stands in for ObjectListView (namespace BrightIdeasSoftware), which no package registry serves here.
// A plain, non-virtual System.Windows.Forms.ListView in Details view whose rows are built from
// model objects: each column shows the model property named by its AspectName.

using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace BrightIdeasSoftware
{
    public class ObjectListView : ListView, ISupportInitialize
    {
        public enum CellEditActivateMode
        {
            None = 0,
            DoubleClick = 2,
        }

        internal readonly List<object> roots = new List<object>();
        readonly List<OLVColumn> allColumns = new List<OLVColumn>();
        readonly TextOverlay overlayText = new TextOverlay();
        TextMatchFilter additionalFilter;
        int initDepth;
        int quietSelection;
        bool clampPending;

        // In-place cell editing.
        CellEditor editor;
        OLVListItem editItem;
        OLVColumn editColumn;
        CellEditEventArgs editArgs;
        bool editFinishing;
        int editGeneration;

        // Drag and drop feedback.
        Label infoLabel;
        bool isSimpleDropSink;
        bool isSimpleDragSource;

        public ObjectListView()
        {
            View = View.Details;
            FullRowSelect = true;
            HideSelection = false;
        }

        #region Events

        public event EventHandler<FormatRowEventArgs> FormatRow;
        public event EventHandler<FormatCellEventArgs> FormatCell;
        public event CellEditEventHandler CellEditStarting;
        public event CellEditEventHandler CellEditValidating;
        public event CellEditEventHandler CellEditFinished;
        public event EventHandler<OlvDropEventArgs> CanDrop;
        public event EventHandler<OlvDropEventArgs> Dropped;

        #endregion

        #region Settings

        /// <summary>Every column, shown or not; RebuildColumns shows those whose IsVisible is set.</summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public List<OLVColumn> AllColumns
        {
            get { return allColumns; }
        }

        public CellEditActivateMode CellEditActivation { get; set; }
        /// <summary>Enter commits and goes on to edit the same column of the next row.</summary>
        public bool CellEditEnterChangesRows { get; set; }
        /// <summary>Tab past the last column goes on to the next row.</summary>
        public bool CellEditTabChangesRows { get; set; }

        /// <summary>Rows can be dragged from the list; a drag over the list it came from raises CanDrop only for its InfoMessage.</summary>
        public bool IsSimpleDragSource
        {
            get { return isSimpleDragSource; }
            set
            {
                isSimpleDragSource = value;
                AllowDrop = isSimpleDragSource || isSimpleDropSink;
            }
        }

        /// <summary>Models dragged from any ObjectListView can be dropped here (CanDrop, then Dropped).</summary>
        public bool IsSimpleDropSink
        {
            get { return isSimpleDropSink; }
            set
            {
                isSimpleDropSink = value;
                AllowDrop = isSimpleDragSource || isSimpleDropSink;
            }
        }

        public HighlightTextRenderer DefaultRenderer { get; set; }

        /// <summary>Rows whose model the filter does not match are not shown; null shows all.</summary>
        public TextMatchFilter AdditionalFilter
        {
            get { return additionalFilter; }
            set
            {
                additionalFilter = value;
                BuildList();
            }
        }

        // Settings of the original's own drawing: kept, with no further effect here.
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public TextOverlay OverlayText
        {
            get { return overlayText; }
        }
        public Color SelectedBackColor { get; set; }
        public Color SelectedForeColor { get; set; }
        public Color UnfocusedSelectedBackColor { get; set; }
        public Color UnfocusedSelectedForeColor { get; set; }
        public Color HighlightBackgroundColor { get; set; }
        public Color HighlightForegroundColor { get; set; }
        public bool UseCustomSelectionColors { get; set; }
        public bool UseFiltering { get; set; }
        public bool UseHotItem { get; set; }
        public bool UseTranslucentHotItem { get; set; }
        public bool HasCollapsibleGroups { get; set; }
        public bool ShowFilterMenuOnRightClick { get; set; }
        public bool ShowImagesOnSubItems { get; set; }

        /// <summary>Ignored: rows are always drawn by the plain ListView.</summary>
        public new bool OwnerDraw
        {
            get { return false; }
            set { }
        }

        /// <summary>Ignored: the list always holds real items.</summary>
        public new bool VirtualMode
        {
            get { return false; }
            set { }
        }

        #endregion

        #region Models

        /// <summary>The models of the list (for a TreeListView, its roots).</summary>
        public IEnumerable Objects
        {
            get { return new ArrayList(roots); }
            set { SetRoots(value); }
        }

        public void AddObject(object model)
        {
            if (model == null) return;
            roots.Add(model);
            BuildList();
        }

        public void RemoveObject(object model)
        {
            int i = FindIn(roots, model);
            if (i < 0) return;
            roots.RemoveAt(i);
            BuildList();
        }

        public void ClearObjects()
        {
            SetRoots(null);
        }

        internal virtual void SetRoots(IEnumerable models)
        {
            roots.Clear();
            if (models != null)
                foreach (object o in models)
                    if (o != null) roots.Add(o);
            BuildList();
        }

        /// <summary>The model of the first selected row; setting it selects the row whose model is it or Equals it (null clears).</summary>
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public object SelectedObject
        {
            get
            {
                OLVListItem item = SelectedIndices.Count > 0 ? Items[SelectedIndices[0]] as OLVListItem : null;
                return item == null ? null : item.RowObject;
            }
            set
            {
                int i = value == null ? -1 : IndexOf(value);
                SelectOnly(i);
            }
        }

        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public int SelectedIndex
        {
            get { return SelectedIndices.Count > 0 ? SelectedIndices[0] : -1; }
        }

        void SelectOnly(int index)
        {
            ListViewItem target = index >= 0 ? Items[index] : null;
            List<ListViewItem> old = new List<ListViewItem>();
            foreach (ListViewItem it in SelectedItems) old.Add(it);
            foreach (ListViewItem it in old)
                if (it != target) it.Selected = false;
            if (target != null)
            {
                target.Selected = true;
                target.Focused = true;
            }
        }

        /// <summary>Display index of the row showing model (the same instance, else one it Equals), or -1.</summary>
        public int IndexOf(object model)
        {
            if (model == null) return -1;
            int n = Items.Count;
            for (int i = 0; i < n; i++)
                if (ReferenceEquals(((OLVListItem)Items[i]).RowObject, model)) return i;
            for (int i = 0; i < n; i++)
            {
                object row = ((OLVListItem)Items[i]).RowObject;
                if (row != null && row.Equals(model)) return i;
            }
            return -1;
        }

        static int FindIn(List<object> list, object model)
        {
            if (model == null) return -1;
            for (int i = 0; i < list.Count; i++)
                if (ReferenceEquals(list[i], model)) return i;
            for (int i = 0; i < list.Count; i++)
                if (list[i] != null && list[i].Equals(model)) return i;
            return -1;
        }

        #endregion

        #region Columns and rows

        public OLVColumn GetColumn(int index)
        {
            return Columns[index] as OLVColumn;
        }

        /// <summary>Shows the columns of AllColumns whose IsVisible is set and refreshes every row from its model.</summary>
        public void RebuildColumns()
        {
            if (allColumns.Count > 0)
            {
                List<OLVColumn> wanted = allColumns.FindAll(c => c.IsVisible);
                bool same = wanted.Count == Columns.Count;
                for (int i = 0; same && i < wanted.Count; i++)
                    same = ReferenceEquals(Columns[i], wanted[i]);
                if (!same)
                {
                    CancelCellEdit();
                    BeginUpdate();
                    try
                    {
                        Columns.Clear();
                        foreach (OLVColumn c in wanted) Columns.Add(c);
                        Items.Clear();
                    }
                    finally { EndUpdate(); }
                }
            }
            BuildList();
        }

        /// <summary>The text a column shows for a model: its property value's ToString(), "" for null.</summary>
        internal static string GetAspectText(object model, OLVColumn column)
        {
            if (column == null) return "";
            object value = AspectAccess.GetValue(model, column.AspectName);
            if (value == null) return "";
            try { return value.ToString() ?? ""; }
            catch { return ""; }
        }

        /// <summary>Adds the rows to show, in display order, with their tree depth.</summary>
        internal virtual void CollectRows(List<object> models, List<int> depths)
        {
            foreach (object o in roots)
            {
                models.Add(o);
                depths.Add(0);
            }
        }

        /// <summary>Text put before the first column's text (the tree's indent and expander).</summary>
        internal virtual string RowPrefix(OLVListItem item)
        {
            return "";
        }

        /// <summary>
        /// Brings the rows in line with the models. When the same models are shown in the same order
        /// the rows are refreshed in place; otherwise they are made anew, keeping the selection of
        /// models still shown.
        /// </summary>
        internal void BuildList()
        {
            if (initDepth > 0) return;

            List<object> models = new List<object>();
            List<int> depths = new List<int>();
            CollectRows(models, depths);
            if (additionalFilter != null)
            {
                for (int i = models.Count - 1; i >= 0; i--)
                    if (!additionalFilter.Matches(models[i]))
                    {
                        models.RemoveAt(i);
                        depths.RemoveAt(i);
                    }
            }

            bool same = models.Count == Items.Count;
            for (int i = 0; same && i < models.Count; i++)
                same = ReferenceEquals(((OLVListItem)Items[i]).RowObject, models[i]);

            if (same)
            {
                BeginUpdate();
                try
                {
                    for (int i = 0; i < models.Count; i++)
                    {
                        OLVListItem item = (OLVListItem)Items[i];
                        item.Depth = depths[i];
                        FillItem(item);
                    }
                }
                finally { EndUpdate(); }
                return;
            }

            CancelCellEdit();

            HashSet<object> selectedBefore = new HashSet<object>(ReferenceComparer.Instance);
            foreach (int i in SelectedIndices) selectedBefore.Add(((OLVListItem)Items[i]).RowObject);
            object focused = FocusedItem is OLVListItem ? ((OLVListItem)FocusedItem).RowObject : null;
            object top = null;
            try
            {
                // Only a list scrolled down has a top row to scroll back to.
                ListViewItem topNow = Items.Count > 0 ? TopItem : null;
                if (topNow is OLVListItem && topNow.Index > 0) top = ((OLVListItem)topNow).RowObject;
            }
            catch { }

            HashSet<object> selectedAfter = new HashSet<object>(ReferenceComparer.Instance);
            OLVListItem topItem = null;
            quietSelection++;
            BeginUpdate();
            try
            {
                Items.Clear();
                OLVListItem[] items = new OLVListItem[models.Count];
                for (int i = 0; i < models.Count; i++)
                {
                    OLVListItem item = new OLVListItem(models[i]);
                    item.Depth = depths[i];
                    FillItem(item);
                    items[i] = item;
                }
                Items.AddRange(items);
                foreach (OLVListItem item in items)
                {
                    if (selectedBefore.Contains(item.RowObject) && selectedAfter.Add(item.RowObject))
                        item.Selected = true;
                    if (focused != null && ReferenceEquals(item.RowObject, focused))
                        item.Focused = true;
                    if (top != null && topItem == null && ReferenceEquals(item.RowObject, top))
                        topItem = item;
                }
            }
            finally
            {
                EndUpdate();
                quietSelection--;
            }

            if (topItem != null)
            {
                try { TopItem = topItem; }
                catch { }
            }
            if (!selectedBefore.SetEquals(selectedAfter))
                OnSelectedIndexChanged(EventArgs.Empty);
        }

        /// <summary>Puts rows for the models (those the filter lets through) at a display index, and refreshes the row changed.</summary>
        internal void InsertRows(int index, List<object> models, List<int> depths, OLVListItem changed)
        {
            // One update block: Mono lays out the whole list again at its end.
            BeginUpdate();
            try
            {
                for (int i = 0; i < models.Count; i++)
                {
                    if (additionalFilter != null && !additionalFilter.Matches(models[i])) continue;
                    OLVListItem item = new OLVListItem(models[i]);
                    item.Depth = depths[i];
                    FillItem(item);
                    Items.Insert(index++, item);
                }
                if (changed != null) FillItem(changed);
            }
            finally { EndUpdate(); }
        }

        /// <summary>Sets a row's texts from its model and raises FormatRow (and FormatCell when asked for).</summary>
        void FillItem(OLVListItem item)
        {
            object model = item.RowObject;
            int n = Math.Max(1, Columns.Count);
            while (item.SubItems.Count < n) item.SubItems.Add("");
            while (item.SubItems.Count > n) item.SubItems.RemoveAt(item.SubItems.Count - 1);
            for (int c = 0; c < n; c++)
            {
                string text = c < Columns.Count ? GetAspectText(model, Columns[c] as OLVColumn) : "";
                if (c == 0) text = RowPrefix(item) + text;
                if (item.SubItems[c].Text != text) item.SubItems[c].Text = text;
            }

            item.UseItemStyleForSubItems = true;
            item.BackColor = BackColor;
            item.ForeColor = ForeColor;
            item.Font = Font;
            item.ImageIndex = -1;

            FormatRowEventArgs args = new FormatRowEventArgs(model, item);
            if (FormatRow != null) FormatRow(this, args);

            // Each cell takes the row's colours, so FormatCell can then change single cells.
            for (int c = 1; c < n; c++)
            {
                ListViewItem.ListViewSubItem sub = item.SubItems[c];
                sub.BackColor = item.BackColor;
                sub.ForeColor = item.ForeColor;
                sub.Font = item.Font;
            }
            item.UseItemStyleForSubItems = false;

            if (args.UseCellFormatEvents && FormatCell != null)
                for (int c = 0; c < n && c < Columns.Count; c++)
                    FormatCell(this, new FormatCellEventArgs(model, item, c, item.SubItems[c]));
        }

        protected override void OnSelectedIndexChanged(EventArgs e)
        {
            if (quietSelection > 0) return;
            base.OnSelectedIndexChanged(e);
        }

        protected override void OnColumnWidthChanged(ColumnWidthChangedEventArgs e)
        {
            base.OnColumnWidthChanged(e);
            if (e.ColumnIndex < 0 || e.ColumnIndex >= Columns.Count) return;
            OLVColumn col = Columns[e.ColumnIndex] as OLVColumn;
            if (col == null) return;
            if (col.Width >= 0)
                ClampWidth(col);
            else if (!clampPending && IsHandleCreated)
            {
                // Mono reports -1/-2 (size to content/header) before it measures: check the
                // widths once it is done (without a handle yet, OnHandleCreated does).
                clampPending = true;
                BeginInvoke((MethodInvoker)ClampWidths);
            }
        }

        protected override void OnHandleCreated(EventArgs e)
        {
            base.OnHandleCreated(e);
            ClampWidths();
        }

        void ClampWidths()
        {
            clampPending = false;
            foreach (ColumnHeader h in Columns)
                if (h is OLVColumn && h.Width >= 0) ClampWidth((OLVColumn)h);
        }

        /// <summary>Keeps a column within its MinimumWidth and MaximumWidth (when those are above 0).</summary>
        static void ClampWidth(OLVColumn col)
        {
            if (col.MinimumWidth > 0 && col.Width < col.MinimumWidth) col.Width = col.MinimumWidth;
            else if (col.MaximumWidth > 0 && col.Width > col.MaximumWidth) col.Width = col.MaximumWidth;
        }

        /// <summary>The row at a client y, or null.</summary>
        internal OLVListItem RowAt(int x, int y)
        {
            OLVListItem item = GetItemAt(x, y) as OLVListItem;
            if (item != null) return item;
            for (int i = 0; i < Items.Count; i++)
            {
                Rectangle r = Items[i].Bounds;
                if (y >= r.Top && y < r.Bottom) return (OLVListItem)Items[i];
            }
            return null;
        }

        /// <summary>The index (in Columns) of the column at a client x, or -1.</summary>
        internal int ColumnAt(OLVListItem item, int x)
        {
            for (int c = 0; c < Columns.Count; c++)
            {
                Rectangle r = CellBounds(item, c);
                if (x >= r.Left && x < r.Right) return c;
            }
            return -1;
        }

        /// <summary>A cell's rectangle in client coordinates, from the row's bounds and the column widths in display order.</summary>
        internal Rectangle CellBounds(OLVListItem item, int column)
        {
            Rectangle row = item.Bounds;
            int x = row.X;
            ColumnHeader target = Columns[column];
            foreach (ColumnHeader h in Columns)
                if (h != target && h.DisplayIndex < target.DisplayIndex) x += h.Width;
            return new Rectangle(x, row.Y, target.Width, row.Height);
        }

        #endregion

        #region Cell editing

        /// <summary>
        /// Starts editing a cell of an editable column (one whose AspectName property has a public
        /// setter). CellEditStarting is raised first; if its handler cancels, or starts another edit
        /// through EditSubItem, this one is dropped.
        /// </summary>
        public void EditSubItem(OLVListItem item, int subItemIndex)
        {
            if (item == null) return;
            if (editItem != null)
            {
                object model = item.RowObject;
                FinishCellEdit(true);
                if (item.ListView != this)
                {
                    int i = IndexOf(model);
                    if (i < 0) return;
                    item = (OLVListItem)Items[i];
                }
            }
            if (item.ListView != this || subItemIndex < 0 || subItemIndex >= Columns.Count) return;
            OLVColumn column = Columns[subItemIndex] as OLVColumn;
            if (column == null || !column.IsEditable || !AspectAccess.CanWrite(item.RowObject, column.AspectName)) return;

            int generation = ++editGeneration;
            object value = AspectAccess.GetValue(item.RowObject, column.AspectName);
            CellEditEventArgs args = new CellEditEventArgs(item.RowObject, item, subItemIndex, value);
            if (CellEditStarting != null) CellEditStarting(this, args);
            if (generation != editGeneration || args.Cancel) return;
            if (item.ListView != this || subItemIndex >= Columns.Count || Columns[subItemIndex] != column) return;

            if (editor == null)
            {
                editor = new CellEditor();
                editor.Visible = false;
                editor.KeyDown += Editor_KeyDown;
                editor.LostFocus += Editor_LostFocus;
                Controls.Add(editor);
            }
            editItem = item;
            editColumn = column;
            editArgs = args;

            EnsureVisible(item.Index);
            Rectangle r = CellBounds(item, subItemIndex);
            editor.Font = item.SubItems[subItemIndex].Font ?? Font;
            editor.Text = value == null ? "" : value.ToString();
            editor.Bounds = new Rectangle(r.X, r.Y, Math.Max(r.Width, 20), Math.Max(r.Height, editor.PreferredHeight));
            ShowChild(editor);
            editor.Focus();
            editor.SelectAll();
        }

        /// <summary>
        /// Ends the current edit. When committing a changed text, CellEditValidating is raised with
        /// the text as NewValue; unless it cancels, the value is written through the AspectName
        /// setter and the rows are refreshed. CellEditFinished is raised in every case, its Cancel
        /// telling whether nothing was written.
        /// </summary>
        void FinishCellEdit(bool commit)
        {
            if (editItem == null || editFinishing) return;
            editFinishing = true;
            CellEditEventArgs args = editArgs;
            OLVColumn column = editColumn;
            bool written = false;
            try
            {
                string text = editor.Text;
                string old = args.Value == null ? "" : args.Value.ToString();
                args.NewValue = text;
                if (commit && text != old)
                {
                    if (CellEditValidating != null) CellEditValidating(this, args);
                    if (!args.Cancel)
                        written = AspectAccess.TrySetValue(args.RowObject, column.AspectName, args.NewValue);
                }
            }
            finally
            {
                editItem = null;
                editColumn = null;
                editArgs = null;
                if (editor.ContainsFocus) Focus();
                editor.Visible = false;
                editFinishing = false;
            }
            if (written) BuildList();
            args.Cancel = !written;
            if (CellEditFinished != null) CellEditFinished(this, args);
        }

        /// <summary>Drops the current edit without writing or raising events (the rows are being made anew).</summary>
        void CancelCellEdit()
        {
            if (editItem == null || editFinishing) return;
            editItem = null;
            editColumn = null;
            editArgs = null;
            if (editor.ContainsFocus) Focus();
            editor.Visible = false;
        }

        void Editor_LostFocus(object sender, EventArgs e)
        {
            if (editItem != null && !editFinishing) FinishCellEdit(true);
        }

        void Editor_KeyDown(object sender, KeyEventArgs e)
        {
            if (editItem == null) return;
            if (e.KeyCode == Keys.Escape)
            {
                e.SuppressKeyPress = true;
                e.Handled = true;
                FinishCellEdit(false);
            }
            else if (e.KeyCode == Keys.Enter || e.KeyCode == Keys.Tab)
            {
                e.SuppressKeyPress = true;
                e.Handled = true;
                object model = editItem.RowObject;
                int column = editItem.ListView == this ? Columns.IndexOf(editColumn) : -1;
                bool tab = e.KeyCode == Keys.Tab;
                FinishCellEdit(true);
                if (column < 0) return;
                int row = IndexOf(model);
                if (row < 0) return;
                if (!tab)
                {
                    if (CellEditEnterChangesRows && row + 1 < Items.Count)
                        EditSubItem((OLVListItem)Items[row + 1], column);
                    return;
                }
                // Tab: the next editable column, on the next rows too when CellEditTabChangesRows.
                for (int step = 0; step < Columns.Count * 2; step++)
                {
                    column++;
                    if (column >= Columns.Count)
                    {
                        if (!CellEditTabChangesRows || row + 1 >= Items.Count) return;
                        row++;
                        column = 0;
                    }
                    OLVColumn col = Columns[column] as OLVColumn;
                    OLVListItem item = (OLVListItem)Items[row];
                    if (col != null && col.IsEditable && AspectAccess.CanWrite(item.RowObject, col.AspectName))
                    {
                        EditSubItem(item, column);
                        return;
                    }
                }
            }
        }

        protected override void OnMouseDoubleClick(MouseEventArgs e)
        {
            OLVListItem item = null;
            int column = -1;
            if (CellEditActivation == CellEditActivateMode.DoubleClick && e.Button == MouseButtons.Left)
            {
                item = RowAt(e.X, e.Y);
                if (item != null) column = ColumnAt(item, e.X);
            }
            base.OnMouseDoubleClick(e);
            // The program's own handler runs first; if it rebuilt the rows, there is nothing to edit.
            if (item != null && column >= 0 && item.ListView == this && editItem == null)
                EditSubItem(item, column);
        }

        /// <summary>A text box that keeps Enter, Escape and Tab for itself.</summary>
        sealed class CellEditor : TextBox
        {
            public CellEditor()
            {
                AutoSize = false;
                BorderStyle = BorderStyle.FixedSingle;
            }

            protected override bool IsInputKey(Keys keyData)
            {
                Keys key = keyData & Keys.KeyCode;
                if (key == Keys.Enter || key == Keys.Escape || key == Keys.Tab) return true;
                return base.IsInputKey(keyData);
            }
        }

        #endregion

        #region Drag and drop

        protected override void OnItemDrag(ItemDragEventArgs e)
        {
            base.OnItemDrag(e);
            if (!IsSimpleDragSource) return;

            ArrayList models = new ArrayList();
            foreach (int i in SelectedIndices) models.Add(((OLVListItem)Items[i]).RowObject);
            OLVListItem dragged = e.Item as OLVListItem;
            if (dragged != null && !models.Contains(dragged.RowObject))
            {
                models.Clear();
                models.Add(dragged.RowObject);
            }
            if (models.Count == 0) return;

            FinishCellEdit(true);
            DoDragDrop(new OLVDataObject(this, models), DragDropEffects.Copy | DragDropEffects.Move | DragDropEffects.Link);
        }

        static OLVDataObject DraggedModels(IDataObject data)
        {
            OLVDataObject olvData = data as OLVDataObject;
            if (olvData == null && data != null)
            {
                try { olvData = data.GetData(typeof(OLVDataObject).FullName) as OLVDataObject; }
                catch { olvData = null; }
            }
            return olvData != null && olvData.ModelObjects.Count > 0 ? olvData : null;
        }

        /// <summary>Asks CanDrop about the drag at the screen point; null when the data holds no dragged models.</summary>
        ModelDropEventArgs AskCanDrop(DragEventArgs e)
        {
            OLVDataObject data = DraggedModels(e.Data);
            if (data == null || (!IsSimpleDropSink && data.Source != this))
            {
                ShowInfo(null, Point.Empty);
                return null;
            }
            Point p = PointToClient(new Point(e.X, e.Y));
            ModelDropEventArgs args = new ModelDropEventArgs(data, RowAt(p.X, p.Y));
            if (CanDrop != null) CanDrop(this, args);
            if (!IsSimpleDropSink) args.Effect = DragDropEffects.None;
            ShowInfo(args.InfoMessage, p);
            return args;
        }

        protected override void OnDragEnter(DragEventArgs e)
        {
            base.OnDragEnter(e);
            OnDragOver(e);
        }

        protected override void OnDragOver(DragEventArgs e)
        {
            base.OnDragOver(e);
            if (!AllowDrop) return;
            ModelDropEventArgs args = AskCanDrop(e);
            e.Effect = args == null ? DragDropEffects.None : args.Effect;
        }

        protected override void OnDragLeave(EventArgs e)
        {
            base.OnDragLeave(e);
            ShowInfo(null, Point.Empty);
        }

        protected override void OnDragDrop(DragEventArgs e)
        {
            base.OnDragDrop(e);
            if (!AllowDrop) return;
            ModelDropEventArgs args = AskCanDrop(e);
            ShowInfo(null, Point.Empty);
            if (args == null || args.Effect == DragDropEffects.None)
            {
                e.Effect = DragDropEffects.None;
                return;
            }
            e.Effect = args.Effect;
            if (Dropped != null) Dropped(this, args);
        }

        /// <summary>Shows the drag feedback text next to the mouse (client point), or hides it when empty.</summary>
        void ShowInfo(string message, Point near)
        {
            if (String.IsNullOrEmpty(message))
            {
                if (infoLabel != null) infoLabel.Visible = false;
                return;
            }
            if (infoLabel == null)
            {
                infoLabel = new Label();
                infoLabel.AutoSize = true;
                infoLabel.BackColor = Color.LightYellow;
                infoLabel.ForeColor = Color.DarkRed;
                infoLabel.BorderStyle = BorderStyle.FixedSingle;
                infoLabel.Padding = new Padding(2);
                infoLabel.Visible = false;
                Controls.Add(infoLabel);
            }
            infoLabel.Text = message;
            Size size = infoLabel.PreferredSize;
            int x = Math.Max(0, Math.Min(near.X + 16, ClientSize.Width - size.Width));
            int y = near.Y + 20;
            if (y + size.Height > ClientSize.Height) y = Math.Max(0, near.Y - size.Height - 4);
            infoLabel.Location = new Point(x, y);
            ShowChild(infoLabel);
            // Paints at once: while dragging, the drag loop may not get round to it.
            infoLabel.Refresh();
        }

        /// <summary>
        /// Shows a child control (editor, drag message) above the rows. Mono's ListView leaves a
        /// child that becomes visible later beneath its own item area (and BringToFront can put
        /// it there too); adding it again restacks all added children above that area.
        /// </summary>
        void ShowChild(Control child)
        {
            if (child.Visible) return;
            child.Visible = true;
            Controls.Remove(child);
            Controls.Add(child);
        }

        #endregion

        #region ISupportInitialize

        void ISupportInitialize.BeginInit()
        {
            initDepth++;
        }

        void ISupportInitialize.EndInit()
        {
            if (initDepth > 0) initDepth--;
            if (initDepth == 0 && roots.Count > 0) BuildList();
        }

        #endregion
    }
}
