// Stand-in for NGUI's UIGrid: lays its active children out in cells. The cell layout is prefab data that
// is not in the repository, so repositioning leaves the children where they are.
using UnityEngine;

public class UIGrid : MonoBehaviour
{
	public void Reposition()
	{
	}
}
