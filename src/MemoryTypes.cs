/*
 * Defines five IMemory kinds: an RGBA color on a 0–255 scale, an empty value, a list-backed group,
 * a group-slot item and a local-address reference. Each supplies number, string, boolean and group
 * views, a Clone, and a Serialize that begins with a short tag such as "(c)", "(o)", "(g)", "(i)"
 * or "(l)". The static Deserialize methods expect the text that follows that tag. Colors can be
 * built from Unity colors, packed integers, strings, groups or HSV values. MGroup's indexer
 * accepts fractional and negative indices.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace December
{
    public class MColor : IMemory
    {
        /// <summary>
        /// Channels hold values from 0 to 255: the byte constructors are in range by type and the
        /// Number64 ones clamp.
        /// </summary>
        public Number64 R { get; set; }
        public Number64 G { get; set; }
        public Number64 B { get; set; }
        public Number64 A { get; set; }

        public MColor(byte r, byte g, byte b, byte a)
        {
            R = r;
            G = g;
            B = b;
            A = a;
        }
        public MColor(byte r, byte g, byte b)
        {
            R = r;
            G = g;
            B = b;
            A = 255;
        }
        /// <summary>
        /// Each channel is clamped to 0..255, so (300, −5, 128, 255) becomes (255, 0, 128, 255).
        /// </summary>
        public MColor(Number64 r, Number64 g, Number64 b, Number64 a)
        {
            R = Number64.Clamp(r, 0, 255);
            G = Number64.Clamp(g, 0, 255);
            B = Number64.Clamp(b, 0, 255);
            A = Number64.Clamp(a, 0, 255);
        }
        public MColor(Number64 r, Number64 g, Number64 b)
        {
            R = Number64.Clamp(r, 0, 255);
            G = Number64.Clamp(g, 0, 255);
            B = Number64.Clamp(b, 0, 255);
            A = 255;
        }
        public static MColor Black => new MColor(0, 0, 0, 255);
        public static MColor White => new MColor(255, 255, 255, 255);
        /// <summary>
        /// Packs the channels into one 32-bit int as 0xRRGGBBAA, the layout FromN64 unpacks.
        /// Example: (1, 2, 3, 4) gives 0x01020304 = 16909060. A red value of 128 or more sets the
        /// top bit, so the number is negative.
        /// </summary>
        public Number64 AsNumber => ((int)R << 24) | ((int)G << 16) | ((int)B << 8) | ((int)A);
        public string AsString => $"({R},{G},{B},{A})";
        /// <summary>
        /// A color is false as a boolean whatever its channels.
        /// </summary>
        public bool AsBoolean => false;
        public MGroup AsGroup => new MGroup(new IMemory[] { R, G, B, A });

        /// <summary>
        /// Channels are compared exactly; null equals only null.
        /// </summary>
        public static bool operator ==(MColor a, MColor b)=>a is null ? b is null : !(b is null)&&a.R==b.R&&a.G==b.G&&a.B==b.B&&a.A==b.A;
        public static bool operator !=(MColor a, MColor b) => !(a == b);
        public override bool Equals(object obj)
        {
            if (obj is MColor mcolor)
                return mcolor == this;
            else
                return false;
        }
        public override string ToString() => $"(c)({R},{G},{B},{A})";
        /// <summary>
        /// Each channel is cast to int and then to byte. Color is produced through Color32, so each
        /// of its channels comes out as the value divided by 255.
        /// </summary>
        public static implicit operator UnityEngine.Color(MColor m) => new UnityEngine.Color32((byte)(int)m.R, (byte)(int)m.G, (byte)(int)m.B, (byte)(int)m.A);
        public static implicit operator UnityEngine.Color32(MColor m) => new UnityEngine.Color32((byte)(int)m.R, (byte)(int)m.G, (byte)(int)m.B, (byte)(int)m.A);
        /// <summary>
        /// Scales Color's 0–1 floats up by 255 and lets the Number64 constructor clamp, so
        /// out-of-range values end at 0 or 255.
        /// </summary>
        public static implicit operator MColor(UnityEngine.Color c) => new MColor(c.r * 255, c.g * 255, c.b * 255, c.a * 255);
        public static implicit operator MColor(UnityEngine.Color32 c) => new MColor(c.r, c.g, c.b, c.a);
        /// <summary>
        /// Reverses AsNumber: bits 31–24 are red, 23–16 green, 15–8 blue and 7–0 alpha, each masked
        /// to one byte.
        /// </summary>
        public static MColor FromN64(Number64 n)
        {
            int i = (int)n;
            byte r = (byte)((i >> 24) & 0xff);
            byte g = (byte)((i >> 16) & 0xff);
            byte b = (byte)((i >> 8) & 0xff);
            byte a = (byte)((i >> 0) & 0xff);
            return new MColor(r, g, b, a);
        }
        /// <summary>
        /// Unity's RGBToHSV yields hue, saturation and value in 0–1; each is scaled here to 0–240,
        /// the scale FromHsva expects.
        /// </summary>
        public MGroup ToHsv()
        {
            UnityEngine.Color c = this;
            UnityEngine.Color.RGBToHSV(c, out float Hue, out float Saturation, out float Value);
            Hue *= 240; Saturation *= 240; Value *= 240;
            return new MGroup(new IMemory[] { (Number64)Hue, (Number64)Saturation, (Number64)Value });
        }
        /// <summary>
        /// h, s and v are divided by 240 before HSVToRGB. Alpha is not rescaled: it stays on the
        /// 0–255 scale and is clamped by the Number64 constructor.
        /// </summary>
        public static MColor FromHsva(Number64 h, Number64 s, Number64 v, Number64 a)
        {
            UnityEngine.Color32 c = UnityEngine.Color.HSVToRGB((float)h / 240f, (float)s / 240f, (float)v / 240f);
            return new MColor(c.r, c.g, c.b, a);
        }
        /// <summary>
        /// Missing elements default to 0 for red, green and blue and to 255 for alpha; elements
        /// past the fourth are ignored. Each value is clamped to 0..255, so {300, −5} becomes (255,
        /// 0, 0, 255).
        /// </summary>
        public static MColor FromGroup(MGroup m)
        {
            byte r = m.MTL.Count >=1 ? (byte)UnityEngine.Mathf.Clamp((int)m.MTL[0].AsNumber, 0, 255) : (byte)0;
            byte g = m.MTL.Count >=2 ? (byte)UnityEngine.Mathf.Clamp((int)m.MTL[1].AsNumber, 0, 255) : (byte)0;
            byte b = m.MTL.Count >=3 ? (byte)UnityEngine.Mathf.Clamp((int)m.MTL[2].AsNumber, 0, 255) : (byte)0;
            byte a = m.MTL.Count >=4 ? (byte)UnityEngine.Mathf.Clamp((int)m.MTL[3].AsNumber, 0, 255) : (byte)255;
            return new MColor(r, g, b, a);
        }
        public IMemory Clone() => new MColor(R, G, B, A);
        public string Serialize() => ToString();
        /// <summary>
        /// Accepts "(r,g,b)" or "(r,g,b,a)" with whole numbers 0–255; "(10,20,30)" gives (10, 20,
        /// 30, 255). Any other shape, or a component that byte.Parse rejects such as 256 or 1.5,
        /// falls back to White instead of throwing.
        /// </summary>
        public static MColor Parse(string s)
        {
            if(s.StartsWith("(") && s.EndsWith(")"))
            {
                string p = s.Substring(1, s.Length - 2);
                string[] arr = p.Split(',');
                if(arr.Length==3)
                {
                    try
                    {
                        byte r = byte.Parse(arr[0]);
                        byte g = byte.Parse(arr[1]);
                        byte b = byte.Parse(arr[2]);
                        return new MColor(r, g, b);
                    }
                    catch
                    {
                        return White;
                    }
                }
                else if(arr.Length==4)
                {
                    try
                    {
                        byte r = byte.Parse(arr[0]);
                        byte g = byte.Parse(arr[1]);
                        byte b = byte.Parse(arr[2]);
                        byte a = byte.Parse(arr[3]);
                        return new MColor(r, g, b, a);
                    }
                    catch
                    {
                        return White;
                    }
                }
                else
                {
                    return White;
                }
            }
            else
            {
                return White;
            }
        }
        /// <summary>
        /// Dispatches on the runtime type. An MColor comes back as the same instance, not a copy,
        /// and any type not listed yields White.
        /// </summary>
        public static MColor FromMemory(IMemory i)
        {
            if (i is MColor mc)
                return mc;
            else if (i is MString ms)
                return Parse(ms.Data);
            else if (i is MGroup mg)
                return FromGroup(mg);
            else if (i is Number64 n)
                return FromN64(n);
            else
                return White;
        }
        /// <summary>
        /// Parses the "(r,g,b,a)" text that Serialize writes after its "(c)" tag.
        /// </summary>
        public static MColor Deserialize(string data) => Parse(data);
        public override int GetHashCode() => R.GetHashCode() ^ G.GetHashCode() ^ B.GetHashCode() ^ A.GetHashCode();
    }
    /// <summary>
    /// Every view is neutral: zero, an empty string, false and an empty group. MGroup's indexer
    /// returns a new one for out-of-range reads.
    /// </summary>
    public class MEmpty : IMemory
    {
        public Number64 AsNumber => Number64.Zero;
        public string AsString => "";
        public bool AsBoolean => false;
        public MGroup AsGroup => new MGroup();

        public string Serialize()
        {
            return "(o)";
        }

        /// <summary>
        /// The data is ignored; each call returns a new instance.
        /// </summary>
        public static MEmpty Deserialize(string data)
        {
            return new MEmpty();
        }
        public override string ToString() => "(空值)";

        public IMemory Clone()
        {
            return new MEmpty();
        }
    }
    public class MGroup : IMemory
    {
        public List<IMemory> MTL;

        public MGroup()
        {
            MTL = new List<IMemory>();
        }
        public MGroup(IMemory m)
        {
            MTL = new List<IMemory>();
            MTL.Add(m);
        }
        public MGroup(IMemory[] ms)
        {
            MTL = new List<IMemory>();
            MTL.AddRange(ms);
        }
        public MGroup(IEnumerable<IMemory> ms)
        {
            MTL = new List<IMemory>();
            MTL.AddRange(ms);
        }
        public int Count => MTL.Count;
        /// <summary>
        /// The index is rounded to an integer, and negative values count from the end. With three
        /// elements, −1 reads MTL[2] and −3 reads MTL[0]. Index 2.6 rounds to 3, which is out of
        /// range, so get returns a new MEmpty and set does nothing; the list never grows here.
        /// </summary>
        public IMemory this[Number64 index]
        {
            get
            {
                int i = (int)Number64.Round(index);
                if (i >= 0 && i < MTL.Count) return MTL[i];
                else if (i < 0 && i >= -MTL.Count)
                    return MTL[MTL.Count + i];
                else return new MEmpty();
            }
            set
            {
                int i = (int)Number64.Round(index);
                if (i >= 0 && i < MTL.Count) MTL[i] = value;
                else if (i < 0 && i >= -MTL.Count)
                    MTL[MTL.Count + i] = value;
            }
        }
        /// <summary>
        /// The number and boolean views read the first element; an empty group reads MEmpty there,
        /// giving zero and false.
        /// </summary>
        public virtual Number64 AsNumber => this[0].AsNumber;
        public virtual string AsString => ToString();
        public virtual bool AsBoolean => this[0].AsBoolean;
        public virtual MGroup AsGroup => this;
        /// <summary>
        /// Missing components read as MEmpty and so become zero; a one-element group gives (x, 0).
        /// </summary>
        public virtual Vector2N64 AsV2 => new Vector2N64(this[0].AsNumber, this[1].AsNumber);
        public virtual Vector3N64 AsV3 => new Vector3N64(this[0].AsNumber, this[1].AsNumber, this[2].AsNumber);
        /// <summary>
        /// XOR over all element hashes, so element order does not affect the result.
        /// </summary>
        public override int GetHashCode() => MTL.Aggregate(0, (hash, i) => hash ^ i.GetHashCode());
        /// <summary>
        /// Writes only the "(g)" tag, without any elements.
        /// </summary>
        public virtual string Serialize() => "(g)";
        /// <summary>
        /// Joins each element's ToString with ", " inside braces; an empty group gives "{}".
        /// </summary>
        public override string ToString()
        {
            StringBuilder sb = new StringBuilder();
            sb.Append("{");
            for (int i = 0; i < MTL.Count; i++)
            {
                sb.Append(MTL[i].ToString());
                if (i < MTL.Count - 1) sb.Append(", ");
            }
            sb.Append('}');
            return sb.ToString();
        }
        /// <summary>
        /// Shallow copy: the new list holds the same element references. Adding or removing on the
        /// copy leaves the original list alone, but a mutable element such as an MColor or a nested
        /// MGroup is shared.
        /// </summary>
        public virtual IMemory Clone()
        {
            List<IMemory> clone = new List<IMemory>();
            clone.AddRange(MTL);
            MGroup m = new MGroup();
            m.MTL = clone;
            return m;
        }
    }

    public class MGroupItem:IMemory
    {
        /// <summary>
        /// Parent is kept as given, and Index is not checked against any group here.
        /// </summary>
        public IMemory Parent;
        public int Index;

        public MGroupItem(IMemory p,int i)
        {
            Parent = p;
            Index = i;
        }

        /// <summary>
        /// The number view is zero and the boolean view true for every item; the string view is
        /// just Index.
        /// </summary>
        public Number64 AsNumber => Number64.Zero;
        public string AsString => Index.ToString();
        public bool AsBoolean => true;
        public MGroup AsGroup => new MGroup(this);
        public override int GetHashCode() => Index.GetHashCode();

        public string Serialize() => "(i)";

        public override string ToString() => $"(列表成员{Parent})[{Index}]";
        /// <summary>
        /// The clone shares the same Parent object; only the item wrapper is new.
        /// </summary>
        public IMemory Clone() => new MGroupItem(Parent, Index);
    }

    public class MLocalReference : IMemory
    {
        /// <summary>
        /// Serialize writes this after "(l)", so address 7 becomes "(l)7".
        /// </summary>
        public Int32 Address;

        public MLocalReference(Int32 addr)
        {
            Address = addr;
        }

        /// <summary>
        /// The number view is zero and the boolean view true for every reference; the string view
        /// is the address digits.
        /// </summary>
        public Number64 AsNumber => Number64.Zero;
        public string AsString => Address.ToString();
        public bool AsBoolean => true;
        public MGroup AsGroup => new MGroup(this);
        public override int GetHashCode() => Address.GetHashCode();

        public string Serialize()
        {
            return "(l)" + Address;
        }

        /// <summary>
        /// Takes only the address digits that Serialize writes after its "(l)" tag.
        /// </summary>
        public static MLocalReference Deserialize(string data)
        {
            // Int32.Parse throws FormatException on non-numeric text and OverflowException outside
            // the Int32 range.
            return new MLocalReference(Int32.Parse(data));
        }
        public override string ToString() => $"(局部变量)({Address})";

        public IMemory Clone()
        {
            return new MLocalReference(Address);
        }
    }
}
