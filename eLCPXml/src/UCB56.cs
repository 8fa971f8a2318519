/*
 * Reads and writes the B56 XML input file and converts it to and from the in-memory CP model.
 * Loading runs an open dialog, schema validation, an XDocument parse, XmlSerializer
 * deserialization of the eLCP root and then ConvertToCP. ConvertToCP builds one issuer with one
 * issue, the ownership groups and a Mjt list, with rows linked to people by keys. Keys missing
 * from the file are replaced by negative temporary keys so that rows, groups and people can still
 * refer to each other. Saving runs ConvertToREG, which walks CP back into the schema classes, and
 * serializes the result to a file picked in a save dialog.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Xml.Serialization;
using System.Xml.Linq;
using System.IO;
using System.Xml.Schema;
using brariDex;
namespace eLCPXml
{
    internal class UCB56
    {
        /// <summary>
        /// Returns the converted CP, or null when the dialog is cancelled or any step fails. Error
        /// messages are appended to error, and on cancel error is left empty.
        /// </summary>
        internal static CP LoadToCP(out string error)
        {
            error = "";
            OpenFileDialog open = new OpenFileDialog();
            open.DefaultExt = "xml";
            open.FileName = "eLCP_B56";
            open.Title = "Vyberte vstupný súbor služby B56 (xml)";
            open.Multiselect = false;
            open.AddExtension = true;
            // Helper.DLG is the dialog owner; any result other than OK ends the load without
            // setting an error text.
            if (DialogResult.OK != open.ShowDialog(Helper.DLG))
                return null;
            // Validovať voči schéme
            if (!Helper.ValidataXML(open.FileName, out error))
                return null;
            // The document is parsed only after the schema check has passed; line info and
            // whitespace are kept on load.
            XDocument doc;
            try //Open and Parse XML Document
            {
                doc = XDocument.Load(open.FileName, LoadOptions.SetLineInfo | LoadOptions.PreserveWhitespace);
            }
            catch (Exception Ex) { error += "Parsovanie XML dokumentu : Chyba\n  >>> " + Ex.Message; return null; };
            //
            eLCP x = new eLCP();
            try
            {
                // The namespace given here is the same one SaveToB56 uses, so files written there
                // deserialize here.
                XmlSerializer ser = new XmlSerializer(typeof(eLCP), "http://tempuri.org/eLCP.xsd");
                x = (eLCP)ser.Deserialize(doc.CreateReader());
                // A file can deserialize without a B56 element, so that case is reported as an
                // error instead of passing null into ConvertToCP.
                if (x.B56 == null)
                {
                    error += "Vytváranie tried  (1) : Chyba\n  >>> Súbor neobsahuje službu B56";
                    return null;
                }
            }
            catch (Exception ee) { error += "Chyba\n  >>> " + ee.Message + (ee.InnerException == null ? "" : "  >>> " + ee.InnerException.Message); return null; };
            CP y = null;
            try
            {
                y = ConvertToCP(x.B56);
            }
            catch (Exception ee) { error += "Vytváranie tried  (2) : Chyba\n  >>> " + ee.Message; return null; };
            //
            if (y.emt.Count() > 0) y.emt[0].id = UCCis.ICO(y.emt[0].id, y.emt[0].tpreos.Value);
            // UCCis.SetICOLen is then applied to the whole Mjt list, owners and co-owners alike.
            UCCis.SetICOLen(y.mjt);
            return y;
        }
        
        /// <summary>
        /// Builds one CPOwn per Ownership, holding one CPRow per Owner, and adds each owner and
        /// co-owner to cp.mjt. When Ownership is absent, the method returns right after the issuer
        /// part, leaving typregcp unset and skipping DeleteObsoleteMjt.
        /// </summary>
        internal static CP ConvertToCP(eLCP_GT_REG x)
        {
            CP cp = new CP(false);
            //
            #region E M I T E N T
            // convert emt
            brariDex.Emt emt = new Emt(false);
            // A missing issuer key becomes -1, and that value is copied into the issue and into
            // every Mjt, so the links hold even without real keys.
            emt.emt_key = x.Issuer.keySpecified ? (long?)x.Issuer.key : -1;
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
            //
            // Convert ems
            emt.ems.Add(new Ems(false));
            emt.ems[0].emt_key = emt.emt_key;
            emt.ems[0].ems_key = x.Issue.keySpecified ? (long?)x.Issue.key : -1;
            emt.ems[0].isin = x.Issue.id;
            // Optional numbers map to null when their Specified flag is false, so an absent value
            // stays distinct from a zero.
            emt.ems[0].hcp_lot = x.Issue.lotSpecified ? (int?)x.Issue.lot : null;
            emt.ems[0].mnhd = x.Issue.nominal_valueSpecified ? (decimal?)x.Issue.nominal_value : null;
            emt.ems[0].mnhd_mena = x.Issue.nominal_value_curr;
            emt.ems[0].pocet = x.Issue.securities_countSpecified ? (long?)x.Issue.securities_count : null;
            //
            // Convert
            cp.emt.Add(emt);
            #endregion E M I T E N T
            #region R E G I S T R Á C I A
            if (x.Registrations.Ownership == null) return cp;
            // spocitam pocet MJT
            long m_cnt = 0, m_cnt2 = 0;
            // Finds the most negative key already used in the file for owners that have one, so
            // that generated temporary keys start below it and cannot collide. The keys are taken
            // as long?, so an ownership without a negative key gives null, which Min skips; if no
            // owner has one, the start stays 0.
            try { m_cnt = x.Registrations.Ownership.Min(aaa => aaa.Owner.Where(ccc => ccc.keySpecified && ccc.key < 0).Min(bbb => (long?)bbb.key)) ?? 0; } catch { }
            // This is the same search over co-owners; owners without a CoOwner are filtered out
            // first. Any exception, such as one from a null Owner array, is swallowed and leaves
            // the value at 0.
            try { m_cnt2 = x.Registrations.Ownership.Min(aaa => aaa.Owner.Where(bbb => bbb.CoOwner != null && bbb.CoOwner.keySpecified && bbb.CoOwner.key < 0).Min(ccc => (long?)ccc.CoOwner.key)) ?? 0; } catch { }
            // The lower value is the start for generated keys. For example, owners at -3 and
            // co-owners at -5 give -5, so the first generated Mjt key is -6.
            m_cnt = m_cnt < m_cnt2 ? m_cnt : m_cnt2;
            // Own_key moves once per ownership and CP_key once per row, counting -1, -2 and so on,
            // so every row in this CP gets a distinct cp_key.
            long Own_key = 0; // VLOZKA
            long CP_key = 0; // T_CP

            foreach (OwnershipType own in x.Registrations.Ownership)
            {
                CPOwn ownx = new CPOwn(false);
                Own_key--;
                foreach (OwnerType owner in own.Owner)
                {
                    CPRow row = new CPRow(false);
                    row.ems_key = emt.ems[0].ems_key;
                    // All rows of one group share the file key when it is given. Otherwise they
                    // share the group's counter value, for example -2 for the second group.
                    row.own_key = own.keySpecified ? own.key : Own_key;
                    row.cp_key = (CP_key -= 1);
                    // An owner without a key gets the next value below m_cnt. Co-owners on 124
                    // draw from the same counter, so generated keys never repeat between the two.
                    row.mjt_key = owner.keySpecified ? (long?)owner.key : (m_cnt -= 1);
                    // Every row of the group carries the group's whole securities_count, converted
                    // from ulong to long.
                    row.pocet = (long)own.securities_count;
                    row.pod_zlm = owner.portion;
                    // One Mjt is added per owner occurrence. A person listed in several groups
                    // with the same key therefore yields several entries here before
                    // DeleteObsoleteMjt runs.
                    ConvertToCPAddMjt(cp, owner, row.mjt_key, emt.emt_key);
                    if (owner.CoOwner != null)
                    {
                        row.mjt_key_bpsv = owner.CoOwner.keySpecified ? (long?)owner.CoOwner.key : (m_cnt -= 1);
                        ConvertToCPAddMjt(cp, owner.CoOwner, row.mjt_key_bpsv, emt.emt_key);
                    }
                    ownx.cprow.Add(row);
                }
                //
                // Convert cis
                if (own.Shares != null)
                {
                    // Each share name becomes a CPCis; a missing dep gives hcp_pocet null.
                    foreach (SharesTypeName name in own.Shares.Name)
                    {
                        CPCis c = new CPCis(false);
                        c.cis = name.Value;
                        c.hcp_pocet = name.depSpecified ? (int?)name.dep : null;
                        ownx.cis.Add(c);
                    }
                }
                //
                cp.cpown.Add(ownx);
            }
            #endregion R E G I S T R Á C I A
            //
            // spocitam registraciu
            var have_cis_CPOwn_Count = cp.cpown.Where(aaa => aaa.cis.Count() > 0).Count();
            // Numbered shares in any group give typregcp_cislo. Otherwise, no groups or any group
            // with a positive count gives typregcp_pocet, and only the remaining case gives
            // typregcp_bez. For example, two groups without shares, one holding 10 securities,
            // give typregcp_pocet.
            var have_cp_CPOwn_Count = cp.cpown.Where(aaa => aaa.GetPocetCP() > 0).Count();
            if (have_cis_CPOwn_Count > 0)
                cp.emt[0].ems[0].typregcp = ci.typregcp_cislo;
            else if (cp.cpown.Count() == 0 || have_cp_CPOwn_Count > 0)
                cp.emt[0].ems[0].typregcp = ci.typregcp_pocet;
            else
                cp.emt[0].ems[0].typregcp = ci.typregcp_bez;
            //
            CPShow.DeleteObsoleteMjt(cp, true);
            //
            return cp;
        }
        //
        internal static void ConvertToCPAddMjt(CP cp, PersonType pt, long? mjt_key, long? emt_key)
        {
            // Copies one PersonType into a new Mjt under the keys supplied by the caller, which
            // may be generated negative ones, and appends it to cp.mjt.
            Mjt mjt = new Mjt(false);
            mjt.emt_key = emt_key;
            mjt.mjt_key = mjt_key;
            mjt.id = pt.id;
            mjt.tpreos = (short)pt.type;
            mjt.name = pt.name;
            mjt.kost = (short)pt.nationality;
            // Each imported person is marked ci.sasub_Aktiv; reg_opt is set only when reg was
            // specified in the file.
            mjt.sasub = ci.sasub_Aktiv;
            if (pt.regSpecified) mjt.reg_opt = (short)pt.reg;
            if (pt.Particulars != null)
            {
                mjt.fname = pt.Particulars.FirsName;
                mjt.btitle = pt.Particulars.BN_Title;
                mjt.etitle = pt.Particulars.AN_Title;
                mjt.adr_kost = (short)pt.Particulars.AddressNation;
                mjt.adr_ms = pt.Particulars.CityAddress;
                mjt.adr_ul = pt.Particulars.StreetAddress;
                mjt.adr_psc = pt.Particulars.Zip;
            }
            cp.mjt.Add(mjt);
        }
        //
        internal static bool IsReadyForB55(CP cp)
        {
            // A CP is ready when it has exactly one issuer with exactly one issue, both keyed 1 or
            // more, and a Mjt list with no key below 1. The negative keys produced by ConvertToCP
            // therefore make a freshly loaded CP not ready.
            if (cp.emt == null || cp.emt.Count != 1 || cp.emt[0].ems == null || cp.emt[0].ems.Count != 1 || (cp.emt[0].emt_key < 1 || cp.emt[0].ems[0].ems_key < 1))
                return false;
            if (cp.mjt == null || cp.mjt.Where(aaa => aaa.mjt_key < 1 ).Count() != 0)
                return false;
            return true;
        }
        //
        internal static string SaveToB56(CP x)
        {
            // The result is empty both on success and on a cancelled dialog; otherwise it is an
            // error text.
            eLCP l = new eLCP();
            //
            try
            {
                // Conversion runs before the dialog, so a conversion error is reported without
                // asking for a file name.
                l.B56 = ConvertToREG(x);
            }
            catch (Exception ee) { return "Vytváranie tried (1) Chyba\n  >>> " + ee.Message; }
            //
            FileStream fsOut = null;
            try
            {
                XmlSerializer ser = new XmlSerializer(typeof(eLCP), "http://tempuri.org/eLCP.xsd");
                SaveFileDialog save = new SaveFileDialog();
                save.DefaultExt = "xml";
                // The suggested name appends the issuer id and the ISIN when they are present. For
                // example, id A and ISIN B give eLCP_B56_A_B.
                save.FileName = "eLCP_B56" + (x.emt.Count == 0 ? "" : "_" + x.emt[0].id + (x.emt[0].ems.Count == 0 ? "" : "_" + x.emt[0].ems[0].isin));
                save.Title = "Zadajte meno súboru pre uloženie vstupného súboru XML, služby B56";
                save.AddExtension = true;
                save.OverwritePrompt = true;
                if (DialogResult.OK != save.ShowDialog(Helper.DLG))
                    return "";
                // FileMode.Create truncates an existing file, and the dialog's overwrite prompt is
                // the only check before that.
                fsOut = new FileStream(save.FileName, FileMode.Create);
                ser.Serialize(fsOut, l);
                fsOut.Flush();
                fsOut.Close();
                return "";
            }
            catch (Exception Ex2) { return "XML serializácia : Chyba\n  >>> " + Ex2.Message; }
            finally
            {
                // The stream is disposed here also when Serialize throws partway through writing.
                if (fsOut != null)
                    fsOut.Dispose();
            }
        }
        //
        internal static eLCP_GT_REG ConvertToREG(CP x)
        {
            // Only the first issuer and its first issue are written.
            if (x == null || x.emt == null || x.emt.Count == 0 || x.emt[0].ems == null || x.emt[0].ems.Count == 0)
                return null;
            eLCP_GT_REG reg = new eLCP_GT_REG();
            reg.Issuer = new IssuerType();
            //
            if (x.emt[0].emt_key > 0)
            {
                // Keys of 0 or below, including temporary negative ones, are omitted by clearing
                // keySpecified.
                reg.Issuer.keySpecified = true;
                reg.Issuer.key = (long)x.emt[0].emt_key;
            }
            else
            {
                reg.Issuer.keySpecified = false;
            }
            reg.Issuer.id = x.emt[0].id;
            reg.Issuer.name = x.emt[0].name;
            reg.Issuer.type = (byte)x.emt[0].tpreos;
            reg.Issuer.nationality = (ushort)x.emt[0].kost;
            // Issuer particulars are written only when the city is set. Casting a null tpreos to
            // byte throws InvalidOperationException, which SaveToB56 reports as a conversion
            // error.
            if (x.emt[0].adr_ms != null)
            {
                reg.Issuer.Particulars = new PersonParticularsType();
                reg.Issuer.Particulars.AddressNation = (ushort)x.emt[0].adr_kost;
                reg.Issuer.Particulars.CityAddress = x.emt[0].adr_ms;
                reg.Issuer.Particulars.StreetAddress = x.emt[0].adr_ul;
                reg.Issuer.Particulars.Zip = x.emt[0].adr_psc;
            }
            //
            reg.Issue = new IssueType();
            if (x.emt[0].ems[0].ems_key > 0)
            {
                reg.Issue.keySpecified = true;
                reg.Issue.key = (long)x.emt[0].ems[0].ems_key;
            }
            else
            {
                reg.Issue.keySpecified = false;
            }
            reg.Issue.id = x.emt[0].ems[0].isin;
            reg.Issue.nominal_value_curr = x.emt[0].ems[0].mnhd_mena;
            if (x.emt[0].ems[0].mnhd.HasValue)
            {
                reg.Issue.nominal_value = (decimal)x.emt[0].ems[0].mnhd;
                reg.Issue.nominal_valueSpecified = true;
            }
            else
            {
                reg.Issue.nominal_valueSpecified = false;
            }
            if (x.emt[0].ems[0].hcp_lot.HasValue)
            {
                reg.Issue.lot = (uint)x.emt[0].ems[0].hcp_lot;
                reg.Issue.lotSpecified = true;
            }
            else
            {
                reg.Issue.lotSpecified = false;
            }
            if (x.emt[0].ems[0].pocet.HasValue)
            {
                reg.Issue.securities_count = (ulong)x.emt[0].ems[0].pocet;
                reg.Issue.securities_countSpecified = true;
            }
            else
            {
                reg.Issue.securities_countSpecified = false;
            }
            //
            // ConvertToREGRow 
            List<OwnershipType> ownlist = new List<OwnershipType>();
            // own_count sums the group counts into Registrations.securities_count; for example,
            // groups of 100 and 50 give 150.
            ulong own_count = 0;
            foreach (CPOwn ownx in x.cpown)
            {
                OwnershipType own = new OwnershipType();
                // The group key from GetOwnKey is written only when it is positive, like the
                // issuer and issue keys.
                if (ownx.GetOwnKey() > 0)
                {
                    own.key = (long)ownx.GetOwnKey();
                    own.keySpecified = true;
                }
                else
                {
                    own.keySpecified = false;
                }
                own.securities_count = (ulong)ownx.GetPocetCP();
                own_count += own.securities_count;
                List<OwnerType> ownerlist = new List<OwnerType>();
                foreach (CPRow row in ownx.cprow)
                {
                    OwnerType owner = new OwnerType();
                    // A row without a portion is written as 1/1.
                    owner.portion = row.pod_zlm ?? "1/1";
                    // Owner and co-owner details are looked up in x.mjt by key, so every key on a
                    // row must exist there.
                    ConvertToREGAddMjt(owner, x, row.mjt_key);
                    if (row.mjt_key_bpsv != null)
                    {
                        owner.CoOwner = new PersonType();
                        ConvertToREGAddMjt(owner.CoOwner, x, row.mjt_key_bpsv);
                    }
                    ownerlist.Add(owner);
                }
                own.Owner = ownerlist.ToArray();
                // A Shares element is written only for groups with cis entries; other groups are
                // exported by count alone.
                if (ownx.cis != null && ownx.cis.Count > 0)
                {
                    own.Shares = new SharesType();
                    List<SharesTypeName> shareslist = new List<SharesTypeName>();
                    foreach (CPCis c in ownx.cis)
                    {
                        SharesTypeName share = new SharesTypeName();
                        share.Value = c.cis;
                        if (c.hcp_pocet != null)
                        {
                            share.dep = (uint)c.hcp_pocet;
                            share.depSpecified = true;
                        }
                        else
                            share.depSpecified = false;
                        shareslist.Add(share);
                    }
                    own.Shares.Name = shareslist.ToArray();
                }
                ownlist.Add(own);
            }
            reg.Registrations = new eLCP_GT_REGRegistrations();
            reg.Registrations.securities_count = own_count;
            reg.Registrations.Ownership = ownlist.ToArray();
            return reg;
        }
        //
        internal static void ConvertToREGAddMjt(PersonType p, CP x, long? mjt_key)
        {
            // First throws InvalidOperationException when no Mjt has the key, and the exception
            // reaches SaveToB56 as a conversion error. The person's key is written whenever it has
            // a value, negative ones included.
            Mjt mjt = x.mjt.First(aaa => aaa.mjt_key == mjt_key);
            if (mjt.mjt_key.HasValue)
            {
                p.key = (long)mjt.mjt_key;
                p.keySpecified = true;
            }
            else
            {
                p.keySpecified = false;
            }
            p.id = mjt.id;
            p.name = mjt.name;
            p.nationality = (ushort)mjt.kost;
            p.type = (byte)mjt.tpreos;
            if (mjt.reg_opt.HasValue)
            {
                p.regSpecified = true;
                p.reg = (byte)mjt.reg_opt;
            }
            else
            {
                p.regSpecified = false;
            }

            // Particulars are written only when adr_kost is set, even if name, title or address
            // fields hold values.
            if (mjt.adr_kost != null)
            {
                p.Particulars = new PersonParticularsType();
                p.Particulars.FirsName = mjt.fname;
                p.Particulars.BN_Title = mjt.btitle;
                p.Particulars.AN_Title = mjt.etitle;
                p.Particulars.AddressNation = (ushort)mjt.adr_kost;
                p.Particulars.CityAddress = mjt.adr_ms;
                p.Particulars.StreetAddress = mjt.adr_ul;
                p.Particulars.Zip = mjt.adr_psc;
            }
        }
    }
}
