/*
 * Holds a method name with an optional input-argument dictionary, which may be null; argsOUT is
 * set to null in the constructor and has no setter, so it stays null.
 */
using System.Collections.Generic;

public class UPnPMethods
{
    private string _name = string.Empty; public string name { get { return _name; } }
    private Dictionary<string, string> _argsIN; public Dictionary<string, string> argsIN { get { return _argsIN; } }
    private Dictionary<string, string> _argsOUT;public Dictionary<string, string> argsOUT { get { return _argsOUT; } }

    public UPnPMethods( string name, Dictionary<string, string> argsIN = null )
    {
        _name = name;
        _argsIN = argsIN;
        _argsOUT = null;
    }
}
