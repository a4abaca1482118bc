/*
 * Checks Number64, a fixed-point number with seven decimal places: its arithmetic, behaviour on
 * zero divisors, comparisons and casts. It also covers bit operations on the raw scaled value and
 * saturation at MinValue and MaxValue. The remaining tests cover maths functions rounded and in
 * degrees, random ranges, and text packed eight bytes per number.
 */
using System.Collections.Generic;
using System.Linq;
using December;
using Xunit;

namespace December.Tests
{
    public class Number64Tests
    {
        [Fact]
        public void ArithmeticWorksOnFixedPointValues()
        {
            Number64 a = 7.5;
            Number64 b = 2;
            Assert.Equal((Number64)9.5, a + b);
            Assert.Equal((Number64)5.5, a - b);
            Assert.Equal((Number64)15, a * b);
            Assert.Equal((Number64)3.75, a / b);
            Assert.Equal((Number64)1.5, a % b);
            // The remainder keeps the dividend's sign, so -7.5 % 2 is -1.5; DevideInt drops the
            // fraction, so 7 / 2 gives 3.
            Assert.Equal((Number64)(-1.5), -a % b);
            Assert.Equal((Number64)3, Number64.DevideInt(7, 2));
            Assert.Equal((Number64)(-7.5), -a);
            // Division and remainder by zero give zero instead of throwing.
            Assert.Equal(Number64.Zero, a / 0);
            Assert.Equal(Number64.Zero, a % 0);
            Assert.Equal(Number64.Zero, Number64.DevideInt(a, 0));
            Assert.True(a > b && b < a && a >= 7.5 && b <= 2 && a != b && a == 7.5m && a != null);
            Assert.True(a.CompareTo(b) > 0 && b.CompareTo(a) < 0 && a.CompareTo((Number64)7.5) == 0);
            // Casts to integers truncate toward zero: 7.5 gives 7 and -7.5 gives -7.
            Assert.Equal(7, (int)a);
            Assert.Equal(-7L, (long)-a);
            Assert.Equal(7.5m, (decimal)a);
            Assert.Equal(7.5, (double)a);
            Assert.Equal((Number64)30000000000L, (Number64)30000000000.0);
            // Bit operators act on the raw value, in which 1 is 10000000. So 1 & 2 combines
            // 10000000 and 20000000, and ~0 is raw -1, the smallest step below zero.
            Assert.Equal(new Number64(10000000 & 20000000), (Number64)1 & 2);
            Assert.Equal(new Number64(10000000 | 20000000), (Number64)1 | 2);
            Assert.Equal(new Number64(10000000 ^ 30000000), (Number64)1 ^ 3);
            Assert.Equal(new Number64(-1), ~Number64.Zero);
            // Shifting the raw value doubles or halves the number.
            Assert.Equal((Number64)2, (Number64)1 << 1);
            Assert.Equal((Number64)0.5, (Number64)1 >> 1);
            Assert.Equal("7.5", a.ToString());
            Assert.Equal(a, Number64.Parse("7.5"));
            Assert.Equal((Number64)(-3.25), Number64.Parse("-3.25"));
            // Empty or non-numeric text parses as zero.
            Assert.Equal(Number64.Zero, Number64.Parse(""));
            Assert.Equal(Number64.Zero, Number64.Parse("seven"));
        }

        [Fact]
        public void ResultsBeyondTheRangeSaturate()
        {
            // Out-of-range results clamp to MaxValue or MinValue instead of wrapping: 1e15 and
            // 10^20 lie above the range, and Log of 0 gives MinValue.
            Assert.Equal(Number64.MaxValue, Number64.MaxValue + 1);
            Assert.Equal(Number64.MinValue, Number64.MinValue - 1);
            Assert.Equal(Number64.MaxValue, (Number64)long.MaxValue);
            Assert.Equal(Number64.MaxValue, (Number64)1e15);
            Assert.Equal(Number64.MinValue, Number64.Log(0, 2));
            Assert.Equal(Number64.MinValue, (Number64)(-100000000000000000000m));
            Assert.Equal(Number64.MaxValue, Number64.DevideInt(Number64.MaxValue, 0.5));
            Assert.Equal(Number64.MinValue, Number64.DevideInt(Number64.MaxValue, -0.5));
            Assert.Equal(Number64.MaxValue, Number64.Pow(10, 20));
            Assert.Equal(Number64.MinValue, Number64.Pow(-10, 21));
        }

        [Fact]
        public void ProductAndQuotientSaturateOnlyWhenTheResultLeavesTheRange()
        {
            // 300 and 400 are raw 3e9 and 4e9, whose product of 1.2e19 exceeds a long, yet 120000
            // is in range and must come back exact.
            Assert.Equal((Number64)120000, (Number64)300 * 400);
            Assert.Equal((Number64)400, new Vector3N64(400, 0, 0).Length());
            Assert.Equal(Number64.MaxValue, Number64.MaxValue * 2);
            Assert.Equal(Number64.MinValue, Number64.MinValue * Number64.MaxValue);
            Assert.Equal((Number64)10000, (Number64)100000 / 10);
            // Quotients are cut to seven places, so 1 / 3 is raw 3333333.
            Assert.Equal(new Number64(3333333), (Number64)1 / 3);
            Assert.Equal(Number64.MaxValue, Number64.MaxValue / 0.5);
            Assert.Equal(Number64.MinValue, Number64.MaxValue / -0.5);
        }

