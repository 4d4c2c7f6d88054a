using System;
using System.ComponentModel;
using System.Xml.Serialization;
using JOVeF9ieGdOoZdieyk5M;
using BrileDor.JunkBase;
using BrileDor.SecBase;

namespace BrileDor.Base
{
	/// <summary>
	/// One scan category and whether the user has it selected. Only SelectedState raises
	/// PropertyChanged; changes to the other values are not seen by a bound view.
	/// </summary>
	[Serializable]
	[XmlType(TypeName = "SCR")]
	[XmlRoot(ElementName = "SCR")]
	public class Scan_Type_Results : INotifyPropertyChanged
	{
		private eSuperSections _superCategory;

		private eBaseSections _mainCategory;

		private eSubTypes _subCategory;

		private REG_RESULT_TYPE _resultType;

		/// <summary>
		/// Categories start selected, and stay selected after reading XML that has no SS element.
		/// </summary>
		private bool _selectedState = true;

		private eSecScanType _secSubCategory;

		private eSubPrivacyTraceType _privSubCategory;

		private string _iconPath;

		private int _scanId;

		public event PropertyChangedEventHandler PropertyChanged;

		[XmlElement("SC")]
		public eSuperSections SuperCatagory
		{
			get
			{
				return _superCategory;
			}
			set
			{
				_superCategory = value;
			}
		}

		[XmlElement("MC")]
		public eBaseSections MainCatagory
		{
			get
			{
				return _mainCategory;
			}
			set
			{
				_mainCategory = value;
			}
		}

		[XmlElement("SUC")]
		public eSubTypes SubCatagory
		{
			get
			{
				return _subCategory;
			}
			set
			{
				_subCategory = value;
			}
		}

		[XmlElement("RT")]
		public REG_RESULT_TYPE ResultType
		{
			get
			{
				return _resultType;
			}
			set
			{
				_resultType = value;
			}
		}

		[XmlElement("SS")]
		public bool SelectedState
		{
			get
			{
				return _selectedState;
			}
			set
			{
				_selectedState = value;
				OnPropertyChanged(JOVeF9ieGdOoZdieyk5M.nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(unchecked(-(-661224138)) ^ 661550240));
			}
		}

		[XmlElement("SSC")]
		public eSecScanType SecSubCatagory
		{
			get
			{
				return _secSubCategory;
			}
			set
			{
				_secSubCategory = value;
			}
		}

		[XmlElement("PSC")]
		public eSubPrivacyTraceType PrivSubCatagory
		{
			get
			{
				return _privSubCategory;
			}
			set
			{
				_privSubCategory = value;
			}
		}

		[XmlElement("ICO")]
		public string sIconPath
		{
			get
			{
				return _iconPath;
			}
			set
			{
				_iconPath = value;
			}
		}

		/// <summary>
		/// The numeric scan id a registry finding carries (its REG_RESULT_TYPE as int); the
		/// registry scanner finds a finding's category by this id. Set by MarkAsRegistryCategory.
		/// </summary>
		[XmlElement("SID")]
		public int Scan_Id
		{
			get
			{
				return _scanId;
			}
			set
			{
				_scanId = value;
			}
		}

		/// <summary>
		/// The section's description on the settings page; not stored.
		/// </summary>
		[XmlIgnore]
		public string qDescription { get; set; }

		/// <summary>
		/// Marks this entry as a registry category: it belongs to the SystemSpeedup super
		/// section and its scan id is its result type.
		/// </summary>
		public void MarkAsRegistryCategory()
		{
			_superCategory = eSuperSections.SystemSpeedup;
			_scanId = (int)_resultType;
		}

		/// <summary>
		/// Copying the handler to a local first means a subscriber removed on another thread
		/// between the check and the call cannot cause a null invocation.
		/// </summary>
		private void OnPropertyChanged(string propertyName)
		{
			PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
			if (propertyChanged != null)
			{
				propertyChanged(this, new PropertyChangedEventArgs(propertyName));
			}
		}
	}
}
