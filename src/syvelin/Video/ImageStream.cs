/*
 * Fetches one image at a time over HTTP/1.0 and queues each response body as a frame. Setting
 * `source` parses the URL into host, port, path and credentials and builds the GET request, so it
 * must be set before Start. Start opens a TCP socket, and a chain of static async callbacks then
 * connects, sends the request and receives until the server closes. The header is then split off,
 * the body is enqueued and restart reconnects to fetch the next one. Readers take frames from
 * another thread through DequeueFrame and PeekFrame, and every access to the queue holds the
 * mutex.
 */
using System;
using System.Text;
using System.Net;
using System.Net.Sockets;
using System.Collections;
using System.Collections.Generic;
using System.Security.Cryptography;
using System.Threading;
using System.IO;
using UnityEngine;

namespace syvelin.Video
{
	public class ImageStream : IImageStream
	{
		public delegate void PtrOnErrorCallback(IImageStream sender, object info);
		/// <summary>
		/// Receives the whole raw buffer, headers included, with the offset and length of the
		/// received data.
		/// </summary>
		public delegate void PtrOnDataCallback(IImageStream sender, byte[] data, int startIndex, int length);

		private PtrOnErrorCallback m_onErrorCallback = null;
		private PtrOnDataCallback m_onDataCallback = null;
		public PtrOnErrorCallback onErrorCallback { get { return m_onErrorCallback; } set { m_onErrorCallback = value; } }
		public PtrOnDataCallback onDataCallback { get { return m_onDataCallback; } set { m_onDataCallback = value; } }

		/// <summary>
		/// Allocated at 1 MiB by Start, doubled by the receive callback when needed, and set to
		/// null by Stop.
		/// </summary>
		private byte[] m_buffer = null;
		private string m_http_request = string.Empty;
		private string m_http_response = string.Empty;
		/// <summary>
		/// Number of bytes requested by each BeginReceive; the buffer always keeps at least this
		/// much free space past m_bufferEnd.
		/// </summary>
		private int m_bufferChunkSize = 1024;
		private int m_bufferBegin = 0;
		private int m_bufferEnd = 0;
		private int m_receivedBytes = 0;
		private int m_remainingBytes = 0;

		/// <summary>
		/// Complete response bodies, written by socket callback threads and read by consumers;
		/// guarded by m_safeAccess.
		/// </summary>
		private Queue<byte[]> m_queueFrames = new Queue<byte[]>();
		private System.Threading.Mutex m_safeAccess = new System.Threading.Mutex();

		private Socket m_so;
		private AddressFamily m_addressFamily = AddressFamily.InterNetwork;
		private IAsyncResult m_connectAsyncResult = null;
		/// <summary>
		/// Holds only the most recent pending send or receive, so that Stop and restart can close
		/// its wait handle.
		/// </summary>
		private IAsyncResult m_streamingAsyncResult = null;

		private string m_strHost = string.Empty;
		public string host { get { return m_strHost; } }
		private ushort m_usPort = 80;
		public ushort port { get { return m_usPort; } }
		private string m_strSource = string.Empty;
		/// <summary>
		/// The setter re-parses at once; if parsing fails, host, URL and request are left empty.
		/// </summary>
		public string source { get { return m_strSource; } set { m_strSource = value; build_http_get(); } }
		private string m_strUrl = string.Empty;
		public string url { get { return m_strUrl; } }
		private string m_strUser = string.Empty;
		public string user { get { return m_strUser; } }
		private string m_strPassword = string.Empty;
		public string password { get { return m_strPassword; } }

		/// <summary>
		/// Debug string of the parsed connection fields, with the credentials included.
		/// </summary>
		public string Dump()
		{
			return "[" + this + "][" + m_strHost + ":" + m_usPort + "][" + m_strUser + "][" + m_strPassword + "][" + m_strUrl + "]";
		}

