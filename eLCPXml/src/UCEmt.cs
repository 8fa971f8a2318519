/*
 * Binds a single Emt to the fields of this control and reads it back. Assigning Emt fills each
 * text box and drop-down from the object, using ci defaults for null members, and keeps the object
 * in originalEmt. Reading Emt runs IsValid, which starts from a duplicate of originalEmt,
 * overwrites its members with the trimmed and checked control values, and collects Spr messages.
 * OnLoad assigns the drop-down tables and initial items. IsReadOnly, ClearOriginText and ClearText
 * change the editing state or drop the stored values, and the two CheckedChanged handlers switch
 * uckost and uckost_adr between the "kost_min" and "kost" tables.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using brariDex;

namespace eLCPXml
{
    /// <summary>
    /// UserControl triedy Emt
    /// </summary>
    public partial class UCEmt : UserControl
    {
        /// <summary>
        /// Backing value for IsReadOnly. It only records the last assignment; the controls
        /// themselves carry the actual read-only state.
        /// </summary>
        bool is_readonly;
        /// <summary>
        /// Ulozena hodnota triedy Emt, po naplneni userControlu
        /// </summary>
        internal Emt originalEmt;

        #region Constructor
        /// <summary>
        /// Prazdny Konstruktor UserControl-u triedy Emt
        /// </summary>
        public UCEmt()
        {
            // InitializeComponent has to run first, because the DesignMode branch below touches
            // is_emitent_selected, which it creates.
            this.InitializeComponent();
            #region Design Mode
            if (!this.DesignMode)
            {
                // At run time the indicator starts hidden. The Emt setter shows it only for an
                // object that has an emt_key.
                this.is_emitent_selected.Visible = false;
            }
            #endregion
        }

        /// <summary>
        /// Konstruktor pre UserControl triedy Emt
        /// </summary>
        /// <param name="emt">Emt ktory sa ma zobrazit</param>
        public UCEmt(Emt emt)
        {
            this.InitializeComponent();
            #region Design Mode
            if (!this.DesignMode)
            {
                this.is_emitent_selected.Visible = false;
            }
            #endregion

            // Assigned after InitializeComponent so that the setter finds the controls already
            // built.
            this.Emt = emt;
        }
        #endregion

        /// <summary>
        /// Vrati bud vstupny argument ulozenej hodnoty Emt, alebo upravenu, naspat vstupnu hodnotu
        /// </summary>
        internal Emt Emt
        {
            get
            {
                // Passing null makes IsValid build the result from originalEmt or from a fresh
                // Emt. The messages are discarded, so the getter returns an object even when
                // validation fails, with unreadable members left at their earlier values. Reading
                // this property also trims the boxes and may rewrite the IČO text.
                Emt emt = null;
                Spr[] aSpr;
                IsValid(out aSpr, ref emt);

                return emt;
            }
            set
            {
                // An object with an emt_key is stored as the baseline through each control's
                // OriginalText, and the indicator is shown. Without a key, the values go straight
                // into Text and the checked items, and the indicator is hidden. In both cases
                // value itself is kept in originalEmt.
                if(value.emt_key != null)
                {
                    this.is_emitent_selected.Visible = true;

                    originalEmt = value;
                    // Null members fall back to ci defaults. Drop-down values are wrapped in
                    // one-element arrays, and the numeric ones are cast to int to match the Int
                    // ValueModel that the designer gives those strips; uczakliman_mena uses the
                    // String model.
                    uczakliman_mena.OriginalText = new object[] { value.zak_ima_mena ?? ci.mena_Eur };
                    uczakliman.OriginalText = Helper.DecimalToString(value.zak_ima);
                    ucdphic.OriginalText = value.id_dph ?? "";
                    ucdic.OriginalText = value.id_dic ?? "";
                    ucsasub.OriginalText = new object[] { (int)(value.sasub ?? ci.sasub_Aktiv) };
                    uctpreos.OriginalText = new object[] { (int)(value.tpreos ?? ci.tpreos_ine) };
                    uckost.OriginalText = new object[] { (int)(value.kost ?? ci.kost_SK) };
                    ucnotice_emt.OriginalText = value.notice ?? "";
                    ucnazov.OriginalText = value.name ?? "";
                    ucpsc.OriginalText = value.adr_psc ?? "";
                    uckost_adr.OriginalText = new object[] { (int)(value.adr_kost ?? ci.kost_SK) };
                    ucico.OriginalText = value.id ?? "";
                    uculica.OriginalText = value.adr_ul ?? "";
                    ucmesto.OriginalText = value.adr_ms ?? "";
                }
                else
                {
                    this.is_emitent_selected.Visible = false;

                    originalEmt = value;
                    // The same one-item arrays as in the keyed branch go to SetCheckedItems. All
                    // these strips use the OneJust CheckModel.
                    uczakliman_mena.Box.SetCheckedItems(new object[] { value.zak_ima_mena ?? ci.mena_Eur }, true, true);
                    uczakliman.Text = Helper.DecimalToString(value.zak_ima);
                    ucdphic.Text = value.id_dph ?? "";
                    ucdic.Text = value.id_dic ?? "";
                    ucsasub.Box.SetCheckedItems(new object[] { (int)(value.sasub ?? ci.sasub_Aktiv) }, true, true);
                    uctpreos.Box.SetCheckedItems(new object[] { (int)(value.tpreos ?? ci.tpreos_ine) }, true, true);
                    uckost.Box.SetCheckedItems(new object[] { (int)(value.kost ?? ci.kost_SK) }, true, true);
                    ucnotice_emt.Text = value.notice ?? "";
                    ucnazov.Text = value.name ?? "";
                    ucpsc.Text = value.adr_psc ?? "";
                    uckost_adr.Box.SetCheckedItems(new object[] { (int)(value.adr_kost ?? ci.kost_SK) }, true, true);
                    ucico.Text = value.id ?? "";
                    uculica.Text = value.adr_ul ?? "";
                    ucmesto.Text = value.adr_ms ?? "";
                }
            }
        }

        /// <summary>
        /// Nastavi datove typy a sprava menu u prvkov UserControl-u
        /// </summary>
        internal void OnLoad()
        {
            // The Table names pick the item source for each strip. uckost and uckost_adr start on
            // "kost_min", which the CheckedChanged handlers below swap for "kost".
            uckost_adr.Table = "kost_min";
            uckost.Table = "kost_min";
            uctpreos.Table = "tpreos";
            // Typ subjektu offers just these three ci values.
            uctpreos.Box.Init(new object[] { (int)ci.tpreos_ine, (int)ci.tpreos_PrvTuz, (int)ci.tpreos_PrvZah });
            ucsasub.Table = "sasub";
            uczakliman_mena.Table = "mena";
            // The ci.mena_Skk entry is disabled in uczakliman_mena.
            uczakliman_mena.Box.SetDisabledItems(new object[] { ci.mena_Skk }, true);
            // ucsasub is preset to ci.sasub_Aktiv and locked.
            ucsasub.Box.SetCheckedItems(new object[] { (int)ci.sasub_Aktiv }, true, true);
            ucsasub.IsReadOnly = true;
        }

        /// <summary>
        /// Skontroluje, ci vsetky hodnoty UserControl-u su validne
        /// </summary>
        /// <param name="spr_child">Kolekcia sprav o neplatnych alebo chybajucich hodnotach</param>
        /// <param name="e">Ak je null, vytvori sa nova hodnota; do parametra sa nahra vysledna hodnota</param>
        /// <returns>True, ak vsetky hodnoty su platne. V opacnom pri false, v spr, su ulozene prislusne spravy</returns>
        internal bool IsValid(out Spr[] spr_child, ref Emt e)
        {
            // Set before any work so that the out parameter is assigned on every path.
            spr_child = null;

            // A caller-supplied e is filled in place. With null, the method starts from
            // originalEmt.Duplicate(), or from new Emt(false) after ClearOriginText. Members whose
            // check fails therefore keep their earlier value instead of becoming empty.
            if (e == null)
            {
                if (originalEmt != null)
                    e = (Emt)originalEmt.Duplicate();
                else e = new Emt(false);
            }

            e.IsNull = false;
            List<Spr> spr = new List<Spr>();
            // Trimming first means whitespace-only input counts as empty in the Length == 0 tests
            // below. The trimmed text is also written back into the boxes.
            Trim();

            // Each field sits in its own try block, so one failure adds one Spr and validation
            // moves on to the next field. The "Chybný formát" exceptions thrown by the format
            // checks land in the same catch, with that text as the message.
            try
            {
                // If the call returns an empty array, [0] throws and the catch records a Warning.
                // This is the only drop-down whose failure is logged below Error.
                e.zak_ima_mena = uczakliman_mena.Box.GetCheckedItems_String(false, true)[0];
            }
            catch (Exception ex)
            {
                spr.Add(new Spr("Chybná hodnota", Trace.State.Warning, ex.Message, "Zákl.iman.mena"));
            }

            try
            {
                // Empty Základn.imanie text is only a Warning, but a value that fails
                // IsFormatValid or conversion is an Error.
                if (uczakliman.Text.Length == 0)
                    spr.Add(new Spr("Chýbajúca hodnota", Trace.State.Warning, "Nie je zadaná žiadna hodnota", "Základn.imanie"));
                else
                {
                    if (!uczakliman.IsFormatValid)
                        throw new Exception("Chybný formát");

                    e.zak_ima = Convert.ToDecimal(Helper.GetDecimal(uczakliman.Text));
                }
            }
            catch (Exception ex)
            {
                spr.Add(new Spr("Chybná hodnota", Trace.State.Error, ex.Message, "Základn.imanie"));
            }

            try
            {
                if (!ucdphic.IsFormatValid)
                    throw new Exception("Chybný formát");

                e.id_dph = ucdphic.Text;
            }
            catch (Exception ex)
            {
                spr.Add(new Spr("Chybná hodnota", Trace.State.Error, ex.Message, "IČ DPH"));
            }

            try
            {
                if (!ucdic.IsFormatValid)
                    throw new Exception("Chybný formát");

                e.id_dic = ucdic.Text;
            }
            catch (Exception ex)
            {
                spr.Add(new Spr("Chybná hodnota", Trace.State.Error, ex.Message, "DIČ"));
            }

            try
            {
                e.sasub = (short)ucsasub.Box.GetCheckedItems_Int(false, true)[0];
            }
            catch (Exception ex)
            {
                spr.Add(new Spr("Chybná hodnota", Trace.State.Error, ex.Message, "Stav subjektu"));
            }

            try
            {
                // tpreos is read before the IČO block, which branches on it. If this read fails,
                // that branch sees whatever tpreos the duplicated or new Emt already had.
                e.tpreos = (short)uctpreos.Box.GetCheckedItems_Int(false, true)[0];
            }
            catch (Exception ex)
            {
                spr.Add(new Spr("Chybná hodnota", Trace.State.Error, ex.Message, "Typ subjektu"));
            }

            try
            {
                e.kost = (short)uckost.Box.GetCheckedItems_Int(false, true)[0];
            }
            catch (Exception ex)
            {
                spr.Add(new Spr("Chybná hodnota", Trace.State.Error, ex.Message, "Kód štátu"));
            }

            try
            {
                if (!ucnotice_emt.IsFormatValid)
                    throw new Exception("Chybný formát");

                e.notice = ucnotice_emt.Text;
            }
            catch (Exception ex)
            {
                spr.Add(new Spr("Chybná hodnota", Trace.State.Error, ex.Message, "Poznámka"));
            }

            try
            {
                // Empty Názov and IČO are Errors, while empty Sídlo psč, ulica and mesto are
                // Warnings.
                if (ucnazov.Text.Length == 0)
                    spr.Add(new Spr("Chýbajúca hodnota", Trace.State.Error, "Nie je zadaná žiadna hodnota", "Názov"));
                else
                {
                    if (!ucnazov.IsFormatValid)
                        throw new Exception("Chybný formát");

                    e.name = ucnazov.Text;
                }
            }
            catch (Exception ex)
            {
                spr.Add(new Spr("Chybná hodnota", Trace.State.Error, ex.Message, "Názov"));
            }

            try
            {
                if (ucpsc.Text.Length == 0)
                    spr.Add(new Spr("Chýbajúca hodnota", Trace.State.Warning, "Nie je zadaná žiadna hodnota", "Sídlo, psč"));
                else
                {
                    if (!ucpsc.IsFormatValid)
                        throw new Exception("Chybný formát");

                    e.adr_psc = ucpsc.Text;
                }
            }
            catch (Exception ex)
            {
                spr.Add(new Spr("Chybná hodnota", Trace.State.Error, ex.Message, "Sídlo, psč"));
            }

            try
            {
                e.adr_kost = (short)uckost_adr.Box.GetCheckedItems_Int(false, true)[0];
            }
            catch (Exception ex)
            {
                spr.Add(new Spr("Chybná hodnota", Trace.State.Error, ex.Message, "Sídlo, kód štátu"));
            }

            try
            {
                if (ucico.Text.Length == 0)
                    spr.Add(new Spr("Chýbajúca hodnota", Trace.State.Error, "Nie je zadaná žiadna hodnota", "IČO"));
                else
                {
                    // Leading zeros are stripped only while the text is longer than the target
                    // length, then zeros are prepended up to it. With tpreos equal to
                    // ci.tpreos_PrvTuz the target is UCCis.ICOLength; otherwise it is 10.
                    if (e.tpreos == ci.tpreos_PrvTuz)
                    {
                        while (ucico.Text.Length > UCCis.ICOLength && ucico.Text[0] == '0')
                            ucico.Text = ucico.Text.Substring(1);
                        while (ucico.Text.Length < UCCis.ICOLength)
                            ucico.Text = "0" + ucico.Text;
                    }
                    else
                    {
                        // Example with target 10: "12345" becomes "0000012345", and "000001234567"
                        // loses two zeros to become "0001234567". "123456789012" has no leading
                        // zero, so it stays twelve characters and is left for IsFormatValid to
                        // judge. The result is written back into ucico, so the user sees the
                        // padded text.
                        while (ucico.Text.Length > 10 && ucico.Text[0] == '0')
                            ucico.Text = ucico.Text.Substring(1);
                        while (ucico.Text.Length < 10)
                            ucico.Text = "0" + ucico.Text;
                    }

                    if (!ucico.IsFormatValid)
                        throw new Exception("Chybný formát");

                    e.id = ucico.Text;
                }
            }
            catch (Exception ex)
            {
                spr.Add(new Spr("Chybná hodnota", Trace.State.Error, ex.Message, "IČO"));
            }

            try
            {
                if (uculica.Text.Length == 0)
                    spr.Add(new Spr("Chýbajúca hodnota", Trace.State.Warning, "Nie je zadaná žiadna hodnota", "Sídlo, ulica"));
                else
                {
                    if (!uculica.IsFormatValid)
                        throw new Exception("Chybný formát");

                    e.adr_ul = uculica.Text;
                }
            }
            catch (Exception ex)
            {
                spr.Add(new Spr("Chybná hodnota", Trace.State.Error, ex.Message, "Sídlo, ulica"));
            }

            try
            {
                if (ucmesto.Text.Length == 0)
                    spr.Add(new Spr("Chýbajúca hodnota", Trace.State.Warning, "Nie je zadaná žiadna hodnota", "Sídlo, mesto"));
                else
                {
                    if (!ucmesto.IsFormatValid)
                        throw new Exception("Chybný formát");

                    e.adr_ms = ucmesto.Text;
                }
            }
            catch (Exception ex)
            {
                spr.Add(new Spr("Chybná hodnota", Trace.State.Error, ex.Message, "Sídlo, mesto"));
            }
        

            // Only messages whose state compares above Trace.State.Warning make the result false.
            // Warning messages are still returned in spr_child, so a true result can come with a
            // non-empty array.
            spr_child = spr.ToArray();
            if (spr_child.Where(aaa => aaa.state > Trace.State.Warning).Count() > 0)
                return false;
            return true;
        }

        /// <summary>
        /// Vymaze povodne hodnoty kotre sa uchovavaju
        /// </summary>
        internal void ClearOriginText()
        {
            // Dropping originalEmt makes the next IsValid call with a null e start from new
            // Emt(false) instead of the previous object.
            originalEmt = null;
            is_emitent_selected.Visible = false;
            uczakliman_mena.OriginalText = null;
            uczakliman.OriginalText = null;
            ucdphic.OriginalText = null;
            ucdic.OriginalText = null;
            ucsasub.OriginalText = null;
            uctpreos.OriginalText = null;
            uckost.OriginalText = null;
            ucnotice_emt.OriginalText = null;
            ucnazov.OriginalText = null;
            ucpsc.OriginalText = null;
            uckost_adr.OriginalText = null;
            ucico.OriginalText = null;
            uculica.OriginalText = null;
            ucmesto.OriginalText = null;
        }

        /// <summary>
        /// Vymaze originalne a aktualne hodnoty
        /// </summary>
        internal void ClearText()
        {
            // Unlike ClearOriginText, this leaves originalEmt and the is_emitent_selected
            // indicator unchanged and only nulls each control's OriginalText.
            uczakliman_mena.OriginalText = null;
            uczakliman.OriginalText = null;
            ucdphic.OriginalText = null;
            ucdic.OriginalText = null;
            ucsasub.OriginalText = null;
            uctpreos.OriginalText = null;
            uckost.OriginalText = null;
            ucnotice_emt.OriginalText = null;
            ucnazov.OriginalText = null;
            ucpsc.OriginalText = null;
            uckost_adr.OriginalText = null;
            ucico.OriginalText = null;
            uculica.OriginalText = null;
            ucmesto.OriginalText = null;
        }

        /// <summary>
        /// Tirmuje hodnoty na zaciatku a konci
        /// </summary>
        internal void Trim()
        {
            // Only the free-text boxes are trimmed; the drop-downs are not touched. IsValid calls
            // this, so reading Emt also trims the visible text.
            uczakliman.Text = uczakliman.Text.Trim();
            ucdphic.Text = ucdphic.Text.Trim();
            ucdic.Text = ucdic.Text.Trim();
            ucnotice_emt.Text = ucnotice_emt.Text.Trim();
            ucnazov.Text = ucnazov.Text.Trim();
            ucpsc.Text = ucpsc.Text.Trim();
            ucico.Text = ucico.Text.Trim();
            uculica.Text = uculica.Text.Trim();
            ucmesto.Text = ucmesto.Text.Trim();
        }

        internal void uckost_adr_all_CheckedChanged(object sender, EventArgs e)
        {
            try
            {
                // The finally block restores the default cursor even if assigning Table throws.
                Cursor.Current = Cursors.AppStarting;
                // Checked switches uckost_adr to the "kost" table; unchecked returns it to
                // "kost_min", the table OnLoad sets. The button glyph changes with the state.
                if (uckost_adr_all.Checked)
                {
                    uckost_adr_all.Text = "\uF075";
                    uckost_adr.Table = "kost";
                }
                else
                {
                    uckost_adr_all.Text = "\uF077";
                    uckost_adr.Table = "kost_min";
                }
            }
            finally
            {
                Cursor.Current = Cursors.Default;
            }
        }

        internal void uckost_all_CheckedChanged(object sender, EventArgs e)
        {
            try
            {
                Cursor.Current = Cursors.AppStarting;
                // Same toggle as above, for uckost, driven by uckost_all.
                if (uckost_all.Checked)
                {
                    uckost_all.Text = "\uF075";
                    uckost.Table = "kost";
                }
                else
                {
                    uckost_all.Text = "\uF077";
                    uckost.Table = "kost_min";
                }
            }
            finally
            {
                Cursor.Current = Cursors.Default;
            }
        }

        /// <summary>
        /// Nastavi hodnotu ci je prob. iba na citanie
        /// </summary>
        public bool IsReadOnly
        {
            get
            {
                return is_readonly;
            }
            set
            {
                // The read-only state goes to every input control. The two toggle buttons have no
                // IsReadOnly, so they are disabled instead, which stops their tables from being
                // switched.
                is_readonly = value;
                if (value)
                {
                    uczakliman_mena.IsReadOnly = true;
                    uczakliman.IsReadOnly = true;
                    ucdphic.IsReadOnly = true;
                    ucdic.IsReadOnly = true;
                    ucsasub.IsReadOnly = true;
                    uctpreos.IsReadOnly = true;
                    uckost.IsReadOnly = true;
                    uckost_all.Enabled = false;
                    ucnotice_emt.IsReadOnly = true;
                    ucnazov.IsReadOnly = true;
                    ucpsc.IsReadOnly = true;
                    uckost_adr.IsReadOnly = true;
                    uckost_adr_all.Enabled = false;
                    ucico.IsReadOnly = true;
                    uculica.IsReadOnly = true;
                    ucmesto.IsReadOnly = true;
                }
                else
                {
                    uczakliman_mena.IsReadOnly = false;
                    uczakliman.IsReadOnly = false;
                    ucdphic.IsReadOnly = false;
                    ucdic.IsReadOnly = false;
                    // This includes ucsasub, which OnLoad locks. Setting false after OnLoad
                    // therefore makes it editable again.
                    ucsasub.IsReadOnly = false;
                    uctpreos.IsReadOnly = false;
                    uckost.IsReadOnly = false;
                    uckost_all.Enabled = true;
                    ucnotice_emt.IsReadOnly = false;
                    ucnazov.IsReadOnly = false;
                    ucpsc.IsReadOnly = false;
                    uckost_adr.IsReadOnly = false;
                    uckost_adr_all.Enabled = true;
                    ucico.IsReadOnly = false;
                    uculica.IsReadOnly = false;
                    ucmesto.IsReadOnly = false;
                }
            }
        }
    }
}
