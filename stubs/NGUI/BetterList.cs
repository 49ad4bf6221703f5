// Stand-in for NGUI's BetterList<T>: a growable array whose used size is open to the callers, with the
// list operations the scripts call.
using System.Collections;
using System.Collections.Generic;

public class BetterList<T> : IEnumerable<T>
{
	public delegate int CompareFunc(T left, T right);

	T[] mBuffer;
	public int size;

	public T this[int i]
	{
		get { return mBuffer[i]; }
		set { mBuffer[i] = value; }
	}

	public void Add(T item)
	{
		if (mBuffer == null || size == mBuffer.Length)
		{
			T[] grown = new T[mBuffer == null ? 32 : mBuffer.Length * 2];
			if (mBuffer != null)
				System.Array.Copy(mBuffer, grown, size);
			mBuffer = grown;
		}
		mBuffer[size++] = item;
	}

	/// <summary>
	/// An index past the end throws in this stub once the item is already appended; NGUI just
	/// appends it.
	/// </summary>
	public void Insert(int index, T item)
	{
		Add(item);
		System.Array.Copy(mBuffer, index, mBuffer, index + 1, size - 1 - index);
		mBuffer[index] = item;
	}

	public bool Remove(T item)
	{
		int index = IndexOf(item);
		if (index < 0)
			return false;
		RemoveAt(index);
		return true;
	}

	/// <summary>
	/// An index out of range throws here after size has dropped by one; NGUI ignores it.
	/// </summary>
	public void RemoveAt(int index)
	{
		size--;
		System.Array.Copy(mBuffer, index + 1, mBuffer, index, size - index);
		mBuffer[size] = default(T);
	}

	public void Clear()
	{
		if (mBuffer != null)
			System.Array.Clear(mBuffer, 0, size);
		size = 0;
	}

	// A stable sort: items the comparer calls equal keep their order.
	public void Sort(CompareFunc comparer)
	{
		for (int i = 1; i < size; i++)
		{
			T item = mBuffer[i];
			int j = i - 1;
			while (j >= 0 && comparer(mBuffer[j], item) > 0)
			{
				mBuffer[j + 1] = mBuffer[j];
				j--;
			}
			mBuffer[j + 1] = item;
		}
	}

	int IndexOf(T item)
	{
		EqualityComparer<T> equality = EqualityComparer<T>.Default;
		for (int i = 0; i < size; i++)
			if (equality.Equals(mBuffer[i], item))
				return i;
		return -1;
	}

	public IEnumerator<T> GetEnumerator()
	{
		for (int i = 0; i < size; i++)
			yield return mBuffer[i];
	}

	IEnumerator IEnumerable.GetEnumerator()
	{
		return GetEnumerator();
	}
}
