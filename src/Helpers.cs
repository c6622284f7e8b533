/*
 * Exposes CultureInfo.InvariantCulture through one shared static readonly field.
 */
using System.Globalization;



class Helpers
{
	public static readonly CultureInfo InvariantCulture = CultureInfo.InvariantCulture;
}
