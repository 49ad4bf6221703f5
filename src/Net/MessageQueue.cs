using System.Collections.Generic;

namespace Net
{
	/// <summary>
	/// Queue shared by the network thread, which enqueues, and the main thread, which dequeues.
	/// Dequeue returns null when it is empty.
	/// </summary>
	public class MessageQueue<T> where T : class
	{
		private readonly Queue<T> queue = new Queue<T>();

		public void Enqueue(T item)
		{
			lock (queue)
			{
				queue.Enqueue(item);
			}
		}

		public T Dequeue()
		{
			lock (queue)
			{
				return queue.Count > 0 ? queue.Dequeue() : null;
			}
		}
	}
}
