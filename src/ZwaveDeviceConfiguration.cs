/*
 * Turns an XML device description into a list of configuration parameters. Each parameter holds a
 * number, size, default value and type, along with culture-tagged names and descriptions and a
 * list of value ranges. XmlToZwaveDeviceConfiguration counts the children of configParams, then
 * calls one private getter per field for each index. Each getter parses the whole XML string again
 * and walks to the child at that index. On any exception, the getters log the message and return a
 * fallback: -1 for numbers, Unknown for the type, or the list built so far.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.XPath;
using UnityEngine.UI;


public class ZwaveDeviceConfiguration {

	private EZwaveParameterType _parameterType;
	/// <summary>
	/// -1 is also what the getters return when an attribute is absent or fails to parse.
	/// </summary>
	private int _parameterNumber = -1;
	private int _size = -1;
	private int _defaultValue = -1;
	
	private List<CultureString> _names = new List<CultureString>();
	private List<CultureString> _descriptions = new List<CultureString>();
	private List<ZwaveConfigurationValue> _values = new List<ZwaveConfigurationValue>();
	
	/// <summary>
	/// Stores the given list references rather than copies, so later changes to those lists show up
	/// here; values is not set and stays an empty list.
	/// </summary>
	public ZwaveDeviceConfiguration(int parameterNumber, int size, int defaultValue,
	                                List<CultureString> name, List<CultureString> description, 
	                                 EZwaveParameterType parameterType)
	{
		_parameterNumber = parameterNumber;
		_size = size;
		_defaultValue = defaultValue;
		
		_names = name;
		_descriptions = description;
		_parameterType = parameterType;
	}
	
	/// <summary>
	/// Leaves every number at -1, the lists empty and parameterType at the enum's zero value until
	/// the properties are assigned.
	/// </summary>
	public ZwaveDeviceConfiguration()
	{
		
	}

	public int parameterNumber 
	{
		get
		{
			return _parameterNumber;
		}
		set
		{
			_parameterNumber = value;
		}
	}
	
	public int size 
	{
		get
		{
			return _size;
		}
		set
		{
			_size = value;
		}
	}
	
	public int defaultValue 
	{
		get
		{
			return _defaultValue;
		}
		set
		{
			_defaultValue = value;
		}
	}

	public List<CultureString> names 
	{
		get
		{
			return _names;
		}
		set
		{
			_names = value;
		}
	}
	
	public List<CultureString> descriptions 
	{
		get
		{
			return _descriptions;
		}
		set
		{
			_descriptions = value;
		}
	}

	public EZwaveParameterType parameterType 
	{
		get
		{
			return _parameterType;
		}
		set
		{
			_parameterType = value;
		}
	}

	public List<ZwaveConfigurationValue> values 
	{
		get
		{
			return _values;
		}
		set
		{
			_values = value;
		}
	}

	/// <summary>
	/// Builds new objects and reads no state of the instance it is called on. If the configParams
	/// lookup yields null, the result is an empty list; per-field failures are absorbed by the
	/// getters.
	/// </summary>
	public List<ZwaveDeviceConfiguration> XmlToZwaveDeviceConfiguration(string xml)
	{
		List<ZwaveDeviceConfiguration> data = new List<ZwaveDeviceConfiguration>();

		NanoXMLDocument doc = msXMLUtility.xmlToNanoXMLDocument(xml);

		NanoXMLNode xmlConfigParams = doc.RootNode["configParams"];

		if(xmlConfigParams!=null)
		{
			List<NanoXMLNode> subNodes = xmlConfigParams.SubNodes.ToList();

			// count is the position of n among the children, and every getter uses it to find the
			// same node again, because the getters receive the XML string, not n.
			int count=0;
			foreach(NanoXMLNode n in subNodes)
			{
				ZwaveDeviceConfiguration zwaveData = new ZwaveDeviceConfiguration();
				zwaveData.parameterNumber = GetParameterNumber(xml,count);
				zwaveData.size = GetSize(xml,count);
				zwaveData.defaultValue = GetDefaultValue(xml,count);
				zwaveData.names = GetNames(xml,count);
				zwaveData.descriptions = GetDescriptions(xml,count);
				zwaveData.parameterType = GetParameterType(xml,count);
				zwaveData.values = GetConfigurationValue(xml,count);
				data.Add(zwaveData);
				count++;
			}
		}

		return data;
	}

	/// <summary>
	/// Reads each child of the indexed parameter's name element as one entry. Its culture comes
	/// from the first attribute, whatever that attribute is called, and stays empty if there is
	/// none. There is no bounds check, so an out-of-range index throws inside the try and yields an
	/// empty list.
	/// </summary>
	private List<CultureString> GetNames(string xml, int configIndex)
	{
		List<CultureString> data = new List<CultureString>();
		
		try
		{
			NanoXMLDocument doc = msXMLUtility.xmlToNanoXMLDocument(xml);
			
			List<NanoXMLNode> xmlNames = doc.RootNode["configParams"].SubNodes.ToList()[configIndex]["name"].SubNodes.ToList();
			
			foreach(NanoXMLNode n in xmlNames)
			{
				CultureString zwaveData = new CultureString();
				
				zwaveData.value = n.Value;

				List<NanoXMLAttribute > att = n.Attributes.ToList();
				if(att.Count>0)
				{
					zwaveData.culture = att[0].Value;
				}
				
				data.Add(zwaveData);
			}
		}
		catch(Exception e)
		{
			syvelin.Console.WriteLine(e.Message);
		}
		
		return data;
	}

	/// <summary>
	/// Same as GetNames, but over the description element.
	/// </summary>
	private List<CultureString> GetDescriptions(string xml, int configIndex)
	{
		List<CultureString> data = new List<CultureString>();
		
		try
		{
			NanoXMLDocument doc = msXMLUtility.xmlToNanoXMLDocument(xml);
			
			List<NanoXMLNode> xmlNames = doc.RootNode["configParams"].SubNodes.ToList()[configIndex]["description"].SubNodes.ToList();
			
			foreach(NanoXMLNode n in xmlNames)
			{
				CultureString zwaveData = new CultureString();
				
				zwaveData.value = n.Value;

				List<NanoXMLAttribute > att = n.Attributes.ToList();
				if(att.Count>0)
				{
					zwaveData.culture = att[0].Value;
				}
				
				data.Add(zwaveData);
			}
		}
		catch(Exception e)
		{
			syvelin.Console.WriteLine(e.Message);
		}
		
		return data;
	}

	/// <summary>
	/// Number attributes are read as hexadecimal: "10" gives 16 and "0A" gives 10, while a "0x"
	/// prefix is rejected by int.Parse and leaves -1. If the attribute appears more than once, the
	/// last one wins.
	/// </summary>
	private int GetParameterNumber(string xml, int configIndex)
	{
		int number = -1;
		try
		{
			NanoXMLDocument doc = msXMLUtility.xmlToNanoXMLDocument(xml);
			List<NanoXMLNode> nodes = doc.RootNode["configParams"].SubNodes.ToList();

		    if(nodes.Count > configIndex && configIndex >= 0)
            {
				NanoXMLNode xmlNames = nodes[configIndex];
				
				List<NanoXMLAttribute> attributes = xmlNames.Attributes.ToList();
				foreach(NanoXMLAttribute n in attributes)
				{
					if(n.Name == "number")
					{
						number = int.Parse(n.Value, System.Globalization.NumberStyles.AllowHexSpecifier);
					}
				}
			}
		}
		catch(Exception e)
		{
			syvelin.Console.WriteLine(e.Message);
		}
		return number;
	}
	
	/// <summary>
	/// Same pattern as GetParameterNumber, reading the size attribute as hexadecimal.
	/// </summary>
	private int GetSize(string xml, int configIndex)
	{
		int size = -1;
		try
		{
			NanoXMLDocument doc = msXMLUtility.xmlToNanoXMLDocument(xml);
			List<NanoXMLNode> nodes = doc.RootNode["configParams"].SubNodes.ToList();

			if(nodes.Count > configIndex && configIndex >= 0)
			{
				NanoXMLNode xmlNames = nodes[configIndex];
				
				List<NanoXMLAttribute> attributes = xmlNames.Attributes.ToList();
				foreach(NanoXMLAttribute  n in attributes)
				{
					if(n.Name == "size")
					{
						size = int.Parse(n.Value, System.Globalization.NumberStyles.AllowHexSpecifier);
					}
				}
			}
		}
		catch(Exception e)
		{
			syvelin.Console.WriteLine(e.Message);
		}
		return size;
	}

	/// <summary>
	/// Same pattern for the default attribute; a missing attribute and a parse failure both give
	/// -1.
	/// </summary>
	private int GetDefaultValue(string xml, int configIndex)
	{
		int value = -1;
		try
		{
			NanoXMLDocument doc = msXMLUtility.xmlToNanoXMLDocument(xml);
			List<NanoXMLNode> nodes = doc.RootNode["configParams"].SubNodes.ToList();

			if( nodes.Count> configIndex && configIndex >= 0)
			{
				NanoXMLNode xmlNames = nodes[configIndex];
				
				List<NanoXMLAttribute > attributes = xmlNames.Attributes.ToList();
				foreach(NanoXMLAttribute  n in attributes)
				{
					if(n.Name == "default")
					{
						value = int.Parse(n.Value, System.Globalization.NumberStyles.AllowHexSpecifier);
					}
				}
			}
		}
		catch(Exception e)
		{
			syvelin.Console.WriteLine(e.Message);
		}
		return value;
	}

	/// <summary>
	/// A missing type attribute leaves Unknown; a present one is mapped by
	/// StringParameterTypeToEZwaveParameterType.
	/// </summary>
	private EZwaveParameterType GetParameterType(string xml, int configIndex)
	{
		EZwaveParameterType type = EZwaveParameterType.Unknown;
		try
		{
			NanoXMLDocument doc = msXMLUtility.xmlToNanoXMLDocument(xml);
			List<NanoXMLNode> nodes = doc.RootNode["configParams"].SubNodes.ToList();

			if(nodes.Count > configIndex && configIndex >= 0)
			{
				NanoXMLNode xmlNames = nodes[configIndex];
				
				List<NanoXMLAttribute > attributes = xmlNames.Attributes.ToList();
				foreach(NanoXMLAttribute  n in attributes)
				{
					if(n.Name == "type")
					{
						type = StringParameterTypeToEZwaveParameterType(n.Value);
					}
				}
			}
		}
		catch(Exception e)
		{
			syvelin.Console.WriteLine(e.Message);
		}
		return type;
	}

	private EZwaveParameterType StringParameterTypeToEZwaveParameterType(string type)
	{
		// Matching ignores case, so "BitSet" and "bitset" both give Bitset; any other text is
		// logged with an "UNK " prefix and maps to Unknown.
		switch(type.ToLower())
		{
			case "rangemapped":
			return EZwaveParameterType.RangeMapped;
			case "constant":
			return EZwaveParameterType.Constant;
			case "bitset":
			return EZwaveParameterType.Bitset;
			case "range":
			return EZwaveParameterType.Range;
			case "bitrange":
			return EZwaveParameterType.BitRange;
			default:
			syvelin.Console.WriteLine("UNK "+type);
			return EZwaveParameterType.Unknown;
		}
	}

	/// <summary>
	/// Collects one ZwaveConfigurationValue for each child named value, in any letter case,
	/// together with its culture-tagged descriptions.
	/// </summary>
	private List<ZwaveConfigurationValue> GetConfigurationValue(string xml, int configIndex)
	{
		List<ZwaveConfigurationValue> data = new List<ZwaveConfigurationValue>();
		// The try covers the whole loop, so an exception on one value stops the scan and returns
		// only the values added before it.
		try
		{
			NanoXMLDocument doc = msXMLUtility.xmlToNanoXMLDocument(xml);
			
			List<NanoXMLNode> nodes = doc.RootNode["configParams"].SubNodes.ToList();
			
			if(nodes.Count > configIndex && configIndex >= 0)
			{
				NanoXMLNode xmlNames = nodes[configIndex];
				
				List<NanoXMLNode> value = xmlNames.SubNodes.ToList();
				foreach(NanoXMLNode n in value)
				{
					if(n.Name.ToLower()=="value")
					{
						ZwaveConfigurationValue s = new ZwaveConfigurationValue();
						List<NanoXMLAttribute > attri = n.Attributes.ToList();
						foreach(NanoXMLAttribute  a in attri)
						{
							if(a.Name.ToLower()=="from")
							{
								// Text that msUtility.IsHex accepts is parsed as a hexadecimal
								// integer and widened to float. Anything else goes through
								// float.Parse, which uses the current culture's decimal separator.
								if(msUtility.IsHex(a.Value))
								{
									s.from = int.Parse(a.Value, System.Globalization.NumberStyles.AllowHexSpecifier);
								}
								else
								{
									s.from = float.Parse(a.Value);
								}
							}
							else if(a.Name.ToLower()=="to")
							{
								if(msUtility.IsHex(a.Value))
								{
									s.to = int.Parse(a.Value, System.Globalization.NumberStyles.AllowHexSpecifier);
								}
								else
								{
									s.to = float.Parse(a.Value);
								}
							}
						}
						
						// Descriptions are read as in GetNames, with the culture taken from the
						// first attribute of each child.
						List<NanoXMLNode> desxmlNames =  n["description"].SubNodes.ToList();
						List<CultureString> descriptions = new List<CultureString>();
						
						foreach(NanoXMLNode m in desxmlNames)
						{
							CultureString cultureString = new CultureString();
							
							cultureString.value = m.Value;
							
							List<NanoXMLAttribute > att = m.Attributes.ToList();
							if(att.Count>0)
							{
								cultureString.culture = att[0].Value;
							}
							
							descriptions.Add(cultureString);
						}
						s.descriptions = descriptions;
						data.Add(s);
					}
				}
			}
		}
		catch(Exception e)
		{
			syvelin.Console.WriteLine(e.Message);
		}
		return data;
	}

	/// <summary>
	/// Returns the first name whose culture equals the argument exactly, case included, or an empty
	/// string when none matches.
	/// </summary>
	public string GetNameStringByCulture(string culture)
	{
		string value = string.Empty;
		
		foreach(CultureString n in _names)
		{
			if(n.culture == culture)
			{
				value = n.value;
				break;
			}
		}
		
		return value;
	}

	public string GetDescriptionsStringByCulture(string culture)
	{
		string value = string.Empty;
		
		foreach(CultureString n in _descriptions)
		{
			if(n.culture == culture)
			{
				value = n.value;
				break;
			}
		}
		
		return value;
	}
}

/// <summary>
/// Pairs a culture tag with a text; both start as empty strings.
/// </summary>
public class CultureString
{
	private string _culture = string.Empty;
	private string _value = string.Empty;
	
	public CultureString()
	{
		
	}

	public string culture 
	{
		get
		{
			return _culture;
		}
		set
		{
			_culture = value;
		}
	}

	public string value 
	{
		get
		{
			return _value;
		}
		set
		{
			// The stored text is the result of msUtility.ConvertHTMLStringToNormalString, so
			// reading value back need not return what was assigned.
			_value = msUtility.ConvertHTMLStringToNormalString(value);
		}
	}
}

/// <summary>
/// One value range of a parameter; from and to are -1 until set, and descriptions stays null until
/// assigned.
/// </summary>
public class ZwaveConfigurationValue
{
	private float _from = -1;
	private float _to = -1;
	
	private List<CultureString> _descriptions;

	public ZwaveConfigurationValue()
	{
		
	}

	public float from 
	{
		get
		{
			return _from;
		}
		set
		{
			_from = value;
		}
	}
	
	
	public float to 
	{
		get
		{
			return _to;
		}
		set
		{
			_to = value;
		}
	}
	
	public List<CultureString> descriptions 
	{
		get
		{
			return _descriptions;
		}
		set
		{
			_descriptions = value;
		}
	}

	/// <summary>
	/// Same first-exact-match lookup as on the parameter; descriptions must be assigned first,
	/// because iterating a null list throws NullReferenceException.
	/// </summary>
	public string GetConfigurationValueStringByCulture(string culture)
	{
		string value = string.Empty;
		
		foreach(CultureString n in _descriptions)
		{
			if(n.culture == culture)
			{
				value = n.value;
				break;
			}
		}
		
		return value;
	}
}
