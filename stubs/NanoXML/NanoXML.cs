// Stand-in for NanoXML (a small XML reader for Unity, not served by any registry): the members our
// code calls, reading the document with System.Xml.
using System.Collections.Generic;
using System.Xml;

public class NanoXMLDocument
{
	private NanoXMLNode m_root;

	public NanoXMLDocument(string xml)
	{
		XmlDocument document = new XmlDocument();
		document.XmlResolver = null;
		document.LoadXml(xml);
		m_root = new NanoXMLNode(document.DocumentElement);
	}

	public NanoXMLNode RootNode { get { return m_root; } }
}

public class NanoXMLNode
{
	private XmlElement m_element;

	public NanoXMLNode(XmlElement element)
	{
		m_element = element;
	}

	public string Name { get { return m_element.Name; } }

	/// The text inside the element.
	public string Value { get { return m_element.InnerText; } }

	/// The first child element with that name, or null.
	public NanoXMLNode this[string name]
	{
		get
		{
			foreach (XmlNode child in m_element.ChildNodes)
			{
				if (child is XmlElement && child.Name == name) return new NanoXMLNode((XmlElement)child);
			}
			return null;
		}
	}

	public IEnumerable<NanoXMLNode> SubNodes
	{
		get
		{
			foreach (XmlNode child in m_element.ChildNodes)
			{
				if (child is XmlElement) yield return new NanoXMLNode((XmlElement)child);
			}
		}
	}

	public IEnumerable<NanoXMLAttribute> Attributes
	{
		get
		{
			foreach (XmlAttribute attribute in m_element.Attributes) yield return new NanoXMLAttribute(attribute.Name, attribute.Value);
		}
	}
}

public class NanoXMLAttribute
{
	public NanoXMLAttribute(string name, string value)
	{
		Name = name;
		Value = value;
	}

	public string Name { get; private set; }
	public string Value { get; private set; }
}