		/// <summary>
		/// Removes and returns the oldest frame, or returns null when none is queued.
		/// </summary>
		public byte[] DequeueFrame()
		{
			byte[] frame = null;

			try
			{
				if (m_queueFrames != null)
				{
					// The mutex is released only when WaitOne reports it was acquired.
					bool safeAccess = m_safeAccess.WaitOne();
					if (m_queueFrames.Count > 0)
					{
						frame = m_queueFrames.Dequeue();
					}
					if (safeAccess) { m_safeAccess.ReleaseMutex(); }
				}
			}
			catch (Exception ex)
			{
				Console.WriteLine(ex);
			}
			return frame;
		}
		public void DeleteAllFrames()
		{
			try
			{
				if (m_queueFrames != null)
				{
					bool safeAccess = m_safeAccess.WaitOne();
					m_queueFrames.Clear();
					if (safeAccess) { m_safeAccess.ReleaseMutex(); }
				}
			}
			catch (ObjectDisposedException)
			{
			}
			catch (Exception ex)
			{
				Console.WriteLine(ex);
			}
		}
		/// <summary>
		/// Returns the oldest frame without removing it; the same array stays in the queue.
		/// </summary>
		public byte[] PeekFrame()
		{
			byte[] frame = null;

			try
			{
				if (m_queueFrames != null)
				{
					bool safeAccess = m_safeAccess.WaitOne();
					if (m_queueFrames.Count > 0)
					{
						frame = m_queueFrames.Peek();
					}
					if (safeAccess) { m_safeAccess.ReleaseMutex(); }
				}
			}
			catch (Exception ex)
			{
				Console.WriteLine(ex);
			}
			return frame;
		}

		/// <summary>
		/// Stops the stream when the object is collected, so the socket is closed.
		/// </summary>
		~ImageStream()
		{
			try
			{
				Stop();
			}
			catch (Exception ex)
			{
				Console.WriteLine("Stop");
				Console.WriteLine(ex);
			}
		}
		/// <summary>
		/// Tears down any previous connection first, then allocates the buffer and begins an
		/// asynchronous connect. Failures other than disposal are reported to the error callback as
		/// message text.
		/// </summary>
		public void Start(AddressFamily addressFamily = AddressFamily.InterNetwork)
		{
			try
			{
				try
				{
					Stop();
				}
				catch (Exception ex)
				{
					Console.WriteLine(ex);
				}

				m_buffer = new byte[1048576/*1M*/];
				m_addressFamily = addressFamily;
				m_so = new Socket(m_addressFamily, SocketType.Stream, ProtocolType.Tcp);
				// Lingering enabled with zero timeout makes Close reset the connection immediately
				// instead of waiting for unsent data.
				m_so.LingerState = new LingerOption(true, 0); // 0 sec
				m_connectAsyncResult = m_so.BeginConnect(m_strHost, m_usPort, new AsyncCallback(on_connection_callback), this);
			}
			catch (ObjectDisposedException)
			{
			} 
			catch (Exception ex)
			{
				if (m_onErrorCallback != null) { m_onErrorCallback(this, syvelin.Utility.SynthesizeException(ex)); }
			}
		}
		/// <summary>
		/// Shuts down and closes the socket, closes the wait handles of pending operations, resets
		/// the counters and clears the frame queue. The finally block drops the buffer whatever
		/// happens.
		/// </summary>
		public void Stop()
		{
			try
			{
				try
				{
					if (m_so != null)
					{
						try { m_so.Shutdown(SocketShutdown.Both); } catch { }
						m_so.Close();
					}
				}
				catch (SocketException) { }
				catch (ObjectDisposedException)
				{
				}
				catch (Exception ex)
				{
					Console.WriteLine(ex);
				}

				try
				{
					if (m_connectAsyncResult != null)
					{
						if (!m_connectAsyncResult.IsCompleted) { m_connectAsyncResult.AsyncWaitHandle.Close(); }
						m_connectAsyncResult = null;
					}
					wait_and_clear_async_result();
				}
				catch (Exception ex)
				{
					Console.WriteLine(ex);
				}

				m_http_response = string.Empty;
				m_http_response = string.Empty;
				m_bufferBegin = 0;
				m_bufferEnd = 0;
				m_receivedBytes = 0;
				m_remainingBytes = 0;

				bool safeAccess = m_safeAccess.WaitOne();
				m_queueFrames.Clear();
				if (safeAccess) { m_safeAccess.ReleaseMutex(); }
			}
			catch (SocketException) { }
			catch (ObjectDisposedException)
			{
			}
			catch (Exception ex)
			{
				Console.WriteLine(ex);
			}
			finally
			{
				m_buffer = null;

				System.GC.Collect();
			}
		}

