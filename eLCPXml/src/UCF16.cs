/*
 * Moves a share register between an F16 XML file and the in-memory CP structure of issuers (Emt),
 * issues (Ems), ownership groups (CPOwn) with their owner rows and share names, and persons (Mjt).
 * LoadToCP asks for a file, validates and deserializes it into eLCP and hands the F16 part to
 * ConvertToCP. SaveToF16 goes the other way through ConvertToMULTIREG and a save dialog. Records
 * without a database key get negative keys on load, and only positive keys are written on save, so
 * new records leave the file without a key. MergeCP joins several CP structures into one, keeping
 * the first issuer, issue or ownership group seen for each key.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Xml.Serialization;
using brariDex;
using System.Xml.Linq;

namespace eLCPXml
{
    /// <summary>
    /// Holds only static methods with no shared state, so each call works only on the objects
    /// passed to it.
    /// </summary>
    class UCF16
    {
        /*
        ***********************************************************************
        * funkcia zlúči všetky akcie do databázovej štruktúry
        ***********************************************************************
        */
        internal static CP MergeCP(CP[] cp, bool duplicate)
        {
            CP merge = new CP(false);
            
            // A null array gives an empty CP rather than null, so callers can always use the
            // result.
            if (cp == null) return merge;

            foreach (CP actcp in cp)
            {
                foreach (Emt act_emt in actcp.emt)
                {
                    Emt emt = null;
                    // First throws when no issuer with this key is in the merge yet, and the catch
                    // treats that as not found and adds it. So for a repeated issuer key the first
                    // CP in the array wins, and later ones only add their missing issues.
                    try { emt = merge.emt.Where(aaa => aaa.emt_key == act_emt.emt_key).First(); }
                    catch
                    {
                        // Without duplicate, the incoming object itself goes into the merge and is
                        // shared with the source CP; the issue loop below then compares that
                        // issuer's issues with themselves and adds nothing.
                        emt = (duplicate ? (Emt) act_emt.Duplicate() : act_emt);
                        merge.emt.Add(emt);
                    }

                    foreach (Ems ems in act_emt.ems)
                    {
                        // Issues are matched by ems_key only within the matched issuer; if the key
                        // is already present, the incoming issue is dropped.
                        try { emt.ems.Where(aaa => aaa.ems_key == ems.ems_key).First(); }
                        catch
                        {
                            emt.ems.Add((duplicate ? (Ems)ems.Duplicate() : ems));
                        }
                    }
                }
                // Persons are appended from every CP without any key check, unlike issuers, issues
                // and ownership groups.
                if (duplicate)
                    merge.mjt.AddRange(actcp.mjt.Select(aaa => (Mjt)aaa.Duplicate()));
                else
                    merge.mjt.AddRange(actcp.mjt.Select(aaa => aaa));

                foreach (CPOwn ccc in actcp.cpown)
                {
                    // Ownership groups are matched by GetOwnKey across the whole merge, not per
                    // issue; the first group with a given key is kept.
                    try { merge.cpown.Where(aaa => aaa.GetOwnKey() == ccc.GetOwnKey()).First(); }
                    catch
                    {
                        merge.cpown.Add((duplicate ? (CPOwn)ccc.Duplicate() : ccc));
                    }
                }
            }
            // Runs once, after all inputs are merged, with the same true argument that ConvertToCP
            // passes.
            CPShow.DeleteObsoleteMjt(merge, true);
            return merge;
        }

        /*
        ***********************************************************************
        * funkcia načíta XML súbor s akciami z F16
        ***********************************************************************
        */
        internal static CP LoadToCP(out String error, out Slz slz, ref Nullable<DateTime> backdate)
        {
            // Both outputs are set first, so every early return leaves them defined.
            error = "";
            slz = null;

            //v prvom rade vyberiem a načítam target súbor
            OpenFileDialog dlg = new OpenFileDialog();
            dlg.DefaultExt = "xml";
            dlg.FileName = "eLCP_F16";
            dlg.Title = "Vyberte vstupný súbor služby F16 (xml)";
            dlg.Multiselect = false;
            dlg.AddExtension = true;
            // A cancelled dialog returns null with error still empty, which is how a caller can
            // tell cancel from failure.
            if (DialogResult.OK != dlg.ShowDialog(Helper.DLG)) return null;

            String xmlpath = dlg.FileName;
            // ValidataXML fills error itself, so its message is returned unchanged.
            if (!Helper.ValidataXML(xmlpath, out error))
                return null;

            XDocument doc;
            try
            {
                // Parse failures are appended to error and end the load with null.
                doc = XDocument.Load(xmlpath, LoadOptions.SetLineInfo | LoadOptions.PreserveWhitespace);
            }
            catch (Exception e)
            {
                error += "Parsovanie XML dokumentu : Chyba\n  >>> " + e.Message; ;
                return null;
            }

            eLCP x = new eLCP();
            try
            {
                // Uses the same default namespace as SaveToF16, so a saved file reads back with
                // this serializer.
                XmlSerializer ser = new XmlSerializer(typeof(eLCP), "http://tempuri.org/eLCP.xsd");
                x = (eLCP)ser.Deserialize(doc.CreateReader());

                // A document that deserializes but has no F16 element is rejected here.
                if (x.F16 == null)
                {
                    error += "Vytváranie tried  (1) : Chyba\n  >>> Súbor neobsahuje službu F16";
                    return null;
                }
            }
            catch (Exception e)
            {
                // XmlSerializer usually wraps the real cause in an inner exception, so both
                // messages are reported.
                error += "Chyba\n  >>> " + e.Message + (e.InnerException == null ? "" : "  >>> " + e.InnerException.Message);
                return null;
            }

            //tu prevediem načítaný XML dokument do štruktúry databázovej tabuľky
            CP cp = null;
            try
            {
                cp = ConvertToCP(x.F16);

                if (x.Service != null)
                {
                    // The service header is optional: without it slz stays null. Each field whose
                    // Specified flag is false becomes null.
                    slz = new Slz(false);
                    slz.tm_slz = (x.Service.dateSpecified ? (DateTime?)x.Service.date : null);
                    // A pagina that is not a whole number, e.g. "12a", makes Convert throw and is
                    // stored as null instead of failing the load.
                    try { slz.pgn = x.Service.pagina == null ? null : (int?)Convert.ToInt32(x.Service.pagina); }
                    catch { slz.pgn = null; }
                    slz.slz_key = (x.Service.keySpecified ? (long?)x.Service.key : null);
                    slz.usr_key = (x.Service.ukeySpecified ? (int?)x.Service.ukey : null);
                    // slz_id is always set to the F16 constant, which SaveToF16 checks to write
                    // the service description.
                    slz.slz_id = ci.CID_F16;
                }

                // backdate changes only on this path; on any earlier error the caller's value is
                // kept.
                backdate = (x.F16.backdateSpecified ? (DateTime?) x.F16.backdate : null);


                //došli sme sem a nastali ešte prípady, kedy je IČO rovnaké ako GIIN (typ 28)
                if (cp.emt.Count() > 0)
                    cp.emt[0].id = UCCis.ICO(cp.emt[0].id, cp.emt[0].tpreos.Value);

                // Runs over all persons loaded from the file, after the issuer's id was adjusted
                // above.
                UCCis.SetICOLen(cp.mjt);
                return cp;
            }
            catch (Exception e)
            {
                // Errors from ConvertToCP or the ID adjustment end here; slz may already be filled
                // even though null is returned.
                error += "Vytváranie tried  (2) : Chyba\n  >>> " + e.Message;
                return null;
            }
        }






        /// <summary>
        /// konvertuje XML F16 data na databázové CP
        /// </summary>
        /// <param name="x">XML dokument</param>
        internal static CP ConvertToCP(eLCP_GT_MULTIREG x)
        {
            CP cp = new CP(false);
            long emsrow = 0;

            Emt emt = new Emt(false);
            // A missing issuer key becomes -1, which ConvertToMULTIREG will not write back. All
            // issues below copy this key as their emt_key.
            emt.emt_key = x.Issuer.keySpecified ? x.Issuer.key : -1;
            emt.id = x.Issuer.id;
            emt.name = x.Issuer.name;
            emt.kost = (short)x.Issuer.nationality;
            emt.tpreos = (short)x.Issuer.type;
            emt.internal_note = x.Issuer.note;
            // Particulars is optional; without it the address fields keep the Emt defaults.
            if (x.Issuer.Particulars != null)
            {
                emt.adr_kost = (short)x.Issuer.Particulars.AddressNation;
                emt.adr_ms = x.Issuer.Particulars.CityAddress;
                emt.adr_psc = x.Issuer.Particulars.Zip;
                emt.adr_ul = x.Issuer.Particulars.StreetAddress;
                emt.adr_psc = x.Issuer.Particulars.Zip;
            }
            cp.emt.Add(emt);

            // Without registrations the result has only the issuer, and DeleteObsoleteMjt is not
            // called.
            if (x.Registrations == null) return cp;

            // Counters for temporary negative keys. They are shared by all registrations, so no
            // two new records of one kind get the same key.
            long mjtrow = 0;
            long ownrow = 0;
            long cprow = 0;
            foreach (eLCP_GT_MULTIREGRegistrations reg in x.Registrations)
            {
                Ems ems = new Ems(false);
                ems.emt_key = emt.emt_key;
                // The pre-decrement makes keyless issues take -1, -2, ... in file order.
                ems.ems_key = (reg.Issue.keySpecified ? reg.Issue.key : --emsrow);
                ems.isin = reg.Issue.id;
                ems.hcp_lot = (reg.Issue.lotSpecified ? (int)reg.Issue.lot : (Int32?)null);
                ems.mnhd = (reg.Issue.nominal_valueSpecified ? reg.Issue.nominal_value : (decimal?)null);
                ems.mnhd_mena = reg.Issue.nominal_value_curr;
                ems.pocet = (reg.Issue.securities_countSpecified ? (Int64?)reg.Issue.securities_count : (Int64?)null);
                ems.internal_note = reg.Issue.note;
                cp.emt[0].ems.Add(ems);

                if (reg.Ownership != null)
                {
                    foreach (OwnershipType own in reg.Ownership)
                    {
                        CPOwn cpo = new CPOwn(false);
                        // Decremented once per group, so all owner rows of one keyless group share
                        // its own_key, e.g. -1 for the first group and -2 for the second.
                        ownrow--;
                        foreach (OwnerType onr in own.Owner)
                        {
                            CPRow Rcp = new CPRow(false);
                            Rcp.ems_key = ems.ems_key;
                            Rcp.own_key = (own.keySpecified ? own.key : ownrow);
                            // Each owner row gets its own negative cp_key, counted across the
                            // whole file.
                            Rcp.cp_key = --cprow;
                            // Every owner row of a group carries the group's full securities
                            // count; the owner's share is kept only as the portion text in
                            // pod_zlm.
                            Rcp.pocet = (long)own.securities_count;
                            Rcp.pod_zlm = onr.portion;
                            // The row and ConvertToCPAddMjt get the same key, either the file's
                            // person key or a new negative one, so the row refers to that person.
                            Rcp.mjt_key = (onr.keySpecified ? onr.key : --mjtrow);
                            UCB56.ConvertToCPAddMjt(cp, onr, Rcp.mjt_key, emt.emt_key);
                            if (onr.CoOwner != null)
                            {
                                // The co-owner takes its key from the same counter, so it never
                                // matches a keyless owner's key.
                                Rcp.mjt_key_bpsv = (onr.CoOwner.keySpecified ? onr.CoOwner.key : --mjtrow);
                                UCB56.ConvertToCPAddMjt(cp, onr.CoOwner, Rcp.mjt_key_bpsv, emt.emt_key);
                            }

                            cpo.cprow.Add(Rcp);
                        }

                        if (own.Shares != null)//očakáva sa ak je option
                        {
                            foreach (SharesTypeName share in own.Shares.Name)
                            {
                                CPCis cis = new CPCis(false);
                                cis.cis = share.Value;
                                // The deposit count is optional and stays null when the file omits
                                // it.
                                cis.hcp_pocet = (share.depSpecified ? (int)share.dep : (Int32?)null);
                                cpo.cis.Add(cis);
                            }
                        }
                        cp.cpown.Add(cpo);
                    }
                    // An issue is number-based if any of its groups lists share names. Otherwise
                    // it is count-based if it has no groups (e.g. an empty Ownership array) or
                    // some group has a positive count. Otherwise it has no count: two groups with
                    // count 0 and no names give typregcp_bez.
                    if (cp.cpown.Where(aaa => aaa.GetEmsKey() == ems.ems_key && aaa.cis.Count() > 0).Count() > 0)
                    {
                        ems.typregcp = ci.typregcp_cislo;
                    }
                    else if (cp.cpown.Where(aaa => aaa.GetEmsKey() == ems.ems_key).Count() == 0 || cp.cpown.Where(aaa => aaa.GetEmsKey() == ems.ems_key && aaa.GetPocetCP() > 0).Count() > 0)
                    {
                        ems.typregcp = ci.typregcp_pocet;
                    }
                    else
                    {
                        ems.typregcp = ci.typregcp_bez;
                    }
                }
                // With no holdings at all the issue is count-based, as above.
                else ems.typregcp = ci.typregcp_pocet;
            }
            // Cleans up the persons only after all registrations have added theirs.
            CPShow.DeleteObsoleteMjt(cp, true);
            return cp;
        }


        /*
        ***********************************************************************
        * funkcia uloží hlavičku a CP do XML dokumentu f16
        ***********************************************************************
        */
        internal static String SaveToF16(CP x, Slz slz, Nullable<DateTime> backdate)
        {
            //plnenie stromu pre input súbor
            eLCP outpXML = new eLCP();

            FileStream fs = null;
            // vytvorenie a plnenie stromu pre input súbor
            try
            {
                // No emt_key is passed, so only the first issuer of x is written, into a fresh
                // MULTIREG object.
                outpXML.F16 = ConvertToMULTIREG(x, null, null);
                if (backdate == null)
                    outpXML.F16.backdateSpecified = false;
                else
                {
                    outpXML.F16.backdateSpecified = true;
                    // Only the date part is written, so a backdate of 14:30 is saved as midnight
                    // of that day.
                    outpXML.F16.backdate = backdate.Value.Date;
                }
                if (slz != null)
                {
                    outpXML.Service = new ServiceType();
                    outpXML.Service.@short = "F16";
                    if (slz.tm_slz == null)
                        outpXML.Service.dateSpecified = false;
                    else
                    {
                        outpXML.Service.dateSpecified = true;
                        outpXML.Service.date = slz.tm_slz.Value;
                    }
                    // pagina is written as a decimal string, which Convert.ToInt32 in LoadToCP
                    // reads back.
                    if (slz.pgn == null) outpXML.Service.pagina = null;
                    else outpXML.Service.pagina = slz.pgn.ToString();

                    if (slz.slz_key == null)
                        outpXML.Service.keySpecified = false;
                    else
                    {
                        outpXML.Service.keySpecified = true;
                        outpXML.Service.key = slz.slz_key.Value;
                    }
                    if (slz.usr_key == null)
                        outpXML.Service.ukeySpecified = false;
                    else
                    {
                        outpXML.Service.ukeySpecified = true;
                        outpXML.Service.ukey = slz.usr_key.Value;
                    }
                    // The description is written only for the F16 service id, which LoadToCP
                    // always sets.
                    if (slz.slz_id == ci.CID_F16)
                        outpXML.Service.def = "F16 - Zoznam akcionárov listinných akcií na meno";
                }

            }
            catch (Exception e)
            {
                // Errors while building the tree return before any save dialog is shown.
                return "Vytváranie tried (1) Chyba\n  >>> " + e.Message;
            }

            // serializácia DOM stromu na disk do požadovaného XML súboru
            // Zobrazím ešte dialóg súboru, ktorý sa má ukladať
            try
            {
                // Uses the same default namespace as LoadToCP, so the saved file reads back.
                XmlSerializer xs = new XmlSerializer(typeof(eLCP), "http://tempuri.org/eLCP.xsd");
                SaveFileDialog sfd = new SaveFileDialog();
                sfd.DefaultExt = "xml";
                sfd.FileName = "eLCP_F16";
                sfd.Title = "Zadajte meno súboru pre uloženie výstupného súboru XML, služby F16";
                sfd.AddExtension = true;
                sfd.OverwritePrompt = true;
                // Cancel returns an empty string, just like success.
                if (DialogResult.OK != sfd.ShowDialog(Helper.DLG)) return "";
                // FileMode.Create overwrites an existing file; the dialog has already asked the
                // user about overwriting.
                fs = new FileStream(sfd.FileName, FileMode.Create);
                xs.Serialize(fs, outpXML);
                fs.Flush();
                fs.Close();
                return "";
            }
            catch (Exception e)
            {
                return "XML serializácia : Chyba\n  >>> " + e.Message;
            }
            finally
            {
                // Disposes the stream if an exception occurs between opening and closing; after
                // Close, Dispose does nothing more.
                if (fs != null) fs.Dispose();
            }
        }






        internal static eLCP_GT_MULTIREG ConvertToMULTIREG(CP x, Int64? emt_key, eLCP_GT_MULTIREG multireg)
        {
            // Returns null when there is nothing to write, instead of throwing.
            if (x == null || x.emt == null || x.emt.Count == 0) return null;

            Emt emt = x.emt[0];
            // With a key, First throws when no issuer matches, and the exception goes to the
            // caller.
            if (emt_key != null)
                emt = x.emt.Where(aaa => aaa.emt_key == emt_key).First();

            if (emt.ems == null) return null;

            eLCP_GT_MULTIREG obj = null;
            // When multireg is given, its Issuer and Registrations are replaced in place and the
            // same object is returned; its other fields are kept.
            if (multireg == null)
                obj = new eLCP_GT_MULTIREG();
            else
                obj = multireg;


            obj.Issuer = new IssuerType();
            // Only positive keys are written. The temporary negative keys from ConvertToCP, and -1
            // for a keyless issuer, are left out, so new records carry no key in the file.
            if (emt.emt_key > 0)
            {
                obj.Issuer.keySpecified = true;
                obj.Issuer.key = emt.emt_key.Value;
            }
            else obj.Issuer.keySpecified = false;
            obj.Issuer.id = emt.id;
            obj.Issuer.name = emt.name;
            // tpreos and kost must have values here, or .Value throws and the caller reports the
            // error.
            obj.Issuer.type = (byte)emt.tpreos.Value;
            obj.Issuer.nationality = (ushort)emt.kost.Value;
            obj.Issuer.note = emt.internal_note;

            // Particulars is written only when a city is set, and then adr_kost must have a value.
            if (emt.adr_ms != null)
            {
                obj.Issuer.Particulars = new PersonParticularsType();
                obj.Issuer.Particulars.AddressNation = (ushort)emt.adr_kost.Value;
                obj.Issuer.Particulars.CityAddress = emt.adr_ms;
                obj.Issuer.Particulars.StreetAddress = emt.adr_ul;
                obj.Issuer.Particulars.Zip = emt.adr_psc;
            }


            List<eLCP_GT_MULTIREGRegistrations> isslist = new List<eLCP_GT_MULTIREGRegistrations>();
            foreach (Ems ems in emt.ems)
            {
                eLCP_GT_MULTIREGRegistrations iss = new eLCP_GT_MULTIREGRegistrations();
                iss.Issue = new IssueType();
                if (ems.ems_key > 0)
                {
                    iss.Issue.keySpecified = true;
                    iss.Issue.key = ems.ems_key.Value;
                }
                else iss.Issue.keySpecified = false;
                iss.Issue.id = ems.isin;
                iss.Issue.nominal_value_curr = ems.mnhd_mena;
                iss.Issue.note = ems.internal_note;
                if (ems.mnhd != null)
                {
                    iss.Issue.nominal_value = ems.mnhd.Value;
                    iss.Issue.nominal_valueSpecified = true;
                }
                else iss.Issue.nominal_valueSpecified = false;

                if (ems.hcp_lot != null)
                {
                    iss.Issue.lot = (uint)ems.hcp_lot.Value;
                    iss.Issue.lotSpecified = true;
                }
                else iss.Issue.lotSpecified = false;
                if (ems.pocet != null)
                {
                    iss.Issue.securities_count = (ulong)ems.pocet.Value;
                    iss.Issue.securities_countSpecified = true;
                }
                else iss.Issue.securities_countSpecified = false;

                List<OwnershipType> ownlist = new List<OwnershipType>();
                ulong checkSecAll = 0;
                // Groups are looked up in the CP-wide list by this issue's key.
                foreach (CPOwn cpown in x.cpown.Where(aaa => aaa.GetEmsKey() == ems.ems_key))
                {
                    OwnershipType own = new OwnershipType();
                    if (cpown.GetOwnKey() > 0)
                    {
                        own.key = cpown.GetOwnKey().Value;
                        own.keySpecified = true;
                    }
                    else own.keySpecified = false;
                    // The group's count is taken from GetPocetCP and must not be null.
                    own.securities_count = (ulong)cpown.GetPocetCP().Value;
                    // Adds up the counts of all this issue's groups for the total written below.
                    checkSecAll += own.securities_count;

                    List<OwnerType> ownerlist = new List<OwnerType>();
                    foreach (CPRow cprow in cpown.cprow)
                    {
                        OwnerType owner = new OwnerType();
                        // A row without a portion is written as sole owner, "1/1".
                        owner.portion = (cprow.pod_zlm == null ? "1/1" : cprow.pod_zlm);
                        UCB56.ConvertToREGAddMjt(owner, x, cprow.mjt_key);
                        if (cprow.mjt_key_bpsv != null)
                        {
                            owner.CoOwner = new PersonType();
                            // The co-owner's person data is filled the same way as the owner's,
                            // from its own key.
                            UCB56.ConvertToREGAddMjt(owner.CoOwner, x, cprow.mjt_key_bpsv);
                        }

                        ownerlist.Add(owner);
                    }
                    own.Owner = ownerlist.ToArray();

                    // Shares is written only when the group has share names, matching ConvertToCP,
                    // which reads them only when present.
                    if (cpown.cis != null && cpown.cis.Count > 0)
                    {
                        own.Shares = new SharesType();
                        List<SharesTypeName> shnlist = new List<SharesTypeName>();
                        foreach (CPCis cis in cpown.cis)
                        {
                            SharesTypeName shn = new SharesTypeName();
                            shn.Value = cis.cis;
                            if (cis.hcp_pocet != null)
                            {
                                shn.dep = (uint)cis.hcp_pocet.Value;
                                shn.depSpecified = true;
                            }
                            else shn.depSpecified = false;
                            shnlist.Add(shn);
                        }
                        own.Shares.Name = shnlist.ToArray();
                    }

                    ownlist.Add(own);
                }
                iss.Ownership = ownlist.ToArray();
                // The registration total is the sum of its groups, e.g. groups of 100 and 50 give
                // 150, whatever ems.pocet says.
                iss.securities_count = checkSecAll;

                isslist.Add(iss);
            }
            // Issues are written in the order of emt.ems.
            obj.Registrations = isslist.ToArray();
            return obj;
        }
    }
}
