/*
 * Turns icons and images into base64 text or saved files. Icon lookups pull every icon from a file
 * through IconHelper and take the first one of width 32, then 24, then 16. They fall back to
 * Utils.ExtractIcon when no size matches or extraction throws. GetBase64StringforIcon repeats that
 * selection and encodes the chosen icon through IconToBase64String as PNG. Most errors end in
 * null, empty or fixed values, but the two ImageToBase64String overloads do not catch.
 */
using TAFactory.IconPack;
using BrileDor.Base;
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;

namespace BrileDor.Utility
{
	public class cIconExtractor
	{
		public static Icon GetIconFromFile(string sFileName)
		{
			Icon icon = null;
			try
			{
				// A null name skips all extraction and returns null.
				if (sFileName != null)
				{
					var lstIcons = IconHelper.ExtractAllIcons(sFileName);
					if (lstIcons.Count > 0)
					{
						// Any other size is ignored, for example a file holding only 48 and 16
						// pixel icons yields the 16 pixel one.
						icon = lstIcons.FirstOrDefault(x => x.Width == 32);
						if (icon == null)
						{
							icon = lstIcons.FirstOrDefault(x => x.Width == 24);
						}

						if (icon == null)
						{
							icon = lstIcons.FirstOrDefault(x => x.Width == 16);
						}
					}

					// Also reached when the file contains no icons at all.
					if (icon == null)
					{
						icon = Utils.ExtractIcon(sFileName);
					}

					return icon;
				}
			}
			catch (Exception)
			{
				// If this second attempt throws too, the method returns icon, which is null unless
				// it was assigned before the first exception.
				try
				{
					return Utils.ExtractIcon(sFileName);
				}
				catch (Exception)
				{
				}
			}

			return icon;
		}

		public static string GetBase64StringforIcon(string sFileName)
		{
			string strbase64 = null;
			Icon icon = null;
			try
			{
				if (sFileName != null)
				{
					var lstIcons = IconHelper.ExtractAllIcons(sFileName);

					if (lstIcons.Count > 0)
					{
						icon = lstIcons.FirstOrDefault(x => x.Width == 32);
						if (icon == null)
						{
							icon = lstIcons.FirstOrDefault(x => x.Width == 24);
						}

						if (icon == null)
						{
							icon = lstIcons.FirstOrDefault(x => x.Width == 16);
						}
					}

					if (icon != null)
					{
						strbase64 = IconToBase64String(icon);
					}
					else
					{
						icon = Utils.ExtractIcon(sFileName);

						if (icon != null)
						{
							strbase64 = IconToBase64String(icon);
						}
					}
				}
			}
			catch (Exception)
			{
				try
				{
					icon = Utils.ExtractIcon(sFileName);

					if (icon != null)
					{
						strbase64 = IconToBase64String(icon);
					}
				}
				catch (Exception)
				{
				}
			}

			return strbase64;
		}

		public static string IconToBase64String(Icon image)
		{
			string strbase64 = string.Empty;
			return strbase64 = getIconBase64encoded(image);
		}

		private static string getIconBase64encoded(Icon cIcon)
		{
			MemoryStream memory = new MemoryStream();
			try
			{
				// If drawing or saving throws, a fixed base64 string is returned instead, so this
				// path never yields empty text.
				cIcon.ToBitmap().Save(memory, System.Drawing.Imaging.ImageFormat.Png);
				memory.Position = 0;
				return Convert.ToBase64String(memory.ToArray());
			}
			catch (Exception)
			{
				return "iVBORw0KGgoAAAANSUhEUgAAACAAAAAgCAYAAABzenr0AAAAAXNSR0IArs4c6QAAAARnQU1BAACxjwv8YQUAAAAJcEhZcwAADsMAAA7DAcdvqGQAAAAYdEVYdFNvZnR3YXJlAHBhaW50Lm5ldCA0LjAuOWwzfk4AAAC7SURBVFhH7dFRCsMgDABQd5e5S+3epXaX2l1qztJR0CVW6GCs+EA++jc0GbR8LsM4eQZNedpl3mmMF4rZGnKtNZagouKkb3EQZ3FSFHjTS2c4iJMiSL/CY3fjIE76/M76Kg7ipC/d1m/BqSQp2x5EzbOfYfqYijrMUEwV3O2S+n948TsloCXCUaeKghlOUkwV1HtzTq8CJynSDJznpr05rtUQaZSQC5zkzCMoqPbmOFdGpEFCLnAShgTUxbdXL3lYKF45yxMIo+N4+WajJPEHkIVVA8X7bpoAAAAASUVORK5CYII=";
			}
			finally
			{
				memory.Dispose();
			}
		}

		public static string ImageToBase64String(Image image)
		{
			MemoryStream ms = new MemoryStream();
			// An in-memory bitmap has no encoder of its own, so it is saved as PNG, while any
			// other image keeps its original format.
			image.Save(ms, image.RawFormat.Guid == ImageFormat.MemoryBmp.Guid ? ImageFormat.Png : image.RawFormat);
			string strbase64 = Convert.ToBase64String(ms.ToArray());
			ms.Close();
			return string.Format("data:image/png;base64,{0}", strbase64);
		}

		public static string ImageToBase64String(Image image, System.Drawing.Imaging.ImageFormat format)
		{
			MemoryStream ms = new MemoryStream();
			// A null format falls back to the image's own format.
			image.Save(ms, format ?? image.RawFormat);
			string strbase64 = Convert.ToBase64String(ms.ToArray());
			ms.Close();
			return string.Format("data:image/png;base64,{0}", strbase64);
		}

		public static string CreateIconFromImage(System.Drawing.Bitmap oBitmap)
		{
			string sImagePath = "";
			try
			{
				// Each call writes a new randomly named 24 by 24 PNG into the icon save folder.
				string FileName = Path.Combine(GlobalObjects.GetIconSavePath(), Path.GetFileNameWithoutExtension(Path.GetRandomFileName()) + ".png");
				System.Drawing.Bitmap imgPNG = new System.Drawing.Bitmap(oBitmap, new System.Drawing.Size(24, 24));
				imgPNG.Save(FileName, ImageFormat.Png);
				sImagePath = "file:///" + FileName.Replace(@"\", "/").ToString();
			}
			catch (Exception ex)
			{
				GlobalObjects.AppLogger.LogException("Error in CreateIconFromImage Method", ex);
			}

			return sImagePath;
		}
	}
}
