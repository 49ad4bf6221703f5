// Stand-in for the Unity engine's UnityEngine.UI namespace, which a script imports without using any of it.
namespace UnityEngine.UI
{
	internal static class Empty
	{
	}
}
