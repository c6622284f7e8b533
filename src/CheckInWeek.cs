/*
 * Holds a weekly schedule as an integer day mask, starting at 0, plus separate lists of from and
 * to DateTimes; nothing here interprets the mask bits or keeps the two lists the same length.
 */
using System;
using System.Collections.Generic;
using System.Linq;

public class CheckInWeek
{
    // the daymask
    private int _maskDays = 0;

    // from and to list
    private List<DateTime> _fromList = new List<DateTime>();
    private List<DateTime> _toList = new List<DateTime>();

    // constructor
    public CheckInWeek()
    {

    }

    public int maskDays
    {
        get
        {
            return _maskDays;
        }
        set
        {
            _maskDays = value;
        }
    }

    public List<DateTime> fromList
    {
        get
        {
            return _fromList;
        }
        set
        {
            _fromList = value;
        }
    }

    public List<DateTime> toList
    {
        get
        {
            return _toList;
        }
        set
        {
            _toList = value;
        }
    }


}
