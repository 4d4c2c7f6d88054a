namespace BrileDor.ZipUtils.ZipLib
{
	/// <summary>
	/// Three tree kinds numbered 0 to 2, with Literal as the default value.
	/// </summary>
	public enum TreeType
	{
		Literal,
		Distance,
		BitLen
	}
}
