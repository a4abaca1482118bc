/*
 * A 4×4 transform matrix of Number64 values held in sixteen private fields and laid out for row
 * vectors: a point is multiplied as v * M, translation sits in the fourth row (M41–M43), and in a
 * product A * B the matrix A is applied first. Conversions to and from Unity's Matrix4x4 transpose
 * the layout, because Unity keeps translation in its fourth column, so converting in and back out
 * returns the same elements. Static factories build identity, translation, rotation, scaling and
 * reflection matrices. The Extract methods read translation, rotation and scale back out to drive
 * a Unity Transform. As an IMemory value the matrix also supports exact equality, hashing, cloning
 * and a "(m)"-tagged comma-separated text form.
 */
using System;
using System.Text;
using UnityEngine;

namespace December
{
    public class MatrixN64 : IMemory
    {
        /// <summary>
        /// Field MRC holds row R, column C. Rows 1–3 carry the transformed X, Y and Z axes and row
        /// 4 the translation, which matches how Cross multiplies a Vector3N64 by the matrix.
        /// </summary>
        Number64 M11;
        Number64 M12;
        Number64 M13;
        Number64 M14;
        Number64 M21;
        Number64 M22;
        Number64 M23;
        Number64 M24;
        Number64 M31;
        Number64 M32;
        Number64 M33;
        Number64 M34;
        Number64 M41;
        Number64 M42;
        Number64 M43;
        Number64 M44;

        /// <summary>
        /// Transposes while copying: Unity's mRC (row R, column C) lands in M(C+1)(R+1). Unity's
        /// translation column m03, m13, m23 therefore becomes M41, M42, M43; a Unity translation of
        /// 5 stored in m03 appears as M41 = 5.
        /// </summary>
        public static explicit operator MatrixN64(UnityEngine.Matrix4x4 m)
        {
            return new MatrixN64()
            {
                M11 = m.m00,
                M12 = m.m10,
                M13 = m.m20,
                M14 = m.m30,
                M21 = m.m01,
                M22 = m.m11,
                M23 = m.m21,
                M24 = m.m31,
                M31 = m.m02,
                M32 = m.m12,
                M33 = m.m22,
                M34 = m.m32,
                M41 = m.m03,
                M42 = m.m13,
                M43 = m.m23,
                M44 = m.m33
            };
        }

        /// <summary>
        /// Zero-based [row, column] copy, so m[3, 0] is M41, the X translation.
        /// </summary>
        public Number64[,] ToArray()
        {
            Number64[,] m = new Number64[4, 4];
            m[0, 0] = M11;
            m[0, 1] = M12;
            m[0, 2] = M13;
            m[0, 3] = M14;
            m[1, 0] = M21;
            m[1, 1] = M22;
            m[1, 2] = M23;
            m[1, 3] = M24;
            m[2, 0] = M31;
            m[2, 1] = M32;
            m[2, 2] = M33;
            m[2, 3] = M34;
            m[3, 0] = M41;
            m[3, 1] = M42;
            m[3, 2] = M43;
            m[3, 3] = M44;
            return m;
        }

        /// <summary>
        /// Null equals only null. Elements are compared exactly, with no tolerance.
        /// </summary>
        public static bool operator ==(MatrixN64 a, MatrixN64 b)
        {
            if (a is null || b is null) return a is null && b is null;
            return
                a.M11 == b.M11 &&
                a.M12 == b.M12 &&
                a.M13 == b.M13 &&
                a.M14 == b.M14 &&
                a.M21 == b.M21 &&
                a.M22 == b.M22 &&
                a.M23 == b.M23 &&
                a.M24 == b.M24 &&
                a.M31 == b.M31 &&
                a.M32 == b.M32 &&
                a.M33 == b.M33 &&
                a.M34 == b.M34 &&
                a.M41 == b.M41 &&
                a.M42 == b.M42 &&
                a.M43 == b.M43 &&
                a.M44 == b.M44;
        }

        public static bool operator !=(MatrixN64 a, MatrixN64 b)
        {
            return !(a == b);
        }

