/*
 * Exposes a System.Net.Sockets.TcpClient through the ITcpClient interface so callers depend on the
 * interface rather than the concrete socket class. Each property and method forwards straight to
 * the one private client built by the chosen constructor and adds no state or logic, so behaviour,
 * exceptions and call-order rules are those of TcpClient.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading.Tasks;

namespace WELVENO.Protocols.Modbus.Tcp.Connection.Wrapper
{
	/// <summary>
	/// Coverage tools skip this class; its members hold only forwarding calls.
	/// </summary>
	[ExcludeFromCodeCoverage]
	internal class TcpClientWrapper : ITcpClient
	{
		/// <summary>
		/// Set once in the constructor and never reassigned; after Close or Dispose release it, the
		/// wrapper cannot be reused.
		/// </summary>
		private readonly TcpClient tcpClient;

		public TcpClientWrapper()
		{
			tcpClient = new TcpClient();
		}

		public TcpClientWrapper(IPEndPoint localEP)
		{
			// Binds the socket to the given local address and port before any connect call.
			tcpClient = new TcpClient(localEP);
		}

		public TcpClientWrapper(AddressFamily family)
		{
			tcpClient = new TcpClient(family);
		}

		public TcpClientWrapper(string hostname, int port)
		{
			// Unlike the other constructors, this one resolves the host and connects
			// synchronously, so it throws on failure and the wrapper starts out connected.
			tcpClient = new TcpClient(hostname, port);
		}

		/// <summary>
		/// Timeouts on the wrapped client are in milliseconds, and 0 means wait indefinitely.
		/// </summary>
		public int ReceiveTimeout
		{
			get => tcpClient.ReceiveTimeout;
			set => tcpClient.ReceiveTimeout = value;
		}

		public int ReceiveBufferSize
		{
			get => tcpClient.ReceiveBufferSize;
			set => tcpClient.ReceiveBufferSize = value;
		}

		public bool NoDelay
		{
			get => tcpClient.NoDelay;
			set => tcpClient.NoDelay = value;
		}

		public LingerOption LingerState
		{
			get => tcpClient.LingerState;
			set => tcpClient.LingerState = value;
		}

		public bool ExclusiveAddressUse
		{
			get => tcpClient.ExclusiveAddressUse;
			set => tcpClient.ExclusiveAddressUse = value;
		}

		public bool Connected => tcpClient.Connected;

		public Socket Client
		{
			get => tcpClient.Client;
			// Replaces the socket beneath the wrapped client, so later calls act on the new
			// socket.
			set => tcpClient.Client = value;
		}

		public int Available => tcpClient.Available;

		public int SendBufferSize
		{
			get => tcpClient.SendBufferSize;
			set => tcpClient.SendBufferSize = value;
		}

		public int SendTimeout
		{
			get => tcpClient.SendTimeout;
			set => tcpClient.SendTimeout = value;
		}

		/// <summary>
		/// Each Begin call must be completed by passing its returned result to EndConnect, which
		/// raises any connect error.
		/// </summary>
		public IAsyncResult BeginConnect(string host, int port, AsyncCallback requestCallback, object state)
			=> tcpClient.BeginConnect(host, port, requestCallback, state);

		public IAsyncResult BeginConnect(IPAddress[] addresses, int port, AsyncCallback requestCallback, object state)
			=> tcpClient.BeginConnect(addresses, port, requestCallback, state);

		public IAsyncResult BeginConnect(IPAddress address, int port, AsyncCallback requestCallback, object state)
			=> tcpClient.BeginConnect(address, port, requestCallback, state);

		public void Close()
			=> tcpClient.Close();

		public void Connect(string hostname, int port)
			=> tcpClient.Connect(hostname, port);

		public void Connect(IPEndPoint remoteEP)
			=> tcpClient.Connect(remoteEP);

		public void Connect(IPAddress[] ipAddresses, int port)
			=> tcpClient.Connect(ipAddresses, port);

		public void Connect(IPAddress address, int port)
			=> tcpClient.Connect(address, port);

		public Task ConnectAsync(IPAddress[] addresses, int port)
			=> tcpClient.ConnectAsync(addresses, port);

		public Task ConnectAsync(IPAddress address, int port)
			=> tcpClient.ConnectAsync(address, port);

		public Task ConnectAsync(string host, int port)
			=> tcpClient.ConnectAsync(host, port);

		public void Dispose()
			=> tcpClient.Dispose();

		public void EndConnect(IAsyncResult asyncResult)
			=> tcpClient.EndConnect(asyncResult);

		/// <summary>
		/// The wrapped client throws if it is not yet connected, and the returned stream is tied to
		/// that client and closes with it.
		/// </summary>
		public Stream GetStream()
			=> tcpClient.GetStream();
	}
}
