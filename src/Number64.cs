/*
 * Stores a signed decimal value as a long scaled by ten million, which gives seven fractional
 * digits, and lets it act as a script value. Conversions, arithmetic and math helpers all work on
 * that scaled integer. Addition, subtraction, multiplication, division and the long, decimal and
 * double conversions saturate to about ±922337203685 instead of wrapping, and dividing by zero
 * yields zero. Math functions go through double and come back through the double conversion, so a
 * NaN result reads as zero. Strings can be packed eight bytes per value and unpacked again.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using UnityEngine;

namespace December {
    public class Number64 : IMemory, IComparable<IMemory>
    {
        /// <summary>
        /// Holds the value times FixedRate, so 1.5 is stored as 15000000; bitwise, shift and hash
        /// operations act on this raw number.
        /// </summary>
        public long InternalData;
        public const long FixedRate = 10000000;
        public static Number64 MinValue => new Number64(MinInternal);
        public static Number64 MaxValue => new Number64(MaxInternal);
        /// <summary>
        /// The two bounds lie inside long's range and are exact negatives of each other, so
        /// negating either yields the other.
        /// </summary>
        private static long MinInternal => -9223372036850000000L;
        private static long MaxInternal => 9223372036850000000L;
        /// <summary>
        /// One raw unit, 0.0000001; this uses the raw constructor, not the int conversion that
        /// would scale it.
        /// </summary>
        public static Number64 Epsilon => new Number64(1);
        public static Number64 One => new Number64(FixedRate);
        public static Number64 Zero => new Number64(0);

        public static implicit operator decimal(Number64 A) => ((decimal)A.InternalData) / FixedRate;
        public static implicit operator double(Number64 A) => ((double)A.InternalData) / FixedRate;
        public static implicit operator float(Number64 A) => (float)(((double)A.InternalData) / FixedRate);
        /// <summary>
        /// Truncates toward zero, so -1.5 gives -1.
        /// </summary>
        public static implicit operator long(Number64 A) => A.InternalData / FixedRate;
        /// <summary>
        /// Keeps the low 32 bits of the truncated integer part, so integer parts beyond int's range
        /// wrap rather than saturate.
        /// </summary>
        public static implicit operator int(Number64 A) => (int)((A.InternalData / FixedRate) & 0xFFFFFFFF);

        public static implicit operator Number64(decimal A)
        {
            try
            {
                // Casting decimal to long truncates, so digits past the seventh are dropped:
                // 0.12345678 becomes 1234567 raw.
                return new Number64((long)(A * FixedRate));
            }
            catch (OverflowException)
            {
                // The value is beyond long's range, or beyond decimal's once scaled, so its sign
                // picks the bound.
                return A > 0 ? MaxValue : MinValue;
            }
            catch { return Zero; }
        }
        public static implicit operator Number64(double A)
        {
            try
            {
                // Rounds to the nearest raw unit rather than truncating as the decimal path does;
                // the checked cast makes out-of-range results throw so they can saturate.
                return new Number64(checked((long)Math.Round(A * FixedRate)));
            }
            catch (OverflowException) when (!double.IsNaN(A))
            {
                // Infinities and values beyond long's range saturate by sign; NaN is left to the
                // catch-all below and reads as zero.
                return A > 0 ? MaxValue : MinValue;
            }
            catch { return Zero; }
        }
        public static implicit operator Number64(long A)
        {
            try
            {
                // Whole numbers above about 922 billion overflow when scaled; the decimal retry
                // then clamps, so 10^12 becomes MaxValue.
                return new Number64(checked(A * FixedRate));
            }
            catch (OverflowException)
            {
                return new Number64(Clamp((decimal)A * FixedRate));
            }
            catch { return Zero; }
        }
        public static implicit operator Number64(int A)
        {
            // An int is widened to long here, and any int times FixedRate fits in a long, so no
            // overflow check is needed.
            return new Number64(A * FixedRate);
        }

        public static Number64 Parse(string s)
        {
            // Uses the current culture, as ToString does; text it rejects, including text still
            // carrying an (n) prefix, gives Zero instead of throwing.
            return decimal.TryParse(s, out decimal result) ? (Number64)result : Zero;
        }
        public override string ToString()
        {
            // Decimal division gives the exact value, so 15000000 raw prints as 1.5.
            return ((decimal)this).ToString();
        }

        /// <summary>
        /// Stores the raw scaled value unchanged, so new Number64(1) is 0.0000001, not 1.
        /// </summary>
        public Number64(long value)
        {
            InternalData = value;
        }
        /// <summary>
        /// Also raw: unlike the implicit int conversion, it does not multiply by FixedRate.
        /// </summary>
        public Number64(int value)
        {
            InternalData = value;
        }

        /// <summary>
        /// Brings an exact decimal result back inside [MinInternal, MaxInternal]; decimal holds any
        /// sum or scaled long without overflowing.
        /// </summary>
        private static long Clamp(decimal A) => (long)Math.Max(MinInternal, Math.Min(MaxInternal, A));
        public static Number64 operator +(Number64 A, Number64 B)
        {
            try
            {
                // Raw values add directly because both share the same scale; on overflow the exact
                // decimal sum is clamped, so MaxValue + One gives MaxValue.
                return new Number64(checked(A.InternalData + B.InternalData));
            }
            catch (OverflowException)
            {
                return new Number64(Clamp((decimal)A.InternalData + B.InternalData));
            }
        }
        public static Number64 operator -(Number64 A)
        {
            return new Number64(-A.InternalData);
        }
        public static Number64 operator -(Number64 A, Number64 B)
        {
            try
            {
                return new Number64(checked(A.InternalData - B.InternalData));
            }
            catch (OverflowException)
            {
                return new Number64(Clamp((decimal)A.InternalData - B.InternalData));
            }
        }

        /// <summary>
        /// The raw product is scaled back in decimal, so it overflows only once the result leaves
        /// long's range; the sign then picks which bound to saturate to.
        /// </summary>
        public static Number64 operator *(Number64 A, Number64 B)
        {
            try
            {
                // Multiplying raw values doubles the scale, so dividing by FixedRate restores it:
                // 1.5 × 2 is 15000000 × 20000000 / 10000000 = 30000000, i.e. 3; the cast truncates
                // any remainder toward zero.
                return new Number64(checked((long)((decimal)A.InternalData * B.InternalData / FixedRate)));
            }
            catch (OverflowException)
            {
                int signA = Math.Sign(A.InternalData);
                int signB = Math.Sign(B.InternalData);
                if (signA * signB > 0) return MaxValue;
                else if (signA * signB < 0) return MinValue;
                else return Zero;
            }
        }
        
        /// <summary>
        /// Dividing by zero yields zero instead of throwing; a quotient outside long's range
        /// saturates.
        /// </summary>
        public static Number64 operator /(Number64 A, Number64 B)
        {
            try
            {
                // Scaling the dividend first keeps seven fractional digits: 1 / 3 is 10000000 ×
                // 10000000 / 30000000 = 3333333.33, truncated to 3333333, i.e. 0.3333333.
                return new Number64(checked((long)((decimal)A.InternalData * FixedRate / B.InternalData)));
            }
            catch (DivideByZeroException)
            {
                return Zero;
            }
            catch (OverflowException)
            {
                int signA = Math.Sign(A.InternalData);
                int signB = Math.Sign(B.InternalData);
                if (signA * signB > 0) return MaxValue;
                else if (signA * signB < 0) return MinValue;
                else return Zero;
            }
        }
        public static Number64 DevideInt(Number64 A, Number64 B)
        {
            try
            {
                // Divides the raw values as integers, truncating toward zero, then rescales: 7 / 2
                // gives 3 and -7 / 2 gives -3; a raw quotient too large to rescale, as for
                // MaxValue divided by Epsilon, saturates.
                return new Number64(checked(A.InternalData / B.InternalData * FixedRate));
            }
            catch (DivideByZeroException)
            {
                return Zero;
            }
            catch (OverflowException)
            {
                int signA = Math.Sign(A.InternalData);
                int signB = Math.Sign(B.InternalData);
                if (signA * signB > 0) return MaxValue;
                else if (signA * signB < 0) return MinValue;
                else return Zero;
            }
        }
        public static Number64 operator %(Number64 A, Number64 B)
        {
            try
            {
                // Both operands share the scale, so the raw remainder is already the value's
                // remainder: 5.5 % 2 is 55000000 % 20000000 = 15000000, i.e. 1.5; the sign follows
                // the dividend.
                return new Number64(A.InternalData % B.InternalData);
            }
            catch (DivideByZeroException)
            {
                return Zero;
            }
        }

        public static bool operator ==(Number64 A, Number64 B)
        {
            // Null equals only null; otherwise the raw values must match exactly.
            return A is null ? B is null : !(B is null) && A.InternalData == B.InternalData;
        }
        public static bool operator !=(Number64 A, Number64 B)
        {
            return !(A == B);
        }
        public override bool Equals(object obj)
        {
            if (obj is Number64) return this == (Number64)obj;
            else return false;
        }
        public override int GetHashCode()
        {
            // Folds the high 32 bits into the low 32 so both halves affect the hash; equal values
            // hash the same.
            return (int)((InternalData ^ (InternalData >> 32)) & 0xFFFFFFFF);
        }
        public static bool operator >=(Number64 A, Number64 B)
        {
            return A.InternalData >= B.InternalData;
        }
        public static bool operator <=(Number64 A, Number64 B)
        {
            return A.InternalData <= B.InternalData;
        }
        public static bool operator >(Number64 A, Number64 B)
        {
            return A.InternalData > B.InternalData;
        }
        public static bool operator <(Number64 A, Number64 B)
        {
            return A.InternalData < B.InternalData;
        }

        /// <summary>
        /// Works on raw scaled bits, so 1 | 2 combines 10000000 and 20000000 bitwise and does not
        /// give the value 3.
        /// </summary>
        public static Number64 operator &(Number64 A, Number64 B)
        {
            return new Number64(A.InternalData & B.InternalData);
        }
        public static Number64 operator |(Number64 A, Number64 B)
        {
            return new Number64(A.InternalData | B.InternalData);
        }

        public static Number64 operator ~(Number64 A)
        {
            return new Number64(~A.InternalData);
        }
        public static Number64 operator ^(Number64 A, Number64 B)
        {
            return new Number64(A.InternalData ^ B.InternalData);
        }

        public static Number64 operator <<(Number64 A, int B)
        {
            // Shifting the raw value scales it by powers of two: One << 1 is 2 and One >> 1 is
            // 0.5; bits pushed past the top are lost without saturation.
            return new Number64(A.InternalData << B);
        }
        public static Number64 operator >>(Number64 A, int B)
        {
            return new Number64(A.InternalData >> B);
        }

        public static Number64 Max(Number64 A, Number64 B)
        {
            return new Number64(Math.Max(A.InternalData, B.InternalData));
        }
        public static Number64 Min(Number64 A, Number64 B)
        {
            return new Number64(Math.Min(A.InternalData, B.InternalData));
        }
        public static Number64 Clamp(Number64 A, Number64 Min, Number64 Max)
        {
            // An inverted range, with Min above Max, returns A unchanged instead of clamping.
            return Min > Max ? A : new Number64(Math.Max(Math.Min(A.InternalData, Max.InternalData), Min.InternalData));
        }
        public static Number64 Abs(Number64 A)
        {
            return new Number64(Math.Abs(A.InternalData));
        }
        public static Number64 Sign(Number64 A)
        {
            // Math.Sign's int goes through the scaling int conversion, so the result is the value
            // -1, 0 or 1, not raw units.
            return Math.Sign(A.InternalData);
        }
        public static Number64 Floor(Number64 A)
        {
            // These rounding helpers work on the exact decimal value and come back through the
            // truncating decimal conversion.
            return Math.Floor((decimal)A);
        }
        public static Number64 Ceiling(Number64 A)
        {
            return Math.Ceiling((decimal)A);
        }
        public static Number64 Round(Number64 A)
        {
            // Math.Round on decimal rounds halves to even: 2.5 gives 2 and 3.5 gives 4.
            return Math.Round((decimal)A);
        }
        public static Number64 Pow(Number64 A, Number64 B)
        {
            try
            {
                // Both operands pass through double. Results beyond the integer bound
                // 922337203685, infinity included, saturate, and others are rounded to four
                // decimals. A NaN result, as from a negative base with a fractional exponent,
                // fails both comparisons and becomes Zero through the double conversion.
                double result = Math.Pow(A, B);
                if (result > MaxInternal / FixedRate) return MaxValue;
                else if (result < MinInternal / FixedRate) return MinValue;
                else return Math.Round(result, 4);
            }
            catch (OverflowException)
            {
                return MaxValue;
            }
            catch (Exception)
            {
                return Zero;
            }
        }
        public static Number64 Sqrt(Number64 A)
        {
            try
            {
                // A negative input gives NaN, which becomes Zero through the double conversion;
                // Sqrt(2) gives 1.4142.
                return Math.Round(Math.Sqrt(A), 4);
            }
            catch (Exception)
            {
                return Zero;
            }
        }
        public static Number64 Log(Number64 A, Number64 B)
        {
            // B is the base; NaN, as for a negative argument, comes back as Zero, and negative
            // infinity, as for zero, saturates to MinValue.
            return Math.Log(A, B);
        }
        public static Number64 Sin(Number64 A)
        {
            // Takes degrees and rounds to five decimals, so Sin(30) is 0.5 rather than
            // 0.49999999999999994.
            return Math.Round(Math.Sin((double)A * Math.PI / 180.0), 5);
        }
        public static Number64 Cos(Number64 A)
        {
            return Math.Round(Math.Cos((double)A * Math.PI / 180.0), 5);
        }
        public static Number64 Tan(Number64 A)
        {
            // Where the tangent is undefined the remainder is ±90 and the result is Zero: 270 %
            // 180 is 90, so Tan(270) is Zero.
            var m = A % 180;
            return (m == 90 || m == -90) ? Zero : (Number64)Math.Round(Math.Tan((double)A * Math.PI / 180.0), 5);
        }
        public static Number64 ASin(Number64 A)
        {
            // Returns degrees rounded to three decimals; an input outside [-1, 1] gives NaN and so
            // Zero.
            return Math.Round(Math.Asin(A) / Math.PI * 180.0, 3);
        }
        public static Number64 ACos(Number64 A)
        {
            return Math.Round(Math.Acos(A) / Math.PI * 180.0, 3);
        }
        public static Number64 ATan2(Number64 A, Number64 B)
        {
            // A is the y and B the x argument of Math.Atan2, giving degrees in [-180, 180].
            return Math.Round(Math.Atan2(A, B) / Math.PI * 180.0, 3);
        }
        public static Number64 Pi()
        {
            // The double conversion rounds this to seven decimals, 3.1415927.
            return Math.PI;
        }
        public static Number64 E()
        {
            return Math.E;
        }
        public static Number64 Rnd(Number64 A)
        {
            // Unity's Random.value lies in [0, 1], so the result spans 0 to A at seven-decimal
            // precision.
            return (Number64)UnityEngine.Random.value * A;
        }
        public static Number64 RndInt(Number64 A)
        {
            // Unity's int Range excludes its upper end, so for A = 5.7 the result is a whole
            // number from 0 to 4.
            return UnityEngine.Random.Range(0, (int)Floor(A));
        }

        public static Number64[] FromBuffer(byte[] Buffer)
        {
            List<Number64> t = new List<Number64>();
            // Reads consecutive eight-byte groups in BitConverter's platform byte order; trailing
            // bytes short of a full group are dropped, so 20 bytes give two values.
            for(int i=0;i<Buffer.Length-7;i+=8)
            {
                t.Add(new Number64(BitConverter.ToInt64(Buffer, i)));
            }
            return t.ToArray();
        }
        public static byte[] ToBuffer(Number64[] Source)
        {
            List<byte> r = new List<byte>();
            // Writes each raw value in the same byte order FromBuffer reads, so the two
            // round-trip.
            for (long i = 0; i < Source.Length; ++i) r.AddRange(BitConverter.GetBytes(Source[i].InternalData));
            return r.ToArray();
        }

        public static Number64[] Encode(string Source)
        {
            // Encode must be paired with Decode and EncodeUnicode with DecodeUnicode, since each
            // pair uses its own text encoding.
            var bd = Encoding.Default.GetBytes(Source);
            // Zero-pads to a multiple of eight so FromBuffer keeps the last bytes: 3 bytes become
            // 8 and one value.
            if(bd.Length%8!=0)
            {
                var fixLen = new byte[bd.Length + (8 - bd.Length % 8)];
                Buffer.BlockCopy(bd, 0, fixLen, 0, bd.Length);
                bd = fixLen;
            }
            return FromBuffer(bd);
        } 
        public static string Decode(Number64[] Source)
        {
            var bd = ToBuffer(Source);
            var str = Encoding.Default.GetString(bd);
            // Removing NUL drops the padding, but also any NUL characters the original string
            // held.
            str = str.Replace("\0", "");
            return str;
        }
        public static Number64[] EncodeUnicode(string Source)
        {
            // UTF-16 uses two bytes per char, so "abc" is 6 bytes padded to 8, one value.
            var bd = Encoding.Unicode.GetBytes(Source);
            if (bd.Length % 8 != 0)
            {
                var fixLen = new byte[bd.Length + (8 - bd.Length % 8)];
                Buffer.BlockCopy(bd, 0, fixLen, 0, bd.Length);
                bd = fixLen;
            }
            return FromBuffer(bd);
        }
        public static string DecodeUnicode(Number64[] Source)
        {
            var bd = ToBuffer(Source);
            var str = Encoding.Unicode.GetString(bd);
            str = str.Replace("\0", "");
            return str;
        }
        public Number64 AsNumber => this;
        public string AsString => ToString();
        /// <summary>
        /// Any nonzero raw value counts as true, even Epsilon.
        /// </summary>
        public bool AsBoolean => InternalData != 0;
        public MGroup AsGroup => new MGroup(this);
        /// <summary>
        /// Writes the decimal text after an (n) marker; Deserialize expects the text without that
        /// marker, since Parse would reject it and return Zero.
        /// </summary>
        public string Serialize() => $"(n){ToString()}";
        public static Number64 Deserialize(string data) => Parse(data);
        public IMemory Clone() => new Number64(InternalData);
        /// <summary>
        /// Compares the values themselves; any other type is compared through its AsNumber.
        /// </summary>
        public int CompareTo(IMemory m) => InternalData.CompareTo(m.AsNumber.InternalData);
    }
}
