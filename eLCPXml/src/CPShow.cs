/*
 * Presents one record of type CP as a tree of display nodes: issuer (Emt), issue (Ems), ownership
 * group (CPOwn), the group's security-number list and each number, shareholder rows (CPRow), and a
 * row's optional BPSV shareholder. GetRoots builds the top level and GetChilds expands a node by
 * one level, choosing the child kind from the parent's subtyp and the issue's typregcp. Each node
 * holds the shared CP and its subject. The display properties switch on subtyp, cast sub and
 * resolve related entities by key lookups in cp.emt, cp.mjt and cp.cpown, turning most failed
 * lookups into null, empty arrays, a blank Mjt or "??". DeleteObsoleteMjt prunes cp.mjt of
 * shareholders no row refers to and of repeated keys.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using brariDex;

namespace eLCPXml
{
    public class CPShow
    {
        /// <summary>
        /// Shared record that every lookup searches; nodes built by GetRoots and GetChilds share
        /// it.
        /// </summary>
        internal CP cp;
        /// <summary>
        /// The runtime type of sub must match subtyp (Emt for Emt, Ems for Ems, CPOwn for Own, CP_
        /// and CP_CIS, CPRow for Mjt and Mjt_BPSV), because the properties cast it without
        /// checking.
        /// </summary>
        internal eLCPRoot sub;
        internal Type subtyp;
        /// <summary>
        /// Set only by the four-argument constructor and read only for CP_CIS nodes, where sub is
        /// the owning CPOwn and this is one entry of its cis list.
        /// </summary>
        internal CPCis ciscp;
        public CPShow(CP cp_, eLCPRoot sub_, Type subtyp_) { cp = cp_; sub = sub_; subtyp = subtyp_; }
        public CPShow(CP cp_, eLCPRoot sub_, Type subtyp_, CPCis ciscp_) { cp = cp_; sub = sub_; subtyp = subtyp_; ciscp = ciscp_; }

        /// <summary>
        /// Returns id, so Own and CP_ nodes render as empty text.
        /// </summary>
        public override string ToString() { return id; }
        /// <summary>
        /// For Mjt rows the label differs depending on whether the row carries a mjt_key_bpsv.
        /// </summary>
        public string subject
        {
            get
            {
                switch (subtyp)
                {
                    case Type.Emt: return "Emitent";
                    case Type.Ems: return "Emisia";
                    case Type.Own: return "Vlastníctvo";
                    case Type.CP_: return "Čísla CP";
                    case Type.CP_CIS: return "Číslo CP";
                    case Type.Mjt:
                        if (((CPRow)sub).mjt_key_bpsv != null)
                            return "Akcionár (BPSV)"; else
                            return "Akcionár";
                    case Type.Mjt_BPSV: return "Akcionár";
                    default:
                        return "";
                }
            }
        }

        /// <summary>
        /// For Own, the result depends on the issue's typregcp: with typregcp_bez it is GetPocetCP,
        /// blank when zero; with typregcp_pocet it is GetPocetCP; otherwise it sums hcp_pocet over
        /// own.cis, counting null as 1, so entries 5, null and 2 give 8. For Mjt it shows the share
        /// fraction, showing null and "1" as "1/1".
        /// </summary>
        public string pocet
        {
            get
            {
                if (subtyp == Type.Ems) return ems.pocet.ToString();
                if (subtyp == Type.Own)
                {
                    long? hcp_ = own.GetPocetCP();
                    if (ems.typregcp == ci.typregcp_bez)
                        return hcp_ != 0 ? hcp_.ToString() : "";
                    if (ems.typregcp == ci.typregcp_pocet)
                        return own.GetPocetCP().ToString();
                    long? hcp = own.cis.Sum(aaa => aaa.hcp_pocet ?? 1);
                    return hcp.ToString();
                }
                if (subtyp == Type.CP_) return own.cis.Count.ToString();
                if (subtyp == Type.CP_CIS) return ciscp.hcp_pocet.ToString();
                if (subtyp == Type.Mjt)
                {
                    string pod_ = ((CPRow)sub).pod_zlm ?? "1/1";
                    return pod_ == "1" ? "1/1" : pod_;
                }
                return "";
            }
            // Mjt parses the text as a fraction after trimming and turning '.' into ',', so "0.5"
            // is parsed as "0,5". Own writes the same count to every row of the group.
            // Convert.ToInt64 and Convert.ToInt32 throw on non-numeric text, and other kinds
            // ignore the value.
            set
            {
                if (subtyp == Type.Mjt) ((CPRow)sub).pod_zlm = Fraction.ToFraction(value.Trim().Replace('.', ',')).ToString();
                if (subtyp == Type.Own) foreach (var ccc in ((CPOwn)sub).cprow) ccc.pocet = Convert.ToInt64(value);
                if (subtyp == Type.CP_CIS) ciscp.hcp_pocet = Convert.ToInt32(value);
            }
        }
        /// <summary>
        /// For shareholder kinds, the shareholder comes from the mjt property, and any exception
        /// while reading it yields "??".
        /// </summary>
        public string id
        {
            get
            {
                switch (subtyp)
                {
                    case Type.Emt: return ((Emt)sub).id ?? "";
                    case Type.Ems: return ((Ems)sub).isin ?? "";
                    case Type.CP_CIS: return ciscp.cis ?? "";
                    case Type.Mjt:
                        try { return mjt.id; } catch { return "??"; }
                    case Type.Mjt_BPSV:
                        try { return mjt.id; } catch { return "??"; }
                    default: return "";
                }
            }
            // Only security-number nodes accept a new id, stored trimmed.
            set
            {
                if (subtyp == Type.CP_CIS) ciscp.cis = value.Trim();
            }
        }

        /// <summary>
        /// Returns the code-list description of the issue's registration type or of the
        /// shareholder's tpreos.
        /// </summary>
        public string type
        {
            get
            {
                switch (subtyp)
                {
                    case Type.Ems: return UCCis.GetCisDescription("typregcp", ems.typregcp);
                    case Type.Mjt: return UCCis.GetCisDescription("tpreos", mjt.tpreos);
                    case Type.Mjt_BPSV: return UCCis.GetCisDescription("tpreos", mjt.tpreos);
                    default: return "";
                }
            }
        }

        public string sasub
        {
            get
            {
                switch (subtyp)
                {
                    case Type.Emt: var emt_ = (Emt)sub; return UCCis.GetCisDescription("sasub", emt_.sasub);
                    case Type.Ems: var ems_ = (Ems)sub; return UCCis.GetCisDescription("sasub", ems_.sasub);
                    case Type.Mjt: return UCCis.GetCisDescription("sasub", mjt.sasub);
                    case Type.Mjt_BPSV: return UCCis.GetCisDescription("sasub", mjt.sasub);
                    default: return "";
                }
            }
        }
        public string name
        {
            get
            {
                switch (subtyp)
                {
                    case Type.Emt: return ((Emt)sub).name ?? "";
                    case Type.Ems: return ((Ems)sub).skratka ?? "";
                    case Type.Mjt:
                        try { return Mjt.GetFullName(mjt); } catch { return "??"; }
                    case Type.Mjt_BPSV:
                        try { return Mjt.GetFullName(mjt); } catch { return "??"; }
                    default: return "";
                }
            }
        }
        /// <summary>
        /// For shareholder rows, a null mjt_key gives "?", and an exception from First, which
        /// throws when cp.mjt has no matching key, gives "??".
        /// </summary>
        public string address
        {
            get
            {
                switch (subtyp)
                {
                    case Type.Emt: var aa = (Emt)sub; return Emt.GetFullAddress(aa);
                    case Type.Mjt:
                        var aa2 = ((CPRow)sub);
                        if (aa2.mjt_key == null) return "?";
                        try { return Mjt.GetFullAddress(cp.mjt.First(aaa => aaa.mjt_key == aa2.mjt_key)); } catch { return "??"; }
                    case Type.Mjt_BPSV:
                        var aa22 = ((CPRow)sub);
                        if (aa22.mjt_key == null) return "?";
                        try { return Mjt.GetFullAddress(cp.mjt.First(aaa => aaa.mjt_key == aa22.mjt_key_bpsv)); } catch { return "??"; }
                    default: return "";
                }
            }
        }

        /// <summary>
        /// For Emt, Ems and shareholders, an entity with a change key reports its insert time; one
        /// without reports tm_upd, falling back to tm_ins. Together with tmupd, which is non-null
        /// only when a change key exists, an unchanged entity shows its latest time here and
        /// nothing in tmupd.
        /// </summary>
        public DateTime? tmins
        {
            get
            {
                switch (subtyp)
                {
                    case Type.Emt:
                        var emt_ = sub as Emt;
                        if (emt_.emt_chng_key != null) return emt_.tm_ins; else return emt_.tm_upd ?? emt_.tm_ins;
                    case Type.Ems:
                        var ems_ = sub as Ems;
                        if (ems_.ems_chng_key != null) return ems_.tm_ins; else return ems_.tm_upd ?? ems_.tm_ins;
                    case Type.Mjt:
                        {
                            var mjt_ = mjt; if (mjt_.mjt_chng_key != null) return mjt_.tm_ins; else return mjt_.tm_upd ?? mjt_.tm_ins;
                        }
                    case Type.Mjt_BPSV:
                        {
                            var mjt_ = mjt; if (mjt_.mjt_chng_key != null) return mjt_.tm_ins; else return mjt_.tm_upd ?? mjt_.tm_ins;
                        }
                    case Type.Own:
                        return (sub as CPOwn).GetTmIns();
                    default:
                        return null;
                }
            }
        }

        /// <summary>
        /// Only entities with a change key report tm_upd; the Own case delegates to CPOwn.GetTmUpd.
        /// </summary>
        public DateTime? tmupd
        {
            get
            {
                switch (subtyp)
                {
                    case Type.Emt:
                        var emt_ = sub as Emt;
                        if (emt_.emt_chng_key == null) return null;
                        return emt_.tm_upd;
                    case Type.Ems:
                        var ems_ = sub as Ems;
                        if (ems_.ems_chng_key == null) return null;
                        return ems_.tm_upd;
                    case Type.Mjt:
                        {
                            var mjt_ = mjt; if (mjt_.mjt_chng_key == null) return null; else return mjt_.tm_upd;
                        }
                    case Type.Mjt_BPSV:
                        {
                            var mjt_ = mjt; if (mjt_.mjt_chng_key == null) return null; else return mjt_.tm_upd;
                        }
                    case Type.Own: return (sub as CPOwn).GetTmUpd();
                    default:
                        return null;
                }
            }
        }

        /// <summary>
        /// Shareholder kinds build a composite text such as "ow: 3  mj: 7  cp: 12" from the row's
        /// own, shareholder (or BPSV shareholder) and cp keys.
        /// </summary>
        public string key
        {
            get
            {
                switch (subtyp)
                {
                    case Type.Emt: return ((Emt)sub).emt_key.ToString();
                    case Type.Ems: return ((Ems)sub).ems_key.ToString();
                    case Type.Own: return own.GetOwnKey().ToString();
                    case Type.Mjt: var aa = (CPRow)sub; return "ow: " + aa.own_key.ToString() + "  mj: " + aa.mjt_key.ToString() + "  cp: " + aa.cp_key.ToString();
                    case Type.Mjt_BPSV: var aa2 = (CPRow)sub; return "ow: " + aa2.own_key.ToString() + "  mj: " + aa2.mjt_key_bpsv.ToString() + "  cp: " + aa2.cp_key.ToString();
                    default:
                        return "";
                }
            }
        }

        /// <summary>
        /// Finds the issue key directly for Ems, through CPOwn.GetEmsKey for Own, CP_ and CP_CIS,
        /// or from the row for shareholders. It then scans every issuer's ems list, stopping at the
        /// first hit. The exception First throws on a miss is swallowed so the scan moves on, and
        /// the result is null when nothing matches or for Emt nodes.
        /// </summary>
        internal Ems ems
        {
            get
            {
                long? ems_key = null;
                Ems ems_ = null;
                if (subtyp == Type.Ems) return (Ems)sub;
                if (subtyp == Type.Own || subtyp == Type.CP_ || subtyp == Type.CP_CIS) ems_key = ((CPOwn)sub).GetEmsKey();
                else if (subtyp == Type.Mjt || subtyp == Type.Mjt_BPSV) ems_key = ((CPRow)sub).ems_key;
                if (ems_key != null) foreach (var aaa in cp.emt)
                    {
                        try { ems_ = aaa.ems.First(bbb => bbb.ems_key == ems_key); break; } catch { }
                    }
                return ems_;
            }
        }

        /// <summary>
        /// Issuer owning the resolved issue, matched by emt_key; null when either step finds
        /// nothing.
        /// </summary>
        internal Emt emt
        {
            get
            {
                Ems ems_ = ems;
                if (ems_ == null) return null;
                try { return cp.emt.First(aaa => aaa.emt_key == ems_.emt_key); } catch { return null; }
            }
        }

        /// <summary>
        /// Mjt rows look up mjt_key and BPSV nodes look up mjt_key_bpsv. A miss returns a new empty
        /// Mjt rather than null, so callers such as tmins can read it directly; other kinds get
        /// null.
        /// </summary>
        internal Mjt mjt
        {
            get
            {
                if (subtyp == Type.Mjt) try { var aaa = (CPRow)sub; return cp.mjt.First(bbb => bbb.mjt_key == aaa.mjt_key); } catch { return new Mjt(); } else
                if (subtyp == Type.Mjt_BPSV) try { var aaa = (CPRow)sub; return cp.mjt.First(bbb => bbb.mjt_key == aaa.mjt_key_bpsv); } catch { return new Mjt(); } else
                    return null;
            }
        }

        /// <summary>
        /// BPSV shareholder of a plain Mjt row, or null when none matches or the node is another
        /// kind.
        /// </summary>
        internal Mjt mjt_bpsv
        {
            get
            {
                if (subtyp == Type.Mjt) try { var aaa = (CPRow)sub; return cp.mjt.First(bbb => bbb.mjt_key == aaa.mjt_key_bpsv); } catch { return null; } else
                    return null;
            }
        }

        /// <summary>
        /// For Own, both adds for a row share one try: if the mjt_key lookup fails, that row's BPSV
        /// lookup is skipped, while a failed BPSV lookup keeps the first add. Distinct then drops
        /// shareholders met through several rows.
        /// </summary>
        internal Mjt[] mjts
        {
            get
            {
                if (subtyp == Type.Mjt) try { var aaa = (CPRow)sub; return new Mjt[] { cp.mjt.First(bbb => bbb.mjt_key == aaa.mjt_key) }; } catch { return new Mjt[0]; } else
                if (subtyp == Type.Mjt_BPSV) try { var aaa = (CPRow)sub; return new Mjt[] { cp.mjt.First(bbb => bbb.mjt_key == aaa.mjt_key_bpsv) }; } catch { return new Mjt[0]; } else
                if (subtyp == Type.Own)
                {
                    var own_ = (CPOwn)sub;
                    var mjts_ = new List<Mjt>();
                    foreach (var aaa in own_.cprow)
                        try
                        {
                            mjts_.Add(cp.mjt.First(bbb => bbb.mjt_key == aaa.mjt_key));
                            mjts_.Add(cp.mjt.First(bbb => bbb.mjt_key == aaa.mjt_key_bpsv));
                        }
                        catch { }
                    return mjts_.Distinct().ToArray();
                }
                else
                    return new Mjt[0];
            }
        }

        /// <summary>
        /// For shareholder rows, returns the first group in cp.cpown with a row whose own_key
        /// equals this row's, using First's exception as the no-match signal; null when no group
        /// matches.
        /// </summary>
        internal CPOwn own
        {
            get
            {
                if (subtyp == Type.Own || subtyp == Type.CP_ || subtyp == Type.CP_CIS) return (CPOwn)sub;
                if (subtyp == Type.Mjt || subtyp == Type.Mjt_BPSV)
                    try
                    {
                        var ccc = (CPRow)sub;
                        foreach (var aaa in cp.cpown)
                            try
                            {
                                aaa.cprow.First(bbb => bbb.own_key == ccc.own_key);
                                return aaa;
                            }
                            catch { }
                        return null;
                    } catch { return null; }
                else
                    return null;
            }
        }
        /// <summary>
        /// CP_CIS joins the group key and the number with "_", so group 4 and number "A12" give
        /// "4_A12"; shareholder rows use cp_key.
        /// </summary>
        internal string SubjKey
        {
            get
            {
                switch (subtyp)
                {
                    case Type.Emt: return (sub as Emt).emt_key.ToString();
                    case Type.Ems: return (sub as Ems).ems_key.ToString();
                    case Type.Mjt: return (sub as CPRow).cp_key.ToString();
                    case Type.Mjt_BPSV: return (sub as CPRow).cp_key.ToString();
                    case Type.Own: return (sub as CPOwn).GetOwnKey().ToString();
                    case Type.CP_: return (sub as CPOwn).GetOwnKey().ToString();
                    case Type.CP_CIS: return (sub as CPOwn).GetOwnKey().ToString() + "_" + ciscp.cis;
                    default:
                        return "";
                }
            }
        }

        /// <summary>
        /// Emt, Ems, CP_ and BPSV nodes are never editable. Own is locked for typregcp_cislo and
        /// typregcp_bez issues, and CP_CIS is locked for typregcp_bez and typregcp_pocet; when no
        /// issue is found, both stay editable. A Mjt row is editable only if its group has more
        /// than one row.
        /// </summary>
        internal Boolean IsEditable
        {
            get
            {
                if (subtyp == Type.CP_ || subtyp == Type.Ems || subtyp == Type.Emt || subtyp == Type.Mjt_BPSV) return false;
                if (subtyp == Type.Own)
                {
                    var ems_ = ems;
                    if (ems_ != null)
                        if (ems_.typregcp == ci.typregcp_cislo || ems_.typregcp == ci.typregcp_bez) return false;
                }
                if (subtyp == Type.CP_CIS)
                {
                    var ems_ = ems;
                    if (ems_ != null)
                        if (ems_.typregcp == ci.typregcp_bez || ems_.typregcp == ci.typregcp_pocet) return false;
                }
                if (subtyp == Type.Mjt)
                {
                    if (own == null || own.cprow.Count <= 1) return false;
                }
                return true;
            }
        }
        /// <summary>
        /// Keeps issuers with at least one issue whose key equals ems_key; a null ems_key compares
        /// each issue key with itself, so any issuer with at least one issue qualifies. Returns an
        /// empty array when cp or cp.emt is null.
        /// </summary>
        internal static CPShow[] GetRoots(CP cp, long? ems_key)
        {
            if (cp == null || cp.emt == null) return new CPShow[0];
            return cp.emt.Where(bbb => bbb.ems.Where(ccc => ccc.ems_key == (ems_key ?? ccc.ems_key)).Count() > 0).Select(aaa => new CPShow(cp, aaa, CPShow.Type.Emt)).ToArray();
        }
        /// <summary>
        /// Each level is built from its parent's kind: Emt yields its issues (filtered like
        /// GetRoots), Ems yields the groups whose GetEmsKey matches, Own yields a CP_ node only for
        /// typregcp_cislo issues followed by one Mjt node per row, CP_ yields one CP_CIS node per
        /// cis entry, and a Mjt row yields a BPSV node only when it has mjt_key_bpsv.
        /// </summary>
        internal static CPShow[] GetChilds(CP cp, CPShow cs, long? ems_key)
        {
            if (cs.subtyp == Type.Emt)
            {
                var aaa_ = (Emt)cs.sub;
                if (aaa_.ems == null) return new CPShow[0];
                return aaa_.ems.Where(bbb => bbb.ems_key == (ems_key ?? bbb.ems_key)).Select(aaa => new CPShow(cp, aaa, CPShow.Type.Ems)).ToArray();
            }
            else if (cs.subtyp == Type.Ems)
            {
                if (cp.cpown == null) return new CPShow[0];
                var ems = (Ems)cs.sub;
                return cp.cpown.Where(aaa => aaa.GetEmsKey() == ems.ems_key).Select(bbb => new CPShow(cp, bbb, CPShow.Type.Own)).ToArray();
            }
            else if (cs.subtyp == Type.Own)
            {
                var lst = new List<CPShow>();
                var own = (CPOwn)cs.sub;
                var ems_ = cs.ems;
                if (ems_ != null)
                    if (ems_.typregcp == ci.typregcp_cislo) lst.Add(new CPShow(cp, own, CPShow.Type.CP_));
                if (own.cprow != null)
                    lst.AddRange(own.cprow.Select(aaa => new CPShow(cp, aaa, CPShow.Type.Mjt)));
                return lst.ToArray();
            }
            else if (cs.subtyp == Type.CP_)
            {
                var own = (CPOwn)cs.sub;
                return own.cis.Select(aaa => new CPShow(cp, own, CPShow.Type.CP_CIS, aaa)).ToArray();
            }
            else if (cs.subtyp == Type.Mjt)
            {
                var row = (CPRow)cs.sub;
                if (row.mjt_key_bpsv == null) return new CPShow[0];
                return new List<CPShow>() { new CPShow(cp, row, Type.Mjt_BPSV) }.ToArray();
            }
            else
                return new CPShow[0];
        }

        /// <summary>
        /// Scans for unused and duplicated shareholders. When remove is false, unused ones are only
        /// detected; duplicates are removed either way. Returns true if anything unused or
        /// duplicated was found, even when nothing was removed.
        /// </summary>
        internal static bool DeleteObsoleteMjt(CP cp, bool remove)
        {
            var found = false;
            // Gathers every key referenced by any row, both mjt_key and non-null mjt_key_bpsv;
            // repeated keys in this list are harmless because it is only searched with Contains.
            var mjtusedkeys = new List<long?>();
            foreach (var aaa in cp.cpown)
            {
                mjtusedkeys.AddRange(aaa.cprow.Select(ccc => ccc.mjt_key));
                mjtusedkeys.AddRange(aaa.cprow.Where(bbb => bbb.mjt_key_bpsv != null).Select(ccc => ccc.mjt_key_bpsv));
            }
            // ToArray takes a snapshot first, so removing from cp.mjt does not disturb the
            // enumeration.
            foreach (var aaa in cp.mjt.Where(aaa => !mjtusedkeys.Contains(aaa.mjt_key)).ToArray())
            {
                if (remove) cp.mjt.Remove(aaa);
                found = true;
            }
            // Second pass: for each mjt_key that occurs more than once, keeps the first entry and
            // removes the others. With remove false, unused entries are still in the list, so they
            // take part here too.
            foreach (var mjt_key in cp.mjt.GroupBy(aaa => aaa.mjt_key).Where(g => g.Count() > 1).Select(g => g.Key).ToArray())
            {
                // The entry kept for a repeated key is the first one in list order; the rest are
                // chosen through Equals against it and snapshotted before removal.
                var first = cp.mjt.First(aaa => aaa.mjt_key == mjt_key);
                foreach (var aaa in cp.mjt.Where(aaa => aaa.mjt_key == mjt_key && !aaa.Equals(first)).ToArray())
                {
                    cp.mjt.Remove(aaa);
                    found = true;
                }
            }
            return found;
        }

        /// <summary>
        /// Node kinds, nested as Emt, then Ems, then Own, which holds CP_ (with CP_CIS children)
        /// and Mjt (with a Mjt_BPSV child).
        /// </summary>
        public enum Type { Emt, Ems, Own, Mjt, CP_, CP_CIS, Mjt_BPSV }
    }
}
