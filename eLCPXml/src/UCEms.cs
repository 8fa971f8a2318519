using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using brariDex;

namespace eLCPXml
{
    /// <summary>
    /// UserControl triedy Ems
    /// </summary>
    public partial class UCEms : UserControl
    {
        bool is_readonly;
        bool is_eur_skk_visible;
        /// <summary>
        /// Ulozena hodnota triedy Ems, po naplneni userControlu
        /// </summary>
        internal Ems originalEms;

        #region Constructor
        /// <summary>
        /// Prazdny Konstruktor UserControl-u triedy Ems
        /// </summary>
        public UCEms()
        {
            this.InitializeComponent();
        }
        #endregion

        /// <summary>
        /// Naplni UserControl zadanou hodnotou
        /// </summary>
        internal Ems Ems
        {
            set
            {
                // A value with ems_key set fills OriginalText, so later edits are highlighted; one
                // without a key writes the current texts and checked items directly. The value
                // must not be null. A missing registration type leaves the list unchecked, so
                // IsValid reports it.
                originalEms = value;
                object[] typregcp = value.typregcp == null ? null : new object[] { (int)value.typregcp };
                if (value.ems_key != null)
                {
                    ucisin.OriginalText = value.isin ?? "";
                    uctypregcp.OriginalText = typregcp;
                    ucpocet.OriginalText = value.pocet.ToString();
                    ucmnhd.OriginalText = Helper.DecimalToString(value.mnhd);
                    ucmnhd_mena.OriginalText = new object[] { value.mnhd_mena ?? ci.mena_Eur };
                    uchcp_lot.OriginalText = value.hcp_lot.ToString();
                    ucnotice_ems.OriginalText = value.notice ?? "";
                }
                else
                {
                    ucisin.Text = value.isin ?? "";
                    uctypregcp.Box.SetCheckedItems(typregcp, true, true);
                    ucpocet.Text = value.pocet.ToString();
                    ucmnhd.Text = Helper.DecimalToString(value.mnhd);
                    ucmnhd_mena.Box.SetCheckedItems(new object[] { value.mnhd_mena ?? ci.mena_Eur }, true, true);
                    uchcp_lot.Text = value.hcp_lot.ToString();
                    ucnotice_ems.Text = value.notice ?? "";
                }
            }
        }

        /// <summary>
        /// Nastavi ciselniky u prvkov UserControl-u
        /// </summary>
        internal void OnLoad()
        {
            uctypregcp.Table = "typregcp";
            // As in UCEmt, the currency list disables Skk so it cannot be picked.
            ucmnhd_mena.Table = "mena";
            ucmnhd_mena.Box.SetDisabledItems(new object[] { ci.mena_Skk }, true);
        }

