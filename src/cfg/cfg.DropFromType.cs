/*
 * Integer type codes 0 and 1, kept as constants rather than an enum.
 */
namespace cfg { 
public sealed class DropFromType
{
 	public const int Fuben = 0;
 	public const int Huodong = 1;

}
}
