// Stands in for ObjectListView (namespace BrightIdeasSoftware), which no package registry serves here.
// A tree shown as an ObjectListView: the rows of an expanded node's children follow it, indented.
// Children are fetched once per node through ChildrenGetter and kept until Roots is set again,
// so the same child instances are handed back every time.

using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace BrightIdeasSoftware
{
    public class TreeListView : ObjectListView
    {
        public delegate bool CanExpandGetterDelegate(object model);
        public delegate IEnumerable ChildrenGetterDelegate(object model);

        const int IndentSpaces = 4;

        readonly Dictionary<object, List<object>> children = new Dictionary<object, List<object>>(ReferenceComparer.Instance);
        readonly Dictionary<object, object> parents = new Dictionary<object, object>(ReferenceComparer.Instance);
        readonly HashSet<object> expanded = new HashSet<object>(ReferenceComparer.Instance);

        public CanExpandGetterDelegate CanExpandGetter { get; set; }
        public ChildrenGetterDelegate ChildrenGetter { get; set; }

        /// <summary>The top-level models. Setting them forgets the kept children and the expanded nodes and rebuilds the rows.</summary>
        public IEnumerable Roots
        {
            get { return new ArrayList(roots); }
            set { SetRoots(value); }
        }

        internal override void SetRoots(IEnumerable models)
        {
            children.Clear();
            parents.Clear();
            expanded.Clear();
            base.SetRoots(models);
        }

        /// <summary>The expanded nodes.</summary>
        public IEnumerable ExpandedObjects
        {
            get { return new ArrayList(new List<object>(expanded)); }
        }

        public bool CanExpand(object model)
        {
            if (model == null) return false;
            if (CanExpandGetter != null) return CanExpandGetter(model);
            return ChildrenOf(model).Count > 0;
        }

        public bool IsExpanded(object model)
        {
            return model != null && expanded.Contains(model);
        }

        /// <summary>The node whose kept children include model, or null (for a root or an unknown model).</summary>
        public object GetParent(object model)
        {
            object parent;
            if (model != null && parents.TryGetValue(model, out parent)) return parent;
            return null;
        }

        /// <summary>The node's children: the same instances on every call until Roots is set again.</summary>
        public IEnumerable GetChildren(object model)
        {
            return new ArrayList(ChildrenOf(model));
        }

        List<object> ChildrenOf(object model)
        {
            List<object> list;
            if (model == null) return new List<object>();
            if (children.TryGetValue(model, out list)) return list;
            list = new List<object>();
            IEnumerable got = ChildrenGetter == null ? null : ChildrenGetter(model);
            if (got != null)
                foreach (object child in got)
                {
                    if (child == null) continue;
                    list.Add(child);
                    parents[child] = model;
                }
            children[model] = list;
            return list;
        }

        /// <summary>
        /// Marks the node expanded (even one with no children yet: it shows its children once it
        /// has some) and, when its row is shown, puts its children's rows after it.
        /// </summary>
        public void Expand(object model)
        {
            if (model == null || expanded.Contains(model)) return;
            expanded.Add(model);
            if (!CanExpand(model)) return;
            int index = ShownIndex(model);
            if (index < 0) return;

            // Only the new rows are made; they go in right after the expanded row.
            OLVListItem parentItem = (OLVListItem)Items[index];
            List<object> models = new List<object>();
            List<int> depths = new List<int>();
            HashSet<object> path = new HashSet<object>(ReferenceComparer.Instance);
            path.Add(model);
            foreach (object child in ChildrenOf(model))
                AddRows(child, parentItem.Depth + 1, models, depths, path);
            InsertRows(index + 1, models, depths, parentItem);
        }

        public void Collapse(object model)
        {
            if (model == null || !expanded.Remove(model)) return;
            if (IsShown(model)) BuildList();
        }

        /// <summary>Expands every node that can expand, to any depth.</summary>
        public void ExpandAll()
        {
            HashSet<object> seen = new HashSet<object>(ReferenceComparer.Instance);
            Stack<object> todo = new Stack<object>();
            for (int i = roots.Count - 1; i >= 0; i--) todo.Push(roots[i]);
            while (todo.Count > 0)
            {
                object node = todo.Pop();
                if (!seen.Add(node) || !CanExpand(node)) continue;
                expanded.Add(node);
                List<object> kids = ChildrenOf(node);
                for (int i = kids.Count - 1; i >= 0; i--) todo.Push(kids[i]);
            }
            BuildList();
        }

        public void CollapseAll()
        {
            expanded.Clear();
            BuildList();
        }

        bool IsShown(object model)
        {
            return ShownIndex(model) >= 0;
        }

        int ShownIndex(object model)
        {
            int n = Items.Count;
            for (int i = 0; i < n; i++)
                if (ReferenceEquals(((OLVListItem)Items[i]).RowObject, model)) return i;
            return -1;
        }

        internal override void CollectRows(List<object> models, List<int> depths)
        {
            HashSet<object> path = new HashSet<object>(ReferenceComparer.Instance);
            foreach (object root in roots) AddRows(root, 0, models, depths, path);
        }

        void AddRows(object node, int depth, List<object> models, List<int> depths, HashSet<object> path)
        {
            models.Add(node);
            depths.Add(depth);
            if (!expanded.Contains(node) || !path.Add(node)) return;
            foreach (object child in ChildrenOf(node))
                AddRows(child, depth + 1, models, depths, path);
            path.Remove(node);
        }

        /// <summary>Indent by depth, then "+ " for a collapsed node, "- " for an expanded one, two spaces for a leaf.</summary>
        internal override string RowPrefix(OLVListItem item)
        {
            string mark = CanExpand(item.RowObject) ? (expanded.Contains(item.RowObject) ? "- " : "+ ") : "  ";
            return new string(' ', item.Depth * IndentSpaces) + mark;
        }

        /// <summary>A left click on a row's "+"/"-" mark expands or collapses it.</summary>
        protected override void OnMouseClick(MouseEventArgs e)
        {
            base.OnMouseClick(e);
            if (e.Button != MouseButtons.Left || Columns.Count == 0) return;
            OLVListItem item = RowAt(e.X, e.Y);
            if (item == null || item.ListView != this || !CanExpand(item.RowObject)) return;
            Rectangle cell = CellBounds(item, 0);
            int markEnd = cell.Left + 6 + TextRenderer.MeasureText(RowPrefix(item), item.Font ?? Font).Width;
            if (e.X < cell.Left || e.X > markEnd) return;
            Toggle(item.RowObject);
        }

        void Toggle(object model)
        {
            if (IsExpanded(model)) Collapse(model);
            else Expand(model);
        }
    }
}
