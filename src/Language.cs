/// <summary>
/// The languages of the options dropdown, by its indexes. NULL asks Localization for the current one.
/// </summary>
public enum Language
{
	NULL = -1,
	ENGLISH = 0
}
