namespace JALVEMEX.ViewModel.UC
{
	/// <summary>
	/// Names under which the result views log their exceptions.
	/// </summary>
	public enum eAppModules
	{
		InvalidRegistryResultViewModel = 1,
		MalwareResultViewModel = 2,
	}
}
