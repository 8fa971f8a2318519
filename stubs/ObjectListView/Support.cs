// Stands in for ObjectListView (namespace BrightIdeasSoftware), which no package registry serves here.
// Columns, list items, event arguments, the drag data object, the text filter and the few
// style-only helper types that the program uses.

using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Windows.Forms;

namespace BrightIdeasSoftware
{
    /// <summary>A column bound to a public property of the model through AspectName.</summary>
    public class OLVColumn : ColumnHeader
    {
        public OLVColumn()
        {
            IsEditable = true;
            IsVisible = true;
            MinimumWidth = -1;
            MaximumWidth = -1;
            AutoCompleteEditor = true;
            AutoCompleteEditorMode = AutoCompleteMode.Append;
        }

        public string AspectName { get; set; }
        public bool IsEditable { get; set; }
        public bool IsVisible { get; set; }
        public int MinimumWidth { get; set; }
        public int MaximumWidth { get; set; }
        public bool AutoCompleteEditor { get; set; }
        public AutoCompleteMode AutoCompleteEditorMode { get; set; }
        public HighlightTextRenderer Renderer { get; set; }
    }

    /// <summary>A row of an ObjectListView; RowObject is the model it shows.</summary>
    public class OLVListItem : ListViewItem
    {
        internal int Depth;

        internal OLVListItem(object model)
        {
            RowObject = model;
        }

        public object RowObject { get; set; }
    }

    public class FormatRowEventArgs : EventArgs
    {
        internal FormatRowEventArgs(object model, OLVListItem item)
        {
            Model = model;
            Item = item;
        }

        public object Model { get; private set; }
        public OLVListItem Item { get; private set; }
        /// <summary>Set by a FormatRow handler to have FormatCell raised for each cell of the row.</summary>
        public bool UseCellFormatEvents { get; set; }
    }

    public class FormatCellEventArgs : FormatRowEventArgs
    {
        internal FormatCellEventArgs(object model, OLVListItem item, int columnIndex, ListViewItem.ListViewSubItem subItem)
            : base(model, item)
        {
            ColumnIndex = columnIndex;
            SubItem = subItem;
        }

        public int ColumnIndex { get; private set; }
        public ListViewItem.ListViewSubItem SubItem { get; private set; }
    }

    public delegate void CellEditEventHandler(object sender, CellEditEventArgs e);

    public class CellEditEventArgs : EventArgs
    {
        internal CellEditEventArgs(object rowObject, OLVListItem item, int subItemIndex, object value)
        {
            RowObject = rowObject;
            ListViewItem = item;
            SubItemIndex = subItemIndex;
            Value = value;
            NewValue = value;
        }

        public bool Cancel { get; set; }
        /// <summary>The text typed in the editor (a string) while validating and after.</summary>
        public object NewValue { get; set; }
        /// <summary>The property value when editing started.</summary>
        public object Value { get; private set; }
        public object RowObject { get; private set; }
        public int SubItemIndex { get; private set; }
        public OLVListItem ListViewItem { get; private set; }
    }

    public class OlvDropEventArgs : EventArgs
    {
        internal OlvDropEventArgs(object dataObject, OLVListItem dropTargetItem)
        {
            DataObject = dataObject;
            DropTargetItem = dropTargetItem;
            Effect = DragDropEffects.None;
        }

        public object DataObject { get; private set; }
        /// <summary>The row under the mouse, or null over empty space.</summary>
        public OLVListItem DropTargetItem { get; private set; }
        public DragDropEffects Effect { get; set; }
        /// <summary>Shown to the user next to the mouse while dragging.</summary>
        public string InfoMessage { get; set; }
    }

    public class ModelDropEventArgs : OlvDropEventArgs
    {
        internal ModelDropEventArgs(OLVDataObject dataObject, OLVListItem dropTargetItem)
            : base(dataObject, dropTargetItem)
        {
            SourceListView = dataObject.Source;
        }

        /// <summary>The list the models were dragged from.</summary>
        public ObjectListView SourceListView { get; private set; }
    }

    /// <summary>What a drag from an ObjectListView carries: the dragged models.</summary>
    public class OLVDataObject : DataObject
    {
        internal readonly ObjectListView Source;
        readonly ArrayList models;

        internal OLVDataObject(ObjectListView source, IList dragged)
        {
            Source = source;
            models = new ArrayList(dragged);
            // Lets a receiver that gets a wrapping data object find this one again.
            SetData(typeof(OLVDataObject).FullName, this);
        }

