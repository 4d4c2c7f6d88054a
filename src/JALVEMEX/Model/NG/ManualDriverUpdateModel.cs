/*
 * Holds the bindable texts, image file names and flags for a multi-page manual driver update flow,
 * with one property group per page: selection, download, info, install and finish. The constructor
 * loads each text from StringLoader by key. It then picks alternate texts when the license is
 * expired, and after that overrides a subset when the product is registered, so the later
 * assignment always wins. UpdateDriverName is meant to run after construction: it splices a driver
 * name into five templated texts and replaces what the constructor set for them. Every setter
 * stores the value and then calls OnPropertyChanged with its own name, with no equality check, and
 * both methods log exceptions instead of throwing.
 */
using System;
using BrileDor.Base;

namespace JALVEMEX.Model.NG
{
	/// <summary>
	/// Derives from cBaseWindowModel, which supplies the OnPropertyChanged called by every setter
	/// below; all state lives in instance fields.
	/// </summary>
	public class ManualDriverUpdateModel : JALVEMEX.ViewModel.cBaseWindowModel
	{
		#region public variables

		/// <summary>
		/// Set once in the constructor as the negation of the license's IsRegistered flag, so true
		/// means unregistered; the override block tests !IsTrialVersion, so it is registered users
		/// who get the replacement texts.
		/// </summary>
		private bool _IsTrialVersion;
        public bool IsTrialVersion
		{
			get { return _IsTrialVersion; }
			set
			{
                _IsTrialVersion = value;
                OnPropertyChanged("IsTrialVersion");
			}
		}

		/// <summary>
		/// The constructor never assigns this, so it starts as false until assigned from outside.
		/// </summary>
		private bool _IsEnabledControl;
		public bool IsEnabledControl
		{
			get { return _IsEnabledControl; }
			set
			{
                _IsEnabledControl = value;
                OnPropertyChanged("IsEnabledControl");
			}
		}

        /// <summary>
        /// Neither this nor UserManualAction is assigned in the constructor, so both start at their
        /// enum's default (zero) value.
        /// </summary>
        private BrileDor.Base.cEnumsAll.eManualAction _ManualAction;
        public BrileDor.Base.cEnumsAll.eManualAction ManualAction
		{
            get { return _ManualAction; }
			set
			{
                _ManualAction = value;
                OnPropertyChanged("ManualAction");
			}
		}

		private BrileDor.Base.cEnumsAll.eUserManualAction _UserManualAction;
		public BrileDor.Base.cEnumsAll.eUserManualAction UserManualAction
		{
			get { return _UserManualAction; }
			set
			{
				_UserManualAction = value;
				OnPropertyChanged("UserManualAction");
			}
		}

		private string _TitleHeader;
		public string TitleHeader
		{
			get { return _TitleHeader; }
			set
			{
				_TitleHeader = value;
				OnPropertyChanged("TitleHeader");
			}
		}

        /// <summary>
        /// Assigned true as the constructor's very last step, so it stays false if any earlier
        /// lookup throws; a true value therefore also means construction ran to the end.
        /// </summary>
        private bool _IsGifStart;
        public bool IsGifStart
        {
            get { return _IsGifStart; }
            set
            {
                _IsGifStart = value;
                OnPropertyChanged("IsGifStart");
            }
        }

		/// <summary>
		/// Not assigned in the constructor, so this and IsShowLearnHow both start false.
		/// </summary>
		private bool _IsRestartRequired;
		public bool IsRestartRequired
		{
			get { return _IsRestartRequired; }
			set
			{
				_IsRestartRequired = value;
				OnPropertyChanged("IsRestartRequired");
			}
		}

        private bool _IsShowLearnHow;
        public bool IsShowLearnHow
        {
            get { return _IsShowLearnHow; }
            set
            {
                _IsShowLearnHow = value;
                OnPropertyChanged("IsShowLearnHow");
            }
        }

        /// <summary>
        /// Loaded once in the constructor, and neither the expiry branch nor the registered
        /// override touches it or InportantInfoDesc.
        /// </summary>
        private string _InportantInfo;
        public string InportantInfo
        {
            get { return _InportantInfo; }
            set
            {
                _InportantInfo = value;
                OnPropertyChanged("InportantInfo");
            }
        }

