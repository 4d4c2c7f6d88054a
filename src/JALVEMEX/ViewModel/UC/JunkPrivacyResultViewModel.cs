/*
 * Builds a summary of junk and privacy scan results for a bound view. LoadResult replaces the
 * background worker through AsyncLoad and starts it with the flat result list. The worker's DoWork
 * runs Load, which groups the results by subcategory and makes one row per group, holding an item
 * count and a total size. The rows are then added to the model's bindable list through the
 * application dispatcher. The back command calls CancelProcessAsync while the worker is busy, and
 * Load checks for that cancellation between groups. The other commands only raise events, handing
 * subscribers the section, a row's item count and a copy of its results.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using System.Windows.Threading;
using JALVEMEX.Model.UC;
using JALVEMEX.ViewModel.Utils;
using BrileDor.Base;
using BrileDor.JunkBase;
using BrileDor.Utility;

namespace JALVEMEX.ViewModel.UC;

public class JunkPrivacyResultViewModel
{
	/// <summary>
	/// Raised by both the view and manual-fix commands. nTotalItemCount is a row's summed item
	/// count, lstResult is a copy of that row's results, and IsOnlyView is true for viewing and
	/// false for manual fixing.
	/// </summary>
	public delegate void delViewAndFix(cEnumsAll.eAppScanSection oAppScanSection, int nTotalItemCount, List<ScanResult> lstResult, bool IsOnlyView);

	public delegate void delExportLog(cEnumsAll.eAppScanSection oAppScanSection);

	public delegate void delFixAllIssues(object oCommandParameter);

	public delegate void delBackToResult();

	/// <summary>
	/// Replaced on every LoadResult. Its Disposed handler sets this field back to null, which is
	/// why most members that use it check for null first.
	/// </summary>
	private BackgroundWorker BWResultLoadAndFixing;

	/// <summary>
	/// Each getter returns a new DelegateCommand instance. All five forward to the private handlers
	/// below, and most of those only raise an event.
	/// </summary>
	public ICommand StartCleanCommand => new DelegateCommand(cmdFixAllIssues);

	public ICommand ViewDetailCommand => new DelegateCommand(cmdViewAndFix);

	public ICommand FixManualCommand => new DelegateCommand(cmdFixManual);

	public ICommand BackToResultCommand => new DelegateCommand(cmdBackToResult);

	public ICommand ExportLogCommand => new DelegateCommand(cmdExportLog);

	private JunkPrivacyResultModel mJunkPrivacyResultModel { get; set; }

	public JunkPrivacyResultModel oJunkPrivacyResultModel
	{
		get
		{
			return mJunkPrivacyResultModel;
		}
		set
		{
			mJunkPrivacyResultModel = value;
		}
	}

	public event delViewAndFix eViewAndFix;

	public event delExportLog eExportLog;

	public event delFixAllIssues eFixAllIssues;

	public event delBackToResult eBackToResult;

	/// <summary>
	/// Creates the model and a first worker wired like the ones AsyncLoad makes, so
	/// CancelProcessAsync and the back command have a worker before any load starts.
	/// </summary>
	public JunkPrivacyResultViewModel()
	{
		try
		{
			oJunkPrivacyResultModel = new JunkPrivacyResultModel();
			BWResultLoadAndFixing = new BackgroundWorker();
			BWResultLoadAndFixing.WorkerSupportsCancellation = true;
			BWResultLoadAndFixing.DoWork += BWResultLoadAndFixing_DoWork;
			BWResultLoadAndFixing.RunWorkerCompleted += BWResultLoadAndFixing_RunWorkerCompleted;
			BWResultLoadAndFixing.Disposed += BWResultLoadAndFixing_Disposed;
		}
		catch (Exception oException)
		{
			// Every catch in this class logs under the same dotted source name and does not
			// rethrow, so these methods don't pass exceptions to their callers.
			GlobalObjects.AppLogger.LogException(string.Join(".", "ViewModel", "UC", "JunkPrivacyResultViewModel"), oException);
		}
	}

	/// <summary>
	/// Runs before each start in LoadResult. The old worker is disposed, and its Disposed handler
	/// nulls the field. A fresh worker is then wired with the same three handlers.
	/// </summary>
	public void AsyncLoad()
	{
		try
		{
			if (BWResultLoadAndFixing != null)
			{
				ResetAsync();
			}
			BWResultLoadAndFixing = new BackgroundWorker();
			BWResultLoadAndFixing.WorkerSupportsCancellation = true;
			BWResultLoadAndFixing.DoWork += BWResultLoadAndFixing_DoWork;
			BWResultLoadAndFixing.RunWorkerCompleted += BWResultLoadAndFixing_RunWorkerCompleted;
			BWResultLoadAndFixing.Disposed += BWResultLoadAndFixing_Disposed;
		}
		catch (Exception oException)
		{
			GlobalObjects.AppLogger.LogException(string.Join(".", "ViewModel", "UC", "JunkPrivacyResultViewModel"), oException);
		}
	}

	/// <summary>
	/// Disposing raises the worker's Disposed event, whose handler unhooks DoWork and
	/// RunWorkerCompleted and nulls the field.
	/// </summary>
	public void ResetAsync()
	{
		try
		{
			if (BWResultLoadAndFixing != null)
			{
				BWResultLoadAndFixing.Dispose();
			}
		}
		catch (Exception oException)
		{
			GlobalObjects.AppLogger.LogException(string.Join(".", "ViewModel", "UC", "JunkPrivacyResultViewModel"), oException);
		}
	}

	/// <summary>
	/// Only requests cancellation. Load notices it at the start of the next subcategory group, so
	/// the group in progress still finishes.
	/// </summary>
	public void CancelProcessAsync()
	{
		try
		{
			if (BWResultLoadAndFixing != null)
			{
				BWResultLoadAndFixing.CancelAsync();
			}
		}
		catch (Exception oException)
		{
			GlobalObjects.AppLogger.LogException(string.Join(".", "ViewModel", "UC", "JunkPrivacyResultViewModel"), oException);
		}
	}

	/// <summary>
	/// Runs while the field still refers to the worker being disposed, so it is that instance that
	/// gets unhooked. The Disposed handler itself stays attached to it.
	/// </summary>
	private void BWResultLoadAndFixing_Disposed(object sender, EventArgs e)
	{
		try
		{
			BWResultLoadAndFixing.DoWork -= BWResultLoadAndFixing_DoWork;
			BWResultLoadAndFixing.RunWorkerCompleted -= BWResultLoadAndFixing_RunWorkerCompleted;
			BWResultLoadAndFixing = null;
		}
		catch (Exception oException)
		{
			GlobalObjects.AppLogger.LogException(string.Join(".", "ViewModel", "UC", "JunkPrivacyResultViewModel"), oException);
		}
	}

	private void BWResultLoadAndFixing_DoWork(object sender, DoWorkEventArgs e)
	{
		List<ScanResult> list = null;
		try
		{
			// Any other argument, including null, ends the run with nothing loaded.
			if (e.Argument is List<ScanResult>)
			{
				list = (List<ScanResult>)e.Argument;
				Load(list);
			}
		}
		catch (Exception oException)
		{
			GlobalObjects.AppLogger.LogException(string.Join(".", "ViewModel", "UC", "JunkPrivacyResultViewModel"), oException);
		}
	}

	private void BWResultLoadAndFixing_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
	{
		try
		{
			// Runs after every run, whether Load finished, stopped on cancellation, or hit a
			// logged error.
			MemoryManagement.FlushMemory();
		}
		catch (Exception oException)
		{
			GlobalObjects.AppLogger.LogException(string.Join(".", "ViewModel", "UC", "JunkPrivacyResultViewModel"), oException);
		}
	}

	private void Load(List<ScanResult> lstResult)
	{
		List<JunkPrivacyResultItem> lstDatasource = null;
		try
		{
			oJunkPrivacyResultModel.IsTrialVersion = GlobalObjects.IsShowManualCleanContent();
			oJunkPrivacyResultModel.FixItemsNow = StringLoader.GetString("update_FixMaual_Button_Now");
			// A non-null list is swapped for a new empty one, so rows from an earlier load do not
			// remain.
			if (oJunkPrivacyResultModel.lstResult != null)
			{
				oJunkPrivacyResultModel.lstResult = new BindingList<JunkPrivacyResultItem>();
			}
			lstDatasource = new List<JunkPrivacyResultItem>();
			// Turns one subcategory group, whose first result has a privacy item, into a row. Only
			// four subcategories are handled. Of those, only ShellFolder, File, FileStartsWith and
			// Folder paths add a row; Registry and Sqlite paths, and any other subcategory, add
			// nothing.
			Action<List<ScanResult>, ScanResult> oPrivacyAction = delegate(List<ScanResult> lstPrivacyResult, ScanResult oPrivacyScanResult)
			{
				try
				{
					string title = StringLoader.GetString(EnumHelper.TitleOf(oPrivacyScanResult.SubCategory));
					switch (oPrivacyScanResult.SubCategory)
					{
					case eSubTypes.BrowsingHistory:
					case eSubTypes.Cookies:
					case eSubTypes.ClearSearch:
					case eSubTypes.Clipboard:
					{
						switch (oPrivacyScanResult.PrivacyFoundItem.PathType)
						{
						case ePathType.Registry:
						case ePathType.Sqlite:
							break;
						case ePathType.ShellFolder:
						{
							try
							{
								// DelectedItems sums TotalItem across the whole group; for
								// example, three results with 4, 5 and 1 items give 10. A total
								// outside the int range throws in the conversion, and the catch
								// drops this row. The size is summed the same way and then
								// formatted. The row keeps its own copy of the group list.
								JunkPrivacyResultItem item1 = new JunkPrivacyResultItem
								{
									IsItemDetected = true,
									eDetectionSubType = oPrivacyScanResult.SubCategory,
									CategoryName = title,
									CategoryImage = cUIConverters.GetCategoryIconFromSubCategory(oPrivacyScanResult.SubCategory),
									DelectedItems = Convert.ToInt32(lstPrivacyResult.Sum((ScanResult X) => X.PrivacyFoundItem.TotalItem)),
									DelectedItemsSize = lstPrivacyResult.Sum((ScanResult X) => X.PrivacyFoundItem.FileSize).GetFormattedSize(),
									lstCategoriesResult = new List<ScanResult>(lstPrivacyResult)
								};
								lstDatasource.Add(item1);
							}
							catch (Exception oException12)
							{
								GlobalObjects.AppLogger.LogException(string.Join(".", "ViewModel", "UC", "JunkPrivacyResultViewModel"), oException12);
							}
							break;
						}
						case ePathType.File:
						case ePathType.FileStartsWith:
						{
							try
							{
								if (oPrivacyScanResult.JunkFoundItem != null)
								{
									_ = oPrivacyScanResult.JunkFoundItem.FileDetails;
								}
								else if (oPrivacyScanResult.PrivacyFoundItem != null)
								{
									_ = oPrivacyScanResult.PrivacyFoundItem.FileDetails;
								}
								else
								{
									Trace.WriteLine("CategoryCount Not Available");
								}
								JunkPrivacyResultItem item2 = new JunkPrivacyResultItem
								{
									IsItemDetected = true,
									eDetectionSubType = oPrivacyScanResult.SubCategory,
									CategoryName = title,
									CategoryImage = cUIConverters.GetCategoryIconFromSubCategory(oPrivacyScanResult.SubCategory),
									DelectedItems = Convert.ToInt32(lstPrivacyResult.Sum((ScanResult X) => X.PrivacyFoundItem.TotalItem)),
									DelectedItemsSize = lstPrivacyResult.Sum((ScanResult X) => X.PrivacyFoundItem.FileSize).GetFormattedSize(),
									lstCategoriesResult = new List<ScanResult>(lstPrivacyResult)
								};
								lstDatasource.Add(item2);
							}
							catch (Exception oException11)
							{
								GlobalObjects.AppLogger.LogException(string.Join(".", "ViewModel", "UC", "JunkPrivacyResultViewModel"), oException11);
							}
							break;
						}
						case ePathType.Folder:
						{
							try
							{
								JunkPrivacyResultItem item = new JunkPrivacyResultItem
								{
									IsItemDetected = true,
									eDetectionSubType = oPrivacyScanResult.SubCategory,
									CategoryName = title,
									CategoryImage = cUIConverters.GetCategoryIconFromSubCategory(oPrivacyScanResult.SubCategory),
									DelectedItems = Convert.ToInt32(lstPrivacyResult.Sum((ScanResult X) => X.PrivacyFoundItem.TotalItem)),
									DelectedItemsSize = lstPrivacyResult.Sum((ScanResult X) => X.PrivacyFoundItem.FileSize).GetFormattedSize(),
									lstCategoriesResult = new List<ScanResult>(lstPrivacyResult)
								};
								lstDatasource.Add(item);
							}
							catch (Exception oException)
							{
								GlobalObjects.AppLogger.LogException(string.Join(".", "ViewModel", "UC", "JunkPrivacyResultViewModel"), oException);
							}
							break;
						}
						}
						break;
					}
					}
				}
				catch (Exception oException10)
				{
					GlobalObjects.AppLogger.LogException(string.Join(".", "ViewModel", "UC", "JunkPrivacyResultViewModel"), oException10);
				}
			};
			// Handles groups whose first result has a junk item. The unsigned test accepts
			// subcategory values 27 to 32 and 38 to 45, because a smaller value wraps to a huge
			// number after the subtraction; for example, 26 gives 4294967295 and fails. Only File,
			// FileStartsWith and Folder paths add a row.
			Action<List<ScanResult>, ScanResult> oJunkAction = delegate(List<ScanResult> lstJunkResult, ScanResult oJunkScanResult)
			{
				try
				{
					string title2 = StringLoader.GetString(EnumHelper.TitleOf(oJunkScanResult.SubCategory));
					if ((uint)(oJunkScanResult.SubCategory - 27) <= 5u || (uint)(oJunkScanResult.SubCategory - 38) <= 7u)
					{
						try
						{
							switch (oJunkScanResult.JunkFoundItem.PathType)
							{
							case ePathType.File:
							case ePathType.FileStartsWith:
							{
								try
								{
									// Same totals as the privacy rows, but read from
									// JunkFoundItem. Every result in the group is read through
									// that property, though only the group's first result was
									// checked for it.
									JunkPrivacyResultItem item3 = new JunkPrivacyResultItem
									{
										IsItemDetected = true,
										eDetectionSubType = oJunkScanResult.SubCategory,
										CategoryName = title2,
										CategoryImage = cUIConverters.GetCategoryIconFromSubCategory(oJunkScanResult.SubCategory),
										DelectedItems = Convert.ToInt32(lstJunkResult.Sum((ScanResult X) => X.JunkFoundItem.TotalItem)),
										DelectedItemsSize = lstJunkResult.Sum((ScanResult X) => X.JunkFoundItem.FileSize).GetFormattedSize(),
										lstCategoriesResult = new List<ScanResult>(lstJunkResult)
									};
									lstDatasource.Add(item3);
								}
								catch (Exception oException9)
								{
									GlobalObjects.AppLogger.LogException(string.Join(".", "ViewModel", "UC", "JunkPrivacyResultViewModel"), oException9);
								}
								break;
							}
							case ePathType.Folder:
							{
								try
								{
									JunkPrivacyResultItem item4 = new JunkPrivacyResultItem
									{
										IsItemDetected = true,
										eDetectionSubType = oJunkScanResult.SubCategory,
										CategoryName = title2,
										CategoryImage = cUIConverters.GetCategoryIconFromSubCategory(oJunkScanResult.SubCategory),
										DelectedItems = Convert.ToInt32(lstJunkResult.Sum((ScanResult X) => X.JunkFoundItem.TotalItem)),
										DelectedItemsSize = lstJunkResult.Sum((ScanResult X) => X.JunkFoundItem.FileSize).GetFormattedSize(),
										lstCategoriesResult = new List<ScanResult>(lstJunkResult)
									};
									lstDatasource.Add(item4);
								}
								catch (Exception oException8)
								{
									GlobalObjects.AppLogger.LogException(string.Join(".", "ViewModel", "UC", "JunkPrivacyResultViewModel"), oException8);
								}
								break;
							}
							}
						}
						catch (Exception oException7)
						{
							GlobalObjects.AppLogger.LogException(string.Join(".", "ViewModel", "UC", "JunkPrivacyResultViewModel"), oException7);
						}
					}
				}
				catch (Exception oException6)
				{
					GlobalObjects.AppLogger.LogException(string.Join(".", "ViewModel", "UC", "JunkPrivacyResultViewModel"), oException6);
				}
			};
			{
				// Groups the results by subcategory, largest groups first. Each group's first
				// result decides whether the privacy or the junk builder handles it, and a result
				// with neither item is skipped.
				foreach (IGrouping<eSubTypes, ScanResult> item in from X in lstResult
					group X by X.SubCategory into X
					select X into X
					orderby X.Count() descending
					select X)
				{
					List<ScanResult> list = null;
					try
					{
						// Cancellation only breaks out of the loop; the rows built so far are
						// still published below.
						if (BWResultLoadAndFixing.CancellationPending)
						{
							break;
						}
						list = new List<ScanResult>(item.ToList());
						if (list.Count > 0)
						{
							ScanResult scanResult = list.FirstOrDefault();
							if (scanResult != null)
							{
								if (scanResult.PrivacyFoundItem != null)
								{
									oPrivacyAction(list, scanResult);
								}
								else if (scanResult.JunkFoundItem != null)
								{
									oJunkAction(list, scanResult);
								}
							}
						}
					}
					catch (Exception oException13)
					{
						GlobalObjects.AppLogger.LogException(string.Join(".", "ViewModel", "UC", "JunkPrivacyResultViewModel"), oException13);
					}
					finally
					{
						list = null;
					}
				}
				// The final order is by summed item count, not by group size. For example, a group
				// of 5 results totaling 12 items lands after a group of 2 totaling 40. All is used
				// only to visit each row, since the delegate always returns true, and each add
				// goes through cUIThread.UIThread with the application dispatcher.
				lstDatasource.OrderByDescending((JunkPrivacyResultItem X) => X.DelectedItems).All(delegate(JunkPrivacyResultItem X)
				{
					cUIThread.UIThread(Application.Current.Dispatcher, delegate
					{
						oJunkPrivacyResultModel.lstResult.Add(X);
					});
					return true;
				});
			}
		}
		catch (Exception oException2)
		{
			GlobalObjects.AppLogger.LogException(string.Join(".", "ViewModel", "UC", "JunkPrivacyResultViewModel"), oException2);
		}
		finally
		{
			lstDatasource = null;
		}
	}

	/// <summary>
	/// Order matters here: AsyncLoad must replace the worker before RunWorkerAsync is called. The
	/// call returns once the run is started, and the rows arrive later.
	/// </summary>
	public void LoadResult(List<ScanResult> lstScanResult)
	{
		try
		{
			AsyncLoad();
			BWResultLoadAndFixing.RunWorkerAsync(lstScanResult);
		}
		catch (Exception oException)
		{
			GlobalObjects.AppLogger.LogException(string.Join(".", "ViewModel", "UC", "JunkPrivacyResultViewModel"), oException);
		}
	}

	/// <summary>
	/// Passes the command parameter through unchanged and does nothing when there is no subscriber.
	/// </summary>
	private void cmdFixAllIssues(object oCommandParameter)
	{
		try
		{
			if (this.eFixAllIssues != null)
			{
				this.eFixAllIssues(oCommandParameter);
			}
		}
		catch (Exception oException)
		{
			GlobalObjects.AppLogger.LogException(string.Join(".", "ViewModel", "UC", "JunkPrivacyResultViewModel"), oException);
		}
	}

	/// <summary>
	/// Cancels a running load, tells subscribers to go back, then clears the rows through the
	/// dispatcher. The memory flush in finally runs even if one of these steps throws.
	/// </summary>
	private void cmdBackToResult(object oCommandParameter)
	{
		try
		{
			if (BWResultLoadAndFixing.IsBusy)
			{
				CancelProcessAsync();
			}
			if (this.eBackToResult != null)
			{
				this.eBackToResult();
			}
			cUIThread.UIThread(Application.Current.Dispatcher, delegate
			{
				oJunkPrivacyResultModel.lstResult.Clear();
			});
		}
		catch (Exception oException)
		{
			GlobalObjects.AppLogger.LogException(string.Join(".", "ViewModel", "UC", "JunkPrivacyResultViewModel"), oException);
		}
		finally
		{
			MemoryManagement.FlushMemory();
		}
	}

	/// <summary>
	/// Always reports the JunkPrivacy section; the export itself is left to the subscriber.
	/// </summary>
	private void cmdExportLog(object oCommandParameter)
	{
		try
		{
			if (this.eExportLog != null)
			{
				this.eExportLog(cEnumsAll.eAppScanSection.JunkPrivacy);
			}
		}
		catch (Exception oException)
		{
			GlobalObjects.AppLogger.LogException(string.Join(".", "ViewModel", "UC", "JunkPrivacyResultViewModel"), oException);
		}
	}

	/// <summary>
	/// Expects the clicked row as its parameter; anything else throws an invalid cast, which is
	/// logged. The subscriber gets a new list holding the row's results, so changing that list
	/// leaves the row's own list alone.
	/// </summary>
	private void cmdViewAndFix(object oCommandParameter)
	{
		JunkPrivacyResultItem junkPrivacyResultItem = null;
		List<ScanResult> list = null;
		try
		{
			if (this.eViewAndFix != null)
			{
				junkPrivacyResultItem = (JunkPrivacyResultItem)oCommandParameter;
				list = new List<ScanResult>(junkPrivacyResultItem.lstCategoriesResult);
				this.eViewAndFix(cEnumsAll.eAppScanSection.JunkPrivacy, junkPrivacyResultItem.DelectedItems, list, IsOnlyView: true);
			}
		}
		catch (Exception oException)
		{
			GlobalObjects.AppLogger.LogException(string.Join(".", "ViewModel", "UC", "JunkPrivacyResultViewModel"), oException);
		}
		finally
		{
			junkPrivacyResultItem = null;
			list = null;
		}
	}

	/// <summary>
	/// Same as cmdViewAndFix but with IsOnlyView false. Both go through the eViewAndFix event and
	/// do nothing without a subscriber.
	/// </summary>
	private void cmdFixManual(object oCommandParameter)
	{
		JunkPrivacyResultItem junkPrivacyResultItem = null;
		List<ScanResult> list = null;
		try
		{
			if (this.eViewAndFix != null)
			{
				junkPrivacyResultItem = (JunkPrivacyResultItem)oCommandParameter;
				list = new List<ScanResult>(junkPrivacyResultItem.lstCategoriesResult);
				this.eViewAndFix(cEnumsAll.eAppScanSection.JunkPrivacy, junkPrivacyResultItem.DelectedItems, list, IsOnlyView: false);
			}
		}
		catch (Exception oException)
		{
			GlobalObjects.AppLogger.LogException(string.Join(".", "ViewModel", "UC", "JunkPrivacyResultViewModel"), oException);
		}
		finally
		{
			junkPrivacyResultItem = null;
			list = null;
		}
	}
}
