// Stand-in for NGUI's UIDrawCall: the batch a panel draws its widgets in. Never made (no renderer).
public class UIDrawCall
{
	public int renderQueue;
}