        public IList ModelObjects
        {
            get { return models; }
        }
    }

    /// <summary>Matches the models whose shown text in any column contains one of the strings (case ignored).</summary>
    public class TextMatchFilter
    {
        readonly ObjectListView listView;
        readonly string[] texts;

        TextMatchFilter(ObjectListView olv, string[] texts)
        {
            listView = olv;
            this.texts = texts ?? new string[0];
        }

        public static TextMatchFilter Contains(ObjectListView olv, params string[] texts)
        {
            return new TextMatchFilter(olv, texts);
        }

        internal bool Matches(object model)
        {
            bool any = false;
            foreach (string t in texts)
                if (!String.IsNullOrEmpty(t)) any = true;
            if (!any || listView == null) return true;

            foreach (ColumnHeader header in listView.Columns)
            {
                string cell = ObjectListView.GetAspectText(model, header as OLVColumn);
                foreach (string t in texts)
                    if (!String.IsNullOrEmpty(t) && cell.IndexOf(t, StringComparison.CurrentCultureIgnoreCase) >= 0)
                        return true;
            }
            return false;
        }
    }

    /// <summary>Holds the filter whose matches the original drew highlighted; it draws nothing itself.</summary>
    public class HighlightTextRenderer
    {
        public HighlightTextRenderer(TextMatchFilter filter)
        {
            Filter = filter;
        }

        public TextMatchFilter Filter { get; set; }
        public Brush FillBrush { get; set; }
    }

    /// <summary>Style settings of the text the original drew over the list; kept only, not drawn.</summary>
    public class TextOverlay
    {
        public TextOverlay()
        {
            Alignment = ContentAlignment.BottomRight;
            BackColor = Color.Empty;
            BorderColor = Color.Empty;
            TextColor = Color.Empty;
            Text = "";
        }

        public ContentAlignment Alignment { get; set; }
        public Color BackColor { get; set; }
        public Color BorderColor { get; set; }
        public float BorderWidth { get; set; }
        public float CornerRounding { get; set; }
        public Font Font { get; set; }
        public int InsetX { get; set; }
        public string Text { get; set; }
        public Color TextColor { get; set; }
    }

    /// <summary>Compares models by reference, whatever their Equals says.</summary>
    internal sealed class ReferenceComparer : IEqualityComparer<object>
    {
        internal static readonly ReferenceComparer Instance = new ReferenceComparer();

        public new bool Equals(object x, object y)
        {
            return ReferenceEquals(x, y);
        }

        public int GetHashCode(object obj)
        {
            return RuntimeHelpers.GetHashCode(obj);
        }
    }

    /// <summary>Reads and writes a model's public instance property by name.</summary>
    internal static class AspectAccess
    {
        static readonly Dictionary<string, PropertyInfo> cache = new Dictionary<string, PropertyInfo>();

        static PropertyInfo Find(object model, string name)
        {
            if (model == null || String.IsNullOrEmpty(name)) return null;
            Type type = model.GetType();
            string key = type.AssemblyQualifiedName + "|" + name;
            PropertyInfo pi;
            lock (cache)
            {
                if (!cache.TryGetValue(key, out pi))
                {
                    try { pi = type.GetProperty(name, BindingFlags.Public | BindingFlags.Instance); }
                    catch (AmbiguousMatchException) { pi = null; }
                    if (pi != null && pi.GetIndexParameters().Length > 0) pi = null;
                    cache[key] = pi;
                }
            }
            return pi;
        }

        /// <summary>The property value, or null when there is no such property or its getter throws.</summary>
        internal static object GetValue(object model, string name)
        {
            PropertyInfo pi = Find(model, name);
            if (pi == null || !pi.CanRead || pi.GetGetMethod() == null) return null;
            try { return pi.GetValue(model, null); }
            catch { return null; }
        }

        internal static bool CanWrite(object model, string name)
        {
            PropertyInfo pi = Find(model, name);
            return pi != null && pi.CanWrite && pi.GetSetMethod() != null;
        }

        /// <summary>Writes the value through the setter. False when the setter fails.</summary>
        internal static bool TrySetValue(object model, string name, object value)
        {
            if (!CanWrite(model, name)) return false;
            try
            {
                Find(model, name).SetValue(model, value, null);
                return true;
            }
            catch
            {
                return false;
            }
        }
    }
}
