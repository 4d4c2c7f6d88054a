/*
 * Lists notifier dialog names, the results those dialogs report, discount levels and UTM content
 * types, of which only Unknown is defined.
 */
namespace JALVEMEX.ViewModel
{
	public enum eNotifierDialogName
	{
		Unknown,
		TrialNag,
		CloseNag,
		Settings,
		FeedBack,
		AboutUs,
		ActivateNow,
		ViewIssuess,
		Finish,
		ToolBox,
		StartupManager,
		ScanResult,
		CheckForUpdate,
		TechnicalSuport,
		FAQs,
		WebSite,
		BuyNowSlider,
		BuyNow,
		AddExclusion,
		PurchaseNag,
		CleanNag,
		TrialFinish,
		FinishWithPlan,
		CloseWithPlan,
		Tutorial,
		Overview,
		PsychicReadings,
		BackupRestore,
		LoveHoro,
		LoveAstro,
		InAppPurchaseNag,
		FixAllTrailNag,
		Trial_Finish,
		DriverDetail,
		FixAllTrailNagWithPhoneNo,
	}
	public enum eNotifierDlgResult
	{
		Unknown,
		BuyNow,
		AlreadyPurchased,
		Close,
		Cancel,
		Continue,
		Retry,
		ShieldAllow,
		ShieldBlock,
	}
	public enum eDiscount
	{
		/// <summary>
		/// Each value equals its percentage, so Dis_25 is 25. None has no value of its own and
		/// follows Dis_90, so it becomes 91.
		/// </summary>
		Unknown = 0, Dis_10 = 10, Dis_20 = 20, Dis_25 = 25, Dis_40 = 40, Dis_50 = 50, Dis_60 = 60, Dis_75 = 75, Dis_80 = 80, Dis_90 = 90,
		None
	}
	public enum eUtmContentType
	{
		Unknown,
	}

}
