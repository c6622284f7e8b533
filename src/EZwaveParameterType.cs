/// <summary>
/// The type of a Z-Wave configuration parameter (its "type" attribute).
/// </summary>
public enum EZwaveParameterType
{
	Unknown,
	Range,
	RangeMapped,
	Constant,
	Bitset,
	BitRange,
}
