/*
 * Wraps a .NET string as a script value. It reads as a number only when the whole text parses as a
 * decimal, and otherwise as zero. It counts as true when non-empty and becomes a group of
 * one-character strings. It serializes as an (s) marker followed by Base64 of its UTF-16 bytes.
 * The Encode and Decode pairs pack the text into Number64 values through Number64's byte packing.
 */
using System;
using System.Linq;
using System.Text;

namespace December
{
    public class MString : IMemory
    {
        public string Data;
        public MString(string d)
        {
            Data = d;
        }
        public MString(Char d)
        {
            Data = d.ToString();
        }
        public static MString DecodeUnicode(Number64[] bd) => new MString(Number64.DecodeUnicode(bd));
        public static MString Decode(Number64[] bd) => new MString(Number64.Decode(bd));
        public Number64[] Encode() => Number64.Encode(Data);
        public Number64[] EncodeUnicode() => Number64.EncodeUnicode(Data);
        public Number64 AsNumber { get => decimal.TryParse(Data, out decimal result)? (Number64)result : Number64.Zero; }
        public string AsString => Data;
        public bool AsBoolean => Data.Length > 0;
        /// <summary>
        /// Splits by UTF-16 char, so a character outside the basic plane becomes two elements.
        /// </summary>
        public MGroup AsGroup => new MGroup(Data.Select(c => (IMemory)new MString(c.ToString())));
        public string Serialize()
        {
            var bytes = Encoding.Unicode.GetBytes(Data);
            // "A" has the bytes 41 00 and serializes as (s)QQA=; Deserialize takes only the Base64
            // part after the marker.
            return "(s)" + Convert.ToBase64String(bytes);
        } 
        public override string ToString() => "\"" + Data + "\"";
        public static MString Deserialize(string serialized)
        {
            var bytes = Convert.FromBase64String(serialized);
            var data = Encoding.Unicode.GetString(bytes);
            return new MString(data);
        }
        public override bool Equals(object obj) {
            // A plain string with the same text also counts as equal, and GetHashCode uses the
            // text's hash, so equal values hash alike.
            if (obj is string) return Data == (obj as string);
            else if (obj is MString) return Data == ((MString)obj).Data;
            else return false;
        }
        public override int GetHashCode() => Data.GetHashCode();
        public IMemory Clone() => new MString(Data);
    }
}
