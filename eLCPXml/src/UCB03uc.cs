/*
 * Links two UCCP panels, an old and a new ownership list, for a transfer. When the old panel's
 * chosen ownership changes, the code asks the user either to copy it into an empty new panel or to
 * clear the new panel. It tracks that ownership's key in last_cp_old_own and copies it into
 * uccpb03new.equal_own. A delete-all request from either panel empties both lists. Changes are
 * reported to the host through RefreshMjtEvent.
 */
using System;
using System.Linq;
using System.Windows.Forms;

using brariDex;

namespace eLCPXml
{
    public partial class UCB03uc : UserControl
    {
        public delegate void RefreshMjtDelegate();
        public event RefreshMjtDelegate RefreshMjtEvent;

        public UCB03uc()
        {
            InitializeComponent();
            // Panel event handlers are attached only outside the designer.
            if (!DesignMode)
            {
                uccpb03old.DeleteAllOwnEvent     += new UCCP.DeleteAllOwnDelegate(uccpb03_DeleteAllOwnEvent);
                uccpb03new.DeleteAllOwnEvent     += new UCCP.DeleteAllOwnDelegate(uccpb03_DeleteAllOwnEvent);
                uccpb03old.OwnChangedEvent       += new UCCP.OwnChangedDelegate(uccpb03old_OwnChangedEvent);
                uccpb03new.OwnChangedEvent       += new UCCP.OwnChangedDelegate(uccpb03new_OwnChangedEvent);
            }
        }

        /// <summary>
        /// Any add or remove in the new panel only asks the host to refresh.
        /// </summary>
        private void uccpb03new_OwnChangedEvent(CPShow sc, bool add)
        {
            if (RefreshMjtEvent != null) RefreshMjtEvent();
        }

        /// <summary>
        /// Key of the old ownership last taken as the transfer source, or null when none is chosen.
        /// </summary>
        long? last_cp_old_own = null;

        private void uccpb03old_OwnChangedEvent(CPShow sc, bool add)
        {
            // With the new panel empty, a removal only resets the tracking. An addition offers to
            // copy the same ownership into the new panel as the remaining ownership.
            if (uccpb03new.cp.cpown.Count() == 0)
            {
                if (!add)
                {
                    last_cp_old_own = null;
                    uccpb03new.equal_own = null;
                    if (RefreshMjtEvent != null) RefreshMjtEvent();
                    return;
                }
                if (DialogResult.Yes == MessageBox.Show(Helper.DLG, 
                                                        "Zmenilo sa vybraté vlastníctvo pre prevod, chcete pridať dané vlastníctvo (zvyškové vlastníctvo po prevode) aj do nového vlastníctva ?", 
                                                        "Prevod registrovaných cenných papierov", 
                                                        MessageBoxButtons.YesNo, 
                                                        MessageBoxIcon.Question))
                {
                    last_cp_old_own = (sc.sub as CPOwn).GetOwnKey();
                    uccpb03new.equal_own = sc.sub as CPOwn;
                    uccpb03new.Add(sc, null);
                }
                if (RefreshMjtEvent  != null) RefreshMjtEvent();
                return;
            }

            // The ?? makes the first addition compare its key with itself, so the prompt appears
            // only on a removal or when a different ownership is added. For example, a tracked key
            // of 5 with an added key of 7 prompts, while a tracked null with an added key of 7
            // gives 7 != 7, which is false.
            if (!add || ((last_cp_old_own ?? (sc.sub as CPOwn).GetOwnKey()) != (sc.sub as CPOwn).GetOwnKey()))
            {
                if (DialogResult.Yes == MessageBox.Show(Helper.DLG, 
                                                        "Zmenili/vymazali ste vybraté vlastníctvo pre prevod, chcete vymazať všetky nové vlastníctva ?", 
                                                        "Prevod registrovaných cenných papierov", 
                                                        MessageBoxButtons.YesNo, 
                                                        MessageBoxIcon.Question))
                {
                    uccpb03new.cp.cpown.Clear();
                    CPShow.DeleteObsoleteMjt(uccpb03new.cp, false);
                    uccpb03new.CP = uccpb03new.cp;
                    // The new list is now empty, so this recursive call takes the empty-panel
                    // branch and offers to copy the new choice.
                    if (add) uccpb03old_OwnChangedEvent(sc, true);
                }
            }

            // Tracking follows the old panel's change whether or not the user agreed to clear.
            if (!add)
            {
                last_cp_old_own = null;
                uccpb03new.equal_own = null;
            }
            else
            {
                last_cp_old_own = (sc.sub as CPOwn).GetOwnKey();
                uccpb03new.equal_own = sc.sub as CPOwn;
            }

            if (RefreshMjtEvent != null) RefreshMjtEvent();
        }

        /// <summary>
        /// Reassigns CP with its own cleared object so each panel gets the emptied list.
        /// </summary>
        private void uccpb03_DeleteAllOwnEvent()
        {
            if (uccpb03old.cp.cpown.Count() != 0)
            {
                uccpb03old.cp.cpown.Clear();
                uccpb03old.CP = uccpb03old.cp;
            }
            if (uccpb03new.cp.cpown.Count() != 0)
            {
                uccpb03new.cp.cpown.Clear();
                uccpb03new.CP = uccpb03new.cp;
            }
            uccpb03old.CallDeleteObsoleteMjtEvent();
        }

        /// <summary>
        /// SelectedObject is null when no CPShow row is selected, and that null goes straight to
        /// EditCPCis.
        /// </summary>
        private void edit_cp_b03old_Click(object sender, EventArgs e)
        {
            var sc = uccpb03old.gridCP.SelectedObject as CPShow;
            uccpb03old.EditCPCis(sc);
            return;
        }

        private void edit_cp_b03new_Click(object sender, EventArgs e)
        {
            var sc = uccpb03new.gridCP.SelectedObject as CPShow;
            uccpb03new.EditCPCis(sc);
            return;
        }
    }
}
