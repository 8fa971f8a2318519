/*
 * Loads a B34 XML file chosen by the user into two `brariDex.CP` objects, one for the old
 * ownership state and one for the new, and writes such a pair back out as a B34 file. On load, the
 * file is validated, parsed and deserialized into `eLCP`. `ConvertToCP` then builds both objects
 * from the same issuer and issue, one `CPOwn` per change in each, so index i in `cp_old.cpown` and
 * `cp.cpown` describes the same change. `ConvertToCHNG` relies on that index pairing when it
 * rebuilds the change list for saving. `IsReadyForB33` reports whether every issuer, issue and
 * owner key in the pair is positive.
 */
using brariDex;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Xml.Linq;

namespace eLCPXml
{
    class UCB34
    { // LoadToCP
        /// <summary>
        /// Returns false with `error` still empty when the user cancels the dialog, and false with
        /// a message when any later step fails. On failure both `cp` and `cp_old` come back null.
        /// </summary>
        internal static bool LoadToCP(out string error, out brariDex.CP cp, out brariDex.CP cp_old)
        {
            error = "";
            cp = null;
            cp_old = null;
            OpenFileDialog dlgOpen = new OpenFileDialog();
            dlgOpen.DefaultExt = "xml";
            dlgOpen.FileName = "eLCP_B34";
            dlgOpen.Title = "Vyberte vstupný súbor služby B34 (xml)";
            dlgOpen.Multiselect = false;
            dlgOpen.AddExtension = true;
            // A cancelled dialog ends here before `error` gets any text, which is how a caller can
            // tell a cancel from a failure.
            if (System.Windows.Forms.DialogResult.OK != dlgOpen.ShowDialog(Helper.DLG)) return false;
            //
            if (!Helper.ValidataXML(dlgOpen.FileName, out error)) return false;
            //
            XDocument doc;
            eLCP x;
            try
            {
                // Line info is kept on the parsed document, so positions remain available to the
                // reader created from it below.
                doc = XDocument.Load(dlgOpen.FileName, LoadOptions.PreserveWhitespace | LoadOptions.SetLineInfo);
            }
            catch (Exception ex)
            {
                error += "Parsovanie XML dokumentu : Chyba\n  >>> " + ex.Message;
                return false;
            }
            x = new eLCP();
            try
            {
                // The default namespace passed here must match the namespace of the document's
                // elements, or the serializer rejects the root and the catch below reports the
                // message.
                System.Xml.Serialization.XmlSerializer ser = new System.Xml.Serialization.XmlSerializer(typeof(eLCP), "http://tempuri.org/eLCP.xsd");
                x = (eLCP)ser.Deserialize(doc.CreateReader());
                // The deserialized root may carry no B34 element. That case is reported as an
                // error rather than passed on as null to the conversion.
                if (x.B34 == null)
                {
                    error += "Vytváranie tried  (1) : Chyba\n  >>> Súbor neobsahuje službu B34";
                    return false;
                }
            }
            catch (Exception ex)
            {
                // The inner exception message is appended because deserialization errors usually
                // carry the useful detail there.
                error += "Chyba\n  >>> " + ex.Message + (ex.InnerException == null ? "" : "  >>> " + ex.InnerException.Message);
                return false;
            }

            try
            {
                // `ConvertToCP` as shown returns only true, so in practice failures arrive as
                // exceptions caught below.
                if (!ConvertToCP(x.B34, out cp, out cp_old))
                {
                    cp = null;
                    cp_old = null;
                    return false;
                }
            }
            catch(Exception ex)
            {
                error += "Vytváranie tried  (2) : Chyba\n  >>> " + ex.Message;
                cp = null;
                cp_old = null;
                return false;
            }

            // Replaces the old issuer id with a value computed by `UCCis.ICO` from the new issuer
            // id and the old issuer type.
            if (cp_old.emt.Count() > 0) cp_old.emt[0].id = UCCis.ICO(cp.emt[0].id, cp_old.emt[0].tpreos.Value);

            // Both owner lists get the same adjustment, so the old and new states stay comparable.
            UCCis.SetICOLen(cp.mjt);
            UCCis.SetICOLen(cp_old.mjt);

            return true;
        }