        /// <summary>
        /// Returns the first three entries of row 0, 1 or 2, the transformed X, Y or Z axis. Any
        /// other index, including 3 (the translation row), yields Vector3N64.Zero instead of
        /// throwing.
        /// </summary>
        public Vector3N64 GetRow(int Index)
        {
            switch(Index)
            {
                case 0:
                    return new Vector3N64(M11, M12, M13);
                case 1:
                    return new Vector3N64(M21, M22, M23);
                case 2:
                    return new Vector3N64(M31, M32, M33);
            }
            return Vector3N64.Zero;
        }

        /// <summary>
        /// Inverse of the Matrix4x4 conversion above: it transposes back, so a Unity matrix
        /// converted in and out again keeps all sixteen values.
        /// </summary>
        public static explicit operator UnityEngine.Matrix4x4(MatrixN64 mn64)
        {
            return new UnityEngine.Matrix4x4()
            {
                m00 = mn64.M11,
                m10 = mn64.M12,
                m20 = mn64.M13,
                m30 = mn64.M14,
                m01 = mn64.M21,
                m11 = mn64.M22,
                m21 = mn64.M23,
                m31 = mn64.M24,
                m02 = mn64.M31,
                m12 = mn64.M32,
                m22 = mn64.M33,
                m32 = mn64.M34,
                m03 = mn64.M41,
                m13 = mn64.M42,
                m23 = mn64.M43,
                m33 = mn64.M44
            };
        }

        public static MatrixN64 Identity()
        {
            return new MatrixN64()
            {
                M11 = 1,
                M12 = 0,
                M13 = 0,
                M14 = 0,
                M21 = 0,
                M22 = 1,
                M23 = 0,
                M24 = 0,
                M31 = 0,
                M32 = 0,
                M33 = 1,
                M34 = 0,
                M41 = 0,
                M42 = 0,
                M43 = 0,
                M44 = 1,
            };
        }

        /// <summary>
        /// Translation goes in the fourth row because Cross adds M41–M43 to every point: (0, 0, 0)
        /// * Translate((1, 2, 3)) gives (1, 2, 3). CrossCoordinate skips that row, so directions
        /// are not moved.
        /// </summary>
        public static MatrixN64 Translate(Vector3N64 v)
        {
            return new MatrixN64()
            {
                M11 = 1,
                M12 = 0,
                M13 = 0,
                M14 = 0,
                M21 = 0,
                M22 = 1,
                M23 = 0,
                M24 = 0,
                M31 = 0,
                M32 = 0,
                M33 = 1,
                M34 = 0,
                M41 = v.X,
                M42 = v.Y,
                M43 = v.Z,
                M44 = 1,
            };
        }

        /// <summary>
        /// The angle is passed unchanged to Number64.Cos and Sin. With Cos = 0 and Sin = 1, the row
        /// vector (0, 1, 0) maps to (0, 0, 1), so Y turns toward Z while X is untouched.
        /// </summary>
        public static MatrixN64 RotationX(Number64 degree)
        {
            return new MatrixN64()
            {
                M11 = 1,
                M12 = 0,
                M13 = 0,
                M14 = 0,
                M21 = 0,
                M22 = Number64.Cos(degree),
                M23 = Number64.Sin(degree),
                M24 = 0,
                M31 = 0,
                M32 = -Number64.Sin(degree),
                M33 = Number64.Cos(degree),
                M34 = 0,
                M41 = 0,
                M42 = 0,
                M43 = 0,
                M44 = 1
            };
        }

        /// <summary>
        /// With Cos = 0 and Sin = 1, (0, 0, 1) maps to (1, 0, 0) and (1, 0, 0) maps to (0, 0, −1).
        /// Z turns toward X, the same cyclic sense as RotationX (Y toward Z) and RotationZ (X
        /// toward Y).
        /// </summary>
        public static MatrixN64 RotationY(Number64 degree)
        {
            return new MatrixN64()
            {
                M11 = Number64.Cos(degree),
                M12 = 0,
                M13 = -Number64.Sin(degree),
                M14 = 0,
                M21 = 0,
                M22 = 1,
                M23 = 0,
                M24 = 0,
                M31 = Number64.Sin(degree),
                M32 = 0,
                M33 = Number64.Cos(degree),
                M34 = 0,
                M41 = 0,
                M42 = 0,
                M43 = 0,
                M44 = 1
            };
        }

