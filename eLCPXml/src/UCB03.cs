/*
 * Converts the B03 transfer service of an eLCP XML file to and from two parallel arrays of CP
 * objects. LoadToCP asks the user for a file, validates it, deserializes it and passes its B03
 * part to ConvertToCP. ConvertToCP makes one CP per transfer holding the target ownerships and a
 * matching CP holding the source ownership, so index q of both arrays describes the same transfer.
 * SaveToB03 runs the reverse path through ConvertToTRANS and writes the result to a file the user
 * picks. IsReadyForC02 checks whether such a pair holds exactly one transfer whose keys are all
 * positive.
 */
using brariDex;
using System;
using System.Collections.Generic;
using System.Data;
using System.Windows.Forms;
using System.Xml.Linq;
using System.Xml.Serialization;
using System.Linq;

namespace eLCPXml
{
    /// <summary>
    /// Static helpers only; no state is kept between calls, so every method works on the arrays it
    /// is given.
    /// </summary>
    class UCB03
    {
        /// <summary>
        /// Returns false if the dialog is cancelled, validation or parsing fails, B03 is absent or
        /// conversion fails. Each message is appended to whatever ValidataXML left in error. On
        /// success cp holds the target side and cp_old the source side, index-aligned.
        /// </summary>
        internal static bool LoadToCP(out string error, out CP[] cp, out CP[] cp_old)
        {
            error = "";
            cp = null;
            cp_old = null;
            OpenFileDialog dlg = new OpenFileDialog();
            dlg.DefaultExt = "xml";
            dlg.FileName = "eLCP_B03";
            dlg.Title = "Vyberte vstupný súbor služby B03 (xml)";
            dlg.Multiselect = false;
            dlg.AddExtension = true;
            // Cancelling returns false with error still empty, so a caller can tell a cancel from
            // a failure.
            if (DialogResult.OK != dlg.ShowDialog(Helper.DLG)) return false;
            // Schema validation runs on the file path before any parsing, and its message becomes
            // the prefix of later errors.
            if (!Helper.ValidataXML(dlg.FileName, out error)) return false;

            XDocument doc;
            try
            {
                // Parsing is a separate step so that a malformed file gets its own error text
                // instead of a serializer exception.
                doc = XDocument.Load(dlg.FileName, LoadOptions.PreserveWhitespace | LoadOptions.SetLineInfo);
            }
            catch (Exception e)
            {
                error = error + "Parsovanie XML dokumentu" + " : " + "Chyba" + "\n" + "  >>> " + e.Message;
                return false;
            }

            eLCP xl = new eLCP();
            try
            {
                // The namespace given here must match the file's default namespace, or
                // deserialization of the root element fails.
                XmlSerializer xs = new XmlSerializer(typeof(eLCP), "http://tempuri.org/eLCP.xsd");
                xl = (eLCP)xs.Deserialize(doc.CreateReader());
                // A file valid against the schema may carry another service instead, so a null B03
                // is reported rather than converted.
                if (xl.B03 == null)
                {
                    error = error + "Vytváranie tried  (1)" + " : " + "Chyba" + "\n" + "  >>> " + "Súbor neobsahuje službu B03";
                    return false;
                }
            }
            catch (Exception e)
            {
                // XmlSerializer wraps the real cause in an inner exception, so that message is
                // appended when present.
                error = error + "Chyba" + "\n" + "  >>> " + e.Message
                    + (e.InnerException == null ? "" : "  >>> " + e.InnerException.Message);
                return false;
            }

            try
            {
                if (!ConvertToCP(xl.B03, out cp, out cp_old))
                {
                    // Both outputs are cleared on failure so a caller never gets half-built
                    // arrays.
                    cp = null; cp_old = null;
                    return false;
                }
            }
            catch (Exception e)
            {
                error = error + "Vytváranie tried  (2)" + " : " + "Chyba" + "\n" + "  >>> " + e.Message;
                cp = null; cp_old = null;
                return false;
            }

            // Only the issuer id of the first source copy is rewritten by UCCis.ICO, using its
            // tpreos value.
            if (cp_old.Count() > 0 && cp_old[0].emt.Count() > 0)
                cp_old[0].emt[0].id =
                    UCCis.ICO(cp_old[0].emt[0].id, cp_old[0].emt[0].tpreos.Value);
            // SetICOLen is applied to the mjt list of every copy on both sides.
            for (int cpi = 0; cpi < cp_old.Count(); cpi++)
                UCCis.SetICOLen(cp_old[cpi].mjt);
            for (int cpi = 0; cpi < cp.Count(); cpi++)
                UCCis.SetICOLen(cp[cpi].mjt);
            return true;
        }

