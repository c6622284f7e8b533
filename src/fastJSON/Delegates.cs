/*
 * Serializer hook delegates and a record pairing a member name and lcName with its getter.
 */
namespace fastJSON
{
    public delegate string Serialize(object data);

    public delegate object Deserialize(string data);

    internal struct Getters
    {
        public string Name;
        public string lcName;
        public Reflection.GenericGetter Getter;
    }
}
