/*
 * Names ten calendar themes, numbered 0 to 9 in declared order.
 */
namespace JALVEMEX.Views.Controls.Calendar
{
	public enum Themes
	{
		OfficeBlack,
		OfficeBlue,
		OfficeSilver,
		AeroNormal,
		Classic,
		LunaHomestead,
		LunaNormal,
		LunaMetallic,
		Royale,
		Zune
	}
}
