// Stand-in for the program's web servers (see StandInServer.cs): starts one StandInServer on every
// address (scheme, host and port) that the program's settings (src/App.config) name.
//   mono ServiceStandIn.exe <served folder> [country code]
using System;
using System.Configuration;
using System.IO;
using System.Linq;
using System.Threading;

namespace ServiceStandIn
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            if (args.Length < 1 || !Directory.Exists(args[0]))
            {
                Console.Error.WriteLine("Usage: mono ServiceStandIn.exe <served folder> [country code]");
                return 1;
            }
            string[] lsPrefixes = ConfigurationManager.AppSettings.AllKeys
                .Select(sKey => Uri.TryCreate(ConfigurationManager.AppSettings[sKey], UriKind.Absolute, out Uri oUri) ? oUri : null)
                .Where(oUri => oUri != null && oUri.Scheme == Uri.UriSchemeHttp)
                .Select(oUri => oUri.GetLeftPart(UriPartial.Authority) + "/").Distinct().ToArray();
            StandInServer oServer = new StandInServer(args[0], args.Length > 1 ? args[1] : "us");
            oServer.Start(lsPrefixes);
            Console.WriteLine("Serving {0} on {1}; stop with Ctrl+C.", Path.GetFullPath(args[0]), string.Join(", ", lsPrefixes));
            Thread.Sleep(Timeout.Infinite);
            return 0;
        }
    }
}