		/// <summary>
		/// Performs the same teardown as Stop, but keeps the buffer and the queued frames, then
		/// reconnects with the same request. It runs on a callback thread after each complete
		/// response, which is how the next image gets fetched.
		/// </summary>
		private void restart()
		{
			try
			{
				try
				{
					if (m_so != null)
					{
						try { m_so.Shutdown(SocketShutdown.Both); } catch { }
						m_so.Close();
					}
				}
				catch (SocketException) { }
				catch (ObjectDisposedException)
				{
				}
				catch (Exception ex)
				{
					Console.WriteLine(ex);
				}

				try
				{
					if (m_connectAsyncResult != null)
					{
						if (!m_connectAsyncResult.IsCompleted) { m_connectAsyncResult.AsyncWaitHandle.Close(); }
						m_connectAsyncResult = null;
					}
					wait_and_clear_async_result();
				}
				catch (Exception ex)
				{
					Console.WriteLine(ex);
				}

				m_http_response = string.Empty;
				m_http_response = string.Empty;
				m_bufferBegin = 0;
				m_bufferEnd = 0;
				m_receivedBytes = 0;
				m_remainingBytes = 0;

				m_so = new Socket(m_addressFamily, SocketType.Stream, ProtocolType.Tcp);
				m_so.LingerState = new LingerOption(true, 0); // 0 sec
				m_connectAsyncResult = m_so.BeginConnect(m_strHost, m_usPort, new AsyncCallback(on_connection_callback), this);
			}
			catch (SocketException) { }
			catch (ObjectDisposedException)
			{
			}
			catch (Exception ex)
			{
				Console.WriteLine(ex);
			}
			finally
			{
				System.GC.Collect();
			}
		}

