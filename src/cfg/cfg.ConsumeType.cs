/*
 * Integer type codes 0, 1 and 2, kept as constants rather than an enum.
 */
namespace cfg { 
public sealed class ConsumeType
{
 	public const int Money = 0;
 	public const int Yuanbao = 1;
 	public const int History = 2;

}
}
