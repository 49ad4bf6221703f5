/// <summary>
/// General tagged Type.Wenjiang; all behaviour is inherited from General.
/// </summary>
public class Wenjiang : General
{
	public Wenjiang()
	{
		mType = Type.Wenjiang;
	}
}
