namespace BrileDor.ZipUtils.ZipLib
{
	/// <summary>
	/// Three header kinds numbered 0 to 2, with NoHeader as the default.
	/// </summary>
	public enum FileTypeCode
	{
		NoHeader,
		ZLib,
		Zip
	}
}
