using syvelin.Eden;

/// Records the values the user gives the components while a remote scenario (pid) is recording,
/// as the scene's SceneRecorder does, for the parameter ids of the Unity side.
public class syvelinRecorder : syvelinIRecorder
{
	private SceneRecorder m_recorder = new SceneRecorder();
	private uint m_pid = 0;

	public bool isRecording
	{
		get { return m_recorder.isRecording; }
	}

	public uint pid
	{
		get { return m_pid; }
	}

	public void Start(uint pid)
	{
		m_recorder.Start(pid.ToString());
		m_pid = pid;
	}

	public void Stop()
	{
		m_recorder.Stop();
		m_pid = 0;
	}

	public void Add(uint uid, string strValue)
	{
		m_recorder.Add(uid.ToString(), strValue);
	}

	public string ToLogicString()
	{
		return m_recorder.ToLogicString();
	}
}