        /// <summary>
        /// With Cos = 0 and Sin = 1, (1, 0, 0) maps to (0, 1, 0) and (0, 1, 0) maps to (−1, 0, 0);
        /// Z is untouched.
        /// </summary>
        public static MatrixN64 RotationZ(Number64 degree)
        {
            return new MatrixN64()
            {
                M11 = Number64.Cos(degree),
                M12 = Number64.Sin(degree),
                M13 = 0,
                M14 = 0,
                M21 = -Number64.Sin(degree),
                M22 = Number64.Cos(degree),
                M23 = 0,
                M24 = 0,
                M31 = 0,
                M32 = 0,
                M33 = 1,
                M34 = 0,
                M41 = 0,
                M42 = 0,
                M43 = 0,
                M44 = 1
            };
        }

        /// <summary>
        /// Axis-angle rotation built from c = Cos, s = Sin and the terms axis_i * axis_j * (1 − c),
        /// laid out for row vectors. The axis is not normalised, so it must have length 1 for the
        /// result to be a pure rotation. With axis (1, 0, 0), every entry reduces to the one
        /// RotationX gives.
        /// </summary>
        public static MatrixN64 RotationAxis(Vector3N64 axis, Number64 degree)
        {
            return new MatrixN64()
            {
                M11 = axis.X * axis.X * (1 - Number64.Cos(degree)) + Number64.Cos(degree),
                M12 = axis.X * axis.Y * (1 - Number64.Cos(degree)) + axis.Z * Number64.Sin(degree),
                M13 = axis.X * axis.Z * (1 - Number64.Cos(degree)) - axis.Y * Number64.Sin(degree),
                M14 = 0,
                M21 = axis.X * axis.Y * (1 - Number64.Cos(degree)) - axis.Z * Number64.Sin(degree),
                M22 = axis.Y * axis.Y * (1 - Number64.Cos(degree)) + Number64.Cos(degree),
                M23 = axis.Y * axis.Z * (1 - Number64.Cos(degree)) + axis.X * Number64.Sin(degree),
                M24 = 0,
                M31 = axis.X * axis.Z * (1 - Number64.Cos(degree)) + axis.Y * Number64.Sin(degree),
                M32 = axis.Y * axis.Z * (1 - Number64.Cos(degree)) - axis.X * Number64.Sin(degree),
                M33 = axis.Z * axis.Z * (1 - Number64.Cos(degree)) + Number64.Cos(degree),
                M34 = 0,
                M41 = 0,
                M42 = 0,
                M43 = 0,
                M44 = 1
            };
        }

        /// <summary>
        /// Diagonal scale: a zero component collapses that axis and a negative one mirrors it.
        /// </summary>
        public static MatrixN64 Scaling(Vector3N64 v)
        {
            return new MatrixN64()
            {
                M11 = v.X,
                M12 = 0,
                M13 = 0,
                M14 = 0,
                M21 = 0,
                M22 = v.Y,
                M23 = 0,
                M24 = 0,
                M31 = 0,
                M32 = 0,
                M33 = v.Z,
                M34 = 0,
                M41 = 0,
                M42 = 0,
                M43 = 0,
                M44 = 1
            };
        }

        /// <summary>
        /// Reflection across the plane through the origin with normal n, built as I − 2·n·nᵀ. The
        /// normal must have length 1. Example: n = (1, 0, 0) gives M11 = −1 and leaves every other
        /// entry as in the identity, so only X is negated.
        /// </summary>
        public static MatrixN64 Mirror(Vector3N64 n)
        {
            return new MatrixN64()
            {
                M11 = 1 - 2 * n.X * n.X,
                M12 = -2 * n.X * n.Y,
                M13 = -2 * n.X * n.Z,
                M14 = 0,
                M21 = -2 * n.X * n.Y,
                M22 = 1 - 2 * n.Y * n.Y,
                M23 = -2 * n.Y * n.Z,
                M24 = 0,
                M31 = -2 * n.X * n.Z,
                M32 = -2 * n.Z * n.Y,
                M33 = 1 - 2 * n.Z * n.Z,
                M34 = 0,
                M41 = 0,
                M42 = 0,
                M43 = 0,
                M44 = 1,
            };
        }