        private string _InportantInfoDesc;
        public string InportantInfoDesc
        {
            get { return _InportantInfoDesc; }
            set
            {
                _InportantInfoDesc = value;
                OnPropertyChanged("InportantInfoDesc");
            }
        }


        #region Manual Selection Page

		/// <summary>
		/// The MS-prefixed properties back the selection page; MSDescription is first loaded as a
		/// raw template and only gets the driver name once UpdateDriverName formats it.
		/// </summary>
		private string _MSTitle;
		public string MSTitle
		{
			get { return _MSTitle; }
			set
			{
				_MSTitle = value;
				OnPropertyChanged("MSTitle");
			}
		}

		private string _MSDescription;
		public string MSDescription
		{
			get { return _MSDescription; }
			set
			{
				_MSDescription = value;
				OnPropertyChanged("MSDescription");
			}
		}


		/// <summary>
		/// Chosen by license expiry alone; the registered override never replaces it.
		/// </summary>
		private string _MSAutoButtonRecommended;
		public string MSAutoButtonRecommended
		{
			get { return _MSAutoButtonRecommended; }
			set
			{
				_MSAutoButtonRecommended = value;
				OnPropertyChanged("MSAutoButtonRecommended");
			}
		}


		private string _MSAutoButtonTitle;
		public string MSAutoButtonTitle
		{
			get { return _MSAutoButtonTitle; }
			set
			{
				_MSAutoButtonTitle = value;
				OnPropertyChanged("MSAutoButtonTitle");
			}
		}

		/// <summary>
		/// Set by the expiry branch and then, for registered users, reloaded from the
		/// MSAutoButtonDescription key, so an expired registered license ends with the non-expired
		/// text.
		/// </summary>
		private string _MSAutoButtonDescription;
		public string MSAutoButtonDescription
		{
			get { return _MSAutoButtonDescription; }
			set
			{
				_MSAutoButtonDescription = value;
				OnPropertyChanged("MSAutoButtonDescription");
			}
		}

		private string _MSManualButtonTitle;
		public string MSManualButtonTitle
		{
			get { return _MSManualButtonTitle; }
			set
			{
				_MSManualButtonTitle = value;
				OnPropertyChanged("MSManualButtonTitle");
			}
		}

		private string _MSManualButtonDescription;
		public string MSManualButtonDescription
		{
			get { return _MSManualButtonDescription; }
			set
			{
				_MSManualButtonDescription = value;
				OnPropertyChanged("MSManualButtonDescription");
			}
		}

		private string _MSContinue;
		public string MSContinue
		{
			get { return _MSContinue; }
			set
			{
				_MSContinue = value;
				OnPropertyChanged("MSContinue");
			}
		}

		/// <summary>
		/// Not assigned in the constructor, so the continue control starts disabled (false) until
		/// assigned from outside.
		/// </summary>
		private bool _IsMSContinueEnable;
		public bool IsMSContinueEnable
		{
			get { return _IsMSContinueEnable; }
			set
			{
				_IsMSContinueEnable = value;
				OnPropertyChanged("IsMSContinueEnable");
			}
		}

		/// <summary>
		/// Holds a file name, not image data; MISImage is given the same "MSImage.gif".
		/// </summary>
		private string _MSImage;
		public string MSImage
		{
			get { return _MSImage; }
			set
			{
				_MSImage = value;
				OnPropertyChanged("MSImage");
			}
		}


		#endregion

		#region Download and Install Pages

		/// <summary>
		/// The DS-prefixed properties back the download page; DSProgressImage and ISProgressImage
		/// are given the same file name.
		/// </summary>
		private string _DSTitle;
		public string DSTitle
		{
			get { return _DSTitle; }
			set
			{
				_DSTitle = value;
				OnPropertyChanged("DSTitle");
			}
		}

		private string _DSDescription;
		public string DSDescription
		{
			get { return _DSDescription; }
			set
			{
				_DSDescription = value;
				OnPropertyChanged("DSDescription");
			}
		}

		/// <summary>
		/// Can be written twice. For example, with an expired registered license the expiry branch
		/// stores the ms3txt1 text, then the override replaces it with the text of the
		/// DSUpgradeToPro key; an expired unregistered license keeps ms3txt1.
		/// </summary>
		private string _DSWatiForProcess;
		public string DSWatiForProcess
		{
			get { return _DSWatiForProcess; }
			set
			{
				_DSWatiForProcess = value;
				OnPropertyChanged("DSWatiForProcess");
			}
		}

