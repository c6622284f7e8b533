/*
 * Records a timed sequence of uid and value pairs and writes them out as JSON text. Start clears
 * earlier records and sets the reference time. Each Add stores the uid, the value and the
 * milliseconds elapsed since the previous Add or Start, then resets the reference time. Stop and
 * Abort both end recording and clear the pid, but only Start and Abort raise the state-change
 * callback.
 */
using System;
using System.Collections.Generic;

namespace syvelin.Eden
{

	public class SceneRecorder : ISceneRecorder
	{
		private bool m_isRecording=false;
		private string m_pid = string.Empty;
		private DateTime m_time = DateTime.Now;
		/// <summary>
		/// Flat list of triples (uid, value, elapsed milliseconds as text); Add keeps its count a
		/// multiple of three, which both JSON writers rely on when they step by three.
		/// </summary>
		private List<string> m_records = new List<string>();
		private SceneRecorderEvent _onRecordingStateChange = null;

		public SceneRecorder()
		{
		}

		public SceneRecorderEvent onRecordingStateChange{
			get{
				return _onRecordingStateChange;
			}
			set{
				_onRecordingStateChange = value;
			}
		}

		public bool isRecording{
			get{
				return m_isRecording;
			}
		}

		public string pid{
			get{
				return m_pid;
			}
		}

		public void Start( string pid )
		{
			Stop();

			m_records.Clear();
			m_pid =  pid;
			m_isRecording = true;
			m_time = DateTime.Now;

			if( _onRecordingStateChange!=null ){
				_onRecordingStateChange(ESceneRecorderState.Recording);
			}
		}

		public void Stop()
		{
			m_pid = string.Empty;
			m_isRecording = false;
		}

		public void Add( string uid, string strValue, bool bOverwriteLastValue=true )
		{
			if( m_isRecording )
			{
				bool bAdd = true;

				// Overwrite last record?
				if( m_records.Count>0 && ( bOverwriteLastValue && uid==m_records[m_records.Count-3] ) ){
					m_records[m_records.Count-2] = strValue;
					bAdd = false;
				}

				if( bAdd ){
					m_records.Add(uid);
					m_records.Add(strValue);
					// Truncated to whole milliseconds, so an elapsed 1523.7 ms is stored as
					// "1523".
					m_records.Add( ((UInt32)(((TimeSpan)(DateTime.Now - m_time)).TotalMilliseconds)).ToString() );
				}
				m_time = DateTime.Now;
			}
		}

		public string ToLogicString()
		{
			string json = "{\"records\":[";

			for( int n=0; n<m_records.Count; n+=3 )
			{
				json += "{\"pid\":\""+m_records[n]+ "\",\"value\":\""+m_records[n+1]+"\",\"ms_duration\":\""+m_records[n+2]+"\"}";
				if( n<m_records.Count-3 )
				{	json+=",";
				}
			}

			json+="]}";
			return json;
		}


		public void Clear()
		{
			m_records.Clear();
		}

		public override string ToString()
		{
			string json = "{\"pid\":\""+m_pid+"\",\"records\":[";

			for( int n=0; n<m_records.Count; n+=3 )
			{
				json += "{\"pid\":\""+m_records[n]+ "\",\"value\":\""+m_records[n+1]+"\",\"ms_duration\":\""+m_records[n+2]+"\"}";
				if( n<m_records.Count-3 )
				{	json+=",";
				}
			}

			json+="]}";
			return json;
		}

		public void Abort()
		{
			m_pid = string.Empty;
			m_isRecording = false;

			if( _onRecordingStateChange!=null ){
				_onRecordingStateChange(ESceneRecorderState.Stop);
			}
		}

	}

}