        // v eLCP.cs > public partial class eLCP_GT_CHNG 
        // ConvertToCP
        static internal bool ConvertToCP(eLCP_GT_CHNG x, out brariDex.CP cp, out brariDex.CP cp_old)
        {
            // Builds two parallel states from one B34 change record. `cp_old` gets the
            // `Ownership_OLD` side of each change and `cp` gets the `Ownership_NEW` side.
            cp = new brariDex.CP(false);
            cp_old = new brariDex.CP(false);

            brariDex.Emt emt = new brariDex.Emt(false);
            // An issuer without a key gets -1, a non-positive key that `IsReadyForB33` rejects and
            // `ConvertToCHNG` omits when writing.
            emt.emt_key = x.Issuer.keySpecified ? x.Issuer.key : -1;
            emt.id = x.Issuer.id;
            emt.name = x.Issuer.name;
            emt.kost = (short)x.Issuer.nationality;
            emt.tpreos = (short)x.Issuer.type;

            if (x.Issuer.Particulars != null)
            {
                emt.adr_kost = (short)x.Issuer.Particulars.AddressNation;
                emt.adr_ms = x.Issuer.Particulars.CityAddress;
                emt.adr_psc = x.Issuer.Particulars.Zip;
                emt.adr_ul = x.Issuer.Particulars.StreetAddress;
                emt.adr_psc = x.Issuer.Particulars.Zip;
            }

            // Exactly one issue is attached under the issuer. Its key falls back to -1 the same
            // way as the issuer's key.
            emt.ems.Add(new brariDex.Ems(false));
            emt.ems[0].emt_key = emt.emt_key;
            emt.ems[0].ems_key = x.Issue.keySpecified ? x.Issue.key : -1;
            emt.ems[0].isin = x.Issue.id;
            emt.ems[0].hcp_lot = x.Issue.lotSpecified ? (int?)x.Issue.lot : null;
            emt.ems[0].mnhd = x.Issue.nominal_valueSpecified ? (decimal?)x.Issue.nominal_value : null;
            emt.ems[0].mnhd_mena = x.Issue.nominal_value_curr;
            emt.ems[0].pocet = x.Issue.securities_countSpecified ? (long?)x.Issue.securities_count : null;

            // The built issuer goes into the old state, and the result of `Duplicate()` goes into
            // the new state.
            cp_old.emt.Add(emt);
            cp.emt.Add((brariDex.Emt)(emt.Duplicate()));

            // najdenie najmensieho negativneho mjt_kľúča (potrebné pre vytvárania záporných klúčov) 
            long mj = 0; // OLD : majitelia
            long mj2 = 0; // OLD : bpsv
            try
            {
                // The keys are taken as long?, so a change whose OLD owners carry no negative key
                // gives null, which Min skips; mj stays 0 only when no change has one.
                mj = x.Change.Min(aaa => aaa.Ownership_OLD.Owner.Where(bbb => bbb.keySpecified && bbb.key < 0).Min(
                    ccc => (long?)ccc.key)) ?? 0;
            }
            catch { }
            try
            {
                // Same rule for the OLD co-owner keys.
                mj2 = x.Change.Min(aaa => aaa.Ownership_OLD.Owner.Where(bbb =>
                bbb.CoOwner != null && bbb.CoOwner.keySpecified && bbb.CoOwner.key < 0).Min(ccc => (long?)ccc.CoOwner.key)) ?? 0;
            }
            catch { }
            long mj3 = 0; // NEW : majitelia
            long mj4 = 0; // NEW : bpsv
            try
            {
                mj3 = x.Change.Min(aaa => aaa.Ownership_NEW.Owner.Where(bbb => bbb.keySpecified && bbb.key < 0).Min(
                    ccc => (long?)ccc.key)) ?? 0;
            }
            catch { }
            try
            {
                mj4 = x.Change.Min(aaa => aaa.Ownership_NEW.Owner.Where(bbb =>
                bbb.CoOwner != null && bbb.CoOwner.keySpecified && bbb.CoOwner.key < 0).Min(ccc => (long?)ccc.CoOwner.key)) ?? 0;
            }
            catch { }
            // Merges the four minima into the lowest negative owner key found anywhere. For
            // example, OLD owners at -2, OLD co-owners at -5 and NEW owners at -3 give mj5 = -5,
            // so the first generated key is -6 and the next is -7.
            mj = ((mj < mj2) ? mj : mj2);
            mj3 = ((mj3 < mj4) ? mj3 : mj4);
            long mj5 = ((mj < mj3) ? mj : mj3);
            long own_key = 0;
            long cp_key = 0;
            //
            foreach (eLCP_GT_CHNGChange ch in x.Change)
            {
                // One `CPOwn` is created per change for the old state here and one for the new
                // state below. Both are appended in change order, which keeps the two `cpown`
                // lists index-aligned.
                brariDex.CPOwn cp_o = new brariDex.CPOwn(false);
                // NEW / OLD : vlastníctvo
                own_key--;
                foreach (OwnerType own in ch.Ownership_OLD.Owner)
                {
                    brariDex.CPRow row = new brariDex.CPRow(false);
                    row.ems_key = cp_old.emt[0].ems[0].ems_key;
                    // An ownership without its own key takes the per-change counter value. Its OLD
                    // and NEW rows get the same fallback, for example -2 for both sides of the
                    // second change.
                    row.own_key = ch.Ownership_OLD.keySpecified ? ch.Ownership_OLD.key : own_key;
                    // `cp_key` keeps decreasing across all rows of both sides and all changes.
                    // With one old and one new owner per change, the first change gives -1 and -2
                    // and the second gives -3 and -4.
                    row.cp_key = --cp_key;
                    // Unkeyed owners get keys below every negative key present in the file,
                    // because `mj5` started at the file's minimum and is pre-decremented.
                    row.mjt_key = own.keySpecified ? own.key : --mj5;
                    // Every row of an ownership carries the ownership's total securities count,
                    // not a per-owner share. The share is held separately in `pod_zlm`.
                    row.pocet = (long)ch.Ownership_OLD.securities_count;
                    row.pod_zlm = own.portion;
                    // Registers the owner under `row.mjt_key` in the old state's owner list, tied
                    // to the issuer key.
                    UCB56.ConvertToCPAddMjt(cp_old, own, row.mjt_key, emt.emt_key);
                    if (own.CoOwner != null)
                    {
                        // A co-owner gets its own key from the same sequence, so owner and
                        // co-owner keys never coincide when both are generated.
                        row.mjt_key_bpsv = own.CoOwner.keySpecified ? own.CoOwner.key : --mj5;
                        UCB56.ConvertToCPAddMjt(cp_old, own.CoOwner, row.mjt_key_bpsv, emt.emt_key);
                    }
                    cp_o.cprow.Add(row);
                }
                // Shares are optional. Each share name becomes a `CPCis` entry, with its `dep`
                // count only when the file specifies one.
                if (ch.Ownership_OLD.Shares != null)
                {
                    foreach (SharesTypeName nam in ch.Ownership_OLD.Shares.Name)
                    {
                        brariDex.CPCis cis = new brariDex.CPCis(false);
                        cis.cis = nam.Value;
                        cis.hcp_pocet = nam.depSpecified ? (int?)nam.dep : null;
                        cp_o.cis.Add(cis);
                    }
                }
                cp_old.cpown.Add(cp_o);

                //
                brariDex.CPOwn cp_n = new brariDex.CPOwn(false);
                foreach (OwnerType own in ch.Ownership_NEW.Owner)
                {
                    brariDex.CPRow row = new brariDex.CPRow(false);
                    row.ems_key = cp.emt[0].ems[0].ems_key;
                    // Uses the same fallback `own_key` as the OLD side of this change, so both
                    // sides keep the same ownership key. `ConvertToCHNG` later checks this by
                    // index.
                    row.own_key = ch.Ownership_NEW.keySpecified ? ch.Ownership_NEW.key : own_key;
                    row.cp_key = --cp_key;
                    row.mjt_key = own.keySpecified ? own.key : --mj5;
                    row.pocet = (long)ch.Ownership_NEW.securities_count;
                    row.pod_zlm = own.portion;
                    // Same registration as on the OLD side, but into the new state's owner list.
                    UCB56.ConvertToCPAddMjt(cp, own, row.mjt_key, emt.emt_key);
                    if (own.CoOwner != null)
                    {
                        row.mjt_key_bpsv = own.CoOwner.keySpecified ? own.CoOwner.key : --mj5;
                        UCB56.ConvertToCPAddMjt(cp, own.CoOwner, row.mjt_key_bpsv, emt.emt_key);
                    }
                    cp_n.cprow.Add(row);
                }
                if (ch.Ownership_NEW.Shares != null)
                {
                    foreach (SharesTypeName nam in ch.Ownership_NEW.Shares.Name)
                    {
                        brariDex.CPCis cis = new brariDex.CPCis(false);
                        cis.cis = nam.Value;
                        cis.hcp_pocet = nam.depSpecified ? (int?)nam.dep : null;
                        cp_n.cis.Add(cis);
                    }
                }
                cp.cpown.Add(cp_n);
            }

            // The registration type is decided from the OLD ownerships only and applied to both
            // states. If any old ownership lists share numbers, the type is `typregcp_cislo`. If
            // there are no ownerships, or any has a positive `GetPocetCP`, it is `typregcp_pocet`.
            // Otherwise it is `typregcp_bez`.
            if (cp_old.cpown.Where(aaa => aaa.cis.Count() > 0).Count() > 0)
            {
                cp_old.emt[0].ems[0].typregcp = brariDex.ci.typregcp_cislo;
                cp.emt[0].ems[0].typregcp = brariDex.ci.typregcp_cislo;
            }
            else if (cp_old.cpown.Count() == 0 || cp_old.cpown.Where(aaa => aaa.GetPocetCP() > 0).Count() > 0)
            {
                cp_old.emt[0].ems[0].typregcp = brariDex.ci.typregcp_pocet;
                cp.emt[0].ems[0].typregcp = brariDex.ci.typregcp_pocet;
            }
            else
            {
                cp_old.emt[0].ems[0].typregcp = brariDex.ci.typregcp_bez;
                cp.emt[0].ems[0].typregcp = brariDex.ci.typregcp_bez;
            }

            // Zmaze nepouzite mnozstnia (bez kusovnikov, cislami.)
            CPShow.DeleteObsoleteMjt(cp_old, true);
            // Both states are pruned with the same flag, after all rows and owners have been
            // added.
            CPShow.DeleteObsoleteMjt(cp, true);

            return true;
        }


