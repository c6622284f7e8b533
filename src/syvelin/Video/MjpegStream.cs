/*
 * Pulls a Motion-JPEG stream over plain HTTP and queues each complete JPEG frame. Setting source
 * parses the URL into host, port, path and optional credentials, and builds the GET request. Start
 * opens a TCP socket and drives a chain of async callbacks: connect, send the request, read until
 * the blank line ending the response header, and check the content type. It then loops, reading
 * each part header, its Content-Length and that many body bytes. A body ending in the JPEG end
 * marker is copied into a mutex-guarded queue that DequeueFrame, PeekFrame and DeleteAllFrames
 * read from other threads; failures go to onErrorCallback, and most framing or server-close
 * problems restart the stream through Start.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using syvelin;

namespace syvelin.Video
{
	public class MjpegStream : IMjpegStream
	{
		#region defines
		/// <summary>
		/// Marks the end of the HTTP response header and of each part header; the receive callbacks
		/// search the buffer for it.
		/// </summary>
		private static byte[] _http_field = new byte[] { 13, 10, 13, 10 };	// 0x0d 0x0a 0x0d 0x0a
		private static byte[] _jpeg_magic = new byte[] { 0xff, 0xd8, 0xff };
		#endregion // defines

		#region PtrOnError
		/// <summary>
		///		@brief Delegate Error. 
		/// </summary>
		/// <param name="sender">object.</param>
		/// <param name="info">"Error.</param>
		public delegate void PtrOnErrorCallback (IMjpegStream sender, object info);

		private PtrOnErrorCallback m_onErrorCallback;
		public PtrOnErrorCallback onErrorCallback
		{
			get { return m_onErrorCallback; }
			set
			{
				m_onErrorCallback = value;
			}
		}
		#endregion // PtrOnError

		#region PtrOnData
		/// <summary>
		///		@param sender object.
		///		@param data byte[].
		///		@param startIndex Start index data.
		///		@param length Data size.
		/// </summary>
		public delegate void PtrOnDataCallback (IMjpegStream sender, byte[] data, int startIndex, int length);

		/// <summary>
		/// Invoked on a socket callback thread with the shared receive buffer plus the frame's
		/// offset and length; the next frame overwrites those bytes from offset 0, so a handler
		/// that keeps them must copy them.
		/// </summary>
		private PtrOnDataCallback m_onDataCallback;
		public PtrOnDataCallback onDataCallback
		{
			get { return m_onDataCallback; }
			set
			{
				m_onDataCallback = value;
			}
		}
		#endregion // PtrOnData

		#region attributes
		public string host
		{
			get { return m_strHost; }
		}
		public ushort port
		{
			get { return m_usPort; }
		}
		public string source
		{
			get { return m_strSource; }
			// Must be set before Start: parsing fills host, port, path, user and password, and
			// rebuilds the request text sent once the connection completes.
			set
			{
				m_strSource = value;
				build_http_get();
			}
		}
		public string url
		{
			get { return m_strUrl; }
		}
		public string user
		{
			get { return m_strUser; }
		}
		public string password
		{
			get { return m_strPassword; }
		}
		#endregion // attributes

		#region Initialization and Termination
		public MjpegStream ()
		{
		}

		/// <summary>
		/// Runs Stop on finalization; any error there is only logged.
		/// </summary>
		~MjpegStream ()
		{
			try
			{
				Stop();
			}
			catch (Exception x)
			{
				Console.WriteLine("Stop");
				Console.WriteLine(x);
			}
		}
		#endregion // Initialization and Termination

		#region MjpegStream Methods (Public Method)
		/// <summary>
		///	@brief Start streaming.
		///	@param addressFamily a AddressFamily InterNetwork or InterNetworkV6.
		/// </summary>
		public void Start(AddressFamily addressFamily = AddressFamily.InterNetwork)
		{
			try
			{
				// Protect if it called two or more
				try
				{
					// Start doubles as restart: Stop first closes any previous socket and clears
					// all parsing state, so calling Start twice, or from a callback, begins from a
					// clean buffer.
					Stop();
				}
				catch (Exception x)
				{
					Console.WriteLine(x);
				}

				m_stopped = false;
				// Every header and frame must fit in this buffer; the callbacks restart the stream
				// when one would overflow it.
				m_buffer = new byte[1024 * 1024]; // Maximum 1MB for JPEG
				m_addressFamily = addressFamily;
				// Create the socket object
				m_so = new Socket(m_addressFamily, SocketType.Stream, ProtocolType.Tcp);
				// Linger enabled with a zero timeout makes Close drop the connection at once
				// instead of waiting for unsent data.
				m_so.LingerState = new LingerOption(true, 0);
				// Connect to some port
				m_connectAsyncResult = m_so.BeginConnect(m_strHost, m_usPort, new AsyncCallback(on_connection_callback), this);
			}
			catch (ObjectDisposedException)
			{
			}
			catch (Exception x)
			{
				if (m_onErrorCallback != null)
				{
					m_onErrorCallback(this, Utility.SynthesizeException(x));
				}
			}
		}

		/// <summary>
		///		@brief Stop streaming.
		/// </summary>
		public void Stop()
		{
			try
			{
				// Set first so that a callback seeing the socket close with zero bytes treats it
				// as a local stop and does not reconnect.
				m_stopped = true;
				try
				{
					if (m_so != null)
					{
						try
						{
							m_so.Shutdown(SocketShutdown.Both);
						}
						catch
						{
						}

						m_so.Close();
					}
				}
				catch (SocketException)
				{
				}
				catch (ObjectDisposedException)
				{
				}
				catch (Exception x)
				{
					Console.WriteLine(x);
				}
				try
				{
					if (m_connectAsyncResult != null)
					{
						if (!m_connectAsyncResult.IsCompleted)
						{
							// Closes the wait handle of an unfinished connect; pending operations
							// end when their callbacks run against the closed socket, and the
							// exceptions they raise there are swallowed.
							m_connectAsyncResult.AsyncWaitHandle.Close();
						}
						m_connectAsyncResult = null;
					}

					wait_and_clear_async_result();
				}
				catch (Exception x)
				{
					Console.WriteLine(x);
				}
				// Every parsing field is reset so the next Start reads a fresh response header.
				m_tryGetHeaderCount = 0;
				m_http_response = string.Empty;
				m_bufferBegin = 0;
				m_bufferEnd = 0;
				m_receivedBytes = 0;
				m_remainingBytes = 0;
				m_strBoundary = string.Empty;
				m_boundary = new byte[0];
				m_boundaryChecked = false;
				m_frameSize = 0;
				m_queueFrames.Clear();
			}
			catch (SocketException)
			{
			}
			catch (ObjectDisposedException)
			{
			}
			catch (Exception x)
			{
				Console.WriteLine(x);
			}
			finally
			{
				// Runs even after an exception: the 1 MB buffer is released and a full collection
				// is forced, and Start allocates a new buffer.
				m_buffer = null;
				System.GC.Collect();
			}
		}

		/// <summary>
		///		@brief Returns information.
		///		@return String with host:port/url.
		/// </summary>
		public string Dump()
		{
			return "[" + this + "][" + m_strHost + ":" + m_usPort + "][" + m_strUser + "][" + m_strPassword + "][" + m_strUrl + "]";
		}

		/// <summary>
		///		@brief Get the front of the frame data and remove the data.
		///		@return Front of the frame data.
		/// </summary>
		public byte[] DequeueFrame()
		{
			// Returns null when no frame is waiting; otherwise the oldest frame is removed, and
			// the caller gets that array.
			byte[] element = null;
			try
			{
				if (m_queueFrames != null)
				{
					// Guards the queue against the receive callback enqueuing on another thread;
					// the mutex is released only if it was acquired.
					var safeAccess = m_safeAccess.WaitOne();

					if (m_queueFrames.Count > 0)
						element = m_queueFrames.Dequeue();
					if (safeAccess)
						m_safeAccess.ReleaseMutex();
				}
			}
			catch (Exception x)
			{
				Console.WriteLine(x);
			}
			return element;
		}

		/// <summary>
		///		@brief Delete All frame data.
		/// </summary>
		public void DeleteAllFrames()
		{
			try
			{
				if (m_queueFrames != null)
				{
					var safeAccess = m_safeAccess.WaitOne();

					m_queueFrames.Clear();
					if (safeAccess)
						m_safeAccess.ReleaseMutex();
				}
			}
			catch (ObjectDisposedException)
			{
			}
			catch (Exception x)
			{
				Console.WriteLine(x);
			}
		}

		/// <summary>
		///		@brief Get the front of the frame data.
		///		@return Front of the frame data.
		/// </summary>
		public byte[] PeekFrame()
		{
			// Returns the oldest frame without removing it, so a later DequeueFrame hands back the
			// same array.
			byte[] element = null;
			try
			{
				if (m_queueFrames != null)
				{
					var safeAccess = m_safeAccess.WaitOne();

					if (m_queueFrames.Count > 0)
						element = m_queueFrames.Peek();
					if (safeAccess)
						m_safeAccess.ReleaseMutex();
				}
			}
			catch (Exception x)
			{
				Console.WriteLine(x);
			}
			return element;
		}
		#endregion // MjpegStream Methods (Public Method)

		#region MjpegStream Methods (Callback Method)
		/// <summary>
		/// The callbacks are static, so the instance travels in AsyncState. Once the connection
		/// completes, this sends the request text built from source.
		/// </summary>
		private static void on_connection_callback (IAsyncResult ar)
		{
			MjpegStream inst = (MjpegStream)ar.AsyncState;
			try 
			{
				// Complete the connection
				inst.m_so.EndConnect(ar);
				// Send the request
				byte[] httpGet = Globals.encoding.GetBytes(inst.m_http_request);
				inst.add_async_result(inst.m_so.BeginSend(httpGet, 0, httpGet.Length, SocketFlags.None, new AsyncCallback(on_sent_http_request_callback), inst));
			}
			catch (SocketException)
			{
			}
			catch (ObjectDisposedException)
			{
			}
			catch (Exception x)
			{
				Console.WriteLine(x);
				if (inst.m_onErrorCallback != null)
				{
					inst.m_onErrorCallback(inst, x);
				}
			}
		}
		private static void on_sent_http_request_callback (IAsyncResult ar)
		{
			MjpegStream inst = (MjpegStream)ar.AsyncState;
			try
			{
				// A send that reports zero bytes is raised as a failure and reaches
				// onErrorCallback through the generic catch.
				int sendBytes = inst.m_so.EndSend(ar);
				if (sendBytes == 0)
				{
					throw new syvelinException(EError.Failed, "Socket was closed");
				}
				inst.m_bufferBegin = 0;
				inst.m_bufferEnd = 0;
				// Header reading starts at the beginning of the buffer, one 1024-byte chunk at a
				// time.
				inst.add_async_result(inst.m_so.BeginReceive(inst.m_buffer, inst.m_bufferBegin, inst.m_bufferChunkSize, SocketFlags.None, new AsyncCallback(on_receive_http_response), inst));
			}
			catch (SocketException)
			{
			}
			catch (ObjectDisposedException)
			{
			}
			catch (Exception x)
			{
				Console.WriteLine(x);
				if (inst.m_onErrorCallback != null)
				{
					inst.m_onErrorCallback(inst, x);
				}
			}
		}
		private static void on_receive_http_response (IAsyncResult ar)
		{
			MjpegStream inst = (MjpegStream)ar.AsyncState;
			try
			{
				int receivedBytes = inst.m_so.EndReceive(ar);
				if (receivedBytes > 0)
				{
					inst.m_bufferEnd += receivedBytes;
					// Searches the whole filled region on each pass, because the terminator may
					// straddle two reads.
					int endIndex = Utility.Find(inst.m_buffer, _http_field, 0, inst.m_bufferEnd);
					if (endIndex == -1)
					{
						// If one more chunk would overflow the buffer before the header end is
						// found, the stream restarts instead of reading past the array.
						if (inst.m_bufferEnd + inst.m_bufferChunkSize > inst.m_buffer.Length)
						{
							inst.Start(AddressFamily.InterNetwork);
							if (inst.m_onErrorCallback != null)
							{
								inst.m_onErrorCallback(inst, "HTTP header exceeds buffer restart stream");
							}
							return;
						}
						inst.add_async_result(inst.m_so.BeginReceive(inst.m_buffer, inst.m_bufferEnd, inst.m_bufferChunkSize, SocketFlags.None, new AsyncCallback(on_receive_http_response), inst));
					}
					else
					{
						inst.m_http_response = Globals.encoding.GetString(inst.m_buffer, 0, endIndex);

						// A failed content-type check gets one retry: another read is queued, the
						// counter goes to 1, and the Warning exception ends this callback quietly
						// in the catch below. When that read completes, the header is found and
						// parsed again, and a second failure stops the stream.
						if (!inst.parse_http_response() && inst.m_tryGetHeaderCount < 1)
						{
							inst.add_async_result(inst.m_so.BeginReceive(inst.m_buffer, inst.m_bufferEnd, inst.m_bufferChunkSize, SocketFlags.None, new AsyncCallback(on_receive_http_response), inst));
							++inst.m_tryGetHeaderCount;
							throw new syvelinException(EError.Warning, "Try Again");
						}
						else if(!inst.parse_http_response())
						{
							inst.Stop();
							if (inst.m_onErrorCallback != null)
							{
								inst.m_onErrorCallback(inst, "Invalid content Type");
							}
						}
						else
						{
							// Bytes already read past the header stay in the buffer. The first
							// part starts right after the terminator, so a terminator found at 200
							// puts m_bufferBegin at 204, and new data is appended at m_bufferEnd.
							inst.m_bufferBegin = endIndex + _http_field.Length;
							inst.add_async_result(inst.m_so.BeginReceive(inst.m_buffer, inst.m_bufferEnd, inst.m_bufferChunkSize, SocketFlags.None, new AsyncCallback(on_receive_data), inst));
						}
					}
				}
				else if (!inst.m_stopped)	// the server closed, not our Stop
				{
					inst.Start(AddressFamily.InterNetwork);
				}
			}
			catch (SocketException)
			{
			}
			catch (ObjectDisposedException)
			{
			}
			catch (syvelinException px)
			{
				// Every syvelinException is dropped here; the only one thrown in this method is
				// the Warning retry signal.
				if (px.errorNumber == EError.Warning)
				{

				}
			}
			catch(Exception x)
			{
				Console.WriteLine(x);
				if (inst.m_onErrorCallback != null)
				{
					inst.m_onErrorCallback(inst, x);
				}
			}
		}
		/// <summary>
		/// Works in two phases per frame, switched by m_boundaryChecked. First it collects the part
		/// header up to its blank line and reads Content-Length; then it reads exactly the
		/// remaining body bytes.
		/// </summary>
		private static void on_receive_data (IAsyncResult ar)
		{
			MjpegStream inst = (MjpegStream)ar.AsyncState;
			try
			{
				int receivedBytes = inst.m_so.EndReceive(ar);
				if (receivedBytes > 0)
				{
					inst.m_bufferEnd += receivedBytes;
					if (!inst.m_boundaryChecked)
					{
						// Searches from the current part start, so leftover bytes from the
						// response-header read are included.
						int endIndex = Utility.Find(inst.m_buffer, _http_field, inst.m_bufferBegin, inst.m_bufferEnd);
						if (endIndex == -1)
						{
							if (inst.m_bufferEnd + inst.m_bufferChunkSize > inst.m_buffer.Length)
							{
								inst.Start(AddressFamily.InterNetwork);
								if (inst.m_onErrorCallback != null)
								{
									inst.m_onErrorCallback(inst, "Chunk header exceeds buffer restart stream");
								}
								return;
							}
							inst.add_async_result(inst.m_so.BeginReceive(inst.m_buffer, inst.m_bufferEnd, inst.m_bufferChunkSize, SocketFlags.None, new AsyncCallback(on_receive_data), inst));
						}
						else
						{
							string strChunkHeader = Globals.encoding.GetString(inst.m_buffer, inst.m_bufferBegin, endIndex-inst.m_bufferBegin);
							inst.m_frameSize = inst.get_content_length(strChunkHeader);
							// The size must be positive and fit between the header end and the end
							// of the buffer; a zero means the boundary or Content-Length was
							// missing or could not be parsed.
							if (inst.m_frameSize > 0 && inst.m_frameSize <= inst.m_buffer.Length - (endIndex + _http_field.Length))
							{
								inst.m_boundaryChecked = true;
								inst.m_bufferBegin = endIndex + _http_field.Length;
								// Counts the body bytes already in the buffer and asks only for
								// the rest: with the body starting at 304, m_bufferEnd at 1228 and
								// a length of 5000, 924 bytes are in hand and 4076 are requested.
								inst.m_receivedBytes += inst.m_bufferEnd - inst.m_bufferBegin;
								inst.m_remainingBytes = inst.m_frameSize - inst.m_receivedBytes;
								inst.add_async_result(inst.m_so.BeginReceive(inst.m_buffer, inst.m_bufferEnd, inst.m_remainingBytes, SocketFlags.None, new AsyncCallback(on_receive_data), inst));

							}
							else
							{
								inst.Start(AddressFamily.InterNetwork);
								if (inst.m_onErrorCallback != null)
								{
									inst.m_onErrorCallback(inst, "Can not get jpeg size restart stream");
								}
							}
						}
					}
					else
					{
						// Body reads are sized to m_remainingBytes, so data is appended
						// contiguously and a single read does not run past the declared frame.
						inst.m_receivedBytes += receivedBytes;
						inst.m_remainingBytes = inst.m_frameSize - inst.m_receivedBytes;
						if (inst.m_remainingBytes > 0)
						{
							inst.add_async_result(inst.m_so.BeginReceive(inst.m_buffer, inst.m_bufferEnd, inst.m_remainingBytes, SocketFlags.None, new AsyncCallback(on_receive_data), inst));
						}
						else
						{
							if (inst.m_onDataCallback != null)
							{
								// Fires for each completed length before the end-marker check,
								// with the shared buffer region.
								inst.m_onDataCallback(inst, inst.m_buffer, inst.m_bufferBegin, inst.m_receivedBytes);
							}
							byte b1 = inst.m_buffer[inst.m_bufferBegin + inst.m_receivedBytes - 2];
							byte b2 = inst.m_buffer[inst.m_bufferBegin + inst.m_receivedBytes - 1];
							// A complete JPEG ends with 0xFF 0xD9, and only then is the frame
							// copied out and queued.
							if (b1 == 0xff && b2 == 0xd9)
							{
								//we got jpeg
								byte[] bytes = new byte[inst.m_receivedBytes];
								Array.Copy(inst.m_buffer, inst.m_bufferBegin, bytes, 0, inst.m_receivedBytes);
								var safeAccess = inst.m_safeAccess.WaitOne();

								inst.m_queueFrames.Enqueue(bytes);
								if (safeAccess)
									inst.m_safeAccess.ReleaseMutex();
								inst.m_boundaryChecked = false;
								// Indices return to 0 so the next part header is read from the
								// start of the buffer.
								inst.m_bufferBegin = 0;
								inst.m_bufferEnd = 0;
								inst.m_frameSize = 0;
								inst.m_receivedBytes = 0;
								inst.m_remainingBytes = 0;
								inst.add_async_result(inst.m_so.BeginReceive(inst.m_buffer, inst.m_bufferEnd, inst.m_bufferChunkSize, SocketFlags.None, new AsyncCallback(on_receive_data), inst));
							}
							else if (inst.m_bufferBegin + inst.m_frameSize < inst.m_buffer.Length)
							{
								//extend the frame until the JPEG end marker arrives
								++inst.m_frameSize;
								++inst.m_remainingBytes;
								// One byte is requested per pass and the last two bytes are
								// checked again, so a length declared one byte short completes on
								// the next read.
								inst.add_async_result(inst.m_so.BeginReceive(inst.m_buffer, inst.m_bufferEnd, inst.m_remainingBytes, SocketFlags.None, new AsyncCallback(on_receive_data), inst));
							}
							else
							{
								inst.Start(AddressFamily.InterNetwork);
								if (inst.m_onErrorCallback != null)
								{
									inst.m_onErrorCallback(inst, "JPEG frame exceeds buffer restart stream");
								}
							}
						}
					}
				}
				else if (!inst.m_stopped)	// the server closed, not our Stop
				{
					inst.Start(AddressFamily.InterNetwork);
				}
			}
			catch (SocketException)
			{
			}
			catch (ObjectDisposedException)
			{
			}
			catch (Exception x)
			{
				Console.WriteLine(x);
				if (inst.m_onErrorCallback != null)
				{
					inst.m_onErrorCallback(inst, x);
				}
			}
		}
		#endregion // MjpegStream Methods (Callback Method)

		#region MjpegStream Methods (Private Method)
		/// <summary>
		/// Keeps only the latest pending socket operation so that Stop can close its wait handle;
		/// each new operation is queued from the callback of the one before it.
		/// </summary>
		private void add_async_result(IAsyncResult ar)
		{
			m_streamingAsyncResult = null;
			m_streamingAsyncResult = ar;
		}
		private void wait_and_clear_async_result()
		{
			if (null != m_streamingAsyncResult && !m_streamingAsyncResult.IsCompleted)
			{
				m_streamingAsyncResult.AsyncWaitHandle.Close();
			}
		}
		/// <summary>
		/// Finds the boundary text, then the first Content-Length after it, and reads the value up
		/// to the line end. int.TryParse allows surrounding spaces, so a header with the boundary
		/// line and Content-Length: 5120 yields 5120, and any miss returns 0. With an empty
		/// boundary (octet-stream), IndexOf finds it at position 0, so the search covers the whole
		/// header.
		/// </summary>
		private int get_content_length (string strChunkHeader)
		{
			int nContentLength = 0;
			try
			{
				string strKey = "Content-Length:";
				int begin = 0;
				begin = strChunkHeader.IndexOf(m_strBoundary, StringComparison.InvariantCultureIgnoreCase);
				if (begin == -1)
				{
					return nContentLength;
				}
				begin = strChunkHeader.IndexOf(strKey, begin + m_strBoundary.Length, StringComparison.InvariantCultureIgnoreCase);
				if (begin == -1)
				{
					return nContentLength;
				}
				begin += strKey.Length;
				int nEndOfLine = strChunkHeader.IndexOf("\r\n", begin);
				string strTemp = string.Empty;
				if (nEndOfLine == -1)
				{
					strTemp = strChunkHeader.Substring(begin);
				}
				else
				{
					strTemp = strChunkHeader.Substring(begin, nEndOfLine - begin);
				}
				if (!int.TryParse(strTemp, out nContentLength))
				{
					nContentLength = 0;
				}
			}
			catch (Exception x)
			{
				Console.WriteLine(x);
			}
			return nContentLength;
		}
		/// <summary>
		/// Returns false when the header has no Content-Type, or when it is neither
		/// application/octet-stream nor a multipart type mentioning mixed. The checks run on
		/// everything after Content-Type:, so mixed also matches variants such as x-mixed-replace.
		/// For multipart, the boundary is the text after boundary and =, cut at the line end and
		/// trimmed of spaces and quotes: boundary="cam" gives cam.
		/// </summary>
		private bool parse_http_response ()
		{
			bool bRet = true;
			try
			{
				string strKey = "Content-Type:";
				int begin = m_http_response.IndexOf(strKey, StringComparison.InvariantCultureIgnoreCase);
				if (begin == -1)
				{
					bRet = false;
					return bRet;
				}
				strKey = m_http_response.Substring(begin + strKey.Length);
				string[] listValue = strKey.Split('/');
				if (listValue[0].Contains("application") && listValue[1].Contains("octet-stream"))
				{
					// Data occupy all socket buffer
					m_boundary = new byte[0];
				}
				else if (listValue[0].Contains("multipart") && strKey.Contains("mixed"))
				{
					int endIndex = strKey.IndexOf("boundary", 0, StringComparison.InvariantCultureIgnoreCase);
					if (endIndex != -1)
					{
						// Skips the eight letters of boundary before looking for the equals sign.
						endIndex = strKey.IndexOf("=", endIndex + 8, StringComparison.InvariantCultureIgnoreCase);
					}
					if (-1 == endIndex)
					{
						m_boundary = new byte[0];
					}
					else
					{
						m_strBoundary = strKey.Substring(endIndex + 1);
						int nEndOfLine = m_strBoundary.IndexOfAny(new char[] {'\r', '\n'});
						if (nEndOfLine != -1)
						{
							m_strBoundary = m_strBoundary.Substring(0, nEndOfLine);
						}
						m_strBoundary = m_strBoundary.Trim(new char[] {' ', '\"'});
						m_boundary = Globals.encoding.GetBytes(m_strBoundary);
					}
				}
				else
				{
					bRet = false;
					return bRet;
				}
			}
			catch (Exception x)
			{
				Console.WriteLine(x);
			}
			return bRet;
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

				// http://XXXXXX:PORT/
				string protocol = "http://";
				int nBegin = m_strSource.IndexOf(protocol, StringComparison.InvariantCultureIgnoreCase);
				if (nBegin == -1)
				{
					if (m_onErrorCallback != null)
					{
						m_onErrorCallback(this, protocol + " not found in source string " + m_strSource);
					}
					return;
				}
				string strCut = m_strSource.Substring(nBegin + protocol.Length);	// user:pass@host/url
				nBegin = strCut.IndexOf('/');
				if (-1 == nBegin)	// default url
				{
					m_strUrl = "/";
					m_strHost = strCut;
				}
				else	// host/url
				{
					m_strUrl = strCut.Substring(nBegin);
					m_strHost = strCut.Substring(0, nBegin);
				}

				// check for authentication
				int nEndOfAuth = m_strHost.IndexOf('@');
				if (nEndOfAuth != -1)
				{
					nBegin = m_strHost.IndexOf(':');
					m_strUser = m_strHost.Substring(0, nBegin);
					m_strPassword = m_strHost.Substring(nBegin + 1, nEndOfAuth - nBegin - 1);

					m_strHost = m_strHost.Substring(nEndOfAuth + 1);	// host:port
				}
				// get the host and port
				nBegin = m_strHost.IndexOf(':');
				if (-1 != nBegin)	// port
				{
					if (!ushort.TryParse(m_strHost.Substring(nBegin + 1), out m_usPort))
						m_usPort = 80;
					m_strHost = m_strHost.Substring(0, nBegin);
				}
				else
				{
					m_usPort = 80;
				}

				// The request ends with an empty line, which tells the server the header is
				// complete.
				m_http_request = "GET " + m_strUrl + " HTTP/1.0\r\n";
				m_http_request += "Host: " + m_strHost + ":" + m_usPort + "\r\n";
				m_http_request += "Connection: keep-alive\r\n";
				m_http_request += "User-Agent: Mozilla/5.0\r\n";
				// Basic authorization is added only when both user and password are non-empty; the
				// user:password pair is Base64-encoded from its UTF-8 bytes.
				if (!string.IsNullOrEmpty(m_strUser) && !string.IsNullOrEmpty(m_strPassword))
				{
					string strAuth = string.Format("{0}:{1}", m_strUser, m_strPassword);
					strAuth = Convert.ToBase64String(Globals.encoding.GetBytes(strAuth));
					m_http_request += "Authorization: Basic " + strAuth + "\r\n";
				}
				m_http_request += "\r\n";
			}
			catch (Exception x)
			{
				Console.WriteLine(x);
			}
		}
		#endregion // MjpegStream Methods (Private Method)

		#region MjpegStream Objects (Private Objects)
		private string						m_strHost = string.Empty;
		private ushort						m_usPort = 80;
		private string						m_strSource = string.Empty;
		private string						m_strUrl = string.Empty;
		private string						m_strUser = string.Empty;
		private string						m_strPassword = string.Empty;		
		private string						m_http_request = string.Empty;
		private string						m_http_response = string.Empty;
		/// <summary>
		/// Read size while searching for headers; body reads use the remaining frame length
		/// instead.
		/// </summary>
		private int							m_bufferChunkSize = 1024;
		/// <summary>
		/// Retries already spent on a response header that failed the content-type check.
		/// </summary>
		private int							m_tryGetHeaderCount;
		/// <summary>
		/// m_bufferBegin marks where the current part header or frame body starts in m_buffer, and
		/// m_bufferEnd where the received bytes end.
		/// </summary>
		private int							m_bufferBegin;
		private int							m_bufferEnd;
		/// <summary>
		/// Body bytes received for the current frame, and how many of m_frameSize are still
		/// expected.
		/// </summary>
		private int							m_receivedBytes;
		private int							m_remainingBytes;
		/// <summary>
		/// False while reading a part header, true while reading its body.
		/// </summary>
		private bool						m_boundaryChecked;
		/// <summary>
		/// Written by Stop and read on socket callback threads, hence volatile.
		/// </summary>
		private volatile bool				m_stopped;
		private int							m_frameSize;
		private string						m_strBoundary = string.Empty;
		private byte[]						m_boundary = new byte[0];
		private byte[]						m_buffer;	// 1MB of buffer data
		private Socket						m_so;
		private IAsyncResult				m_connectAsyncResult;
		private IAsyncResult				m_streamingAsyncResult;
		private Queue<byte[]>				m_queueFrames = new Queue<byte[]>();
		/// <summary>
		/// Shared by the receive callback that enqueues frames and by the public queue methods.
		/// </summary>
		private System.Threading.Mutex		m_safeAccess = new System.Threading.Mutex();
		private System.Net.Sockets.AddressFamily m_addressFamily = AddressFamily.InterNetwork;
		#endregion // MjpegStream Objects (Private Objects)
	}
}
