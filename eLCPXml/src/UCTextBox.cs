/*
 * Wraps a TextBox in a user control that checks its text against the format chosen by BoxType.
 * Invalid text turns red, and text that differs from OriginalValue gets an aquamarine background.
 * Each suggestion kind has a static pending list and a static suggestion collection shared by
 * every instance. Leaving a box queues its valid text, and AutocompleteMaintenance merges the
 * queue into the suggestions with a limit of 100. A small marker label in the corner toggles, by
 * double-click, whether double-clicking the box opens a TextEdit dialog. For psc_SKCZ, typing
 * inserts a space after the third digit.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace eLCPXml
{
    public class UCTextBox : UserControl
    {
        /// <summary>
        /// Pending suggestion lists shared by all instances. Box_Leave fills them and
        /// AutocompleteMaintenance empties them, each under a lock on the list itself.
        /// </summary>
        internal static List<string> add_acsc_emt_id = new List<string>();
        internal static List<string> add_acsc_ems_id = new List<string>();
        internal static List<string> add_acsc_mjt_id = new List<string>();

        internal static List<string> add_acsc_emt_nm = new List<string>();
        internal static List<string> add_acsc_mjt_nm = new List<string>();

        internal static List<string> add_acsc_psc = new List<string>();

        /// <summary>
        /// Suggestion sources assigned to the boxes by BoxType. The mjt_id and mjt_id_A types share
        /// one source, as do psc and psc_SKCZ.
        /// </summary>
        internal static AutoCompleteStringCollection acsc_emt_id = new AutoCompleteStringCollection();
        internal static AutoCompleteStringCollection acsc_ems_id = new AutoCompleteStringCollection();
        internal static AutoCompleteStringCollection acsc_mjt_id = new AutoCompleteStringCollection();

        internal static AutoCompleteStringCollection acsc_emt_nm = new AutoCompleteStringCollection();
        internal static AutoCompleteStringCollection acsc_mjt_nm = new AutoCompleteStringCollection();

        internal static AutoCompleteStringCollection acsc_psc = new AutoCompleteStringCollection();

        /// <summary>
        /// The pending list picked by BoxType. It stays null for types without suggestions, so
        /// Box_Leave queues nothing for them.
        /// </summary>
        private List<string> add_acsc;

        private static System.Drawing.Font font_ok = System.Windows.Forms.Control.DefaultFont;
        /// <summary>
        /// Strikeout font used for invalid text, but only in the Box_TextChanged branch for a box
        /// without a custom suggestion source.
        /// </summary>
        private static System.Drawing.Font font_err = new System.Drawing.Font(System.Windows.Forms.Control.DefaultFont, System.Drawing.FontStyle.Strikeout);

        private SubjectType _BoxType = SubjectType.unknown;

        public enum SubjectType { emt_id, ems_id, mjt_id, mjt_id_A, emt_nm, mjt_nm, money, money_6, bigint, int_, text, unknown, psc_SKCZ, psc };

        /// <summary>
        /// Marks that no original value was given. OriginalText and Box_TextChanged treat it as "no
        /// original", so no change highlight appears.
        /// </summary>
        private const string _OriginalValue_uninit = "*** not initialized ***";
        internal string OriginalValue = _OriginalValue_uninit;

        private bool is_extend_enabled = true;

        // designer support
        public UCTextBox()
        {
            // Handlers are attached only outside design mode.
            InitializeComponent();

            // in VS IDEsigner these events might cause trouble
            if (!this.DesignMode)
            {
                this.Box.TextChanged += new System.EventHandler(this.Box_TextChanged);
                this.Box.MouseDoubleClick += new MouseEventHandler(this.Box_MouseDoubleClick);
                this.Box.Leave += new EventHandler(this.Box_Leave);
                this.Box.Enter += new EventHandler(this.Box_Enter);
                this.is_extendable.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.is_extendable_MouseDoubleClick);
            }
        }

        /// <summary>
        /// BoxType is set before OriginalValue, so its colour pass runs while the original is still
        /// unset. OriginalValue is then assigned directly, and colours refresh on the next text
        /// change.
        /// </summary>
        public UCTextBox(SubjectType type, string original_value)
        {
            InitializeComponent();

            this.Box.TextChanged += new System.EventHandler(this.Box_TextChanged);
            this.Box.MouseDoubleClick += new MouseEventHandler(this.Box_MouseDoubleClick);
            this.Box.Leave += new EventHandler(this.Box_Leave);
            this.Box.Enter += new EventHandler(this.Box_Enter);
            this.is_extendable.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.is_extendable_MouseDoubleClick);

            BoxType = type;
            OriginalValue = original_value;
        }

        public SubjectType BoxType
        {
            get { return _BoxType; }
            set
            {
                _BoxType = value;
                // Every type hides the marker. The types not listed in the switch leave add_acsc
                // and the suggestion source as they were.
                this.IsExtendable = false;

                switch (value)
                {
                    case SubjectType.emt_id:
                        add_acsc = add_acsc_emt_id;
                        this.Box.AutoCompleteCustomSource = acsc_emt_id;
                        break;
                    case SubjectType.ems_id:
                        add_acsc = add_acsc_ems_id;
                        this.Box.AutoCompleteCustomSource = acsc_ems_id;
                        break;
                    case SubjectType.mjt_id:
                        add_acsc = add_acsc_mjt_id;
                        this.Box.AutoCompleteCustomSource = acsc_mjt_id;
                        break;
                    case SubjectType.mjt_id_A:
                        add_acsc = add_acsc_mjt_id;
                        this.Box.AutoCompleteCustomSource = acsc_mjt_id;
                        break;
                    case SubjectType.emt_nm:
                        add_acsc = add_acsc_emt_nm;
                        Box.AutoCompleteCustomSource = acsc_emt_nm;
                        break;
                    case SubjectType.mjt_nm:
                        add_acsc = add_acsc_mjt_nm;
                        Box.AutoCompleteCustomSource = acsc_mjt_nm;
                        break;
                    case SubjectType.psc:
                        add_acsc = add_acsc_psc;
                        Box.AutoCompleteCustomSource = acsc_psc;
                        break;
                    case SubjectType.psc_SKCZ:
                        add_acsc = add_acsc_psc;
                        Box.AutoCompleteCustomSource = acsc_psc;
                        break;
                }

                // Recolours the text for the new type's format rules.
                this.Box_TextChanged(null, null);
            }
        }
        /// <summary>
        /// Runs the same steps for each of the six pending lists. Under the list lock and then the
        /// collection's SyncRoot, it appends the pending values that are not yet suggestions
        /// (Except also drops repeats within the list). It removes the oldest entries from the
        /// front until 100 remain, then clears the list. For example, 98 suggestions plus 5 new
        /// values give 103, and the first 3 are removed.
        /// </summary>
        internal static void AutocompleteMaintenance()
        {
            lock (add_acsc_emt_id)
                if (add_acsc_emt_id.Count > 0)
                {
                    lock (acsc_emt_id.SyncRoot)
                    {
                        acsc_emt_id.AddRange(add_acsc_emt_id.Except(acsc_emt_id.Cast<string>().ToArray()).ToArray());
                        while (acsc_emt_id.Count > 100)
                            acsc_emt_id.RemoveAt(0);
                    }
                    add_acsc_emt_id.Clear();
                }

            lock (add_acsc_ems_id)
                if (add_acsc_ems_id.Count > 0)
                {
                    lock (acsc_ems_id.SyncRoot)
                    {
                        acsc_ems_id.AddRange(add_acsc_ems_id.Except(acsc_ems_id.Cast<string>().ToArray()).ToArray());
                        while (acsc_ems_id.Count > 100)
                            acsc_ems_id.RemoveAt(0);
                    }
                    add_acsc_ems_id.Clear();
                }
            lock (add_acsc_mjt_id)
                if (add_acsc_mjt_id.Count > 0)
                {
                    lock (acsc_mjt_id.SyncRoot)
                    {
                        acsc_mjt_id.AddRange(add_acsc_mjt_id.Except(acsc_mjt_id.Cast<string>().ToArray()).ToArray());
                        while (acsc_mjt_id.Count > 100)
                            acsc_mjt_id.RemoveAt(0);
                    }
                    add_acsc_mjt_id.Clear();
                }
            lock (add_acsc_emt_nm)
                if (add_acsc_emt_nm.Count > 0)
                {
                    lock (acsc_emt_nm.SyncRoot)
                    {
                        acsc_emt_nm.AddRange(add_acsc_emt_nm.Except(acsc_emt_nm.Cast<string>().ToArray()).ToArray());
                        while (acsc_emt_nm.Count > 100)
                            acsc_emt_nm.RemoveAt(0);
                    }
                    add_acsc_emt_nm.Clear();
                }
            lock (add_acsc_mjt_nm)
                if (add_acsc_mjt_nm.Count > 0)
                {
                    lock (acsc_mjt_nm.SyncRoot)
                    {
                        acsc_mjt_nm.AddRange(add_acsc_mjt_nm.Except(acsc_mjt_nm.Cast<string>().ToArray()).ToArray());
                        while (acsc_mjt_nm.Count > 100)
                            acsc_mjt_nm.RemoveAt(0);
                    }
                    add_acsc_mjt_nm.Clear();
                }
            lock (add_acsc_psc)
                if (add_acsc_psc.Count > 0)
                {
                    lock (acsc_psc.SyncRoot)
                    {
                        acsc_psc.AddRange(add_acsc_psc.Except(acsc_psc.Cast<string>().ToArray()).ToArray());
                        while (acsc_psc.Count > 100)
                            acsc_psc.RemoveAt(0);
                    }
                    add_acsc_psc.Clear();
                }
        }

        /// <summary>
        /// Each BoxType has its own rule. Parse failures are caught and reported as invalid, and
        /// types without a rule fall to the last branch, which accepts everything except over-long
        /// names.
        /// </summary>
        internal bool IsFormatValid {
            get {
                if (BoxType == SubjectType.mjt_id_A) {
                    // check for allowed characters and string length
                    System.Text.RegularExpressions.Match m = System.Text.RegularExpressions.Regex.Match(Text.Trim(),
                        @"([0-9a-zA-Z\-\?:\(\)\.,'\+ ]([0-9a-zA-Z\-\?:\(\)\.,'\+ ]*(/[0-9a-zA-Z\-\?:\(\)\.,'\+ ])?)*)");
                    // The regex match has to cover the whole trimmed text, which must be at most
                    // 20 characters. Empty text cannot match. A '/' is allowed only when an
                    // allowed character follows it, so "A/B" passes but "A/" fails.
                    if (m.Success && m.Value.Length == Text.Trim().Length && Text.Trim().Length < 21) return true;
                    return false;
                } else if (BoxType == SubjectType.psc) {
                    // check for allowed characters and string length
                    System.Text.RegularExpressions.Match m = System.Text.RegularExpressions.Regex.Match(Text.Trim(),
                        @"([0-9a-zA-Z\-\?:\(\)\.,'\+ ]([0-9a-zA-Z\-\?:\(\)\.,'\+ ]*(/[0-9a-zA-Z\-\?:\(\)\.,'\+ ])?)*)");
                    // Uses the same pattern as mjt_id_A with a limit of 16 characters.
                    if (m.Success && m.Value.Length == Text.Trim().Length && Text.Trim().Length < 17) return true;
                    return false;
                } else if (BoxType == SubjectType.psc_SKCZ) {
                    // Empty text is valid. Otherwise there must be exactly 6 characters with a
                    // space at index 3, and the rest must parse as a number. For example, "123 45"
                    // passes and "12345" fails.
                    if (Text.Trim().Length == 0) return true;
                    if (Text.Trim().Length != 6) return false;
                    if (Text.Trim().Length == 6 && Text[3] != ' ') return false;
                    try
                    {
                        string first = Text.Trim().Replace(" ",null);
                        Convert.ToInt64(first);
                        return true;
                    }
                    catch (System.Exception)
                    {
                        return false;
                    }
                } else if (_BoxType == SubjectType.emt_id
                        || _BoxType == SubjectType.mjt_id) {
                    try {
                        // Must parse as Int64 and be at most 10 characters. Empty text throws
                        // FormatException and is invalid.
                        Convert.ToInt64(Box.Text.Trim());
                        if (Box.Text.Trim().Length>10) return false;
                        return true;
                    } catch (System.Exception) {
                        return false;
                    }
                } else if (_BoxType == SubjectType.bigint) {
                    try {
                        // Overflow throws OverflowException, which is caught as invalid, so
                        // "9223372036854775808" fails here.
                        Convert.ToInt64(Box.Text.Trim());
                        return true;
                    } catch (System.Exception) {
                        return false;
                    }
                } else if (_BoxType == SubjectType.int_) {
                    try {
                        Convert.ToInt32(Box.Text.Trim());
                        return true;
                    } catch (System.Exception) {
                        return false;
                    }
                } else if (_BoxType == SubjectType.money) { // 2 desatinne miesta
                    try {
                        // For example, 12.34 passes and 12.345 fails the 2-place check. A value
                        // with a 15-digit integer part fails the length check.
                        decimal nmbr = Convert.ToDecimal(Helper.GetDecimal(Box.Text));
                        // kontrolujem celkovu dlzku
                        if (Math.Abs(Math.Truncate(nmbr)).ToString().Length > 14) return false;
                        // kontrolujem presnost na 2 desatinne miesta
                        if (Math.Round(nmbr, 2) != nmbr) return false;
                        return true;
                    } catch (System.Exception) {
                        return false;
                    }
                } else if (_BoxType == SubjectType.money_6) { // 6 desatinnych miest
                    try {
                        // Only precision is checked here, with no length limit. For example,
                        // 1.1234567 fails.
                        decimal nmbr = Convert.ToDecimal(Helper.GetDecimal(Box.Text));
                        // kontrolujem presnost na 6 desatinnych miest
                        if (Math.Round(nmbr, 6) != nmbr) return false;
                        return true;
                    } catch (System.Exception) {
                        return false;
                    }
                } else if (BoxType == SubjectType.ems_id) {
                    try {
                        // After upper-casing, the text may contain only L, P and digits. It must
                        // start with "LP" and be followed by exactly 10 digits, so "lp0123456789"
                        // passes.
                        string s = Box.Text.Trim().ToUpper();
                        if (s.ToArray().Except(new char[] { 'L', 'P', '0', '1', '2', '3', '4', '5', '6', '7', '8', '9' }).Count() > 0) return false;
                        if (s.IndexOf('L') != 0) return false;
                        if (s.IndexOf('P') != 1) return false;
                        s = s.Substring(2);
                        Convert.ToInt64(s);
                        if (s.Trim().Length != 10) return false;
                        return true;
                    } catch (System.Exception) {
                        return false;
                    }
                } else {
                    if (_BoxType == SubjectType.money && (Box.Text.Trim().Length>MaxTextLength))
                        return false;
                    // Names are limited to 512 characters after trimming.
                    if (_BoxType == SubjectType.emt_nm || _BoxType == SubjectType.mjt_nm) {
                        if (Box.Text.Trim().Length > 512)
                            return false;
                    }
                    return true;
                }
            }
        }

        public int MaxTextLength
        {
            get { return Box.MaxLength; }
            set { Box.MaxLength = value; }
        }
        public string OriginalValue_uninit
        {
            get { return _OriginalValue_uninit; }
        }
        public override string Text
        {
            get { return Box.Text; }
            set { Box.Text = value; }
        }
        /// <summary>
        /// Setting the sentinel clears the box. The explicit recolour is needed because assigning
        /// an unchanged Text raises no TextChanged event.
        /// </summary>
        public string OriginalText
        {
            get { return OriginalValue; }
            set
            {
                OriginalValue = value;
                if (OriginalValue == OriginalValue_uninit)
                    Box.Text = "";
                else
                    Box.Text = value;
                this.Box_TextChanged(null, null);
            }
        }
        public HorizontalAlignment TextAlign
        {
            get { return Box.TextAlign; }
            set { Box.TextAlign = value; }
        }
        /// <summary>
        /// Also gates the marker toggle and the edit dialog, not only the marker's visibility.
        /// </summary>
        public bool IsExtendable
        {
            get { return is_extend_enabled; }
            set
            {
                is_extend_enabled = value;
                is_extendable.Visible = value;
            }
        }

        /// <summary>
        /// Places the form 20 pixels below this control's top-left corner on screen, then moves it
        /// back inside the working area. The right and bottom edges are fixed first, then the left
        /// and top, so the left and top edges win when the form is too big. For example, with a
        /// width of 400 at left 1700 on a 1920-wide area, the form moves to 1520.
        /// </summary>
        void SetToControlPosition(Form ctrl)
        {
            Point location = this.PointToScreen(Point.Empty);
            ctrl.SetDesktopLocation(location.X, location.Y + 20);

            // Get the bounds of the appropriate screen
            Rectangle screenBounds = Screen.GetWorkingArea(ctrl);

            // Adjust the Left bounds for the screen.
            ctrl.Left += Math.Min(0, (screenBounds.Left + screenBounds.Width) - ctrl.Left - ctrl.Width);
            ctrl.Left -= Math.Min(0, ctrl.Left - screenBounds.Left);

            // Adjust the Top bounds for the screen.
            ctrl.Top += Math.Min(0, (screenBounds.Top + screenBounds.Height) - ctrl.Top - ctrl.Height);
            ctrl.Top -= Math.Min(0, ctrl.Top - screenBounds.Top);
        }
        public bool IsReadOnly
        {
            get { return Box.ReadOnly; }
            set { Box.ReadOnly = value; }
        }

        private void is_extendable_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            if (is_extend_enabled)
            {
                // SkyBlue, the initial colour, enables the edit dialog in Box_MouseDoubleClick.
                // Transparent disables it.
                if (is_extendable.BackColor == Color.SkyBlue)
                    is_extendable.BackColor = Color.Transparent;
                else
                    is_extendable.BackColor = Color.SkyBlue;
            }
        }


        private void Box_Enter(object sender, EventArgs e)
        {
            if (is_extend_enabled)
            {
                // The marker is hidden while editing and shown again in Box_Leave.
                is_extendable.Visible = false;
            }
            // Records the entry text so that Box_TextChanged's growth check compares against it.
            if (BoxType == SubjectType.psc_SKCZ && !string.IsNullOrEmpty(Text)) pscSKCZ = Text;
        }

        private void Box_Leave(object sender, EventArgs e)
        {
            // Only valid values longer than 3 characters are queued for suggestions, then
            // AutocompleteMaintenance moves them into the lists without duplicates.
            if (add_acsc != null && Box.Text.Length > 3 && IsFormatValid)
                lock (add_acsc)
                    add_acsc.Add(Box.Text);
            // Runs on every leave and merges values queued by any instance, not just this one.
            AutocompleteMaintenance();

            if (is_extend_enabled)
            {
                is_extendable.Visible = true;
            }
        }

        /// <summary>
        /// The psc_SKCZ text as of the previous change, used to tell typing from deleting.
        /// </summary>
        private string pscSKCZ;
        private void Box_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            // Does nothing when the feature is off or the marker was toggled to Transparent.
            if (!is_extend_enabled || is_extendable.BackColor == Color.Transparent) return;

            using (TextEdit te = new TextEdit(TextEdit.Type.Notice))
            {
                te.Text = Box.Text;
                te.ReadOnly = Box.ReadOnly;
                te.SetToControlPosition(this);
                // Cancel leaves the box unchanged. Any other result copies the dialog text back,
                // which raises TextChanged.
                if (te.ShowDialog() == System.Windows.Forms.DialogResult.Cancel)
                    return;

                Box.Text = te.Text;
            }
        }

        /// <summary>
        /// For psc_SKCZ, spaces are removed. If more than 3 characters remain and they parse as
        /// int, a space goes after the third, so "1234" becomes "123 4". The text is rewritten only
        /// when it grew compared with pscSKCZ, so deleting the space is not undone immediately.
        /// </summary>
        internal void Box_TextChanged(object sender, EventArgs e)
        {
            if (BoxType == SubjectType.psc_SKCZ && !string.IsNullOrEmpty(Text))
            {
                string nw = Text.Trim().Replace(" ", null);
                int i;
                if (int.TryParse(nw, out i) && nw.Length > 3)
                {
                    nw = nw.Substring(0, 3) + " " + nw.Substring(3, nw.Length - 3);
                    if (Text != nw)
                        if ((pscSKCZ ?? "").Length < nw.Length)
                        {
                            // A caret at the end is stored as positive and moved one place past
                            // the inserted space. A caret elsewhere is stored as zero or negative
                            // and is not restored.
                            int csr = Box.SelectionStart == Text.Length ? Box.SelectionStart : -Box.SelectionStart;
                            Text = nw;
                            if (csr > 0) Box.SelectionStart = csr + 1;
                        }
                }
                pscSKCZ = Text;
            }

            // Recolours under the source's SyncRoot, the same lock AutocompleteMaintenance takes
            // on that collection. The change highlight compares the trimmed text with the trimmed
            // original.
            if (Box.AutoCompleteCustomSource != null)
            {
                lock (Box.AutoCompleteCustomSource.SyncRoot)
                {
                    if (this.IsFormatValid) {
                        Box.ForeColor = SystemColors.ControlText;
                    } else {
                        Box.ForeColor = Color.Red;
                    }
                    if (OriginalValue != null && OriginalValue != OriginalValue_uninit && Box.Text.Trim() != OriginalValue.Trim())
                        Box.BackColor = Color.Aquamarine;
                    else
                        Box.BackColor = SystemColors.Window;
                }
            }
            else
            {
                // Without a custom source, invalid text is also struck through.
                if (this.IsFormatValid)
                {
                    Box.Font = font_ok;
                    Box.ForeColor = SystemColors.ControlText;
                }
                else
                {
                    Box.Font = font_err;
                    Box.ForeColor = Color.Red;
                }
                if (OriginalValue != null && OriginalValue != OriginalValue_uninit && Box.Text.Trim() != OriginalValue)
                    Box.BackColor = Color.Aquamarine;
                else
                    Box.BackColor = SystemColors.Window;
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private IContainer components;        
        private System.Windows.Forms.Label is_extendable;
        internal System.Windows.Forms.TextBox Box;

        /// <summary>
        /// The marker is 8 by 8 pixels at the top-left corner. It is added before the filling,
        /// right-aligned box, so it is drawn over that corner.
        /// </summary>
        private void InitializeComponent()
        {
            this.Box = new System.Windows.Forms.TextBox();
            this.is_extendable = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // Box
            // 
            this.Box.AutoCompleteMode = System.Windows.Forms.AutoCompleteMode.Suggest;
            this.Box.AutoCompleteSource = System.Windows.Forms.AutoCompleteSource.CustomSource;
            this.Box.BackColor = System.Drawing.SystemColors.Window;
            this.Box.Dock = System.Windows.Forms.DockStyle.Fill;
            this.Box.Location = new System.Drawing.Point(0, 0);
            this.Box.Margin = new System.Windows.Forms.Padding(1);
            this.Box.Name = "Box";
            this.Box.Size = new System.Drawing.Size(154, 20);
            this.Box.TabIndex = 0;
            this.Box.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // is_extendable
            // 
            this.is_extendable.BackColor = System.Drawing.Color.SkyBlue;
            this.is_extendable.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.is_extendable.Location = new System.Drawing.Point(0, 0);
            this.is_extendable.Margin = new System.Windows.Forms.Padding(0);
            this.is_extendable.Name = "is_extendable";
            this.is_extendable.Size = new System.Drawing.Size(8, 8);
            this.is_extendable.TabIndex = 1;
            // 
            // UCTextBox
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CausesValidation = false;
            this.Controls.Add(this.is_extendable);
            this.Controls.Add(this.Box);
            this.DoubleBuffered = true;
            this.Margin = new Padding(0);
            this.Name = "UCTextBox";
            this.Size = new System.Drawing.Size(154, 20);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
