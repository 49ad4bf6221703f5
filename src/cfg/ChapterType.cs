/*
 * Integer codes 0 through 7, one named constant each, with no table or lookup attached.
 */
namespace cfg
{
	public sealed class ChapterType {

		public const int PuTong = 0;
		public const int YingXiong = 1;
		public const int JingYan = 2;
		public const int JinQian = 3;
		public const int ZhuanJiXianren = 4;
		public const int ZhuanJiShu = 5;
		public const int ZhuanJiWei = 6;
		public const int ZhuanJiWu = 7;
	}

}
