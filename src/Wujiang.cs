/// <summary>
/// General tagged Type.Wujiang; all behaviour is inherited from General.
/// </summary>
public class Wujiang : General
{
	public Wujiang()
	{
		mType = Type.Wujiang;
	}
}
