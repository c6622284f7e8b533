public static class msXMLUtility
{
	/// <summary>
	/// The parsed document of an XML text.
	/// </summary>
	public static NanoXMLDocument xmlToNanoXMLDocument(string xml)
	{
		return new NanoXMLDocument(xml);
	}
}
