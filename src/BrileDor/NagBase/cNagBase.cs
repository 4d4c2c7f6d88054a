/*
 * Decides which promotional nag to show, when to show it next and which discount applies, based on
 * how many days the application has been installed, the last scan results and a nag configuration
 * read from the update XML or built from defaults. GetTimerNagNotifier supplies the configuration,
 * and GetNagTimerTag turns the day ranges that cover the install day into a list of timer tags.
 * The caller holds that list as a boxed object and passes it back by ref to GetNagTypeToShow,
 * IsNagToShow and GetConditionalNagTypeToShow, which advance per-tag ShownOccurrence counters to
 * rotate through nag types. The private conditional list is filled by GetNagTimerTag and later
 * read and mutated by the conditional methods, so GetNagTimerTag must run first for a conditional
 * nag to be chosen. Every method logs exceptions and returns whatever it has built so far.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Controls;
using BrileDor.Base;
using BrileDor.Upgrader;
using BrileDor.Utility;

namespace BrileDor.NagBase
{
    public class cNagBase
    {
        /// <summary>
        /// Conditional nag entries shared across calls: GetNagTimerTag appends one entry each time
        /// it finds an AppConditional tag, and nothing in this class removes entries, so the list
        /// grows with repeated calls. The conditional methods read it and advance its
        /// ShownOccurrence counters.
        /// </summary>
        private List<cNagTimerTagConditional> oNagTimerTagConditionals = null;

        /// <summary>
        /// Supplies the current method name to every exception log entry in this class.
        /// </summary>
        private readonly cCallerInfo theEngineObj = new cCallerInfo();

        public cNagBase()
        {
            try
            {
                this.oNagTimerTagConditionals = new List<cNagTimerTagConditional>();
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException(theEngineObj.MethodName(), ex);
            }
        }

        /// <summary>
        /// Builds the tag list for the current install day, taking every day range whose inclusive
        /// DayStart..DayEnd covers DaysInstalled. Overlapping ranges each contribute their tags,
        /// ordered by NagOrder within a range and by range order across ranges. With the default
        /// ranges, day 4 yields TrayNotifier, Center and AppConditional from the 1..365 range, then
        /// Discount from the 4..365 range.
        /// </summary>
        public List<cNagTimerTag> GetNagTimerTag(cNagNotifier oNagNotifier)
        {
            List<cNagTimerTag> lst_oNagTimerTag = null;
            try
            {
                lst_oNagTimerTag = new List<cNagTimerTag>();
                int nInstalledDaysCount = GlobalObjects.LicManager.regDetails.DaysInstalled;
                // A failing range is logged and skipped, so the tags from other ranges are still
                // returned.
                foreach (cNagDayRange oNagDayRange in oNagNotifier.lstNagDateRange)
                {
                    try
                    {
                        if (nInstalledDaysCount >= oNagDayRange.DayStart && nInstalledDaysCount <= oNagDayRange.DayEnd)
                        {
                            foreach (var oData in oNagDayRange.lstNagDetails.OrderBy(X => X.NagOrder))
                            {
                                try
                                {
                                    // Copies only the scheduling fields into the tag.
                                    // ShownOccurrence starts from the tag's own default and is
                                    // advanced later by GetNagType.
                                    lst_oNagTimerTag.Add(new cNagTimerTag() { NagOrder = oData.NagOrder, NagType = oData.NagType, Occurrence = oData.Occurrence, IsValidateCount = oData.IsValidateCount });

                                }
                                catch (Exception ex)
                                {
                                    GlobalObjects.AppLogger.LogException(theEngineObj.MethodName(), ex);
                                }
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        GlobalObjects.AppLogger.LogException(theEngineObj.MethodName(), ex);
                    }

                }
                // Only the first AppConditional tag is converted. The scan-based category is fixed
                // at this moment and stored in the shared conditional list.
                var oConditionalNag = lst_oNagTimerTag.FirstOrDefault(X => X.NagType == eNagType.AppConditional);
                if (oConditionalNag != null)
                {
                    oNagTimerTagConditionals.Add(GetconvertedNagTimerTagConditional(oConditionalNag, oNagNotifier));

                }
                return lst_oNagTimerTag;
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException(theEngineObj.MethodName(), ex);
                return lst_oNagTimerTag;
            }
            finally
            {
                // Clearing the local in finally does not affect the caller, because the list
                // reference has already been captured for the return.
                lst_oNagTimerTag = null;
            }
        }

        /// <summary>
        /// Returns the nag configuration from the update XML. The built-in default is used when
        /// deserialization reports failure or the file holds no NagNotifier. If an exception
        /// occurs, null is returned.
        /// </summary>
        public cNagNotifier GetTimerNagNotifier()
        {
            cNagNotifier oNagNotifier = null;
            cUpgradeDetails oUpgradeDetails = null;
            try
            {

                if (GlobalObjects.SERIALIZE_DATA.DeserializeObjectFromXML(ref oUpgradeDetails, GlobalObjects.GetUpdateXMlPath()))
                {
                    oNagNotifier = oUpgradeDetails.NagNotifier;
                    if (oNagNotifier == null)
                    {
                        oNagNotifier = DefaultNagNotifier();
                    }
                }
                else
                {
                    oNagNotifier = DefaultNagNotifier();
                }
                return oNagNotifier;
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException(theEngineObj.MethodName(), ex);
                return oNagNotifier;
            }
            finally
            {
                // These assignments only clear locals. The notifier already selected for the
                // return is still returned.
                oNagNotifier = null;
                oUpgradeDetails = null;
            }
        }

        /// <summary>
        /// Returns true while at least one tag has IsNagTypeShown false. The argument is a boxed
        /// object, so anything other than a List of cNagTimerTag yields false.
        /// </summary>
        public bool IsNagToShow(object NagTimerTags)
        {
            bool bTurnOn = false;
            try
            {
                if (NagTimerTags is List<cNagTimerTag>)
                {
                    bTurnOn = (NagTimerTags as List<cNagTimerTag>).Count(X => X.IsNagTypeShown == false) > 0;
                }

            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException(theEngineObj.MethodName(), ex);
            }
            finally
            {
            }
            return bTurnOn;
        }

        /// <summary>
        /// Unboxes the caller's tag list, lets GetNagType advance its counters, and stores it back
        /// through the ref. A non-list argument leaves it untouched and yields None.
        /// </summary>
        public eNagType GetNagTypeToShow(cNagNotifier oNagNotifier, ref object NagTimerTags, int nFoundCount)
        {
            eNagType eNagType = eNagType.None;
            try
            {
                if (NagTimerTags is List<cNagTimerTag>)
                {
                    List<cNagTimerTag> oNagTimerTag=null;
                    oNagTimerTag = NagTimerTags as List<cNagTimerTag>;
                    eNagType = GetNagType(oNagNotifier, ref oNagTimerTag, nFoundCount);
                    NagTimerTags = oNagTimerTag;
                }
                return eNagType;
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException(theEngineObj.MethodName(), ex);
                return eNagType;
            }
        }

        /// <summary>
        /// Picks the discount entry whose day range covers the install day, using a two-pass
        /// precedence. First it looks for an entry whose APPSource matches the UTM source, compared
        /// case-insensitively through ToLower. If no such entry exists, it falls back to an entry
        /// with an empty or null APPSource. When the subscription has expired, both passes also
        /// require Type Expired. If nothing matches, the result is a new object with AppDiscount
        /// None rather than null.
        /// </summary>
        public cAPPDiscount GetApplicationDiscount(cNagNotifier oNagNotifier)
        {
            cAPPDiscount oRetAppDiscount = null;
            var oInvRegDetails = GlobalObjects.LicManager.regDetails;
            try
            {
                oRetAppDiscount = new cAPPDiscount();
                oRetAppDiscount.AppDiscount = eAppDiscount.None;
                if (oNagNotifier != null && oNagNotifier.lstAPPDiscount.Count > 0)
                {
                    List<cAPPDiscount> oAPPDiscounts = null;
                    cAPPDiscount oAPPDiscount = null;
                    try
                    {
                        // Keeps only entries whose DayStart..DayEnd range contains the install
                        // day, as judged by IsAppInstallDayInRange. The source checks below then
                        // only choose among these.
                        oAPPDiscounts = new List<cAPPDiscount>(oNagNotifier.lstAPPDiscount.Where(X => GlobalObjects.IsAppInstallDayInRange(X.DayStart, X.DayEnd)));
                        if (oAPPDiscounts.Count > 0)
                        {
                            if (oInvRegDetails.RegStatus == eRegStats.SubscriptionExpired)
                            {
                                oAPPDiscount = oAPPDiscounts.FirstOrDefault(X => !string.IsNullOrEmpty(X.APPSource) && X.APPSource.ToLower() == GlobalObjects.GetUTMSource().ToLower() && X.Type == eStatusType.Expired);
                            }
                            else
                            {
                                oAPPDiscount = oAPPDiscounts.FirstOrDefault(X => !string.IsNullOrEmpty(X.APPSource) && X.APPSource.ToLower() == GlobalObjects.GetUTMSource().ToLower());
                            }
                            if (oAPPDiscount != null)
                            {
                                oRetAppDiscount = oAPPDiscount;
                            }
                            else
                            {
                                // The fallback runs only when no source-specific entry matched, so
                                // a matching source always wins over a generic entry on the same
                                // day.
                                if (oInvRegDetails.RegStatus == eRegStats.SubscriptionExpired)
                                {
                                    oAPPDiscount = oAPPDiscounts.FirstOrDefault(X => string.IsNullOrEmpty(X.APPSource) && X.Type == eStatusType.Expired);
                                }
                                else
                                {
                                    oAPPDiscount = oAPPDiscounts.FirstOrDefault(X => string.IsNullOrEmpty(X.APPSource));
                                }
                                if (oAPPDiscount != null)
                                {
                                    oRetAppDiscount = oAPPDiscount;
                                }
                            }
                        }

                    }
                    catch (Exception ex)
                    {
                        GlobalObjects.AppLogger.LogException(theEngineObj.MethodName(), ex);
                    }
                    finally
                    {
                        oAPPDiscounts = null;
                    }
                }

            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException(theEngineObj.MethodName(), ex);
            }
            return oRetAppDiscount;
        }

        /// <summary>
        /// Builds the configuration used when the update XML gives none. Thresholds come from the
        /// GlobalObjects smart values and the timer minutes from the config keys NagTimer and
        /// NagAfterTimer. The discount list and day ranges are hardcoded. SetNagTimerInterval lets
        /// a matching day range's minutes replace these notifier-level times.
        /// </summary>
        private cNagNotifier DefaultNagNotifier()
        {
            cNagNotifier oNagNotifier = null;
            try
            {
                oNagNotifier = new cNagNotifier();
                oNagNotifier.IsNagTimerEnable = true;
                oNagNotifier.NagDriverCount = GlobalObjects.SmartDriverCount;
                oNagNotifier.NagJunkPrivacySize = GlobalObjects.SmartJunkPrivacySize;
                oNagNotifier.TimerStartTime = GlobalObjects.GetKeyFromConfig<int>("NagTimer");
                oNagNotifier.TimerNextTime = GlobalObjects.GetKeyFromConfig<int>("NagAfterTimer");
                oNagNotifier.lstAPPDiscount = new List<cAPPDiscount>(GetAPPDiscountList());
                oNagNotifier.lstNagDateRange = new List<cNagDayRange>(CreateNagDateRange());
                return oNagNotifier;
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException(theEngineObj.MethodName(), ex);
                return oNagNotifier;
            }
            finally
            {
                oNagNotifier = null;
            }
        }

        /// <summary>
        /// Two discount tiers keyed on install day: days 3 to 5 get Discount_20, and days 6 to 365
        /// get Discount_50. Days 1 and 2 match neither tier, so GetApplicationDiscount returns None
        /// on those days.
        /// </summary>
        private List<cAPPDiscount> GetAPPDiscountList()
        {
            List<cAPPDiscount> lstAppDiscount = null;
            try
            {
                lstAppDiscount = new List<cAPPDiscount>();
                cAPPDiscount oCAPPDiscount = new cAPPDiscount();
                oCAPPDiscount.DayStart = 3;
                oCAPPDiscount.DayEnd = 5;
                oCAPPDiscount.AppDiscount = eAppDiscount.Discount_20;
                lstAppDiscount.Add(oCAPPDiscount);

                oCAPPDiscount = new cAPPDiscount();
                oCAPPDiscount.DayStart = 6;
                oCAPPDiscount.DayEnd = 365;
                oCAPPDiscount.AppDiscount = eAppDiscount.Discount_50;
                lstAppDiscount.Add(oCAPPDiscount);
                return lstAppDiscount;
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException(theEngineObj.MethodName(), ex);
                return lstAppDiscount;
            }
            finally
            {
                lstAppDiscount = null;
            }
        }

        /// <summary>
        /// Default day ranges. Days 1 to 365 cycle through TrayNotifier, Center and AppConditional,
        /// each once per round, and from day 4 a Discount nag is added. Tags with IsValidateCount
        /// set are shown only when the caller passes a positive found count.
        /// </summary>
        private List<cNagDayRange> CreateNagDateRange()
        {
            List<cNagDayRange> lstNagDateRange = null;
            try
            {
                lstNagDateRange = new List<cNagDayRange>();
                cNagDayRange value = new cNagDayRange();
                value.TimerStartTime = 15;
                value.TimerNextTime = 150;
                value.DayStart = 1;
                value.DayEnd = 365;
                value.lstNagDetails = new List<cNagDetails>();
                value.lstNagDetails.Add(new cNagDetails() { NagOrder = 1, NagType = eNagType.TrayNotifier, Occurrence = 1, IsValidateCount = true });
                value.lstNagDetails.Add(new cNagDetails() { NagOrder = 2, NagType = eNagType.Center, Occurrence = 1 });
                value.lstNagDetails.Add(new cNagDetails() { NagOrder = 3, NagType = eNagType.AppConditional, Occurrence = 1, IsValidateCount = true });
                lstNagDateRange.Add(value);
                cNagDayRange value1 = new cNagDayRange();
                value.TimerStartTime = 15;
                value.TimerNextTime = 150;
                value1.DayStart = 4;
                value1.DayEnd = 365;
                value1.lstNagDetails = new List<cNagDetails>();
                value1.lstNagDetails.Add(new cNagDetails() { NagOrder = 1, NagType = eNagType.Discount, Occurrence = 1, IsValidateCount = true });
                lstNagDateRange.Add(value1);
                return lstNagDateRange;
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException(theEngineObj.MethodName(), ex);
                return lstNagDateRange;
            }
            finally
            {
                lstNagDateRange = null;
            }
        }

        /// <summary>
        /// Walks occurrence rounds from 0 to the largest Occurrence and returns the first eligible
        /// tag whose ShownOccurrence equals the round. Skipped tags are still advanced, so the next
        /// call moves past them. Example with nFoundCount 0 and all three default tags at 0:
        /// TrayNotifier needs a count, so it is bumped to 1 and skipped. Center needs none, so it
        /// is bumped to 1 and returned. On the next call, round 0 finds only AppConditional, which
        /// is bumped and skipped. Round 1 is never reached because the maximum Occurrence is 1, so
        /// the result is None.
        /// </summary>
        private eNagType GetNagType(cNagNotifier oNagNotifier, ref List<cNagTimerTag> value, int nFoundCount)
        {
            eNagType nRetNag = eNagType.None;
            try
            {
                // Max throws on an empty list. The outer catch then logs the exception and None is
                // returned.
                int nMaxOccurance = value.Max(X => X.Occurrence);
                for (int i = 0; i < nMaxOccurance; i++)
                {

                    try
                    {
                        // Modifying ShownOccurrence inside this lazy Where is harmless to the
                        // enumeration, because the list itself is not changed. A tag bumped from i
                        // to i+1 simply does not reappear in this round.
                        foreach (var c in value.Where(X => X.ShownOccurrence == i))
                        {
                            try
                            {
                                // A tag already marked shown is pushed straight to its Occurrence,
                                // so it drops out of every remaining round.
                                if (c.IsNagTypeShown)
                                {
                                    DeclareNagShownType(c.NagType, ref value, true);
                                    continue;
                                }
                                // Tags with IsValidateCount require nFoundCount above zero. Tags
                                // without it are always eligible.
                                if (c.IsValidateCount ? nFoundCount > 0 : true)
                                {
                                    DeclareNagShownType(c.NagType, ref value, false);
                                    nRetNag = c.NagType;
                                    break;
                                }
                                else
                                {
                                    DeclareNagShownType(c.NagType, ref value, false);
                                    continue;
                                }
                            }
                            catch (Exception ex)
                            {
                                GlobalObjects.AppLogger.LogException(theEngineObj.MethodName(), ex);
                            }
                        }
                        // Stops at the first round that produced a nag, so at most one nag is
                        // returned per call.
                        if (nRetNag != eNagType.None)
                        {
                            break;
                        }
                    }
                    catch (Exception ex)
                    {
                        GlobalObjects.AppLogger.LogException(theEngineObj.MethodName(), ex);
                    }
                }
                return nRetNag;
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException(theEngineObj.MethodName(), ex);
                return nRetNag;
            }
        }

        /// <summary>
        /// Updates only the first tag with the given NagType. Remarking sets ShownOccurrence to
        /// Occurrence, which marks it finished. Otherwise ShownOccurrence is incremented by one.
        /// Because of the break, duplicates of the same type keep their own counters.
        /// </summary>
        private void DeclareNagShownType(eNagType value, ref List<cNagTimerTag> value1, bool IsReMark = false)
        {
            try
            {
                foreach (var c in value1)
                {
                    if (c.NagType == value)
                    {
                        int nShow = 0;
                        nShow = IsReMark ? c.Occurrence : c.ShownOccurrence + 1;
                        c.ShownOccurrence = nShow;
                        break;
                    }
                }
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException(theEngineObj.MethodName(), ex);
            }
        }

        /// <summary>
        /// Returns the next nag delay in milliseconds by converting a minute count with a factor of
        /// 60000. Example: the default day range's TimerStartTime of 15 gives 900000. The
        /// notifier's start or next time is used when positive, otherwise a config key. The first
        /// day range covering the install day then replaces that value, whatever it holds. With no
        /// notifier, the registry-scan config keys are used instead.
        /// </summary>
        public int SetNagTimerInterval(cNagNotifier oNagNotifier, bool IsNextTimer)
        {
            int nTimerInterval = 0;
            try
            {
                int nTimeStart = 0;
                if (oNagNotifier != null)
                {
                    if (IsNextTimer)
                    {
                        if (oNagNotifier.TimerNextTime > 0)
                        {
                            nTimeStart = oNagNotifier.TimerNextTime;
                        }
                        else
                        {
                            nTimeStart = GlobalObjects.GetKeyFromConfig<int>("NagTimerReOccurrence");
                        }

                    }
                    else
                    {
                        if (oNagNotifier.TimerStartTime > 0)
                        {
                            nTimeStart = oNagNotifier.TimerStartTime;
                        }
                        else
                        {
                            nTimeStart = GlobalObjects.GetKeyFromConfig<int>("NagTimerFirstTime");
                        }
                    }
                    // The day-range lookup runs after the notifier-level choice, so a matching
                    // range takes precedence over both the notifier values and the config
                    // fallbacks.
                    if (oNagNotifier.lstNagDateRange.Count > 0)
                    {
                        cNagDayRange oNagDayRange = oNagNotifier.lstNagDateRange.FirstOrDefault(X => GlobalObjects.IsAppInstallDayInRange(X.DayStart, X.DayEnd));
                        if (oNagDayRange != null)
                        {
                            if (IsNextTimer)
                            {
                                nTimeStart = oNagDayRange.TimerNextTime;
                            }
                            else
                            {
                                nTimeStart = oNagDayRange.TimerStartTime;
                            }
                        }
                    }
                }
                else
                {
                    if (IsNextTimer)
                    {
                        nTimeStart = GlobalObjects.GetKeyFromConfig<int>("RegScanTimerReOccurrence");
                    }
                    else
                    {
                        nTimeStart = GlobalObjects.GetKeyFromConfig<int>("RegScanTimerFirstTime");
                    }
                }
                // The multiplication is plain int arithmetic. A config value of 0 yields an
                // interval of 0.
                nTimerInterval = (60000 * nTimeStart);
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException(theEngineObj.MethodName(), ex);
            }
            return nTimerInterval;
        }

        /// <summary>
        /// Chooses the conditional nag category and then syncs the AppConditional tag in the
        /// caller's list with the conditional counters. If the shared conditional list is empty or
        /// the argument is not a tag list, the result is None and nothing is changed.
        /// </summary>
        public eNagTypeConditional GetConditionalNagTypeToShow(ref object NagTimerTags)
        {
            eNagTypeConditional eCondNagType = eNagTypeConditional.None;
            try
            {
                int nShouldShow = 0;
                if (oNagTimerTagConditionals != null && oNagTimerTagConditionals.Count > 0 && NagTimerTags is List<cNagTimerTag>)
                {
                    // This call advances the conditional counters, so the counter summary below
                    // sees the values after this pick.
                    eCondNagType = GetConditionalNagTypeDefault();
                    try
                    {
                        List<cNagTimerTag> value = NagTimerTags as List<cNagTimerTag>;
                        // Takes the highest ShownOccurrence among the conditional entries. If
                        // every entry has reached that value, it is copied to the AppConditional
                        // tag, otherwise one less is copied. Example: counters 2 and 2 give 2, and
                        // counters 2 and 1 give 1. When the highest value is 0, the tag is set to
                        // 0.
                        var nMinValue = oNagTimerTagConditionals.Max(X => X.ShownOccurrence);
                        if (nMinValue > 0)
                        {
                            nShouldShow = oNagTimerTagConditionals.Count(X => X.ShownOccurrence == nMinValue) == oNagTimerTagConditionals.Count ? nMinValue : nMinValue - 1;

                        }
                        foreach (var c in value)
                        {
                            try
                            {
                                if (c.NagType == eNagType.AppConditional)
                                {
                                    // Only the first AppConditional tag is updated. This keeps
                                    // GetNagType's rotation for that tag in step with how far the
                                    // conditional entries have progressed.
                                    c.ShownOccurrence = nShouldShow;
                                    break;
                                }
                            }
                            catch (Exception ex)
                            {
                                GlobalObjects.AppLogger.LogException(theEngineObj.MethodName(), ex);
                            }
                        }
                        NagTimerTags = value;
                    }
                    catch (Exception ex)
                    {
                        GlobalObjects.AppLogger.LogException(theEngineObj.MethodName(), ex);
                    }
                }
                return eCondNagType;
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException(theEngineObj.MethodName(), ex);
                return eCondNagType;
            }
        }

        /// <summary>
        /// Uses the same round-based rotation as GetNagType, applied to the shared conditional
        /// entries. The eligibility test is different: an entry flagged IsValidateCount is chosen
        /// only when FindConditionalNagCount reports a positive count for its category, instead of
        /// relying on a caller-supplied count.
        /// </summary>
        private eNagTypeConditional GetConditionalNagTypeDefault()
        {
            eNagTypeConditional eNagType = eNagTypeConditional.None;
            try
            {
                // Max throws on an empty list. The caller only reaches this method when the list
                // has entries.
                var nMaxOccurance = oNagTimerTagConditionals.Max(X => X.Occurrence);
                for (int i = 0; i < nMaxOccurance; i++)
                {
                    try
                    {
                        foreach (var c in oNagTimerTagConditionals.Where(X => X.ShownOccurrence == i))
                        {
                            try
                            {
                                if (c.IsNagTypeShown)
                                {
                                    DeclareConditionalNagShownType(c.NagTypeOthers, true);
                                    continue;
                                }
                                // The count is read fresh from the last scan or trial clean
                                // statistics each time, so an entry skipped now can become
                                // eligible after a new scan.
                                var nCnt = FindConditionalNagCount(c.NagTypeOthers);
                                if (c.IsValidateCount ? nCnt > 0 : true)
                                {
                                    DeclareConditionalNagShownType(c.NagTypeOthers, false);
                                    eNagType = c.NagTypeOthers;
                                    break;
                                }
                                else
                                {
                                    DeclareConditionalNagShownType(c.NagTypeOthers, false);
                                    continue;
                                }
                            }
                            catch (Exception ex)
                            {
                                GlobalObjects.AppLogger.LogException(theEngineObj.MethodName(), ex);
                            }
                        }
                        if (eNagType != eNagTypeConditional.None)
                        {
                            break;
                        }
                    }
                    catch (Exception ex)
                    {
                        GlobalObjects.AppLogger.LogException(theEngineObj.MethodName(), ex);
                    }
                }
                return eNagType;
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException(theEngineObj.MethodName(), ex);
                return eNagType;
            }
        }

        /// <summary>
        /// Returns the last scan's count for the category. When that count is zero, it falls back
        /// to the trial clean statistics. None and any other value give 0.
        /// </summary>
        private int FindConditionalNagCount(eNagTypeConditional value)
        {
            int nRetCount = 0;
            try
            {
                switch (value)
                {
                    case eNagTypeConditional.OutdatedDriver:
                        nRetCount = GlobalObjects.GENERAL_SETTINGS.GetLastScanDetails().DriverOutdatedCount;
                        if (nRetCount == 0)
                        {
                            nRetCount = GlobalObjects.GENERAL_SETTINGS.GetTrialCleanStats().CleanDriverUpdateCount;
                        }
                        break;
                    case eNagTypeConditional.Malware:
                        nRetCount = GlobalObjects.GENERAL_SETTINGS.GetLastScanDetails().SecCount;
                        if (nRetCount == 0)
                        {
                            nRetCount = GlobalObjects.GENERAL_SETTINGS.GetTrialCleanStats().CleanSecurityCount;
                        }
                        break;
                    case eNagTypeConditional.JunkPrivacy:
                        nRetCount = GlobalObjects.GENERAL_SETTINGS.GetLastScanDetails().JunkPrivCount;
                        if (nRetCount == 0)
                        {
                            nRetCount = GlobalObjects.GENERAL_SETTINGS.GetTrialCleanStats().CleanJunkPrivacyCount;
                        }
                        break;
                    case eNagTypeConditional.InvalidRegistry:
                        nRetCount = GlobalObjects.GENERAL_SETTINGS.GetLastScanDetails().RegCount;
                        if (nRetCount == 0)
                        {
                            nRetCount = GlobalObjects.GENERAL_SETTINGS.GetTrialCleanStats().CleanRegistryCount;
                        }
                        break;
                    case eNagTypeConditional.None:
                        break;
                    default:
                        break;
                }
                return nRetCount;
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException(theEngineObj.MethodName(), ex);
                return nRetCount;
            }
        }
        /// <summary>
        /// Same counter rule as DeclareNagShownType, applied to the shared conditional list. Only
        /// the first entry with the given category is changed.
        /// </summary>
        private void DeclareConditionalNagShownType(eNagTypeConditional value, bool IsReMark = false)
        {
            try
            {
                foreach (var c in oNagTimerTagConditionals)
                {
                    if (c.NagTypeOthers == value)
                    {
                        int nShow = 0;
                        nShow = IsReMark ? c.Occurrence : c.ShownOccurrence + 1;
                        c.ShownOccurrence = nShow;
                        break;
                    }
                }
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException(theEngineObj.MethodName(), ex);
            }
        }

        /// <summary>
        /// Turns an AppConditional tag into a conditional entry by picking a category from scan
        /// results. Each threshold comes from the notifier when positive, otherwise from the
        /// GlobalObjects smart default. If the last full scan found errors, those counts decide the
        /// category. Else, if anything was cleaned, the clean counts decide it. Otherwise the trial
        /// clean statistics decide it. If no branch picks a category, the entry keeps None. On an
        /// exception, null is returned and is still appended by the caller.
        /// </summary>
        private cNagTimerTagConditional GetconvertedNagTimerTagConditional(cNagTimerTag oData, cNagNotifier oNagNotifier)
        {
            BrileDor.Settings.cLastScanSettings lastScanDetails = null;
            try
            {
                int nSysDriveFreeSpacePercentage = oNagNotifier.SystemDriveFreeSpacePercentage > 0 ? oNagNotifier.SystemDriveFreeSpacePercentage : GlobalObjects.SmartSystemDriveFreeSpacePercentage;
                int nNagDriverCount = oNagNotifier.NagDriverCount > 0 ? oNagNotifier.NagDriverCount : GlobalObjects.SmartDriverCount;
                int nNagJunkPrivacySize = oNagNotifier.NagJunkPrivacySize > 0 ? oNagNotifier.NagJunkPrivacySize : GlobalObjects.SmartJunkPrivacySize;
                int nNagMalwareCount = oNagNotifier.NagMalwareCount > 0 ? oNagNotifier.NagMalwareCount : GlobalObjects.SmartMalwareCount;
                int nNagInvalidRegistryCount = oNagNotifier.NagInvalidRegistryCount > 0 ? oNagNotifier.NagInvalidRegistryCount : GlobalObjects.SmartInvalidRegistryCount;

                eNagTypeConditional eCondNagType = eNagTypeConditional.None;
                lastScanDetails = GlobalObjects.GENERAL_SETTINGS.GetLastScanDetails();
                //Full Scan
                if (lastScanDetails.TotalErrorCount > 0)
                {
                    // Junk and privacy items win first when the system drive's free-space
                    // percentage is below the threshold, or when the junk size in bytes reaches
                    // the threshold converted from GB.
                    if (lastScanDetails.JunkPrivCount > 0)
                    {
                        var oSystemDriveSpaces = GlobalObjects.oHelper.GetSystedDriveSpaces();
                        if (oSystemDriveSpaces.nFreeSpaceInPercentage < nSysDriveFreeSpacePercentage)
                        {
                            eCondNagType = eNagTypeConditional.JunkPrivacy;
                        }
                        else if ((ulong)lastScanDetails.JunkPrivSize >= oSystemDriveSpaces.ConvertGBToByte(nNagJunkPrivacySize))
                        {
                            eCondNagType = eNagTypeConditional.JunkPrivacy;
                        }

                    }
                    // Second pass: the first category whose count meets its threshold, checked in
                    // the order driver, malware, registry. Junk is not rechecked here.
                    if (eCondNagType == eNagTypeConditional.None)
                    {
                        if (lastScanDetails.DriverOutdatedCount >= nNagDriverCount)
                        {
                            eCondNagType = eNagTypeConditional.OutdatedDriver;
                        }
                        else if (lastScanDetails.SecCount >= nNagMalwareCount)
                        {
                            eCondNagType = eNagTypeConditional.Malware;
                        }
                        else if (lastScanDetails.RegCount >= nNagInvalidRegistryCount)
                        {
                            eCondNagType = eNagTypeConditional.InvalidRegistry;
                        }
                    }
                    // Third pass: if no threshold was met, any nonzero count is enough, in the
                    // order driver, malware, junk, registry. Example: 3 outdated drivers against a
                    // threshold of 5, with no other findings, yields OutdatedDriver here.
                    if (eCondNagType == eNagTypeConditional.None)
                    {
                        if (lastScanDetails.DriverOutdatedCount > 0)
                        {
                            eCondNagType = eNagTypeConditional.OutdatedDriver;
                        }
                        else if (lastScanDetails.SecCount > 0)
                        {
                            eCondNagType = eNagTypeConditional.Malware;
                        }
                        else if (lastScanDetails.JunkPrivCount > 0)
                        {
                            eCondNagType = eNagTypeConditional.JunkPrivacy;
                        }
                        else if (lastScanDetails.RegCount > 0)
                        {
                            eCondNagType = eNagTypeConditional.InvalidRegistry;
                        }
                    }
                }
                //Clean Find
                else if (lastScanDetails.CleanTotalCount > 0)
                {
                    if (lastScanDetails.UpdateDriverCount > 0)
                    {
                        eCondNagType = eNagTypeConditional.OutdatedDriver;
                    }
                    else if (lastScanDetails.CleanSecCount > 0)
                    {
                        eCondNagType = eNagTypeConditional.Malware;
                    }
                    else if (lastScanDetails.CleanJunkPrivCount > 0)
                    {
                        eCondNagType = eNagTypeConditional.JunkPrivacy;
                    }
                    else if (lastScanDetails.CleanRegCount > 0)
                    {
                        eCondNagType = eNagTypeConditional.InvalidRegistry;
                    }
                }
                //Otherwise Trial Clean
                else
                {
                    // Last resort when nothing is known from the last scan: the trial clean
                    // statistics are checked in the same category order.
                    Settings.cTrialCleanStats oTrialCleanStats = GlobalObjects.GENERAL_SETTINGS.GetTrialCleanStats();
                    if (oTrialCleanStats.CleanTotalCount > 0)
                    {
                        if (oTrialCleanStats.CleanDriverUpdateCount > 0)
                        {
                            eCondNagType = eNagTypeConditional.OutdatedDriver;
                        }
                        else if (oTrialCleanStats.CleanSecurityCount > 0)
                        {
                            eCondNagType = eNagTypeConditional.Malware;
                        }
                        else if (oTrialCleanStats.CleanJunkPrivacyCount > 0)
                        {
                            eCondNagType = eNagTypeConditional.JunkPrivacy;
                        }
                        else if (oTrialCleanStats.CleanRegistryCount > 0)
                        {
                            eCondNagType = eNagTypeConditional.InvalidRegistry;
                        }
                    }
                }
                // NagOrder is fixed at 1. Occurrence and IsValidateCount are copied from the
                // source tag, so the conditional rotation runs as many rounds as that tag.
                return new cNagTimerTagConditional() { NagOrder = 1, NagTypeOthers = eCondNagType, Occurrence = oData.Occurrence, IsValidateCount = oData.IsValidateCount };
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException(theEngineObj.MethodName(), ex);
                return null;
            }
            finally
            {
                lastScanDetails = null;
            }
        }
    }
}