        /// <summary>
        /// Builds one issuer/issue template from the file and duplicates it into both copies of
        /// every transfer. Keys missing from the file are replaced by negative temporary keys from
        /// counters that are decremented before use, so they are unique within the call and never
        /// collide with the file's positive keys.
        /// </summary>
        internal static bool ConvertToCP(eLCP_GT_TRNS x, out CP[] cpc, out CP[] cpc_old)
        {
            cpc = null; cpc_old = null;
            List<CP> cpa = new List<CP>();
            List<CP> cpao = new List<CP>();

            Emt em = new Emt(false);
            // An absent key becomes -1; IsReadyForC02 later rejects any key below 1.
            em.emt_key = (x.Issuer.keySpecified) ? x.Issuer.key : -1;
            em.id = x.Issuer.id;
            em.name = x.Issuer.name;
            em.kost = (short)x.Issuer.nationality;
            em.tpreos = (short)x.Issuer.type;
            if (x.Issuer.Particulars != null)
            {
                em.adr_kost = (short)x.Issuer.Particulars.AddressNation;
                em.adr_ms = x.Issuer.Particulars.CityAddress;
                em.adr_psc = x.Issuer.Particulars.Zip;
                em.adr_ul = x.Issuer.Particulars.StreetAddress;
                em.adr_psc = x.Issuer.Particulars.Zip;
            }
            // Exactly one Ems is built, tied to the issuer through emt_key.
            em.ems.Add(new Ems(false));
            em.ems[0].emt_key = em.emt_key;
            em.ems[0].ems_key = (x.Issue.keySpecified) ? x.Issue.key : -1;
            em.ems[0].isin = x.Issue.id;
            // Each optional XML value becomes null when its Specified flag is false, and
            // ConvertToTRANS maps null back to an unset flag.
            em.ems[0].hcp_lot = (!x.Issue.lotSpecified) ? null : (int?)x.Issue.lot;
            em.ems[0].mnhd = (!x.Issue.nominal_valueSpecified) ? null : (decimal?)x.Issue.nominal_value;
            em.ems[0].mnhd_mena = x.Issue.nominal_value_curr;
            em.ems[0].pocet = (!x.Issue.securities_countSpecified) ? null : (long?)x.Issue.securities_count;
            long mjt_key = 0;
            long mjt_keybo = 0;
            // The keys are taken as long?, so a transfer or ownership without a negative key gives
            // null, which Min skips; with no negative key at all the start value stays 0, so new
            // temporary keys start at -1.
            try { mjt_key = x.Transfer.Min(aaa => aaa.Ownership_Source.Owner.Where(bbb => bbb.keySpecified && bbb.key < 0).Min(ccc => (long?)ccc.key)) ?? 0; }
            catch { }
            // Same search as above, over co-owners of the source ownership.
            try { mjt_keybo = x.Transfer.Min(aaa => aaa.Ownership_Source.Owner.Where(bbb => bbb.CoOwner != null && bbb.CoOwner.keySpecified && bbb.CoOwner.key < 0).Min(ccc => (long?)ccc.CoOwner.key)) ?? 0; }
            catch { }
            long mjt_key_b = 0;
            long mjt_keybo_b = 0;
            // Same search over owners of every target ownership; if an exception is thrown, for
            // example by a null collection, the catch leaves the start value at 0.
            try { mjt_key_b = x.Transfer.Min(aaa => aaa.Ownership_Target.Min(bbb => bbb.Owner.Where(ccc => ccc.keySpecified && ccc.key < 0).Min(ddd => (long?)ddd.key))) ?? 0; }
            catch { }
            try { mjt_keybo_b = x.Transfer.Min(aaa => aaa.Ownership_Target.Min(bbb => bbb.Owner.Where(ccc => ccc.CoOwner != null && ccc.CoOwner.keySpecified && ccc.CoOwner.key < 0).Min(ddd => (long?)ddd.CoOwner.key))) ?? 0; }
            catch { }
            // Taking the lowest of the four values lets new keys continue below every negative key
            // already in the file. Example: source owner key -3 and target co-owner key -5 give
            // mjt_key_both -5, so the first new key is -6.
            mjt_key = (mjt_key < mjt_keybo) ? mjt_key : mjt_keybo;
            mjt_key_b = (mjt_key_b < mjt_keybo_b) ? mjt_key_b : mjt_keybo_b;
            long mjt_key_both = (mjt_key < mjt_key_b) ? mjt_key : mjt_key_b;
            // Both counters start at 0 and are decremented before use, so the first generated
            // own_key and cp_key are -1.
            long own_key = 0;
            long cp_key = 0;
            foreach (var xt in x.Transfer)
            {
                // cpcx becomes the target-side copy and cpcxo the source-side copy; each gets its
                // own duplicate of the template.
                CP cpcx = new CP(false);
                CP cpcxo = new CP(false);
                cpcx.emt.Add((Emt)em.Duplicate());
                cpcxo.emt.Add((Emt)em.Duplicate());
                CPOwn cpo = new CPOwn(false);
                // One own_key per source ownership; with two target ownerships the first transfer
                // uses -1 for the source and -2, -3 for the targets.
                own_key--;
                foreach (var oa in xt.Ownership_Source.Owner)
                {
                    CPRow cpo1 = new CPRow(false);
                    cpo1.ems_key = em.ems[0].ems_key;
                    // All rows of one ownership share its own_key, taken from the file when
                    // present.
                    cpo1.own_key = xt.Ownership_Source.keySpecified ? xt.Ownership_Source.key : own_key;
                    cpo1.cp_key = --cp_key;
                    // The file key is kept when given, otherwise the next temporary key is taken.
                    cpo1.mjt_key = !oa.keySpecified ? --mjt_key_both : oa.key;
                    // Every row carries the whole ownership's securities count; the owner's
                    // portion is kept separately in pod_zlm.
                    cpo1.pocet = (long)xt.Ownership_Source.securities_count;
                    cpo1.pod_zlm = oa.portion;
                    // The owner with its key and the issuer key is passed to
                    // UCB56.ConvertToCPAddMjt for the source copy.
                    UCB56.ConvertToCPAddMjt(cpcxo, oa, cpo1.mjt_key, em.emt_key);
                    if (oa.CoOwner != null)
                    {
                        // A co-owner gets its own key, stored in mjt_key_bpsv and passed the same
                        // way.
                        cpo1.mjt_key_bpsv = !oa.CoOwner.keySpecified ? --mjt_key_both : oa.CoOwner.key;
                        UCB56.ConvertToCPAddMjt(cpcxo, oa.CoOwner, cpo1.mjt_key_bpsv, em.emt_key);
                    }
                    cpo.cprow.Add(cpo1);
                }
                if (xt.Ownership_Source.Shares != null)
                {
                    // Each share name becomes a CPCis; an absent dep attribute gives a null
                    // hcp_pocet.
                    foreach (var s in xt.Ownership_Source.Shares.Name)
                    {
                        CPCis xx = new CPCis(false);
                        xx.cis = s.Value; xx.hcp_pocet = (!s.depSpecified) ? null : (int?)s.dep;
                        cpo.cis.Add(xx);
                    }
                }
                // The registration type is settled once, from the first transfer, and then applies
                // to the shared issue and to all later copies; it is read from the source
                // ownership, added first.
                cpcxo.cpown.Add(cpo);
                if (em.ems[0].typregcp == null)
                {
                    // Share names on any source ownership give typregcp_cislo; otherwise a
                    // positive securities count gives typregcp_pocet; otherwise typregcp_bez.
                    if (cpcxo.cpown.Where(aaa => aaa.cis.Count() > 0).Count() > 0)
                        em.ems[0].typregcp = ci.typregcp_cislo;
                    else if (cpcxo.cpown.Count() == 0 || cpcxo.cpown.Where(aaa => aaa.GetPocetCP() > 0).Count() > 0)
                        em.ems[0].typregcp = ci.typregcp_pocet;
                    else
                        em.ems[0].typregcp = ci.typregcp_bez;
                    // Both copies were duplicated before the type was chosen, so the value is
                    // written into them explicitly.
                    cpcxo.emt[0].ems[0].typregcp = em.ems[0].typregcp;
                    cpcx.emt[0].ems[0].typregcp = em.ems[0].typregcp;
                }


                foreach (var o in xt.Ownership_Target)
                {
                    own_key--;
                    CPOwn cpocx = new CPOwn(false);
                    foreach (var oa in o.Owner)
                    {
                        CPRow cpo1 = new CPRow(false);
                        // The ems_key comes from the target copy, which holds the same value as
                        // the template.
                        cpo1.ems_key = cpcx.emt[0].ems[0].ems_key;
                        cpo1.own_key = o.keySpecified ? o.key : own_key;
                        cpo1.cp_key = --cp_key;
                        cpo1.mjt_key = !oa.keySpecified ? --mjt_key_both : oa.key;
                        // Each target ownership uses its own securities count, not the source's.
                        cpo1.pocet = (long)o.securities_count;
                        cpo1.pod_zlm = oa.portion;
                        UCB56.ConvertToCPAddMjt(cpcx, oa, cpo1.mjt_key, em.emt_key);
                        if (oa.CoOwner != null)
                        {
                            cpo1.mjt_key_bpsv = !oa.CoOwner.keySpecified ? --mjt_key_both : oa.CoOwner.key;
                            UCB56.ConvertToCPAddMjt(cpcx, oa.CoOwner, cpo1.mjt_key_bpsv, em.emt_key);
                        }
                        cpocx.cprow.Add(cpo1);
                    }
                    if (o.Shares != null)
                    {
                        foreach (var s in o.Shares.Name)
                        {
                            CPCis xx = new CPCis(false);
                            xx.cis = s.Value; xx.hcp_pocet = (!s.depSpecified) ? null : (int?)s.dep;
                            cpocx.cis.Add(xx);
                        }
                    }
                    cpcx.cpown.Add(cpocx);
                }
                // CPShow.DeleteObsoleteMjt is called with true on both copies before they are
                // stored.
                CPShow.DeleteObsoleteMjt(cpcxo, true);
                CPShow.DeleteObsoleteMjt(cpcx, true);
                cpa.Add(cpcx);
                cpao.Add(cpcxo);
            }

            // Both arrays have one element per transfer in file order, which ConvertToTRANS relies
            // on when pairing them by index.
            cpc = cpa.ToArray();
            cpc_old = cpao.ToArray();

            return true;
        }
        /// <summary>
        /// True only for one transfer whose sides each have one issuer with one issue, positive
        /// issuer and issue keys, no mjt key below 1, and at most one source ownership. Any
        /// temporary key left by ConvertToCP makes it false.
        /// </summary>
        internal static bool IsReadyForC02(CP[] cp, CP[] cpo)
        {
            if (cpo.Count() != 1 || cp.Count() != 1)
                return false;
            if (cp[0].emt == null || cp[0].emt.Count != 1 || cp[0].emt[0].ems == null || cp[0].emt[0].ems.Count != 1
                || cp[0].emt[0].emt_key < 1 || cp[0].emt[0].ems[0].ems_key < 1)
                return false;
            if (cp[0].mjt == null || cp[0].mjt.Where(aaa => aaa.mjt_key < 1).Count() != 0)
                return false;
            if (cpo[0].emt == null || cpo[0].emt.Count != 1 || cpo[0].emt[0].ems == null || cpo[0].emt[0].ems.Count != 1
                || cpo[0].emt[0].emt_key < 1 || cpo[0].emt[0].ems[0].ems_key < 1)
                return false;
            if (cpo[0].mjt == null || cpo[0].mjt.Where(aaa => aaa.mjt_key < 1).Count() != 0)
                return false;
            // Only the source side is limited to one ownership; the target side may hold any
            // number.
            if (cpo[0].cpown == null || cpo[0].cpown.Count() > 1)
                return false;
            return true;
        }

