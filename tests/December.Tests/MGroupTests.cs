/*
 * Exercises MGroup indexing, writes out of range, cloning, conversion to vectors and hashing.
 */
using December;
using Xunit;

namespace December.Tests
{
    public class MGroupTests
    {
        [Fact]
        public void GroupsIndexCountCloneAndConvert()
        {
            var inner = new MGroup();
            var group = new MGroup(new IMemory[] { (Number64)1, (Number64)2, inner });
            Assert.Equal(3, group.Count);
            // Negative indices count from the end and fractional ones round to the nearest index,
            // so 1.6 picks item 2 and 1.4 picks item 1.
            Assert.Same(inner, group[-1]);
            Assert.Same(inner, group[1.6]);
            Assert.Equal((Number64)2, group[1.4]);
            Assert.Equal((Number64)1, group[-3]);
            // Reads outside the range give an MEmpty; writes outside it are dropped and leave
            // Count at 3.
            Assert.IsType<MEmpty>(group[3]);
            Assert.IsType<MEmpty>(group[-4]);
            group[5] = (Number64)7;
            group[-4] = (Number64)7;
            Assert.Equal(3, group.Count);
            group[-2] = (Number64)9;
            Assert.Equal("{1, 9, {}}", group.ToString());

            // Clone copies the list but not the items: changing copy[0] leaves group alone, while
            // the shared inner group shows its new item in both.
            var copy = (MGroup)group.Clone();
            copy[0] = (Number64)5;
            inner.MTL.Add(new MString("x"));
            Assert.Equal("{1, 9, {\"x\"}}", group.ToString());
            Assert.Equal("{5, 9, {\"x\"}}", copy.ToString());

            Assert.Equal(new Vector2N64(1, 9), group.AsV2);
            // Missing components are filled with 0.
            Assert.Equal(new Vector3N64(4, 0, 0), new MGroup((Number64)4).AsV3);
            // Hashes ignore item order, and two equal items cancel to 0.
            Assert.Equal(new MGroup(new IMemory[] { (Number64)1, (Number64)2 }).GetHashCode(), new MGroup(new IMemory[] { (Number64)2, (Number64)1 }).GetHashCode());
            Assert.NotEqual(new MGroup((Number64)1).GetHashCode(), new MGroup((Number64)2).GetHashCode());
            Assert.Equal(0, new MGroup(new IMemory[] { (Number64)3, (Number64)3 }).GetHashCode());
        }
    }
}
