/*
 * Rewrites %name% tokens in path text through chains of case-insensitive regular-expression
 * replacements. checkEnvironmentVar lowercases and trims its input, picks one of two replacement
 * sequences by the OS major version from bIsXP, then collapses doubled backslashes. Its
 * two-argument overload first appends a trailing backslash for directories. ReplaceConstants runs
 * a separate fixed sequence that maps %d... constant tokens onto %dintf... tokens. Many
 * replacement texts are themselves %name% tokens, so the order of passes decides whether a
 * substituted value is rewritten again by a later pass; no method assigns a field, so instances
 * carry nothing between calls.
 */
using System.Dynamic;
using System;
using System.Text.RegularExpressions;

namespace BrileDor.Utility {
    public class cEnvironmetPath {
        // REGULAR EXPRESSION FOR XP
        private Regex rxXpClientName = new Regex("(?'find'\\%clientname\\%)", RegexOptions.IgnoreCase);
        /// <summary>
        /// Each pattern wraps its literal token in a group named find that no method reads. The
        /// closing percent sign is part of the match, so "%programfiles%" does not match inside
        /// "%programfilesx86%", and "%dempapp%" does not match inside "%dempapp32%".
        /// </summary>
        private Regex rxXpSignDate = new Regex("(?'find'\\%signdate\\%)", RegexOptions.IgnoreCase);
        private Regex rxXpAppData = new Regex("(?'find'\\%appdata\\%)", RegexOptions.IgnoreCase);
        private Regex rxXpLocalAppData = new Regex("(?'find'\\%localappdata\\%)", RegexOptions.IgnoreCase);
        private Regex rxUserName = new Regex("(?'find'\\%username\\%)", RegexOptions.IgnoreCase);
        private Regex rxComputerName = new Regex("(?'find'\\%computername\\%)", RegexOptions.IgnoreCase);
        private Regex rxXpUserProfileName = new Regex("(?'find'\\%userprofilename\\%)", RegexOptions.IgnoreCase);
        private Regex rxXpUserProfileDirectory = new Regex("(?'find'\\%userprofiledirectory\\%)", RegexOptions.IgnoreCase);
        private Regex rxXpAllUsersProfile = new Regex("(?'find'\\%allusersprofile\\%)", RegexOptions.IgnoreCase);
        private Regex rxXpProgramFilesX86 = new Regex("(?'find'\\%programfilesx86\\%)", RegexOptions.IgnoreCase);
        private Regex rxXpProgramFiles = new Regex("(?'find'\\%programfiles\\%)", RegexOptions.IgnoreCase);
        private Regex rxXpSystemDrive = new Regex("(?'find'\\%systemdrive\\%)", RegexOptions.IgnoreCase);
        private Regex rxXpWinDir = new Regex("(?'find'\\%windir\\%)", RegexOptions.IgnoreCase);
        /// <summary>
        /// Matches any two adjacent percent signs, whatever surrounds them; checkEnvironmentVar
        /// runs it in both branches.
        /// </summary>
        private Regex rxDoublePercent = new Regex("(?'find'\\%\\%)", RegexOptions.IgnoreCase);

