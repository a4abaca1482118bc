/*
 * Checks MColor: channel clamping, packing into one number, and building from groups, text and
 * other values. It also checks HSV conversion on a 0 to 240 scale and the casts to and from Color
 * and Color32.
 */
using December;
using UnityEngine;
using Xunit;

namespace December.Tests
{
    public class MColorTests
    {
        [Fact]
        public void ColoursPackParseAndConvert()
        {
            var red = new MColor(255, 0, 0);
            // Channels are clamped to 0..255 but not rounded, so 300 becomes 255, -5 becomes 0 and
            // 12.5 stays.
            Assert.Equal("(255,0,12.5,128)", new MColor((Number64)300, -5, 12.5, 128).AsString);
            // Each channel takes one byte, red highest and alpha lowest, as the (1, 2, 3, 4) case
            // shows; opaque red therefore sets the top bit and reads back as a negative number.
            Assert.Equal((Number64)(-16776961), red.AsNumber);
            Assert.Equal((Number64)0x01020304, new MColor(1, 2, 3, 4).AsNumber);
            Assert.Equal(red, MColor.FromN64(-16776961));
            Assert.Equal(new MColor(1, 2, 3, 4), MColor.FromN64(0x01020304));

            Assert.Equal(MColor.Black, MColor.FromGroup(new MGroup()));
            // Items past the fourth are ignored and each item is clamped; an empty group gives
            // black.
            Assert.Equal(new MColor(255, 0, 7, 9), MColor.FromGroup(new MGroup(new IMemory[] { (Number64)300, (Number64)(-2), (Number64)7, (Number64)9, (Number64)1 })));
            Assert.Equal(new MColor(1, 2, 3), MColor.Parse("(1,2,3)"));
            Assert.Equal(new MColor(1, 2, 3, 4), MColor.Parse("(1,2,3,4)"));
            // Parse falls back to white on empty text, a non-numeric part, fewer than three parts
            // or a leading tag.
            Assert.Equal(MColor.White, MColor.Parse(""));
            Assert.Equal(MColor.White, MColor.Parse("(1,2,x)"));
            Assert.Equal(MColor.White, MColor.Parse("(1,2)"));
            Assert.Equal(MColor.White, MColor.Parse("(c)(1,2,3,4)"));
            Assert.Equal(new MColor(1, 2, 3), MColor.FromMemory(new MString("(1,2,3)")));
            // A missing channel is filled with 0.
            Assert.Equal(new MColor(1, 2, 0), MColor.FromMemory(new MGroup(new IMemory[] { (Number64)1, (Number64)2 })));
            Assert.Equal(red, MColor.FromMemory((Number64)(-16776961)));
            Assert.Same(red, MColor.FromMemory(red));
            Assert.Equal(MColor.White, MColor.FromMemory(new MEmpty()));

            // Hue, saturation and value run from 0 to 240, so blue, two thirds round the hue
            // circle, has hue 160.
            Assert.Equal("{0, 240, 240}", red.ToHsv().ToString());
            Assert.Equal("{160, 240, 240}", new MColor(0, 0, 255).ToHsv().ToString());
            Assert.Equal(new MColor(255, 0, 0, 128), MColor.FromHsva(0, 240, 240, 128));
            // Alpha 300 is clamped to 255, and hue 80 is one third of the circle, which is pure
            // green.
            Assert.Equal(new MColor(0, 255, 0), MColor.FromHsva(80, 240, 240, 300));

            // Float channels are scaled by 255 without rounding, so 0.5 gives 127.5, and an alpha
            // of 2 clamps to 255.
            Assert.Equal("(255,127.5,0,255)", ((MColor)new Color(1, 0.5f, 0, 2)).AsString);
            Assert.Equal(new MColor(1, 2, 3, 4), (MColor)new Color32(1, 2, 3, 4));
            Color color = new MColor(255, 0, 51);
            Color32 color32 = new MColor(255, 0, 51, 7);
            Assert.Equal((1f, 0f, 0.2f, 1f), (color.r, color.g, color.b, color.a));
            Assert.Equal((255, 0, 51, 7), (color32.r, color32.g, color32.b, color32.a));
            Assert.True(red == new MColor(255, 0, 0, 255) && red != MColor.White && red != null && !(null == red));
            // Equals is false against the packed number even though the values match.
            Assert.False(red.Equals(red.AsNumber));
        }
    }
}