        /// <summary>
        /// Returns a new matrix; the argument is not modified.
        /// </summary>
        public static MatrixN64 Transpose(MatrixN64 m)
        {
            return new MatrixN64()
            {
                M11 = m.M11,
                M12 = m.M21,
                M13 = m.M31,
                M14 = m.M41,
                M21 = m.M12,
                M22 = m.M22,
                M23 = m.M32,
                M24 = m.M42,
                M31 = m.M13,
                M32 = m.M23,
                M33 = m.M33,
                M34 = m.M43,
                M41 = m.M14,
                M42 = m.M24,
                M43 = m.M34,
                M44 = m.M44,
            };
        }

        public static MatrixN64 operator *(MatrixN64 ma, MatrixN64 mb)
        {
            return Cross(ma, mb);
        }

        public static Vector3N64 operator *(Vector3N64 v, MatrixN64 m)
        {
            return Cross(v, m);
        }

        /// <summary>
        /// Standard product: each entry is the dot product of a row of ma with a column of mb.
        /// Under the row-vector layout, v * (ma * mb) equals (v * ma) * mb, so ma acts first.
        /// Scaling(s) * Translate(t) scales a point and then moves it, while the swapped order also
        /// scales the offset t.
        /// </summary>
        public static MatrixN64 Cross(MatrixN64 ma, MatrixN64 mb)
        {
            return new MatrixN64()
            {
                M11 = ma.M11 * mb.M11 + ma.M12 * mb.M21 + ma.M13 * mb.M31 + ma.M14 * mb.M41,
                M12 = ma.M11 * mb.M12 + ma.M12 * mb.M22 + ma.M13 * mb.M32 + ma.M14 * mb.M42,
                M13 = ma.M11 * mb.M13 + ma.M12 * mb.M23 + ma.M13 * mb.M33 + ma.M14 * mb.M43,
                M14 = ma.M11 * mb.M14 + ma.M12 * mb.M24 + ma.M13 * mb.M34 + ma.M14 * mb.M44,

                M21 = ma.M21 * mb.M11 + ma.M22 * mb.M21 + ma.M23 * mb.M31 + ma.M24 * mb.M41,
                M22 = ma.M21 * mb.M12 + ma.M22 * mb.M22 + ma.M23 * mb.M32 + ma.M24 * mb.M42,
                M23 = ma.M21 * mb.M13 + ma.M22 * mb.M23 + ma.M23 * mb.M33 + ma.M24 * mb.M43,
                M24 = ma.M21 * mb.M14 + ma.M22 * mb.M24 + ma.M23 * mb.M34 + ma.M24 * mb.M44,

                M31 = ma.M31 * mb.M11 + ma.M32 * mb.M21 + ma.M33 * mb.M31 + ma.M34 * mb.M41,
                M32 = ma.M31 * mb.M12 + ma.M32 * mb.M22 + ma.M33 * mb.M32 + ma.M34 * mb.M42,
                M33 = ma.M31 * mb.M13 + ma.M32 * mb.M23 + ma.M33 * mb.M33 + ma.M34 * mb.M43,
                M34 = ma.M31 * mb.M14 + ma.M32 * mb.M24 + ma.M33 * mb.M34 + ma.M34 * mb.M44,

                M41 = ma.M41 * mb.M11 + ma.M42 * mb.M21 + ma.M43 * mb.M31 + ma.M44 * mb.M41,
                M42 = ma.M41 * mb.M12 + ma.M42 * mb.M22 + ma.M43 * mb.M32 + ma.M44 * mb.M42,
                M43 = ma.M41 * mb.M13 + ma.M42 * mb.M23 + ma.M43 * mb.M33 + ma.M44 * mb.M43,
                M44 = ma.M41 * mb.M14 + ma.M42 * mb.M24 + ma.M43 * mb.M34 + ma.M44 * mb.M44,
            };
        }

