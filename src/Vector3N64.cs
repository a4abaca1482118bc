/*
 * Holds a three-component fixed-point vector as the first three entries of its inherited group,
 * read and written through X, Y and Z. Operators and helpers build new vectors from Number64
 * arithmetic, so operands stay unchanged and components saturate on overflow as Number64 does.
 * Conversion to Unity's Vector3 passes through float, and conversion from it rounds each component
 * to seven decimals. Equality, == and hashing all compare the raw component values.
 */
using System;
using System.Text;
using UnityEngine;

namespace December {
    public class Vector3N64 : MGroup
    {
        /// <summary>
        /// The setters write back into the group's slots, so group views see each change.
        /// </summary>
        public Number64 X { get=>this[0].AsNumber; set=>this[0] = value; }
        public Number64 Y { get=>this[1].AsNumber; set=>this[1] = value; }
        public Number64 Z { get=>this[2].AsNumber; set=>this[2] = value; }
        public Vector3N64(Number64 vx, Number64 vy, Number64 vz)
        {
            MTL.Add(vx);
            MTL.Add(vy);
            MTL.Add(vz);
        }
        public static implicit operator Vector3(Vector3N64 nv3) => new Vector3(nv3.X, nv3.Y, nv3.Z);
        public static implicit operator Vector3N64(Vector3 v3) => new Vector3N64(v3.x, v3.y, v3.z);

        /// <summary>
        /// Compares component by component; null equals only null.
        /// </summary>
        public static bool operator == (Vector3N64 nv3a, Vector3N64 nv3b) => nv3a is null ? nv3b is null : !(nv3b is null) && nv3a.X == nv3b.X && nv3a.Y == nv3b.Y && nv3a.Z == nv3b.Z;
        public static bool operator != (Vector3N64 nv3a, Vector3N64 nv3b) => !(nv3a == nv3b);
        public override bool Equals(object obj)
        {
            // Null or another type is unequal.
            var v3 = obj as Vector3N64;
            if(!(v3 is null))
            {
                return X == v3.X && Y == v3.Y && Z == v3.Z;
            }
            else return false;
        }
        public override int GetHashCode()
        {
            // 24 bytes hold the three raw components; XOR-folding them in 4-byte steps combines
            // all six 32-bit halves into one int, so equal vectors hash equal.
            var byteab = new byte[6 * 4];
            Buffer.BlockCopy(BitConverter.GetBytes(X.InternalData), 0, byteab, 0, 8);
            Buffer.BlockCopy(BitConverter.GetBytes(Y.InternalData), 0, byteab, 8, 8);
            Buffer.BlockCopy(BitConverter.GetBytes(Z.InternalData), 0, byteab, 16, 8);
            byte[] bytes = new byte[4];
            for (int i = 0; i < 4; i++)
                bytes[i] = (byte)((byteab[i]) ^ (byteab[i + 4]) ^
                    (byteab[i + 8]) ^ (byteab[i + 8 + 4]) ^
                (byteab[i + 16]) ^ (byteab[i + 16 + 4]));
            return BitConverter.ToInt32(bytes, 0);
        }

        public static Vector3N64 operator + (Vector3N64 nv3a, Vector3N64 nv3b) => new Vector3N64(nv3a.X + nv3b.X, nv3a.Y + nv3b.Y, nv3a.Z + nv3b.Z);
        public static Vector3N64 operator - (Vector3N64 nv3a, Vector3N64 nv3b) => new Vector3N64(nv3a.X - nv3b.X, nv3a.Y - nv3b.Y, nv3a.Z - nv3b.Z);
        public static Vector3N64 operator - (Vector3N64 nv3) => new Vector3N64(-nv3.X, -nv3.Y, -nv3.Z);
        public static Vector3N64 operator * (Vector3N64 nv3, Number64 n) => new Vector3N64(nv3.X * n, nv3.Y * n, nv3.Z * n);
        /// <summary>
        /// Dividing by zero gives a zero vector, because Number64 division by zero yields zero for
        /// each component.
        /// </summary>
        public static Vector3N64 operator / (Vector3N64 nv3, Number64 n) => new Vector3N64(nv3.X / n, nv3.Y / n, nv3.Z / n);
        /// <summary>
        /// Takes the square root through Pow with exponent 0.5, rounded to four decimals: (2, 3, 6)
        /// gives 49 and so 7.
        /// </summary>
        public Number64 Length() => Number64.Pow(X * X + Y * Y + Z * Z, 0.5);
        public Number64 LengthSquard() => X * X + Y * Y + Z * Z;
        /// <summary>
        /// A zero vector has zero length and normalizes to (0, 0, 0) instead of throwing.
        /// </summary>
        public Vector3N64 Normalize() => this / Length();
        public static Number64 Dot(Vector3N64 nv3a, Vector3N64 nv3b) => nv3a.X * nv3b.X + nv3a.Y * nv3b.Y + nv3a.Z * nv3b.Z;
        /// <summary>
        /// Uses the right-hand rule: (1, 0, 0) × (0, 1, 0) gives (0, 0, 1), which equals Forward;
        /// swapping the operands flips the sign.
        /// </summary>
        public static Vector3N64 Cross(Vector3N64 nv3a, Vector3N64 nv3b) => new Vector3N64(nv3a.Y * nv3b.Z - nv3b.Y * nv3a.Z, nv3a.Z * nv3b.X - nv3b.Z * nv3a.X, nv3a.X * nv3b.Y - nv3b.X * nv3a.Y);
        public static Number64 Distance(Vector3N64 nv3a, Vector3N64 nv3b)
        {
            var nv3 = nv3a - nv3b;
            return nv3.Length();
        }
        public static Number64 DistanceSquard(Vector3N64 nv3a, Vector3N64 nv3b)
        {
            var nv3 = nv3a - nv3b;
            return nv3.LengthSquard();
        }
        /// <summary>
        /// Built from ints, so components are scaled whole numbers; Right is +X, Up is +Y and
        /// Forward is +Z.
        /// </summary>
        public static Vector3N64 Zero => new Vector3N64(0, 0, 0);
        public static Vector3N64 Left => new Vector3N64(-1, 0, 0);
        public static Vector3N64 Right => new Vector3N64(1, 0, 0);
        public static Vector3N64 Up => new Vector3N64(0, 1, 0);
        public static Vector3N64 Down => new Vector3N64(0, -1, 0);
        public static Vector3N64 Backward => new Vector3N64(0, 0, -1);
        public static Vector3N64 Forward => new Vector3N64(0, 0, 1);
        public override string ToString() => $"(三元向量)({X}, {Y}, {Z})";
        /// <summary>
        /// Drops Z and keeps X and Y.
        /// </summary>
        public override Vector2N64 AsV2 => new Vector2N64(X, Y);
        public override Vector3N64 AsV3 => this;
        public override IMemory Clone() => new Vector3N64(X, Y, Z);
    }
}
