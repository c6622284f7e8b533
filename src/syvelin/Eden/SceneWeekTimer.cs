/*
 * Holds a named weekly timer whose events each carry a time of day, a days bitmask and a value
 * string. Events are grouped in a sorted dictionary under an eight-character key made of HHMMSS
 * and the mask as two hex digits. Event.ToString writes the same layout as its "time" field, and
 * both JSON loaders parse it back. When a load fails, the events are cleared and the exception is
 * written to the console. The copy constructor builds new lists and new Event objects, so the
 * copy's events are independent of the source's.
 */
using System;
using System.Collections.Generic;

namespace syvelin.Eden
{

	public class SceneWeekTimer
	{
		/// <summary>
		/// The bits of an event's days mask.
		/// </summary>
		public enum DaysMask : byte
		{
			Monday = 0x01,
			Tuesday = 0x02,
			Wednesday = 0x04,
			Thurday = 0x08,
			Friday = 0x10,
			Saturday = 0x20,
			Sunday = 0x40,
			Valid = 0x80,
		}


		public class Event
		{
			private byte _hour = 0;
			private byte _minutes = 0;
			private byte _seconds = 0;
			private byte _daysMask = 0;
			private string _value = string.Empty;

			public Event( byte hour, byte minutes, byte seconds, byte daysMask, string value )
			{
				_hour = hour;
				_minutes = minutes;
				_seconds = seconds;
				_daysMask = daysMask;
				_value = value;
			}

			public Event( Event source )
			{
				_hour = source._hour;
				_minutes = source._minutes;
				_seconds = source._seconds;
				_daysMask = source._daysMask;
				_value = source._value;
			}


			public byte hour{
				get{
					return _hour;
				}
			}

			public byte minutes{
				get{
					return _minutes;
				}
			}

			public byte seconds{
				get{
					return _seconds;
				}
			}

			public byte daysMask{
				get{
					return _daysMask;
				}
			}

			public string value{
				get{
					return _value;
				}
			}

			public override string ToString()
			{
				// Hour 7, minutes 5, seconds 0 and mask 0x85 give the time "07050085", the same
				// text AddEvent uses as the dictionary key.
				return "{\"time\":\"" + ( hour.ToString("D2") + minutes.ToString("D2") + seconds.ToString("D2") + daysMask.ToString("X2") )
					                  + "\",\"value\":\"" + value + "\"}";
			}

		}


		private UInt32 m_tid = 0;
		private UInt32 m_pid = 0;
		private string m_name = string.Empty;
		private bool m_bEnable = true;
		/// <summary>
		/// Fixed-width keys sort by hour, minute and second, then by mask. Each key holds every
		/// event with that exact time and mask, in insertion order.
		/// </summary>
		private System.Collections.Generic.SortedDictionary<string, System.Collections.Generic.List<Event>> m_events = new System.Collections.Generic.SortedDictionary<string, System.Collections.Generic.List<Event>>();

		public SceneWeekTimer()
		{
		}


		public SceneWeekTimer( SceneWeekTimer source )
		{
			m_tid = source.m_tid;
			m_pid = source.m_pid;
			m_name = source.m_name;
			m_bEnable = source.m_bEnable;

			// Deep copy: each list and each Event is recreated, so later changes to either timer's
			// lists do not reach the other.
			foreach( KeyValuePair<string,System.Collections.Generic.List<Event>> oItem in source.m_events )
			{
				System.Collections.Generic.List<Event> oEvents = oItem.Value;
				System.Collections.Generic.List<Event> list = new System.Collections.Generic.List<Event>();

				for( int n =0; n<oEvents.Count; n++)
				{
					list.Add( new Event( oEvents[n] ) );
				}

				m_events.Add( oItem.Key, list );
			}

		}


		public SceneWeekTimer( string name, UInt32 tid, bool bEnable=true )
		{
			m_tid = tid;
			m_name = name;
			m_bEnable = bEnable;
			m_pid = 0;
		}

		~SceneWeekTimer()
		{
			DeleteAllEvents();
		}

		public string name{
			get{
				return m_name;
			}
		}

		public UInt32 tid{
			get{
				return m_tid;
			}
		}

		public UInt32 pid{
			get{
				return m_pid;
			}
			set{
				m_pid = value;
			}
		}

		public bool enable{
			get{
				return m_bEnable;
			}
			set{
				m_bEnable = value;
			}
		}

