public interface syvelinIRecorder
{
	bool isRecording { get; }
	uint pid { get; }
	void Start(uint pid);
	void Stop();
	void Add(uint uid, string strValue);
	string ToLogicString();
}
