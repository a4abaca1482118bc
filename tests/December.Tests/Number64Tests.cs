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
    }
}
