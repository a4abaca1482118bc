/*
 * Runs a short tour of the December types and prints each result. It covers fixed-point arithmetic
 * and maths functions, and a composed matrix applied to a point and then decomposed into a
 * Transform. It also takes an orange colour to HSV and back, and writes a matrix as text and reads
 * it back.
 */
using System;
using December;
using UnityEngine;

namespace Example
{
    public static class Program
    {
        public static void Main()
        {
            Number64 a = 7.5;
            Number64 b = 2;
            Console.WriteLine($"{a} + {b} = {a + b}, {a} * {b} = {a * b}, {a} / {b} = {a / b}, {a} % {b} = {a % b}");
            Console.WriteLine($"Pow(2, 10) = {Number64.Pow(2, 10)}, Sin(30) = {Number64.Sin(30)}");

            // Row vectors are multiplied from the left, so the factors apply left to right: (1, 0,
            // 0) scales to (2, 0, 0), turns about Y to (0, 0, -2) and moves to (1, 2, 1).
            MatrixN64 m = MatrixN64.Scaling(new Vector3N64(2, 2, 2)) * MatrixN64.RotationY(90) * MatrixN64.Translate(new Vector3N64(1, 2, 3));
            Console.WriteLine($"(1, 0, 0) moves to {new Vector3N64(1, 0, 0) * m}");
            Transform transform = new Transform();
            m.ExtractToTransform(transform);
            Quaternion q = transform.localRotation;
            Console.WriteLine($"Transform: position {(Vector3N64)transform.localPosition}, rotation ({q.x:0.####}, {q.y:0.####}, {q.z:0.####}, {q.w:0.####}), scale {(Vector3N64)transform.localScale}");

            MColor orange = new MColor(255, 128, 0);
            MGroup hsv = orange.ToHsv();
            Console.WriteLine($"{orange} as HSV {hsv}, back {MColor.FromHsva(hsv[0].AsNumber, hsv[1].AsNumber, hsv[2].AsNumber, 255)}");

            string saved = m.Serialize();
            // Serialize begins with the tag (m), and only the text after it is passed to
            // Deserialize.
            MatrixN64 read = MatrixN64.Deserialize(saved.Substring("(m)".Length));
            Console.WriteLine($"Saved {saved}, read back equal: {read == m}");
        }
    }
}
