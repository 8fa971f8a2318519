/*
 * Edits one Mjt record in a user control. The Mjt setter loads a record into the text boxes,
 * choice lists and two date pickers. IsValid reads them back into an Mjt and collects Spr
 * messages, while GetMjt reads them with no checks. A record whose mjt_key is set goes into each
 * box's OriginalText and shows its icon; one without a key goes into the visible text. Trim
 * normalises spaces and runs first in both IsValid and GetMjt, while IsReadOnly and AllowEditOd
 * together decide whether the ucod picker can be edited.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;
using brariDex;
using System.Linq;
using System.Text.RegularExpressions;

namespace eLCPXml
{
  public partial class UCMjt : UserControl
  {
    /// <summary>
    /// Last record given to the Mjt setter; IsValid duplicates it as its base when called with a
    /// null Mjt, and ClearOriginText resets it.
    /// </summary>
    internal Mjt originalMjt = null;

    /// <summary>
    /// Hides the icon outside the designer; the boxes keep their designer values until Mjt is set.
    /// </summary>
    public UCMjt()
    {
      InitializeComponent();
      if (!DesignMode)
        is_majitel_selected.Visible = false;
    }

    /// <summary>
    /// Assigns through the Mjt setter while is_readonly and _AllowEditOd are still false, so ucod
    /// stays read-only; mjt must not be null.
    /// </summary>
    public UCMjt(Mjt mjt)
    {
      InitializeComponent();
      is_majitel_selected.Visible = false;
      Mjt = mjt;
    }

    /// <summary>
    /// Only stored here; it is read when IsReadOnly turns false or a record is assigned, so set it
    /// before those for it to affect ucod.
    /// </summary>
    private bool _AllowEditOd = false;
    public bool AllowEditOd
      {
      get { return _AllowEditOd; }
      set
        {
        _AllowEditOd = value;
        }
      }


    private bool is_readonly = false;
    /// <summary>
    /// Turning read-only on locks every box, both date pickers and the two list-widening buttons.
    /// Turning it off unlocks them except ucdo, which stays read-only, and ucod, which is unlocked
    /// only while AllowEditOd is true.
    /// </summary>
    public bool IsReadOnly
    {
      get { return is_readonly; }
      set
      {
        is_readonly = value;
        if (value)
        {
          ucbtitle.IsReadOnly = true;
          ucetitle.IsReadOnly = true;
          ucfname.IsReadOnly = true;
          ucsasub.IsReadOnly = true;
          uctpreos.IsReadOnly = true;
          uckost.IsReadOnly = true;
          ucnotice.IsReadOnly = true;
          ucnazov.IsReadOnly = true;
          ucpsc.IsReadOnly = true;
          uckost_all.Enabled = false;
          ucico.IsReadOnly = true;
          uculica.IsReadOnly = true;
          ucmesto.IsReadOnly = true;
          uckost_adr.IsReadOnly = true;
          uckost_adr_all.Enabled = false;
          ucod.IsReadOnly = true;
          ucdo.IsReadOnly = true;
          ucod.IsReadOnly = true;
        }
        else
        {
          ucbtitle.IsReadOnly = false;
          ucetitle.IsReadOnly = false;
          ucfname.IsReadOnly = false;
          ucsasub.IsReadOnly = false;
          uctpreos.IsReadOnly = false;
          uckost.IsReadOnly = false;
          ucnotice.IsReadOnly = false;
          ucnazov.IsReadOnly = false;
          ucpsc.IsReadOnly = false;
          uckost_adr.IsReadOnly = false;
          ucico.IsReadOnly = false;
          uculica.IsReadOnly = false;
          ucmesto.IsReadOnly = false;
          uckost_all.Enabled = true;
          uckost_adr_all.Enabled = true;
          if (_AllowEditOd)
          {
          ucod.IsReadOnly = false;
          }
        }
      }
    }

    internal Mjt Mjt
    {
      get
      {
        // Fills a fresh Mjt through IsValid; because m is not null, originalMjt is not copied, and
        // both the messages and the true/false result are dropped, so an invalid form still yields
        // a partly filled record.
        Mjt m = new Mjt();
        Spr[] spr;
        IsValid(out spr, ref m);
        return m;
      }

      set
      {
        // value must not be null, since its fields are read with no check.
        is_majitel_selected.Visible = false;
        // A keyed record sets each box's OriginalText, an unkeyed one sets Text or checked items
        // directly; both paths then run the same date rules and leave both pickers unchecked.
        if (value.mjt_key != null)
        {
          // A key above zero shows the DocSave image, zero or below shows Edit.
          if (value.mjt_key > 0)
            is_majitel_selected.Image = global::eLCPXml.Properties.Resources.DocSave;
          else
            is_majitel_selected.Image = global::eLCPXml.Properties.Resources.Edit;
          is_majitel_selected.Visible = true;
          originalMjt = value;
          ucetitle.OriginalText = value.etitle ?? "";
          ucbtitle.OriginalText = value.btitle ?? "";
          ucfname.OriginalText = value.fname ?? "";
          // A null sasub is left unassigned when the list may be empty, otherwise it falls back to
          // ci.sasub_Aktiv; adr_kost below follows the same rule with ci.kost_SK.
          if ((value.sasub != null) || (!ucsasub.Box.CanByNUll))
            ucsasub.OriginalText = new object[] { (int)(value.sasub ?? ci.sasub_Aktiv) };

          // tpreos and kost always get a selection, defaulting to ci.tpreos_ine and ci.kost_SK.
          uctpreos.OriginalText = new object[] { (int)(value.tpreos ?? ci.tpreos_ine) };
          uckost.OriginalText = new object[] { (int)(value.kost ?? ci.kost_SK) };
          ucnotice.OriginalText = value.notice ?? "";
          ucnazov.OriginalText = value.name ?? "";
          ucpsc.OriginalText = value.adr_psc ?? "";
          if ((value.adr_kost != null) || (!uckost_adr.Box.CanByNUll))
            uckost_adr.OriginalText = new object[] { (int)(value.adr_kost ?? ci.kost_SK) };

          ucico.OriginalText = value.id ?? "";
          uculica.OriginalText = value.adr_ul ?? "";
          ucmesto.OriginalText = value.adr_ms ?? "";
          // ucod starts read-only with no upper limit and is opened only by the branches below.
          ucod.IsReadOnly = true;
          ucod.Box.MaxDate = DateTimePicker.MaximumDateTime;
          // With no mjt_chng_key the labels keep the normal colour, ucdo ends up null, and ucod
          // becomes editable only if tm_upd is null, the control is not read-only, AllowEditOd is
          // set and tm_ins exists; its MaxDate is then tm_ins, so the date can only move earlier.
          // With a change key the labels turn gold, ucdo shows tm_upd and the tm_upd condition is
          // dropped.
          if (value.mjt_chng_key == null)
          {
            od_lab.BackColor = SystemColors.Control;
            do_lab.BackColor = SystemColors.Control;
            ucdo.OriginalText = DateTime.Now; ucdo.OriginalText = null;
            if ((value.tm_upd == null) && (!is_readonly) && (_AllowEditOd) && (value.tm_ins != null))
            {
              ucod.IsReadOnly = false;
              ucod.Box.MaxDate = value.tm_ins.Value;
            }
          }
          else
          {
            od_lab.BackColor = Color.Gold;
            do_lab.BackColor = Color.Gold;
            ucdo.OriginalText = value.tm_upd;
            if ((!is_readonly) && (AllowEditOd) && (value.tm_ins != null))
            {
              ucod.IsReadOnly = false;
              ucod.Box.MaxDate = value.tm_ins.Value;
            }
          }


          ucod.OriginalText = value.tm_ins;

          ucod.Box.Checked = false;
          ucdo.Box.Checked = false;
          return;
        }

        // Unkeyed path: same defaults as above, but applied to the visible text and checked items
        // instead of OriginalText.
        originalMjt = value;
        ucbtitle.Text = value.btitle ?? "";
        ucfname.Text = value.fname ?? "";
        ucetitle.Text = value.etitle ?? "";
        if ((value.sasub != null) || (!ucsasub.Box.CanByNUll))
          ucsasub.Box.SetCheckedItems(new object[] { (int)(value.sasub ?? ci.sasub_Aktiv) }, true, true);

        uctpreos.Box.SetCheckedItems(new object[] { (int)(value.tpreos ?? ci.tpreos_ine) }, true, true);
        uckost.Box.SetCheckedItems(new object[] { (int)(value.kost ?? ci.kost_SK) }, true, true);
        ucnotice.Text = value.notice ?? "";
        ucnazov.Text = value.name ?? "";
        ucpsc.Text = value.adr_psc ?? "";
        if ((value.adr_kost != null) || (!uckost_adr.Box.CanByNUll))
          uckost_adr.Box.SetCheckedItems(new object[] { (int)(value.adr_kost ?? ci.kost_SK) }, true, true);

        ucico.Text = value.id ?? "";
        uculica.Text = value.adr_ul ?? "";
        ucmesto.Text = value.adr_ms ?? "";
        ucod.IsReadOnly = true;
        ucod.Box.MaxDate = DateTimePicker.MaximumDateTime;
        // Same date rules as the keyed branch, written through Text1.
        if (value.mjt_chng_key == null)
        {
          od_lab.BackColor = SystemColors.Control;
          do_lab.BackColor = SystemColors.Control;
          ucdo.Text1 = DateTime.Now; ucdo.Text1 = null;
          if ((value.tm_upd == null) && (!is_readonly) && (_AllowEditOd) && (value.tm_ins != null))
          {
            ucod.IsReadOnly = false;
            ucod.Box.MaxDate = value.tm_ins.Value;
          }
        }
        else
        {
          od_lab.BackColor = Color.Gold;
          do_lab.BackColor = Color.Gold;
          ucdo.Text1 = value.tm_upd;
          if ((!is_readonly) && (AllowEditOd) && (value.tm_ins != null))
          {
            ucod.IsReadOnly = false;
            ucod.Box.MaxDate = value.tm_ins.Value;
          }
        }

        ucod.Text1 = value.tm_ins;

        ucod.Box.Checked = false;
        ucdo.Box.Checked = false;
      }
    }


    /// <summary>
    /// Binds the four lists to their tables and checks ci.sasub_Aktiv in ucsasub, which is then
    /// locked; the two widening buttons later swap kost_min for kost.
    /// </summary>
    internal void OnLoad()
    {
      uckost_adr.Table = "kost_min";
      uckost.Table = "kost_min";
      uctpreos.Table = "tpreos";
      ucsasub.Table = "sasub";
      ucsasub.Box.SetCheckedItems(new object[] { (int)ci.sasub_Aktiv }, true, true);
      ucsasub.IsReadOnly = true;
    }

    /// <summary>
    /// Returns false only when some message ranks above Warning. A null m is replaced by a
    /// duplicate of originalMjt or a new Mjt(false). Each field has its own try block, so a bad
    /// field adds a message and leaves that member of m as it was without stopping the rest.
    /// </summary>
    internal bool IsValid(out Spr[] spr_child, ref Mjt m)
    {
      spr_child = null;
      if (m == null)
      {
        if (originalMjt != null)
          m = (Mjt)originalMjt.Duplicate();
        else
          m = new Mjt(false);
      }
      m.IsNull = false;
      List<Spr> spr = new List<Spr>();
      Trim();
      try
      {
        // Any exception from the lookup, such as having nothing to take at index 0, becomes an
        // Error for the subject type.
        m.tpreos = (short)uctpreos.Box.GetCheckedItems_Int(false, true)[0];
      }
      catch (Exception e)
      {
        spr.Add(new Spr("Chybná hodnota", Trace.State.Error, e.Message, "Typ subjektu"));
      }
      // sasub is always set to ci.sasub_Aktiv, whatever ucsasub shows.
      m.sasub = ci.sasub_Aktiv;

      try
      {
        // Exactly one country must be checked; otherwise kost becomes null.
        if (uckost.Box.GetCheckedItems_Int(false, true).Count() != 1)
        {
          spr.Add(new Spr("Chýbajúca hodnota", Trace.State.Error, "Nie je zadaný Kód štátu ", "Kód štátu"));
          m.kost = null;
        }
        else
        {
          m.kost = (short)uckost.Box.GetCheckedItems_Int(false, true)[0];
         }

        // kost equal to ci.kost_SK needs tpreos FyzTuz or PrvTuz, and any other kost forbids them.
        // A null kost counts as not SK, so with tpreos PrvTuz it draws both the missing-value and
        // the combination error.
        if ((m.kost == ci.kost_SK) &&
          (m.tpreos != ci.tpreos_FyzTuz) && (m.tpreos != ci.tpreos_PrvTuz))
          spr.Add(new Spr("Chybná kombinácia", Trace.State.Error, "Nekompaktibilné Typ subjektu / Kód štátu ", "Typ subjektu / Kód štátu"));
        else if ((m.kost != ci.kost_SK) && ((m.tpreos == ci.tpreos_FyzTuz) || (m.tpreos == ci.tpreos_PrvTuz)))
          spr.Add(new Spr("Chybná kombinácia", Trace.State.Error, "Nekompaktibilné Typ subjektu / Kód štátu ", "Typ subjektu / Kód štátu"));
      }
      catch (Exception e)
      {
        spr.Add(new Spr("Chybná hodnota", Trace.State.Error, e.Message, "Kód štátu"));
      }

      try
      {
        // adr_kost is optional: any failure just leaves it null, which later skips the title and
        // address checks.
        m.adr_kost = (short)uckost_adr.Box.GetCheckedItems_Int(false, true)[0];
      }
      catch
      {
        m.adr_kost = null;
      }
      try
      {
        // An empty value adds an Error but processing goes on; an invalid format throws to the
        // catch at the end, so m.id is not set.
        string ico = ucico.Text.Trim();
        if (ico.Length == 0)
          spr.Add(new Spr("Chýbajúca hodnota", Trace.State.Error, "Nie je zadaná žiadna hodnota", "IČO/RČ/DN"));
        if (!ucico.IsFormatValid)
          throw new Exception("Chybný formát");

        // PrvTuz: the value is brought to exactly UCCis.ICOLength chars by dropping extra leading
        // zeros, then prepending zeros. Two zeros before ICOLength non-zero digits are dropped; a
        // shorter value gets a Warning and is padded; ICOLength+1 chars starting with a non-zero
        // digit cannot shrink and give an Error; all zeros give an Error.
        if (m.tpreos == ci.tpreos_PrvTuz)
        {
          if (ico.Length < UCCis.ICOLength)
            spr.Add(new Spr("Chybná dĺžka", Trace.State.Warning, "Dĺžka IČO != " + UCCis.ICOLength + ". IČO bude doplnené nulami do dĺžky " + UCCis.ICOLength, "IČO/RČ/DN"));
          while (ico.Length > UCCis.ICOLength)
            if (ico[0] == '0')
              ico = ico.Substring(1);
            else
              break;
          while (ico.Length < UCCis.ICOLength)
            ico = '0' + ico;
          if (ico == new string('0', UCCis.ICOLength))
            spr.Add(new Spr("Chybná dĺžka", Trace.State.Error, "Nie je zadaná žiadna hodnota", "IČO"));
          else if (ico.Length != UCCis.ICOLength)
            spr.Add(new Spr("Chybná dĺžka", Trace.State.Error, "Dĺžka IČO != " + UCCis.ICOLength, "IČO"));
        }

        // PrvZah and ine: an empty or all-zero value is cut or padded to ten zeros and draws only
        // Warnings; anything else is checked against a length limit and a pattern.
        if ((m.tpreos == ci.tpreos_PrvZah) || (m.tpreos == ci.tpreos_ine))
        {
          if (ico.Trim(new char[] { '0' }).Length == 0)
          {
            if (ico.Length < 10)
              spr.Add(new Spr("Chybná dĺžka", Trace.State.Warning, "Dĺžka IČO != 10. IČO bude doplnené nulami do dĺžky 10", "IČO/RČ/DN"));
            while (ico.Length > 10)
              if (ico[0] == '0')
                ico = ico.Substring(1);
              else
                break;
            while (ico.Length < 10)
              ico = '0' + ico;
            if (ico == "0000000000")
              spr.Add(new Spr("Chybná dĺžka", Trace.State.Warning, "Nie je zadaná žiadna hodnota", "IČO"));
            else if (ico.Length != 10)
              spr.Add(new Spr("Chybná dĺžka", Trace.State.Error, "Dĺžka IČO != 10", "IČO"));
          }
          else
          {
            if (ico.Length > 20)
              spr.Add(new Spr("Chybná dĺžka", Trace.State.Error, "Dĺžka IČO > 20 (Formát T2S)", "IČO"));
            // The match must cover the whole string: letters, digits, space and - ? : ( ) . , ' +
            // are allowed, and a slash only between two allowed chars. 'AB/12' passes; 'AB//1' and
            // '/AB' both match only 'AB', so the length comparison fails.
            Match m1 = Regex.Match(ico, @"([0-9a-zA-Z\-\?:\(\)\.,'\+ ]([0-9a-zA-Z\-\?:\(\)\.,'\+ ]*(/[0-9a-zA-Z\-\?:\(\)\.,'\+ ])?)*)");
            if ((!m1.Success) || (m1.Value.Length != ico.Length))
              spr.Add(new Spr("Chybná dĺžka", Trace.State.Error, "Nesplňa pôvodný formát eLCP (0000000000), ani formát T2S pre zahraničnú právnickú osobu", "IČO"));
          }
        }

        // FyzTuz: the first six chars are read as yymmdd, with a 5 or 6 as first month digit
        // mapped back to 0 or 1. Nine chars give 1800s or 1900s, ten or more 1900s or 2000s, split
        // at years above 53. '7552011234' builds '19750201', 1 Feb 1975; its remainder by 11 is 9,
        // so it also gets the modulo Warning. Non-digit text makes the conversions throw to the
        // outer catch as an Error.
        if (m.tpreos == ci.tpreos_FyzTuz)
        {
          if (ico.Length < 9)
            spr.Add(new Spr("Chybná dĺžka", Trace.State.Warning, "Dĺžka RČ < 9", "RČ"));
          else
          {
            short yr = Convert.ToInt16(ico.Substring(0, 2));
            string month = ico.Substring(2, 1);
            switch (month)
            {
              case "5":
                month = "0";
                break;
              case "6":
                month = "1";
                break;
            }
            string dat = "";
            if ((ico ?? "").Length < 10)
            {
              if (yr > 53)
                dat = "18" + ico.Substring(0, 2) + month + ico.Substring(3, 3);
              else
                dat = "19" + ico.Substring(0, 2) + month + ico.Substring(3, 3);
            }
            else
            {
              if (yr > 53)
                dat = "19" + ico.Substring(0, 2) + month + ico.Substring(3, 3);
              else
                dat = "20" + ico.Substring(0, 2) + month + ico.Substring(3, 3);
              if ((Convert.ToInt64(ico) % 11) != 0)
                spr.Add(new Spr("Chybné modulo", Trace.State.Warning, "Modulo RČ (/11) != 0", "RČ"));
            }
            try
            {
              // A birth date of today or later, or one that does not parse, is only a Warning.
              if (DateTime.ParseExact(dat, "yyyyMMdd", null).Date >= DateTime.Now.Date)
                spr.Add(new Spr("Chybná hodnota", Trace.State.Warning, "RČ dátum narodenia je vyšší alebo rovný ako aktuálny dátum", "RČ"));
            }
            catch
            {
              spr.Add(new Spr("Chybná hodnota", Trace.State.Warning, "RČ obsahuje chybný dátum narodenia", "RČ"));
            }
          }
        }
        // FyzZah: the value must be eight chars read as ddMMyyyy, e.g. '15031980' is 15 Mar 1980;
        // a wrong length, an unparsable date or one of today or later gives a Warning.
        if (m.tpreos == ci.tpreos_FyzZah)
        {
          if (ico.Length != 8)
            spr.Add(new Spr("Chybná dĺžka", Trace.State.Warning, "Dĺžka DN != 8 (formát: ddmmrrrr)", "DN"));
          else
            try
            {
              if (DateTime.ParseExact(ico, "ddMMyyyy", null).Date >= DateTime.Now.Date)
                spr.Add(new Spr("Chybná hodnota", Trace.State.Warning, "DN je vyšší alebo rovný ako aktuálny dátum (formát: ddmmrrrr)", "DN"));
            }
            catch
            {
              spr.Add(new Spr("Chybná hodnota", Trace.State.Warning, "Formát DN je chybný (formát: ddmmrrrr)", "DN"));
            }
        }
        // The normalised value, not the raw box text, is stored.
        m.id = ico;
      }
      catch (Exception e)
      {
        spr.Add(new Spr("Chybná hodnota", Trace.State.Error, e.Message, "IČO/RČ/DN"));
      }

      try
      {
        // name is required; Trim has already removed outer and doubled spaces.
        if (ucnazov.Text.Length == 0)
          spr.Add(new Spr("Chýbajúca hodnota", Trace.State.Error, "Nie je zadaná žiadna hodnota", "Názov/Priezvisko"));
        else
        {
          if (!ucnazov.IsFormatValid)
            throw new Exception("Chybný formát");
          m.name = ucnazov.Text;
        }
      }
      catch (Exception e)
      {
        spr.Add(new Spr("Chybná hodnota", Trace.State.Error, e.Message, "Názov/Priezvisko"));
      }

      // Without adr_kost only the first name is checked, required just for FyzZah, and titles and
      // address fields keep whatever m had. With adr_kost the first name is required for FyzTuz
      // and FyzZah too, and titles, adr_ul, adr_ms and adr_psc are read. An allowed empty first
      // name is stored as an empty string.
      if (m.adr_kost == null)
      {
        try
        {
          if (ucfname.Text.Length == 0)
          {
            if (m.tpreos == ci.tpreos_FyzZah)
              spr.Add(new Spr("Chýbajúca hodnota", Trace.State.Error, "Nie je zadaná žiadna hodnota", "Meno (fyz.osoba)"));
            else
              m.fname = ucfname.Text;
          }
          else
          {
            if (!ucfname.IsFormatValid)
              throw new Exception("Chybný formát");
            m.fname = ucfname.Text;
          }
        }
        catch (Exception e)
        {
          spr.Add(new Spr("Chybná hodnota", Trace.State.Error, e.Message, "Meno"));
        }
      }
      else
      {
        try
        {
          if (ucfname.Text.Length == 0)
          {
            if ((m.tpreos == ci.tpreos_FyzTuz) || (m.tpreos == ci.tpreos_FyzZah))
              spr.Add(new Spr("Chýbajúca hodnota", Trace.State.Error, "Nie je zadaná žiadna hodnota", "Meno (fyz.osoba)"));
            else
              m.fname = ucfname.Text;
          }
          else
          {
            if (!ucfname.IsFormatValid)
              throw new Exception("Chybný formát");
            m.fname = ucfname.Text;
          }
        }
        catch (Exception e)
        {
          spr.Add(new Spr("Chybná hodnota", Trace.State.Error, e.Message, "Meno"));
        }

        try
        {
          if (!ucbtitle.IsFormatValid)
            throw new Exception("Chybný formát");
          m.btitle = ucbtitle.Text;
        }
        catch (Exception e)
        {
          spr.Add(new Spr("Chybná hodnota", Trace.State.Error, e.Message, "titul pred"));
        }


        try
        {
          if (!ucetitle.IsFormatValid)
            throw new Exception("Chybný formát");
          m.etitle = ucetitle.Text;
        }
        catch (Exception e)
        {
          spr.Add(new Spr("Chybná hodnota", Trace.State.Error, e.Message, "titul po"));
        }


        try
        {
          // An empty adr_ul is a Warning, an empty adr_ms an Error and an empty adr_psc a Warning;
          // empty values are not written to m.
          if (uculica.Text.Length == 0)
            spr.Add(new Spr("Chýbajúca hodnota", Trace.State.Warning, "Nie je zadaná žiadna hodnota", "Sídlo, ulica"));
          else
          {
            if (!uculica.IsFormatValid)
              throw new Exception("Chybný formát");
            m.adr_ul = uculica.Text;
          }
        }
        catch (Exception e)
        {
          spr.Add(new Spr("Chybná hodnota", Trace.State.Error, e.Message, "Sídlo, ulica"));
        }

        try
        {
          if (ucmesto.Text.Length == 0)
            spr.Add(new Spr("Chýbajúca hodnota", Trace.State.Error, "Nie je zadaná žiadna hodnota", "Sídlo, mesto"));
          else
          {
            if (!ucmesto.IsFormatValid)
              throw new Exception("Chybný formát");
            m.adr_ms = ucmesto.Text;
          }
        }
        catch (Exception e)
        {
          spr.Add(new Spr("Chybná hodnota", Trace.State.Error, e.Message, "Sídlo, mesto"));
        }

        try
        {
          if (ucpsc.Text.Length == 0)
            spr.Add(new Spr("Chýbajúca hodnota", Trace.State.Warning, "Nie je zadaná žiadna hodnota", "Sídlo, psč"));
          else
          {
            if (!ucpsc.IsFormatValid)
              throw new Exception("Chybný formát");

            // Text[0] is reachable only for non-empty text. For ci.kost_SK the first char must be
            // 0, 8 or 9; for ci.kost_CZ it must not be; other countries accept any valid format.
            if ((m.adr_kost == ci.kost_SK) && (ucpsc.Text[0] != '0') && (ucpsc.Text[0] != '8') && (ucpsc.Text[0] != '9'))
              throw new Exception("SK / Chybný formát / musí začínať na 0,8,9");
            if (m.adr_kost == ci.kost_CZ)
              if ((ucpsc.Text[0] == '0') || (ucpsc.Text[0] == '8') || (ucpsc.Text[0] == '9'))
                throw new Exception("CZ / Chybný formát / nesmie začínať na 0,8,9");

            m.adr_psc = ucpsc.Text;
            }
        }
        catch (Exception e)
        {
          spr.Add(new Spr("Chybná hodnota", Trace.State.Error, e.Message, "Sídlo, psč"));
        }

      }
      // notice is always cleared, whatever ucnotice holds.
      m.notice = null;

      spr_child = spr.ToArray();
      // Warnings alone keep the result true.
      if (spr_child.Where(aaa => aaa.state > Trace.State.Warning).Count() > 0)
        return false;
      return true;
    }

    /// <summary>
    /// Reads the form without validation: empty boxes become null and a list with no usable
    /// selection gives null. Returns null when both id and name are empty. Unlike IsValid it reads
    /// sasub and notice from the controls, keeps id unpadded and reads the address whether or not
    /// adr_kost is set.
    /// </summary>
    internal Mjt GetMjt()
    {
      Mjt m = new Mjt(false);
      m.IsNull = false;
      Trim();

      m.id = ucico.Text.Length == 0 ? null : ucico.Text;
      m.name = ucnazov.Text.Length == 0 ? null : ucnazov.Text;
      if ((m.id == null) && (m.name == null))
        return null;

      m.fname = ucfname.Text.Length == 0 ? null : ucfname.Text;
      m.btitle = ucbtitle.Text.Length == 0 ? null : ucbtitle.Text;
      m.etitle = ucetitle.Text.Length == 0 ? null : ucetitle.Text;
      try
      {
        m.tpreos = (short)uctpreos.Box.GetCheckedItems_Int(false, true)[0];
      }
      catch
      {
        m.tpreos = null;
      }
      try
      {
        m.sasub = (short)ucsasub.Box.GetCheckedItems_Int(false, true)[0];
      }
      catch
      {
        m.sasub = null;
      }
      try
      {
        m.kost = (short)uckost.Box.GetCheckedItems_Int(false, true)[0];
      }
      catch
      {
        m.kost = null;
      }
      try
      {
        m.adr_kost = (short)uckost_adr.Box.GetCheckedItems_Int(false, true)[0];
      }
      catch
      {
        m.adr_kost = null;
      }
      m.adr_ul = uculica.Text.Length == 0 ? null : uculica.Text;
      m.adr_ms = ucmesto.Text.Length == 0 ? null : ucmesto.Text;
      m.adr_psc = ucpsc.Text.Length == 0 ? null : ucpsc.Text;
      m.notice = ucnotice.Text.Length == 0 ? null : ucnotice.Text;

      return m;
    }

    /// <summary>
    /// Turns empty strings into null and trims the rest; a whitespace-only value has non-zero
    /// length, so it becomes an empty string rather than null. Non-string members are untouched.
    /// </summary>
    internal static void SetNulls(Mjt m)
    {
      m.id = ((m.id == null) || (m.id.Length == 0)) ? null : m.id.Trim();
      m.name = ((m.name == null) || (m.name.Length == 0)) ? null : m.name.Trim();
      m.fname = ((m.fname == null) || (m.fname.Length == 0)) ? null : m.fname.Trim();
      m.btitle = ((m.btitle == null) || (m.btitle.Length == 0)) ? null : m.btitle.Trim();
      m.etitle = ((m.etitle == null) || (m.etitle.Length == 0)) ? null : m.etitle.Trim();
      m.adr_ul = ((m.adr_ul == null) || (m.adr_ul.Length == 0)) ? null : m.adr_ul.Trim();
      m.adr_ms = ((m.adr_ms == null) || (m.adr_ms.Length == 0)) ? null : m.adr_ms.Trim();
      m.adr_psc = ((m.adr_psc == null) || (m.adr_psc.Length == 0)) ? null : m.adr_psc.Trim();
      m.notice = ((m.notice == null) || (m.notice.Length == 0)) ? null : m.notice.Trim();
    }

    /// <summary>
    /// Forgets the loaded record, hides its icon and clears each box's OriginalText; the date
    /// pickers and their labels are left as they are.
    /// </summary>
    internal void ClearOriginText()
    {
      originalMjt = null;
      is_majitel_selected.Visible = false;
      ucetitle.OriginalText = null;
      ucbtitle.OriginalText = null;
      ucfname.OriginalText = null;
      ucsasub.OriginalText = null;

      uctpreos.OriginalText = null;
      uckost.OriginalText = null;
      ucnotice.OriginalText = null;
      ucnazov.OriginalText = null;
      ucpsc.OriginalText = null;
      uckost_adr.OriginalText = null;
      ucico.OriginalText = null;
      uculica.OriginalText = null;
      ucmesto.OriginalText = null;
    }

    /// <summary>
    /// Clears OriginalText on the same boxes and also resets both date pickers, ucod's MaxDate and
    /// the label colours, but keeps originalMjt and the icon.
    /// </summary>
    internal void ClearText()
    {
      ucetitle.OriginalText = null;
      ucbtitle.OriginalText = null;
      ucfname.OriginalText = null;
      ucsasub.OriginalText = null;

      uctpreos.OriginalText = null;
      uckost.OriginalText = null;
      ucnotice.OriginalText = null;
      ucnazov.OriginalText = null;
      ucpsc.OriginalText = null;
      uckost_adr.OriginalText = null;
      ucico.OriginalText = null;
      uculica.OriginalText = null;
      ucmesto.OriginalText = null;
      ucod.Box.MaxDate = DateTimePicker.MaximumDateTime;
      ucod.Text1 = null;
      ucdo.Text1 = null;
      od_lab.BackColor = SystemColors.Control;
      do_lab.BackColor = SystemColors.Control;
    }

    /// <summary>
    /// Trims every text box and collapses runs of spaces to one; the loop repeats because one
    /// Replace pass only halves a run, so four spaces become two, then one. ucnotice and ucico are
    /// only trimmed and keep inner spaces.
    /// </summary>
    internal void Trim()
    {
      ucetitle.Text = ucetitle.Text.Trim();
      while (ucetitle.Text.Contains("  "))
        ucetitle.Text = ucetitle.Text.Replace("  ", " ");

      ucbtitle.Text = ucbtitle.Text.Trim();
      while (ucbtitle.Text.Contains("  "))
        ucbtitle.Text = ucbtitle.Text.Replace("  ", " ");

      ucfname.Text = ucfname.Text.Trim();
      while (ucfname.Text.Contains("  "))
        ucfname.Text = ucfname.Text.Replace("  ", " ");

      ucnotice.Text = ucnotice.Text.Trim();

      ucnazov.Text = ucnazov.Text.Trim();
      while (ucnazov.Text.Contains("  "))
        ucnazov.Text = ucnazov.Text.Replace("  ", " ");

      ucpsc.Text = ucpsc.Text.Trim();
      while (ucpsc.Text.Contains("  "))
        ucpsc.Text = ucpsc.Text.Replace("  ", " ");

      ucico.Text = ucico.Text.Trim();

      uculica.Text = uculica.Text.Trim();
      while (uculica.Text.Contains("  "))
        uculica.Text = uculica.Text.Replace("  ", " ");

      ucmesto.Text = ucmesto.Text.Trim();
      while (ucmesto.Text.Contains("  "))
        ucmesto.Text = ucmesto.Text.Replace("  ", " ");
    }

    /// <summary>
    /// Switches uckost_adr between the kost_min and kost tables and swaps the button glyph; finally
    /// restores the cursor even if the table switch throws.
    /// </summary>
    internal void uckost_adr_all_CheckedChanged(object sender, EventArgs e)
    {
      try
      {
        Cursor.Current = Cursors.AppStarting;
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

    /// <summary>
    /// Same as uckost_adr_all_CheckedChanged, applied to uckost.
    /// </summary>
    internal void uckost_all_CheckedChanged(object sender, EventArgs e)
    {
      try
      {
        Cursor.Current = Cursors.AppStarting;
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
    }
}
