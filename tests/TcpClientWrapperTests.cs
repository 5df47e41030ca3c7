/*
 * Runs xUnit tests of TcpClientWrapper through ITcpClient against a loopback listener. Each test
 * instance starts its own listener on a free port in the constructor. The tests cover a two-way
 * async exchange, a read timeout, Close versus Dispose, and a refused connect.
 */
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using System.Threading.Tasks;
using WELVENO.Protocols.Modbus.Tcp.Connection.Wrapper;
using Xunit;

namespace WELVENO.Protocols.Modbus.Tcp.Tests
{
	public class TcpClientWrapperTests
	{
		private readonly TcpListener listener = new TcpListener(IPAddress.Loopback, 0);

		public TcpClientWrapperTests()
		{
			listener.Start();
		}

		private int Port => ((IPEndPoint)listener.LocalEndpoint).Port;

		[Fact]
		public async Task ConnectAsyncExchangesBytesBothWays()
		{
			using ITcpClient client = new TcpClientWrapper();
			await client.ConnectAsync(IPAddress.Loopback, Port);
			using TcpClient peer = await listener.AcceptTcpClientAsync();
			byte[] sent = { 1, 2, 3 }, received = new byte[3], echoed = new byte[3];
			client.GetStream().Write(sent);
			peer.GetStream().ReadExactly(received);
			peer.GetStream().Write(received);
			// Waits up to 5000 ms until all three echoed bytes are buffered, which also checks
			// Available before the final read.
			Assert.True(SpinWait.SpinUntil(() => client.Available == 3, 5000));
			client.GetStream().ReadExactly(echoed);
			Assert.Equal(sent, echoed);
		}

		[Fact]
		public void ReceiveTimeoutEndsReadWithoutData()
		{
			using ITcpClient client = new TcpClientWrapper("127.0.0.1", Port);
			// No peer is ever accepted and nothing is sent, so the read ends after 100 ms with
			// IOException.
			client.ReceiveTimeout = 100;
			Assert.Throws<IOException>(() => client.GetStream().Read(new byte[1], 0, 1));
		}

		[Theory]
		[InlineData(false)]
		[InlineData(true)]
		public void CloseAndDisposeEndTheConnection(bool dispose)
		{
			ITcpClient client = new TcpClientWrapper();
			client.EndConnect(client.BeginConnect(IPAddress.Loopback, Port, null, null));
			using TcpClient peer = listener.AcceptTcpClient();
			Assert.True(client.Connected);
			if (dispose)
				client.Dispose();
			else
				client.Close();
			Assert.False(client.Connected);
			// A Read that returns 0 shows the peer saw the connection closed in order.
			Assert.Equal(0, peer.GetStream().Read(new byte[1], 0, 1));
		}

		[Fact]
		public void ConnectWhereNothingListensThrows()
		{
			// The port is captured before Stop so the connect targets the port just vacated, where
			// nothing listens.
			int port = Port;
			listener.Stop();
			using ITcpClient client = new TcpClientWrapper();
			Assert.Throws<SocketException>(() => client.Connect(IPAddress.Loopback, port));
		}
	}
}
