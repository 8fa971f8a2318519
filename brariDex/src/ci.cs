using System;

namespace brariDex
{
    /// <summary>
    /// Return codes and the codes of the code lists (eLCPXml_cis.xml) that the code compares with.
    /// </summary>
    public static class ci
    {
        // return codes
        public const int err_success = 0;
        public const int err_warning = 1;
        public const int err_error = 2;
        public const int err_exception = 3;
        // typregcp: registration type of an issue
        public const short typregcp_cislo = 1;
        public const short typregcp_pocet = 2;
        public const short typregcp_bez = 3;
        // tpreos: person type
        public const short tpreos_ine = 0;
        public const short tpreos_FyzTuz = 1;
        public const short tpreos_FyzZah = 2;
        public const short tpreos_PrvTuz = 3;
        public const short tpreos_PrvZah = 4;
        // reg_opt of a shareholder
        public const short mjt_reg_noa = 0;
        public const short mjt_reg_upd = 1;
        public const short mjt_reg_new = 2;
        // sasub: state of a subject
        public const short sasub_Aktiv = 1;
        public const short sasub_Blok = 2;
        public const short sasub_Zrusena = 3;
        // kost: country
        public const short kost_SK = 703;
        public const short kost_CZ = 203;
        // drcp: kind of security
        public const short drcp_AkcKmenHrom = 11;
        public const short drcp_AkcPriorHrom = 12;
        public const short drcp_AkcZamesHrom = 13;
        // mena: currency
        public const string mena_Eur = "EUR";
        public const string mena_Skk = "SKK";
        public const int fa_ft_id_next_exp = 0;
        public const int CID_F16 = F16.Class_id;
    }

    /// <summary>Names of the code-list tables, as GetCisValue takes them.</summary>
    public static class elcp_ci
    {
        public const string cikost = "cikost";
        public const string citpreos = "citpreos";
        public const string cisasub = "cisasub";
        public const string citypregcp = "citypregcp";
    }
}
