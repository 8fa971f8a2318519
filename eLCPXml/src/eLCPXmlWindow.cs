/*
 * Runs the main window, which has three parts: an issuer and issue editor, a shareholder editor
 * with its list (gridMjt), and the file panels. The file panels are B56, B34 (original and changed
 * side) and B03, where each transfer is one UCB03uc on its own tab of tabControl2; an F16 view
 * sits beside them. SetEmtEms pushes a validated issuer and issue into every B56, B34 and B03
 * panel, and resets counts and numbers when the type of registration changes. gridMjt is rebuilt
 * from the mjt lists of the files on the selected right-hand tab by
 * tabControl_SelectedIndexChanged, and most panel events end there; MjtPridat_Click and
 * gridMjt_MouseDoubleClick write additions, edits and removals back into those files by mjt_key.
 * Issuers, issues and shareholders created here get keys counted down from -1, save handlers
 * validate panels with IsValid before calling the UCB56, UCB34 or UCB03 writers, and two guard
 * flags stop checkbox and B34 mirror handlers from re-entering.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Text;
using System.Windows.Forms;

using BrightIdeasSoftware;
using brariDex;

namespace eLCPXml {
	public partial class eLCPXmlWindow : Form {
		/// <summary>
		/// Countdown for issuer keys handed out by EmtEmsZmenit_Click: it starts at 0 and is
		/// decremented before each use, so successive sets give -1, -2, -3.
		/// </summary>
		private long emt_key_last;
		/// <summary>
		/// The same countdown for issue keys; the new issue's emt_key is linked to the issuer key
		/// taken in the same click.
		/// </summary>
		private long ems_key_last;
		/// <summary>
		/// Guard set while code changes Mjt_New or Mjt_Chng, so their CheckedChanged handlers
		/// return at once instead of re-validating and rewriting reg_opt for a change that only
		/// mirrors stored state.
		/// </summary>
		bool mjt_check_recursive = false;
		/// <summary>
		/// Guard shared by the four B34 mirror handlers: mirroring an ownership or a selection into
		/// the other panel raises that panel's event, which then returns instead of mirroring back.
		/// </summary>
		bool uccpb34_Event_recursive = false;
		/// <summary>
		/// The UCB03uc of the first tab of tabControl2; b03_load_Click fills it with the first
		/// transfer, and b03_del_prevod_Click re-reads it because removing a page can change which
		/// control is first.
		/// </summary>
		UCB03uc ucB03uc0;

		public eLCPXmlWindow() {			
			InitializeComponent();

			// Everything below, from loading the code lists to wiring events, runs only outside
			// DesignMode.
			if(!this.DesignMode){
				// If UCCis.LoadCis reports failure the window closes and the constructor returns
				// before any editor is loaded or any handler is wired.
				if(!UCCis.LoadCis()) {
					Close();
					return;
				}
				// The editors are loaded only after LoadCis has succeeded.
				ucEmt.OnLoad();
				ucEms.OnLoad();
				ucMjt.OnLoad();

				// Index 0 is the "-- VŠETKY --" string item, which FilterIsin_SelectedIndexChanged
				// turns into no issue filter on uccpf16.
				FilterIsin.SelectedIndex = 0;

				// B56 panel: a selected row selects its shareholder in gridMjt, removed
				// shareholders repaint the list, and ownership changes reload it.
				uccpb56.SelectedIndexChangedEvent += uccpb56_SelectedIndexChangedEvent;
				uccpb56.DeleteObsoleteMjtEvent += DeleteObsoleteMjtEvent;
				uccpb56.OwnChangedEvent += uccpb56_OwnChangedEvent;

				// The two B34 panels mirror each other's selection and ownership changes through
				// the handlers below, guarded by uccpb34_Event_recursive.
				uccpb34old.SelectedIndexChangedEvent += uccpb34old_SelectedIndexChangedEvent;
				uccpb34new.SelectedIndexChangedEvent += uccpb34new_SelectedIndexChangedEvent;

				uccpb34old.OwnChangedEvent += uccpb34old_OwnChangedEvent;
				uccpb34new.OwnChangedEvent += uccpb34new_OwnChangedEvent;

				uccpb34old.DeleteObsoleteMjtEvent += DeleteObsoleteMjtEvent;
				uccpb34new.DeleteObsoleteMjtEvent += DeleteObsoleteMjtEvent;

				// Either B34 panel asking to delete all ownerships clears both panels.
				uccpb34old.DeleteAllOwnEvent += uccpb34_DeleteAllOwnEvent;
				uccpb34new.DeleteAllOwnEvent += uccpb34_DeleteAllOwnEvent;

				// Every page of tabControl2 carries its UCB03uc in Tag, and every loop over
				// transfers reads it from there; b03_new_prevod_Click sets the same for pages it
				// adds.
				ucB03uc0 = ucB03uc1;
				this.tabControl2.TabPages[0].Tag = this.ucB03uc1;

				// These handlers must match the ones b03_new_prevod_Click wires for added pages,
				// or an added transfer would not refresh or select in the list as the first one
				// does.
				ucB03uc1.uccpb03old.DeleteObsoleteMjtEvent += DeleteObsoleteMjtEvent;
				ucB03uc1.uccpb03new.DeleteObsoleteMjtEvent += DeleteObsoleteMjtEvent;
				ucB03uc1.RefreshMjtEvent += B03_RefreshMjtEvent;

				ucB03uc1.uccpb03old.SelectedIndexChangedEvent += uccpb03_SelectedIndexChangedEvent;
				ucB03uc1.uccpb03new.SelectedIndexChangedEvent += uccpb03_SelectedIndexChangedEvent;

				// Columns are sized to their headers, and that width becomes each column's
				// MinimumWidth, so no column can be narrowed below its header.
				this.gridMjt.AutoResizeColumns(ColumnHeaderAutoResizeStyle.HeaderSize);
				foreach(OLVColumn clmn in gridMjt.AllColumns) {
					clmn.MinimumWidth = clmn.Width;
				}
				// FormatRow colours rows by registration option and by use in the files, CanDrop
				// refuses every drop, and a double click removes the shareholder.
				this.gridMjt.FormatRow += gridMjt_FormatRowGM;
				this.gridMjt.CanDrop += gridMjt_CanDropGM;
				this.gridMjt.SelectedIndexChanged += gridMjt_SelectedIndexChanged;
				// The lambda passes gridMjt itself as the sender.
				this.gridMjt.MouseDoubleClick += (object sender, MouseEventArgs e) => { this.gridMjt_MouseDoubleClick(this.gridMjt, e); };

				// Switching the right-hand tab reloads gridMjt with the shareholders of that tab's
				// files.
				this.tabControl.SelectedIndexChanged += this.tabControl_SelectedIndexChanged;

				// A rebuild request from any file panel, including both sides of the first
				// transfer, goes through the same reload.
				uccpb56.RebuildMjtEvent += uccpbxx_RebuildMjtEvent;
				uccpb34old.RebuildMjtEvent += uccpbxx_RebuildMjtEvent;
				uccpb34new.RebuildMjtEvent += uccpbxx_RebuildMjtEvent;
				ucB03uc1.uccpb03old.RebuildMjtEvent += uccpbxx_RebuildMjtEvent;
				ucB03uc1.uccpb03new.RebuildMjtEvent += uccpbxx_RebuildMjtEvent;

				this.contentMenu_mjt.Init(this.gridMjt);

				// Setting the index fires comboBox_depozit_SelectedIndexChanged, which stores 0 in
				// the settings and reformats ids with it.
				comboBox_depozit.SelectedIndex = 0;
				
				// These handlers keep person type, country code and address country in ucMjt
				// consistent whenever one of them is checked.
				ucMjt.uctpreos.Box.CheckItemEvent += uctpreos_Box_CheckItemEvent;
				ucMjt.uckost.Box.CheckItemEvent += uckost_Box_CheckItemEvent;
				ucMjt.uckost_adr.Box.CheckItemEvent += uckost_adr_Box_CheckItemEvent;

				ucMjt.uckost_all.CheckedChanged += Uckost_all_CheckedChanged;
			}
		}

		/// <summary>
		/// Re-applies the country restrictions for the checked person type and returns without
		/// change when no type is checked. For ci.tpreos_FyzTuz or ci.tpreos_PrvTuz, every item in
		/// uckost is disabled and then only ci.kost_SK is enabled, plus key_k when it differs, so a
		/// country already set stays selectable. For any other type, every item is enabled and
		/// ci.kost_SK is disabled unless key_k equals it. uctpreos_Box_CheckItemEvent applies the
		/// same sequence.
		/// </summary>
		private void Uckost_all_CheckedChanged(object sender, EventArgs e) {
			short? tpos_key = ucMjt.uctpreos.Box.GetCheckedItems_Int(false, true).Count() > 0 ? (short?)ucMjt.uctpreos.Box.GetCheckedItems_Int(false, true)[0] : (short?)null;
			if(tpos_key == null) return;
			// key_k is the first entry of uckost.OriginalText, or null when that is null or empty;
			// null becomes -1 in the comparisons below. Example: key_k null and type FyzTuz give
			// SetEnabledItems with ci.kost_SK and -1.
			int? key_k = ucMjt.uckost.OriginalText != null && ucMjt.uckost.OriginalText.Length > 0 ? (int?)ucMjt.uckost.OriginalText[0] : (int?)null;
			if(tpos_key == ci.tpreos_FyzTuz || tpos_key == ci.tpreos_PrvTuz) {
				// uckost_adr's CheckModel is relaxed to OneOrNone while uckost's items change and
				// set back to OneJust afterwards; the same bracket recurs in the handlers below.
				ucMjt.uckost_adr.CheckModel = UCMenuStrip.CheckType.OneOrNone;
				ucMjt.uckost.Box.SetDisabledItems(null, true);
				ucMjt.uckost_adr.CheckModel = UCMenuStrip.CheckType.OneJust;
				if((key_k ?? -1) == ci.kost_SK) {
					ucMjt.uckost.Box.SetEnabledItems(new object[] { (int)ci.kost_SK }, true);
				} else {
					ucMjt.uckost.Box.SetEnabledItems(new object[] { (int)ci.kost_SK, (key_k ?? -1) }, true);
				}
			} else {
				ucMjt.uckost_adr.CheckModel = UCMenuStrip.CheckType.OneOrNone;
				ucMjt.uckost.Box.SetEnabledItems(null, true);
				ucMjt.uckost_adr.CheckModel = UCMenuStrip.CheckType.OneJust;
				if((key_k ?? -1) != ci.kost_SK) {
					ucMjt.uckost.Box.SetDisabledItems(new object[] { (int)ci.kost_SK }, true);
				}
			}
		}

		/// <summary>
		/// Handles a change of person type in three steps: restrict the country list, pick the id
		/// format, then adjust the checked countries. The first step matches
		/// Uckost_all_CheckedChanged, except that no checked type is handled like a type other than
		/// the two listed: everything enabled, then ci.kost_SK disabled unless key_k equals it.
		/// </summary>
		private void uctpreos_Box_CheckItemEvent(string table, object[] checked_items) {
			int? key_k = ucMjt.uckost.OriginalText != null && ucMjt.uckost.OriginalText.Length > 0 ? (int?)ucMjt.uckost.OriginalText[0] : (int?)null;
			if(checked_items.Length > 0) {
				if((int)checked_items[0] == ci.tpreos_FyzTuz || (int)checked_items[0] == ci.tpreos_PrvTuz) {
					ucMjt.uckost_adr.CheckModel = UCMenuStrip.CheckType.OneOrNone;
					ucMjt.uckost.Box.SetDisabledItems(null, true);
					ucMjt.uckost_adr.CheckModel = UCMenuStrip.CheckType.OneJust;
					if((key_k ?? -1) == ci.kost_SK) {
						ucMjt.uckost.Box.SetEnabledItems(new object[] { (int)ci.kost_SK }, true);
					} else {
						ucMjt.uckost.Box.SetEnabledItems(new object[] { (int)ci.kost_SK, (key_k ?? -1) }, true);
					}
				} else {
					ucMjt.uckost_adr.CheckModel = UCMenuStrip.CheckType.OneOrNone;
					ucMjt.uckost.Box.SetEnabledItems(null, true);
					ucMjt.uckost_adr.CheckModel = UCMenuStrip.CheckType.OneJust;
					if((key_k ?? -1) != ci.kost_SK) {
						ucMjt.uckost.Box.SetDisabledItems(new object[] { (int)ci.kost_SK }, true);
					}
				}
			} else {
				ucMjt.uckost_adr.CheckModel = UCMenuStrip.CheckType.OneOrNone;
				ucMjt.uckost.Box.SetEnabledItems(null, true);
				ucMjt.uckost_adr.CheckModel = UCMenuStrip.CheckType.OneJust;
				if((key_k ?? -1) != ci.kost_SK) {
					ucMjt.uckost.Box.SetDisabledItems(new object[] { (int)ci.kost_SK }, true);
				}
			}

			// ci.tpreos_PrvZah and ci.tpreos_ine use the mjt_id_A id format; every other type, and
			// no type at all, uses mjt_id.
			if(checked_items.Length > 0) {
				if((int)checked_items[0] == ci.tpreos_PrvZah || (int)checked_items[0] == ci.tpreos_ine) {
					ucMjt.ucico.BoxType = UCTextBox.SubjectType.mjt_id_A;
				} else {
					ucMjt.ucico.BoxType = UCTextBox.SubjectType.mjt_id;
				}
			} else {
				ucMjt.ucico.BoxType = UCTextBox.SubjectType.mjt_id;
			}
			// Re-runs the id box's text check, so text already typed is judged by the new format
			// at once.
			ucMjt.ucico.Box_TextChanged(null, null);

			//automaticke nastavanie adresy a statu akcionara pre tuzemca.
			if(checked_items.Length > 0) {
				// For these two types ci.kost_SK is checked in both uckost and uckost_adr.
				if((int)checked_items[0] == ci.tpreos_PrvTuz || (int)checked_items[0] == ci.tpreos_FyzTuz) {
					ucMjt.uckost.Box.SetCheckedItems(new object[] { (int)ci.kost_SK }, true, true);
					ucMjt.uckost_adr.Box.SetCheckedItems(new object[] { (int)ci.kost_SK }, true, true);
				}
			}

			//Pokud se jedna o FO/PO zahranici, zrusim nastaveni slovenska u sidla a kodu statu, pro pripad, ze tam bylo
			if(checked_items.Length > 0) {
				// Only a checked ci.kost_SK is removed; any other country stays. The CheckModel is
				// relaxed to OneOrNone so the list may be left empty, and is restored to OneJust
				// after.
				if((int)checked_items[0] == ci.tpreos_PrvZah || (int)checked_items[0] == ci.tpreos_FyzZah) {
					if(ucMjt.uckost.Box.GetCheckedItems_Int(false, true).Count() > 0 && (short)ucMjt.uckost.Box.GetCheckedItems_Int(false, true)[0] == ci.kost_SK) {
						ucMjt.uckost.CheckModel = UCMenuStrip.CheckType.OneOrNone;
						ucMjt.uckost.Box.SetCheckedItems(null, true, true);
						ucMjt.uckost.CheckModel = UCMenuStrip.CheckType.OneJust;
					}
					if(ucMjt.uckost_adr.Box.GetCheckedItems_Int(false, true).Count() > 0 && (short)ucMjt.uckost_adr.Box.GetCheckedItems_Int(false, true)[0] == ci.kost_SK) {
						ucMjt.uckost_adr.CheckModel = UCMenuStrip.CheckType.OneOrNone;
						ucMjt.uckost_adr.Box.SetCheckedItems(null, true, true);
						ucMjt.uckost_adr.CheckModel = UCMenuStrip.CheckType.OneJust;
					}
				}
			}
		}
		/// <summary>
		/// Keeps the person type in step with the country code. Checking ci.kost_SK turns FyzZah
		/// into FyzTuz and PrvZah into PrvTuz. Checking any other country, or clearing the
		/// selection, turns FyzTuz into FyzZah and PrvTuz into PrvZah. Other types are left as they
		/// are. Example: type PrvTuz and a country other than ci.kost_SK checked give PrvZah.
		/// </summary>
		private void uckost_Box_CheckItemEvent(string table, object[] checked_items) {
			short? tpos_key = ucMjt.uctpreos.Box.GetCheckedItems_Int(false, true).Count() > 0 ? (short?)ucMjt.uctpreos.Box.GetCheckedItems_Int(false, true)[0] : (short?)null;

			//pokud je vybrano SK na sidle, automaticke zmena na Tuzemca
			if(checked_items.Length > 0 && (int)checked_items[0] == ci.kost_SK) {
				if(tpos_key == ci.tpreos_FyzZah) {
					this.ucMjt.uctpreos.Box.SetCheckedItems(new object[] { (int)ci.tpreos_FyzTuz }, true, true);
				}
				if(tpos_key == ci.tpreos_PrvZah) {
					this.ucMjt.uctpreos.Box.SetCheckedItems(new object[] { (int)ci.tpreos_PrvTuz }, true, true);
				}
			} else {
				if(tpos_key == ci.tpreos_FyzTuz) {
					this.ucMjt.uctpreos.Box.SetCheckedItems(new object[] { (int)ci.tpreos_FyzZah }, true, true);
				}
				if(tpos_key == ci.tpreos_PrvTuz) {
					this.ucMjt.uctpreos.Box.SetCheckedItems(new object[] { (int)ci.tpreos_PrvZah }, true, true);
				}
			}
		}
		/// <summary>
		/// Only warns about a mismatch between type and address country and never changes the type;
		/// it then sets the postal code format from the address country.
		/// </summary>
		private void uckost_adr_Box_CheckItemEvent(string table, object[] checked_items) {
			short? tpos_key = ucMjt.uctpreos.Box.GetCheckedItems_Int(false, true).Count() > 0 ? (short?)ucMjt.uctpreos.Box.GetCheckedItems_Int(false, true)[0] : (short?)null;

			if(checked_items.Length > 0 && (int)checked_items[0] == ci.kost_SK) {
				if(tpos_key == ci.tpreos_FyzZah || tpos_key == ci.tpreos_PrvZah) {
					MessageBox.Show(Helper.DLG, "Upozornenie : Typ osoby nezodpovedá kódu štátu adresy", "eLCP - kombinácia typ osoby / Adresa - kód štátu", MessageBoxButtons.OK, MessageBoxIcon.Warning);
				}
			} else {
				// An empty selection (no seat country) is not a mismatch.
				if(checked_items.Length > 0 && (tpos_key == ci.tpreos_FyzTuz || tpos_key == ci.tpreos_PrvTuz)) {
					MessageBox.Show(Helper.DLG, "Upozornenie : Typ osoby nezodpovedá kódu štátu adresy", "eLCP - kombinácia typ osoby / Adresa - kód štátu", MessageBoxButtons.OK, MessageBoxIcon.Warning);
				}
			}

			//pro slovensko nastavuji PSC jako SK, jinak zakazuji zadat ho jako SK
			if(checked_items.Length > 0){
				// ci.kost_SK and ci.kost_CZ use the psc_SKCZ format; any other country, or none,
				// uses psc.
				if((int)checked_items[0] == ci.kost_SK || (int)checked_items[0] == ci.kost_CZ) {
					ucMjt.ucpsc.BoxType = UCTextBox.SubjectType.psc_SKCZ;
				} else {
					ucMjt.ucpsc.BoxType = UCTextBox.SubjectType.psc;
				}
			} else {
				ucMjt.ucpsc.BoxType = UCTextBox.SubjectType.psc;
			}
		}
		/// <summary>
		/// Loads an F16 document into the read-only uccpf16 panel and fills the issuer editor and
		/// the issue filter from its first issuer. The file panels stay unchanged until an issue is
		/// chosen and confirmed in FilterIsin_SelectedIndexChanged.
		/// </summary>
		private void Nahrat_f16_Click(object sender, EventArgs e) {
			string error;
			Slz slz;
			// backdate starts as a value and is replaced by ref, so a null can only come from LoadToCP.
			DateTime? backdate = new DateTime();
			CP cp = UCF16.LoadToCP(out error, out slz, ref backdate);
			if(cp == null) {
				// A null result with a null or empty error text shows nothing.
				if((error ?? "").Length > 0) MessageBox.Show(Helper.DLG, "Pri nahrávaní dokumentu sa vyskytla chyba:\n\n" + error, "eLCP - výpis cenných papierov", MessageBoxButtons.OK, MessageBoxIcon.Error);
			} else if(cp != null) {
				uccpf16.CP = cp;
				// Each date shows as dd.MM.yyyy or stays empty; if LoadToCP leaves backdate at its
				// starting value, the label shows 01.01.0001.
				f16_date.Text = slz == null ? "" : slz.tm_slz.HasValue ? slz.tm_slz.Value.ToString("dd.MM.yyyy") : "";
				f16_bckdate.Text = backdate == null ? "" : backdate.Value.ToString("dd.MM.yyyy");

				if(cp.emt != null && cp.emt.Count() > 0) {
					ucEmt.Emt = cp.emt[0];

					// The selected issue is remembered before the list is rebuilt and is found
					// again by SubjKey; if no new item matches, First throws and the catch falls
					// back to index 0.
					CPShow fl_loaded = null;
					if(FilterIsin.SelectedItem != null && !(FilterIsin.SelectedItem is String)) {
						fl_loaded = (CPShow)FilterIsin.SelectedItem;
					}
					FilterIsin.Items.Clear();
					FilterIsin.Items.Add("-- VŠETKY --");
					// The "-- VŠETKY --" string item is followed by one CPShow per issue of the
					// first issuer, built against uccpf16.cp.
					FilterIsin.Items.AddRange(cp.emt[0].ems.Select(bbb => new CPShow(uccpf16.cp, bbb, CPShow.Type.Ems)).ToArray());
					if(fl_loaded == null) {
						FilterIsin.SelectedIndex = 0;
					} else {
						// When the selected index changes, FilterIsin_SelectedIndexChanged runs,
						// and for an issue item it asks again whether to set it for the files.
						try {
							object prom_fl = FilterIsin.Items.Cast<object>().Where(aaa => aaa is CPShow).First(bbb => (bbb as CPShow).SubjKey == fl_loaded.SubjKey);
							FilterIsin.SelectedItem = prom_fl;
						} catch {
							FilterIsin.SelectedIndex = 0;
						}
					}
				}
			}
		}
		/// <summary>
		/// The string item clears the filter and stops. An issue item filters uccpf16 by ems_key
		/// and loads the issue into ucEms; on Yes, EmtEmsZmenit_Click validates both editors and
		/// pushes them into every file panel, so a No changes only the filter and the editor.
		/// </summary>
		private void FilterIsin_SelectedIndexChanged(object sender, EventArgs e) {
			if(FilterIsin.SelectedItem is String) {
				uccpf16.Ems_key_filter = null;
				return;
			}
			// The cast relies on every item other than the string being a CPShow whose sub is an
			// Ems.
			Ems ems = (Ems)((CPShow)FilterIsin.SelectedItem).sub;
			uccpf16.Ems_key_filter = ems.ems_key;
			ucEms.Ems = ems;
			if(DialogResult.Yes != MessageBox.Show(Helper.DLG, "Nastaviť daného emitenta a emisiu pre súbory ?", "eLCPXml", MessageBoxButtons.YesNo, MessageBoxIcon.Question)) return;
			EmtEmsZmenit_Click(null, null);
		}
		/// <summary>
		/// Validates both editors, gives the valid pair new negative keys, and sets it into every
		/// B56, B34 and B03 panel through SetEmtEms.
		/// </summary>
		private void EmtEmsZmenit_Click(object sender, EventArgs e) {
			Spr[] span1; Emt emt = null; bool res1 = this.ucEmt.IsValid(out span1, ref emt);
			Spr[] span2; Ems ems = null; bool res2 = this.ucEms.IsValid(out span2, ref ems);
			if(!res1 || !res2) {
				// The message has one section per editor, listing entries in Error or Exception
				// state, or " - OK -" when that editor had none, so the user sees which side
				// failed.
				string txt = "Chyby v údajoch emitenta" + Environment.NewLine + Environment.NewLine;
				foreach(Spr spr in span1.Where(aaa => aaa.state == Trace.State.Error || aaa.state == Trace.State.Exception)) {
					txt += spr.subject + " : " + spr.notice + "  (" + spr.description + ")" + Environment.NewLine;
				}
				if(span1.Where(aaa => aaa.state == Trace.State.Error || aaa.state == Trace.State.Exception).Count() == 0) txt += " - OK -";

				txt += Environment.NewLine + Environment.NewLine + "Chyby v údajoch emisie" + Environment.NewLine + Environment.NewLine;
				foreach(Spr spr in span2.Where(aaa => aaa.state == Trace.State.Error || aaa.state == Trace.State.Exception)) {
					txt += spr.subject + " : " + spr.notice + "  (" + spr.description + ")" + Environment.NewLine;
				}
				if(span2.Where(aaa => aaa.state == Trace.State.Error || aaa.state == Trace.State.Exception).Count() == 0) txt += " - OK -";
				MessageBox.Show(Helper.DLG, txt, "eLCPXml", MessageBoxButtons.OK, MessageBoxIcon.Warning);
				return;
			}
			// Keys are taken before Duplicate and before the confirmation below; a No there leaves
			// the counters moved, so the next click uses the following keys. Example: the first
			// click gives issuer -1 and issue -1, the second -2 and -2.
			emt.emt_key = --emt_key_last;
			ems.ems_key = --ems_key_last; ems.emt_key = emt.emt_key;
			// The panels receive the issuer returned by Duplicate, holding exactly one issue, the
			// Duplicate of the edited issue, linked to it by emt_key.
			emt = (Emt)emt.Duplicate(); emt.ems.Clear(); emt.ems.Add((Ems)ems.Duplicate());
			// Asks first when the type of registration differs from that of the issue originally
			// loaded in ucEms, because SetEmtEms then resets counts and clears numbers in every
			// ownership.
			if(ucEms.originalEms != null && ucEms.originalEms.typregcp != ems.typregcp) {
				if(DialogResult.Yes != MessageBox.Show(Helper.DLG, "Zmenili ste typ registrácie CP. Čísla, prípadne počty CP môžu byť upravené podľa typu registrácie\n\n Zmeniť typ registrácie CP ?", "eLCP - B56 - zmena typu registrácie", MessageBoxButtons.YesNo, MessageBoxIcon.Question)) return;
			}
			// Both editors are reloaded with the very objects that go into the panels.
			ucEmt.Emt = emt; ucEms.Ems = emt.ems[0];
			SetEmtEms(emt);
		}
		/// <summary>
		/// Every panel, across all transfer tabs, receives the same Emt instance.
		/// </summary>
		private void SetEmtEms(Emt emt) {
			SetEmtEms(uccpb56, emt, this.edit_cp_b56);
			SetEmtEms(uccpb34old, emt, this.edit_cp_b34old);
			SetEmtEms(uccpb34new, emt, this.edit_cp_b34new);
			foreach(object tp in tabControl2.TabPages) {
				// The cast relies on every page's Tag holding a UCB03uc.
				UCB03uc ucB03uc = (UCB03uc)((TabPage)tp).Tag;
				SetEmtEms(ucB03uc.uccpb03old, emt, ucB03uc.edit_cp_b03old);
				SetEmtEms(ucB03uc.uccpb03new, emt, ucB03uc.edit_cp_b03new);
			}
		}

		/// <summary>
		/// Colours a shareholder row. A null reg_opt counts as ci.mjt_reg_noa and keeps the default
		/// colour; mjt_reg_new is Firebrick and mjt_reg_upd is ForestGreen.
		/// </summary>
		private void gridMjt_FormatRowGM(object sender, FormatRowEventArgs e) {
			short? reg_opt = ((MjtShow)e.Model).mjt.reg_opt;
			long? mjt_key = ((MjtShow)e.Model).mjt.mjt_key;

			if((reg_opt ?? ci.mjt_reg_noa) != ci.mjt_reg_noa) {
				if(reg_opt == ci.mjt_reg_new) e.Item.ForeColor = Color.Firebrick;
				if(reg_opt == ci.mjt_reg_upd) e.Item.ForeColor = Color.ForestGreen;
			}

			// Keys of 0 or below get image 1 and positive keys image 0, the "new" and "old"
			// entries of imageList1; a null key sets no image.
			if(mjt_key != null) e.Item.ImageIndex = mjt_key <= 0 ? 1 : 0;

			// A row gets a Gainsboro background when no row of the files on the current tab refers
			// to the shareholder; on the B03 tab, a reference on either side of any transfer
			// counts.
			if(this.tabControl.SelectedIndex == 0 && !CPContainsMjt(uccpb56.CP, mjt_key)) e.Item.BackColor = Color.Gainsboro;
			if(this.tabControl.SelectedIndex == 1 && !CPContainsMjt(uccpb34old.CP, mjt_key) && !CPContainsMjt(uccpb34new.CP, mjt_key)) e.Item.BackColor = Color.Gainsboro;
			if(this.tabControl.SelectedIndex == 2) {
				bool ok = false;
				foreach(object tp in tabControl2.TabPages) {
					UCB03uc ucB03uc = (UCB03uc)((TabPage)tp).Tag;
					if(CPContainsMjt(ucB03uc.uccpb03old.CP, mjt_key) || CPContainsMjt(ucB03uc.uccpb03new.CP, mjt_key)) {
						ok = true;
						break;
					}
				}
				if(!ok) e.Item.BackColor = Color.Gainsboro;
			}
		}

		/// <summary>
		/// Refuses every drop on the list; only the hint text depends on whether a shareholder is
		/// being dragged.
		/// </summary>
		private void gridMjt_CanDropGM(object sender, OlvDropEventArgs e) {
			if(((OLVDataObject)e.DataObject).ModelObjects[0] is MjtShow) {
				e.InfoMessage = "Pre výber akcionára, potiahnite Akcionára do požadovanej tabuľky";
				e.Effect = DragDropEffects.None;
			} else {
				e.InfoMessage = "Pre 'drag and drop' operáciu vyberte akcionára";
				e.Effect = DragDropEffects.None;
			}
		}
		
		/// <summary>
		/// Only repaints the list; its entries are not reloaded.
		/// </summary>
		void DeleteObsoleteMjtEvent() {
			this.gridMjt.RebuildColumns();
		}
		/// <summary>
		/// Loads the selected shareholder into the editor and sets both checkboxes from its
		/// reg_opt; with no selection the editor, the button text and both boxes are reset.
		/// </summary>
		private void gridMjt_SelectedIndexChanged(object sender, EventArgs e) {
			if(this.gridMjt.SelectedObject == null) {
				this.ucMjt.ClearOriginText();
				MjtPridat.Text = "Pridať akcionára";
				this.Mjt_Chng.Checked = false;
				this.Mjt_New.Checked = false;
				return;
			}
			this.ucMjt.Mjt = ((MjtShow)this.gridMjt.SelectedObject).mjt;
			MjtPridat.Text = "Upraviť akcionára";
			try {
				// The guard keeps the checkbox handlers from writing reg_opt back while the boxes
				// only mirror the stored value.
				mjt_check_recursive = true;
				this.Mjt_Chng.Checked = ucMjt.originalMjt.reg_opt == ci.mjt_reg_upd;
				this.Mjt_New.Checked = ucMjt.originalMjt.reg_opt == ci.mjt_reg_new;
			} finally {
				mjt_check_recursive = false;
			}
		}
		/// <summary>
		/// Removes the selected shareholder from the list and from the mjt lists of the current
		/// tab's files after a confirmation, but refuses when any row of those files refers to it.
		/// </summary>
		private void gridMjt_MouseDoubleClick(object sender, MouseEventArgs e) {
			if(this.gridMjt.SelectedObject == null) return; MjtShow mjt = (MjtShow)this.gridMjt.SelectedObject;
			
			if(tabControl.SelectedIndex == 0) {
				if(!this.CPContainsMjt(uccpb56.CP, mjt.mjt_key)) {
					if(DialogResult.Yes != MessageBox.Show(Helper.DLG, "Naozaj chcete vymazať akcionára ? ", "eLCPXml", MessageBoxButtons.YesNo, MessageBoxIcon.Information)) return;
				} else {
					MessageBox.Show(Helper.DLG, "Nie je možné vymazať akcionára vybratého v súbore", "eLCPXml", MessageBoxButtons.OK, MessageBoxIcon.Information);
					return;
				}
				
				// First throws when the file does not list this key, and the catch leaves the list
				// as it is.
				try { uccpb56.cp.mjt.Remove(uccpb56.cp.mjt.First(aaa => aaa.mjt_key == mjt.mjt_key)); } catch { }
			}
			
			if(tabControl.SelectedIndex == 1) {
				if(!this.CPContainsMjt(uccpb34old.CP, mjt.mjt_key) && !this.CPContainsMjt(uccpb34new.CP, mjt.mjt_key)) {
					if(DialogResult.Yes != MessageBox.Show(Helper.DLG, "Naozaj chcete vymazať akcionára ? ", "eLCPXml", MessageBoxButtons.YesNo, MessageBoxIcon.Information)) return;
				} else {
					MessageBox.Show(Helper.DLG, "Nie je možné vymazať akcionára vybratého v súbore");
					return;
				}
				
				// Both B34 sides are cleaned, since the list for this tab merges both.
				try { uccpb34old.cp.mjt.Remove(uccpb34old.cp.mjt.First(aaa => aaa.mjt_key == mjt.mjt_key)); } catch { }
				try { uccpb34new.cp.mjt.Remove(uccpb34new.cp.mjt.First(aaa => aaa.mjt_key == mjt.mjt_key)); } catch { }
			}
			
			if(tabControl.SelectedIndex == 2) {
				bool ok = false;
				foreach(object tp in tabControl2.TabPages) {
					UCB03uc ucB03uc = (UCB03uc)((TabPage)tp).Tag;
					if(CPContainsMjt(ucB03uc.uccpb03old.CP, mjt.mjt_key) || CPContainsMjt(ucB03uc.uccpb03new.CP, mjt.mjt_key)) {
						ok = true;
						break;
					}
				}
				if(!ok) {
					if(DialogResult.Yes != MessageBox.Show(Helper.DLG, "Naozaj chcete vymazať akcionára ? ", "eLCPXml", MessageBoxButtons.YesNo, MessageBoxIcon.Information)) return;
				} else {
					MessageBox.Show(Helper.DLG, "Nie je možné vymazať akcionára vybratého v súbore");
					return;
				}
				
				// Both sides of every transfer tab are cleaned.
				foreach(object tp in tabControl2.TabPages) {
					UCB03uc ucB03uc = (UCB03uc)((TabPage)tp).Tag;
					try { ucB03uc.uccpb03old.cp.mjt.Remove(ucB03uc.uccpb03old.cp.mjt.First(aaa => aaa.mjt_key == mjt.mjt_key)); } catch { }
					try { ucB03uc.uccpb03new.cp.mjt.Remove(ucB03uc.uccpb03new.cp.mjt.First(aaa => aaa.mjt_key == mjt.mjt_key)); } catch { }
				}
			}

			// GetMjt is read before RemoveObject, because gridMjt_SelectedIndexChanged clears the
			// editor whenever the selection becomes empty. The content is then put back with
			// originalMjt null, so the next MjtPridat_Click adds it as a new shareholder instead
			// of updating one.
			Mjt new_mjt = this.ucMjt.GetMjt();
			this.gridMjt.RemoveObject(mjt);
			if(new_mjt == null) {
				this.ucMjt.ClearOriginText();
				return;
			}
			this.ucMjt.Mjt = new_mjt;
			this.ucMjt.originalMjt = null;
		}
		/// <summary>
		/// Marks the selected shareholder for registration as new. A checked box needs adr_kost on
		/// the listed shareholder, and a confirmation when the key is positive; if a condition
		/// fails the box is unchecked again. With no selection it only keeps the two boxes
		/// exclusive.
		/// </summary>
		private void Mjt_New_CheckedChanged(object sender, EventArgs e) { if(mjt_check_recursive) return;
			try {
				mjt_check_recursive = true;
				MjtShow mjt = this.gridMjt.SelectedObject as MjtShow; if(mjt == null) {
					if(Mjt_New.Checked) Mjt_Chng.Checked = false;
					return;
				}
				if(Mjt_New.Checked && mjt.mjt.adr_kost == null) {
					MessageBox.Show(Helper.DLG, "Nový akcionár musí mať zadané doplňujúce informácie (zelené), minimálne 'Sídlo - štát' a 'Sídlo - mesto'", "eLCPXml", MessageBoxButtons.OK, MessageBoxIcon.Warning);
					Mjt_New.Checked = false; return;
				}
				// Shareholders added in this window get keys of -1 and below, so only other keys
				// prompt.
				if(Mjt_New.Checked && mjt.mjt_key > 0 && DialogResult.Yes != MessageBox.Show(Helper.DLG, "Tento akcionár je už zrejme registrovaný.\n\nSkutočne chcete označiť túto registráciu ako novú?", "eLCPXml", MessageBoxButtons.YesNo, MessageBoxIcon.Question)) {
					Mjt_New.Checked = false; return;
				}
				if(Mjt_New.Checked) Mjt_Chng.Checked = false;

				// New wins over Chng, and neither gives ci.mjt_reg_noa. The grids of the current
				// tab are repainted so the row colours follow.
				mjt.mjt.reg_opt = Mjt_New.Checked ? ci.mjt_reg_new : Mjt_Chng.Checked ? ci.mjt_reg_upd : ci.mjt_reg_noa;
				this.gridMjt.RebuildColumns();
				if(this.tabControl.SelectedIndex == 0) uccpb56.gridCP.RebuildColumns();
				if(this.tabControl.SelectedIndex == 1) { uccpb34old.gridCP.RebuildColumns(); uccpb34new.gridCP.RebuildColumns(); }
				if(this.tabControl.SelectedIndex == 2) foreach(object tp in tabControl2.TabPages) { UCB03uc ucB03uc = (UCB03uc)((TabPage)tp).Tag; ucB03uc.uccpb03old.gridCP.RebuildColumns(); ucB03uc.uccpb03new.gridCP.RebuildColumns(); }
			} finally {
				mjt_check_recursive = false;
			}
		}
		/// <summary>
		/// Works like Mjt_New_CheckedChanged for an update of non-key data, but without the
		/// positive-key prompt; checking it clears Mjt_New.
		/// </summary>
		private void Mjt_Chng_CheckedChanged(object sender, EventArgs e) { if(mjt_check_recursive) return;
			try {
				mjt_check_recursive = true;
				MjtShow mjt = this.gridMjt.SelectedObject as MjtShow;
				if(mjt == null) {
					if(Mjt_Chng.Checked) Mjt_New.Checked = false;
					return;
				}
				if(Mjt_Chng.Checked){
					if(mjt.mjt.adr_kost == null) {
						MessageBox.Show(Helper.DLG, "Pre zmenu údajov akcionára musí mať zadané doplňujúce informácie (zelené), minimálne 'Sídlo - štát' a 'Sídlo - mesto'", "eLCPXml", MessageBoxButtons.OK, MessageBoxIcon.Warning);
						Mjt_Chng.Checked = false; return;
					}
					Mjt_New.Checked = false;
				}
				mjt.mjt.reg_opt = Mjt_New.Checked ? ci.mjt_reg_new : Mjt_Chng.Checked ? ci.mjt_reg_upd : ci.mjt_reg_noa;
				this.gridMjt.RebuildColumns();
				if(this.tabControl.SelectedIndex == 0) uccpb56.gridCP.RebuildColumns();
				if(this.tabControl.SelectedIndex == 1) { uccpb34old.gridCP.RebuildColumns(); uccpb34new.gridCP.RebuildColumns(); }
				if(this.tabControl.SelectedIndex == 2) foreach(object tp in tabControl2.TabPages) { UCB03uc ucB03uc = (UCB03uc)((TabPage)tp).Tag; ucB03uc.uccpb03old.gridCP.RebuildColumns(); ucB03uc.uccpb03new.gridCP.RebuildColumns(); }
			} finally {
				mjt_check_recursive = false;
			}
		}
		/// <summary>
		/// Adds the editor's shareholder to the list and to the current tab's files; when the
		/// editor holds a shareholder taken from the list, it replaces that one by mjt_key instead.
		/// </summary>
		private void MjtPridat_Click(object sender, EventArgs e) {
			Mjt new_mjt = null; Spr[] spans; if(!this.ucMjt.IsValid(out spans, ref new_mjt)) {
				string txt = "Chyby pri kontrole údajov akcionára" + Environment.NewLine + Environment.NewLine;
				// States above Warning are listed as errors and block the add; the prompt further
				// down lists every state above Success and lets the user go on.
				foreach(Spr spr in spans.Where(aaa => aaa.state > Trace.State.Warning)) {
					txt += spr.subject + " : " + spr.notice + " (" + spr.description + ")" + Environment.NewLine;
				}
				txt += "\n\n Opravte prosím uvedené chyby";
				MessageBox.Show(Helper.DLG, txt, "eLCPXml", MessageBoxButtons.OK, MessageBoxIcon.Warning);
				return;
			}
			// Both registration marks need adr_kost, checked on the validated new_mjt and not on
			// the list entry.
			if(Mjt_New.Checked && new_mjt.adr_kost == null) {
				MessageBox.Show(Helper.DLG, "Označili ste výber : 'registrovať nového akcionára'\n\nNový akcionár musí mať zadané doplňujúce informácie (zelené), minimálne 'Sídlo - štát' a 'Sídlo - mesto'", "eLCPXml", MessageBoxButtons.OK, MessageBoxIcon.Warning);
				return;
			}
			if(Mjt_Chng.Checked && new_mjt.adr_kost == null) {
				MessageBox.Show(Helper.DLG, "Označili ste výber : 'vykonať zmenu nekľúčových údajov akcionára'\n\nPre zmenu údajov akcionára musí mať zadané doplňujúce informácie (zelené), minimálne 'Sídlo - štát' a 'Sídlo - mesto'", "eLCPXml", MessageBoxButtons.OK, MessageBoxIcon.Warning);
				return;
			}
			if(spans.Where(aaa => aaa.state > Trace.State.Success).Count() > 0) {
				string txt = "Upozornenia pri kontrole údajov akcionára" + Environment.NewLine + Environment.NewLine;
				foreach(Spr spr in spans.Where(aaa => aaa.state > Trace.State.Success)) {
					txt += spr.subject + " : " + spr.notice + " (" + spr.description + ")" + Environment.NewLine;
				}
				txt += "\n\n Chcete aj napriek tomu akcionára pridať/zmeniť ?";
				if(DialogResult.Yes != MessageBox.Show(Helper.DLG, txt, "eLCPXml", MessageBoxButtons.YesNo, MessageBoxIcon.Question)) return;
			}

			new_mjt.reg_opt = Mjt_New.Checked ? ci.mjt_reg_new : Mjt_Chng.Checked ? ci.mjt_reg_upd : ci.mjt_reg_noa;
			// The issuer key comes from the first issuer of the current tab's files: B56, the
			// original B34 side, or the original side of the first transfer; with no issuer there,
			// emt_key stays as IsValid returned it.
			if(tabControl.SelectedIndex == 0 && uccpb56.cp != null && uccpb56.cp.emt.Count() > 0) new_mjt.emt_key = uccpb56.cp.emt[0].emt_key;
			if(tabControl.SelectedIndex == 1 && uccpb34old.cp != null && uccpb34old.cp.emt.Count() > 0) new_mjt.emt_key = uccpb34old.cp.emt[0].emt_key;
			if(tabControl.SelectedIndex == 2) {
				// Page 0's Tag is the same control that ucB03uc0 holds.
				UCB03uc ucB03uc = (UCB03uc)this.tabControl2.TabPages[0].Tag;
				if(ucB03uc.uccpb03old.cp != null && ucB03uc.uccpb03old.cp.emt.Count() > 0) new_mjt.emt_key = ucB03uc.uccpb03old.cp.emt[0].emt_key;
			}
			// IsDupl compares against every listed shareholder, and for an edit (originalMjt set)
			// it skips the entry with the same key; a result of 2 refuses and a result of 1 asks.
			if(this.gridMjt.Objects != null) { int dupl = IsDupl(new_mjt, this.gridMjt.Objects.Cast<MjtShow>().Select(aaa => aaa.mjt).ToArray(), ucMjt.originalMjt == null ? true : false );
				if(dupl == 2) {
					MessageBox.Show(Helper.DLG, "Akcionár s duplicitnými údajmi je už vybratý", "eLCPXml", MessageBoxButtons.OK, MessageBoxIcon.Warning);
					return;
				}
				if(dupl == 1) { if(DialogResult.No == MessageBox.Show(Helper.DLG, "Akcionár s podobnými údajmi je už vybratý\n\n Chcete " + (ucMjt.originalMjt == null ? "pridať" : "upraviť") + " akcionára ?", "eLCPXml", MessageBoxButtons.YesNo, MessageBoxIcon.Question)) return; }
			}
			// Edit: the list entry and every file entry with the same key on the current tab are
			// replaced by new_mjt, and only grids that held such an entry are repainted.
			if(ucMjt.originalMjt != null) {
				if(this.gridMjt.SelectedObject != null) {
					(this.gridMjt.SelectedObject as MjtShow).mjt = new_mjt;
					this.gridMjt.RebuildColumns();
				}
				ucMjt.Mjt = new_mjt;
				
				if(tabControl.SelectedIndex == 0){
					Mjt[] mm = uccpb56.cp.mjt.Where(aaa => aaa.mjt_key == new_mjt.mjt_key).ToArray();
					foreach(Mjt mj in mm){
						uccpb56.cp.mjt[uccpb56.cp.mjt.IndexOf(mj)] = new_mjt;
					}
					if(mm.Count() > 0) uccpb56.gridCP.RebuildColumns();
				}
				if(tabControl.SelectedIndex == 1){
					Mjt[] mm = uccpb34old.cp.mjt.Where(aaa => aaa.mjt_key == new_mjt.mjt_key).ToArray();
					foreach(Mjt mj in mm){
						uccpb34old.cp.mjt[uccpb34old.cp.mjt.IndexOf(mj)] = new_mjt;
					}
					if(mm.Count() > 0) uccpb34old.gridCP.RebuildColumns();
					mm = uccpb34new.cp.mjt.Where(aaa => aaa.mjt_key == new_mjt.mjt_key).ToArray();
					foreach(Mjt mj in mm){
						uccpb34new.cp.mjt[uccpb34new.cp.mjt.IndexOf(mj)] = new_mjt;
					}
					if(mm.Count() > 0) uccpb34new.gridCP.RebuildColumns();
				}
				if(tabControl.SelectedIndex == 2){
					foreach(object tp in tabControl2.TabPages) { UCB03uc ucB03uc = (UCB03uc)((TabPage)tp).Tag;
						Mjt[] mm = ucB03uc.uccpb03old.cp.mjt.Where(aaa => aaa.mjt_key == new_mjt.mjt_key).ToArray();
						foreach(Mjt mj in mm){
							ucB03uc.uccpb03old.cp.mjt[ucB03uc.uccpb03old.cp.mjt.IndexOf(mj)] = new_mjt;
						}
						if(mm.Count() > 0) ucB03uc.uccpb03old.gridCP.RebuildColumns();
						mm = ucB03uc.uccpb03new.cp.mjt.Where(aaa => aaa.mjt_key == new_mjt.mjt_key).ToArray();
						foreach(Mjt mj in mm){
							ucB03uc.uccpb03new.cp.mjt[ucB03uc.uccpb03new.cp.mjt.IndexOf(mj)] = new_mjt;
						}
						if(mm.Count() > 0) ucB03uc.uccpb03new.gridCP.RebuildColumns();
					}
				}
			} else {
				// New: the key is one below the lowest negative key in the list, or -1 when there
				// is none. Example: keys 7, -1 and -3 give -4. With no negative keys Min yields
				// null, .Value throws, and the catch keeps min at 0.
				long min = 0;
				try{ min = this.gridMjt.Objects.Cast<MjtShow>().Where(aaa => (aaa.mjt_key ?? 0) < 0).Min(bbb => bbb.mjt_key).Value; }catch{}
				new_mjt.mjt_key = --min; MjtShow ms = new MjtShow(new_mjt);
				this.gridMjt.AddObject(ms);

				Helper.AutoResCol(gridMjt);
				this.gridMjt.RebuildColumns();
				this.gridMjt.SelectedObject = ms;

				// The new shareholder goes into B56, into the changed B34 side only, or into the
				// changed side of the first transfer only.
				if(tabControl.SelectedIndex == 0) uccpb56.cp.mjt.Add(new_mjt);
				if(tabControl.SelectedIndex == 1) uccpb34new.cp.mjt.Add(new_mjt);
				if(tabControl.SelectedIndex == 2) ((UCB03uc)this.tabControl2.TabPages[0].Tag).uccpb03new.cp.mjt.Add(new_mjt);
			}
		}
		/// <summary>
		/// Clears the editor and the selection; the guard keeps the checkbox handlers from running
		/// while both boxes are unchecked.
		/// </summary>
		private void VymazMjt_Click(object sender, EventArgs e) {
			this.ucMjt.ClearOriginText();
			this.gridMjt.SelectedObject = null;
			MjtPridat.Text = "Pridať akcionára";
			try {
				mjt_check_recursive = true;
				this.Mjt_Chng.Checked = false;
				this.Mjt_New.Checked = false;
			} finally {
				mjt_check_recursive = false;
			}
		}

		/// <summary>
		/// Reloads the list from the current tab's files.
		/// </summary>
		private void uccpbxx_RebuildMjtEvent() {
			tabControl_SelectedIndexChanged(null, null);
		}

		/// <summary>
		/// Selects the shareholder of the chosen B56 row. The selection is cleared first, so a row
		/// with no shareholder, or a key missing from the list (First throws), leaves nothing
		/// selected; clearing also resets the editor through gridMjt_SelectedIndexChanged.
		/// </summary>
		private void uccpb56_SelectedIndexChangedEvent(CPShow sc){
			if(sc == null) return;
			this.gridMjt.SelectedObject = null;
			Mjt mjt = sc.mjt;
			if(mjt == null) return;
			try {
				Object model = this.gridMjt.Objects.Cast<MjtShow>().First(aaa => aaa.mjt.mjt_key == mjt.mjt_key);
				this.gridMjt.SelectedObject = model;
				try{this.gridMjt.EnsureVisible(this.gridMjt.IndexOf(this.gridMjt.SelectedObject));}catch{}
			} catch {}
		}
		/// <summary>
		/// Edits the numbers of the selected row; a selection that is not a CPShow passes null.
		/// </summary>
		private void edit_cp_b56_Click(object sender, EventArgs e) {
			CPShow item = uccpb56.gridCP.SelectedObject as CPShow;
			this.uccpb56.EditCPCis(item);
		}
		/// <summary>
		/// The set of referenced shareholders may have changed, so the list is reloaded; this also
		/// turns the editor content into a new entry and unchecks both boxes.
		/// </summary>
		private void uccpb56_OwnChangedEvent(CPShow sc, bool add) {
			tabControl_SelectedIndexChanged(null, null);
		}
		/// <summary>
		/// Writes the B56 file from the copy returned by IsValid, not from the panel's live CP; the
		/// message lists states above Warning and ends with " - OK -" when none is Error or
		/// Exception.
		/// </summary>
		private void xml_save_b56_Click(object sender, EventArgs e) {
			Spr[] spans; CP cp = null; if(!this.uccpb56.IsValid(out spans, ref cp)) {
				string txt = "Chyby v údajoch cenných papierov" + Environment.NewLine + Environment.NewLine;
				foreach(Spr spr in spans.Where(aaa =>  aaa.state > Trace.State.Warning)) {
					txt += spr.subject + " : " + spr.notice + " (" + spr.description + ")" + Environment.NewLine;
				}
				if(spans.Where(aaa => aaa.state == Trace.State.Error || aaa.state == Trace.State.Exception).Count() == 0) txt += " - OK -";
				MessageBox.Show(Helper.DLG, txt, "eLCPXml - chyby údajov cenných papierov", MessageBoxButtons.OK, MessageBoxIcon.Warning);
				return;
			}
			string err = UCB56.SaveToB56(cp);
			// A null or empty error text means the file was written.
			if((err ?? "").Length > 0) MessageBox.Show(Helper.DLG, "Pri vytváraní dokumentu sa vyskytla chyba:\n\n" + err, "eLCPXml", MessageBoxButtons.OK, MessageBoxIcon.Error);
		}
		/// <summary>
		/// Loads a B56 file into its panel, reloads the list, and sets both editors from the first
		/// issuer and issue; the number button is shown only for ci.typregcp_cislo. Without an
		/// issuer or issue, the editors and the button keep their state. The list is reloaded even
		/// when loading fails.
		/// </summary>
		private void xml_load_b56_Click(object sender, EventArgs e) {
			string err; CP new_cp = UCB56.LoadToCP(out err);
			if(new_cp == null) {
				if((err ?? "").Length > 0) MessageBox.Show(Helper.DLG, "Pri nahrávaní dokumentu sa vyskytla chyba:\n\n" + err, "eLCP - upisovanie/zmena/prevod cenných papierov", MessageBoxButtons.OK, MessageBoxIcon.Error);
				this.tabControl_SelectedIndexChanged(null, null);
				return;
			}
			uccpb56.CP = new_cp;
			tabControl_SelectedIndexChanged(null, null);
			if(new_cp.emt.Count() > 0) {
				ucEmt.Emt = new_cp.emt[0];
				if(new_cp.emt[0].ems.Count() > 0) {
					ucEms.Ems = new_cp.emt[0].ems[0];

					if(uccpb56.cp.emt[0].ems[0].typregcp == ci.typregcp_cislo) edit_cp_b56.Visible = true; else edit_cp_b56.Visible = false;
				}
			}
		}
		/// <summary>
		/// Clears the ownerships of both B34 panels, refreshing only a panel that had any.
		/// </summary>
		private void uccpb34_DeleteAllOwnEvent() {
			if(uccpb34old.cp.cpown.Count() != 0) { uccpb34old.cp.cpown.Clear(); uccpb34old.CP = uccpb34old.cp; }
			if(uccpb34new.cp.cpown.Count() != 0) { uccpb34new.cp.cpown.Clear(); uccpb34new.CP = uccpb34new.cp; }
			DeleteObsoleteMjtEvent();
		}
		/// <summary>
		/// Mirrors an ownership added to or removed from the changed B34 side into the original
		/// side, matched by GetOwnKey. The guard makes the original side's own event return at
		/// once, so the change does not bounce back, and it is released only after finally has
		/// reloaded the list.
		/// </summary>
		private void uccpb34new_OwnChangedEvent(CPShow sc, bool add) { if(uccpb34_Event_recursive) return;
			try {
				uccpb34_Event_recursive = true;
				if(add) {
					uccpb34old.AddOwn(sc, null);
				} else {
					CPOwn own = sc.own;
					try {
						// First throws when the original side has no such ownership, and the catch
						// leaves it unchanged.
						CPOwn prom = uccpb34old.cp.cpown.First(aaa => aaa.GetOwnKey() == own.GetOwnKey());
						uccpb34old.cp.cpown.Remove(prom);
						// DeleteObsoleteMjt drops shareholders no longer referenced; when it
						// reports true the list is repainted.
						if(CPShow.DeleteObsoleteMjt(uccpb34old.cp, false)) DeleteObsoleteMjtEvent();
						uccpb34old.CP = uccpb34old.cp;
					} catch {
					}
				}
			} finally {tabControl_SelectedIndexChanged(null, null); uccpb34_Event_recursive = false; }
		}
		/// <summary>
		/// The same mirror in the other direction, from original to changed.
		/// </summary>
		private void uccpb34old_OwnChangedEvent(CPShow sc, bool add) { if(uccpb34_Event_recursive) return;
			try {
				uccpb34_Event_recursive = true;
				if(add) {
					uccpb34new.AddOwn(sc, null);
				} else {
					CPOwn own = sc.own;
					try {
						CPOwn prom = uccpb34new.cp.cpown.First(aaa => aaa.GetOwnKey() == own.GetOwnKey());
						uccpb34new.cp.cpown.Remove(prom);
						if(CPShow.DeleteObsoleteMjt(uccpb34new.cp, false)) DeleteObsoleteMjtEvent();
						uccpb34new.CP = uccpb34new.cp;
					} catch {
					}
				}
			} finally {tabControl_SelectedIndexChanged(null, null); uccpb34_Event_recursive = false; }
		}
		/// <summary>
		/// Selects the chosen row's shareholder in the list and the ownership with the same
		/// GetOwnKey in the original panel; the guard keeps that panel's selection event from
		/// mirroring back.
		/// </summary>
		private void uccpb34new_SelectedIndexChangedEvent(CPShow sc) { if(uccpb34_Event_recursive) return;
			try {
				uccpb34_Event_recursive = true;
				if(sc == null) return;
				this.gridMjt.SelectedObject = null;
				Mjt mjt = sc.mjt;
				if(mjt != null) {
					try {
						Object model = this.gridMjt.Objects.Cast<MjtShow>().First(aaa => aaa.mjt.mjt_key == mjt.mjt_key);
						this.gridMjt.SelectedObject = model;
						try{this.gridMjt.EnsureVisible(this.gridMjt.IndexOf(this.gridMjt.SelectedObject));}catch{}
					} catch {}
				}

				CPOwn own = sc.own;
				if(own == null) return;
				CPOwn selected = uccpb34old.gridCP.SelectedObject == null ? null : ((CPShow)uccpb34old.gridCP.SelectedObject).own;
				try {
					// Nothing changes when the matching ownership is already selected there.
					if(selected != null  && selected.GetOwnKey() == own.GetOwnKey()) return;
					// The match is searched among the children of the row object of the other
					// panel's second item, Items[1]; if that item or a match is missing, the
					// exception is ignored and the selection stays.
					CPShow new_slc = uccpb34old.gridCP.GetChildren((uccpb34old.gridCP.Items[1] as OLVListItem).RowObject).Cast<CPShow>().Where(aaa => aaa.own.GetOwnKey() == own.GetOwnKey()).ToArray()[0];
					uccpb34old.gridCP.SelectedObject = new_slc;
					uccpb34old.gridCP.EnsureVisible(uccpb34old.gridCP.SelectedIndex);

				} catch {
				}
			} finally { uccpb34_Event_recursive = false; }
		}
		/// <summary>
		/// The same mirror from the original panel to the changed one.
		/// </summary>
		private void uccpb34old_SelectedIndexChangedEvent(CPShow sc) { if(uccpb34_Event_recursive) return;
			try {
				uccpb34_Event_recursive = true;
				if(sc == null) return;
				this.gridMjt.SelectedObject = null;
				Mjt mjt = sc.mjt;
				if(mjt != null) {
					try {
						Object model = this.gridMjt.Objects.Cast<MjtShow>().First(aaa => aaa.mjt.mjt_key == mjt.mjt_key);
						this.gridMjt.SelectedObject = model;
						try{this.gridMjt.EnsureVisible(this.gridMjt.IndexOf(this.gridMjt.SelectedObject));}catch{}
					} catch {}
				}

				CPOwn own = sc.own;
				if(own == null) return;
				CPOwn selected = uccpb34new.gridCP.SelectedObject == null ? null : ((CPShow)uccpb34new.gridCP.SelectedObject).own;
				try {
					if(selected != null  && selected.GetOwnKey() == own.GetOwnKey()) return;
					CPShow new_slc = uccpb34new.gridCP.GetChildren((uccpb34new.gridCP.Items[1] as OLVListItem).RowObject).Cast<CPShow>().Where(aaa => aaa.own.GetOwnKey() == own.GetOwnKey()).ToArray()[0];
					uccpb34new.gridCP.SelectedObject = new_slc;
					uccpb34new.gridCP.EnsureVisible(uccpb34new.gridCP.SelectedIndex);
				} catch {
				}
			} finally { uccpb34_Event_recursive = false; }
		}
		/// <summary>
		/// Edits the numbers of the selected original row; passes null when nothing is selected.
		/// </summary>
		private void edit_cp_b34old_Click(object sender, EventArgs e) {
			CPShow item = uccpb34old.gridCP.SelectedObject as CPShow;
			this.uccpb34old.EditCPCis(item);
		}
		private void edit_cp_b34new_Click(object sender, EventArgs e) {
			CPShow item = uccpb34new.gridCP.SelectedObject as CPShow;
			this.uccpb34new.EditCPCis(item);
		}
		/// <summary>
		/// Validates both B34 panels and writes one file from them; the message has one section per
		/// panel, listing states above Warning, or " - OK -" when a panel has no Error or
		/// Exception.
		/// </summary>
		private void xml_save_b34_Click(object sender, EventArgs e) {
			Spr[] span1; CP cp1 = null; bool res1 = this.uccpb34old.IsValid(out span1, ref cp1);
			Spr[] span2; CP cp2 = null; bool res2 = this.uccpb34new.IsValid(out span2, ref cp2);
			if(!res1 || !res2) {
				string txt = "Chyby v údajoch 'pôvodných' cenných papierov" + Environment.NewLine + Environment.NewLine;
				foreach(Spr spr in span1.Where(aaa => aaa.state > Trace.State.Warning)) {
					txt += spr.subject + " : " + spr.notice + " (" + spr.description + ")" + Environment.NewLine;
				}
				if(span1.Where(aaa => aaa.state == Trace.State.Error || aaa.state == Trace.State.Exception).Count() == 0) txt += " - OK -";
				txt += Environment.NewLine + Environment.NewLine + "Chyby v údajoch 'zmenených' cenných papierov" + Environment.NewLine + Environment.NewLine;
				foreach(Spr spr in span2.Where(aaa => aaa.state > Trace.State.Warning)) {
					txt += spr.subject + " : " + spr.notice + " (" + spr.description + ")" + Environment.NewLine;
				}
				if(span2.Where(aaa => aaa.state == Trace.State.Error || aaa.state == Trace.State.Exception).Count() == 0) txt += " - OK -";
				MessageBox.Show(Helper.DLG, txt, "eLCPXml - chyby údajov cenných papierov", MessageBoxButtons.OK, MessageBoxIcon.Warning);
				return;
			}
			// The new file goes in as the live CP and the old one as the checked copy cp1.
			string err = UCB34.SaveToB34(this.uccpb34new.CP, cp1);
			if((err ?? "").Length > 0) MessageBox.Show(Helper.DLG, "Pri vytváraní dokumentu sa vyskytla chyba:\n\n" + err, "eLCPXml", MessageBoxButtons.OK, MessageBoxIcon.Error);
		}
		/// <summary>
		/// Loads a B34 file as original and changed CP; the editors come from the original's first
		/// issuer and issue, and both number buttons follow the original panel's type of
		/// registration.
		/// </summary>
		private void xml_load_b34_Click(object sender, EventArgs e) {
			string err; CP orig_cp, new_cp; if(!UCB34.LoadToCP(out err, out new_cp, out orig_cp)) {
				if((err ?? "").Length > 0) MessageBox.Show(Helper.DLG, "Pri nahrávaní dokumentu sa vyskytla chyba:\n\n" + err, "eLCP - upisovanie/zmena/prevod cenných papierov", MessageBoxButtons.OK, MessageBoxIcon.Error);
				this.tabControl_SelectedIndexChanged(null, null);
				return;
			}
			uccpb34old.CP = orig_cp;
			uccpb34new.CP = new_cp;
			tabControl_SelectedIndexChanged(null, null);
			if(orig_cp.emt.Count() > 0) {
				ucEmt.Emt = orig_cp.emt[0];
				if(orig_cp.emt[0].ems.Count() > 0) {
					ucEms.Ems = orig_cp.emt[0].ems[0];

					if(uccpb34old.cp.emt[0].ems[0].typregcp == ci.typregcp_cislo) { edit_cp_b34old.Visible = true; edit_cp_b34new.Visible = true; } else { edit_cp_b34old.Visible = false; edit_cp_b34new.Visible = false; }
				}
			}
		}
		/// <summary>
		/// Adds a transfer tab with a new UCB03uc. If the first tab's original side has an issuer,
		/// that same Emt instance goes into both sides of the new transfer and the number buttons
		/// show for ci.typregcp_cislo; the handlers match those wired in the constructor.
		/// </summary>
		private void b03_new_prevod_Click(object sender, EventArgs e) {
			TabPage new_page = new TabPage();

			UCB03uc ucb03 = new UCB03uc();
			UCB03uc ucb03first = (UCB03uc)this.tabControl2.TabPages[0].Tag;
			if(ucb03first.uccpb03old.cp != null && ucb03first.uccpb03old.cp.emt.Count() > 0) {
				ucb03.uccpb03old.cp.emt.Add(ucb03first.uccpb03old.cp.emt[0]);
				ucb03.uccpb03new.cp.emt.Add(ucb03first.uccpb03old.cp.emt[0]);
				// This reads ems[0], so the shared issuer must hold an issue.
				if(ucb03.uccpb03old.cp.emt[0].ems[0].typregcp == ci.typregcp_cislo) { ucb03.edit_cp_b03old.Visible = true; ucb03.edit_cp_b03new.Visible = true; }
			}
			ucb03.uccpb03old.DeleteObsoleteMjtEvent += DeleteObsoleteMjtEvent;
			ucb03.uccpb03new.DeleteObsoleteMjtEvent += DeleteObsoleteMjtEvent;
			ucb03.RefreshMjtEvent += B03_RefreshMjtEvent;
			ucb03.uccpb03old.SelectedIndexChangedEvent += uccpb03_SelectedIndexChangedEvent;
			ucb03.uccpb03new.SelectedIndexChangedEvent += uccpb03_SelectedIndexChangedEvent;
			ucb03.uccpb03old.RebuildMjtEvent += uccpbxx_RebuildMjtEvent;
			ucb03.uccpb03new.RebuildMjtEvent += uccpbxx_RebuildMjtEvent;

			new_page.Controls.Add(ucb03);
			new_page.Tag = ucb03;
			new_page.Margin = new Padding(0);
			new_page.UseVisualStyleBackColor = true;
			ucb03.Dock = DockStyle.Fill;
			tabControl2.TabPages.Add(new_page);
			// The page is added before its CP is reassigned, and the reassignment refreshes both
			// sides.
			ucb03.uccpb03old.CP = ucb03.uccpb03old.cp;
			ucb03.uccpb03new.CP = ucb03.uccpb03new.cp;
			tabControl2.SelectedTab = new_page;
			// Pages are numbered from 1 by position, so the third page is labelled "3".
			new_page.Text = (tabControl2.SelectedIndex + 1).ToString();
		}
		/// <summary>
		/// Removes the selected transfer tab, but never the last one left, then renumbers the pages
		/// 1..n and points ucB03uc0 at the first page's control. The list is only repainted; its
		/// entries are reloaded on the next tabControl_SelectedIndexChanged.
		/// </summary>
		private void b03_del_prevod_Click(object sender, EventArgs e) {
			if(tabControl2.TabPages.Count == 1) return;
			tabControl2.TabPages.Remove(tabControl2.SelectedTab);
			ucB03uc0 = (UCB03uc)this.tabControl2.TabPages[0].Tag;
			for(int i = 0; i < tabControl2.TabPages.Count; i++) tabControl2.TabPages[i].Text = (i + 1).ToString();
			this.gridMjt.RebuildColumns();
		}
		/// <summary>
		/// Works like the B56 selection handler, for either side of any transfer.
		/// </summary>
		private void uccpb03_SelectedIndexChangedEvent(CPShow sc) {
			if(sc == null) return;
			this.gridMjt.SelectedObject = null;
			Mjt mjt = sc.mjt;
			if(mjt == null) return;
			try {
				Object model = this.gridMjt.Objects.Cast<MjtShow>().First(aaa => aaa.mjt.mjt_key == mjt.mjt_key);
				this.gridMjt.SelectedObject = model;
				try{this.gridMjt.EnsureVisible(this.gridMjt.IndexOf(this.gridMjt.SelectedObject));}catch{}
			} catch {}
		}
		/// <summary>
		/// Reloads the list after a transfer reports a change.
		/// </summary>
		private void B03_RefreshMjtEvent() {
			tabControl_SelectedIndexChanged(null, null);
		}
		/// <summary>
		/// Checks every transfer tab in order and writes one file with all of them; the first tab
		/// that fails is selected and nothing is written. The original and changed lists stay
		/// aligned by tab position.
		/// </summary>
		private void b03_save_Click(object sender, EventArgs e) {
			List<CP> cps_orig = new List<CP>();
			List<CP> cps_new = new List<CP>();
			foreach(TabPage tp in tabControl2.TabPages) {
				UCCP ucc = ((UCB03uc)(tp.Tag)).uccpb03new;
				UCCP ucco = ((UCB03uc)(tp.Tag)).uccpb03old;

				if(ucc.cp.emt.Count == 0 || ucc.cp.emt[0].ems.Count == 0) {
					MessageBox.Show(Helper.DLG, "Emitent a emisia nie sú vybratý z databázy", "eLCPXml", MessageBoxButtons.OK, MessageBoxIcon.Warning);
					this.tabControl2.SelectedTab = tp;
					return;
				}
				if(ucco.cp.cpown.Count != 1) {
					MessageBox.Show(Helper.DLG, "Nie je zadané jedno pôvodné vlastníctvo' ", "eLCPXml", MessageBoxButtons.OK, MessageBoxIcon.Warning);
					this.tabControl2.SelectedTab = tp;
					return;
				}
				if(ucc.cp.cpown.Count == 0) {
					MessageBox.Show(Helper.DLG, "Nie je zadané žiadne nové vlastníctvo' ", "eLCPXml", MessageBoxButtons.OK, MessageBoxIcon.Warning);
					this.tabControl2.SelectedTab = tp;
					return;
				}
				// Counts must match. Example: original 100 with new 60 and 40 passes; new 60 and
				// 30 fails.
				if(ucco.cp.cpown[0].GetPocetCP() != ucc.cp.cpown.Sum(aaa => aaa.GetPocetCP())) {
					MessageBox.Show(Helper.DLG, "Počet cenných papierov nie je zhodný s počtom v pôvodnýom vlastníctve ", "eLCPXml", MessageBoxButtons.OK, MessageBoxIcon.Warning);
					this.tabControl2.SelectedTab = tp;
					return;
				}

				// Example: original numbers 1, 2, 3 and new 1, 2, 4 both count 3, but their union
				// has 4 distinct numbers, not 3, so the check fails.
				List<CPCis> lst_cis_new = new List<CPCis>();
				foreach(CPOwn cpown in ucc.cp.cpown) lst_cis_new.AddRange(cpown.cis);
				// The new ownerships must hold exactly the original numbers. The totals must be
				// equal, and joining both lists must add no distinct number. If the new side holds
				// a number the original lacks, the check fails; one that it repeats is refused by
				// IsValid below as a duplicate.
				if(lst_cis_new.Count() != ucco.cp.cpown[0].cis.Count() || lst_cis_new.Concat(ucco.cp.cpown[0].cis).Select(aaa => aaa.cis).Distinct().Count() != lst_cis_new.Count()) {
					MessageBox.Show(Helper.DLG, "Nie všetky čísla cenných papierov v pôvodnom  a novom vlastníctve sú zhodné", "eLCPXml", MessageBoxButtons.OK, MessageBoxIcon.Warning);
					this.tabControl2.SelectedTab = tp;
					return;
				}

				// Each side is validated, and the copies IsValid returns, not the live CPs, are
				// written.
				Spr[] span1; CP cont1 = null; bool res1 = ucco.IsValid(out span1, ref cont1);
				Spr[] span2; CP cont2 = null; bool res2 = ucc.IsValid(out span2, ref cont2);
				if(!res1 || !res2) {
					string txt = "Chyby v údajoch 'pôvodných' cenných papierov" + Environment.NewLine + Environment.NewLine;
					foreach(Spr spr in span1.Where(aaa => aaa.state > Trace.State.Warning)) {
						txt += spr.subject + " : " + spr.notice + " (" + spr.description + ")" + Environment.NewLine;
					}
					if(span1.Where(aaa => aaa.state == Trace.State.Error || aaa.state == Trace.State.Exception).Count() == 0) txt += " - OK -";
					txt += Environment.NewLine + Environment.NewLine + "Chyby v údajoch 'nových' cenných papierov" + Environment.NewLine + Environment.NewLine;
					foreach(Spr spr in span2.Where(aaa => aaa.state > Trace.State.Warning)) {
						txt += spr.subject + " : " + spr.notice + " (" + spr.description + ")" + Environment.NewLine;
					}
					if(span2.Where(aaa => aaa.state == Trace.State.Error || aaa.state == Trace.State.Exception).Count() == 0) txt += " - OK -";
					MessageBox.Show(Helper.DLG, txt, "eLCPXml - chyby údajov cenných papierov", MessageBoxButtons.OK, MessageBoxIcon.Warning);
					this.tabControl2.SelectedTab = tp;
					return;
				}
				cps_orig.Add(cont1);
				cps_new.Add(cont2);
			}

			// The changed lists go in first and the originals second.
			string err = UCB03.SaveToB03(cps_new.ToArray(), cps_orig.ToArray());
			if((err ?? "").Length > 0) MessageBox.Show(Helper.DLG, "Pri vytváraní dokumentu sa vyskytla chyba:\n\n" + err, "eLCPXml", MessageBoxButtons.OK, MessageBoxIcon.Error);
		}
		/// <summary>
		/// Loads a B03 file as pairs of original and changed CP, one pair per transfer. All tabs
		/// but the first are removed; the first pair goes into ucB03uc0, and each further pair into
		/// a page added by b03_new_prevod_Click. new_cp is read at the same index as orig_cp, so it
		/// must be at least as long.
		/// </summary>
		private void b03_load_Click(object sender, EventArgs e) {
			string err; CP[] orig_cp, new_cp;
			if(!UCB03.LoadToCP(out err, out new_cp, out orig_cp)) {
				if((err ?? "").Length > 0) MessageBox.Show(Helper.DLG, "Pri nahrávaní dokumentu sa vyskytla chyba:\n\n" + err, "eLCPXml", MessageBoxButtons.OK, MessageBoxIcon.Error);
				this.tabControl_SelectedIndexChanged(null, null);
				return;
			}
			// The number buttons on every tab follow the first original's first issue.
			bool show = false;
			if(orig_cp.Count() > 0 && orig_cp[0].emt.Count() > 0) {
				ucEmt.Emt = orig_cp[0].emt[0];
				if(orig_cp[0].emt[0].ems.Count() > 0) {
					ucEms.Ems = orig_cp[0].emt[0].ems[0];

					if(orig_cp[0].emt[0].ems[0].typregcp == ci.typregcp_cislo) show = true;
				}
			}
			while(tabControl2.TabPages.Count > 1) {
				this.tabControl2.TabPages.RemoveAt(1);
			}
			for(int i = 0; i < orig_cp.Count(); i++) {
				UCB03uc b03;
				if(i == 0) b03 = ucB03uc0;
				else { this.b03_new_prevod_Click(null, null); b03 = (UCB03uc)this.tabControl2.TabPages[i].Tag; }
				b03.uccpb03old.CP = orig_cp[i];
				b03.uccpb03new.CP = new_cp[i];
				// The changed side's equal_own is set to the first original ownership when one
				// exists.
				if(orig_cp[i].cpown.Count > 0) b03.uccpb03new.equal_own = orig_cp[i].cpown[0];

				b03.edit_cp_b03old.Visible = show;
				b03.edit_cp_b03new.Visible = show;
			}
			tabControl_SelectedIndexChanged(null, null);
		}
		
		/// <summary>
		/// Reloads gridMjt with the shareholders in the mjt lists of the current tab's files and
		/// resets the editor and both checkboxes.
		/// </summary>
		private void tabControl_SelectedIndexChanged(object sender, EventArgs e) {
			gridMjt.ClearObjects();
			// Editor content is kept as a new entry with originalMjt null, so a later add creates
			// a shareholder instead of updating one; with no content the editor is cleared.
			Mjt new_mjt = this.ucMjt.GetMjt();
			if(new_mjt == null) {
				this.ucMjt.ClearOriginText();
			} else {
				this.ucMjt.Mjt = new_mjt;
				this.ucMjt.originalMjt = null;
			}
			MjtPridat.Text = "Pridať akcionára";
			// The list is empty here, so the checkbox handlers take their no-selection path.
			this.Mjt_Chng.Checked = false;
			this.Mjt_New.Checked = false;
			if(tabControl.SelectedIndex == 0 && uccpb56.CP != null) {
				gridMjt.Objects = MjtShow.GetList(uccpb56.CP.mjt.ToArray());
			}
			if(tabControl.SelectedIndex == 1) {
				List<Mjt> lst = new List<Mjt>();
				if(uccpb34old.CP != null) lst.AddRange(uccpb34old.CP.mjt);
				// A changed-side shareholder is added only when its key is not already there, so a
				// key present on both sides appears once, as the original's object.
				if(uccpb34new.CP != null) lst.AddRange(uccpb34new.CP.mjt.Where(aaa => !lst.Select(bbb => bbb.mjt_key).Contains(aaa.mjt_key)));
				gridMjt.Objects = MjtShow.GetList(lst.ToArray());
			}
			if(tabControl.SelectedIndex == 2) {
				List<Mjt> lst = new List<Mjt>();
				foreach(object tp in tabControl2.TabPages) {
					UCB03uc ucB03uc = (UCB03uc)(((TabPage)tp).Tag);
					// Across transfers, the first shareholder seen for a key wins, in tab order,
					// with the original side before the changed side.
					if(ucB03uc.uccpb03old.CP != null) lst.AddRange(ucB03uc.uccpb03old.CP.mjt.Where(aaa => !lst.Select(bbb => bbb.mjt_key).Contains(aaa.mjt_key)));
					if(ucB03uc.uccpb03new.CP != null) lst.AddRange(ucB03uc.uccpb03new.CP.mjt.Where(aaa => !lst.Select(bbb => bbb.mjt_key).Contains(aaa.mjt_key)));
				}
				gridMjt.Objects = MjtShow.GetList(lst.ToArray());

				//pokud v pridru zmeni aktualizuji i ostatni zaznamy aby tam byla synchronni v uvedenymi daty
				foreach(MjtShow ms in this.gridMjt.Objects.Cast<MjtShow>()) {
					// In each transfer list, the first entry with the key that is not Equals to
					// the listed object is replaced by it; First throwing when there is none is
					// ignored. Example: key -2 listed from tab 1 as object A, and tab 2 holds
					// object B with key -2: B is replaced by A.
					foreach(object tp in tabControl2.TabPages) {
						UCB03uc ucB03uc = (UCB03uc)(((TabPage)tp).Tag);
						try{ int id1 = ucB03uc.uccpb03old.cp.mjt.IndexOf(ucB03uc.uccpb03old.cp.mjt.First(aaa => aaa.mjt_key == ms.mjt_key && !ms.mjt.Equals(aaa))); ucB03uc.uccpb03old.cp.mjt[id1] = ms.mjt; } catch {}  
						try {  int id2 = ucB03uc.uccpb03new.cp.mjt.IndexOf(ucB03uc.uccpb03new.cp.mjt.First(aaa => aaa.mjt_key == ms.mjt_key && !ms.mjt.Equals(aaa))); ucB03uc.uccpb03new.cp.mjt[id2] = ms.mjt; } catch {}
					}
				}
			}
			Helper.AutoResCol(gridMjt);
		}

		/// <summary>
		/// True when any row of any ownership refers to k through mjt_key or mjt_key_bpsv; a null
		/// cp gives false. A null k matches a row whose mjt_key is null.
		/// </summary>
		private bool CPContainsMjt(CP cp, long? k) {
			if(cp == null) return false;
			List<long?> lst = new List<long?>();
			foreach(CPOwn cpown in cp.cpown) {
				lst.AddRange(cpown.cprow.Select(aaa => aaa.mjt_key));
				lst.AddRange(cpown.cprow.Where(bbb => bbb.mjt_key_bpsv.HasValue).Select(aaa => aaa.mjt_key_bpsv));
			}
			if(lst.Contains(k)) return true;
			return false;
		}

		/// <summary>
		/// Puts emt into one panel's CP and ties its rows and shareholders to it. Requires emt to
		/// hold an issue, and an issuer already in the panel to hold one too.
		/// </summary>
		private static void SetEmtEms(UCCP c, Emt emt, Button cp_edit_butt) {
			Ems ems = emt.ems[0];
			if(c.cp.emt.Count() != 0) {
				// On a change of registration type, every ownership's numbers are cleared and its
				// counts adjusted: ci.typregcp_bez sets them null, ci.typregcp_cislo sets them 0,
				// and ci.typregcp_pocet keeps them with null as 0. Example: pocet to cislo turns 5
				// into 0; bez to pocet turns null into 0.
				if(c.cp.emt[0].ems[0].typregcp != ems.typregcp) {
					foreach(CPOwn cpown in c.cp.cpown) {
						if(ems.typregcp == ci.typregcp_bez) { foreach(CPRow cprow in cpown.cprow) { cprow.pocet = null; } }
						if(ems.typregcp == ci.typregcp_pocet || ems.typregcp == ci.typregcp_cislo) {
							foreach(CPRow cprow in cpown.cprow) { cprow.pocet = ems.typregcp == ci.typregcp_cislo ? 0 : cprow.pocet.GetValueOrDefault(); }
						}
						cpown.cis.Clear();
					}
				}
			}
			// The issuer list is replaced, not appended to.
			if(c.cp.emt.Count() != 0) c.cp.emt.Clear();
			c.cp.emt.Add(emt);
			foreach(CPOwn cpown in c.cp.cpown) {
				foreach(CPRow cprow in cpown.cprow) {
					// Every row points to the new issue's key, and every shareholder to the new
					// issuer's key.
					cprow.ems_key = emt.ems[0].ems_key;
				}
			}
			foreach(Mjt m in c.cp.mjt) {
				m.emt_key = emt.emt_key;
			}
			// Reassigning CP refreshes the panel.
			c.CP = c.cp;
			if(c.cp.emt[0].ems[0].typregcp == ci.typregcp_cislo) cp_edit_butt.Visible = true; else cp_edit_butt.Visible = false;
		}
		/// <summary>
		/// Returns 2 for a duplicate, 1 for a similar shareholder and 0 otherwise. Candidates share
		/// id, tpreos and kost with m. With is_new false, the entry with m's own key is skipped;
		/// with is_new true, m's key is compared with a fixed constant instead, so no entry is
		/// skipped unless m's key equals that constant.
		/// </summary>
		private static int IsDupl(Mjt m, Mjt[] mm, bool is_new) {
			int ret = 0;
			foreach(Mjt mj in mm.Where(aaa => {
				if(aaa.id != m.id) return false;
				if(aaa.tpreos == m.tpreos && aaa.kost == m.kost && m.mjt_key != (is_new ? -99999999999 : aaa.mjt_key)) return true;
				return false; 
			})) {
				// The same id for ci.tpreos_PrvTuz is a duplicate at once; other types compare
				// names with case and accents ignored.
				if(m.tpreos == ci.tpreos_PrvTuz) { return 2; }
				else{
					string strprom1 = ToUpperAsci(m.name);
					string strprom2 = ToUpperAsci(mj.name);

					if(m.tpreos == ci.tpreos_FyzTuz && strprom1 == strprom2) { return 2; } else if(m.tpreos == ci.tpreos_FyzTuz) ret = 1;
					// PrvZah with a different name counts as similar only when the id has a
					// character other than leading zeros: "0012" does, while "000" and an empty id
					// do not.
					if(m.tpreos == ci.tpreos_PrvZah && strprom1 == strprom2) { return 2; } else if(m.tpreos == ci.tpreos_PrvZah && (m.id ?? "").TrimStart(new char[] { '0' }).Length > 0) { ret = 1; }
					if(m.tpreos == ci.tpreos_ine && strprom1 == strprom2) { return 2; } else if(m.tpreos == ci.tpreos_ine) ret = 1;
					// FyzZah needs the same name: the same first name as well makes a duplicate,
					// otherwise it is similar, and a different name gives nothing.
					if(m.tpreos == ci.tpreos_FyzZah && strprom1 == strprom2) {
						if((ToUpperAsci(m.fname ?? "") == ToUpperAsci(mj.fname ?? ""))) { return 2; } else ret = 1;
					}
				}

			}
			// Reached only when no candidate was a duplicate; returns 1 if any was similar.
			return ret;
		}
		/// <summary>
		/// Uppercases, splits letters from accents with FormD, drops the non-spacing marks and
		/// recomposes, so "štát" gives "STAT"; ToUpper uses the current culture.
		/// </summary>
		private static string ToUpperAsci(string text) {
			string formD = text.ToUpper().Normalize(NormalizationForm.FormD);
			StringBuilder sb = new StringBuilder();
			foreach(char ch in formD) {
				if(System.Globalization.CharUnicodeInfo.GetUnicodeCategory(ch) != System.Globalization.UnicodeCategory.NonSpacingMark) sb.Append(ch);
			}
			return sb.ToString().Normalize(NormalizationForm.FormC);
		}
		/// <summary>
		/// Saves the chosen ICO padding and reformats the issuer's and every shareholder's id with
		/// it. No issuer type checked leaves the issuer's id as it is; any other failure stops the
		/// rest of the updates without a message.
		/// </summary>
		private void comboBox_depozit_SelectedIndexChanged(object sender, EventArgs e) {
			// The index is saved before any id is reformatted.
			Properties.Settings.Default.depozitar = this.comboBox_depozit.SelectedIndex;
			Properties.Settings.Default.Save();
			try {
				// The issuer's ICO is reformatted with the first checked issuer type; any failure
				// there is ignored and the shareholders are still processed.
				try { this.ucEmt.ucico.Text = UCCis.ICO(this.ucEmt.ucico.Text, (short)ucEmt.uctpreos.Box.GetCheckedItems_Int(true, true)[0]); } catch {}
				if(this.uccpb56.CP != null) {
					foreach(Mjt m in this.uccpb56.CP.mjt) {
						m.id = UCCis.ICO(m.id, (short)m.tpreos);
					}
					uccpb56.gridCP.RebuildColumns();
				}
				if(this.uccpb34old.CP != null) {
					foreach(Mjt m in this.uccpb34old.CP.mjt) {
						m.id = UCCis.ICO(m.id, (short)m.tpreos);
					}
				}
				if(this.uccpb34new.CP != null) {
					foreach(Mjt m in this.uccpb34new.CP.mjt) {
						m.id = UCCis.ICO(m.id, (short)m.tpreos);
					}
				}
				uccpb34old.gridCP.RebuildColumns();
				uccpb34new.gridCP.RebuildColumns();
				foreach(object tp in tabControl2.TabPages) { UCB03uc ucB03uc = (UCB03uc)((TabPage)tp).Tag;
					if(ucB03uc.uccpb03old.CP != null) {
						foreach(Mjt m in ucB03uc.uccpb03old.CP.mjt) {
							m.id = UCCis.ICO(m.id, (short)m.tpreos);
						}
					}
					if(ucB03uc.uccpb03new.CP != null) {
						foreach(Mjt m in ucB03uc.uccpb03new.CP.mjt) {
							m.id = UCCis.ICO(m.id, (short)m.tpreos);
						}
					}

					ucB03uc.uccpb03old.gridCP.RebuildColumns();
					ucB03uc.uccpb03new.gridCP.RebuildColumns();
				}
				// Reloads the list so it shows the reformatted ids.
				uccpbxx_RebuildMjtEvent();
			} catch {}
		}

		private void help_Click(object sender, System.EventArgs e) {
			try {
				// The path is relative, so it depends on the working directory. Mono opens no
				// documents by itself, so there the desktop's xdg-open does.
				if(Environment.OSVersion.Platform == PlatformID.Unix) System.Diagnostics.Process.Start("xdg-open", "eLCPXml.pdf");
				else System.Diagnostics.Process.Start("eLCPXml.pdf");
			} catch(Exception ex) {
				// Any failure to start the document is reported with its message.
				MessageBox.Show(Helper.DLG, "Pri otváraní dokumentu sa vyskutla chyba : \n\n" + ex.Message, "eLCP - chyba pri otváraní dokumentu", MessageBoxButtons.OK);
			}
		}
	}
}