        // REGULAR EXPRESSION FOR WINDOWS 7
        private Regex rxW7ClientName = new Regex("(?'find'\\%clientname\\%)", RegexOptions.IgnoreCase);
        /// <summary>
        /// Mostly the same token texts as the XP group; bIsXP decides which group
        /// checkEnvironmentVar applies, and ReplaceConstants also uses several of these fields
        /// whatever the OS.
        /// </summary>
        private Regex rxW7SignDate = new Regex("(?'find'\\%signdate\\%)", RegexOptions.IgnoreCase);
        private Regex rxW7AppData = new Regex("(?'find'\\%appdata\\%)", RegexOptions.IgnoreCase);
        private Regex rxW7LocalAppData = new Regex("(?'find'\\%localappdata\\%)", RegexOptions.IgnoreCase);
        private Regex rxW7UserName = new Regex("(?'find'\\%username\\%)", RegexOptions.IgnoreCase);
        private Regex rxW7ComputerName = new Regex("(?'find'\\%computername\\%)", RegexOptions.IgnoreCase);
        private Regex rxW7UserProfileName = new Regex("(?'find'\\%userprofilename\\%)", RegexOptions.IgnoreCase);
        private Regex rxW7UserProfileDirectory = new Regex("(?'find'\\%userprofiledirectory\\%)", RegexOptions.IgnoreCase);
        private Regex rxW7AllUsersAppData = new Regex("(?'find'\\%allusersappdata\\%)", RegexOptions.IgnoreCase);
        private Regex rxW7AllUsersProfile = new Regex("(?'find'\\%allusersprofile\\%)", RegexOptions.IgnoreCase);
        private Regex rxW7ProgramFilesX86 = new Regex("(?'find'\\%programfilesx86\\%)", RegexOptions.IgnoreCase);
        private Regex rxW7ProgramFiles = new Regex("(?'find'\\%programfiles\\%)", RegexOptions.IgnoreCase);
        private Regex rxW7SystemDrive = new Regex("(?'find'\\%systemdrive\\%)", RegexOptions.IgnoreCase);
        private Regex rxW7WinDir = new Regex("(?'find'\\%windir\\%)", RegexOptions.IgnoreCase);

        // Constant path
        private Regex rxWinppDir = new Regex("(?'find'\\%winppdir\\%)", RegexOptions.IgnoreCase);
        /// <summary>
        /// Tokens matched only by ReplaceConstants.
        /// </summary>
        private Regex rxDRoot = new Regex("(?'find'\\%droot\\%)", RegexOptions.IgnoreCase);
        private Regex rxDIntf = new Regex("(?'find'\\%dintf\\%)", RegexOptions.IgnoreCase);
        private Regex rxDPar = new Regex("(?'find'\\%dpar\\%)", RegexOptions.IgnoreCase);
        private Regex rxDEmpApp = new Regex("(?'find'\\%dempapp\\%)", RegexOptions.IgnoreCase);
        private Regex rxDEmpApp32 = new Regex("(?'find'\\%dempapp32\\%)", RegexOptions.IgnoreCase);
        private Regex rxDEmpApp64 = new Regex("(?'find'\\%dempapp64\\%)", RegexOptions.IgnoreCase);
        private Regex rxDShared = new Regex("(?'find'\\%dshared\\%)", RegexOptions.IgnoreCase);
        private Regex rxSShared = new Regex("(?'find'\\%sshared\\%)", RegexOptions.IgnoreCase);
        private Regex rxDModule = new Regex("(?'find'\\%dmodule\\%)", RegexOptions.IgnoreCase);
        private Regex rxDSharedReg = new Regex("(?'find'\\%dsharedreg\\%)", RegexOptions.IgnoreCase);
        private Regex rxDAppReg = new Regex("(?'find'\\%dappreg\\%)", RegexOptions.IgnoreCase);
        private Regex rxDSchedShared = new Regex("(?'find'\\%dschedshared\\%)", RegexOptions.IgnoreCase);
        private Regex rxDAppSched = new Regex("(?'find'\\%dappsched\\%)", RegexOptions.IgnoreCase);
        private Regex rxDPrintShared = new Regex("(?'find'\\%dprintshared\\%)", RegexOptions.IgnoreCase);
        private Regex rxDAppPrint = new Regex("(?'find'\\%dappprint\\%)", RegexOptions.IgnoreCase);
        private Regex rxDAuditShared = new Regex("(?'find'\\%dauditshared\\%)", RegexOptions.IgnoreCase);
        /// <summary>
        /// Written in uppercase, but IgnoreCase lets it match the lowercased input.
        /// </summary>
        private Regex rxDFonts = new Regex("(?'find'\\%DFonts\\%)", RegexOptions.IgnoreCase);

        private string sAppDataRoaming = @"AppData\Roaming";
        /// <summary>
        /// Replacement for a doubled percent sign, so "100%%" becomes "100$".
        /// </summary>
        private string sDollar = @"$";
        /// <summary>
        /// Replacement texts for OS tokens in checkEnvironmentVar; no method assigns them, so each
        /// pass writes the initializer value.
        /// </summary>
        private string sAppData = "";
        private string sComputerName = "";
        private string sUserProfile = "";
        private string sAllUsersProfile = "";
        private string sProgramFiles = "";
        private string sWinDir = "";
        private string sSpecial = "";
        private string sSystemDrive = "";

