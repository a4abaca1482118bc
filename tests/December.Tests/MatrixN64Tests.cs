/*
 * Checks MatrixN64 as row-vector transforms of points and directions under translation, scaling,
 * rotation and mirroring. It also checks composition order, transposing, equality and hashing. The
 * second test decomposes a matrix into a Transform and casts it to and from Matrix4x4.
 */
using System;
using System.Linq;
using December;
using UnityEngine;
using Xunit;

namespace December.Tests
{
    public class MatrixN64Tests
    {
        [Fact]
        public void MatricesTransformPointsAndDirections()
        {
            var move = MatrixN64.Translate(new Vector3N64(1, 2, 3));
            var scale = MatrixN64.Scaling(new Vector3N64(2, 3, 4));
            var one = new Vector3N64(1, 1, 1);
            // A point picks up the translation, while CrossCoordinate treats the vector as a
            // direction and leaves it unmoved.
            Assert.Equal(new Vector3N64(1, 2, 3), Vector3N64.Zero * move);
            Assert.Equal(new Vector3N64(1, 0, 0), MatrixN64.CrossCoordinate(Vector3N64.Right, move));
            Assert.Equal(new Vector3N64(2, 3, 4), one * scale);
            // Angles are in degrees. A 90 degree turn about X takes Up to Forward, about Y it
            // takes Right to Backward, and about Z it takes Right to Up.
            Assert.Equal(Vector3N64.Forward, MatrixN64.Cross(Vector3N64.Up, MatrixN64.RotationX(90)));
            Assert.Equal(Vector3N64.Backward, Vector3N64.Right * MatrixN64.RotationY(90));
            Assert.Equal(Vector3N64.Up, Vector3N64.Right * MatrixN64.RotationZ(90));
            Assert.Equal(MatrixN64.RotationX(90), MatrixN64.RotationAxis(Vector3N64.Right, 90));
            Assert.Equal(MatrixN64.RotationY(90), MatrixN64.RotationAxis(Vector3N64.Up, 90));
            Assert.Equal(MatrixN64.RotationZ(30), MatrixN64.RotationAxis(Vector3N64.Forward, 30));
            Assert.Equal(new Vector3N64(-1, 2, 3), new Vector3N64(1, 2, 3) * MatrixN64.Mirror(Vector3N64.Right));
            // Both a * b and Cross(a, b) apply a first. Scaling then moving gives (2, 2, 2) + (1,
            // 2, 3) = (3, 4, 5); moving then scaling gives (2, 3, 4) * 2 = (4, 6, 8).
            Assert.Equal(new Vector3N64(3, 4, 5), one * (MatrixN64.Scaling(new Vector3N64(2, 2, 2)) * move));
            Assert.Equal(new Vector3N64(4, 6, 8), one * MatrixN64.Cross(move, MatrixN64.Scaling(new Vector3N64(2, 2, 2))));
            Assert.Equal(move, MatrixN64.Identity() * move);

            Number64[,] array = MatrixN64.Transpose(move).ToArray();
            // After transposing, 1, 2, 3 sit in the last column and entry [3, 0] is 0, so in move
            // the translation lies along the bottom row.
            Assert.Equal(new Number64[] { 1, 2, 3, 0 }, new[] { array[0, 3], array[1, 3], array[2, 3], array[3, 0] });
            Assert.Equal(move, MatrixN64.Transpose(MatrixN64.Transpose(move)));
            Assert.Equal(new Vector3N64(0, 3, 0), scale.GetRow(1));
            Assert.Equal(Vector3N64.Zero, move.GetRow(3));
            Assert.True(move == (MatrixN64)move.Clone() && move != scale && move != null && !move.Equals(move.AsNumber));
            Assert.Equal(move.GetHashCode(), move.Clone().GetHashCode());
            Assert.NotEqual(move.GetHashCode(), scale.GetHashCode());
            // AsBoolean is false for the identity and true for a translation.
            Assert.False(MatrixN64.Identity().AsBoolean);
            Assert.True(move.AsBoolean);
        }

        [Fact]
        public void MatricesDecomposeForUnity()
        {
            // Scales by (2, 3, 4), turns a quarter about Y, then moves to (1, 2, 3).
            var matrix = MatrixN64.Scaling(new Vector3N64(2, 3, 4)) * MatrixN64.RotationY(90) * MatrixN64.Translate(new Vector3N64(1, 2, 3));
            var transform = new Transform();
            matrix.ExtractToTransform(transform);
            Assert.Equal(new Vector3N64(1, 2, 3), (Vector3N64)transform.localPosition);
            Assert.Equal(new Vector3N64(2, 3, 4), (Vector3N64)transform.localScale);
            Quaternion q = transform.localRotation;
            // A 90 degree turn about Y is (0, sin 45°, 0, cos 45°), about 0.7071 in y and w.
            Assert.Equal(new[] { 0, 0.7071, 0, 0.7071 }, new[] { q.x, q.y, q.z, q.w }.Select(f => Math.Round(f, 4)));
            Quaternion identity = MatrixN64.Identity().ExtractRotation();
            Assert.Equal((0f, 0f, 0f, 1f), (identity.x, identity.y, identity.z, identity.w));
            // Scaling is read back as axis lengths, so a mirrored axis comes back positive.
            Assert.Equal(new Vector3N64(2, 1, 1), MatrixN64.Scaling(new Vector3N64(-2, 1, 1)).ExtractScaling());
            Assert.Equal(new Vector3N64(1, 2, 3), matrix.ExtractTranslate());

            var unity = (Matrix4x4)matrix;
            // Matrix4x4 uses column vectors, so the translation lands in column 3 and the turned
            // scale shows as m20 = -2 and m02 = 4; casting back restores the same matrix.
            Assert.Equal((1f, 2f, 3f, 1f), (unity.m03, unity.m13, unity.m23, unity.m33));
            Assert.Equal((0f, -2f, 4f), (unity.m00, unity.m20, unity.m02));
            Assert.Equal(matrix, (MatrixN64)unity);
        }
    }
}
