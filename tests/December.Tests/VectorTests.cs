/*
 * Checks Vector2N64 and Vector3N64: arithmetic, length, normalising, dot and cross products,
 * distances and equality. It also checks hashing, the direction constants and the casts to and
 * from Unity's Vector2 and Vector3.
 */
using December;
using UnityEngine;
using Xunit;

namespace December.Tests
{
    public class VectorTests
    {
        [Fact]
        public void Vector2N64Arithmetic()
        {
            var a = new Vector2N64(1, 2);
            var b = new Vector2N64(3, 4);
            Assert.Equal(new Vector2N64(4, 6), a + b);
            Assert.Equal(new Vector2N64(2, 2), b - a);
            Assert.Equal(new Vector2N64(-1, -2), -a);
            Assert.Equal(new Vector2N64(2, 4), a * 2);
            // Multiplying two 2D vectors works like complex numbers: (1 + 2i)(3 + 4i) = 3 + 10i +
            // 8i² = -5 + 10i.
            Assert.Equal(new Vector2N64(-5, 10), a * b);
            Assert.Equal(new Vector2N64(1.5, 2), b / 2);
            Assert.Equal((Number64)5, b.Length());
            Assert.Equal((Number64)25, b.LengthSquard());
            // (3, 4) has length 5, giving (0.6, 0.8); a zero vector stays zero rather than
            // dividing by zero.
            Assert.Equal(new Vector2N64(0.6, 0.8), b.Normalize());
            Assert.Equal(Vector2N64.Zero, Vector2N64.Zero.Normalize());
            Assert.Equal((Number64)11, Vector2N64.Dot(a, b));
            // The 2D cross product is a scalar: 1 × 4 - 2 × 3 = -2.
            Assert.Equal((Number64)(-2), Vector2N64.Cross(a, b));
            Assert.Equal((Number64)5, Vector2N64.Distance(Vector2N64.Zero, b));
            // (1, 2) and (3, 4) differ by (2, 2), whose squared length is 8.
            Assert.Equal((Number64)8, Vector2N64.DistanceSquard(a, b));
            // Equals is false against a Vector3N64 even when x and y match and z is 0.
            Assert.True(a == new Vector2N64(1, 2) && a != new Vector2N64(2, 1) && a != null && !(null == a) && !a.Equals(new Vector3N64(1, 2, 0)));
            Assert.Equal(a.GetHashCode(), new Vector2N64(1, 2).GetHashCode());
            Assert.NotEqual(a.GetHashCode(), b.GetHashCode());
            Assert.True(Vector2N64.Left + Vector2N64.Right == Vector2N64.Zero && Vector2N64.Up == -Vector2N64.Down);
            Assert.Equal(new Vector2N64(1, 0), Vector2N64.Right);
            Assert.Equal(new Vector2N64(0, 1), Vector2N64.Up);
            // The cast to the Unity type is implicit; the cast back is explicit.
            Vector2 unity = a;
            Assert.Equal((1f, 2f), (unity.x, unity.y));
            Assert.Equal(new Vector2N64(0.5, -2), (Vector2N64)new Vector2(0.5f, -2));
        }

        [Fact]
        public void Vector3N64Arithmetic()
        {
            var a = new Vector3N64(1, 2, 2);
            var b = new Vector3N64(3, 0, 4);
            Assert.Equal(new Vector3N64(4, 2, 6), a + b);
            Assert.Equal(new Vector3N64(2, -2, 2), b - a);
            Assert.Equal(new Vector3N64(-1, -2, -2), -a);
            Assert.Equal(new Vector3N64(2, 4, 4), a * 2);
            Assert.Equal(new Vector3N64(1.5, 0, 2), b / 2);
            // √(1 + 4 + 4) = 3.
            Assert.Equal((Number64)3, a.Length());
            Assert.Equal((Number64)9, a.LengthSquard());
            Assert.Equal(new Vector3N64(0.6, 0, 0.8), b.Normalize());
            Assert.Equal((Number64)11, Vector3N64.Dot(a, b));
            // (1, 0, 0) × (0, 1, 0) = (0, 0, 1), which is Forward here.
            Assert.Equal(Vector3N64.Forward, Vector3N64.Cross(Vector3N64.Right, Vector3N64.Up));
            // (2·4 - 2·0, 2·3 - 1·4, 1·0 - 2·3) = (8, 2, -6).
            Assert.Equal(new Vector3N64(8, 2, -6), Vector3N64.Cross(a, b));
            Assert.Equal((Number64)5, Vector3N64.Distance(Vector3N64.Zero, b));
            // b - a = (2, -2, 2), whose squared length is 4 + 4 + 4 = 12.
            Assert.Equal((Number64)12, Vector3N64.DistanceSquard(a, b));
            Assert.True(a == new Vector3N64(1, 2, 2) && a != new Vector3N64(2, 2, 1) && a != null && !(null == a) && !a.Equals(null));
            Assert.Equal(a.GetHashCode(), new Vector3N64(1, 2, 2).GetHashCode());
            Assert.NotEqual(a.GetHashCode(), b.GetHashCode());
            Assert.True(Vector3N64.Forward == -Vector3N64.Backward && Vector3N64.Left == -Vector3N64.Right && Vector3N64.Up == -Vector3N64.Down);
            Assert.Equal(new Vector3N64(0, 0, 1), Vector3N64.Forward);
            Assert.Equal(new Vector3N64(0, -1, 0), Vector3N64.Down);
            Vector3 unity = a;
            Assert.Equal((1f, 2f, 2f), (unity.x, unity.y, unity.z));
            Assert.Equal(new Vector3N64(0.5, -2, 3), (Vector3N64)new Vector3(0.5f, -2, 3));
        }
    }
}