        /// <summary>
        /// Returns an empty string on success or cancel and an error text otherwise. Conversion
        /// runs before the dialog, so bad data is reported without asking for a file name.
        /// </summary>
        internal static string SaveToB03(CP[] x, CP[] xo)
        {
            eLCP xl = new eLCP();
            try
            {
                xl.B03 = ConvertToTRANS(x, xo);
            }
            catch (Exception e)
            {
                return "Vytváranie tried (1)" + " : " + "Chyba" + "\n" + "  >>> " + e.Message;
            }
            System.IO.FileStream fs = null;
            try
            {
                XmlSerializer xs = new XmlSerializer(typeof(eLCP), "http://tempuri.org/eLCP.xsd");
                SaveFileDialog dlg = new SaveFileDialog();
                dlg.DefaultExt = "xml";
                // The suggested name adds the issuer id and ISIN when present, e.g. id 123 and
                // ISIN ABC give eLCP_B03_123_ABC.
                dlg.FileName = "eLCP_B03"
                    + ((xo.Count() == 0 || xo[0].emt.Count() == 0) ?
                        "" : "_" + xo[0].emt[0].id + ((xo[0].emt[0].ems.Count() == 0) ?
                            "" : "_" + xo[0].emt[0].ems[0].isin));
                dlg.Title = "Zadajte meno súboru pre uloženie vstupného súboru XML, služby B03";
                dlg.AddExtension = true;
                dlg.OverwritePrompt = true;
                if (DialogResult.OK != dlg.ShowDialog(Helper.DLG)) return "";
                // FileMode.Create truncates an existing file; OverwritePrompt has already asked
                // the user to confirm.
                fs = new System.IO.FileStream(dlg.FileName, System.IO.FileMode.Create);
                xs.Serialize(fs, xl);
                fs.Flush();
                fs.Close();
                return "";
            }
            catch(Exception e)
            {
                return "XML serializácia" + " : " + "Chyba" + "\n" + "  >>> " + e.Message;
            }
            finally
            {
                // Dispose in finally releases the file even when Serialize throws before Close.
                if(fs != null) fs.Dispose();
            }
        }

