/*
 * Integer codes for search kinds, numbered 0 to 3.
 */
namespace cfg
{
public sealed class SearchType
{
	public const int NormalSearch = 0;
	public const int AdvanceSearch = 1;
	public const int FancySearch = 2;
	public const int HistorySearch = 3;
}
}
