// Stand-in for the Unity engine's AsyncOperation: a background operation a coroutine can wait for
// (a level load finishes at the start of the next frame).
namespace UnityEngine
{
	public class AsyncOperation : YieldInstruction
	{
		internal string levelName;

		public bool isDone { get; private set; }
		public float progress { get; private set; }

		internal void Finish()
		{
			isDone = true;
			progress = 1f;
		}
	}
}
