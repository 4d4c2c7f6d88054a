namespace JALVEMEX.ViewModel.TrayNG
{
    /// <summary>
    /// Hidden strings of the tray windows; each field holds its own name.
    /// </summary>
    public static class cStringBlock
    {
        public const string Be76bLsgM4 = "Be76bLsgM4";
        public const string Gacp5bUP4e = "Gacp5bUP4e";
        public const string KAwpz7RMMc = "KAwpz7RMMc";
        public const string LihP54Fn0F = "LihP54Fn0F";
        public const string LuCPCMw6js = "LuCPCMw6js";
        public const string NZ2Q7mTvHo = "NZ2Q7mTvHo";
        public const string Nk36QroTip = "Nk36QroTip";
        public const string NuxPvRyWiD = "NuxPvRyWiD";
        public const string NzMFb3nJz8 = "NzMFb3nJz8";
        public const string OwkPaQh9N8 = "OwkPaQh9N8";
        public const string P1HPrISkWn = "P1HPrISkWn";
        public const string Qz3Pj0G8B8 = "Qz3Pj0G8B8";
        public const string ROK6uy5Xyw = "ROK6uy5Xyw";
        public const string RSmP32h4Fc = "RSmP32h4Fc";
        public const string RVxPpF0lNg = "RVxPpF0lNg";
        public const string RvsP7ePsTN = "RvsP7ePsTN";
        public const string TMVPzSlHt3 = "TMVPzSlHt3";
        public const string UepKNqkova = "UepKNqkova";
        public const string WWUqvwgmn9 = "WWUqvwgmn9";
        public const string WZDq0c5yzu = "WZDq0c5yzu";
        public const string WmkPsSNwQZ = "WmkPsSNwQZ";
        public const string XQaPXeKaMA = "XQaPXeKaMA";
        public const string YF2PEzmx26 = "YF2PEzmx26";
        public const string _nbcfDk92I = "_nbcfDk92I";
        public const string fUMeLx0tbX = "fUMeLx0tbX";
        public const string fpao4rsbts = "fpao4rsbts";
        public const string gIxPveEXj5 = "gIxPveEXj5";
        public const string hCufoX49Hn = "hCufoX49Hn";
        public const string hIiJFBta8t = "hIiJFBta8t";
        public const string jSxa0I85a7 = "jSxa0I85a7";
        public const string mkhPI42ry9 = "mkhPI42ry9";
        public const string mmF6JFmqFV = "mmF6JFmqFV";
        public const string ohO6e7GyqH = "ohO6e7GyqH";
        public const string ryhP1KWiYJ = "ryhP1KWiYJ";
        public const string sFp6El17Xi = "sFp6El17Xi";
        public const string tlqPtJ6kmJ = "tlqPtJ6kmJ";
        public const string xpgPEq0JYz = "xpgPEq0JYz";
        public const string ywoPZuvKWF = "ywoPZuvKWF";
        public const string zsgPcSa8HU = "zsgPcSa8HU";
    }
}
