using System.Collections.Generic;
using System.Diagnostics;
using System.Net.Sockets;
using System.Threading;
using syvelin.Video;
using Xunit;

namespace Eden.Tests
{
	/// MjpegStream, as the IP camera widget reads it, against the stand-in gateway's camera on a free loopback port.
	public class MjpegTests
	{
		[Fact]
		public void SplitsTheCameraStreamIntoItsJpegFrames()
		{
			int port = TestGateway.FreePort();
			EveGateway.Http http = new EveGateway.Http();
			http.Start(port);

			MjpegStream mjpeg = new MjpegStream();
			List<object> errors = new List<object>();
			mjpeg.onErrorCallback += (sender, info) => errors.Add(info);
			mjpeg.source = "http://127.0.0.1:" + port + EveGateway.Http.PATH;
			mjpeg.Start(AddressFamily.InterNetwork);
			List<byte[]> frames = new List<byte[]>();
			Stopwatch w = Stopwatch.StartNew();
			while (frames.Count < 6 && w.Elapsed.TotalSeconds < 10)
			{
				byte[] frame = mjpeg.DequeueFrame();
				if (frame != null) frames.Add(frame);
				else Thread.Sleep(10);
			}
			mjpeg.Stop();
			http.Stop();

			// the served frames in turn (two rounds of the four), whole and nothing more
			Assert.Empty(errors);
			Assert.Equal(6, frames.Count);
			for (int i = 0; i < frames.Count; i++)
			{
				Assert.Equal(http.frames[i % http.frames.Length], frames[i]);
			}
		}
	}
}
