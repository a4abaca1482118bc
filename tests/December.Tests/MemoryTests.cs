/*
 * Runs one list of memory values through the shared coercions to number, text, boolean and group,
 * and checks that Clone gives an equal but separate object. The second test checks that Serialize
 * writes a three-character type tag and that each type's Deserialize reads its payload back.
 */
using System.Linq;
using December;
using Xunit;

namespace December.Tests
{
    public class MemoryTests
    {
        [Fact]
        public void EveryTypeCoercesToNumberTextBooleanAndGroup()
        {
            var group = new MGroup(new IMemory[] { (Number64)4, new MString("x") });
            var values = new IMemory[]
            {
                (Number64)1.5, Number64.Zero, new MString("2.5"), new MString("abc"), new MString(""), new MEmpty(), group, new MGroup(),
                new MGroupItem(group, 1), new MReference(5), new MLocalReference(6), new MColor(255, 0, 0),
                new Vector2N64(1, 2), new Vector3N64(3, 4, 5), MatrixN64.Identity(), MatrixN64.Scaling(new Vector3N64(2, 3, 4)),
            };
            // Text parses as a number or gives 0, and a group gives its first item. A colour gives
            // its packed value, vectors give x, and a matrix gives its first entry: 1 for the
            // identity, 2 for the scaling.
            Assert.Equal(new decimal[] { 1.5m, 0, 2.5m, 0, 0, 0, 4, 0, 0, 0, 0, -16776961, 1, 3, 1, 2 }, values.Select(v => (decimal)v.AsNumber));
            // Vectors and matrices put a fixed prefix in parentheses before their components.
            Assert.Equal(new[] { "1.5", "0", "2.5", "abc", "", "", "{4, \"x\"}", "{}", "1", "5", "6", "(255,0,0,255)", "(二元向量)(1, 2)", "(三元向量)(3, 4, 5)" },
                values.Take(14).Select(v => v.AsString));
            Assert.StartsWith("(变换矩阵)[2, 0, 0, 0 | 0, 3,", values[15].AsString);
            // True for non-zero numbers, non-empty text and groups, the item, references, vectors
            // and the scaling. False for zero, empty text and groups, MEmpty, the identity and,
            // here, opaque red.
            Assert.Equal(new[] { true, false, true, true, false, false, true, false, true, true, true, false, true, true, false, true }, values.Select(v => v.AsBoolean));
            // Text splits into one item per character, so "2.5" gives 3. A colour gives its four
            // channels and a vector its components, while a number, item, reference or matrix
            // gives a single item.
            Assert.Equal(new[] { 1, 1, 3, 3, 0, 0, 2, 0, 1, 1, 1, 4, 2, 3, 1, 1 }, values.Select(v => v.AsGroup.Count));
            Assert.Same(group, group.AsGroup);
            Assert.Same(values[8], values[8].AsGroup[0]);
            Assert.Equal(new MString("c"), new MString("abc").AsGroup[-1]);
            Assert.Equal((Number64)255, new MColor(255, 0, 0).AsGroup[0]);
            foreach (IMemory v in values)
            {
                IMemory copy = v.Clone();
                Assert.NotSame(v, copy);
                Assert.Equal(v.GetType(), copy.GetType());
                Assert.Equal(v.AsString, copy.AsString);
                Assert.Equal(v.Serialize(), copy.Serialize());
            }
        }

        [Fact]
        public void SerializeWritesATagAndDeserializeReadsThePayloadBack()
        {
            MatrixN64 matrix = MatrixN64.RotationZ(30) * MatrixN64.Translate(new Vector3N64(-1.5, 2, 1000000));
            var color = new MColor(1, 2, 3, 4);
            // Quotes, parentheses, a newline and non-Latin letters must all survive the round
            // trip.
            var text = new MString("a \"(b)\",\n日本");
            var values = new IMemory[] { (Number64)(-1.5), text, new MEmpty(), color, matrix, new MReference(5), new MLocalReference(-7), new MGroup(), new MGroupItem(new MGroup(), 0) };
            Assert.Equal(new[] { "(n)", "(s)", "(o)", "(c)", "(m)", "(r)", "(l)", "(g)", "(i)" }, values.Select(v => v.Serialize().Substring(0, 3)));
            Assert.Equal("(r)5", values[5].Serialize());
            Assert.Equal("(l)-7", values[6].Serialize());
            // Each Deserialize is given only the text after the three-character tag.
            string Payload(IMemory v) => v.Serialize().Substring(3);
            Assert.Equal((Number64)(-1.5), Number64.Deserialize(Payload(values[0])));
            Assert.Equal(text, MString.Deserialize(Payload(text)));
            Assert.IsType<MEmpty>(MEmpty.Deserialize(Payload(values[2])));
            Assert.Equal(color, MColor.Deserialize(Payload(color)));
            Assert.Equal(matrix, MatrixN64.Deserialize(Payload(matrix)));
            Assert.Equal(5, MReference.Deserialize(Payload(values[5])).Address);
            Assert.Equal(-7, MLocalReference.Deserialize(Payload(values[6])).Address);
        }
    }
}
