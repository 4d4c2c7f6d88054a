/*
 * Numbers four display kinds from 1, so zero names no member.
 */
using System.Windows;
using JALVEMEX.ViewModel.Utils;

namespace JALVEMEX.ViewModel.UC
{
	public enum eColorType
	{
		Image = 1,
		Count = 2,
		Level = 3,
		Percent = 4,
	}
}
