/*
 * Builds the 8-byte key datagram from six fixed prefix bytes, a key bit mask and a ping byte. The
 * mask starts at 0x40, which clear restores; each method sets or clears one bit, and setting left
 * or right clears the other.
 */
using System.Net.Sockets;

namespace pelteRix
{
	/// <summary>
	/// KeysPacket
	/// </summary>
	public class KeysPacket
	{
		/// <summary>
		/// These are bits in keys; the cast in ToByteArray keeps only the low eight bits.
		/// </summary>
		private const int KEY_HYPERSPACE= 0x01;
		private const int KEY_FIRE		= 0x02;
		private const int KEY_THRUST	= 0x04;
		private const int KEY_RIGHT		= 0x08;
		private const int KEY_LEFT		= 0x10;

		public int keys;
		public char ping;

		public KeysPacket()
		{
			keys = 0x40;
			ping = (char)0;
		}

		public byte[] ToByteArray()
		{
			byte[] data = new byte[8];
			data[0] = (byte)'c';
			data[1] = (byte)'t';
			data[2] = (byte)'m';
			data[3] = (byte)'a';
			data[4] = (byte)'m';
			data[5] = (byte)'e';
			data[6] = (byte)keys;
			data[7] = (byte)ping;

			return data;
		}

		public void clear()
		{
			keys = 0x40;
		}

		public void hyperspace(bool b)
		{
			if(b) keys |= KEY_HYPERSPACE; else keys &= ~KEY_HYPERSPACE;
		}

		public void fire(bool b)
		{
			if(b) keys |= KEY_FIRE; else keys &= ~KEY_FIRE;
		}

		public void thrust(bool b)
		{
			if(b) keys |= KEY_THRUST; else keys &= ~KEY_THRUST;
		}

		public void left(bool b)
		{
			if(b) { keys |= KEY_LEFT; this.right(false); } else keys &= ~KEY_LEFT;
		}

		public void right(bool b)
		{
			if(b) { keys |= KEY_RIGHT; this.left(false); } else keys &= ~KEY_RIGHT;
		}
	}
}
