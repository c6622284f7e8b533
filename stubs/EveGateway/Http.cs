// Stand-in for the Eve/Eden gateway (home-automation server): its HTTP server on 127.0.0.1
// (default port 18080), with the plant's IP camera and the resolve service of DriverEve.urlResolveIP.
//   GET /camera.mjpg   multipart/x-mixed-replace MJPEG: the frames (640 x 480 JPEGs in two colours,
//                      made once at start) in turn, 5 a second, until the client goes
//   POST /resolveip    form field data={"serial":...}: JSON {"serial","localip","remoteip","license"},
//                      the addresses 127.0.0.1 for this gateway's serial, empty for another one
// Anything else is 404. Each request is printed on standard error.
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace EveGateway
{
	public class Http
	{
		public const string PATH = "/camera.mjpg";
		public const int WIDTH = 640, HEIGHT = 480;
		const string BOUNDARY = "frame";

		/// the JPEGs served in turn, a dark blue bar widening over orange; about 9.5 KB each, as the
		/// clients' MjpegStream reads 1 KB at a time and loses its way when one read holds a whole frame
		public readonly byte[][] frames = new byte[4][];
		TcpListener m_listener;

		public Http()
		{
			for (int i = 0; i < frames.Length; i++)
			{
				frames[i] = jpeg(WIDTH, HEIGHT, (i + 1) * WIDTH / (frames.Length + 1), new byte[] { 60, 170, 110 }, new byte[] { 170, 80, 180 });
			}
		}

		public void Start(int port)
		{
			m_listener = new TcpListener(IPAddress.Loopback, port);
			m_listener.Start();
			new Thread(accept) { IsBackground = true }.Start();
		}

		public void Stop()
		{
			m_listener.Stop();
		}

		void accept()
		{
			while (true)
			{
				TcpClient client;
				try { client = m_listener.AcceptTcpClient(); }
				catch (Exception) { return; }
				new Thread(() => serve(client)) { IsBackground = true }.Start();
			}
		}

		static void write(Stream stream, string text)
		{
			byte[] bytes = Encoding.ASCII.GetBytes(text);
			stream.Write(bytes, 0, bytes.Length);
		}

		void serve(TcpClient client)
		{
			string where = client.Client.RemoteEndPoint.ToString();
			using (client)
			{
				try
				{
					NetworkStream stream = client.GetStream();
					StreamReader reader = new StreamReader(stream, Encoding.ASCII);
					string request = reader.ReadLine() ?? string.Empty, line;
					int length = 0;
					while (!string.IsNullOrEmpty(line = reader.ReadLine()))
					{
						if (line.StartsWith("Content-Length:", StringComparison.OrdinalIgnoreCase)) length = int.Parse(line.Substring(15));
					}
					char[] body = new char[length];
					reader.ReadBlock(body, 0, length);
					Console.Error.WriteLine("http: " + request + " from " + where);
					string[] words = request.Split(' ');
					if (words.Length > 1 && words[0] == "POST" && words[1] == "/resolveip")
					{
						string ip = WebUtility.UrlDecode(new string(body)).Contains("\"" + Gateway.SERIAL + "\"") ? "127.0.0.1" : string.Empty;
						string json = "{\"serial\":\"" + Gateway.SERIAL + "\",\"localip\":\"" + ip + "\",\"remoteip\":\"" + ip + "\",\"license\":\"\"}";
						write(stream, "HTTP/1.0 200 OK\r\nContent-Type: application/json\r\nContent-Length: " + json.Length + "\r\n\r\n" + json);
						return;
					}
					if (words.Length < 2 || words[0] != "GET" || words[1] != PATH)
					{
						write(stream, "HTTP/1.0 404 Not Found\r\nContent-Length: 0\r\n\r\n");
						return;
					}
					// Content-Type last: the clients' MjpegStream takes the boundary from there to the header's end
					write(stream, "HTTP/1.0 200 OK\r\nCache-Control: no-cache\r\nContent-Type: multipart/x-mixed-replace; boundary=" + BOUNDARY + "\r\n\r\n");
					for (int i = 0; ; i = (i + 1) % frames.Length)
					{
						write(stream, "--" + BOUNDARY + "\r\nContent-Type: image/jpeg\r\nContent-Length: " + frames[i].Length + "\r\n\r\n");
						stream.Write(frames[i], 0, frames[i].Length);
						write(stream, "\r\n");
						Thread.Sleep(200);
					}
				}
				catch (IOException)
				{
				}
			}
		}

		/// A baseline JPEG (YCbCr, no subsampling) of width x height pixels: the columns left of
		/// split in colour a, the others in colour b (Y, Cb, Cr). Every 8x8 block is flat, so only
		/// its DC coefficient is coded (quantizer 8: the level - 128), with the smallest Huffman
		/// tables that do it: the DC categories 0..11 as the 4-bit codes 0..11, end of block as the 1-bit 0.
		static byte[] jpeg(int width, int height, int split, byte[] a, byte[] b)
		{
			MemoryStream file = new MemoryStream();
			file.WriteByte(0xFF);
			file.WriteByte(0xD8);
			byte[] dqt = new byte[65];
			for (int i = 1; i < dqt.Length; i++) dqt[i] = 8;
			segment(file, 0xDB, dqt);
			segment(file, 0xC0, new byte[] { 8, (byte)(height >> 8), (byte)height, (byte)(width >> 8), (byte)width, 3, 1, 0x11, 0, 2, 0x11, 0, 3, 0x11, 0 });
			segment(file, 0xC4, new byte[] { 0x00, 0, 0, 0, 12, 0, 0, 0, 0, 0, 0, 0, 0, 0, 0, 0, 0, 0, 1, 2, 3, 4, 5, 6, 7, 8, 9, 10, 11,
				0x10, 1, 0, 0, 0, 0, 0, 0, 0, 0, 0, 0, 0, 0, 0, 0, 0, 0 });
			segment(file, 0xDA, new byte[] { 3, 1, 0x00, 2, 0x00, 3, 0x00, 0, 63, 0 });
			int[] previous = new int[3];
			int bits = 0, count = 0;
			for (int y = 0; y < height; y += 8)
			{
				for (int x = 0; x < width; x += 8)
				{
					for (int c = 0; c < 3; c++)
					{
						int dc = (x < split ? a[c] : b[c]) - 128, diff = dc - previous[c], category = 0;
						previous[c] = dc;
						for (int v = Math.Abs(diff); v > 0; v >>= 1) category++;
						put(file, ref bits, ref count, category, 4);
						put(file, ref bits, ref count, diff < 0 ? diff - 1 : diff, category);
						put(file, ref bits, ref count, 0, 1);
					}
				}
			}
			put(file, ref bits, ref count, 0x7F, (8 - count) % 8);
			file.WriteByte(0xFF);
			file.WriteByte(0xD9);
			return file.ToArray();
		}

		static void segment(MemoryStream jpeg, byte marker, byte[] data)
		{
			jpeg.WriteByte(0xFF);
			jpeg.WriteByte(marker);
			jpeg.WriteByte((byte)((data.Length + 2) >> 8));
			jpeg.WriteByte((byte)(data.Length + 2));
			jpeg.Write(data, 0, data.Length);
		}

		// the low length bits of value, first the highest, into the entropy-coded data (an 0xFF byte is followed by 0)
		static void put(MemoryStream jpeg, ref int bits, ref int count, int value, int length)
		{
			for (int i = length - 1; i >= 0; i--)
			{
				bits = (bits << 1) | ((value >> i) & 1);
				if (++count == 8)
				{
					jpeg.WriteByte((byte)bits);
					if (bits == 0xFF) jpeg.WriteByte(0);
					bits = count = 0;
				}
			}
		}
	}
}
