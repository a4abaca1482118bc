/*
 * Holds an integer address as a script value; it serializes as an (r) marker followed by the
 * number, and a copy keeps the same address.
 */
namespace December
{
    public class MReference : IMemory
    {
        public int Address;
        public MReference(int addr)
        {
            Address = addr;
        }
        public Number64 AsNumber => Number64.Zero;
        public string AsString => Address.ToString();
        public bool AsBoolean => true;
        public override int GetHashCode()
        {
            return Address.GetHashCode();
        }
        /// <summary>
        /// Deserialize parses only the digits after the (r) marker; as a number the value always
        /// reads as zero, and as a boolean always true.
        /// </summary>
        public string Serialize() => $"(r){Address}";
        public override string ToString()
        {
            return $"(全局变量)({Address})";
        }
        public static MReference Deserialize(string data) => new MReference(int.Parse(data));
        public MGroup AsGroup => new MGroup(this);
        public IMemory Clone() => new MReference(Address);
    }
}
