/*
 * Integer codes 0 and 1, kept as constants rather than an enum.
 */
namespace cfg { 
public sealed class Currency
{
 	public const int Yuanbao = 0;
 	public const int RMB = 1;

}
}