		/// <summary>
		/// Chosen solely by expiry; the registered override leaves it alone.
		/// </summary>
		private string _DSProcessStageStatus;
		public string DSProcessStageStatus
		{
			get { return _DSProcessStageStatus; }
			set
			{
				_DSProcessStageStatus = value;
				OnPropertyChanged("DSProcessStageStatus");
			}
		}

		private string _DSUpgradeToPro;
		public string DSUpgradeToPro
		{
			get { return _DSUpgradeToPro; }
			set
			{
				_DSUpgradeToPro = value;
				OnPropertyChanged("DSUpgradeToPro");
			}
		}

		private string _DSStop;
		public string DSStop
		{
			get { return _DSStop; }
			set
			{
				_DSStop = value;
				OnPropertyChanged("DSStop");
			}
		}

		private string _DSImage;
		public string DSImage
		{
			get { return _DSImage; }
			set
			{
				_DSImage = value;
				OnPropertyChanged("DSImage");
			}
		}

		private string _DSProgressImage;
		public string DSProgressImage
		{
			get { return _DSProgressImage; }
			set
			{
				_DSProgressImage = value;
				OnPropertyChanged("DSProgressImage");
			}
		}

		#endregion

		#region Manaul Info Page

		/// <summary>
		/// The MIS-prefixed properties back the info page; its button titles, descriptions and
		/// continue text are loaded from the same keys as the selection page, so changing those
		/// strings changes both pages.
		/// </summary>
		private string _MISTitle;
		public string MISTitle
		{
			get { return _MISTitle; }
			set
			{
				_MISTitle = value;
				OnPropertyChanged("MISTitle");
			}
		}

		/// <summary>
		/// Starts as an empty string and only gets text when UpdateDriverName formats the
		/// MISDescription template.
		/// </summary>
		private string _MISDescription;
		public string MISDescription
		{
			get { return _MISDescription; }
			set
			{
				_MISDescription = value;
				OnPropertyChanged("MISDescription");
			}
		}

		private string _MISAutoButtonTitle;
		public string MISAutoButtonTitle
		{
			get { return _MISAutoButtonTitle; }
			set
			{
				_MISAutoButtonTitle = value;
				OnPropertyChanged("MISAutoButtonTitle");
			}
		}

		private string _MISAutoButtonDescription;
		public string MISAutoButtonDescription
		{
			get { return _MISAutoButtonDescription; }
			set
			{
				_MISAutoButtonDescription = value;
				OnPropertyChanged("MISAutoButtonDescription");
			}
		}

		private string _MISManualButtonTitle;
		public string MISManualButtonTitle
		{
			get { return _MISManualButtonTitle; }
			set
			{
				_MISManualButtonTitle = value;
				OnPropertyChanged("MISManualButtonTitle");
			}
		}

		private string _MISManualButtonDescription;
		public string MISManualButtonDescription
		{
			get { return _MISManualButtonDescription; }
			set
			{
				_MISManualButtonDescription = value;
				OnPropertyChanged("MISManualButtonDescription");
			}
		}

		private string _MISContinue;
		public string MISContinue
		{
			get { return _MISContinue; }
			set
			{
				_MISContinue = value;
				OnPropertyChanged("MISContinue");
			}
		}

		/// <summary>
		/// Never assigned in the constructor, so it stays null until set from outside.
		/// </summary>
		private string _MISLearnHow;
		public string MISLearnHow
		{
			get { return _MISLearnHow; }
			set
			{
				_MISLearnHow = value;
				OnPropertyChanged("MISLearnHow");
			}
		}

		private string _MISImage;
		public string MISImage
		{
			get { return _MISImage; }
			set
			{
				_MISImage = value;
				OnPropertyChanged("MISImage");
			}
		}
		#endregion

		#region Install

		/// <summary>
		/// The IS-prefixed properties back the install page; ISDescription is loaded raw first and
		/// later formatted with the driver name.
		/// </summary>
		private string _ISTitle;
		public string ISTitle
		{
			get { return _ISTitle; }
			set
			{
				_ISTitle = value;
				OnPropertyChanged("ISTitle");
			}
		}

		private string _ISDescription;
		public string ISDescription
		{
			get { return _ISDescription; }
			set
			{
				_ISDescription = value;
				OnPropertyChanged("ISDescription");
			}
		}

