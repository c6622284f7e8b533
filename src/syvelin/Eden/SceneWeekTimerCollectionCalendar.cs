/*
 * Assigns calendar days to week timers identified by tid. m_timers maps tid to name, m_timersIndex
 * keeps tids in insertion order for index access, m_days maps a "YYYYMMDD" key to its single
 * owning tid, and m_daysID lists each timer's day keys. SetTimerDay keeps the last two in step,
 * moving a day from its previous owner when it is reassigned. Timers come from a
 * SceneWeekTimerCollection, excluding its default, or from AddTimer; days come from JSON or from
 * SetTimerDay.
 */
using System;
using System.Collections.Generic;

namespace syvelin.Eden
{
	public class SceneWeekTimerCollectionCalendar
	{
		System.Collections.Generic.Dictionary<UInt32,string> m_timers = new System.Collections.Generic.Dictionary< UInt32, string>();
		System.Collections.Generic.List<UInt32> m_timersIndex = new System.Collections.Generic.List<UInt32>(); // Used to index timers by numbers. NOTICE: UInt32 is the timerID
		System.Collections.Generic.Dictionary<string,UInt32> m_days = new System.Collections.Generic.Dictionary<string, UInt32>(); // Index of timers based on year,month and day
		System.Collections.Generic.Dictionary<UInt32,System.Collections.Generic.List<string>> m_daysID = new System.Collections.Generic.Dictionary<UInt32, System.Collections.Generic.List<string>>(); // List of days from specific timer

		public SceneWeekTimerCollectionCalendar()
		{
		}


		/// <summary>
		/// Copies all four tables, with a new day list per timer. A null source leaves the empty
		/// tables created by the field initialisers.
		/// </summary>
		public SceneWeekTimerCollectionCalendar( SceneWeekTimerCollectionCalendar source ){
			if( source!=null ){
				m_timers = new Dictionary<UInt32, string>();
				m_timersIndex = new List<uint>();
				m_days = new Dictionary<string, UInt32>();
				m_daysID = new Dictionary<UInt32, List<string>>();
			
				foreach( KeyValuePair<UInt32,string> item in source.m_timers ){
					m_timers.Add( item.Key, item.Value );
				}


				// Create list of timers
				foreach( UInt32 value in source.m_timersIndex ){
					m_timersIndex.Add(value);
				}

				// Create list of days
				foreach( KeyValuePair<string,UInt32> item in source.m_days ){
					m_days.Add( item.Key, item.Value );
				}

				// Create list of days by ID
				foreach( KeyValuePair<UInt32,List<string>> item in source.m_daysID ){
					List<string> days = new List<string>();
					foreach( string oItem in item.Value ){
						days.Add( oItem );
					}
					m_daysID.Add( item.Key, days );
				}
			}
		}


		/// <summary>
		/// Each non-default timer is registered through AddTimer, so it starts with an empty day
		/// list and takes the next index position.
		/// </summary>
		public SceneWeekTimerCollectionCalendar( SceneWeekTimerCollection collectionTimers )
		{
			// Create list of Timers
			for( int n=0; n<collectionTimers.timerWeekCount; n++ ){
				SceneWeekTimer timer = collectionTimers.GetTimerWeekByIndex(n);
				if( timer!=null && !collectionTimers.IsDefaultTimerWeek(timer) ){	// Default timer not included
					AddTimer(timer.tid,timer.name);
				}
			}

		}


		~SceneWeekTimerCollectionCalendar(){
			RemoveAllTimers();
		}
			