        /// <summary>
        /// Inverse of ConvertToCP: issuer and issue come from the first source copy only, and each
        /// transfer pairs xl[q] with xol[q]. Throws on inconsistent input and returns null when
        /// either array is empty.
        /// </summary>
        internal static eLCP_GT_TRNS ConvertToTRANS(CP[] xl, CP[] xol)
        {
            if (xl == null || xl[0].emt == null || xl[0].emt.Count == 0 || xl[0].emt[0].ems == null || xl[0].emt[0].ems.Count == 0)
                throw new Exception("Chybné údaje prevodov (zmenené vlastníctva)");
            if (xol == null || xol[0].emt == null || xol[0].emt.Count == 0 || xol[0].emt[0].ems == null || xol[0].emt[0].ems.Count == 0)
                throw new Exception("Chybné údaje prevodov (pôvodné vlastníctva)");
            if (xl.Count() == 0 || xol.Count() == 0)
                return null;
            // Copies are paired by index, so unequal counts cannot be matched.
            if (xl.Count() != xol.Count())
                throw new Exception("Nie je zhodný počet prevodov");
            eLCP_GT_TRNS x = new eLCP_GT_TRNS();

            x.Issuer = new IssuerType();
            // Only positive keys are written; -1 and other temporary keys leave the key unset in
            // the XML.
            x.Issuer.keySpecified = (xol[0].emt[0].emt_key > 0) ? true : false;
            if (x.Issuer.keySpecified) x.Issuer.key = xol[0].emt[0].emt_key.Value;
            x.Issuer.id = xol[0].emt[0].id;
            x.Issuer.name = xol[0].emt[0].name;
            // tpreos and kost must have values here, or Value throws and SaveToB03 reports the
            // message.
            x.Issuer.type = (byte)xol[0].emt[0].tpreos.Value;
            x.Issuer.nationality = (ushort)xol[0].emt[0].kost.Value;
            // Particulars are written only when a city is set, and then adr_kost must have a
            // value.
            if (xol[0].emt[0].adr_ms != null)
            {
                x.Issuer.Particulars = new PersonParticularsType();
                x.Issuer.Particulars.AddressNation = (ushort)xol[0].emt[0].adr_kost.Value;
                x.Issuer.Particulars.CityAddress = xol[0].emt[0].adr_ms;
                x.Issuer.Particulars.StreetAddress = xol[0].emt[0].adr_ul;
                x.Issuer.Particulars.Zip = xol[0].emt[0].adr_psc;
            }

            x.Issue = new IssueType();
            x.Issue.keySpecified = (xol[0].emt[0].ems[0].ems_key > 0) ? true : false;
            if (x.Issue.keySpecified) x.Issue.key = xol[0].emt[0].ems[0].ems_key.Value;
            x.Issue.id = xol[0].emt[0].ems[0].isin;
            x.Issue.nominal_value_curr = xol[0].emt[0].ems[0].mnhd_mena;
            // Each nullable field sets both the value and its Specified flag, mirroring the load.
            if (xol[0].emt[0].ems[0].mnhd.HasValue)
            {
                x.Issue.nominal_value = xol[0].emt[0].ems[0].mnhd.Value;
                x.Issue.nominal_valueSpecified = true;
            }
            else x.Issue.nominal_valueSpecified = false;

            if (xol[0].emt[0].ems[0].hcp_lot.HasValue)
            {
                x.Issue.lot = (uint)xol[0].emt[0].ems[0].hcp_lot.Value;
                x.Issue.lotSpecified = true;
            }
            else x.Issue.lotSpecified = false;

            if (xol[0].emt[0].ems[0].pocet.HasValue)
            {
                x.Issue.securities_count = (ulong)xol[0].emt[0].ems[0].pocet.Value;
                x.Issue.securities_countSpecified = true;
            }
            else x.Issue.securities_countSpecified = false;

            List<eLCP_GT_TRNSTransfer> tr = new List<eLCP_GT_TRNSTransfer>();
            for (int q = 0; q < xl.Count(); q++)
            {
                eLCP_GT_TRNSTransfer xt = new eLCP_GT_TRNSTransfer();
                CP cpx = xl[q];
                CP cpxo = xol[q];
                OwnershipType ownpo = new OwnershipType();
                // Only the first source ownership is written; IsReadyForC02 allows at most one.
                CPOwn cpocx = cpxo.cpown[0];
                ownpo.keySpecified = (cpocx.GetOwnKey() > 0) ? true : false;
                if (ownpo.keySpecified) ownpo.key = cpocx.GetOwnKey().Value;
                // GetPocetCP must return a value, and it is cast to ulong.
                ownpo.securities_count = (ulong)cpocx.GetPocetCP().Value;
                List<OwnerType> otpoa = new List<OwnerType>();
                foreach (var cprow in cpocx.cprow)
                {
                    OwnerType ox = new OwnerType();
                    // A missing portion is written as "1/1".
                    ox.portion = cprow.pod_zlm ?? "1/1";
                    // Owner details are looked up by mjt_key in the same source copy the row came
                    // from.
                    UCB56.ConvertToREGAddMjt(ox, cpxo, cprow.mjt_key);
                    if (cprow.mjt_key_bpsv != null)
                    {
                        ox.CoOwner = new PersonType();
                        UCB56.ConvertToREGAddMjt(ox.CoOwner, cpxo, cprow.mjt_key_bpsv);
                    }
                    otpoa.Add(ox);
                }
                ownpo.Owner = otpoa.ToArray();
                // Shares are written only when the ownership has share names; otherwise the
                // element is omitted.
                if (cpocx.cis != null && cpocx.cis.Count > 0)
                {
                    ownpo.Shares = new SharesType();
                    List<SharesTypeName> spoa = new List<SharesTypeName>();
                    foreach (var sh in cpocx.cis)
                    {
                        SharesTypeName xx = new SharesTypeName();
                        xx.Value = sh.cis;
                        if (sh.hcp_pocet == null) xx.depSpecified = false;
                        else
                        {
                            xx.dep = (uint)sh.hcp_pocet;
                            xx.depSpecified = true;
                        }
                        spoa.Add(xx);
                    }
                    ownpo.Shares.Name = spoa.ToArray();
                }
                xt.Ownership_Source = ownpo;

                List<OwnershipType> otpa = new List<OwnershipType>();
                // Every target ownership of the q-th target copy becomes one Ownership_Target
                // entry.
                foreach (var ocx in cpx.cpown)
                {
                    OwnershipType optx = new OwnershipType();
                    optx.keySpecified = (ocx.GetOwnKey() > 0) ? true : false;
                    if (optx.keySpecified) optx.key = ocx.GetOwnKey().Value;
                    optx.securities_count = (ulong)ocx.GetPocetCP().Value;
                    List<OwnerType> otpax = new List<OwnerType>();
                    foreach (var cprow in ocx.cprow)
                    {
                        OwnerType ox = new OwnerType();
                        ox.portion = cprow.pod_zlm ?? "1/1";
                        // Target owners are looked up in the target copy, not in the source copy.
                        UCB56.ConvertToREGAddMjt(ox, cpx, cprow.mjt_key);
                        if (cprow.mjt_key_bpsv != null)
                        {
                            ox.CoOwner = new PersonType();
                            UCB56.ConvertToREGAddMjt(ox.CoOwner, cpx, cprow.mjt_key_bpsv);
                        }
                        otpax.Add(ox);
                    }
                    optx.Owner = otpax.ToArray();
                    if (ocx.cis != null && ocx.cis.Count > 0)
                    {
                        optx.Shares = new SharesType();
                        List<SharesTypeName> spoax = new List<SharesTypeName>();
                        foreach (var sh in ocx.cis)
                        {
                            SharesTypeName xx = new SharesTypeName();
                            xx.Value = sh.cis;
                            if (sh.hcp_pocet == null) xx.depSpecified = false;
                            else
                            {
                                xx.dep = (uint)sh.hcp_pocet;
                                xx.depSpecified = true;
                            }
                            spoax.Add(xx);
                        }
                        optx.Shares.Name = spoax.ToArray();
                    }
                    otpa.Add(optx);
                }
                xt.Ownership_Target = otpa.ToArray();
                tr.Add(xt);
            }
            x.Transfer = tr.ToArray();
            return x;
        }
    }
}
