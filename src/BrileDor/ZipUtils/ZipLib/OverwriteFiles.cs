namespace BrileDor.ZipUtils.ZipLib
{
	/// <summary>
	/// Choices for existing files; Yes is 0, so an unset value means overwrite.
	/// </summary>
	public enum OverwriteFiles
	{
		Yes = 0,
		No = 1,
		Ask = 2
	}
}