		private string _ISWatiForProcess;
		public string ISWatiForProcess
		{
			get { return _ISWatiForProcess; }
			set
			{
				_ISWatiForProcess = value;
				OnPropertyChanged("ISWatiForProcess");
			}
		}

		private string _ISProcessStage;
		public string ISProcessStage
		{
			get { return _ISProcessStage; }
			set
			{
				_ISProcessStage = value;
				OnPropertyChanged("ISProcessStage");
			}
		}

		/// <summary>
		/// Starts as an empty string rather than null, so a binding shows nothing instead of a null
		/// value.
		/// </summary>
		private string _ISProcessStatus;
		public string ISProcessStatus
		{
			get { return _ISProcessStatus; }
			set
			{
				_ISProcessStatus = value;
				OnPropertyChanged("ISProcessStatus");
			}
		}

		private string _ISStop;
		public string ISStop
		{
			get { return _ISStop; }
			set
			{
				_ISStop = value;
				OnPropertyChanged("ISStop");
			}
		}

		private string _ISImage;
		public string ISImage
		{
			get { return _ISImage; }
			set
			{
				_ISImage = value;
				OnPropertyChanged("ISImage");
			}
		}

		private string _ISProgressImage;
		public string ISProgressImage
		{
			get { return _ISProgressImage; }
			set
			{
				_ISProgressImage = value;
				OnPropertyChanged("ISProgressImage");
			}
		}
		#endregion

		#region Finish

		/// <summary>
		/// Written up to three times in sequence: the FSTitle template in the constructor, the
		/// datainformationtitle text for registered users, and finally the formatted FSTitle
		/// template in UpdateDriverName, which replaces either earlier value.
		/// </summary>
		private string _FSTitle;
		public string FSTitle
		{
			get { return _FSTitle; }
			set
			{
				_FSTitle = value;
				OnPropertyChanged("FSTitle");
			}
		}

		private string _FSDescription;
		public string FSDescription
		{
			get { return _FSDescription; }
			set
			{
				_FSDescription = value;
				OnPropertyChanged("FSDescription");
			}
		}

		private string _FSRecomendation;
		public string FSRecomendation
		{
			get { return _FSRecomendation; }
			set
			{
				_FSRecomendation = value;
				OnPropertyChanged("FSRecomendation");
			}
		}

		/// <summary>
		/// Cleared to an empty string for registered users; unregistered users keep the loaded
		/// text.
		/// </summary>
		private string _FSActivateFullVersion;
		public string FSActivateFullVersion
		{
			get { return _FSActivateFullVersion; }
			set
			{
				_FSActivateFullVersion = value;
				OnPropertyChanged("FSActivateFullVersion");
			}
		}

		private string _FSProFeatureTitle;
		public string FSProFeatureTitle
		{
			get { return _FSProFeatureTitle; }
			set
			{
				_FSProFeatureTitle = value;
				OnPropertyChanged("FSProFeatureTitle");
			}
		}

		/// <summary>
		/// All six feature texts are loaded unconditionally; the registered override swaps only
		/// FSProFeatureTitle, not these.
		/// </summary>
		private string _FSProFeature1;
		public string FSProFeature1
		{
			get { return _FSProFeature1; }
			set
			{
				_FSProFeature1 = value;
				OnPropertyChanged("FSProFeature1");
			}
		}

		private string _FSProFeature2;
		public string FSProFeature2
		{
			get { return _FSProFeature2; }
			set
			{
				_FSProFeature2 = value;
				OnPropertyChanged("FSProFeature2");
			}
		}

		private string _FSProFeature3;
		public string FSProFeature3
		{
			get { return _FSProFeature3; }
			set
			{
				_FSProFeature3 = value;
				OnPropertyChanged("FSProFeature3");
			}
		}

		private string _FSProFeature4;
		public string FSProFeature4
		{
			get { return _FSProFeature4; }
			set
			{
				_FSProFeature4 = value;
				OnPropertyChanged("FSProFeature4");
			}
		}

		private string _FSProFeature5;
		public string FSProFeature5
		{
			get { return _FSProFeature5; }
			set
			{
				_FSProFeature5 = value;
				OnPropertyChanged("FSProFeature5");
			}
		}

