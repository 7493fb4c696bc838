/*
 * Checks that Player.Run_old turns left toward a still rock and fires. The finally block
 * interrupts the loop, waits for the thread to end and then closes the socket, even when an
 * assertion fails.
 */
using System.Net;
using System.Net.Sockets;
using System.Threading;
using Xunit;

namespace pelteRix.Tests
{
	public class RunOldTests
	{
		[Fact]
		public void RunOld_TurnsToTheRockAndFires()
		{
			CTargets.clearHitlist();
			Zustand.Leeren();
			using (Spiel spiel = new Spiel())
			{
				// The socket as Program sets it up, the older strategy on a thread of the test.
				Socket socket = new Socket(AddressFamily.InterNetwork, SocketType.Dgram, ProtocolType.Udp);
				socket.ReceiveBufferSize = 2048;
				socket.Blocking = false;
				socket.Bind(new IPEndPoint(IPAddress.Any, 0));
				Player player = new Player(socket, IPAddress.Loopback);
				// The interrupt is caught inside the thread, so stopping it does not end the test
				// process with an unhandled exception.
				Thread thread = new Thread(() => { try { player.Run_old(); } catch (ThreadInterruptedException) { } });
				thread.Start();
				try
				{
					spiel.Felsen.Add(new[] { 524, 724, 0, 0, 0 });
					int[] ergebnis = spiel.DrehenBisFeuer();
					Assert.Equal(Spiel.LEFT, ergebnis[0]);
					Assert.InRange(ergebnis[1], 1, 2);
				}
				finally
				{
					thread.Interrupt();
					thread.Join();
					socket.Close();
				}
			}
		}
	}
}
