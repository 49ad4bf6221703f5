using System;
using System.Text;

namespace Share
{
	/// <summary>
	/// Growable byte buffer that messages and tables are written to with push and read back from
	/// with the pop methods, in the same order. Numbers are big-endian; a string or a nested Octets
	/// is its byte count as an int followed by its bytes (strings in UTF-8); a bool is one byte.
	/// Reading past the end throws MarshalException.
	/// </summary>
	public class Octets
	{
		private byte[] buffer;
		private int size;
		private int position;

		public Octets()
		{
			buffer = new byte[16];
		}

		public Octets(byte[] bytes, int length)
		{
			buffer = new byte[Math.Max(length, 16)];
			Array.Copy(bytes, buffer, length);
			size = length;
		}

		/// <summary>
		/// Number of bytes written.
		/// </summary>
		public int Size
		{
			get { return size; }
		}

		/// <summary>
		/// The underlying buffer; the written bytes are the first Size of it.
		/// </summary>
		public byte[] getBytes()
		{
			return buffer;
		}

		/// <summary>
		/// True once every written byte has been read.
		/// </summary>
		public bool is_empty()
		{
			return position >= size;
		}

		private void reserve(int count)
		{
			if (size + count > buffer.Length)
			{
				Array.Resize(ref buffer, Math.Max(buffer.Length * 2, size + count));
			}
		}

		private void pushBig(ulong value, int count)
		{
			reserve(count);
			for (int i = count - 1; i >= 0; i--)
			{
				buffer[size++] = (byte)(value >> (i * 8));
			}
		}

		private ulong popBig(int count)
		{
			need(count);
			ulong value = 0;
			for (int i = 0; i < count; i++)
			{
				value = (value << 8) | buffer[position++];
			}
			return value;
		}

		private void need(int count)
		{
			if (count < 0 || position + count > size)
			{
				throw new MarshalException("read of " + count + " bytes at " + position + " passes the end " + size);
			}
		}

		public Octets push(byte value) { pushBig(value, 1); return this; }
		public Octets push(bool value) { pushBig(value ? 1UL : 0UL, 1); return this; }
		public Octets push(short value) { pushBig((ushort)value, 2); return this; }
		public Octets push(int value) { pushBig((uint)value, 4); return this; }
		public Octets push(long value) { pushBig((ulong)value, 8); return this; }
		public Octets push(float value) { pushBig((uint)BitConverter.SingleToInt32Bits(value), 4); return this; }

		public Octets push(string value)
		{
			byte[] bytes = Encoding.UTF8.GetBytes(value ?? string.Empty);
			push(bytes.Length);
			reserve(bytes.Length);
			Array.Copy(bytes, 0, buffer, size, bytes.Length);
			size += bytes.Length;
			return this;
		}

		public Octets push(Octets value)
		{
			push(value.size);
			reserve(value.size);
			Array.Copy(value.buffer, 0, buffer, size, value.size);
			size += value.size;
			return this;
		}

		public Octets push(Marshal value)
		{
			return value.marshal(this);
		}

		public byte pop_byte() { return (byte)popBig(1); }
		public bool pop_bool() { return popBig(1) != 0; }
		public bool pop_boolean() { return pop_bool(); }
		public short pop_short() { return (short)popBig(2); }
		public int pop_int() { return (int)popBig(4); }
		public long pop_long() { return (long)popBig(8); }
		public float pop_float() { return BitConverter.Int32BitsToSingle((int)popBig(4)); }

		public string pop_string()
		{
			int length = pop_int();
			need(length);
			string value = Encoding.UTF8.GetString(buffer, position, length);
			position += length;
			return value;
		}

		public Octets pop_octets()
		{
			int length = pop_int();
			need(length);
			Octets value = new Octets(new ArraySegment<byte>(buffer, position, length).ToArray(), length);
			position += length;
			return value;
		}

		public Octets pop(Marshal value)
		{
			return value.unmarshal(this);
		}
	}

	/// <summary>
	/// Thrown when a read needs more bytes than the buffer holds.
	/// </summary>
	public class MarshalException : Exception
	{
		public MarshalException(string message) : base(message)
		{
		}
	}
}