		private string _FSProFeature6;
		public string FSProFeature6
		{
			get { return _FSProFeature6; }
			set
			{
				_FSProFeature6 = value;
				OnPropertyChanged("FSProFeature6");
			}
		}

		private string _FSCancelRestart;
		public string FSCancelRestart
		{
			get { return _FSCancelRestart; }
			set
			{
				_FSCancelRestart = value;
				OnPropertyChanged("FSCancelRestart");
			}
		}

		/// <summary>
		/// Holds the loaded template with string.Empty substituted for its {0} slot, see the
		/// constructor.
		/// </summary>
		private string _FSRestartNow;
		public string FSRestartNow
		{
			get { return _FSRestartNow; }
			set
			{
				_FSRestartNow = value;
				OnPropertyChanged("FSRestartNow");
			}
		}

		private string _FSImage;
		public string FSImage
		{
			get { return _FSImage; }
			set
			{
				_FSImage = value;
				OnPropertyChanged("FSImage");
			}
		}

		private string _Finish;
		public string Finish
		{
			get { return _Finish; }
			set
			{
				_Finish = value;
				OnPropertyChanged("Finish");
			}
		}
		#endregion

		#endregion

		/// <summary>
		/// Loads every page's texts in a fixed order: common texts, then the expiry-dependent ones,
		/// then each page group, and last the overrides for registered users. Because the override
		/// block comes after the general assignments, moving it earlier would let them undo it. Any
		/// exception stops the sequence, is logged, and leaves the remaining properties at their
		/// defaults.
		/// </summary>
		public ManualDriverUpdateModel()
		{
			try
			{
                // Reads the registration flag once; later license changes are not reflected unless
                // this property is set again.
                IsTrialVersion = (BrileDor.Base.GlobalObjects.LicManager.regDetails.IsRegistered == false);
				TitleHeader = BrileDor.Base.StringLoader.GetString(ViewModel.cConstantStrings.TitleTrialMode);
                InportantInfo = BrileDor.Base.StringLoader.GetString(ViewModel.cConstantStrings.manualimportant);
                InportantInfoDesc = BrileDor.Base.StringLoader.GetString(ViewModel.cConstantStrings.manualimportantdesp);

				// Tested independently of IsTrialVersion, so all four combinations of expired and
				// registered are possible and each yields a different mix of texts.
				if (BrileDor.Base.GlobalObjects.LicManager.regDetails.IsExprired)
				{
					MSAutoButtonRecommended = BrileDor.Base.StringLoader.GetString(ViewModel.cConstantStrings.recommended);
					MSAutoButtonDescription = BrileDor.Base.StringLoader.GetString(ViewModel.cConstantStrings.updatemethoddescription);


					DSProcessStageStatus = BrileDor.Base.StringLoader.GetString(ViewModel.cConstantStrings.watingforinfo);
					DSUpgradeToPro = BrileDor.Base.StringLoader.GetString(ViewModel.cConstantStrings.upgradetopro);
					DSWatiForProcess = BrileDor.Base.StringLoader.GetString(ViewModel.cConstantStrings.ms3txt1);
				}
				else
				{
					MSAutoButtonRecommended = BrileDor.Base.StringLoader.GetString(ViewModel.cConstantStrings.MSAutoButtonRecommended);
					MSAutoButtonDescription = BrileDor.Base.StringLoader.GetString(ViewModel.cConstantStrings.MSAutoButtonDescription);


					DSProcessStageStatus = BrileDor.Base.StringLoader.GetString(ViewModel.cConstantStrings.DSProcessStageStatus);
					DSUpgradeToPro = BrileDor.Base.StringLoader.GetString(ViewModel.cConstantStrings.DSUpgradeToPro);
					DSWatiForProcess = BrileDor.Base.StringLoader.GetString(ViewModel.cConstantStrings.DSWatiForProcess);
				}

				// MSTitle and DSTitle are both loaded from the Driver key.
				MSTitle = string.Format(BrileDor.Base.StringLoader.GetString(ViewModel.cConstantStrings.Driver));
				MSDescription = BrileDor.Base.StringLoader.GetString(ViewModel.cConstantStrings.MSDescription);
				MSAutoButtonTitle = BrileDor.Base.StringLoader.GetString(ViewModel.cConstantStrings.MSAutoButtonTitle);
				MSManualButtonTitle = BrileDor.Base.StringLoader.GetString(ViewModel.cConstantStrings.MSManualButtonTitle);
				MSManualButtonDescription = BrileDor.Base.StringLoader.GetString(ViewModel.cConstantStrings.MSManualButtonDescription);
				MSContinue = BrileDor.Base.StringLoader.GetString(ViewModel.cConstantStrings.MSContinue);
                MSImage = "MSImage.gif";


				DSTitle = BrileDor.Base.StringLoader.GetString(ViewModel.cConstantStrings.Driver);
				DSDescription = BrileDor.Base.StringLoader.GetString(ViewModel.cConstantStrings.DSDescription);
				DSStop = BrileDor.Base.StringLoader.GetString(ViewModel.cConstantStrings.DSStop);
                DSImage = "DSImage.gif";
                DSProgressImage = "buzzingGif.gif";

				MISTitle = BrileDor.Base.StringLoader.GetString(ViewModel.cConstantStrings.MISTitle);
				// Left empty on purpose: this page's description has no untemplated fallback and
				// is filled only by UpdateDriverName.
				MISDescription = "";
				MISAutoButtonTitle = BrileDor.Base.StringLoader.GetString(ViewModel.cConstantStrings.MSAutoButtonTitle);
				MISAutoButtonDescription = BrileDor.Base.StringLoader.GetString(ViewModel.cConstantStrings.MSAutoButtonDescription);
				MISManualButtonTitle = BrileDor.Base.StringLoader.GetString(ViewModel.cConstantStrings.MSManualButtonTitle);
				MISManualButtonDescription = BrileDor.Base.StringLoader.GetString(ViewModel.cConstantStrings.MSManualButtonDescription);
				MISContinue = BrileDor.Base.StringLoader.GetString(ViewModel.cConstantStrings.MSContinue);
                MISImage = "MSImage.gif";

				ISTitle = BrileDor.Base.StringLoader.GetString(ViewModel.cConstantStrings.ISTitle);
				ISDescription = BrileDor.Base.StringLoader.GetString(ViewModel.cConstantStrings.ISDescription);
                ISWatiForProcess = BrileDor.Base.StringLoader.GetString(ViewModel.cConstantStrings.ISWatiForProcess);
                // Loaded from the MISProcessStage key even though it belongs to the install page.
                ISProcessStage = BrileDor.Base.StringLoader.GetString(ViewModel.cConstantStrings.MISProcessStage);
                ISProcessStatus = "";
				ISStop = BrileDor.Base.StringLoader.GetString(ViewModel.cConstantStrings.ISStop);
                ISImage = "ISImage.gif";
                ISProgressImage = "buzzingGif.gif";

				FSTitle = BrileDor.Base.StringLoader.GetString(ViewModel.cConstantStrings.FSTitle);
				FSDescription = BrileDor.Base.StringLoader.GetString(ViewModel.cConstantStrings.FSDescription);
				FSRecomendation = BrileDor.Base.StringLoader.GetString(ViewModel.cConstantStrings.FSRecomendation);
				FSActivateFullVersion = BrileDor.Base.StringLoader.GetString(ViewModel.cConstantStrings.FSActivateFullVersion);
				FSProFeatureTitle = BrileDor.Base.StringLoader.GetString(ViewModel.cConstantStrings.FSProFeatureTitle);
				FSProFeature1 = BrileDor.Base.StringLoader.GetString(ViewModel.cConstantStrings.FSProFeature1);
				FSProFeature2 = BrileDor.Base.StringLoader.GetString(ViewModel.cConstantStrings.FSProFeature2);
				FSProFeature3 = BrileDor.Base.StringLoader.GetString(ViewModel.cConstantStrings.FSProFeature3);
				FSProFeature4 = BrileDor.Base.StringLoader.GetString(ViewModel.cConstantStrings.FSProFeature4);
				FSProFeature5 = BrileDor.Base.StringLoader.GetString(ViewModel.cConstantStrings.FSProFeature5);
				FSProFeature6 = BrileDor.Base.StringLoader.GetString(ViewModel.cConstantStrings.FSProFeature6);
				FSCancelRestart = BrileDor.Base.StringLoader.GetString(ViewModel.cConstantStrings.FSCancelRestart);
                // Fills the template's {0} placeholder with an empty string; a template such as
                // "Restart now{0}" yields "Restart now".
                FSRestartNow = string.Format(BrileDor.Base.StringLoader.GetString(ViewModel.cConstantStrings.FSRestartNow), string.Empty);
				Finish = BrileDor.Base.StringLoader.GetString(ViewModel.cConstantStrings.Finish);

                FSImage = "FSImage.gif";

                // Overrides for registered users; it must stay after every general assignment
                // above, which it partly replaces.
                if (!IsTrialVersion)
                {
                    MSAutoButtonDescription = BrileDor.Base.StringLoader.GetString(ViewModel.cConstantStrings.MSAutoButtonDescription);
					// Registered users get the text of the MSManualButtonDescriptionTrialMode key
					// here, while the info page's manual description below keeps the regular key.
					MSManualButtonDescription = BrileDor.Base.StringLoader.GetString(ViewModel.cConstantStrings.MSManualButtonDescriptionTrialMode);

					// Stores the text of the DSUpgradeToPro key in the waiting text, replacing
					// whichever value the expiry branch chose.
					DSWatiForProcess = BrileDor.Base.StringLoader.GetString(ViewModel.cConstantStrings.DSUpgradeToPro);


					MISAutoButtonDescription = BrileDor.Base.StringLoader.GetString(ViewModel.cConstantStrings.MSAutoButtonDescription);
					MISManualButtonDescription = BrileDor.Base.StringLoader.GetString(ViewModel.cConstantStrings.MSManualButtonDescription);

					FSTitle = BrileDor.Base.StringLoader.GetString(ViewModel.cConstantStrings.datainformationtitle);
					// Which finish-page description a registered user sees depends on
					// GlobalObjects.GetPhoneDisplayStatus(); the _DS variant is used when it
					// returns true.
					if (GlobalObjects.GetPhoneDisplayStatus() == true)
					{
						FSDescription = BrileDor.Base.StringLoader.GetString(ViewModel.cConstantStrings.datainformationvisable_DS);
					}
					else
					{
						FSDescription = BrileDor.Base.StringLoader.GetString(ViewModel.cConstantStrings.datainformationvisable);
					}
					FSProFeatureTitle = BrileDor.Base.StringLoader.GetString(ViewModel.cConstantStrings.datainformationvisableTrial);

					FSActivateFullVersion = "";
				}

                // Reached only when no earlier step threw.
                IsGifStart = true;
            }
            catch (Exception e)
			{
				// Logged under a constructor-specific key; the properties assigned before the
				// failure keep their new values and the rest stay at defaults, including
				// IsGifStart as false.
				BrileDor.Base.GlobalObjects.AppLogger.LogException(ViewModel.cConstantStrings.fclManualDriverUpdateModel, e);
			}
		}

