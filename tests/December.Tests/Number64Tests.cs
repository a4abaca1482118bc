using System.Collections.Generic;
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
            Assert.Equal((Number64)3, Number64.DevideInt(7, 2));
            Assert.Equal((Number64)(-7.5), -a);
            Assert.Equal(Number64.Zero, a / 0);
            Assert.Equal(Number64.MaxValue, Number64.MaxValue + 1);
            Assert.Equal(Number64.MinValue, Number64.MinValue - 1);
            Assert.True(a > b && b < a && a >= a && b <= a && a != b);
            Assert.Equal(7, (int)a);
            Assert.Equal(7.5m, (decimal)a);
            Assert.Equal("7.5", a.ToString());
            Assert.Equal(a, Number64.Parse("7.5"));
        }

        [Fact]
        public void ProductAndQuotientSaturateOnlyWhenTheResultLeavesTheRange()
        {
            Assert.Equal((Number64)120000, (Number64)300 * 400);
            Assert.Equal((Number64)(-120000), (Number64)(-300) * 400);
            Assert.Equal((Number64)400, new Vector3N64(400, 0, 0).Length());
            Assert.Equal(Number64.MaxValue, Number64.MaxValue * 2);
            Assert.Equal(Number64.MinValue, Number64.MinValue * Number64.MaxValue);
            Assert.Equal((Number64)10000, (Number64)100000 / 10);
            Assert.Equal((Number64)(-10000), (Number64)100000 / -10);
            Assert.Equal(new Number64(3333333), (Number64)1 / 3);
            Assert.Equal(Number64.MaxValue, Number64.MaxValue / 0.5);
            Assert.Equal(Number64.MinValue, Number64.MaxValue / -0.5);
        }

        [Fact]
        public void SignGivesWholeNumbers()
        {
            Assert.Equal(-1m, (decimal)Number64.Sign(-5));
            Assert.Equal(1m, (decimal)Number64.Sign(0.25));
            Assert.Equal(0m, (decimal)Number64.Sign(0));
        }

        [Fact]
        public void CompareToComparesTheValues()
        {
            Assert.True(((Number64)1.5).CompareTo((Number64)1) > 0);
            Assert.True(((Number64)0.5).CompareTo(Number64.Zero) > 0);
            Assert.True(((Number64)3000000000L).CompareTo(Number64.Zero) > 0);
            Assert.True(((Number64)1).CompareTo(new MString("1.5")) < 0);
            Assert.Equal(0, ((Number64)2).CompareTo(new MString("2")));
            var list = new List<IMemory> { (Number64)1.5, (Number64)1.2, (Number64)1.9 };
            list.Sort((x, y) => ((Number64)x).CompareTo(y));
            Assert.Equal(new IMemory[] { (Number64)1.2, (Number64)1.5, (Number64)1.9 }, list);
        }
    }
}
