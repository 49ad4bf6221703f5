/*
 * Integer constants 0, 1 and 2, grouped as a set of named mode values.
 */
namespace cfg
{
	public sealed class BackupsAppearMode {

		public const int None = 0;
		public const int REMAIN = 1;
		public const int TIME = 2;
	}

}
