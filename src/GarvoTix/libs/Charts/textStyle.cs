/*
 * Text style choices, including the combined BoldItalic.
 */
namespace GarvoTix.libs.Charts
{
    public enum textStyle
    {
        Normal,
        Bold,
        Italic,
        BoldItalic
    }
}