		/// <summary>
		/// Counts distinct time-and-mask keys, not events; two events added with the same time and
		/// mask count once.
		/// </summary>
		public int EventsCount
		{
			get{
				return m_events.Count;
			}
		}

		/// <summary>
		/// Fills this timer from one parsed JSON object. A null root leaves the timer reset with no
		/// events.
		/// </summary>
		public void BuildFromJsonData( Dictionary<string,object> jsonRoot )
		{
			try{
				DeleteAllEvents();

				// pid, name and enable are reset here, but tid keeps its old value until it is
				// parsed.
				m_pid = 0;
				m_name = string.Empty;
				m_bEnable = true;

				if( jsonRoot!=null ){

					// TID	
					if( !jsonRoot.ContainsKey("tid") ){
						throw new syvelinException( EError.Failed, "Invalid tid variable" );
					}
					m_tid = UInt32.Parse( jsonRoot["tid"].ToString() );

					// PID
					if( !jsonRoot.ContainsKey("pid") ){
						throw new syvelinException( EError.Failed, "Invalid pid variable" );
					}
					m_pid = UInt32.Parse( jsonRoot["pid"].ToString() );

					// Name
					if( !jsonRoot.ContainsKey("name") ){
						throw new syvelinException( EError.Failed, "Invalid id variable" );
					}
					m_name = jsonRoot["name"].ToString();

					// Enable
					if( jsonRoot.ContainsKey("enable") ){
						// Any number above zero enables the timer, so "1" and "5" both give true
						// and "0" gives false.
						m_bEnable = Int32.Parse(jsonRoot["enable"].ToString())>0 ? true : false;
					}

					// Events
					List<object> lstItems = jsonRoot["events"] as List<object>;
					// A missing "events" key throws when it is read above, and the catch then
					// clears any events.
					for( int n =0; n<lstItems.Count; n++)
					{
						Dictionary<string,object> jsonItem = lstItems[n] as Dictionary<string,object>;
						string strTime = jsonItem["time"].ToString();
						// For "07050085", the code reads hour 7, minutes 5 and seconds 0 as
						// decimal, and mask "85" as hex (133). A time shorter than eight
						// characters throws.
						AddEvent( Byte.Parse(strTime.Substring(0,2)), Byte.Parse(strTime.Substring(2,2)), Byte.Parse(strTime.Substring(4,2)), Byte.Parse(strTime.Substring(6,2),System.Globalization.NumberStyles.HexNumber), jsonItem["value"].ToString() );
					}


				}


			}catch( Exception ex )
			{
				// Only events are cleared on failure, so tid, pid and name keep whatever was
				// parsed before the error.
				DeleteAllEvents();
				Console.WriteLine(ex);
			}
		}


		/// <summary>
		/// Replaces only the events; tid, pid, name and enable are left unchanged.
		/// </summary>
		public void BuildEventsFromJson( List<object> aJsonEvents )
		{
			try{
				DeleteAllEvents();

				for( int n =0; n<aJsonEvents.Count; n++)
				{
					Dictionary<string,object> jsonItem = aJsonEvents[n] as Dictionary<string,object>;
					string strTime = jsonItem["time"].ToString();
					AddEvent( Byte.Parse(strTime.Substring(0,2)), Byte.Parse(strTime.Substring(2,2)), Byte.Parse(strTime.Substring(4,2)), Byte.Parse(strTime.Substring(6,2),System.Globalization.NumberStyles.HexNumber), jsonItem["value"].ToString() );
				}

			}catch( Exception ex )
			{
				DeleteAllEvents();
				Console.WriteLine(ex);
			}
		}



		/// <summary>
		/// Always appends, even when an equal event already exists under the key. The returned
		/// instance is the stored one, which RemoveEvent(Event) needs.
		/// </summary>
		public Event AddEvent( Byte hour, Byte minutes, Byte seconds, Byte daysMask, string value )
		{
			Event oEvent = new Event( hour, minutes, seconds, daysMask, value );

			string strKey = oEvent.hour.ToString("D2") + oEvent.minutes.ToString("D2") + oEvent.seconds.ToString("D2") + oEvent.daysMask.ToString("X2");
			if( !m_events.ContainsKey( strKey ) ){
				m_events.Add( strKey, new System.Collections.Generic.List<Event>() );
			}
			m_events[strKey].Add(oEvent);

			return oEvent;
		}

