/*
 * Declares the connection surface that callers use instead of the concrete TcpClientWrapper. Its
 * properties, connect overloads, Close and GetStream have the same signatures as
 * System.Net.Sockets.TcpClient. Because it extends IDisposable, callers can hold it in a using
 * declaration.
 */
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading.Tasks;

namespace WELVENO.Protocols.Modbus.Tcp.Connection.Wrapper
{
	internal interface ITcpClient : IDisposable
	{
		/// <summary>
		/// Callers here set it in milliseconds, for example 5000 in the example and 100 in the
		/// tests.
		/// </summary>
		int ReceiveTimeout { get; set; }
		int ReceiveBufferSize { get; set; }
		bool NoDelay { get; set; }
		LingerOption LingerState { get; set; }
		bool ExclusiveAddressUse { get; set; }
		bool Connected { get; }
		Socket Client { get; set; }
		int Available { get; }
		int SendBufferSize { get; set; }
		int SendTimeout { get; set; }

		IAsyncResult BeginConnect(string host, int port, AsyncCallback requestCallback, object state);
		IAsyncResult BeginConnect(IPAddress[] addresses, int port, AsyncCallback requestCallback, object state);
		IAsyncResult BeginConnect(IPAddress address, int port, AsyncCallback requestCallback, object state);
		/// <summary>
		/// The tests expect Close and Dispose to give the same result: Connected becomes false and
		/// the peer reads end of stream.
		/// </summary>
		void Close();
		void Connect(string hostname, int port);
		void Connect(IPEndPoint remoteEP);
		void Connect(IPAddress[] ipAddresses, int port);
		void Connect(IPAddress address, int port);
		Task ConnectAsync(IPAddress[] addresses, int port);
		Task ConnectAsync(IPAddress address, int port);
		Task ConnectAsync(string host, int port);
		/// <summary>
		/// Takes the IAsyncResult returned by a BeginConnect overload and completes that connect.
		/// </summary>
		void EndConnect(IAsyncResult asyncResult);
		Stream GetStream();
	}
}
