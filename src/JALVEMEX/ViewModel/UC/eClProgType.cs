namespace JALVEMEX.ViewModel
{
	/// <summary>
	/// Steps of a clean that the main window shows on the Cleaning screen: the restore point,
	/// then each section's start, progress and end.
	/// </summary>
	public enum eClProgType
	{
		SysRest_Start = 1,
		SysRest_Complete,
		SecClean_Start,
		SecClean_Progress,
		SecClean_Complete,
		DiskClean_Start,
		DiskClean_Progress,
		DiskClean_Complete,
		RegClean_Start,
		RegClean_Progress,
		RegClean_Complete,
		DriverUpdate_Start,
		DriverUpdate_Progress,
		DriverUpdate_Complete,
	}
}
