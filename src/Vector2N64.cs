/*
 * Holds a two-component fixed-point vector as the first two entries of its inherited group, read
 * and written through X and Y. Every operator builds a new vector from Number64 arithmetic, so
 * operands stay unchanged and components saturate on overflow as Number64 does. Conversion to
 * Unity's Vector2 passes through float and loses precision beyond it, and conversion from it
 * rounds each component to seven decimals.
 */
using System;
using System.Text;
using UnityEngine;

namespace December {
    public class Vector2N64 : MGroup
    {
        /// <summary>
        /// The setter writes back into the group's first slot, so group views see the change.
        /// </summary>
        public Number64 X { get => this[0].AsNumber; set => this[0] = value; }
        public Number64 Y { get => this[1].AsNumber; set => this[1] = value; }
        public Vector2N64(Number64 vx, Number64 vy)
        {
            MTL.Add(vx);
            MTL.Add(vy);
        }
        public static implicit operator Vector2(Vector2N64 nv2) => new Vector2(nv2.X, nv2.Y);
        public static implicit operator Vector2N64(Vector2 v2) => new Vector2N64(v2.x, v2.y);

        /// <summary>
        /// Compares component by component; null equals only null.
        /// </summary>
        public static bool operator == (Vector2N64 nv2a, Vector2N64 nv2b) => nv2a is null ? nv2b is null : !(nv2b is null) && nv2a.X == nv2b.X && nv2a.Y == nv2b.Y;
        public static bool operator != (Vector2N64 nv2a, Vector2N64 nv2b) => !(nv2a == nv2b);
        public override bool Equals(object obj)
        {
            if (obj is Vector2N64 v2)
            {
                return X == v2.X && Y == v2.Y;
            }
            else return false;
        }
        public override int GetHashCode()
        {
            // Only the first 16 bytes are filled; XOR-folding them in 4-byte steps mixes both
            // halves of X and Y into one int, so equal vectors hash equal.
            var byteab = new byte[4 * 8];
            Buffer.BlockCopy(BitConverter.GetBytes(X.InternalData), 0, byteab, 0, 8);
            Buffer.BlockCopy(BitConverter.GetBytes(Y.InternalData), 0, byteab, 8, 8);
            byte[] bytes = new byte[4];
            for (int i = 0; i < 4; i++)
                bytes[i] = (byte)((byteab[i]) ^ (byteab[i + 4]) ^
                    (byteab[i + 8]) ^ (byteab[i + 8 + 4]));
            return BitConverter.ToInt32(bytes, 0);
        }

        public static Vector2N64 operator + (Vector2N64 nv2a, Vector2N64 nv2b) => new Vector2N64(nv2a.X + nv2b.X, nv2a.Y + nv2b.Y);
        public static Vector2N64 operator - (Vector2N64 nv2a, Vector2N64 nv2b) => new Vector2N64(nv2a.X - nv2b.X, nv2a.Y - nv2b.Y);
        public static Vector2N64 operator - (Vector2N64 nv2) => new Vector2N64(-nv2.X, -nv2.Y);
        public static Vector2N64 operator * (Vector2N64 nv2, Number64 n) => new Vector2N64(nv2.X * n, nv2.Y * n);
        /// <summary>
        /// Multiplies as complex numbers with X real and Y imaginary: (1, 2) × (3, 4) = (3 − 8, 4 +
        /// 6) = (−5, 10).
        /// </summary>
        public static Vector2N64 operator * (Vector2N64 nv2a, Vector2N64 nv2b) => new Vector2N64(nv2a.X * nv2b.X - nv2a.Y * nv2b.Y, nv2a.X * nv2b.Y + nv2a.Y * nv2b.X);
        public static Vector2N64 operator / (Vector2N64 nv2, Number64 n) => new Vector2N64(nv2.X / n, nv2.Y / n);
        /// <summary>
        /// Takes the square root through Pow with exponent 0.5, rounded to four decimals: (3, 4)
        /// gives 25 and so 5.
        /// </summary>
        public Number64 Length() => Number64.Pow(X * X + Y * Y,0.5);
        public Number64 LengthSquard() => X * X + Y * Y;
        /// <summary>
        /// A zero vector has zero length, and Number64 division by zero then yields (0, 0).
        /// </summary>
        public Vector2N64 Normalize() => this / Length();
        public static Number64 Dot(Vector2N64 nv2a, Vector2N64 nv2b) => nv2a.X * nv2b.X + nv2a.Y * nv2b.Y;
        /// <summary>
        /// Returns the z of the 3D cross product: (1, 0) × (0, 1) is 1, positive when b lies
        /// counterclockwise from a.
        /// </summary>
        public static Number64 Cross(Vector2N64 nv2a,Vector2N64 nv2b) => nv2a.X * nv2b.Y - nv2b.X * nv2a.Y;
        public static Number64 Distance(Vector2N64 nv2a, Vector2N64 nv2b)
        {
            var nv2 = nv2a - nv2b;
            return nv2.Length();
        }
        public static Number64 DistanceSquard(Vector2N64 nv2a, Vector2N64 nv2b)
        {
            var nv2 = nv2a - nv2b;
            return nv2.LengthSquard();
        }
        /// <summary>
        /// Built from ints, so components are scaled whole numbers; Up points along +Y and Down
        /// along −Y.
        /// </summary>
        public static Vector2N64 Zero => new Vector2N64(0, 0);
        public static Vector2N64 Left => new Vector2N64(-1, 0);
        public static Vector2N64 Right => new Vector2N64(1, 0);
        public static Vector2N64 Up => new Vector2N64(0, 1);
        public static Vector2N64 Down => new Vector2N64(0, -1);
        public override string ToString() => $"(二元向量)({X}, {Y})";
        public override Vector2N64 AsV2 => this;
        /// <summary>
        /// Extends the vector with Z = 0.
        /// </summary>
        public override Vector3N64 AsV3 => new Vector3N64(X,Y,0);
        public override IMemory Clone() => new Vector2N64(X,Y);
    }
}