        /// <summary>
        /// Skontroluje, ci vsetky hodnoty UserControl-u su validne
        /// </summary>
        /// <param name="spr_child">Kolekcia sprav o neplatnych alebo chybajucich hodnotach</param>
        /// <param name="e">Ak je null, vytvori sa nova hodnota; do parametra sa nahra vysledna hodnota</param>
        /// <returns>True, ak vsetky hodnoty su platne. V opacnom pri false, v spr, su ulozene prislusne spravy</returns>
        internal bool IsValid(out Spr[] spr_child, ref Ems e)
        {
            // Each field is checked in its own try block, so one bad field adds a message and the
            // rest are still read.
            spr_child = null;

            // Without a target the stored original is duplicated, so fields this control does not
            // edit (keys, kind, dates, ...) keep their values.
            if (e == null)
            {
                if (originalEms != null)
                    e = (Ems)originalEms.Duplicate();
                else e = new Ems(false);
            }

            e.IsNull = false;
            List<Spr> spr = new List<Spr>();
            Trim();

            try
            {
                if (ucisin.Text.Length == 0)
                    spr.Add(new Spr("Chýbajúca hodnota", Trace.State.Error, "Nie je zadaná žiadna hodnota", "ISIN"));
                else
                {
                    if (!ucisin.IsFormatValid)
                        throw new Exception("Chybný formát");

                    e.isin = ucisin.Text;
                }
            }
            catch (Exception ex)
            {
                spr.Add(new Spr("Chybná hodnota", Trace.State.Error, ex.Message, "ISIN"));
            }

            try
            {
                int[] typregcp = uctypregcp.Box.GetCheckedItems_Int(false, true);
                if (typregcp.Length == 0)
                    spr.Add(new Spr("Chýbajúca hodnota", Trace.State.Error, "Nie je zadaná žiadna hodnota", "Typ registrácie"));
                else
                    e.typregcp = (short)typregcp[0];
            }
            catch (Exception ex)
            {
                spr.Add(new Spr("Chybná hodnota", Trace.State.Error, ex.Message, "Typ registrácie"));
            }

            try
            {
                if (ucpocet.Text.Length == 0)
                    spr.Add(new Spr("Chýbajúca hodnota", Trace.State.Error, "Nie je zadaná žiadna hodnota", "Počet CP"));
                else
                {
                    if (!ucpocet.IsFormatValid)
                        throw new Exception("Chybný formát");

                    e.pocet = Convert.ToInt64(ucpocet.Text);
                }
            }
            catch (Exception ex)
            {
                spr.Add(new Spr("Chybná hodnota", Trace.State.Error, ex.Message, "Počet CP"));
            }

            try
            {
                // An empty nominal value is only a warning, while a bad format is an error.
                if (ucmnhd.Text.Length == 0)
                {
                    e.mnhd = null;
                    spr.Add(new Spr("Chýbajúca hodnota", Trace.State.Warning, "Nie je zadaná žiadna hodnota", "Menovitá hodnota"));
                }
                else
                {
                    if (!ucmnhd.IsFormatValid)
                        throw new Exception("Chybný formát");

                    e.mnhd = Convert.ToDecimal(Helper.GetDecimal(ucmnhd.Text));
                }
            }
            catch (Exception ex)
            {
                spr.Add(new Spr("Chybná hodnota", Trace.State.Error, ex.Message, "Menovitá hodnota"));
            }

            try
            {
                // Indexing [0] throws when nothing is checked, and that exception becomes the
                // message for the field.
                e.mnhd_mena = ucmnhd_mena.Box.GetCheckedItems_String(false, true)[0];
            }
            catch (Exception ex)
            {
                spr.Add(new Spr("Chybná hodnota", Trace.State.Warning, ex.Message, "Mena MH"));
            }

            try
            {
                // The lot is optional; an empty box clears it.
                if (uchcp_lot.Text.Length == 0)
                    e.hcp_lot = null;
                else
                {
                    if (!uchcp_lot.IsFormatValid)
                        throw new Exception("Chybný formát");

                    e.hcp_lot = Convert.ToInt32(uchcp_lot.Text);
                }
            }
            catch (Exception ex)
            {
                spr.Add(new Spr("Chybná hodnota", Trace.State.Error, ex.Message, "Lot"));
            }

            try
            {
                if (!ucnotice_ems.IsFormatValid)
                    throw new Exception("Chybný formát");

                e.notice = ucnotice_ems.Text;
            }
            catch (Exception ex)
            {
                spr.Add(new Spr("Chybná hodnota", Trace.State.Error, ex.Message, "Poznámka"));
            }

            spr_child = spr.ToArray();
            // Only messages whose state ranks above Warning make the result false.
            if (spr_child.Where(aaa => aaa.state > Trace.State.Warning).Count() > 0)
                return false;
            return true;
        }

        /// <summary>
        /// Tirmuje hodnoty na zaciatku a konci
        /// </summary>
        internal void Trim()
        {
            // The drop-down fields are not trimmed; only the free-text boxes are.
            ucisin.Text = ucisin.Text.Trim();
            ucpocet.Text = ucpocet.Text.Trim();
            ucmnhd.Text = ucmnhd.Text.Trim();
            uchcp_lot.Text = uchcp_lot.Text.Trim();
            ucnotice_ems.Text = ucnotice_ems.Text.Trim();
        }

        /// <summary>
        /// Ci sa zobrazuju udaje o prechode emisie zo SKK na EUR. Tento UserControl ich
        /// neobsahuje; hodnotu nastavuje designer okna a iba sa uchovava.
        /// </summary>
        public bool IsEurSkkVisible
        {
            get { return is_eur_skk_visible; }
            set { is_eur_skk_visible = value; }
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
                is_readonly = value;
                ucisin.IsReadOnly = value;
                uctypregcp.IsReadOnly = value;
                ucpocet.IsReadOnly = value;
                ucmnhd.IsReadOnly = value;
                ucmnhd_mena.IsReadOnly = value;
                uchcp_lot.IsReadOnly = value;
                ucnotice_ems.IsReadOnly = value;
            }
        }
    }
}
