/*
 * Keeps SceneWeekTimer objects keyed by unique name, with one optional default remembered by both
 * name and tid. BuildFromJsonData reads a "timers" array and loads each entry through
 * SceneWeekTimer.BuildFromJsonData, filing it under the name that entry parsed; any failure
 * empties the collection. Lookups by index, and the ID and name arrays, follow the dictionary's
 * enumeration order.
 */
using System;
using System.Collections.Generic;

namespace syvelin.Eden
{

	public class SceneWeekTimerCollection
	{
		/// <summary>
		/// The default name and ID are set only by AddTimerWeek with bDefault or by the copy
		/// constructor; removing, clearing or reloading timers leaves them unchanged.
		/// </summary>
		private UInt32 m_defaultTimerID = 0;
		private System.Collections.Generic.Dictionary<string,SceneWeekTimer> m_timers = new System.Collections.Generic.Dictionary<string, SceneWeekTimer>();
		private string m_defaultTimer = string.Empty;

		public SceneWeekTimerCollection()
		{
		}


		// Copy constructor
		public SceneWeekTimerCollection( SceneWeekTimerCollection source )
		{
			if( source!=null )
			{
				m_defaultTimer = source.m_defaultTimer;
				m_defaultTimerID = source.m_defaultTimerID;
				// Copy Timers
				foreach( KeyValuePair<string,SceneWeekTimer> oItem in source.m_timers )
				{
					// Each timer is deep-copied with its events, so the two collections share no
					// timers.
					m_timers.Add( oItem.Key, new SceneWeekTimer( oItem.Value ) );
				}
			}
		}


		~SceneWeekTimerCollection()
		{
			DeleteAllTimersWeek();
		}


		public void BuildFromJsonData( string strJsonData )
		{
			try{
				DeleteAllTimersWeek();	
				Dictionary<string,object> jsonRoot = fastJSON.JSON.Parse( strJsonData ) as Dictionary<string,object>;
				if( jsonRoot!=null ){
					List<object> lstTimers = jsonRoot["timers"] as List<object>;
					for( int n =0; n<lstTimers.Count; n++)
					{
						Dictionary<string,object> jsonTimer = lstTimers[n] as Dictionary<string,object>;
						SceneWeekTimer oTimer = new SceneWeekTimer();
						oTimer.BuildFromJsonData(jsonTimer);
						// A timer whose own parse failed is still added, under the name it
						// reached, which is empty if "name" was missing. A second timer with the
						// same name makes Add throw, and the catch then drops every timer loaded
						// so far.
						m_timers.Add(oTimer.name,oTimer);
					}
				}
			}catch( Exception ex )
			{
				DeleteAllTimersWeek();
				Console.WriteLine(ex);
			}
		}


		public int timerWeekCount
		{
			get{
				return m_timers.Count;
			}
		}


		/// <summary>
		/// Overwrites pid on every timer in the collection.
		/// </summary>
		public void SetParameterID( UInt32 paramterID )
		{
			foreach( KeyValuePair<string,SceneWeekTimer> oItem in m_timers )
			{
				SceneWeekTimer timer = oItem.Value;
				timer.pid = paramterID;
			}
		}


		/// <summary>
		/// Returns null when the name is already taken; in that case the existing timer and the
		/// default stay as they were.
		/// </summary>
		public SceneWeekTimer AddTimerWeek( string strUniqueName, UInt32 timerID, bool bDefault=false )
		{
			SceneWeekTimer timer = null;
			if( !m_timers.ContainsKey(strUniqueName) ){
				timer = new SceneWeekTimer( strUniqueName, timerID, true );
				m_timers.Add( strUniqueName, timer );
				if( bDefault ){
					m_defaultTimer = strUniqueName;
					m_defaultTimerID = timerID;
				}
			}
			return timer;
		}


		public bool IsDefaultTimerWeek( string strUniqueName )
		{
			return (m_defaultTimer==strUniqueName);
		}

		public bool IsDefaultTimerWeek( SceneWeekTimer timerWeek )
		{
			return (m_defaultTimer==timerWeek.name);
		}

		public bool IsDefaultTimerWeek( int index )
		{
			SceneWeekTimer timer = GetTimerWeekByIndex( index );
			return ( timer!=null && m_defaultTimer==timer.name );
		}
			
		public UInt32 GetDefaultTimerID()
		{
			return m_defaultTimerID;
		}


		public SceneWeekTimer GetTimerWeekByName(string strUniqueName)
		{
			SceneWeekTimer timer = null;
			if( m_timers.ContainsKey(strUniqueName) ){
				timer = m_timers[strUniqueName];
			}
			return timer;
		}

		/// <summary>
		/// Walks the enumeration up to the given position, so the index order matches
		/// GetAllTimersWeekNames and ToString; an out-of-range index returns null.
		/// </summary>
		public SceneWeekTimer GetTimerWeekByIndex( int index )
		{
			SceneWeekTimer timer = null;
			if( index>=0 && index < m_timers.Count ){
				int n = 0;
				foreach( KeyValuePair<string,SceneWeekTimer> oItem in m_timers ){
					if( n==index ){
						return oItem.Value;
					}
					n++;
				}
			}
			return timer;
		}


		/// <summary>
		/// Returns the first timer found with this tid, since tids are not kept unique; returns
		/// null when none matches.
		/// </summary>
		public SceneWeekTimer GetTimerWeekByID( UInt32 tid )
		{
			SceneWeekTimer timer = null;
			foreach( KeyValuePair<string,SceneWeekTimer> oItem in m_timers )
			{
				if( oItem.Value.tid == tid ){
					return oItem.Value;
				}
			}
			return timer;
		}


		public UInt32[] GetAllTimersWeekIDs()
		{
			UInt32[] array = new UInt32[m_timers.Count];
			int n = 0;
			foreach( KeyValuePair<string,SceneWeekTimer> oItem in m_timers ){
				array[n] = oItem.Value.tid;
				n++;
			}
			return array;

		}

		public string[] GetAllTimersWeekNames()
		{
			string[] names = new string[m_timers.Count];
			int n = 0;
			foreach( KeyValuePair<string,SceneWeekTimer> oItem in m_timers ){
				names[n] = oItem.Key;
				n++;
			}
			return names;
		}

		public void RemoveTimerWeek(string strUniqueName)
		{
			if( m_timers.ContainsKey(strUniqueName) ){
				SceneWeekTimer timer = m_timers[strUniqueName];
				timer.DeleteAllEvents();
				m_timers.Remove(strUniqueName);
			}
		}

		public void DeleteAllTimersWeek()
		{
			foreach( KeyValuePair<string,SceneWeekTimer> oItem in m_timers )
			{
				SceneWeekTimer timer = oItem.Value;
				timer.DeleteAllEvents();
			}
			m_timers.Clear();
		}

		public override string ToString ()
		{
			string strResult = "{\"timers\":[";

			// With no timers, last is -1 and the loop never runs, so the result is {"timers":[]}.
			int last = m_timers.Count-1;
			int final = 0;
			foreach( KeyValuePair<string,SceneWeekTimer> oItem in m_timers )
			{
				SceneWeekTimer timer = oItem.Value;
				if( final==last ){
					strResult += timer;
				}else{
					strResult += timer + ",";	
				}
				final++;
			}

			strResult += "]}";
			return strResult;
		}

	}
}
