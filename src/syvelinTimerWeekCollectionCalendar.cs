using UnityEngine;
using System.Collections.Generic;
using syvelin.Eden;

public class syvelinTimerWeekCollectionCalendar
{
	// preloaded timers
	Dictionary<uint, string> m_timers = new Dictionary<uint, string>(); // < tid, timer name >
	
	Dictionary<string, uint> m_days = new Dictionary<string, uint>();						// < (yyyymmdd, tid) >
	Dictionary<uint, List<string>> m_daysID = new Dictionary<uint, List<string>>();		// < tid, list<yyyymmdd, yyyymmdd> >

	public syvelinTimerWeekCollectionCalendar() 
	{
	}
	
	public syvelinTimerWeekCollectionCalendar(SceneWeekTimerCollection collectionTimers)
	{
		for(int i=0; i<collectionTimers.timerWeekCount; i++)
		{
			SceneWeekTimer timerCurrent = collectionTimers.GetTimerWeekByIndex(i);
			if(timerCurrent!=null)
			{
				if(collectionTimers.IsDefaultTimerWeek(timerCurrent)==false)
				{
					AddTimer(timerCurrent.tid, timerCurrent.name);
				}
			}
		}
	}
	
	public syvelinTimerWeekCollectionCalendar(syvelinTimerWeekCollectionCalendar source)
	{
	}
	
	~syvelinTimerWeekCollectionCalendar()
	{
		RemoveAllTimers();
	}
	
	public void BuildDaysFromJsonData(string strJsonData)
	{
		try
		{
			RemoveAllDays();
			Dictionary<string, object> dataObj = fastJSON.JSON.Parse(strJsonData) as Dictionary<string, object>;
			if(dataObj!=null)
			{
				List<object> timers = dataObj["timers"] as List<object>;
				
				// for each day, get timer associated
				for(int i=0; i<timers.Count; i++)
				{
					Dictionary<string, object> timerObj = timers[i] as Dictionary<string, object>;
					if(timerObj!=null)
					{
						if(timerObj.ContainsKey("tid")==false)
						{
							throw new syvelin.syvelinException(syvelin.EError.Failed, "tid not found");
						}
						uint tid = uint.Parse(timerObj["tid"].ToString());
						
						// for all its days
						if(timerObj.ContainsKey("days")==true)
						{
							List<object> days = timerObj["days"] as List<object>;
							
							for(int d=0; d<days.Count; d++)
							{
								string fullDate = days[d].ToString();
								if(string.IsNullOrEmpty(fullDate) == false)
								{
									ushort year = ushort.Parse(fullDate.Substring(0, 4));
									byte month = byte.Parse(fullDate.Substring(4, 2));
									byte dayNumber = byte.Parse(fullDate.Substring(6, 2));
									
									SetTimerDay(tid, year, month, dayNumber);
								}
							}
						}
					} // timer object defined
				} // for all timer objects
			} // json defined
		}
		catch(System.Exception ex)
		{
			RemoveAllDays();
			syvelin.Console.WriteLine(ex);
		}
	}
	
	public int TimerWeekCount
	{
		get { return m_timers.Count; }
	}
	public void RemoveAllTimers()
	{
		m_timers.Clear();
		m_days.Clear();
		m_daysID.Clear();
	}
	public void RemoveAllDays()
	{
		m_days.Clear();
		m_daysID.Clear();
	}
	
	public void AddTimer(uint tid, string name)
	{
		if(m_timers.ContainsKey(tid)==false)
		{
			m_timers.Add(tid, name);
			m_daysID.Add(tid, new List<string>());
		}
		else // update
		{
			m_timers[tid] = name;
		}
	}
	
	public Dictionary<uint, string> GetTimers()
	{
		Dictionary<uint, string> timersReturn = new Dictionary<uint, string>();
		foreach(KeyValuePair<uint, string> pair in m_timers)
		{
			timersReturn.Add(pair.Key, pair.Value);
		}
		return timersReturn;
	}
	public List<string> GetTimerDays(uint tid)
	{
		List<string> listReturn = new List<string>();
		if(m_daysID.ContainsKey(tid)==true)
		{
			List<string> days = m_daysID[tid];
			for(int i=0; i<days.Count; i++)
			{
				listReturn.Add(days[i]);
			}
		}
		return listReturn;
	}
	
	public void SetTimerDay(uint tid, ushort year, byte month, byte day)
	{
		// if tid exists
		if(m_timers.ContainsKey(tid)==true)
		{
			string key = year.ToString("D4") + month.ToString("D2") + day.ToString("D2");
			
			// add or update the value for this day
			if(m_days.ContainsKey(key)==false)
			{
				m_days.Add(key, tid);
			}
			else
			{
				uint oldTid = m_days[key];
				if(oldTid!=tid && m_daysID.ContainsKey(oldTid)==true)
				{
					m_daysID[oldTid].Remove(key);
				}
				m_days[key] = tid;
			}
			
			
			// add possible new timer and new day
			List<string> days = null;
			if(m_daysID.ContainsKey(tid)==false)
			{
				days = new List<string>();
				days.Add(key);
				m_daysID.Add(tid, days);
			}
			else
			{
				days = m_daysID[tid];
				if(days.Contains(key)==false)
				{
					days.Add(key);
				}
			}
		}
	}
	
	
	// from preloaded list
	public string[] GetAllTimersWeekNames()
	{
		string[] names = new string[m_timers.Count];
		int i = 0;
		foreach(KeyValuePair<uint, string> pair in m_timers)
		{
			names[i] = pair.Value;
			i++;
		}
		return names;
	}
	
	public override string ToString()
	{
		string sLastContents = "{\"timers\":[";
		int iLast = m_timers.Count-1;
		int iNow = 0;
		foreach(KeyValuePair<uint, string> pair in m_timers)
		{
			sLastContents += "{\"tid\":\"" + pair.Key + "\",\"days\":[";
			List<string> days = null;
			if(m_daysID.ContainsKey(pair.Key)==true)
			{
				days = m_daysID[pair.Key];
			}
			
			if(days!=null && days.Count>0)
			{
				int iLastDay = days.Count-1;
				for(int i=0; i<days.Count; i++)
				{
					// format yyyymmdd (number)
					sLastContents += days[i];
					if(i!=iLastDay)
					{
						sLastContents += ",";
					}
				}
			}
			
			if(iNow==iLast)
			{
				sLastContents += "]}";
			}
			else
			{
				sLastContents += "]},";
			}
			iNow++;
		}
		sLastContents += "]}";
		return sLastContents;
	}
	
}
