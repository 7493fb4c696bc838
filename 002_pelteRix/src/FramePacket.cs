/*
 * Unpacks a 1026-byte datagram into raw bytes, 513 little-endian 16-bit words, a frame number and
 * a ping byte; the last word combines those two trailing bytes.
 */
namespace pelteRix
{
	/// <summary>
	/// Daten fuer ein Bild
	/// </summary>
	public class FramePacket
	{
		public byte[] vectorram = new byte[1026];
		public ushort[] vectorram2 = new ushort[513]; // two bytes into one

		public char frameno;
		public char ping;

		public FramePacket()
		{
		}

		public static FramePacket FromByteArray(byte[] array)
		{
			FramePacket fp = new FramePacket();

			for(int i=0; i<513; i++)
			{
				fp.vectorram2[i] = (ushort)(array[2*i] + array[2*i + 1] * 256);
				fp.vectorram[2*i] = array[2*i];
				fp.vectorram[2*i + 1] = array[2*i + 1];
			}
			fp.frameno = (char)array[1024];
			fp.ping = (char)array[1025];
			return fp;
		}
	}
}
