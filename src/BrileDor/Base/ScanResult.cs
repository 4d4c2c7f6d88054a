/*
 * Holds one scan finding as a mutable object: a registry location (root, key, value, data), a file
 * location, a startup entry and optional nested security, junk, privacy or driver items.
 * XmlSerializer persists the members marked XmlElement, under short element names, and skips those
 * marked XmlIgnore. Setters up to Cleaned, and CurrentProgress, raise PropertyChanged so bound
 * views refresh. The setters from secScanType on only store the value, so a view showing them does
 * not update after a change.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Xml.Serialization;
using JOVeF9ieGdOoZdieyk5M;
using BrileDor.DriverEngine.Helper;
using BrileDor.JunkBase;

namespace BrileDor.Base
{
	/// <summary>
	/// XmlSerializer builds instances through the public parameterless constructor and then runs
	/// each setter, so setter notifications also fire while loading.
	/// </summary>
	[Serializable]
	[XmlType("LSD")]
	public class ScanResult : INotifyPropertyChanged
	{
		/// <summary>
		/// These six strings start as "" so their getters never return null on a new or loaded
		/// instance; the other string fields start as null.
		/// </summary>
		private string _key = "";

		private string _value = "";

		private string _data = "";

		private string _imagePath = "";

		private string _name = "";

		private int _id;

		private int _scope;

		private bool _check;

		private eSubTypes _subCategory;

		private int _cleaned;

		private string _imageLevelPath = "";

		private string _subCategoryString;

		/// <summary>
		/// This field is not serialized, and both constructors assign a new Guid, so a loaded copy
		/// gets a different value from the object that was saved.
		/// </summary>
		[XmlIgnore]
		public Guid sGuid;

		private BrileDor.SecBase.eSecScanType _secScanType;

		private string _fileName;

		private string _directory;

		private string _displayName;

		private string _startupName;

		private BrileDor.StartupManager.eStartupType _startupType;

		private bool _registry32BitView;

		private string _title1;

		private string _title2;

		private string _title3;

		private string _title4;

		private string _txtSeverity;

		private string _txtScanPhase;

		private string _txtKey;

		private string _txtValue;

		private string _txtData;

		private BrileDor.Base.SecScanner.cSecurityScanResult _securityScanResult;

		private cJunkFoundItem _junkFoundItem;

		private cPrivacyFoundItem _privacyFoundItem;

		private DriverInformation _driverFoundItem;

		private bool _isPUAItem;

		public event PropertyChangedEventHandler PropertyChanged;

		/// <summary>
		/// All other fields keep their initializers, for example Root is HKEY_CURRENT_USER.
		/// </summary>
		public ScanResult()
		{
			sGuid = Guid.NewGuid();
		}

		/// <summary>
		/// Scope comes before id in the parameter list, so callers must not swap them. The
		/// constructor writes fields directly, so no PropertyChanged fires, and Check, Cleaned and
		/// the file and startup fields keep their defaults.
		/// </summary>
		public ScanResult(cRegMainLight.ROOT_KEY root, string key, string value, string data, string img, string name, int scope, int id, eSubTypes esubCat, string imgLev)
		{
			_root = root;
			this._key = key;
			this._value = value;
			this._data = data;
			this._imagePath = img;
			this._name = name;
			this._id = id;
			this._scope = scope;
			this._subCategory = esubCat;
			this._imageLevelPath = imgLev;
			sGuid = Guid.NewGuid();
		}

		private void OnPropertyChanged(string propertyName)
		{
			// Reading the event into a local first means a subscriber removed after the null check
			// cannot cause a null call.
			PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
			if (propertyChanged != null)
			{
				propertyChanged(this, new PropertyChangedEventArgs(propertyName));
			}
		}

		[XmlElement("Rootkey")]
		public cRegMainLight.ROOT_KEY Root
		{
			get
			{
				return _root;
			}
			set
			{
				_root = value;
				OnPropertyChanged(JOVeF9ieGdOoZdieyk5M.nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(2119296919 ^ 2119625289));
			}
		}

		/// <summary>
		/// Field initializers run before any constructor body, so the full constructor's root
		/// argument replaces this default.
		/// </summary>
		private cRegMainLight.ROOT_KEY _root = cRegMainLight.ROOT_KEY.HKEY_CURRENT_USER;

		private string _rootString = string.Empty;

		/// <summary>
		/// RootString is not saved, so after loading it is empty until code sets it again.
		/// </summary>
		[XmlIgnore]
		public string RootString
		{
			get
			{
				return _rootString;
			}
			set
			{
				_rootString = value;
				OnPropertyChanged(JOVeF9ieGdOoZdieyk5M.nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(1517665744 ^ 1517465658));
			}
		}

		[XmlElement("Key")]
		public string Key
		{
			get
			{
				return _key;
			}
			set
			{
				_key = value;
				OnPropertyChanged(JOVeF9ieGdOoZdieyk5M.nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(1302670713 ^ 1302759573));
			}
		}

		[XmlElement("Value")]
		public string Value
		{
			get
			{
				return _value;
			}
			set
			{
				_value = value;
				OnPropertyChanged(JOVeF9ieGdOoZdieyk5M.nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(1447196141 ^ 1447153691));
			}
		}

		[XmlElement("Data")]
		public string Data
		{
			get
			{
				return _data;
			}
			set
			{
				_data = value;
				OnPropertyChanged(JOVeF9ieGdOoZdieyk5M.nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(~-1490770128 ^ 1490781053));
			}
		}

		/// <summary>
		/// Returns true for tab (9), line feed (10) and carriage return (13), and for the ranges
		/// 32–55295, 57344–65533 and 65536–1114111. For example, 8 gives false and 65534 gives
		/// false. The parameter is an int because a single C# char cannot reach the last range.
		/// </summary>
		public bool IsLegalXmlChar(int character)
		{
			if (character != 9 && character != 10 && character != 13 && (character < 32 || character > 55295) && (character < 57344 || character > 65533) && (character < 65536 || character > 1114111))
			{
				return false;
			}
			return true;
		}

		[XmlElement("Check")]
		public bool Check
		{
			get
			{
				return _check;
			}
			set
			{
				_check = value;
				OnPropertyChanged(JOVeF9ieGdOoZdieyk5M.nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(-1154772287 ^ -1154704189));
			}
		}

		[XmlIgnore]
		public string ImagePath
		{
			get
			{
				return _imagePath;
			}
			set
			{
				_imagePath = value;
				OnPropertyChanged(JOVeF9ieGdOoZdieyk5M.nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(-2115757375 ^ -2115823863));
			}
		}

		[XmlElement("Name")]
		public string Name
		{
			get
			{
				return _name;
			}
			set
			{
				_name = value;
				OnPropertyChanged(JOVeF9ieGdOoZdieyk5M.nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(-284480884 ^ 424395189 ^ -163437299));
			}
		}

		[XmlElement("Id")]
		public int Id
		{
			get
			{
				return _id;
			}
			set
			{
				_id = value;
				OnPropertyChanged(JOVeF9ieGdOoZdieyk5M.nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(-471516550 ^ -471364644));
			}
		}

		[XmlElement("Scope")]
		public int Scope
		{
			get
			{
				return _scope;
			}
			set
			{
				_scope = value;
				OnPropertyChanged(JOVeF9ieGdOoZdieyk5M.nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(-1022260287 ^ -1021934127));
			}
		}

		[XmlIgnore]
		public string ImageLevelPath
		{
			get
			{
				return _imageLevelPath;
			}
			set
			{
				_imageLevelPath = value;
				OnPropertyChanged(JOVeF9ieGdOoZdieyk5M.nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(-797597089 ^ -797791167));
			}
		}

		[XmlElement("SubCategory")]
		public eSubTypes SubCategory
		{
			get
			{
				return _subCategory;
			}
			set
			{
				_subCategory = value;
				OnPropertyChanged(JOVeF9ieGdOoZdieyk5M.nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(unchecked(-916532281 + 1211006916) ^ 294280629));
			}
		}

		/// <summary>
		/// Unlike SubCategory, this setter raises no notification, and the value is not saved.
		/// </summary>
		[XmlIgnore]
		public string SubCategoryString
		{
			get
			{
				return _subCategoryString;
			}
			set
			{
				_subCategoryString = value;
			}
		}

		[XmlElement("Cleaned")]
		public int Cleaned
		{
			get
			{
				return _cleaned;
			}
			set
			{
				_cleaned = value;
				OnPropertyChanged(JOVeF9ieGdOoZdieyk5M.nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(-348419418 ^ -348355330));
			}
		}

		/// <summary>
		/// The install progress (percent) of a driver result while drivers are updated.
		/// </summary>
		[XmlIgnore]
		public int CurrentProgress
		{
			get
			{
				return _currentProgress;
			}
			set
			{
				_currentProgress = value;
				// nameof keeps the event name in step with the property name if the property is
				// renamed.
				OnPropertyChanged(nameof(CurrentProgress));
			}
		}

		private int _currentProgress;

		/// <summary>
		/// From here on, setters only store the value and raise no PropertyChanged.
		/// </summary>
		[XmlElement("SST")]
		public BrileDor.SecBase.eSecScanType secScanType
		{
			get
			{
				return _secScanType;
			}
			set
			{
				_secScanType = value;
			}
		}

		[XmlElement("FN")]
		public string FileName
		{
			get
			{
				return _fileName;
			}
			set
			{
				_fileName = value;
			}
		}

		[XmlElement("DR")]
		public string Directory
		{
			get
			{
				return _directory;
			}
			set
			{
				_directory = value;
			}
		}

		[XmlElement("DP")]
		public string DisplayName
		{
			get
			{
				// Falls back to FileName while no display name is set. Because the serializer
				// reads this getter, saving with a null display name and FileName "a.exe" writes
				// DP as "a.exe". After loading, the display name is then fixed at "a.exe" even if
				// FileName changes later.
				return _displayName ?? FileName;
			}
			set
			{
				_displayName = value;
			}
		}

		[XmlElement("SPN")]
		public string StartupName
		{
			get
			{
				return _startupName;
			}
			set
			{
				_startupName = value;
			}
		}

		[XmlElement("SPT")]
		public BrileDor.StartupManager.eStartupType StartupType
		{
			get
			{
				return _startupType;
			}
			set
			{
				_startupType = value;
			}
		}

		[XmlElement("RGVW")]
		public bool Registry32BitView
		{
			get
			{
				return _registry32BitView;
			}
			set
			{
				_registry32BitView = value;
			}
		}

		[XmlIgnore]
		public string FullPath => Path.Combine(Directory ?? "", FileName ?? "");

		/// <summary>
		/// Title1 to Title4 and the Txt fields are display text only: they are not saved and raise
		/// no notification.
		/// </summary>
		[XmlIgnore]
		public string Title1
		{
			get
			{
				return _title1;
			}
			set
			{
				_title1 = value;
			}
		}

		[XmlIgnore]
		public string Title2
		{
			get
			{
				return _title2;
			}
			set
			{
				_title2 = value;
			}
		}

		[XmlIgnore]
		public string Title3
		{
			get
			{
				return _title3;
			}
			set
			{
				_title3 = value;
			}
		}

		[XmlIgnore]
		public string Title4
		{
			get
			{
				return _title4;
			}
			set
			{
				_title4 = value;
			}
		}

		[XmlIgnore]
		public string TxtSeverity
		{
			get
			{
				return _txtSeverity;
			}
			set
			{
				_txtSeverity = value;
			}
		}

		[XmlIgnore]
		public string TxtScanPhase
		{
			get
			{
				return _txtScanPhase;
			}
			set
			{
				_txtScanPhase = value;
			}
		}

		[XmlIgnore]
		public string TxtKey
		{
			get
			{
				return _txtKey;
			}
			set
			{
				_txtKey = value;
			}
		}

		[XmlIgnore]
		public string txtValue
		{
			get
			{
				return _txtValue;
			}
			set
			{
				_txtValue = value;
			}
		}

		[XmlIgnore]
		public string txtData
		{
			get
			{
				return _txtData;
			}
			set
			{
				_txtData = value;
			}
		}

		/// <summary>
		/// The nested finding objects are saved as child elements SSR, JK, PV and DU, and any left
		/// null stays null after loading.
		/// </summary>
		[XmlElement("SSR")]
		public BrileDor.Base.SecScanner.cSecurityScanResult oSecurityScanResult
		{
			get
			{
				return _securityScanResult;
			}
			set
			{
				_securityScanResult = value;
			}
		}

		[XmlElement("JK")]
		public cJunkFoundItem JunkFoundItem
		{
			get
			{
				return _junkFoundItem;
			}
			set
			{
				_junkFoundItem = value;
			}
		}

		[XmlElement("PV")]
		public cPrivacyFoundItem PrivacyFoundItem
		{
			get
			{
				return _privacyFoundItem;
			}
			set
			{
				_privacyFoundItem = value;
			}
		}

		[XmlElement("DU")]
		public DriverInformation DriverFoundItem
		{
			get
			{
				return _driverFoundItem;
			}
			set
			{
				_driverFoundItem = value;
			}
		}

		/// <summary>
		/// The id of the driver a driver finding is about; no id for other findings.
		/// </summary>
		[XmlIgnore]
		public long? ID
		{
			// ID is computed from DriverFoundItem on each read, so it comes back after loading
			// once the DU element is restored.
			get
			{
				return _driverFoundItem?.DriverId;
			}
		}

		/// <summary>
		/// True for a security finding whose malware category is a PUA/PUP (set by
		/// GlobalObjects.SetOnlyPUAItems).
		/// </summary>
		[XmlElement("PUA")]
		public bool IsPUAItem
		{
			// Saved as the PUA element, and setting it raises no notification.
			get
			{
				return _isPUAItem;
			}
			set
			{
				_isPUAItem = value;
			}
		}
	}
}
