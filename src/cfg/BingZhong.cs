/*
 * Integer codes 0 through 5, one named constant per value.
 */
namespace cfg
{
	public sealed class BingZhong {

		public const int DaoDun = 0;
		public const int Qiang = 1;
		public const int Qi = 2;
		public const int Gong = 3;
		public const int BuBing = 4;
		public const int BuXianDing = 5;
	}

}