		/// <summary>
		/// The instance arrives through AsyncState. Once connected, the prepared request is sent
		/// using Globals.encoding.
		/// </summary>
		private static void on_connection_callback(IAsyncResult ar)
		{
			ImageStream myself = (ImageStream)ar.AsyncState;
			try
			{
				myself.m_so.EndConnect(ar);
				byte[] bin = Globals.encoding.GetBytes(myself.m_http_request);
				myself.add_async_result(myself.m_so.BeginSend(bin, 0, bin.Length, SocketFlags.None, new AsyncCallback(on_sent_http_request_callback), myself));
			}
			catch (SocketException) { }
			catch (ObjectDisposedException)
			{
			}
			catch (Exception ex)
			{
				Console.WriteLine(ex);
				if (myself.m_onErrorCallback != null) { myself.m_onErrorCallback(myself, ex); }
			}
		}
		private static void on_sent_http_request_callback(IAsyncResult ar)
		{
			ImageStream myself = (ImageStream)ar.AsyncState;
			try
			{
				int sent = myself.m_so.EndSend(ar);
				// Zero bytes sent is turned into an exception, which the catch (Exception) below
				// reports to the error callback.
				if (sent == 0) { throw new syvelinException(EError.Failed, "Socket was closed"); }

				myself.m_bufferBegin = 0;
				myself.m_bufferEnd = 0;
				myself.add_async_result(myself.m_so.BeginReceive(myself.m_buffer, myself.m_bufferBegin, myself.m_bufferChunkSize, SocketFlags.None, new AsyncCallback(on_receive_http_response), myself));
			}
			catch (SocketException) { }
			catch (ObjectDisposedException)
			{
			}
			catch (Exception ex)
			{
				Console.WriteLine(ex);
				if (myself.m_onErrorCallback != null) { myself.m_onErrorCallback(myself, ex); }
			}
		}
		private static void on_receive_http_response(IAsyncResult ar)
		{
			ImageStream myself = (ImageStream)ar.AsyncState;
			try
			{
				// A positive count appends data and asks for more. Zero means the server closed
				// the connection, which under HTTP/1.0 marks the end of the response.
				int received = myself.m_so.EndReceive(ar);

				if (received > 0)
				{
					myself.m_bufferEnd += received;
					// For example, with a 1048576-byte buffer and m_bufferEnd at 1047600, adding
					// 1024 exceeds the length, so the buffer is resized to 2097152 before the next
					// receive.
					if (myself.m_bufferEnd + myself.m_bufferChunkSize > myself.m_buffer.Length) { System.Array.Resize(ref myself.m_buffer, myself.m_buffer.Length * 2); }
					myself.add_async_result(myself.m_so.BeginReceive(myself.m_buffer, myself.m_bufferEnd, myself.m_bufferChunkSize, SocketFlags.None, new AsyncCallback(on_receive_http_response), myself));
				}
				else
				{
					// CR LF CR LF, the blank line that ends the HTTP header.
					byte[] needle = { 0x0D, 0x0A, 0x0D, 0x0A };

					int startIndex = syvelin.Utility.Find(myself.m_buffer, needle, 0, myself.m_bufferEnd);

					// If no header end is found, startIndex is -1, GetString throws, and the error
					// is reported through the error callback.
					myself.m_http_response = Globals.encoding.GetString(myself.m_buffer, 0, startIndex);
					myself.m_receivedBytes = myself.m_bufferEnd;

					if (myself.m_onDataCallback != null) { myself.m_onDataCallback(myself, myself.m_buffer, myself.m_bufferBegin, myself.m_receivedBytes); }

					// The body is everything after the blank line. With 5000 bytes received and
					// the header end at 196, the frame holds bytes 200 to 4999, which is 4800
					// bytes.
					byte[] frame = new byte[myself.m_receivedBytes - (startIndex + 4)];
					System.Array.Copy(myself.m_buffer, startIndex + 4, frame, 0, myself.m_receivedBytes - (startIndex + 4));

					bool safeAccess = myself.m_safeAccess.WaitOne();
					myself.m_queueFrames.Enqueue(frame);
					if (safeAccess) { myself.m_safeAccess.ReleaseMutex(); }

					myself.restart();
				}
			}
			catch (SocketException) { }
			catch (ObjectDisposedException)
			{
			}
			catch (syvelinException ex)
			{
				if (ex.errorNumber == EError.Warning)
				{
				}
			}
			catch (Exception ex)
			{
				Console.WriteLine(ex);
				if (myself.m_onErrorCallback != null) { myself.m_onErrorCallback(myself, ex); }
			}
		}
		private void add_async_result(IAsyncResult ar)
		{
			m_streamingAsyncResult = null;
			m_streamingAsyncResult = ar;
		}
		/// <summary>
		/// Closes the wait handle only if the last operation is still pending.
		/// </summary>
		private void wait_and_clear_async_result()
		{
			if ((m_streamingAsyncResult != null) && !m_streamingAsyncResult.IsCompleted) { m_streamingAsyncResult.AsyncWaitHandle.Close(); }
		}
		private void build_http_get()
		{
			try
			{
				m_http_request = string.Empty;
				m_strHost = string.Empty;
				m_usPort = 80;
				m_strUrl = string.Empty;
				m_strUser = string.Empty;
				m_strPassword = string.Empty;

				string scheme = "http://";
				int i = m_strSource.IndexOf(scheme, System.StringComparison.OrdinalIgnoreCase);
				if (i == -1)
				{
					if (m_onErrorCallback != null) { m_onErrorCallback(this, scheme + " not found in source string " + m_strSource); }
					return;
				}

				//strHost:port
				//strHost:port/path/to/file?param=value#fragment

				string strSubstring = m_strSource.Substring(i + scheme.Length);

				i = strSubstring.IndexOf('/');
				if (i == -1)
				{
					m_strUrl = "/";
					m_strHost = strSubstring;
				}
				else
				{
					m_strUrl = strSubstring.Substring(i);
					m_strHost = strSubstring.Substring(0, i);
				}

				//use@host:port
				int a = m_strHost.IndexOf('@');
				if (a != -1)
				{
					// Searches for ':' only before the '@', splitting user and password within the
					// credentials part.
					i = m_strHost.IndexOf(':', 0, a);
					if (i == -1)
					{
						m_strUser = m_strHost.Substring(0, a);
					}
					else
					{
						m_strUser = m_strHost.Substring(0, i);
						m_strPassword = m_strHost.Substring(i + 1, a - i - 1);
					}
					m_strHost = m_strHost.Substring(a + 1);
				}

				i = m_strHost.IndexOf(':');
				if (i != -1)
				{
					// A port that does not parse falls back to 80.
					if (!ushort.TryParse(m_strHost.Substring(i + 1), out m_usPort)) { m_usPort = 80; }
					m_strHost = m_strHost.Substring(0, i);
				}
				else { m_usPort = 80; }

				// HTTP/1.0 means the server closes the connection after the response, which
				// on_receive_http_response relies on to detect a complete frame. The Host header
				// always carries the port.
				m_http_request = "GET " + m_strUrl + " HTTP/1.0\r\n";
				m_http_request += "Host: " + m_strHost + ":" + m_usPort + "\r\n";
				m_http_request += "Connection: keep-alive\r\n";
				m_http_request += "User-Agent: Mozilla/5.0\r\n";
				// Basic authorization is sent only when both user and password are non-empty.
				if (!string.IsNullOrEmpty(m_strUser) && !string.IsNullOrEmpty(m_strPassword))
				{
					string a0 = string.Format("{0}:{1}", m_strUser, m_strPassword);
					a0 = Convert.ToBase64String(Globals.encoding.GetBytes(a0));
					m_http_request += "Authorization: Basic " + a0 + "\r\n";
				}
				m_http_request += "\r\n";
			}
			catch (Exception ex)
			{
				Console.WriteLine(ex);
			}
		}
	}
}