        /// <summary>
        /// Treats v as the point (X, Y, Z, 1): it adds the translation row M41–M43 and ignores the
        /// fourth column, so there is no perspective divide. Example: (1, 1, 1) * Scaling((2, 2,
        /// 2)) gives (2, 2, 2).
        /// </summary>
        public static Vector3N64 Cross(Vector3N64 v, MatrixN64 m)
        {
            return new Vector3N64(
                v.X * m.M11 + v.Y * m.M21 + v.Z * m.M31 + m.M41,
                v.X * m.M12 + v.Y * m.M22 + v.Z * m.M32 + m.M42,
                v.X * m.M13 + v.Y * m.M23 + v.Z * m.M33 + m.M43);
        }

        /// <summary>
        /// Same sums as Cross with an implicit fourth component of 0, so translation is dropped.
        /// Suited to directions and normals.
        /// </summary>
        public static Vector3N64 CrossCoordinate(Vector3N64 v, MatrixN64 m)
        {
            return new Vector3N64(
                v.X * m.M11 + v.Y * m.M21 + v.Z * m.M31,
                v.X * m.M12 + v.Y * m.M22 + v.Z * m.M32,
                v.X * m.M13 + v.Y * m.M23 + v.Z * m.M33);
        }

        /// <summary>
        /// Reads the fourth row, where Translate stores its vector.
        /// </summary>
        public Vector3N64 ExtractTranslate()
        {
            return new Vector3N64(M41, M42, M43);
        }

        /// <summary>
        /// Row 2 (the transformed Z axis) serves as forward and row 1 (the transformed Y axis) as
        /// up for Quaternion.LookRotation; row 0 is not consulted. The rows are passed in without
        /// normalising them first.
        /// </summary>
        public Quaternion ExtractRotation()
        {
            Vector3N64 f = GetRow(2);
            Vector3N64 u = GetRow(1);
            return Quaternion.LookRotation(f, u);
        }

        /// <summary>
        /// Each component is the length of one axis row. Scaling((2, 3, 4)) * RotationY(a) still
        /// yields (2, 3, 4), because the product's row i is s_i times a rotation row of length 1.
        /// </summary>
        public Vector3N64 ExtractScaling()
        {
            return new Vector3N64(
                    GetRow(0).Length(),
                    GetRow(1).Length(),
                    GetRow(2).Length());
        }

        /// <summary>
        /// Writes local position, rotation and scale, so the matrix is read relative to the
        /// Transform's parent. Only translation, rotation and scale carry over; a Transform has no
        /// slot for shear.
        /// </summary>
        public void ExtractToTransform(Transform tr)
        {
            Vector3N64 t = ExtractTranslate();
            Quaternion q = ExtractRotation();
            Vector3N64 s = ExtractScaling();
            tr.localPosition = t;
            tr.localRotation = q;
            tr.localScale = s;
        }

