/*
 * Shows one drop-down header whose entries are checkable codes loaded from the table that
 * UCCis.GetCis returns for Table, each tagged with its code as an int or a string depending on
 * ValueModel. Init builds the entries, optionally topped by "Vyber všetko" (tag -1) and "Zruš
 * všetko" (tag -2), and lets AddItemEvent adjust each one. The click handler toggles entries under
 * the rules of CheckModel, and the Closing handler keeps the drop-down open while entries are
 * clicked. DropDown_Closed recolours the header and swaps its icon to show whether all, some or
 * none of the entries are checked. CheckItemEvent reports the checked tags after clicks, after
 * SetCheckedItems and after every Init.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using eLCPXml.Properties;

namespace eLCPXml
{
    public partial class UCMenuStrip : UserControl
    {
        #region Types

        #region Values

        #region Num

        /// <summary>
        /// Int tags hold the row's short "code" widened to int, and String tags hold the code text;
        /// lookups that use Equals only match a value of the same type.
        /// </summary>
        public enum ValueType { Int, String }
        /// <summary>
        /// OneOrNone and OneJust limit the selection to a single entry, while AllOrOne and OneJust
        /// refuse to leave nothing checked; AllOrNone places no limit.
        /// </summary>
        public enum CheckType { AllOrNone, OneOrNone, AllOrOne, OneJust }
        #endregion Num

        #region Parameters
        private CheckType _CheckType = CheckType.AllOrNone;
        private ValueType _ValueType = ValueType.Int;
        /// <summary>
        /// Stored as an int or a string to match _ValueType, converted by the ParentItem setter.
        /// </summary>
        private object _ParentItem = "0";
        /// <summary>
        /// Code checked by default under the single-choice models, and the fallback entry that
        /// AllOrOne and OneJust check when nothing else is checked.
        /// </summary>
        private object _PreferedItem = "0";
        /// <summary>
        /// Read by Init to decide whether the "select all" entry is added, and by DropDown_Closed
        /// to count the control entries.
        /// </summary>
        private bool _SelectAll = true;
        private bool _DeselectAll = true;
        /// <summary>
        /// Name passed to UCCis.GetCis and echoed as the first argument of both events.
        /// </summary>
        private string _Table = "";
        #endregion Parameters
        #endregion Values

        #endregion Types

        #region events

        #region events
        /// <summary>
        /// Raised by Init once per allowed row, before its entry is created; a handler can change
        /// visibility, enabled state, initial check, text and colour through the ref arguments.
        /// </summary>
        public delegate void AddItemDelegate(
            string table, object item, 
            ref bool visible, ref bool enabled, ref bool check, 
            ref string text, ref Color fcolor);

        public event AddItemDelegate AddItemEvent;
        #endregion events

        #region CheckItem
        /// <summary>
        /// checked_items holds the tags of every checked entry, hidden and disabled ones included,
        /// because the payloads are not filtered by visibility.
        /// </summary>
        public delegate void CheckItemDelegate(string table, object[] checked_items);

        public event CheckItemDelegate CheckItemEvent;
        #endregion CheckItem
        #endregion events

        #region Variables

        #region Parameters
        /// <summary>
        /// Only the click handler reads this, so SetCheckedItems and Init still change the
        /// selection while it is set.
        /// </summary>
        private bool is_readonly = false;
        #endregion Parameters
        #endregion Variables

        public UCMenuStrip()
        {
            InitializeComponent();

            if (!this.DesignMode)
            {
                // Handle Menu Item Clicking
                Menu.DropDownItemClicked += Menu_DropDownItemClicked;
                // Handle clicking outside the drop down (close)
                Menu.DropDown.Closing += DropDown_Closing;
                // Closed recomputes the header's colour and icon once the user leaves the list.
                Menu.DropDown.Closed += DropDown_Closed;
            }

        }

        #region Properties
        #region CheckModel
        /// <summary>
        /// Model výberu prvkov v hornom menu
        /// </summary>
        public CheckType CheckModel
        {
            get
            {
                return _CheckType;
            }
            // Stores the model first, so the SelectAll and DeselectAll setters called below
            // already see it and force their flags to false.
            set
            {
                _CheckType = value;
                // These models must keep one entry checked, so the "deselect all" entry (tag -2)
                // is removed from an already built list; First throws when the entry is absent,
                // and the empty catch absorbs that.
                if (value == CheckType.AllOrOne || value == CheckType.OneJust)
                {
                    DeselectAll = false;
                    if (this.DesignMode) return;
                    try
                    {
                        // The lambda casts the tag to the type of the current value model; a tag
                        // of the other type throws an InvalidCastException, which the catch also
                        // absorbs.
                        if (_ValueType == ValueType.Int)
                            Menu.DropDownItems.Remove(Menu.DropDownItems.Cast<ToolStripMenuItem>().First(aaa => ((int)aaa.Tag == -2)));
                        if (_ValueType == ValueType.String)
                            Menu.DropDownItems.Remove(Menu.DropDownItems.Cast<ToolStripMenuItem>().First(aaa => ((string)aaa.Tag == "-2")));
                    }
                    catch (Exception ex) { }

                }
                // These models allow only one checked entry, so the "select all" entry (tag -1) is
                // removed in the same way.
                if (value == CheckType.OneOrNone || value == CheckType.OneJust)
                {
                    SelectAll = false;
                    if (this.DesignMode) return;
                    try
                    {
                        if (_ValueType == ValueType.Int)
                            Menu.DropDownItems.Remove(Menu.DropDownItems.Cast<ToolStripMenuItem>().First(aaa => ((int)aaa.Tag == -1)));
                        if (_ValueType == ValueType.String)
                            Menu.DropDownItems.Remove(Menu.DropDownItems.Cast<ToolStripMenuItem>().First(aaa => ((string)aaa.Tag == "-1")));

                    }
                    catch (Exception ex) { }

                }

            }
        }

        public ValueType ValueModel
        {
            get
            {
                return _ValueType;
            }
            // Switching to Int first converts the preferred code, for example "12" to 12; a
            // non-numeric value such as "AB" throws, and the model falls back to String instead.
            set
            {
                try
                {
                    if (value == ValueType.Int)
                        _PreferedItem = Convert.ToInt32(_PreferedItem.ToString());
                    _ValueType = value;
                }
                catch (Exception ex)
                {
                    _ValueType = ValueType.String;
                }
                if (_ValueType == ValueType.String)
                    _PreferedItem = _PreferedItem.ToString();
                if (this.DesignMode) return;

                // Retypes every existing entry's tag, control entries included, so later Equals
                // lookups match the new model.
                foreach (ToolStripMenuItem x in Menu.DropDownItems.Cast<ToolStripMenuItem>())
                {
                    if (_ValueType == ValueType.Int) x.Tag = Convert.ToInt32(x.Tag.ToString());
                    if (_ValueType == ValueType.String) x.Tag = x.Tag.ToString();
                }
            }
        }
        #endregion CheckModel
        /// <summary>
        /// True for the two models that allow an empty selection.
        /// </summary>
        internal bool CanByNUll
        {
            get
            {
                if (_CheckType == CheckType.AllOrNone || _CheckType == CheckType.OneOrNone)
                    return true;
                return false;
            }
        }
        /// <summary>
        /// Forwards to the header item; the designer turns on ShowItemToolTips, so the text appears
        /// on hover.
        /// </summary>
        public string ToolTypText
        {
            get
            {
                return Menu.ToolTipText;
            }
            set
            {
                Menu.ToolTipText = value;
            }
        }
        #region ParentModel
        public string ParentItem
        {
            get
            {
                return _ParentItem.ToString();
            }
            // Under the Int model a non-numeric value switches the whole control to String, which
            // also retypes the tags, and then the raw string is stored.
            set
            {
                try
                {
                    if (_ValueType == ValueType.Int)
                        _ParentItem = Convert.ToInt32(value);

                }
                catch (Exception ex)
                {
                    ValueModel = ValueType.String;
                }
                if (_ValueType == ValueType.String) _ParentItem = value;
            }
        }
        #endregion ParentModel

        #region PreferedItem
        public string PreferedItem
        {
            get
            {
                return _PreferedItem.ToString();
            }
            // Same conversion rule as ParentItem: with the Int model, "7" is stored as 7, while
            // "x7" switches the control to String and stores "x7".
            set
            {
                try
                {
                    if (_ValueType == ValueType.Int)
                        _PreferedItem = Convert.ToInt32(value);
                }
                catch (Exception ex)
                {
                    ValueModel = ValueType.String;
                }
                if (_ValueType == ValueType.String) _PreferedItem = value;
            }
        }
        #endregion PreferedItem

        #region SelectAll
        public bool SelectAll
        {
            get
            {
                return _SelectAll;
            }
            // Forced to false under the single-choice models whatever value is assigned; an entry
            // already in the list stays until the next Init or a CheckModel change removes it.
            set
            {
                if (_CheckType == CheckType.OneOrNone || _CheckType == CheckType.OneJust)
                {
                    _SelectAll = false;
                    return;
                }
                _SelectAll = value;
            }
        }
        #endregion SelectAll

        #region DeselectAll
        public bool DeselectAll
        {
            get
            {
                return _DeselectAll;
            }
            // Forced to false under the models that need at least one checked entry.
            set
            {
                if (_CheckType == CheckType.AllOrOne || _CheckType == CheckType.OneJust)
                {
                    _DeselectAll = false;
                    return;
                }
                _DeselectAll = value;
            }
        }
        #endregion DeselectAll

        #region This
        /// <summary>
        /// Caption of the header item.
        /// </summary>
        public string Nazov { get { return Menu.Text; } set { Menu.Text = value; } }

        /// <summary>
        /// Assigning a table rebuilds the list at once, so CheckModel, ValueModel, PreferedItem and
        /// the select/deselect flags must be set before Table to affect that build.
        /// </summary>
        public string Table { get { return _Table; }
            set
            {
                _Table = value;
                if (!DesignMode)
                    Init(null);
            }
        }

        #endregion This

        public bool IsReadOnly
        {
            get
            {
                return is_readonly;
            }

            set
            {
                is_readonly = value;
            }
        }
        #endregion Properties

        #region Events

        #region Menu_DropDownItemClicked
        /// <summary>
        /// Handles a click on any entry while the drop-down is held open by DropDown_Closing.
        /// </summary>
        void Menu_DropDownItemClicked(object sender, ToolStripItemClickedEventArgs e)
        {
            if (is_readonly == true)
            {
                return;
            }
            // Ignores entries whose tag is neither an int nor a string.
            if (e.ClickedItem.Tag == null || ((e.ClickedItem.Tag.GetType() != typeof(int)) && (e.ClickedItem.Tag.GetType() != typeof(string)))) return;

            object id_value = e.ClickedItem.Tag;
            // Checks every visible, enabled ordinary entry; hidden or disabled entries keep their
            // state.
            if (id_value.ToString() == "-1")
            {
                // Because this branch only adds checks, a change in the count is enough to tell
                // whether the selection changed and the event is due.
                int selected_count_1 = Menu.DropDownItems.Cast<ToolStripMenuItem>().Where(aaa => aaa.Checked).Count();

                foreach (ToolStripMenuItem aaa in Menu.DropDownItems.Cast<ToolStripMenuItem>().Where(aaa => aaa.Available && aaa.Enabled && aaa.Tag.ToString() != "-1" && aaa.Tag.ToString() != "-2"))
                    aaa.Checked = true;

                if (CheckItemEvent != null)
                {
                    if (selected_count_1 != Menu.DropDownItems.Cast<ToolStripMenuItem>().Where(aaa => aaa.Checked).Count())
                        CheckItemEvent(Table, Menu.DropDownItems.Cast<ToolStripMenuItem>()
                            .Where(aaa => aaa.Checked).Select(bbb => bbb.Tag).ToArray());
                }
                return;
            }
            // Mirror image of "select all": this branch only removes checks, so the same count
            // comparison decides whether to raise the event.
            if (id_value.ToString() == "-2")
            {
                int selected_count_1 = Menu.DropDownItems.Cast<ToolStripMenuItem>().Where(aaa => aaa.Checked).Count();

                foreach (ToolStripMenuItem aaa in Menu.DropDownItems.Cast<ToolStripMenuItem>().Where(aaa => aaa.Available && aaa.Enabled && aaa.Tag.ToString() != "-1" && aaa.Tag.ToString() != "-2"))
                    aaa.Checked = false;
                if (CheckItemEvent != null)
                {
                    if (selected_count_1 != Menu.DropDownItems.Cast<ToolStripMenuItem>().Where(aaa => aaa.Checked).Count())
                        CheckItemEvent(Table, Menu.DropDownItems.Cast<ToolStripMenuItem>()
                            .Where(aaa => aaa.Checked).Select(bbb => bbb.Tag).ToArray());
                }
                return;
            }
            bool changed = false;
            // Available reflects the entry's own visibility setting, which is needed because
            // Visible reads false when the drop-down isn't shown.
            int cnt_checked = Menu.DropDownItems.Cast<ToolStripMenuItem>().Count(aaa => aaa.Available && aaa.Checked);
            ToolStripMenuItem xx = (ToolStripMenuItem)e.ClickedItem;
            if (xx.Checked)
            {
                // This is the last checked item. AllOrOne and OneJust refuse to uncheck it, so at
                // least one entry always stays ticked. No event fires in that case because changed
                // stays false.
                if (cnt_checked == 1)
                {
                    if (_CheckType != CheckType.AllOrOne && _CheckType != CheckType.OneJust)
                    {
                        xx.Checked = false;
                        changed = true;
                    }
                }
                else
                {
                    // With two or more entries checked, unchecking one is allowed under every
                    // model.
                    xx.Checked = false;
                    changed = true;
                }
            }
            else
            {
                // Under the single-choice models the one checked entry is cleared first, so the
                // click moves the selection: with B checked, clicking D leaves only D checked and
                // the event reports [D].
                if (cnt_checked == 1)
                    if (_CheckType == CheckType.OneOrNone || _CheckType == CheckType.OneJust)
                        Menu.DropDownItems.Cast<ToolStripMenuItem>().First(aaa => aaa.Available && aaa.Checked).Checked = false;
                xx.Checked = !xx.Checked;
                changed = true;
            }

            // The payload comes from all entries, so hidden checked entries are reported as well.
            if (changed && CheckItemEvent != null)
                CheckItemEvent(Table, Menu.DropDownItems.Cast<ToolStripMenuItem>().Where(aaa => aaa.Checked).Select(bbb => bbb.Tag).ToArray());

        }
        #endregion Menu_DropDownItemClicked

        #region DropDown_Closing
        /// <summary>
        /// Cancelling only item-click closes keeps the list open for several toggles; clicking
        /// outside or pressing Escape still closes it.
        /// </summary>
        void DropDown_Closing(object sender, ToolStripDropDownClosingEventArgs e)
        {
            if (e.CloseReason == ToolStripDropDownCloseReason.ItemClicked)
                e.Cancel = true;
        }
        #endregion DropDown_Closing

        #region DropDown_Closed
        /// <summary>
        /// Also called directly with null arguments from Init and SetCheckedItems, which works
        /// because neither argument is read.
        /// </summary>
        void DropDown_Closed(object sender, ToolStripDropDownClosedEventArgs e)
        {
            // Number of control entries assumed present, taken from the current flags.
            int cnt_cbs = ((SelectAll) ? 1 : 0) + ((DeselectAll) ? 1 : 0);

            int cnt_checked = Menu.DropDownItems.Cast<ToolStripMenuItem>().Where(aaa => aaa.Checked && aaa.Available).Count();

            // Example: two control entries and five visible codes give 7 available entries and
            // cnt_cbs 2, so three checked entries (3 < 5) count as a partial selection.
            if (cnt_checked < (Menu.DropDownItems.Cast<ToolStripMenuItem>().Where(bbb => bbb.Available).Count() - cnt_cbs))
            {
                // The single-choice models nearly always have fewer checked entries than codes, so
                // the highlight colour is applied only to the multi-choice models.
                if (_CheckType != CheckType.OneOrNone && _CheckType != CheckType.OneJust) MenuStrip.BackColor = Color.AntiqueWhite;

                // Icons: check_box_p for nothing checked, check_box for the single-choice models,
                // and check_box_pp for a partial multi-choice selection.
                if (cnt_checked == 0) Menu.Image = Resources.check_box_p;
                else if (_CheckType == CheckType.OneOrNone || _CheckType == CheckType.OneJust) Menu.Image = Resources.check_box;
                else Menu.Image = Resources.check_box_pp;
            }
            else
            {
                MenuStrip.BackColor = SystemColors.Window;
                Menu.Image = Resources.check_box;
            }
        }
        #endregion DropDown_Closed

        #endregion Events

        #region Methods
        /// <summary>
        /// Rebuilds the list; a null allowed_items keeps every row, otherwise Contains uses Equals,
        /// so under Int the array must hold ints (5, not "5").
        /// </summary>
        internal void Init(object[] allowed_items)
        {
            object[] current_items = null;
            // When the list already has entries, their checked tags, hidden and disabled ones
            // included, are saved and reapplied in finally, so they replace the default checks
            // computed below; rows new to the list then start unchecked.
            if (Menu.DropDownItems.Count != 0)
                current_items = GetCheckedItems(true, true);

            Menu.DropDownItems.Clear();

            // Control entries are added first, so they head the list.
            if (SelectAll)
            {
                ToolStripMenuItem yy = (ToolStripMenuItem)Menu.DropDownItems[Menu.DropDownItems.Add(new ToolStripMenuItem("Vyber všetko"))];
                if (_ValueType == ValueType.Int)
                    yy.Tag = -1;
                if (_ValueType == ValueType.String) yy.Tag = "-1";
                yy.ForeColor = SystemColors.Highlight;
            }
            if (DeselectAll)
            {
                ToolStripMenuItem yy = (ToolStripMenuItem)Menu.DropDownItems[Menu.DropDownItems.Add(new ToolStripMenuItem("Zruš všetko"))];
                if (_ValueType == ValueType.Int)
                    yy.Tag = -2;
                if (_ValueType == ValueType.String) yy.Tag = "-2";
                yy.ForeColor = SystemColors.Highlight;
            }

            // Returning here on a null table still runs the finally block, so the indicator
            // refreshes and the event fires for the emptied list.
            System.Data.DataTable dt = UCCis.GetCis(_Table);
            try
            {
                if (dt == null) return;
                foreach (System.Data.DataRow x in dt.Rows)
                {
                    object item = null;
                    // The Int model reads "code" as short; if the column holds another type, Field
                    // throws, and the outer catch ends the loop with the rows added so far.
                    if (_ValueType == ValueType.Int) item = (int)x.Field<short>("code");
                    if (_ValueType == ValueType.String) 
                        item = x.Field<string>("code");

                    if(allowed_items == null || allowed_items.Contains(item))
                    {
                        bool visible = true;
                        bool enabled = true;
                        bool check = true;
                        // The multi-choice models start with every entry checked; the
                        // single-choice models check only the entry whose code text equals
                        // PreferedItem.
                        if (_CheckType == CheckType.OneJust || _CheckType == CheckType.OneOrNone) { check = false; if (_PreferedItem != null && _PreferedItem.ToString() == item.ToString()) check = true; }

                        // Default text is the code, a dash and the description, for example "12 -
                        // " followed by the description.
                        string name_item = item.ToString() + " - " + x.Field<string>("description");
                        Color txt_clr = SystemColors.ControlText;
                        if (AddItemEvent != null)
                            AddItemEvent(Table, item, ref visible, ref enabled, ref check, ref name_item, ref txt_clr);

                        // Add returns the new index, which is used to fetch the created item.
                        ToolStripMenuItem yy = (ToolStripMenuItem)Menu.DropDownItems[Menu.DropDownItems.Add(new ToolStripMenuItem(name_item))];
                        yy.ForeColor = txt_clr;
                        yy.Checked = check;
                        yy.Visible = visible;
                        yy.Enabled = enabled;
                        yy.Tag = item;
                    }
                }

                // If handlers left more than one entry checked, only the preferred entry (or
                // failing that the first checked one) keeps its check.
                if (_CheckType == CheckType.OneOrNone || _CheckType == CheckType.OneJust)
                {
                    ToolStripMenuItem x = null;
                    try
                    {
                        x = Menu.DropDownItems.Cast<ToolStripMenuItem>().
                            FirstOrDefault(aaa => aaa.Available && _PreferedItem != null && aaa.Tag.ToString() == _PreferedItem.ToString());
                    }
                    catch (Exception ex)
                    { }
                    if (Menu.DropDownItems.Cast<ToolStripMenuItem>().Count(aaa => aaa.Available && aaa.Checked) > 1)
                    {
                        if (x == null)
                            x = Menu.DropDownItems.Cast<ToolStripMenuItem>().First(aaa => aaa.Available && aaa.Checked);
                        foreach (ToolStripMenuItem aaast in Menu.DropDownItems.Cast<ToolStripMenuItem>().Where(aaa => aaa.Available))
                            aaast.Checked = false;
                        x.Checked = true;
                    }
                }
                // If nothing is checked, the preferred entry is checked, or else the first visible
                // ordinary entry; when none exists, First throws and the catch absorbs it.
                if (_CheckType == CheckType.AllOrOne || _CheckType == CheckType.OneJust)
                {
                    ToolStripMenuItem x = null;
                    try
                    {
                        x = Menu.DropDownItems.Cast<ToolStripMenuItem>().
                            FirstOrDefault(aaa => aaa.Available && _PreferedItem != null && aaa.Tag.ToString() == _PreferedItem.ToString());
                    }
                    catch (Exception ex)
                    { }
                    if (Menu.DropDownItems.Cast<ToolStripMenuItem>().Count(aaa => aaa.Available && aaa.Checked) == 0)
                    {
                        try
                        {
                            if (x == null)
                                x = Menu.DropDownItems.Cast<ToolStripMenuItem>().First(aaa => aaa.Available && aaa.Tag.ToString() != "-1" && aaa.Tag.ToString() != "-2");
                            x.Checked = true;
                        }
                        catch (Exception ex)
                        { }
                    }
                }
            }
            catch (Exception ex)
            {
            }
            finally
            {
                // The event is raised here on every call, and SetCheckedItems may already have
                // raised it, so one reload can notify twice.
                if(current_items != null)
                    SetCheckedItems(current_items, true, true);
                DropDown_Closed(null, null);
                if (CheckItemEvent != null)
                    CheckItemEvent(Table, Menu.DropDownItems.Cast<ToolStripMenuItem>().Where(aaa => aaa.Checked).Select(bbb => bbb.Tag).ToArray());
            }
        }

        /// <summary>
        /// Each flag widens the filter; with both false only visible, enabled entries count.
        /// Control entries appear only if they happen to be checked.
        /// </summary>
        internal object[] GetCheckedItems(bool unvisible_too, bool unenabled_too)
        {
            return Menu.DropDownItems.Cast<ToolStripMenuItem>().Where(aaa => aaa.Checked && (aaa.Available | unvisible_too) && (aaa.Enabled | unenabled_too)).Select(bbb => bbb.Tag).ToArray();
        }

        /// <summary>
        /// Like the checked list, but covers every ordinary entry and always skips the control
        /// entries.
        /// </summary>
        internal object[] GetAllItems(bool unvisible_too, bool unenabled_too)
        {
            return Menu.DropDownItems.Cast<ToolStripMenuItem>().Where(
                aaa => (aaa.Tag.ToString() != "-1" && aaa.Tag.ToString() != "-2" && (aaa.Available | unvisible_too) && (aaa.Enabled | unenabled_too))
            )
                .Select(bbb => bbb.Tag).ToArray();
        }

        /// <summary>
        /// Unboxes each tag as int, so it suits only the Int model; a string tag throws
        /// InvalidCastException.
        /// </summary>
        internal int[] GetCheckedItems_Int(bool unvisible_too, bool unenabled_too)
        {
            return Menu.DropDownItems.Cast<ToolStripMenuItem>().Where(aaa => aaa.Checked && (aaa.Available | unvisible_too) && (aaa.Enabled | unenabled_too)).Select(bbb => (int)bbb.Tag).ToArray();
        }

        /// <summary>
        /// Works under both models because any tag is turned into text, for example 7 becomes "7".
        /// </summary>
        internal string[] GetCheckedItems_String(bool unvisible_too, bool unenabled_too)
        {
            return Menu.DropDownItems.Cast<ToolStripMenuItem>().Where(aaa => aaa.Checked && (aaa.Available | unvisible_too) && (aaa.Enabled | unenabled_too)).Select(bbb => bbb.Tag.ToString()).ToArray();
        }

        /// <summary>
        /// Returns the displayed text, including any change made by AddItemEvent, or "" when no tag
        /// Equals item; under Int, "7" therefore yields "".
        /// </summary>
        internal string GetItemText(object item)
        {
            try
            {
                return Menu.DropDownItems.Cast<ToolStripMenuItem>().First(aaa => aaa.Tag.Equals(item)).Text;
            }
            catch (Exception ex)
            {
                return "";
            }
        }

        /// <summary>
        /// Replaces the whole selection: each entry is unchecked, and only those whose tag is in
        /// obj and that pass the visibility and enabled filters are checked again; a null or empty
        /// obj clears everything.
        /// </summary>
        internal void SetCheckedItems(object[] obj, bool unvisible_too, bool unenabled_too)
        {
            object[] ob_start = Menu.DropDownItems.Cast<ToolStripMenuItem>().Where(aaa => aaa.Checked).Select(bbb => bbb.Tag).ToArray();
            foreach (ToolStripMenuItem aaa in Menu.DropDownItems.Cast<ToolStripMenuItem>())
            {
                aaa.Checked = false;
                if (obj != null && obj.Count() != 0 && (aaa.Available || unvisible_too) && (aaa.Enabled || unenabled_too) && aaa.Tag != null && obj.Contains(aaa.Tag))
                    aaa.Checked = true;
            }

            object[] ob = Menu.DropDownItems.Cast<ToolStripMenuItem>().Where(aaa => aaa.Checked)
                .Select(bbb => bbb.Tag).ToArray();

            // For the at-least-one models an empty result falls back to the entry whose tag text
            // equals PreferedItem, if one exists.
            if (CheckModel == CheckType.AllOrOne || CheckModel == CheckType.OneJust)
            {
                if (ob.Count() == 0 && PreferedItem != null && PreferedItem.Length != 0)
                {
                    try
                    {
                        Menu.DropDownItems.Cast<ToolStripMenuItem>().First(aaa => aaa.Tag.ToString() == PreferedItem).Checked = true;
                    }
                    catch
                    {
                    }
                }
            }

            DropDown_Closed(null, null);
            ob = Menu.DropDownItems.Cast<ToolStripMenuItem>().Where(aaa => aaa.Checked).Select(bbb => bbb.Tag).ToArray();
            if (CheckItemEvent != null)
            {
                // Raises the event only when the set changed: [1,2] to [2,1] stays quiet, while
                // [1,2] to [1,3] fires because Except finds 3.
                if (ob.Count() != ob_start.Count() || ob.Except(ob_start).Count() != 0)
                    CheckItemEvent(Table, ob);
            }
        }

        /// <summary>
        /// Acts as a whitelist: listed entries are enabled and every other one is disabled, control
        /// entries included. A null obj enables all eligible entries, and an empty array disables
        /// all.
        /// </summary>
        internal void SetEnabledItems(object[] obj, bool unvisible_too)
        {
            foreach (ToolStripMenuItem aaa in Menu.DropDownItems.Cast<ToolStripMenuItem>())
            {
                aaa.Enabled = false;
                if (obj == null)
                {
                    if (aaa.Available || unvisible_too) aaa.Enabled = true;
                }
                else if (obj.Count() != 0 && (aaa.Available || unvisible_too) && aaa.Tag != null && obj.Contains(aaa.Tag))
                    aaa.Enabled = true;
            }
        }

        /// <summary>
        /// Inverse of SetEnabledItems: listed entries are disabled and the rest enabled. A null obj
        /// disables all eligible entries, and an empty array enables all.
        /// </summary>
        internal void SetDisabledItems(object[] obj, bool unvisible_too)
        {
            foreach (ToolStripMenuItem aaa in Menu.DropDownItems.Cast<ToolStripMenuItem>())
            {
                aaa.Enabled = true;
                if (obj == null)
                {
                    if (aaa.Available || unvisible_too) aaa.Enabled = false;
                }
                else if (obj.Count() != 0 && (aaa.Available || unvisible_too) && aaa.Tag != null && obj.Contains(aaa.Tag))
                    aaa.Enabled = false;
            }
        }
        #endregion Methods
    }
}
