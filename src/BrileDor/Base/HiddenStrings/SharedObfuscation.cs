namespace JALVEMEX.ViewModel.NG
{
    /// <summary>
    /// Hidden strings of the manual driver update screen; each field holds its own name.
    /// </summary>
    public static class SharedObfuscation
    {
        public static class g
        {
            public const string AO = "AO";
            public const string AT = "AT";
            public const string AU = "AU";
            public const string BB = "BB";
            public const string BH = "BH";
            public const string BI = "BI";
            public const string BM = "BM";
            public const string Bs = "Bs";
            public const string CE = "CE";
            public const string CF = "CF";
            public const string CR = "CR";
            public const string CS = "CS";
            public const string CT = "CT";
            public const string CU = "CU";
            public const string CV = "CV";
            public const string CW = "CW";
            public const string CX = "CX";
            public const string CY = "CY";
            public const string CZ = "CZ";
            public const string Ca = "Ca";
            public const string Cg = "Cg";
            public const string Ci = "Ci";
            public const string Ck = "Ck";
            public const string Cp = "Cp";
            public const string Cr = "Cr";
            public const string Cs = "Cs";
            public const string DK = "DK";
            public const string DL = "DL";
            public const string DM = "DM";
            public const string DN = "DN";
            public const string DO = "DO";
            public const string DQ = "DQ";
            public const string DR = "DR";
            public const string DS = "DS";
            public const string DT = "DT";
            public const string DU = "DU";
            public const string DV = "DV";
            public const string DW = "DW";
            public const string DX = "DX";
            public const string DY = "DY";
            public const string DZ = "DZ";
            public const string Dk = "Dk";
            public const string Dq = "Dq";
            public const string Ea = "Ea";
            public const string Eb = "Eb";
            public const string Ev = "Ev";
            public const string Gb = "Gb";
            public const string Go = "Go";
            public const string Gp = "Gp";
            public const string Gs = "Gs";
            public const string Gw = "Gw";
            public const string Jx = "Jx";
        }
    }
}
