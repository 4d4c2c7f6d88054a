/*
 * Fills in a country code, a matching phone entry and a set of downloaded runtime parameters, and
 * stores them as registry values. Both methods share one DownloadManager for their web requests.
 * DownloadAllRuntimeParams first calls SetCountryCodeAndPhoneFromWeb. It then gets the machine's
 * IP response, requests a parameter document built from it, saves that document to a file and
 * reads it back as INI sections. It writes the parsed values to both the common and the user
 * registry areas. A finally block always records the IP, the time and a success marker, and writes
 * fallback values from GlobalObjects whenever the parameter download did not succeed.
 */
using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.Linq;

using BrileDor.Base;
using BrileDor.Utility;

namespace BrileDor.Upgrader
{
    /// <summary>
    /// Holds no state beyond its DownloadManager, so each instance makes its own web requests and
    /// keeps everything else in the registry through GlobalObjects.
    /// </summary>
    public class cParamManager
    {
        /// <summary>
        /// Created with the instance and shared by both methods; every web fetch in this class goes
        /// through its DownloadWebPage, which returns success and hands the body back through an
        /// out parameter.
        /// </summary>
        private DownloadManager downloadManager = new DownloadManager();

        /// <summary>
        /// Resolves a country code with a priority order: a non-empty stored value wins and is used
        /// as is, without the length check below. Otherwise a fetched value is used, and the
        /// default covers a failed fetch or an unusable result. The code is then used to pick a
        /// phone value. Any exception is logged and swallowed, so callers such as
        /// DownloadAllRuntimeParams continue even if this step fails halfway.
        /// </summary>
        public void SetCountryCodeAndPhoneFromWeb()
        {
            try
            {
                var countryCode = string.Empty;
                // A missing registry value yields string.Empty through the default argument, which
                // sends control into the web lookup below.
                countryCode = GlobalObjects.GetCommonRegValue<string>(JOVeF9ieGdOoZdieyk5M.nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(1566178740 >> 5 ^ 48856203), string.Empty);
                GlobalObjects.AppLogger.WriteLogVerbose(JOVeF9ieGdOoZdieyk5M.nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(unchecked(-(20076156)) ^ -20047126), countryCode);

                if (string.IsNullOrEmpty(countryCode))
                {
                    GlobalObjects.AppLogger.WriteLogVerbose(JOVeF9ieGdOoZdieyk5M.nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(1058543066 ^ 1058776642));
                    // The fallback code is captured before the download, because the out parameter
                    // on the next call overwrites countryCode whether or not the fetch succeeds.
                    var defaultCountryCode = JOVeF9ieGdOoZdieyk5M.nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(-656057135 ^ 1919794388 ^ -1433743793);
                    if (downloadManager.DownloadWebPage(GlobalObjects.GetCountryCodeUrl(), out countryCode))
                    {
                        // Strips one fixed substring from the response and lowercases the rest, so
                        // later comparisons and the registry-key suffix built from countryCode are
                        // in lowercase.
                        countryCode = countryCode.Replace(JOVeF9ieGdOoZdieyk5M.nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(259046685 ^ 259044511), "").ToLower();
                        // A single specific response value is mapped to a replacement code before
                        // it is stored; every other value passes through unchanged.
                        if (countryCode == JOVeF9ieGdOoZdieyk5M.nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(unchecked(-(418424767)) ^ -418583553))
                        {
                            countryCode = JOVeF9ieGdOoZdieyk5M.nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(-1154772287 ^ -1154892653);
                        }
                        // The fetched value is persisted before it is validated. When it proves
                        // invalid, a second write follows in the block below.
                        GlobalObjects.SetCommonRegValue<string>(JOVeF9ieGdOoZdieyk5M.nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(~-1866330524 ^ 1866351357), countryCode, RegistryValueKind.String);
                        GlobalObjects.AppLogger.WriteLogVerbose(JOVeF9ieGdOoZdieyk5M.nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(-1965344832 ^ -1965521914), countryCode);

                        // Accepts only non-empty codes of at most four characters. For example, a
                        // response of "unknown" (7 characters) fails the check and is replaced by
                        // the default, while "us" (2) is kept. Because Length is read first, a
                        // null countryCode here would throw and be caught by the outer handler.
                        if (countryCode.Length > 4 || String.IsNullOrEmpty(countryCode))
                        {
                            GlobalObjects.AppLogger.WriteLogVerbose(JOVeF9ieGdOoZdieyk5M.nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(~-468235603 ^ 468386152), countryCode);
                            countryCode = defaultCountryCode;
                            GlobalObjects.SetCommonRegValue<string>(JOVeF9ieGdOoZdieyk5M.nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(-564830737 ^ -564728183), countryCode, RegistryValueKind.String);
                        }
                    }
                    else
                    {
                        // The download failed, so the response body is discarded and the default
                        // code is stored instead.
                        GlobalObjects.AppLogger.WriteLogVerbose(JOVeF9ieGdOoZdieyk5M.nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(-672356855 ^ -672197927));
                        countryCode = defaultCountryCode;
                        GlobalObjects.SetCommonRegValue<string>(JOVeF9ieGdOoZdieyk5M.nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(unchecked(-(-1370993802)) ^ 1370753004), countryCode, RegistryValueKind.String);
                    }
                }

                // The phone value is read from a registry name formed by appending the country
                // code to a fixed prefix, so each country has its own entry. A missing entry gives
                // string.Empty.
                var phone = GlobalObjects.GetCommonRegValue<string>(JOVeF9ieGdOoZdieyk5M.nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(~-631119090 ^ 631089581) + countryCode, String.Empty);
                // The per-country phone is copied into a single shared value, so the result of
                // this lookup replaces whatever was stored there before, including with an empty
                // string.
                GlobalObjects.SetCommonRegValue<string>(JOVeF9ieGdOoZdieyk5M.nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(1681861111 >> 5 ^ 52676497), phone, RegistryValueKind.String);

                // The country code is recorded only when a phone exists for it. Otherwise a
                // related string value is cleared and an integer value is reset to 0.
                if (!string.IsNullOrEmpty(phone))
                {
                    GlobalObjects.SetCommonRegValue<string>(JOVeF9ieGdOoZdieyk5M.nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(1099744582 >> 5 ^ 34591552), countryCode, RegistryValueKind.String);
                }
                else
                {
                    GlobalObjects.SetCommonRegValue<string>(JOVeF9ieGdOoZdieyk5M.nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(unchecked(-916532281 + 1211006916) ^ 294577889), String.Empty, RegistryValueKind.String);
                    GlobalObjects.SetCommonRegValue<int>(JOVeF9ieGdOoZdieyk5M.nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(unchecked(-(-661224138)) ^ 661341216), 0, RegistryValueKind.DWord);
                }
            }
            catch (Exception ex)
            {
                // Every failure inside this method ends here. Registry writes made before the
                // exception stay in place.
                GlobalObjects.AppLogger.LogException(JOVeF9ieGdOoZdieyk5M.nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(968504018 >> 4 ^ 60298833), ex);
            }
        }
        /// <summary>
        /// Runs the whole parameter refresh. The steps are: country and phone, IP lookup, parameter
        /// download, save to file, INI parse, registry writes, then the bookkeeping writes in
        /// finally. Failures at any stage are logged rather than thrown. The finally block relies
        /// on three locals to record the outcome: paramsDownloaded, paramsApplied and downloadTime.
        /// </summary>
        public void DownloadAllRuntimeParams()
        {
            // Stays null until the downloaded document has been parsed, and is only read inside
            // that branch.
            cParams runtimeParams = null;
            // Set to true only after every registry write for the parsed parameters has completed.
            // A parse or conversion error part-way leaves it false, and the finally block then
            // stores the failure marker.
            bool paramsApplied = false;

            // Both start empty so the finally block can always write them. For example, if the IP
            // fetch fails, an empty IP string is stored, and downloadTime stays empty when an
            // exception interrupts the inner block.
            string ipAddress = "";
            string downloadTime = "";

            // Controls whether the finally block writes the built-in fallback values. It becomes
            // true as soon as the parameter document has been fetched, even if parsing it later
            // fails.
            bool paramsDownloaded = false;
            try
            {
                // Runs first so the country code and phone values exist before the parameter
                // request. It catches its own exceptions, so a failure there does not stop the
                // rest.
                SetCountryCodeAndPhoneFromWeb();

                var paramValues = new Dictionary<string, string>();

                var ipResponse = string.Empty;
                var paramResponse = string.Empty;

                try
                {
                    // The parameter request depends on this response. If the IP lookup fails, the
                    // else branch writes a fixed set of values instead, and no parameter URL is
                    // built.
                    if (downloadManager.DownloadWebPage(GlobalObjects.GetIpAddressFinderUrl(), out ipResponse))
                    {
                        // Replaces one fixed substring in the raw response before it is used both
                        // in the URL and in the final registry record.
                        ipAddress = ipResponse.Replace(JOVeF9ieGdOoZdieyk5M.nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(-348419418 ^ -348403284), JOVeF9ieGdOoZdieyk5M.nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(1517665744 ^ 1517555446));
                        // Formats the finder URL and the cleaned IP into one request URL using a
                        // two-argument format string.
                        var paramUrl = string.Format(JOVeF9ieGdOoZdieyk5M.nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(-1372644214 ^ -1372804816), GlobalObjects.GetParamFinderUrl(), ipAddress);
                        // An early return here still runs the finally block. paramsDownloaded is
                        // still false at that point, so the fallback values are written, together
                        // with the IP just obtained and an empty download time.
                        if (!downloadManager.DownloadWebPage(paramUrl, out paramResponse))
                        {
                            GlobalObjects.AppLogger.WriteLogVerbose(JOVeF9ieGdOoZdieyk5M.nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(1690646890 ^ 1690733752) + paramUrl);
                            return;
                        }

                        // Marked before parsing so that a later parse failure does not trigger the
                        // fallback writes in finally.
                        paramsDownloaded = true;

                        // The response must be written to disk before the next line, because
                        // cIniReader reads the parameters from that file rather than from the
                        // string.
                        GlobalObjects.AppLogger.WriteToFile(paramResponse, GlobalObjects.GetParamSaveFile(), false);
                        var iniReader = new cIniReader(GlobalObjects.GetParamSaveFile());
                        foreach (var section in iniReader.GetAllSections())
                        {
                            try
                            {
                                // Within one section, GroupBy keeps only the first entry for each
                                // key, so repeated keys there do not throw. Across sections, Union
                                // drops only pairs identical in key case and value, and
                                // ToDictionary then lowercases every key. For example, if an
                                // earlier section gave "src"="a" and a later one gives "Src"="a"
                                // or "src"="b", ToDictionary throws and that whole later section
                                // is skipped.
                                paramValues = paramValues.Union(iniReader.GetSectionKeyValList(section).GroupBy(x => x.Key).Select(y => y.First())).ToDictionary(item => item.Key.ToLower(), item => item.Value);
                            }
                            catch (Exception ex)
                            {
                                // Logs the name of the section that could not be merged, and
                                // continues with the next section; paramValues keeps what it had
                                // before.
                                GlobalObjects.AppLogger.LogException(JOVeF9ieGdOoZdieyk5M.nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(-284480884 ^ 424395189 ^ -163357335) + section, ex);
                            }
                        }

                        // Each overwrite flag is true only when its stored integer is exactly 1. A
                        // missing value reads as 0, which leaves the corresponding stored
                        // attribution value untouched below.
                        var overwriteCampaign = GlobalObjects.GetCommonRegValue<int>(JOVeF9ieGdOoZdieyk5M.nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(266771510 >> 3 ^ 33514802), 0) == 1;
                        var overwriteSource = GlobalObjects.GetCommonRegValue<int>(JOVeF9ieGdOoZdieyk5M.nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(unchecked(2091185427 - 1245675710) ^ 845595281), 0) == 1;
                        var overwritePixel = GlobalObjects.GetCommonRegValue<int>(JOVeF9ieGdOoZdieyk5M.nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(-656057135 ^ 1919794388 ^ -1433708847), 0) == 1;
                        var overwritePublisher = GlobalObjects.GetCommonRegValue<int>(JOVeF9ieGdOoZdieyk5M.nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(unchecked(-(-661224138)) ^ 661310498), 0) == 1;
                        // Each property is looked up in the lowercased dictionary, so a key string
                        // only matches if it is lowercase. String fields default to "" when
                        // absent. The integer fields use a fallback string passed through
                        // Convert.ToInt32, so a present but non-numeric value throws
                        // FormatException, which the inner catch handles before paramsApplied is
                        // set.
                        runtimeParams = new cParams()
                        {
                            Source = paramValues.GetValueOrDefault(JOVeF9ieGdOoZdieyk5M.nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(-1991749168 ^ -1991514328), ""),
                            Campaign = paramValues.GetValueOrDefault(JOVeF9ieGdOoZdieyk5M.nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(-990253926 ^ -990225526), ""),
                            Publisher = paramValues.GetValueOrDefault(JOVeF9ieGdOoZdieyk5M.nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(588360268 ^ 1928309960 ^ 1375580584), ""),
                            Medium = paramValues.GetValueOrDefault(JOVeF9ieGdOoZdieyk5M.nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(629690385 ^ 629925715), ""),
                            X_at = paramValues.GetValueOrDefault(JOVeF9ieGdOoZdieyk5M.nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(-1278280065 >> 3 ^ -159749995), ""),
                            X_context = paramValues.GetValueOrDefault(JOVeF9ieGdOoZdieyk5M.nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(unchecked(255124388 + -436154309) ^ -181009219), ""),
                            X_plt = paramValues.GetValueOrDefault(JOVeF9ieGdOoZdieyk5M.nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(unchecked(805256171 + 1958174222) ^ -1531592233), ""),
                            X_var1 = paramValues.GetValueOrDefault(JOVeF9ieGdOoZdieyk5M.nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(-1212814193 ^ -1212762939), ""),
                            X_lpid = paramValues.GetValueOrDefault(JOVeF9ieGdOoZdieyk5M.nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(1302670713 ^ 1302754785), ""),
                            X_btnid = paramValues.GetValueOrDefault(JOVeF9ieGdOoZdieyk5M.nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(-1532754569 << 6 ^ 687998328), ""),
                            X_var2 = paramValues.GetValueOrDefault(JOVeF9ieGdOoZdieyk5M.nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(1517665744 ^ 1517741492), ""),
                            X_var3 = paramValues.GetValueOrDefault(JOVeF9ieGdOoZdieyk5M.nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(-1212814193 ^ -1212762895), ""),
                            X_referurl = paramValues.GetValueOrDefault(JOVeF9ieGdOoZdieyk5M.nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(-284480884 ^ 424395189 ^ -163357611), ""),
                            Pixel = paramValues.GetValueOrDefault(JOVeF9ieGdOoZdieyk5M.nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(~2092526299 ^ -2092528676), ""),
                            ShowTutorial = Convert.ToInt32(paramValues.GetValueOrDefault(JOVeF9ieGdOoZdieyk5M.nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(367450201 ^ 367310639), JOVeF9ieGdOoZdieyk5M.nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(259046685 ^ 259044421))),
                            ActivationFlow = Convert.ToInt32(paramValues.GetValueOrDefault(JOVeF9ieGdOoZdieyk5M.nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(unchecked(527458904 + 585039250) ^ 1112336490), JOVeF9ieGdOoZdieyk5M.nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(-672356855 ^ -672198249))),
                            PlanProdictId = Convert.ToInt32(paramValues.GetValueOrDefault(JOVeF9ieGdOoZdieyk5M.nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(unchecked(-(-952702796)) ^ 952803560), JOVeF9ieGdOoZdieyk5M.nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(988579493 << 4 ^ -1362371104))),
                            TrialCleanFlowId = Convert.ToInt32(paramValues.GetValueOrDefault(JOVeF9ieGdOoZdieyk5M.nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(-1532754569 << 6 ^ 688056954), JOVeF9ieGdOoZdieyk5M.nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(-284480884 ^ 424395189 ^ -163534385))),
                            BundleIntallTime = Convert.ToInt32(paramValues.GetValueOrDefault(JOVeF9ieGdOoZdieyk5M.nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(1825059993 ^ 1825276767), JOVeF9ieGdOoZdieyk5M.nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(1635130803 ^ 1635101289))),
                            MSclkId = paramValues.GetValueOrDefault(JOVeF9ieGdOoZdieyk5M.nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(~-1490770128 ^ 1490612011), ""),
                            GCLId = paramValues.GetValueOrDefault(JOVeF9ieGdOoZdieyk5M.nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(unchecked(805256171 + 1958174222) ^ -1531630065), ""),
                            HideAfterInstallPage = Convert.ToInt32(paramValues.GetValueOrDefault(JOVeF9ieGdOoZdieyk5M.nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(unchecked(-(20076156)) ^ -20049536), JOVeF9ieGdOoZdieyk5M.nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(unchecked(90328254 - -89201855) ^ 179527717))),
                            HideAfterUnInstallPage = Convert.ToInt32(paramValues.GetValueOrDefault(JOVeF9ieGdOoZdieyk5M.nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(1447196141 ^ 1447153141), JOVeF9ieGdOoZdieyk5M.nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(unchecked(-(1665894117)) ^ -1665896381))),
                            ShowDetectedFolderFiles = Convert.ToInt32(paramValues.GetValueOrDefault(JOVeF9ieGdOoZdieyk5M.nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(unchecked(-916532281 + 1211006916) ^ 294579109), JOVeF9ieGdOoZdieyk5M.nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(unchecked(-(-661224138)) ^ 661222290))),


                        };
                        // The non-short-circuit & evaluates both sides, and both are plain
                        // booleans. A value is written only when the download supplied a non-empty
                        // value and its overwrite flag is 1, so an empty download never clears an
                        // existing stored value.
                        if (!string.IsNullOrEmpty(runtimeParams.Campaign) & overwriteCampaign)
                        {
                            GlobalObjects.SetCommonRegValue<string>(JOVeF9ieGdOoZdieyk5M.nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(unchecked(-(1665894117)) ^ -1665675765), runtimeParams.Campaign, RegistryValueKind.String);
                            GlobalObjects.SetUserRegValue<string>(JOVeF9ieGdOoZdieyk5M.nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(1988698024 ^ 1988798648), runtimeParams.Campaign, RegistryValueKind.String);
                        }
                        if (!string.IsNullOrEmpty(runtimeParams.Source) & overwriteSource)
                        {
                            GlobalObjects.SetCommonRegValue<string>(JOVeF9ieGdOoZdieyk5M.nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(unchecked(1249484982 - 676987713) ^ 572271501), runtimeParams.Source, RegistryValueKind.String);
                            GlobalObjects.SetUserRegValue<string>(JOVeF9ieGdOoZdieyk5M.nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(unchecked(-(20076156)) ^ -20045956), runtimeParams.Source, RegistryValueKind.String);
                        }
                        if (!string.IsNullOrEmpty(runtimeParams.Pixel) & overwritePixel)
                        {
                            GlobalObjects.SetCommonRegValue<string>(JOVeF9ieGdOoZdieyk5M.nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(1549082414 ^ 1549074902), runtimeParams.Pixel, RegistryValueKind.String);
                            GlobalObjects.SetUserRegValue<string>(JOVeF9ieGdOoZdieyk5M.nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(-1207399396 ^ -1207397660), runtimeParams.Pixel, RegistryValueKind.String);
                        }
                        if (!string.IsNullOrEmpty(runtimeParams.Publisher) & overwritePublisher)
                        {
                            GlobalObjects.SetCommonRegValue<string>(JOVeF9ieGdOoZdieyk5M.nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(1841781625 ^ -1808092488 ^ -100770067), runtimeParams.Publisher, RegistryValueKind.String);
                            GlobalObjects.SetUserRegValue<string>(JOVeF9ieGdOoZdieyk5M.nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(1447196141 ^ 1447150273), runtimeParams.Publisher, RegistryValueKind.String);
                        }

                        // Unlike the four guarded values above, these string fields are written
                        // unconditionally, so a key missing from the download stores "" over any
                        // previous value.
                        GlobalObjects.SetCommonRegValue<string>(JOVeF9ieGdOoZdieyk5M.nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(unchecked(-(418358953)) ^ -418124267), runtimeParams.Medium, RegistryValueKind.String);
                        GlobalObjects.SetCommonRegValue<string>(JOVeF9ieGdOoZdieyk5M.nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(-1068578439 >> 2 ^ -267385596), runtimeParams.X_at, RegistryValueKind.String);
                        GlobalObjects.SetCommonRegValue<string>(JOVeF9ieGdOoZdieyk5M.nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(1292061943 ^ 1291910037), runtimeParams.X_context, RegistryValueKind.String);
                        GlobalObjects.SetCommonRegValue<string>(JOVeF9ieGdOoZdieyk5M.nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(2119296919 ^ 2119352249), runtimeParams.X_plt, RegistryValueKind.String);
                        GlobalObjects.SetCommonRegValue<string>(JOVeF9ieGdOoZdieyk5M.nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(1058543066 ^ 1058753936), runtimeParams.X_var1, RegistryValueKind.String);
                        GlobalObjects.SetCommonRegValue<string>(JOVeF9ieGdOoZdieyk5M.nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(-1532754569 << 6 ^ 687998296), runtimeParams.X_lpid, RegistryValueKind.String);
                        GlobalObjects.SetCommonRegValue<string>(JOVeF9ieGdOoZdieyk5M.nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(-1608681664 ^ -1608634376), runtimeParams.X_btnid, RegistryValueKind.String);
                        GlobalObjects.SetCommonRegValue<string>(JOVeF9ieGdOoZdieyk5M.nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(1099744582 >> 5 ^ 34553422), runtimeParams.X_var2, RegistryValueKind.String);
                        GlobalObjects.SetCommonRegValue<string>(JOVeF9ieGdOoZdieyk5M.nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(-1022260287 ^ -1022176321), runtimeParams.X_var3, RegistryValueKind.String);
                        GlobalObjects.SetCommonRegValue<string>(JOVeF9ieGdOoZdieyk5M.nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(1069239904 ^ 1600418238 ^ 1625065650), runtimeParams.X_referurl, RegistryValueKind.String);

                        // Integer settings are stored as DWORDs. Missing keys were already
                        // converted from the fallback strings when the object was built.
                        GlobalObjects.SetCommonRegValue<int>(JOVeF9ieGdOoZdieyk5M.nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(1988698024 ^ 1988798504), runtimeParams.ActivationFlow, RegistryValueKind.DWord);
                        GlobalObjects.SetCommonRegValue<int>(JOVeF9ieGdOoZdieyk5M.nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(~841016856 ^ -841124207), runtimeParams.ShowTutorial, RegistryValueKind.DWord);
                        // The same set of values is mirrored into the user registry area, so both
                        // areas end up holding matching copies.
                        GlobalObjects.SetUserRegValue<string>(JOVeF9ieGdOoZdieyk5M.nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(~409938977 ^ -409770852), runtimeParams.Medium, RegistryValueKind.String);
                        GlobalObjects.SetUserRegValue<string>(JOVeF9ieGdOoZdieyk5M.nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(~409938977 ^ -409770876), runtimeParams.X_at, RegistryValueKind.String);
                        GlobalObjects.SetUserRegValue<string>(JOVeF9ieGdOoZdieyk5M.nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(2141541062 ^ 2141644196), runtimeParams.X_context, RegistryValueKind.String);
                        GlobalObjects.SetUserRegValue<string>(JOVeF9ieGdOoZdieyk5M.nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(1690646890 ^ 1690722628), runtimeParams.X_plt, RegistryValueKind.String);
                        GlobalObjects.SetUserRegValue<string>(JOVeF9ieGdOoZdieyk5M.nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(844041626 ^ 843863504), runtimeParams.X_var1, RegistryValueKind.String);
                        GlobalObjects.SetUserRegValue<string>(JOVeF9ieGdOoZdieyk5M.nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(1302670713 ^ 1302754785), runtimeParams.X_lpid, RegistryValueKind.String);
                        GlobalObjects.SetUserRegValue<string>(JOVeF9ieGdOoZdieyk5M.nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(910230668 ^ 1203318852 ^ 1912302704), runtimeParams.X_btnid, RegistryValueKind.String);
                        GlobalObjects.SetUserRegValue<string>(JOVeF9ieGdOoZdieyk5M.nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(1069239904 ^ 1600418238 ^ 1625057210), runtimeParams.X_var2, RegistryValueKind.String);
                        GlobalObjects.SetUserRegValue<string>(JOVeF9ieGdOoZdieyk5M.nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(47071511 ^ 46995817), runtimeParams.X_var3, RegistryValueKind.String);
                        GlobalObjects.SetUserRegValue<string>(JOVeF9ieGdOoZdieyk5M.nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(-1154772287 ^ -1154996819), runtimeParams.X_referurl, RegistryValueKind.String);

                        GlobalObjects.SetUserRegValue<int>(JOVeF9ieGdOoZdieyk5M.nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(1838746956 ^ 1838856908), runtimeParams.ActivationFlow, RegistryValueKind.DWord);
                        GlobalObjects.SetUserRegValue<int>(JOVeF9ieGdOoZdieyk5M.nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(~-99556602 ^ 99447695), runtimeParams.ShowTutorial, RegistryValueKind.DWord);
                        // These two settings are written to the common area only.
                        GlobalObjects.SetCommonRegValue<int>(JOVeF9ieGdOoZdieyk5M.nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(1229978804 ^ 1229735088), runtimeParams.HideAfterInstallPage, RegistryValueKind.DWord);
                        GlobalObjects.SetCommonRegValue<int>(JOVeF9ieGdOoZdieyk5M.nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(1829033350 ^ 1829203358), runtimeParams.HideAfterUnInstallPage, RegistryValueKind.DWord);
                        // Written only for positive values, so 0 or a negative number from the
                        // download leaves the stored setting as it was.
                        if (runtimeParams.ShowDetectedFolderFiles > 0)
                        {
                            GlobalObjects.SetCommonRegValue<int>(JOVeF9ieGdOoZdieyk5M.nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(1566178740 >> 5 ^ 48854979), runtimeParams.ShowDetectedFolderFiles, RegistryValueKind.DWord);
                        }

                        // This value goes to the user area only, unlike most other settings, which
                        // are stored in both.
                        GlobalObjects.SetUserRegValue<int>(JOVeF9ieGdOoZdieyk5M.nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(1841781625 ^ -1808092488 ^ -100770297), runtimeParams.BundleIntallTime, RegistryValueKind.DWord);
                        // As with the guard above, only a positive id replaces the stored one, in
                        // both registry areas.
                        if (runtimeParams.PlanProdictId > 0)
                        {
                            GlobalObjects.SetCommonRegValue<int>(JOVeF9ieGdOoZdieyk5M.nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(1687163335 ^ 1687397987), runtimeParams.PlanProdictId, RegistryValueKind.DWord);
                            GlobalObjects.SetUserRegValue<int>(JOVeF9ieGdOoZdieyk5M.nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(20033430 ^ 20060210), runtimeParams.PlanProdictId, RegistryValueKind.DWord);
                        }

                        // Always written, so a missing key stores whatever the fallback string
                        // converted to.
                        GlobalObjects.SetCommonRegValue<int>(JOVeF9ieGdOoZdieyk5M.nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(1825059993 ^ 1825276707), runtimeParams.TrialCleanFlowId, RegistryValueKind.DWord);

                        // The two click identifiers are stored as strings in the common area only,
                        // and empty strings are written when absent.
                        GlobalObjects.SetCommonRegValue<string>(JOVeF9ieGdOoZdieyk5M.nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(-672356855 ^ -672198163), runtimeParams.MSclkId, RegistryValueKind.String);
                        GlobalObjects.SetCommonRegValue<string>(JOVeF9ieGdOoZdieyk5M.nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(-1278280065 >> 3 ^ -159750087), runtimeParams.GCLId, RegistryValueKind.String);

                        // Reached only when every write above succeeded without an exception.
                        paramsApplied = true;
                    }
                    else
                    {
                        // When the IP lookup fails, three fixed integers and a zero are written
                        // instead of downloaded values. paramsDownloaded stays false, so the
                        // finally block still adds the fallback attribution values.
                        GlobalObjects.SetCommonRegValue<int>(JOVeF9ieGdOoZdieyk5M.nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(-1731807342 ^ -1731919818), 166, RegistryValueKind.DWord);
                        GlobalObjects.SetUserRegValue<int>(JOVeF9ieGdOoZdieyk5M.nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(unchecked(1250652141 - 396793629) ^ 854028148), 166, RegistryValueKind.DWord);
                        GlobalObjects.SetUserRegValue<int>(JOVeF9ieGdOoZdieyk5M.nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(-1022260287 ^ -1022215103), 4, RegistryValueKind.DWord);
                        GlobalObjects.SetUserRegValue<int>(JOVeF9ieGdOoZdieyk5M.nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(unchecked(255124388 + -436154309) ^ -180888407), 0, RegistryValueKind.DWord);
                    }

                    // Recorded for both the success and the IP-failure paths. It is skipped when
                    // an exception or the early return leaves this block first, and an empty time
                    // is then stored.
                    downloadTime = DateTime.UtcNow.ToString(JOVeF9ieGdOoZdieyk5M.nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(1690646890 ^ 1690730794));
                }
                catch (Exception innerEx)
                {
                    // Catches download, parse, conversion and registry errors from the steps
                    // above, so control always reaches the finally block with the flags as far as
                    // they got.
                    GlobalObjects.AppLogger.LogException(JOVeF9ieGdOoZdieyk5M.nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(-1869263565 ^ -1450937562 ^ 957515387), innerEx);
                }
            }
            catch (Exception outerEx)
            {
                // Catches anything thrown outside the inner block, such as from the calls that run
                // before it.
                GlobalObjects.AppLogger.LogException(JOVeF9ieGdOoZdieyk5M.nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(1292061943 ^ 1291908127), outerEx);
            }
            finally
            {
                // Wrapped in its own try so a failing registry write here is logged rather than
                // thrown out of the method, which never reports failure to its caller.
                try
                {
                    // The IP, the time and the success marker are written on every path, including
                    // the early return, and both registry areas receive the same three values.
                    GlobalObjects.SetCommonRegValue<string>(JOVeF9ieGdOoZdieyk5M.nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(1640961154 ^ 1640803742), ipAddress, RegistryValueKind.String);
                    GlobalObjects.SetCommonRegValue<string>(JOVeF9ieGdOoZdieyk5M.nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(unchecked(1250652141 - 396793629) ^ 854032418), downloadTime, RegistryValueKind.String);
                    // Stores one of two fixed strings depending on paramsApplied. A download that
                    // succeeded but failed during parsing therefore still records the failure
                    // marker.
                    GlobalObjects.SetCommonRegValue<string>(JOVeF9ieGdOoZdieyk5M.nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(-1891852647 ^ -1891686465), paramsApplied ? JOVeF9ieGdOoZdieyk5M.nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(-1697895540 ^ -1697879686) : JOVeF9ieGdOoZdieyk5M.nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(-672356855 ^ -672354479), RegistryValueKind.String);

                    GlobalObjects.SetUserRegValue<string>(JOVeF9ieGdOoZdieyk5M.nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(unchecked(1249484982 - 676987713) ^ 572269673), ipAddress, RegistryValueKind.String);
                    GlobalObjects.SetUserRegValue<string>(JOVeF9ieGdOoZdieyk5M.nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(~2092526299 ^ -2092577322), downloadTime, RegistryValueKind.String);
                    GlobalObjects.SetUserRegValue<string>(JOVeF9ieGdOoZdieyk5M.nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(-1022260287 ^ -1022217497), paramsApplied ? JOVeF9ieGdOoZdieyk5M.nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(unchecked(805256171 + 1958174222) ^ -1531520241) : JOVeF9ieGdOoZdieyk5M.nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(~1551738268 ^ -1551740101), RegistryValueKind.String);


                    // Runs when the IP lookup failed, the parameter download failed, or an
                    // exception came before the download. The stored attribution values are then
                    // replaced with the values GlobalObjects supplies locally.
                    if (!paramsDownloaded)
                    {
                        GlobalObjects.SetCommonRegValue<string>(JOVeF9ieGdOoZdieyk5M.nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(-656057135 ^ 1919794388 ^ -1433708803), GlobalObjects.GetUTMSource(), RegistryValueKind.String);
                        GlobalObjects.SetUserRegValue<string>(JOVeF9ieGdOoZdieyk5M.nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(-1991749168 ^ -1991514328), GlobalObjects.GetUTMSource(), RegistryValueKind.String);
                        GlobalObjects.SetCommonRegValue<string>(JOVeF9ieGdOoZdieyk5M.nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(unchecked(-2080475736 - 1181854556) ^ 1032813916), GlobalObjects.GetUTMCAM(), RegistryValueKind.String);
                        GlobalObjects.SetUserRegValue<string>(JOVeF9ieGdOoZdieyk5M.nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(unchecked(-345657051 + -1531429836) ^ -1877058999), GlobalObjects.GetUTMCAM(), RegistryValueKind.String);
                        GlobalObjects.SetCommonRegValue<string>(JOVeF9ieGdOoZdieyk5M.nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(-1288523052 ^ -1288632938), GlobalObjects.GetUTMMedium(), RegistryValueKind.String);
                        GlobalObjects.SetUserRegValue<string>(JOVeF9ieGdOoZdieyk5M.nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(unchecked(-(418424767)) ^ -418582781), GlobalObjects.GetUTMMedium(), RegistryValueKind.String);
                        GlobalObjects.SetCommonRegValue<string>(JOVeF9ieGdOoZdieyk5M.nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(626333697 ^ 626329337), GlobalObjects.GetPIXEL(), RegistryValueKind.String);
                        GlobalObjects.SetUserRegValue<string>(JOVeF9ieGdOoZdieyk5M.nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(1598144312 ^ 1598136768), GlobalObjects.GetPIXEL(), RegistryValueKind.String);
                        // Two common-area integer settings are reset to 0 in the fallback case.
                        GlobalObjects.SetCommonRegValue<int>(JOVeF9ieGdOoZdieyk5M.nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(~2092526299 ^ -2092618464), 0, RegistryValueKind.DWord);
                        GlobalObjects.SetCommonRegValue<int>(JOVeF9ieGdOoZdieyk5M.nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(-672356855 ^ -672195055), 0, RegistryValueKind.DWord);
                    }
                }
                catch (Exception finalEx)
                {
                    // A failure in any of these bookkeeping writes stops the remaining ones in
                    // this block; the exception is logged and the method returns normally.
                    GlobalObjects.AppLogger.LogException(JOVeF9ieGdOoZdieyk5M.nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(unchecked(805256171 + 1958174222) ^ -1531633463), finalEx);
                }
            }

        }
    }
}
