/*
 * Lists three mask options, stored as int values.
 */
namespace jalvoVan.Droid.CustAndHUD
{
	public enum MaskType : int
	{
		/// <summary>
		/// Numbering starts at 1, so Clear is 2, Black 3, and default zero names no member.
		/// </summary>
		None = 1,
		Clear,
		Black
	}
}