        [Fact]
        public void CompareToComparesTheValues()
        {
            Assert.True(((Number64)1.5).CompareTo((Number64)1) > 0);
            Assert.True(((Number64)0.5).CompareTo(Number64.Zero) > 0);
            Assert.True(((Number64)3000000000L).CompareTo(Number64.Zero) > 0);
            // A Number64 compares with text by the text's numeric value.
            Assert.True(((Number64)1).CompareTo(new MString("1.5")) < 0);
            Assert.Equal(0, ((Number64)2).CompareTo(new MString("2")));
            var list = new List<IMemory> { (Number64)1.5, (Number64)1.2, (Number64)1.9 };
            list.Sort((x, y) => ((Number64)x).CompareTo(y));
            Assert.Equal(new IMemory[] { (Number64)1.2, (Number64)1.5, (Number64)1.9 }, list);
        }

        [Fact]
        public void MathsFunctionsGiveRoundedResults()
        {
            Assert.Equal((Number64)3, Number64.Max(3, -4));
            Assert.Equal((Number64)(-4), Number64.Min(3, -4));
            Assert.Equal((Number64)5, Number64.Clamp(9, 0, 5));
            // When min is above max, the value comes back unchanged.
            Assert.Equal((Number64)9, Number64.Clamp(9, 5, 0));
            Assert.Equal((Number64)2.5, Number64.Abs(-2.5));
            Assert.Equal(-1m, (decimal)Number64.Sign(-5));
            Assert.Equal(1m, (decimal)Number64.Sign(0.25));
            Assert.Equal(0m, (decimal)Number64.Sign(0));
            // Floor goes toward negative infinity and Round to the nearest value, so -2.5 floors
            // to -3 and -2.6 rounds to -3.
            Assert.Equal((Number64)(-3), Number64.Floor(-2.5));
            Assert.Equal((Number64)3, Number64.Ceiling(2.1));
            Assert.Equal((Number64)(-3), Number64.Round(-2.6));
            Assert.Equal((Number64)1024, Number64.Pow(2, 10));
            // Cases with no real result give zero: a negative base with a fractional power, or the
            // root of -1.
            Assert.Equal(Number64.Zero, Number64.Pow(-8, 0.5));
            Assert.Equal((Number64)1.5, Number64.Sqrt(2.25));
            // Roots are rounded to four places and sines to five, which makes Sin(180) exactly 0.
            Assert.Equal((Number64)1.4142m, Number64.Sqrt(2));
            Assert.Equal(Number64.Zero, Number64.Sqrt(-1));
            Assert.Equal((Number64)3, Number64.Log(8, 2));
            Assert.Equal((Number64)0.5, Number64.Sin(30));
            Assert.Equal((Number64)0.70711m, Number64.Sin(45));
            Assert.Equal(Number64.Zero, Number64.Sin(180));
            Assert.Equal((Number64)0.5, Number64.Cos(60));
            Assert.Equal((Number64)1, Number64.Tan(45));
            // The tangent at odd multiples of 90 degrees gives 0 instead of an infinity.
            Assert.Equal(Number64.Zero, Number64.Tan(90));
            Assert.Equal(Number64.Zero, Number64.Tan(-270));
            // Inverse functions answer in degrees; ATan2 takes y first, and (1, -1) lies at 135.
            Assert.Equal((Number64)30, Number64.ASin(0.5));
            Assert.Equal((Number64)60, Number64.ACos(0.5));
            Assert.Equal((Number64)135, Number64.ATan2(1, -1));
            // The constants carry all seven places.
            Assert.Equal((Number64)3.1415927m, Number64.Pi());
            Assert.Equal((Number64)2.7182818m, Number64.E());
        }

        [Fact]
        public void RandomNumbersStayInTheirRanges()
        {
            // Rnd gives reals from 0 to 10 inclusive. Over 200 draws, RndInt(5) must hit every
            // integer from 0 to 4, and RndInt(0) gives 0.
            var reals = Enumerable.Range(0, 200).Select(i => Number64.Rnd(10)).ToList();
            var ints = Enumerable.Range(0, 200).Select(i => Number64.RndInt(5)).ToList();
            Assert.All(reals, r => Assert.InRange((decimal)r, 0m, 10m));
            Assert.True(reals.Distinct().Count() > 100);
            Assert.Equal(new[] { 0, 1, 2, 3, 4 }, ints.Select(i => (int)i).Distinct().OrderBy(i => i));
            Assert.Equal(Number64.Zero, Number64.RndInt(0));
        }

        [Fact]
        public void TextIsHeldAsNumbers()
        {
            // Text packs eight bytes per number, zero-padded: "hello" fills one number, "eight by"
            // exactly one, and empty text none.
            Number64[] hello = Number64.Encode("hello");
            Assert.Single(hello);
            Assert.Equal(new byte[] { 104, 101, 108, 108, 111, 0, 0, 0 }, Number64.ToBuffer(hello));
            Assert.Equal("hello", Number64.Decode(hello));
            Assert.Single(Number64.Encode("eight by"));
            Assert.Empty(Number64.Encode(""));
            // Two numbers are needed, since five characters at two bytes each make ten bytes.
            Number64[] unicode = Number64.EncodeUnicode("héllo");
            Assert.Equal(2, unicode.Length);
            Assert.Equal("héllo", Number64.DecodeUnicode(unicode));
            // Bytes are read little-endian with the first byte lowest, and a ninth byte short of a
            // full number is dropped.
            Assert.Equal(new[] { new Number64(0x0807060504030201) }, Number64.FromBuffer(new byte[] { 1, 2, 3, 4, 5, 6, 7, 8, 9 }));
            Assert.Equal("abc", MString.Decode(new MString("abc").Encode()).Data);
            Assert.Equal("日本", MString.DecodeUnicode(new MString("日本").EncodeUnicode()).Data);
        }
    }
}
