namespace BrileDor.Base.SecScanner
{
    /// <summary>
    /// Hidden strings of the file system scanner; each field holds its own name.
    /// </summary>
    public static class eGenRandomNo
    {
        public const string bfieejeje48re44 = "bfieejeje48re44";
        public const string causer938528768 = "causer938528768";
        public const string cjit05hpb = "cjit05hpb";
        public const string ckdmhledg = "ckdmhledg";
        public const string eikairjshbfhj34hrbkjs = "eikairjshbfhj34hrbkjs";
        public const string erdj890ensedvl = "erdj890ensedvl";
        public const string gongtrTMeYUb = "gongtrTMeYUb";
        public const string hnfhmg = "hnfhmg";
        public const string ihmgkekergjjfpg = "ihmgkekergjjfpg";
        public const string iksgbw7oefnsurm = "iksgbw7oefnsurm";
        public const string jaw839gwj39gj = "jaw839gwj39gj";
        public const string jdi94lrnsl = "jdi94lrnsl";
        public const string jto04ongrab84bg = "jto04ongrab84bg";
        public const string khigkda5hg9e5 = "khigkda5hg9e5";
        public const string kvspoeytre = "kvspoeytre";
        public const string meiu15netgjneg = "meiu15netgjneg";
        public const string mhgbMlbtHWrsjFyp = "mhgbMlbtHWrsjFyp";
        public const string n10gbtH6TSZ31nt = "n10gbtH6TSZ31nt";
        public const string ojlgbnjm3ilrht = "ojlgbnjm3ilrht";
        public const string pgim = "pgim";
        public const string pkicgdjBjswbvjKrty = "pkicgdjBjswbvjKrty";
        public const string qUS83VbQ5 = "qUS83VbQ5";
        public const string rheuguwehdfoewvd = "rheuguwehdfoewvd";
        public const string rjhm84hg9bu58vmhbnutgr = "rjhm84hg9bu58vmhbnutgr";
        public const string rnbr34 = "rnbr34";
        public const string s09wkqw = "s09wkqw";
        public const string saMmptHahmmUblM = "saMmptHahmmUblM";
        public const string uhtre490keihg = "uhtre490keihg";
        public const string uyogq09958ub = "uyogq09958ub";
    }
}