		/// <summary>
		/// Returns a new list holding the same Event objects, or an empty list when nothing is
		/// stored under that time and mask.
		/// </summary>
		public System.Collections.Generic.List<Event> GetEvent( Byte hour, Byte minutes, Byte seconds, Byte daysMask )
		{
			System.Collections.Generic.List<Event> lst = new System.Collections.Generic.List<Event>();
			string strKey = hour.ToString("D2") + minutes.ToString("D2") + seconds.ToString("D2") + daysMask.ToString("X2");
			if( m_events.ContainsKey(strKey) )
			{
				System.Collections.Generic.List<Event> lstE = m_events[strKey];
				for( int n=0; n<lstE.Count; n++ ){
					lst.Add( lstE[n] );
				}
			}
			return lst;
		}

		/// <summary>
		/// Drops every event that shares this time and mask, not just one.
		/// </summary>
		public void RemoveEvent( Byte hour, Byte minutes, Byte seconds, Byte daysMask )
		{
			string strKey = hour.ToString("D2") + minutes.ToString("D2") + seconds.ToString("D2") + daysMask.ToString("X2");
			if( m_events.ContainsKey(strKey) )
			{
				System.Collections.Generic.List<Event> lstE = m_events[strKey];
				lstE.Clear();
				m_events.Remove(strKey);
			}
		}

		/// <summary>
		/// List.Remove matches by reference because Event defines no Equals, so a separately built
		/// event with equal fields is not removed. The key is dropped once its list is empty.
		/// </summary>
		public void RemoveEvent( Event oEvent )
		{
			string strKey = oEvent.hour.ToString("D2") + oEvent.minutes.ToString("D2") + oEvent.seconds.ToString("D2") + oEvent.daysMask.ToString("X2");
			if( m_events.ContainsKey(strKey) )
			{
				System.Collections.Generic.List<Event> lstE = m_events[strKey];
				lstE.Remove(oEvent);
				if( lstE.Count==0 ) m_events.Remove(strKey);
			}
		}


		public void DeleteAllEvents()
		{
			foreach( KeyValuePair<string,System.Collections.Generic.List<Event>> oItem in m_events )
			{
				System.Collections.Generic.List<Event> oEvents = oItem.Value;
				oEvents.Clear();
			}
			m_events.Clear();
		}

		/// <summary>
		/// An event matches when it has every bit of daysMask. A query of 0x01 matches masks 0x03
		/// and 0x81, and a query of 0 matches every event.
		/// </summary>
		public System.Collections.Generic.List<Event> GetEventsByDaysMask( Byte daysMask )
		{
			System.Collections.Generic.List<Event> oEvents = new System.Collections.Generic.List<Event>();
			foreach( KeyValuePair<string,System.Collections.Generic.List<Event>> oItem in m_events )
			{
				System.Collections.Generic.List<Event> oItemEvents = oItem.Value;
				for( int n =0; n<oItemEvents.Count; n++ ){
					Event oEvent = oItemEvents[n];
					if( (oEvent.daysMask & daysMask)==daysMask ){
						oEvents.Add(oEvent);
					}
				}
			}
			return oEvents;
		}

		/// <summary>
		/// Commas follow every event except the last event of the last key. This holds because each
		/// stored list has at least one event, since both RemoveEvent overloads drop keys that
		/// would become empty.
		/// </summary>
		public override string ToString()
		{
			// enable is written as "1" or "0", which the Int32 check in BuildFromJsonData reads
			// back.
			string strResult = "{\"tid\":\""+m_tid+"\",\"name\":\"" + m_name + "\",\"enable\":\"" + (m_bEnable ? 1 : 0) + "\",\"pid\":\"" + m_pid + "\",\"events\":[";

			int final = 0;
			foreach( KeyValuePair<string,System.Collections.Generic.List<Event>> oItem in m_events )
			{
				System.Collections.Generic.List<Event> oEvents = oItem.Value;
				final++;
				if( final==m_events.Count ){
					int last = oEvents.Count - 1;
					for( int n =0; n<oEvents.Count; n++ ){
						Event oEvent = oEvents[n];
						if( n==last ){
							strResult += oEvent;
						}else{
							strResult += oEvent + ",";
						}
					}
				}else{
					for( int n =0; n<oEvents.Count; n++ ){
						Event oEvent = oEvents[n];
						strResult += oEvent + ",";
					}
				}
			}

			strResult += "]}";
			return strResult;
		}

	}


}