        public bool bIsXP() {
            // Major version 5 or lower selects the XP replacement sequence; any later version
            // selects the other one.
            return Environment.OSVersion.Version.Major <= 5;
        }

        /// <summary>
        /// Appends a backslash to directory values that lack one, then delegates to the
        /// one-argument overload. With bIsDirectory true a null val throws here, outside that
        /// overload's try block; with false, null reaches that overload and comes back as an empty
        /// string.
        /// </summary>
        public string checkEnvironmentVar(string val, bool bIsDirectory) {
            string sPath = val;
            if (bIsDirectory && !val.EndsWith(@"\")) {
                val = val + @"\";
            }
            sPath = checkEnvironmentVar(val);
            if (sPath.EndsWith(@"\")) {
                sPath.TrimEnd('\\');
            }
            return sPath;
        }

        //Checks for %varaibles% and replaces them
        public string checkEnvironmentVar(string val) {
            string sPath = string.Empty;
            string sValTemp = string.Empty;
            try {
                sPath = val;
                // Lowercasing happens before any match, so the whole result is lowercase,
                // including text no token touched: "C:\Data\%WINDIR%" comes back starting with
                // "c:\data\".
                sValTemp = val.ToLower().Trim();
                // Tests the untrimmed original, so whitespace-only input passes this check and
                // goes through the replacements as an empty string.
                if (sPath != "") {
                    // Each pass sees the output of the ones before it. For example, "%signdate%"
                    // becomes "%dintf%" here, and the rxXpDIntf pass below rewrites that to
                    // "%dempapp32%".
                    if (bIsXP()) {
                        sValTemp = rxXpAppData.Replace(sValTemp, sAppData);
                        sValTemp = rxXpClientName.Replace(sValTemp, sDClientName);
                        sValTemp = rxXpSignDate.Replace(sValTemp, sDIntf);
                        sValTemp = rxXpLocalAppData.Replace(sValTemp, sDInstLocalAppData);
                        sValTemp = rxXpDRoot.Replace(sValTemp, sDRoot);
                        sValTemp = rxXpDIntf.Replace(sValTemp, sDEmpApp32);
                        // Runs before the computername and later passes, so a doubled percent sign
                        // is already sDollar when those tokens are looked for: "a%%b" becomes
                        // "a$b".
                        sValTemp = rxDoublePercent.Replace(sValTemp, sDollar);
                        sValTemp = rxUserName.Replace(sValTemp, sDollar);
                        sValTemp = rxComputerName.Replace(sValTemp, sComputerName);
                        sValTemp = rxXpProgramFilesX86.Replace(sValTemp, sDInstEmpApp);
                        sValTemp = rxXpUserProfileName.Replace(sValTemp, sUserProfile);
                        sValTemp = rxXpUserProfileDirectory.Replace(sValTemp, sDClientStation);
                        sValTemp = rxXpProgramFiles.Replace(sValTemp, sProgramFiles);
                        sValTemp = rxXpAllUsersProfile.Replace(sValTemp, sAllUsersProfile);
                        sValTemp = rxXpSystemDrive.Replace(sValTemp, sSystemDrive);
                        sValTemp = rxXpWinDir.Replace(sValTemp, sWinDir);
                        sValTemp = rxXpSystemDrive.Replace(sValTemp, sSystemDrive);

                        // Runs after every token pass, so "special:" is replaced even where an
                        // earlier substitution put it there.
                        sValTemp = rxSpecial.Replace(sValTemp, sSpecial);
                    }
                    else {
                        // Here "%clientname%" becomes "%dintf%" and "%signdate%" becomes
                        // "%droot%"; unlike the XP branch, no later pass in this branch rewrites
                        // either placeholder.
                        sValTemp = rxW7ClientName.Replace(sValTemp, sDIntf);
                        sValTemp = rxW7SignDate.Replace(sValTemp, sDRoot);
                        sValTemp = rxDoublePercent.Replace(sValTemp, sDollar);
                        sValTemp = rxUserName.Replace(sValTemp, sDollar);
                        sValTemp = rxComputerName.Replace(sValTemp, sComputerName);
                        sValTemp = rxW7AppData.Replace(sValTemp, sUserProfile);
                        // Rewrites "%dclientname%" only where it was in the input, because the
                        // windir pass that produces that token runs two lines later: "%windir%\x"
                        // ends as "%dclientname%\x", while "%dclientname%\x" ends as
                        // "%dclientstation%\x".
                        sValTemp = rxW7DClientName.Replace(sValTemp, sDClientStation);
                        sValTemp = rxW7DInstFonts.Replace(sValTemp, sProgramFiles);
                        sValTemp = rxW7WinDir.Replace(sValTemp, sDClientNameW7);
                        sValTemp = rxW7UserProfileName.Replace(sValTemp, sDClientProfileName);
                        sValTemp = rxW7SystemDrive.Replace(sValTemp, sSystemDrive);
                        sValTemp = rxW7ProgramFiles.Replace(sValTemp, sDEmpApp);
                        sValTemp = rxW7LocalAppData.Replace(sValTemp, sWinDir);
                        sValTemp = rxW7SystemDrive.Replace(sValTemp, sSystemDrive);

                        sValTemp = rxSpecial.Replace(sValTemp, sSpecial);
                    }
                }
                else {
                    // Empty input is kept as is and passes through the backslash step unchanged.
                    sValTemp = sPath;
                }
                // Removing a token that expands to empty can leave a doubled separator. For
                // example, "c:\%windir%\a" becomes "c:\\a", and this collapses it to "c:\a". The
                // pass runs once, so four backslashes become two. A leading pair (a network share
                // such as \\server\share) is kept as it is.
                sValTemp = (sValTemp.StartsWith(@"\\") ? @"\" : "") + sValTemp.Replace(@"\\", @"\");
            }
            catch { }
            // If anything throws, the value built so far is returned; for null input that is the
            // empty string set at the top.
            return sValTemp;
        }

        internal bool bCheckPath(string b) {
            return false;
        }

        /// <summary>
        /// Applies the constant-token sequence in one fixed order on every OS. Unlike
        /// checkEnvironmentVar, a null val throws, because ToLower runs before the try block; the
        /// output is lowercased as well.
        /// </summary>
        public string ReplaceConstants(string val) {
            string sPath = val;
            string sValTemp = val.ToLower().Trim();
            try {
                if (sPath != "") {
                    // Feeds a later pass: "%programfilesx86%\bin" becomes "%dempapp%\bin" here and
                    // then "%dintfapp32%\bin" at the rxDEmpApp pass.
                    sValTemp = rxW7ProgramFilesX86.Replace(sValTemp, sDEmpApp);
                    sValTemp = rxWinppDir.Replace(sValTemp, sSystemDrive);
                    sValTemp = rxW7AllUsersProfile.Replace(sValTemp, sDIntfShared);
                    sValTemp = rxW7AllUsersAppData.Replace(sValTemp, sDIntfShared);
                    // Runs before the username pass near the end, so the "%dfonts%" that
                    // "%username%" turns into stays in the result.
                    sValTemp = rxDFonts.Replace(sValTemp, sDIntfApp);
                    sValTemp = rxDRoot.Replace(sValTemp, sDIntfAppCfg);
                    sValTemp = rxDIntf.Replace(sValTemp, sDIntfAppCfg);
                    sValTemp = rxDPar.Replace(sValTemp, sDIntfAppCfg);
                    sValTemp = rxDEmpApp.Replace(sValTemp, sDIntfApp32);
                    sValTemp = rxDEmpApp32.Replace(sValTemp, sDIntfApp32);
                    sValTemp = rxDEmpApp64.Replace(sValTemp, sDIntfApp32);
                    sValTemp = rxDShared.Replace(sValTemp, sSIntfApp32);
                    sValTemp = rxSShared.Replace(sValTemp, sDIntfAppReg);
                    sValTemp = rxDModule.Replace(sValTemp, sDIntfAppMod);
                    sValTemp = rxDSharedReg.Replace(sValTemp, sDIntfSReg);
                    sValTemp = rxDAppReg.Replace(sValTemp, sDIntfAppSchd);
                    sValTemp = rxDSchedShared.Replace(sValTemp, sDIntfAppSchd);
                    sValTemp = rxDAppSched.Replace(sValTemp, sDIntfAppSchd);
                    sValTemp = rxDPrintShared.Replace(sValTemp, sDIntfAppPrint);
                    sValTemp = rxDAppPrint.Replace(sValTemp, sDIntfPrintShared);
                    sValTemp = rxDAuditShared.Replace(sValTemp, sDIntfAppAudit);
                    sValTemp = rxW7UserProfileDirectory.Replace(sValTemp, sDIntfAuditShared);
                    sValTemp = rxW7UserName.Replace(sValTemp, sDFonts);
                    sValTemp = rxW7ComputerName.Replace(sValTemp, sDInstFonts);
                }
                else {
                    sValTemp = sPath;
                }
                // Every doubled backslash collapses, including a leading pair, so "\\server\share"
                // comes back as "\server\share"; checkEnvironmentVar keeps that leading pair.
                sValTemp = sValTemp.Replace(@"\\", @"\");
            }
            catch { }
            return sValTemp;
        }

        // Constant path
        private string sDRoot = @"%droot%";
        /// <summary>
        /// Replacement texts written into paths. Each is itself a %name% token, so a later Replace
        /// in the same method can match it again.
        /// </summary>
        private string sDIntf = @"%dintf%";
        private string sDEmpApp = @"%dempapp%";
        private string sDEmpApp32 = @"%dempapp32%";
        private string sDInstLocalAppData = @"%dinstlappdata%";
        private string sDInstEmpApp = @"%dinstempapp%";
        private string sDClientName = @"%dclientname%";
        private string sDClientStation = @"%dclientstation%";
        private string sDClientProfileName = @"%dclientprofilename%";
        private string sDClientNameW7 = @"%dclientname%";
        private string sDIntfShared = @"%dintfshared%";
        private string sDIntfApp = @"%dintfapp%";
        private string sDIntfAppCfg = @"%dintfappcfg%";
        private string sDIntfApp32 = @"%dintfapp32%";
        private string sSIntfApp32 = @"%sintfapp32%";
        private string sDIntfAppReg = @"%dintfappreg%";
        private string sDIntfAppMod = @"%dintfappmod%";
        private string sDIntfSReg = @"%dintfsreg%";
        private string sDIntfAppSchd = @"%dintfappschd%";
        private string sDIntfAppPrint = @"%dintfappprint%";
        private string sDIntfPrintShared = @"%dintfprintshared%";
        private string sDIntfAppAudit = @"%dintfappaudit%";
        private string sDIntfAuditShared = @"%dintfauditshared%";
        private string sDFonts = @"%dfonts%";
        private string sDInstFonts = @"%dinstfonts%";

        // REGULAR EXPRESSION FOR XP
        private Regex rxXpDRoot = new Regex("(?'find'\\%droot\\%)", RegexOptions.IgnoreCase);
        /// <summary>
        /// Matches the literal prefix "special:" with no percent signs; both checkEnvironmentVar
        /// branches run it last.
        /// </summary>
        private Regex rxSpecial = new Regex("(?'find'special:)", RegexOptions.IgnoreCase);
        private Regex rxXpDIntf = new Regex("(?'find'\\%dintf\\%)", RegexOptions.IgnoreCase);

        // REGULAR EXPRESSION FOR WINDOWS 7
        private Regex rxW7DClientName = new Regex("(?'find'\\%dclientname\\%)", RegexOptions.IgnoreCase);
        /// <summary>
        /// Used only by the non-XP branch, where "%dinstfonts%" is replaced with sProgramFiles.
        /// </summary>
        private Regex rxW7DInstFonts = new Regex("(?'find'\\%dinstfonts\\%)", RegexOptions.IgnoreCase);
    }
}
