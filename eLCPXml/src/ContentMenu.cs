/*
 * Gives a ListView a right-click context menu for copying a cell, printing, exporting and, on a
 * TreeListView, expanding and collapsing rows. Init must be called first: it stores the list,
 * subscribes the handlers and sets which tree items are visible. On each right click,
 * olv_MouseDown stores the clicked cell, list and row objects in the Tags of the menu items and
 * then shows the strip. strip_ItemClicked later reads those Tags back to act. Strip opening is
 * passed on to StripOpeningEvent, while ItemClickedEvent receives Export clicks and any item not
 * handled here.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using BrightIdeasSoftware;

namespace eLCPXml
{
    public partial class ContentMenu : Component
    {
        /// <summary>
        /// The list given to Init, and null until then; olv_MouseDown does nothing while it is
        /// null, and the expand, collapse and export actions work on this list rather than on the
        /// sender.
        /// </summary>
        internal ListView olv;

        public delegate void StripOpeningDelegate(object sender, CancelEventArgs e);
        public event StripOpeningDelegate StripOpeningEvent;

        public delegate void ItemClickedDelegate(object sender, ToolStripItemClickedEventArgs e);
        public event ItemClickedDelegate ItemClickedEvent;

        public ContentMenu()
        {
            InitializeComponent();
        }

        public ContentMenu(IContainer container)
        {
            container.Add(this);

            InitializeComponent();
        }

        /// <summary>
        /// Call once per list: each call subscribes the three handlers again, and a second
        /// subscription would run each of them twice.
        /// </summary>
        public void Init(ListView olv_)
        {
            olv = olv_;

            olv_.MouseDown += new MouseEventHandler(olv_MouseDown);
            strip.ItemClicked += new ToolStripItemClickedEventHandler(strip_ItemClicked);
            strip.Opening += new CancelEventHandler(strip_Opening);

            // Only a TreeListView gets the expand and collapse items and the first separator;
            // Copy, Print, Export and the second separator keep their designer visibility.
            if (olv_ as TreeListView != null)
            {
                this.Expand.Visible = true;
                this.Collapse.Visible = true;
                this.CollapseAll.Visible = true;
                this.ExpandAll.Visible = true;
                this.toolStripSeparator1.Visible = true;
            }
            else
            {
                this.Expand.Visible = false;
                this.Collapse.Visible = false;
                this.toolStripSeparator1.Visible = false;
                this.CollapseAll.Visible = false;
                this.ExpandAll.Visible = false;
            }
        }

        private void strip_Opening(object sender, CancelEventArgs e)
        {
            if (this.StripOpeningEvent != null)
            {
                this.StripOpeningEvent(sender, e);
            }
        }

        void olv_MouseDown(object sender, MouseEventArgs e)
        {
            if (olv == null) return;
            if (e.Button != MouseButtons.Right) return;
            // The sender is cast to ListView below, so any other sender is ignored.
            if (typeof(ListView).IsAssignableFrom(sender.GetType()) == false) return;

            ListView c = (ListView)sender;
            ListViewItem item = null;
            ListViewItem.ListViewSubItem sitem = null;

            // GetItemAt returns null over an empty area, so GetSubItemAt then throws and both item
            // and sitem stay null.
            try
            {
                item = c.GetItemAt(e.X, e.Y);
                sitem = item.GetSubItemAt(e.X, e.Y);
            }
            catch (Exception) { } // If empty area clicked, do nothing.


            // The strip keeps the clicked row, or null when the click hit no row.
            strip.Tag = item;

            // Copy is enabled only for a cell with text; a cell showing "ABC" gives the caption
            // "Kopírovať : ABC", while an empty cell clears the Tag and disables the item.
            if (sitem != null && sitem.Text != null && sitem.Text.Length > 0)
            {
                Copy.Tag = sitem;
                Copy.Text = "Kopírovať : " + sitem.Text;
                Copy.Enabled = true;
            }
            else
            {
                Copy.Tag = null;
                Copy.Text = "Kopírovať : ";
                Copy.Enabled = false;
            }

            // Print works on whichever list was clicked, not only on olv.
            Print.Tag = c;

            if (c as TreeListView != null)
            {
                if (item != null)
                {
                    TreeListView tl = c as TreeListView;
                    OLVListItem i = item as OLVListItem;

                    // An expandable row offers to toggle its own state; a leaf instead offers to
                    // collapse its parent, so Collapse.Text is set again in both cases.
                    if (tl.CanExpand(i.RowObject))
                    {
                        if (tl.IsExpanded(i.RowObject))
                        {
                            // The caption is reset here because an earlier click on a leaf may
                            // have left "Zbaliť rodiča".
                            Collapse.Text = "Zbaliť vybraté";
                            this.Expand.Visible = false;
                            this.Collapse.Visible = true;
                            Collapse.Tag = i.RowObject;
                        }
                        else
                        {
                            this.Expand.Visible = true;
                            this.Collapse.Visible = false;
                            Expand.Tag = i.RowObject;
                        }
                    }
                    else
                    {
                        object parent = tl.GetParent(i.RowObject);

                        if (parent != null && tl.CanExpand(parent))
                        {
                            Collapse.Text = "Zbaliť rodiča";
                            this.Expand.Visible = false;
                            this.Collapse.Visible = true;
                            Collapse.Tag = parent;
                        }
                        else
                        {
                            this.Expand.Visible = false;
                            this.Collapse.Visible = false;
                        }
                    }
                }
                else
                {
                    this.Expand.Visible = false;
                    this.Collapse.Visible = false;
                }

                // The expand-all and collapse-all items are disabled when the tree has no rows.
                if (c.Items.Count > 0)
                {
                    this.ExpandAll.Enabled = true;
                    this.CollapseAll.Enabled = true;
                }
                else
                {
                    this.ExpandAll.Enabled = false;
                    this.CollapseAll.Enabled = false;
                }
            }

            // The strip is placed at the mouse position, in the clicked list's coordinates.
            strip.Show((Control)sender, e.Location);
        }

        void strip_ItemClicked(object sender, ToolStripItemClickedEventArgs e)
        {
            if (e.ClickedItem.Equals(this.Copy))
            {
                // Copy to the clipboard the value of the clicked cell.
                ToolStripMenuItem menu = (ToolStripMenuItem)e.ClickedItem;

                if (menu.Tag != null)
                {
                    if (typeof(ListViewItem.ListViewSubItem).IsAssignableFrom(menu.Tag.GetType()))
                    {
                        // A first failure, for example while another process holds the clipboard,
                        // is retried once; only a second failure shows the warning.
                        try
                        {
                            Clipboard.SetText(((ListViewItem.ListViewSubItem)menu.Tag).Text);
                        }
                        catch
                        {
                            try
                            {
                                Clipboard.SetText(((ListViewItem.ListViewSubItem)menu.Tag).Text);
                            }
                            catch (Exception ex)
                            {
                                MessageBox.Show(Helper.DLG, "Chyba umiestnenia textu do clipboardu \n\n" + ex.Message, "eLCP", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                            }
                        }
                    }
                }
                return;
            }
            else if (e.ClickedItem.Equals(this.Print))
            {
                // Print listview.
                ToolStripMenuItem menu = (ToolStripMenuItem)e.ClickedItem;

                // The print preview is built for the list saved in Print.Tag by olv_MouseDown.
                PrintList pl = new PrintList();
                pl.SetList((ListView)menu.Tag);
                pl.printPreviewControl.Refresh();
                pl.Show(Helper.DLG);
                return;
            }
            else if (e.ClickedItem.Equals(this.Expand))
            {
                // The Tag holds the row object chosen at mouse-down, which is the parent when
                // Collapse was offered for a leaf.
                if (Expand.Tag == null) return;

                if (olv as TreeListView != null)
                {
                    (olv as TreeListView).Expand(Expand.Tag);
                }
                return;
            }
            else if (e.ClickedItem.Equals(this.Collapse))
            {
                if (Collapse.Tag == null) return;

                if (olv as TreeListView != null)
                {
                    (olv as TreeListView).Collapse(Collapse.Tag);
                }
                return;
            }
            else if (e.ClickedItem.Equals(this.ExpandAll))
            {
                if (olv as TreeListView != null)
                {
                    (olv as TreeListView).ExpandAll();
                }
                return;
            }
            else if (e.ClickedItem.Equals(this.CollapseAll))
            {
                if (olv as TreeListView != null)
                {
                    (olv as TreeListView).CollapseAll();
                }
                return;
            }
            else if (e.ClickedItem.Equals(this.Export))
            {
                // Export does not return, so the click also reaches ItemClickedEvent below.
                ExportTable et = new ExportTable(olv as ObjectListView);
                et.Show(Helper.DLG);
            }

            // Reached only for Export and for items this method does not match.
            if (this.ItemClickedEvent != null)
            {
                this.ItemClickedEvent(sender, e);
            }
        }
    }
}