        public override string ToString() => $"(变换矩阵)[{M11}, {M12}, {M13}, {M14} | {M21}, {M22}, {M23}, {M24} | {M31}, {M32}, {M33}, {M34} | {M41}, {M42}, {M43}, {M44}]";
        /// <summary>
        /// The number view reports only M11. The boolean view is true for any matrix that differs
        /// from the identity, since == compares without tolerance.
        /// </summary>
        public Number64 AsNumber => M11;
        public string AsString => ToString();
        public bool AsBoolean => this != Identity();
        public override bool Equals(object obj)
        {
            if (obj is MatrixN64 mn64)
                return this == mn64;
            else
                return false;
        }
        /// <summary>
        /// Copies the 8 bytes of each element's InternalData, in field order, into a 128-byte
        /// buffer and folds it into 4 bytes: output byte i is the XOR of bytes i, i + 4, i + 8, …,
        /// 124, which is 32 bytes each. Equal InternalData always gives an equal hash. The byte
        /// order follows the machine's endianness through BitConverter.
        /// </summary>
        public override int GetHashCode()
        {
            byte[] bytes = new byte[128];

            Buffer.BlockCopy(BitConverter.GetBytes(M11.InternalData), 0, bytes, 0, 8);
            Buffer.BlockCopy(BitConverter.GetBytes(M12.InternalData), 0, bytes, 8, 8);
            Buffer.BlockCopy(BitConverter.GetBytes(M13.InternalData), 0, bytes, 16, 8);
            Buffer.BlockCopy(BitConverter.GetBytes(M14.InternalData), 0, bytes, 24, 8);
            Buffer.BlockCopy(BitConverter.GetBytes(M21.InternalData), 0, bytes, 32, 8);
            Buffer.BlockCopy(BitConverter.GetBytes(M22.InternalData), 0, bytes, 40, 8);
            Buffer.BlockCopy(BitConverter.GetBytes(M23.InternalData), 0, bytes, 48, 8);
            Buffer.BlockCopy(BitConverter.GetBytes(M24.InternalData), 0, bytes, 56, 8);
            Buffer.BlockCopy(BitConverter.GetBytes(M31.InternalData), 0, bytes, 64, 8);
            Buffer.BlockCopy(BitConverter.GetBytes(M32.InternalData), 0, bytes, 72, 8);
            Buffer.BlockCopy(BitConverter.GetBytes(M33.InternalData), 0, bytes, 80, 8);
            Buffer.BlockCopy(BitConverter.GetBytes(M34.InternalData), 0, bytes, 88, 8);
            Buffer.BlockCopy(BitConverter.GetBytes(M41.InternalData), 0, bytes, 96, 8);
            Buffer.BlockCopy(BitConverter.GetBytes(M42.InternalData), 0, bytes, 104, 8);
            Buffer.BlockCopy(BitConverter.GetBytes(M43.InternalData), 0, bytes, 112, 8);
            Buffer.BlockCopy(BitConverter.GetBytes(M44.InternalData), 0, bytes, 120, 8);

            byte[] c = new byte[4];
            for (int i = 0; i < 4; i++)
            {
                int hash = bytes[i];
                for (int j = i + 4; j < 128; j += 4)
                    hash ^= bytes[j];
                c[i] = (byte)hash;
            }
            return BitConverter.ToInt32(c, 0);
        }
        public MGroup AsGroup => new MGroup(this);

        /// <summary>
        /// Writes the "(m)" tag and then the sixteen elements row by row, comma separated, in the
        /// order Deserialize reads them.
        /// </summary>
        public string Serialize() => $"(m){M11},{M12},{M13},{M14},{M21},{M22},{M23},{M24},{M31},{M32},{M33},{M34},{M41},{M42},{M43},{M44}";

        /// <summary>
        /// Expects only the sixteen comma-separated values, without the "(m)" tag. Fewer than
        /// sixteen fields throws IndexOutOfRangeException, and fields past the sixteenth are
        /// ignored.
        /// </summary>
        public static MatrixN64 Deserialize(string data)
        {
            string[] d = data.Split(',');
            return new MatrixN64()
            {
                M11 = Number64.Parse(d[0]),
                M12 = Number64.Parse(d[1]),
                M13 = Number64.Parse(d[2]),
                M14 = Number64.Parse(d[3]),
                M21 = Number64.Parse(d[4]),
                M22 = Number64.Parse(d[5]),
                M23 = Number64.Parse(d[6]),
                M24 = Number64.Parse(d[7]),
                M31 = Number64.Parse(d[8]),
                M32 = Number64.Parse(d[9]),
                M33 = Number64.Parse(d[10]),
                M34 = Number64.Parse(d[11]),
                M41 = Number64.Parse(d[12]),
                M42 = Number64.Parse(d[13]),
                M43 = Number64.Parse(d[14]),
                M44 = Number64.Parse(d[15])
            };
        }

        /// <summary>
        /// Builds a separate MatrixN64 with the same sixteen elements.
        /// </summary>
        public IMemory Clone()
        {
            MatrixN64 m = new MatrixN64();
            m.M11 = M11;
            m.M12 = M12;
            m.M13 = M13;
            m.M14 = M14;
            m.M21 = M21;
            m.M22 = M22;
            m.M23 = M23;
            m.M24 = M24;
            m.M31 = M31;
            m.M32 = M32;
            m.M33 = M33;
            m.M34 = M34;
            m.M41 = M41;
            m.M42 = M42;
            m.M43 = M43;
            m.M44 = M44;
            return m;
        }
    }
}
