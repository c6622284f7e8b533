/*
 * An id and name pair, both empty strings until set; internal, so visible only within its
 * assembly.
 */
using UnityEngine;

internal class StringListDataModel {
    
    private string _id = string.Empty;
    private string _name = string.Empty;

    public StringListDataModel()
    {
    }
    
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
}