        // IsReadyForB33        
        static internal bool IsReadyForB33(brariDex.CP cp, brariDex.CP cpo)
        {
            // True only when each state holds exactly one issuer with exactly one issue, both keys
            // are at least 1, and no owner key is below 1. A generated negative key or a -1
            // fallback from `ConvertToCP` therefore makes the pair not ready, as does a null owner
            // list.
            if (cp.emt == null || cp.emt.Count != 1 || cp.emt[0].ems == null || cp.emt[0].ems.Count != 1 ||
                   (cp.emt[0].emt_key < 1 || cp.emt[0].ems[0].ems_key < 1)) return false;
            if (cp.mjt == null || cp.mjt.Where(aaa => aaa.mjt_key < 1).Count() != 0) return false;
            if (cpo.emt == null || cpo.emt.Count != 1 || cpo.emt[0].ems == null || cpo.emt[0].ems.Count != 1 ||
                   (cpo.emt[0].emt_key < 1 || cpo.emt[0].ems[0].ems_key < 1)) return false;
            if (cpo.mjt == null || cpo.mjt.Where(aaa => aaa.mjt_key < 1).Count() != 0) return false;
            return true;
        }
        
        // SaveToB34
        internal static string SaveToB34(brariDex.CP x, brariDex.CP xo)
        {
            // Returns an empty string on success and also when the save dialog is cancelled. Any
            // other result is an error message.
            eLCP eLCP = new eLCP();
            FileStream writer = null;
            try
            {
                // Exceptions from the consistency check surface here as the error text, and so does
                // a pair of records that do not match.
                eLCP.B34 = ConvertToCHNG(x, xo);
                // A null result means the two states differ in ownership count, issuer key or
                // issue key, or one of them lacks an issuer or issue. That case is turned into the
                // same error path as an exception.
                if (eLCP.B34 == null) throw new Exception("Pôvodné a zmenené údaje nemajú rovnaký počet vlastníctiev, emitenta alebo emisiu");
            }
            catch (Exception ex)
            {
                return "Vytváranie tried (1) : Chyba\n  >>> " + ex.Message;
            }

            try
            {
                System.Xml.Serialization.XmlSerializer ser = new System.Xml.Serialization.XmlSerializer(typeof(eLCP), "http://tempuri.org/eLCP.xsd");
                SaveFileDialog dlgSave = new SaveFileDialog();
                dlgSave.DefaultExt = "xml";
                // The suggested name adds the old issuer id and the ISIN of its first issue when
                // present, giving `eLCP_B34_<id>_<isin>`.
                dlgSave.FileName = "eLCP_B34" + (xo.emt.Count == 0 ? "" : "_" + xo.emt[0].id + (xo.emt[0].ems.Count == 0 ? "" : "_" + xo.emt[0].ems[0].isin));
                dlgSave.Title = "Zadajte meno súboru pre uloženie vstupného súboru XML, služby B34";
                dlgSave.AddExtension = true;
                dlgSave.OverwritePrompt = true;
                if (DialogResult.OK != dlgSave.ShowDialog(Helper.DLG))
                    return "";
                // `FileMode.Create` truncates an existing file. The overwrite prompt above has
                // already confirmed the replacement.
                writer = new FileStream(dlgSave.FileName, FileMode.Create);
                ser.Serialize(writer, eLCP);
                writer.Flush();
                writer.Close();
                return "";
            }
            catch (Exception ex)
            {
                return "XML serializácia : Chyba\n  >>> " + ex.Message;
            }
            finally
            {
                // Releases the file handle when `Serialize` throws before `Close` is reached.
                if (writer != null) writer.Dispose();
            }
        }

