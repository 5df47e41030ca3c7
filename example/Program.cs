/*
 * Sends each command-line argument over loopback TCP to an in-process echo peer and prints the
 * reply. Main starts a listener on a free port and starts Echo on it without awaiting it. It then
 * connects through ITcpClient and, for each message, writes the bytes and reads back the same
 * count. Returns 1 with no arguments and 0 after the last message.
 */
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;
using WELVENO.Protocols.Modbus.Tcp.Connection.Wrapper;

namespace WELVENO.Protocols.Modbus.Tcp.Example
{
	internal static class Program
	{
		private static async Task<int> Main(string[] args)
		{
			if (args.Length == 0)
			{
				Console.WriteLine("usage: example MESSAGE...");
				return 1;
			}

			// Port 0 lets the system choose a free port, which is read back from LocalEndpoint
			// when connecting.
			TcpListener device = new TcpListener(IPAddress.Loopback, 0);
			device.Start();
			_ = Echo(device);

			ITcpClient client = new TcpClientWrapper();
			await client.ConnectAsync(IPAddress.Loopback, ((IPEndPoint)device.LocalEndpoint).Port);
			client.NoDelay = true;
			client.ReceiveTimeout = 5000;
			Stream stream = client.GetStream();
			foreach (string message in args)
			{
				byte[] request = Encoding.UTF8.GetBytes(message);
				stream.Write(request);
				// The reply buffer matches the request length because the peer returns bytes
				// unchanged, and ReadExactly waits until all of them arrive.
				byte[] reply = new byte[request.Length];
				stream.ReadExactly(reply);
				Console.WriteLine(Encoding.UTF8.GetString(reply));
			}
			client.Close();
			return 0;
		}

		private static async Task Echo(TcpListener device)
		{
			using TcpClient peer = await device.AcceptTcpClientAsync();
			NetworkStream stream = peer.GetStream();
			// Copying the stream onto itself sends back every byte received until the client
			// closes.
			await stream.CopyToAsync(stream);
		}
	}
}