		/// <summary>
		/// A null or empty string changes nothing. Otherwise existing days are cleared, timers are
		/// kept, and days are set only for tids already registered, because SetTimerDay ignores
		/// unknown tids.
		/// </summary>
		public void BuildDaysFromJsonData( string strJsonData )
		{
			try{

				Dictionary<string,object> jsonRoot = null;
				if( !string.IsNullOrEmpty(strJsonData) ){
					// This also removes the empty day lists that AddTimer created; SetTimerDay
					// recreates a list when it first gives a timer a day.
					RemoveAllDays();
					jsonRoot = fastJSON.JSON.Parse( strJsonData ) as Dictionary<string,object>;
				}
				if( jsonRoot!=null ){
					List<object> lstTimers = jsonRoot["timers"] as List<object>;
					for( int n =0; n<lstTimers.Count; n++)
					{
						Dictionary<string,object> jsonTimer = lstTimers[n] as Dictionary<string,object>;	
						if( jsonTimer!=null )
						{
							// TID
							if( !jsonTimer.ContainsKey("tid") ){
								// Throwing here lands in the catch, which also clears days already
								// loaded from earlier timers in the array.
								throw new syvelinException( EError.Failed, "tid not found" );
							}
							UInt32 tid = UInt32.Parse( jsonTimer["tid"].ToString() );

							// DAYS
							if( jsonTimer.ContainsKey("days") ){
								List<object> jsonDays = jsonTimer["days"] as List<object>;
								for( int d=0; d<jsonDays.Count; d++ ){
									string strDate = jsonDays[d].ToString();
									if( !string.IsNullOrEmpty(strDate) ){
										SetTimerDay( tid, UInt16.Parse(strDate.Substring(0,4)), Byte.Parse(strDate.Substring(4,2)), Byte.Parse(strDate.Substring(6,2)) ); 
									}
								}
							
							}

						}
					}

				}

			}catch( Exception ex ){
				RemoveAllDays();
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
		/// Clears all four tables, so index positions restart from zero when timers are added
		/// again.
		/// </summary>
		public void RemoveAllTimers()
		{
			// Tabla hash
			m_timers.Clear();

			// Tabla index
			m_timersIndex.Clear();

			// Tabla referencia a timer
			m_days.Clear();

			// Tabla lista de dias por timer
			m_daysID.Clear();
		}


		public void RemoveAllDays()
		{
			// Tabla referencia a timer
			m_days.Clear();

			// Tabla lista de dias por timer
			m_daysID.Clear();
		}


		/// <summary>
		/// For a known tid, only the name changes; its index position and days are kept.
		/// </summary>
		public void AddTimer( UInt32 tid, string name )
		{
			if( !m_timers.ContainsKey(tid) ){
				m_timers.Add(tid, name);
				m_timersIndex.Add(tid);
				m_daysID.Add(tid,new List<string>() );
			}else{
				m_timers[tid]=name;	// Update name
			}
		}


		public Dictionary<UInt32,string> GetTimers()
		{
			Dictionary<UInt32,string> timers = new Dictionary<uint, string> ();
			foreach( KeyValuePair<UInt32,string> item in m_timers ){
				timers.Add( item.Key, item.Value );
			}
			return timers;
		}



		public List<string> GetTimerDays( UInt32 tid )
		{
			List<string> days = new List<string>();
			if( m_daysID.ContainsKey(tid) ){
				List<string> dd = m_daysID[tid];
				for( int n=0; n<dd.Count; n++ ){
					days.Add( dd [n] );
				}
			}
			return days;
		}

		/// <summary>
		/// Converts each stored key back into a DateTime by reading four digits of year, then two
		/// of month, then two of day. The position counts in m_timersIndex order.
		/// </summary>
		public List<DateTime> GetTimerDaysByIndex( int index )
		{
			List<DateTime> days = new List<DateTime>();
			if( index>=0 && index<m_timersIndex.Count && m_daysID.ContainsKey(m_timersIndex[index]) ){
				List<string> dd = m_daysID[m_timersIndex[index]];
				for( int n=0; n<dd.Count; n++ ){
					DateTime dt = new DateTime( Int32.Parse( dd[n].Substring(0,4)), Int32.Parse( dd[n].Substring(4,2)), Int32.Parse( dd[n].Substring(6,2)) );
					days.Add( dt );
				}
			}
			return days;
		}


		/// <summary>
		/// Days for unregistered tids are ignored. The key zero-pads the year to four digits and
		/// the month and day to two, which is the layout GetTimerDaysByIndex and the JSON loader
		/// expect.
		/// </summary>
		public void SetTimerDay( UInt32 tid, UInt16 year, Byte month, Byte day )
		{
			if( m_timers.ContainsKey( tid ) ){

				// Add timers by days
				string key = year.ToString("D4") + month.ToString("D2") + day.ToString("D2");
				if( !m_days.ContainsKey(key) ){
					m_days.Add( key, tid );
				}else{
					// A day owned by another timer is removed from that timer's list before
					// ownership moves, so each day appears under one timer only.
					if( m_days[key]!=tid && m_daysID.ContainsKey(m_days[key]) ){ m_daysID[m_days[key]].Remove(key); }
					m_days[key] = tid;	// Update timer
				}

				// Add days by timers
				System.Collections.Generic.List<string> days = null;
				if( !m_daysID.ContainsKey(tid) ){
					days = new System.Collections.Generic.List<string>();
					days.Add(key);
					m_daysID.Add(tid,days);
				}else{
					days = m_daysID[tid];
					// Setting the same day twice for the same timer adds it only once.
					if( !days.Contains(key) ){
						days.Add(key);
					}
				}

			}
		}

		public void SetTimerDayByIndex( int index, DateTime date )
		{
			if( index>=0 && index<m_timersIndex.Count ){
				SetTimerDay( m_timersIndex[index], (UInt16)date.Year, (Byte)date.Month, (Byte)date.Day );
			}
		}

		public string[] GetAllWeekTimersNames()
		{
			string[] names = new string[m_timers.Count];
			int n = 0;
			foreach( KeyValuePair<UInt32,string> item in m_timers ){
				names[n] = item.Value;
				n++;
			}
			return names;
		}

		/// <summary>
		/// Returns an empty string for an out-of-range index instead of throwing.
		/// </summary>
		public string GetWeekTimerNameByIndex( int index )
		{
			if( index>=0 && index < m_timersIndex.Count ){
				return m_timers[m_timersIndex[index]];
			}
			return string.Empty;
		}



		/// <summary>
		/// Timers are written in m_timers enumeration order, and a timer without days gets
		/// "days":[]. Day keys are written unquoted, so a JSON reader sees them as numbers;
		/// BuildDaysFromJsonData reads each one back through ToString.
		/// </summary>
		public override string ToString()
		{
			string strResult = "{\"timers\":[";

			int last = m_timers.Count-1;
			int final = 0;

			foreach( KeyValuePair<UInt32,string> item in m_timers )
			{
				strResult += "{\"tid\":\"" + item.Key + "\",\"days\":[";

				System.Collections.Generic.List<string> days = null;
				if( m_daysID.ContainsKey(item.Key) ){
					days = m_daysID[item.Key];
				}
				if( (days!=null) && days.Count>0 ){
					int lastD = days.Count-1;
					for( int n=0; n<days.Count; n++ ){
						strResult += days[n];
						if( (n!=lastD) ){ strResult+=","; }
					}
				}

				// Only the last timer's closing brace omits the trailing comma.
				if( (final==last) ){ strResult+="]}"; }
				else{ strResult += "]},"; }
				final++;
			}
			strResult+= "]}";
			return strResult;
		}


	}

}