		/// <summary>
		/// Formats five templates with the driver name in their {0} slot and overwrites the
		/// matching page texts. Run after construction; the constructor's values for these five
		/// properties are discarded, including the registered-user FSTitle.
		/// </summary>
		public void UpdateDriverName(string sDriverName)
		{
			try
			{
				// A null sDriverName is formatted as an empty string, so the templates still
				// render without a name.
				MSDescription = string.Format(BrileDor.Base.StringLoader.GetString(ViewModel.cConstantStrings.MSDescription), sDriverName);
				DSDescription = string.Format(BrileDor.Base.StringLoader.GetString(ViewModel.cConstantStrings.DSDescription), sDriverName);
				MISDescription = string.Format(BrileDor.Base.StringLoader.GetString(ViewModel.cConstantStrings.MISDescription), sDriverName);
				ISDescription = string.Format(BrileDor.Base.StringLoader.GetString(ViewModel.cConstantStrings.ISDescription), sDriverName);
				// Replaces FSTitle even when the constructor had set the registered-user title
				// from the datainformationtitle key.
				FSTitle = string.Format(BrileDor.Base.StringLoader.GetString(ViewModel.cConstantStrings.FSTitle), sDriverName);
			}
			catch (Exception e)
			{
				// Assignments are not rolled back on failure: if formatting the MISDescription
				// template throws, MSDescription and DSDescription are already updated while
				// ISDescription and FSTitle keep their previous values.
				BrileDor.Base.GlobalObjects.AppLogger.LogException(ViewModel.cConstantStrings.fclManualDriverUpdateModelUpdateDriverName, e);
			}
		}
    }
}
