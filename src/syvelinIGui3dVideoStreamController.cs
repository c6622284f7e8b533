public interface syvelinIGui3dVideoStreamController : syvelinIGui3dBaseController
{
	void Start();
	void Stop();
	string format { get; set; }
	syvelinIGui3dLoaderProController loader { get; }
	syvelinVideoStreamOnFirstFrameCallback onFirstFrameCallback { get; set; }
	string url { get; set; }
}