        // v eLCP.cs > public partial class eLCP_GT_CHNG 
        // ConvertToCHNG
        static internal eLCP_GT_CHNG ConvertToCHNG(brariDex.CP x, brariDex.CP xo)
        {
            // Returns null, rather than throwing, when either state lacks an issuer or an issue.
            if (x == null || x.emt == null || x.emt.Count == 0 || x.emt[0].ems == null || x.emt[0].ems.Count == 0) return null;
            if (xo == null || xo.emt == null || xo.emt.Count == 0 || xo.emt[0].ems == null || xo.emt[0].ems.Count == 0) return null;
            // A mismatch in ownership count or in issuer or issue key returns null instead of
            // throwing. The caller then reports it and writes no file.
            if (x.cpown.Count != xo.cpown.Count || x.emt[0].emt_key != xo.emt[0].emt_key || x.emt[0].ems[0].ems_key != xo.emt[0].ems[0].ems_key) return null;
            // check..
            for (int i = 0; i < x.cpown.Count; i++)
            {
                // Ownerships are paired by position, so each pair must carry the same ownership
                // key. A mismatch throws, and `SaveToB34` reports the message.
                if (x.cpown[i].GetOwnKey() != xo.cpown[i].GetOwnKey()) throw new Exception("Chybné údaje prevodov (sú špecifikované interné údaje, ako po vykonaní služby)");
            }

            eLCP_GT_CHNG xml = new eLCP_GT_CHNG();
            // IssuerType
            xml.Issuer = new IssuerType();
            // Only positive keys are written. Negative or zero keys, such as the placeholders
            // generated on load, leave `keySpecified` false so the key element is omitted.
            if (xo.emt[0].emt_key > 0) { xml.Issuer.keySpecified = true; xml.Issuer.key = (long)xo.emt[0].emt_key; }
            else xml.Issuer.keySpecified = false;
            xml.Issuer.id = xo.emt[0].id; // ICO
            xml.Issuer.name = xo.emt[0].name;
            // Type and nationality come from the new state, while the issuer key, id, name and
            // address come from the old state.
            xml.Issuer.type = (byte)x.emt[0].tpreos; // 1-5
            xml.Issuer.nationality = (ushort)x.emt[0].kost;
            // The address block is written only when the old issuer has a city. Otherwise
            // `Particulars` stays null.
            if (xo.emt[0].adr_ms != null)
            {
                // PersonParticularsType
                xml.Issuer.Particulars = new PersonParticularsType();
                xml.Issuer.Particulars.AddressNation = (ushort)xo.emt[0].adr_kost;
                xml.Issuer.Particulars.CityAddress = xo.emt[0].adr_ms;
                xml.Issuer.Particulars.StreetAddress = xo.emt[0].adr_ul;
                xml.Issuer.Particulars.Zip = xo.emt[0].adr_psc;
            }

            //IssueType
            xml.Issue = new IssueType();
            if (xo.emt[0].ems[0].ems_key > 0) { xml.Issue.keySpecified = true; xml.Issue.key = (long)xo.emt[0].ems[0].ems_key; }
            else xml.Issue.keySpecified = false;
            xml.Issue.id = xo.emt[0].ems[0].isin;
            xml.Issue.nominal_value_curr = xo.emt[0].ems[0].mnhd_mena;
            // Each optional issue value is written with its `Specified` flag set only when the
            // value is non-null, so absent values are left out of the XML.
            if (xo.emt[0].ems[0].mnhd != null)
            {
                xml.Issue.nominal_value = (decimal)xo.emt[0].ems[0].mnhd;
                xml.Issue.nominal_valueSpecified = true;
            }
            else xml.Issue.nominal_valueSpecified = false;
            if (xo.emt[0].ems[0].hcp_lot != null)
            {
                xml.Issue.lot = (uint)xo.emt[0].ems[0].hcp_lot;
                xml.Issue.lotSpecified = true;
            }
            else xml.Issue.lotSpecified = false;
            if (xo.emt[0].ems[0].pocet != null)
            {
                xml.Issue.securities_count = (ulong)xo.emt[0].ems[0].pocet;
                xml.Issue.securities_countSpecified = true;
            }
            else xml.Issue.securities_countSpecified = false;

            List<OwnershipType> chx = new List<OwnershipType>();
            // NEW
            foreach (brariDex.CPOwn own in x.cpown)
            {
                OwnershipType oo = new OwnershipType();
                if (own.GetOwnKey() > 0) { oo.key = (long)own.GetOwnKey(); oo.keySpecified = true; }
                else oo.keySpecified = false;
                // The ownership's count comes from `GetPocetCP` and is cast to `ulong` for the
                // schema type.
                oo.securities_count = (ulong)own.GetPocetCP();
                List<OwnerType> oos = new List<OwnerType>();
                foreach (brariDex.CPRow row in own.cprow)
                {
                    OwnerType item = new OwnerType();
                    // A row without a share fraction is written as full ownership, "1/1".
                    item.portion = row.pod_zlm == null ? "1/1" : row.pod_zlm;
                    // Owner details are looked up by key in the new state's owner list.
                    UCB56.ConvertToREGAddMjt(item, x, row.mjt_key);
                    if (row.mjt_key_bpsv != null)
                    {
                        item.CoOwner = new PersonType();
                        UCB56.ConvertToREGAddMjt(item.CoOwner, x, row.mjt_key_bpsv);
                    }
                    oos.Add(item);
                }
                oo.Owner = oos.ToArray();
                // `Shares` is created only when the ownership has at least one `cis` entry, so an
                // empty list writes no `Shares` element.
                if (own.cis != null && own.cis.Count > 0)
                {
                    oo.Shares = new SharesType();
                    List<SharesTypeName> cm = new List<SharesTypeName>();
                    foreach (brariDex.CPCis cis in own.cis)
                    {
                        SharesTypeName cm_item = new SharesTypeName();
                        cm_item.Value = cis.cis;
                        if (cis.hcp_pocet != null) { cm_item.dep = (uint)cis.hcp_pocet; cm_item.depSpecified = true; }
                        else cm_item.depSpecified = false;
                        cm.Add(cm_item);
                    }
                    oo.Shares.Name = cm.ToArray();
                }
                chx.Add(oo);
            }
            // OLD
            List<OwnershipType> cho = new List<OwnershipType>();
            foreach (brariDex.CPOwn own in xo.cpown)
            {
                OwnershipType oo = new OwnershipType();
                if (own.GetOwnKey() > 0) { oo.key = (long)own.GetOwnKey(); oo.keySpecified = true; }
                else oo.keySpecified = false;
                oo.securities_count = (ulong)own.GetPocetCP();
                List<OwnerType> oos = new List<OwnerType>();
                foreach (brariDex.CPRow row in own.cprow)
                {
                    OwnerType item = new OwnerType();
                    item.portion = row.pod_zlm == null ? "1/1" : row.pod_zlm;
                    // OLD owners are resolved against the old state's owner list, not the new one.
                    UCB56.ConvertToREGAddMjt(item, xo, row.mjt_key);
                    if (row.mjt_key_bpsv != null)
                    {
                        item.CoOwner = new PersonType();
                        UCB56.ConvertToREGAddMjt(item.CoOwner, xo, row.mjt_key_bpsv);
                    }
                    oos.Add(item);
                }
                oo.Owner = oos.ToArray();
                if (own.cis != null && own.cis.Count > 0)
                {
                    oo.Shares = new SharesType();
                    List<SharesTypeName> cm = new List<SharesTypeName>();
                    foreach (brariDex.CPCis cis in own.cis)
                    {
                        SharesTypeName cm_item = new SharesTypeName();
                        cm_item.Value = cis.cis;
                        if (cis.hcp_pocet != null) { cm_item.dep = (uint)cis.hcp_pocet; cm_item.depSpecified = true; }
                        else cm_item.depSpecified = false;
                        cm.Add(cm_item);
                    }
                    oo.Shares.Name = cm.ToArray();
                }
                cho.Add(oo);
            }
            // change
            List<eLCP_GT_CHNGChange> chg = new List<eLCP_GT_CHNGChange>();
            // Pairs NEW and OLD ownerships by index. The two lists have equal length because of
            // the `cpown` count check at the top.
            for (int i = 0; i < chx.Count; i++)
            {
                eLCP_GT_CHNGChange ch = new eLCP_GT_CHNGChange();
                ch.Ownership_NEW = chx.ElementAt(i); ch.Ownership_OLD = cho.ElementAt(i);
                chg.Add(ch);
            }
            //
            xml.Change = chg.ToArray();
            return xml;
        }
    }
#pragma warning restore CS1591 // Chýbajúci komentár k verejne viditeľnému typu alebo členu
}
