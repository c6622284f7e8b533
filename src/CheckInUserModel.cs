/*
 * Holds one person's check-in record: an id, name and surname, a from/to DateTime pair, a
 * CheckInWeek schedule and an untyped customData slot, each exposed as a read/write property with
 * no validation.
 */
using System;

public class CheckInUserModel {

    private string _id = string.Empty;
    private string _name = string.Empty;
    private string _surname = string.Empty;

    private DateTime _from;
    private DateTime _to;
    private CheckInWeek _week;
    private Object _customData;

    public CheckInUserModel(string id, string name, string surname, DateTime from, DateTime to, CheckInWeek week)
    {
        _id = id;
        _name = name;
        _surname = surname;
        _from = from;
        _to = to;
        _week = week;
    }

    /// <summary>
    /// Leaves the strings empty, both dates at DateTime's default value, and week and customData
    /// null; the other constructor sets everything except customData.
    /// </summary>
    public CheckInUserModel()
	{
		
	}

    #region get set model
    public string id
    {
        get { return _id; }
        set { _id = value; }
    }

    public string name
    {
        get { return _name; }
        set { _name = value; }
    }

    public string surname
    {
        get { return _surname; }
        set { _surname = value; }
    }

    public DateTime from
    {
        get { return _from; }
        set { _from = value; }
    }

    public DateTime to
    {
        get { return _to; }
        set { _to = value; }
    }

    public CheckInWeek week
    {
        get { return _week; }
        set { _week = value; }
    }
    public Object customData
    {
        get { return _customData; }
        set { _customData = value; }
    }

    # endregion
}
