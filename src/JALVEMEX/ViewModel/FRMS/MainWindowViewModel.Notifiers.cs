/*
 * Decides which upgrade nags and online notifications the main window shows, and when. Two timer
 * handlers drive it. The initial-app timer runs the online-notification pass once per tick and
 * rearms itself a limited number of times. The smart-nag timer asks a nag manager which tray or
 * center popup to show and keeps its rotation state in the timer's Tag. The online pass loads a
 * notification list from an XML file and filters it by install and registration age, per-offer
 * history stored in the registry, targeting conditions and license state; it then acts on the
 * first eligible entry and saves the updated history, while a separate worker checks activation
 * status online.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ServiceProcess;

using System.Windows;
using System.Windows.Controls;

using Microsoft.Win32;
using System.Management;
using System.Windows.Threading;

using System.Linq;

using System.Xml.Serialization;

using BrileDor.Base;
using BrileDor.Utility;


namespace JALVEMEX.ViewModel.FRMS
{
    public partial class MainWindowViewModel : cBaseWindowModel
    {
        /// <summary>
        /// Runs one round of online notifications per tick and counts rounds in the timer's Tag;
        /// that count decides whether the timer is rearmed.
        /// </summary>
        void timerIntialAppNags_Tick(object sender, EventArgs e)
        {
            //Fired when the app loads for the first time. Observes the download proc and shows notifiers to the user.
            try
            {
                // Disabled first so the timer cannot fire again while the synchronous pass below
                // runs; each branch further down re-enables it on its own terms, and an exception
                // leaves it off.
                this.IHLgtA24qe.Enabled = false;

                // Called directly on this thread with null event args, so the whole notification
                // pass finishes before the round counter is touched.
                bwDownloadProc_DoWork(sender, null);

                // The Tag holds a boxed int round count; the first tick starts it at 0 so the
                // increment on the next line yields 1.
                IHLgtA24qe.Tag = IHLgtA24qe.Tag ?? 0;
                IHLgtA24qe.Tag = ((int)this.IHLgtA24qe.Tag) + 1;

                if (oRangeConfig != null)
                {
                    // Rearms only while fewer rounds than Impressions have run. Example:
                    // Impressions 3 lets ticks 1 and 2 rearm the timer, and tick 3 leaves it
                    // disabled.
                    if (Convert.ToInt32(this.IHLgtA24qe.Tag) < oRangeConfig.Impressions)
                    {
                        // NextShowTime is taken as minutes: multiplied by 60000 ms per minute, so
                        // a value of 2 gives an interval of 120000 ms.
                        this.IHLgtA24qe.Interval = Convert.ToInt32(60000 * oRangeConfig.NextShowTime);
                        this.IHLgtA24qe.Enabled = true;
                        GlobalObjects.AppLogger.WriteLogVerbose(BrileDor.Base.EncDec.getString(957645337, "netppryssruer") + oRangeConfig.NextShowTime.ToString());
                    }
                    else
                    {
                        // Impression limit reached; the timer stays disabled from the top of the
                        // handler, so no further rounds run.
                        GlobalObjects.AppLogger.WriteLogVerbose(BrileDor.Base.EncDec.getString(83219733, "netpkyssruhk"));
                    }
                }
                else
                {
                    // Without a range config the interval comes from the scan-scheduler setup,
                    // which receives the timer by reference and may change it before it is
                    // re-enabled.
                    SetupScanSchedulerTimer(ref IHLgtA24qe, BrileDor.Base.EncDec.getString(983628432, "netppriie"));
                    //Enable again after the notifications
                    this.IHLgtA24qe.Enabled = true;
                    GlobalObjects.AppLogger.WriteLogVerbose(BrileDor.Base.EncDec.getString(1237466008, "netphvvgg"));
                }
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException(BrileDor.Base.EncDec.getString(-645363423, "netpaccppn"), ex);
            }
        }

        /// <summary>
        /// Periodic smart-nag tick that shows at most one popup; the nag rotation state travels
        /// between ticks in the timer's Tag.
        /// </summary>
        private void timerSmartNags_Elapsed(object sender, EventArgs e)
        {
            BrileDor.NagBase.cNagNotifier nagNotifier = null;

            // Fired by the periodic timer. Observes the usage patterns and show smart offers
            try
            {
                //check to see if the user regstered then disable the timer.
                if (GlobalObjects.LicManager.regDetails.IsRegistered)
                {
                    // Registered users get no further smart nags, so the timer is stopped rather
                    // than the tick merely skipped.
                    Y5DgM4KQMd.Enabled = false;
                    return;
                }

                // When the app is busy the tick is skipped but the timer keeps running, with an
                // interval from SetNagTimerInterval passed a null notifier, so the check comes
                // back later.
                if (GlobalObjects.IsAppBusy())
                {
                    // Set a minimal interval for check on nag.. bcoz cureent action  not allows
                    Y5DgM4KQMd.Interval = KJBg8db5MB.SetNagTimerInterval(null, true);
                    return;
                }

                //Offer some repeated nagging... offer upgrade if not responded
                object tag = Y5DgM4KQMd.Tag;

                // When IsNagToShow returns false the else branch disables the timer, which ends
                // smart nags until something re-enables it.
                if (KJBg8db5MB.IsNagToShow(tag))
                {
                    nagNotifier = KJBg8db5MB.GetTimerNagNotifier();
                    // The error count of the last scan feeds the nag choice; when it is zero the
                    // trial clean count is used instead, so a user who has only cleaned still has
                    // a nonzero count.
                    int nCleanTimes = GlobalObjects.GENERAL_SETTINGS.GetLastScanDetails().TotalErrorCount;
                    if (nCleanTimes == 0)
                    {
                        nCleanTimes = GlobalObjects.GENERAL_SETTINGS.GetTrialCleanStats().CleanTotalCount;
                    }
                    // GetNagTypeToShow may change tag by reference; writing it back to the timer
                    // keeps the rotation state for the next tick.
                    BrileDor.NagBase.eNagType nagType = KJBg8db5MB.GetNagTypeToShow(nagNotifier, ref tag, nCleanTimes);
                    Y5DgM4KQMd.Tag = tag;
                    // The interval is reset from the chosen notifier on each tick that reaches
                    // this point, before any popup is shown.
                    Y5DgM4KQMd.Interval = KJBg8db5MB.SetNagTimerInterval(nagNotifier, true);

                    switch (nagType)
                    {
                        case BrileDor.NagBase.eNagType.None:
                            //Nothing to show now... Do nothing
                            break;
                        case BrileDor.NagBase.eNagType.TrayNotifier:
                            // show tray notifier
                            UIClasses.UIGlobalObjects.oNotificationManager.ShowPopup(UIClasses.cNotificationManager.ePopupType.TrayNotifierNew, null, true);
                            break;
                        case BrileDor.NagBase.eNagType.Discount:
                            // show tray notifier discount
                            UIClasses.UIGlobalObjects.oNotificationManager.ShowPopup(UIClasses.cNotificationManager.ePopupType.TrayNotiferDiscountNew, null, true);
                            break;
                        // A positive count picks the info variant of the upgrade popup; zero picks
                        // the plain upgrade popup.
                        case BrileDor.NagBase.eNagType.Center:
                            // show upgrade notifier
                            if (nCleanTimes > 0)
                                UIClasses.UIGlobalObjects.oNotificationManager.ShowPopup(UIClasses.cNotificationManager.ePopupType.CenterNotifierUpgradeInfo, null, true);
                            else
                                UIClasses.UIGlobalObjects.oNotificationManager.ShowPopup(UIClasses.cNotificationManager.ePopupType.CenterNotifierUpgrade, null, true);
                            break;
                        // The conditional type comes from a second call that may advance tag
                        // again, so the Tag is stored once more after it.
                        case BrileDor.NagBase.eNagType.AppConditional:
                            // show conditional nags
                            BrileDor.NagBase.eNagTypeConditional nagTypeConditional = KJBg8db5MB.GetConditionalNagTypeToShow(ref tag);
                            Y5DgM4KQMd.Tag = tag;

                            switch (nagTypeConditional)
                            {
                                case BrileDor.NagBase.eNagTypeConditional.None:
                                    break;
                                case BrileDor.NagBase.eNagTypeConditional.Malware:
                                    UIClasses.UIGlobalObjects.oNotificationManager.ShowPopup(UIClasses.cNotificationManager.ePopupType.TrayNotifierMalware, null, true);
                                    break;
                                case BrileDor.NagBase.eNagTypeConditional.JunkPrivacy:
                                    UIClasses.UIGlobalObjects.oNotificationManager.ShowPopup(UIClasses.cNotificationManager.ePopupType.TrayNotifierJunkPrivacy, null, true);
                                    break;
                                case BrileDor.NagBase.eNagTypeConditional.InvalidRegistry:
                                    UIClasses.UIGlobalObjects.oNotificationManager.ShowPopup(UIClasses.cNotificationManager.ePopupType.TrayNotifierInvalidRegistry, null, true);
                                    break;
                                case BrileDor.NagBase.eNagTypeConditional.OutdatedDriver:
                                    UIClasses.UIGlobalObjects.oNotificationManager.ShowPopup(UIClasses.cNotificationManager.ePopupType.TrayNotifierOutdatedDriver, null, true);
                                    break;
                                default:
                                    break;
                            }
                            break;
                    }
                }
                else
                {
                    Y5DgM4KQMd.Enabled = false;
        }
      }
            catch (Exception ex)
      {
          GlobalObjects.AppLogger.LogException(BrileDor.Base.EncDec.getString(931464175, "netpkkuptqpptnmozuuzq"), ex);
      }
            finally
      {
        nagNotifier = null;          
      }
        }
      /// <summary>
      /// Checks the license status online and, for an invalid, expired, over-limit or blacklisted
      /// serial, updates the screen through SetScreenAccordingToActivationStatus; any other status
      /// leaves the UI unchanged. Errors are only logged.
      /// </summary>
      private void FetchOnlineNotfier_DoWork(object sender, DoWorkEventArgs e)
      {
			  try
			  {
          switch (UIClasses.UIGlobalObjects.LicMWeb.GetActivationStatusOnline())
          {
              case UIClasses.CEnumServ.ESerialStats.InvalidSerial:
              case UIClasses.CEnumServ.ESerialStats.ExpiredSerial:
              case UIClasses.CEnumServ.ESerialStats.PCLimitExceeded:
              case UIClasses.CEnumServ.ESerialStats.SerialBlkListed:
                  SetScreenAccordingToActivationStatus();
                  break;
              default:
                  break;
          }
        }
        catch (Exception ex)
        {
            GlobalObjects.AppLogger.LogException(BrileDor.Base.EncDec.getString(1666419427, "netpvkksskka"), ex);

        }
      }

      /// <summary>
      /// Online notification pass. It loads the offer list, walks it in order, picks the first
      /// offer that passes every check, acts on it and persists the per-offer history. A busy app
      /// or missing config ends the pass without changes.
      /// </summary>
      private void bwDownloadProc_DoWork(object sender, DoWorkEventArgs e)
      {
          try
          {
              if (GlobalObjects.IsAppBusy())
              {
                  return;
              }

              // Starts empty so every offer is treated as new when no history is stored.
              List<BrileDor.Upgrader.NotifiyShown> nofiryAttributes = new List<BrileDor.Upgrader.NotifiyShown>();
              BrileDor.Upgrader.cNotifyInfo onlineNotfiyConfif = null;

              List<BrileDor.Upgrader.Notifier> notifications = null;
              List<int> valuesToRemove = new List<int>();

              BrileDor.Upgrader.Notifier result = null;

              try
              {

                  // A false return and a null object both mean there is no usable config, and the
                  // pass ends without touching the stored history.
                  if (!GlobalObjects.SERIALIZE_DATA.DeserializeObjectFromXML(ref onlineNotfiyConfif, GlobalObjects.GetAppPathNotificationPath()))
                  {
                      GlobalObjects.AppLogger.WriteLogVerbose("App Config not found on nofity path.");
                      return;
                  }

                  if (onlineNotfiyConfif == null)
                  {
                      GlobalObjects.AppLogger.WriteLogVerbose("App Config not found on nofity path.");
                      return;
                  }

                  // Convert.ToInt32 rounds the fractional day count to the nearest whole number,
                  // so 2.6 days counts as 3.
                  int nDaysSinceInstall = Convert.ToInt32(DateTime.Now.Subtract(GlobalObjects.LicManager.regDetails.InstallDate).TotalDays);

                  // Inside the initial window, only registered users whose registration is at
                  // least InitRegUserStartDays old go on. After the window, unregistered users
                  // always go on and registered users face the same registration-age check.
                  if (nDaysSinceInstall <= onlineNotfiyConfif.InitStartDays)
                  {
                      if (GlobalObjects.LicManager.regDetails.RegStatus != BrileDor.Base.eRegStats.Registered)
                      {
                          GlobalObjects.AppLogger.WriteLogVerbose("User trying to install days reminder limited to xx days");
                          return;
                      }

                      if (Convert.ToInt32(DateTime.Now.Subtract(GlobalObjects.LicManager.regDetails.RegisterDate).TotalDays) < onlineNotfiyConfif.InitRegUserStartDays)
                      {
                          GlobalObjects.AppLogger.WriteLogVerbose("User trying to register install days reminder limited to xx days: " + Convert.ToInt32(DateTime.Now.Subtract(GlobalObjects.LicManager.regDetails.RegisterDate).TotalDays));
                          return;
                      }
                  }
                  else if (GlobalObjects.LicManager.regDetails.RegStatus == BrileDor.Base.eRegStats.Registered)
                  {
                      //Registered user adding a callback interval xx days from register 
                      if (Convert.ToInt32(DateTime.Now.Subtract(GlobalObjects.LicManager.regDetails.RegisterDate).TotalDays) < onlineNotfiyConfif.InitRegUserStartDays)
                      {
                          GlobalObjects.AppLogger.WriteLogVerbose("User trying to register install days reminder limited to xx days: " + Convert.ToInt32(DateTime.Now.Subtract(GlobalObjects.LicManager.regDetails.RegisterDate).TotalDays));
                          return;
                      }
                  }

                  notifications = onlineNotfiyConfif.LsNotifications;

                  // Shown-history is kept as a serialized byte array in a common registry value;
                  // when no value exists the history stays empty.
                  byte[] data = GlobalObjects.GetCommonRegValue<byte[]>(BrileDor.Base.EncDec.getString(-1731761554, "netppcie13sgppl"), null);
                  if (data != null)
                  {
                      try
                      {
                          nofiryAttributes = (List<BrileDor.Upgrader.NotifiyShown>)ControlExtensions.ByteArrayToObject(data);
                      }
                      catch (Exception)
                      {
                          // An unreadable blob resets the history to empty instead of ending the
                          // pass, so stored counts and dates are dropped in that case.
                          nofiryAttributes = new List<BrileDor.Upgrader.NotifiyShown>();
                      }
                  }

                  // List order acts as priority: the first eligible entry wins, and several cases
                  // below break out of the loop early and so suppress every later entry.
                  foreach (BrileDor.Upgrader.Notifier notif in notifications)
                  {
                      bool bIsNotificationValid = true;

                      // History records are matched to offers by OfferId.
                      BrileDor.Upgrader.NotifiyShown nofiryAttribute = nofiryAttributes.FirstOrDefault(p => (p.Notification.OfferId == notif.OfferId));

                      //Norification already added
                      if (nofiryAttribute != null)
                      {
                          // For an offer with history, the targeting conditions and the user's
                          // don't-show-again mark can each rule it out.
                          if (!CheckIfNotificationValid(notif, nDaysSinceInstall))
                              bIsNotificationValid = false;

                          //If uesr has marked don't show this again --i.e NOT NOW link was set
                          if (nofiryAttribute.DontShownAgainMarked)
                              bIsNotificationValid = false;

                          //Notification show already and(|| No of impressions done) notification expired?
                          if (bIsNotificationValid)
                          {
                              //Check if notification installed
                              if (CheckIfNotificationInstalled(notif))
                              {
                                  // The first time the offer is found installed, the date is
                                  // stored and the loop ends, so nothing is shown this round; the
                                  // history save in the no-result branch keeps that date.
                                  if (nofiryAttribute.InstallFoundDate == DateTime.MinValue)
                                  {
                                      nofiryAttribute.InstallFoundDate = DateTime.Now;

                                      //We have found the notification is installed, let wait for some time to remove this from nofications
                                      //Clear all good values seen...
                                      valuesToRemove.Clear();

                                      //exit 
                                      break;

                                      //Offer Delay for some  hours...
                                  }
                                  else if (DateTime.Now.Subtract(nofiryAttribute.InstallFoundDate).TotalHours < notif.DelayLoadIfFound)
                                  {
                                      //We have found the notification is installed, let wait for some time to remove this from nofications
                                      //Clear all good values seen...
                                      valuesToRemove.Clear();

                                      //exit 
                                      break;
                                  }
                                  else
                                  {
                                      //We have found the notification is installed, remove this from nofications
                                      bIsNotificationValid = false;
                                      // Once DelayLoadIfFound hours have passed since the install
                                      // was found, the offer is skipped and the loop moves on.
                                      // Before that, the branch above stops the whole loop.
                                      // Example: DelayLoadIfFound 48 with the install found 10
                                      // hours ago ends the loop.
                                      continue;
                                  }
                              }

                              // Hours since the offer was last shown, rounded to a whole number by
                              // Convert.ToInt32.
                              int timeElapsedSinceOffer = Convert.ToInt32(DateTime.Now.Subtract(nofiryAttribute.LastOfferShown).TotalHours);

                              //Check if notification is to be shown immediatley...
                              if (bIsNotificationValid && nofiryAttribute.Notification.RepeatFreqency > timeElapsedSinceOffer)
                              {
                                  // Exit Bcoz: Never need to check,for other notifications fallowing this, Already it is no time, PRIORITY If Not Over...
                                  valuesToRemove.Clear();

                                  bIsNotificationValid = false;
                                  // The offer is still in cooldown because RepeatFreqency exceeds
                                  // the elapsed hours, so the loop stops and no later offer can
                                  // show. Example: RepeatFreqency 24 with the offer last shown 10
                                  // hours ago shows nothing this round.
                                  break;
                              }

                              // Impression cap: an offer already shown MaxNoOfImpressions times or
                              // more is skipped and the loop moves to the next offer.
                              if (bIsNotificationValid && nofiryAttribute.NoOfTimesShown >= notif.MaxNoOfImpressions)
                              {
                                  bIsNotificationValid = false;
                                  valuesToRemove.Add(notif.OfferId);
                                  continue;
                              }
                          }
                      }
                      else // New Attribute
                      {
                          // An offer with no history must pass the targeting checks and must not
                          // already be installed.
                          if (!CheckIfNotificationValid(notif, nDaysSinceInstall))
                              bIsNotificationValid = false;

                          //Check if notification installed
                          if (bIsNotificationValid && CheckIfNotificationInstalled(notif))
                              bIsNotificationValid = false;
                      }

                      if (bIsNotificationValid)
                      {
                          // License filter, applied only to offers still valid: register-only
                          // offers need a registered license, trial-only offers need an
                          // unregistered one, and any other type passes.
                          switch (notif.OfferType)
                          {
                              case BrileDor.Upgrader.eNotifyType.ShowInRegisterOnly:
                                  bIsNotificationValid = GlobalObjects.LicManager.regDetails.RegStatus == BrileDor.Base.eRegStats.Registered;
                                  break;
                              case BrileDor.Upgrader.eNotifyType.ShowInTrialOnly:
                                  bIsNotificationValid = GlobalObjects.LicManager.regDetails.RegStatus != BrileDor.Base.eRegStats.Registered;
                                  break;
                              case BrileDor.Upgrader.eNotifyType.ShowAlways:
                              default:
                                  bIsNotificationValid = true;
                                  break;
                          }
                      }

                      // The first offer that also passes IsUserEligibleForNotification becomes the
                      // result and ends the loop.
                      if (bIsNotificationValid && IsUserEligibleForNotification(notif))
                      {
                          result = notif;
                          break;
                      }
                  }

                  if (result != null)
                  {
                      bool bSaveAttributes = true;
                      // The chosen offer's history record is created with a count of 1, or its
                      // existing count is incremented. In both cases LastOfferShown becomes now,
                      // which starts the cooldown checked in the loop.
                      BrileDor.Upgrader.NotifiyShown currNofiryAttribute = nofiryAttributes.FirstOrDefault(p => (p.Notification.OfferId == result.OfferId));
                      if (currNofiryAttribute == null)
                      {
                          //Add a new attribute data
                          currNofiryAttribute = new BrileDor.Upgrader.NotifiyShown() { Notification = result, LastOfferShown = DateTime.Now, NoOfTimesShown = 1 };
                          nofiryAttributes.Add(currNofiryAttribute);
                      }
                      else
                      {
                          //Update attributes
                          currNofiryAttribute.NoOfTimesShown++;
                          currNofiryAttribute.LastOfferShown = DateTime.Now;
                      }

                      GlobalObjects.AppLogger.WriteLogVerbose("Notification shown: " + result.UpgradeName);

                      // call file operation if required..and decide whether to show offer or file
                      switch (result.NotifierDisplayType)
                      {
                          // A plain nag shows the online notification with no smart nag type.
                          case BrileDor.Upgrader.eNotifyDisplayType.ShowNag:
                              UIClasses.UIGlobalObjects.oNotificationManager.ShowOnlineNotification(result, currNofiryAttribute, BrileDor.Base.cEnumsAll.eSmartAppNag.None);
                              break;
                          // Direct download fires the accept pixel and then starts the file
                          // download, without showing a popup first.
                          case BrileDor.Upgrader.eNotifyDisplayType.DirectDownload:

                              //Offer Accepted
                              UIClasses.UIGlobalObjects.oNotificationManager.FirePixelInWeb(result, currNofiryAttribute, UIClasses.cNotificationManager.eUrlType.AcceptPixel);
                              UIClasses.UIGlobalObjects.oNotificationManager.DowloadFile(result, true, true);
                              break;
                          // Open-in-browser only fires the pixel of that URL type through
                          // FirePixelInWeb.
                          case BrileDor.Upgrader.eNotifyDisplayType.OpenInBrowser:
                              UIClasses.UIGlobalObjects.oNotificationManager.FirePixelInWeb(result, currNofiryAttribute, UIClasses.cNotificationManager.eUrlType.OpenInBrowser);
                              break;
                          // A smart nag derives its type from the last scan. When no type applies,
                          // nothing is shown and bSaveAttributes is cleared, so the count and date
                          // set above are not persisted.
                          case BrileDor.Upgrader.eNotifyDisplayType.ShowSmartNag:
                              BrileDor.Base.cEnumsAll.eSmartAppNag nagType = GetSmartAppNagType(result);
                              if (nagType != BrileDor.Base.cEnumsAll.eSmartAppNag.None)
                              {
                                  UIClasses.UIGlobalObjects.oNotificationManager.ShowOnlineNotification(result, currNofiryAttribute, nagType);
                              }
                              else
                              {
                                  bSaveAttributes = false;
                              }
                              break;
                          // A registry patch applies each entry of PatchConfig.LSRegPatch through
                          // UpdateRegistryPatch; Enumerable.All stops at the first entry that
                          // returns false. _upgradeManager is created on first use. A failure is
                          // logged and the history is still saved.
                          case BrileDor.Upgrader.eNotifyDisplayType.RegistryPatch:

                              try
                              {
                                  if (result.PatchConfig != null)
                                  {
                                      if (_upgradeManager == null)
                                          _upgradeManager = new BrileDor.Upgrader.UpgradeManager();

                                      result.PatchConfig.LSRegPatch.All(UpdateRegistryPatch);
                                  }
                              }
                              catch (Exception ex)
                              {
                                  GlobalObjects.AppLogger.LogException(BrileDor.Base.EncDec.getString(882595380, "nettmmpryejhkndqi|oskogg"), ex);
                              }
                              break;
                          default:
                              break;
                      }

                      // Writes the whole history list, including the records of other offers, as
                      // binary through SetCommonRegValue.
                      if (bSaveAttributes)
                      {
                          GlobalObjects.SetCommonRegValue<byte[]>(BrileDor.Base.EncDec.getString(~-754253608 ^ 754190554, "netppcwyjffcrcd13sgppl"), ControlExtensions.ObjectToByteArray(nofiryAttributes), RegistryValueKind.Binary);
                      }
                  }
                  else
                  {
                      GlobalObjects.AppLogger.WriteLogVerbose("No notifications to show!");
                      // With no result the history is still written, which keeps changes made
                      // during the loop, such as a newly set InstallFoundDate.
                      GlobalObjects.SetCommonRegValue<byte[]>(BrileDor.Base.EncDec.getString(-1862054369 ^ 1861985229, "netpxcxttrcldpwx13sgpp~d|"), ControlExtensions.ObjectToByteArray(nofiryAttributes), RegistryValueKind.Binary);
                  }
              }
              catch (Exception ex)
              {
                  GlobalObjects.AppLogger.LogException(BrileDor.Base.EncDec.getString(-1631524852 ^ 1631603694, "netpqooryvrqajqqrcku\" lkj"), ex);
              }
          }
          catch (Exception ex)
          {
              GlobalObjects.AppLogger.LogException(BrileDor.Base.EncDec.getString(1054432239 ^ 1054507435, "netpweeuekrrd172vsv"), ex);
          }
      }

      /// <summary>
      /// Chooses a smart nag type from the last scan results. It uses the notifier's SmartNag
      /// limits where they are positive and the global Smart defaults otherwise. It returns None
      /// when the last scan has no errors, when nothing matches, or when an exception occurs.
      /// </summary>
      private BrileDor.Base.cEnumsAll.eSmartAppNag GetSmartAppNagType(BrileDor.Upgrader.Notifier notifier)
      {
          BrileDor.Base.cEnumsAll.eSmartAppNag nagType = BrileDor.Base.cEnumsAll.eSmartAppNag.None;
          BrileDor.Settings.cLastScanSettings objLastScanDetails = null;
          BrileDor.Upgrader.cSmartNag nag = null;
          try
          {
              nag = notifier.SmartNag;
              objLastScanDetails = GlobalObjects.GENERAL_SETTINGS.GetLastScanDetails();
              if (nag == null)
              {
                  // A missing SmartNag is replaced by a new instance, whose limits then go through
                  // the same positive-or-default checks as any other.
                  nag = new BrileDor.Upgrader.cSmartNag();
              }

              // Every choice below needs at least one error in the last scan; otherwise None is
              // returned.
              if (objLastScanDetails.TotalErrorCount > 0)
              {
                  int nSysDriveFreeSpaceCheckInPerc = 0;

                  if (nag.SystemDriveFreeSpacePercentage > 0)
                  {
                      nSysDriveFreeSpaceCheckInPerc = nag.SystemDriveFreeSpacePercentage;
                  }
                  else
                  {
                      nSysDriveFreeSpaceCheckInPerc = GlobalObjects.SmartSystemDriveFreeSpacePercentage;
                  }

                  int nDriveOutDateCheckInPerc = 0;

                  if (nag.NagDriverCount > 0)
                  {
                      nDriveOutDateCheckInPerc = nag.NagDriverCount;
                  }
                  else
                  {
                      nDriveOutDateCheckInPerc = GlobalObjects.SmartDriverCount;
                  }

                  int nJunkPrivLimitInMB;
                  if (nag.NagJunkPrivacySize > 0)
                  {
                      nJunkPrivLimitInMB = nag.NagJunkPrivacySize;
                  }
                  else
                  {
                      nJunkPrivLimitInMB = GlobalObjects.SmartJunkPrivacySize;
                  }

                  int nMalwareLimit;
                  if (nag.NagMalwareCount > 0)
                  {
                      nMalwareLimit = nag.NagMalwareCount;
                  }
                  else
                  {
                      nMalwareLimit = GlobalObjects.SmartMalwareCount;
                  }

                  int nRegistryLimit;
                  if (nag.NagInvalidRegistryCount > 0)
                  {
                      nRegistryLimit = nag.NagInvalidRegistryCount;
                  }
                  else
                  {
                      nRegistryLimit = GlobalObjects.SmartInvalidRegistryCount;
                  }

                  // Disk checks run only when junk or privacy items were found. Low free space on
                  // the system drive takes precedence, then a junk size at or above the converted
                  // limit. Example: 8 percent free with a limit of 10 picks SystemDriveSpace.
                  if (objLastScanDetails.JunkPrivCount > 0)
                  {
                      BrileDor.Utility.cSystemDriveSpaces driveSpaces = GlobalObjects.oHelper.GetSystedDriveSpaces();

                      if (driveSpaces.nFreeSpaceInPercentage < nSysDriveFreeSpaceCheckInPerc)
                      {
                          nagType = BrileDor.Base.cEnumsAll.eSmartAppNag.SystemDriveSpace;
                      }
                      else if ((ulong)objLastScanDetails.JunkPrivSize >= driveSpaces.ConvertGBToByte(nJunkPrivLimitInMB))
                      {
                          nagType = BrileDor.Base.cEnumsAll.eSmartAppNag.JunkPrivacy;
                      }

                  }

                  // Threshold pass in a fixed order (drivers, malware, registry); the first count
                  // at or above its limit wins. Example: 2 outdated drivers with a limit of 5 and
                  // 7 security items with a limit of 3 picks Malware.
                  if (nagType == BrileDor.Base.cEnumsAll.eSmartAppNag.None)
                  {
                      if (objLastScanDetails.DriverOutdatedCount >= nDriveOutDateCheckInPerc)
                      {
                          nagType = BrileDor.Base.cEnumsAll.eSmartAppNag.OutdatedDriver;
                      }
                      else if (objLastScanDetails.SecCount >= nMalwareLimit)
                      {
                          nagType = BrileDor.Base.cEnumsAll.eSmartAppNag.Malware;
                      }
                      else if (objLastScanDetails.RegCount >= nRegistryLimit)
                      {
                          nagType = BrileDor.Base.cEnumsAll.eSmartAppNag.InvalidRegistry;
                      }
                  }

                  // Fallback pass: when no limit was reached, any nonzero count picks its type, in
                  // the order drivers, security, junk, registry. A scan with errors therefore
                  // usually yields some nag.
                  if (nagType == BrileDor.Base.cEnumsAll.eSmartAppNag.None)
                  {
                      if (objLastScanDetails.DriverOutdatedCount > 0)
                      {
                          nagType = BrileDor.Base.cEnumsAll.eSmartAppNag.OutdatedDriver;
                      }
                      else if (objLastScanDetails.SecCount > 0)
                      {
                          nagType = BrileDor.Base.cEnumsAll.eSmartAppNag.Malware;
                      }
                      else if (objLastScanDetails.JunkPrivCount > 0)
                      {
                          nagType = BrileDor.Base.cEnumsAll.eSmartAppNag.JunkPrivacy;
                      }
                      else if (objLastScanDetails.RegCount > 0)
                      {
                          nagType = BrileDor.Base.cEnumsAll.eSmartAppNag.InvalidRegistry;
                      }
                  }

              }
              return nagType;
          }
          catch (Exception ex)
          {
              GlobalObjects.AppLogger.LogException(BrileDor.Base.EncDec.getString(-849139343 ^ 849227127, "net|yyvnqwlkiyx|y\"ovzlwiVrtgqo"), ex);
              // Returns whatever type had been chosen before the exception, which is None if none
              // had been chosen yet.
              return nagType;
          }
          finally
          {
              objLastScanDetails = null;
          }
      }

      //To remove the configued notification from the list to be shown
      internal bool CheckIfNotificationValid(BrileDor.Upgrader.Notifier notif, int nDaysSinceInstall)
      {
          // Starts as valid and is cleared only by an exception, since each failed condition below
          // returns false directly.
          bool bConditionsValid = true;
          bool IsLsCountrySListValues = true;
          bool IsOSVerValues = true;
          bool IsInclusioncSrc = true;
          bool IsExclusioncSrc = true;
          bool IsShowAfterIntallDaysValues = true;

          try
          {
              //Temperary fix for product requirements... As crazy condition are we have.
              if (notif.LsCountrySList != null)
              {
                  // Before evaluating, entries containing a fixed marker string are removed from
                  // each list in place. This changes the notifier object itself, so later calls
                  // and the rest of the pass see the trimmed lists.
                  notif.LsCountrySList.RemoveAll(p => p.Contains(BrileDor.Base.EncDec.getString(~-674019683 ^ 673963783, "net|yyso\"w|}")));
              }

              if (notif.LsOSList != null)
              {
                  notif.LsOSList.RemoveAll(p => p.Contains(BrileDor.Base.EncDec.getString(~1394286905 & 1394058165, "netqvzqqvmVvkq")));
              }

              if (notif.InclusioncSrc != null)
              {
                  notif.InclusioncSrc.RemoveAll(p => p.Contains(BrileDor.Base.EncDec.getString(-1445562322 ^ -1445627614, "netrkZr~{zv4\"|mn")));
              }

              if (notif.ExclusionSrc != null)
              {
                  notif.ExclusionSrc.RemoveAll(p => p.Contains(BrileDor.Base.EncDec.getString(567904536 ^ 567998550, "net~vb{{zv4\"|mn")));
              }
              //End

              IsLsCountrySListValues = (notif.LsCountrySList.Count > 0);
              // If any of these lists is null, its Count read throws, and the catch turns that
              // into a false result.
              IsOSVerValues = (notif.LsOSList.Count > 0);
              IsInclusioncSrc = (notif.InclusioncSrc.Count > 0);
              IsExclusioncSrc = (notif.ExclusionSrc.Count > 0);
              IsShowAfterIntallDaysValues = (notif.ShowAfterIntallDays > 0);

              // With no list entries and no day minimum, the offer carries no conditions and is
              // valid.
              if (!(IsLsCountrySListValues || IsOSVerValues || IsInclusioncSrc || IsExclusioncSrc || IsShowAfterIntallDaysValues))
              {
                  GlobalObjects.AppLogger.WriteLogVerbose("Notification conditions not specified, hence all ways valid.");
                  return bConditionsValid;
              }

              // The country comparison uses the lowercase code, so list entries must be lowercase
              // to match exactly.
              string _CurrCountrySList = GlobalObjects.GetCountryCodeForPrice(true).ToLower();

              if (IsLsCountrySListValues && !notif.LsCountrySList.Contains(_CurrCountrySList))
              {
                  GlobalObjects.AppLogger.WriteLogVerbose("Notification invalid due to Country Code does not match. {0} Country Code:{1}", notif.UpgradeName, _CurrCountrySList);
                  return false;
              }

              if (IsOSVerValues)
              {
                  // The OS matches when any list entry is a substring of the lowercase OS name;
                  // entries are compared as written.
                  if (notif.LsOSList.FirstOrDefault(p => GlobalObjects.oHardwareDetails.OS.ToLower().Contains(p)) == null)
                  {
                      GlobalObjects.AppLogger.WriteLogVerbose("Notification invalid due to OSVer does not match. {0} OS: {1}", notif.UpgradeName, GlobalObjects.oHardwareDetails.OS.ToLower());
                      return false;
                  }
              }

              // Inclusion requires the lowercase UTM source to be in the list; the exclusion check
              // below rejects the offer when the source is present there.
              if (IsInclusioncSrc && !notif.InclusioncSrc.Contains(GlobalObjects.GetUTMSource().ToLower()))
              {
                  GlobalObjects.AppLogger.WriteLogVerbose("Notification invalid due to Inclusioncsrc not match. {0} inclusivecsrc: {1}", notif.UpgradeName, GlobalObjects.GetUTMSource().ToLower());
                  return false;
              }

              if (IsExclusioncSrc && notif.ExclusionSrc.Contains(GlobalObjects.GetUTMSource().ToLower()))
              {
                  GlobalObjects.AppLogger.WriteLogVerbose("Notification invalid due to ExclusionSrc not match. {0} exclusioncsrc: {1}", notif.UpgradeName, GlobalObjects.GetUTMSource().ToLower());
                  return false;
              }

              // Day minimum: ShowAfterIntallDays 7 with 5 days since install rejects the offer,
              // and at 7 days it passes.
              if (IsShowAfterIntallDaysValues && nDaysSinceInstall < notif.ShowAfterIntallDays)
              {
                  GlobalObjects.AppLogger.WriteLogVerbose("Notification invalid due to ShowAfterIntallDays not match. {0} showafterintalldays: {1}", notif.UpgradeName, nDaysSinceInstall);
                  return false;
              }

          }
          catch (Exception ex)
          {
              // Any exception, including one from a null list, marks the offer invalid.
              GlobalObjects.AppLogger.LogException(BrileDor.Base.EncDec.getString(1672958839 >> 2 ^ 418273968, "tyykhgiptqqdpebwvWvcwgoXrhwXIOk`boglinjdCwigbj"), ex);
              bConditionsValid = false;
          }

          return bConditionsValid;
      }


    }
}
