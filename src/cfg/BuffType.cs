/*
 * Four integer codes, 0 to 3, named as buff and status kinds.
 */
namespace cfg
{
	public sealed class BuffType {

		public const int positiveBuff = 0;
		public const int negativeBuff = 1;
		public const int positiveStatus = 2;
		public const int negativeStatus = 3;
	}

}
