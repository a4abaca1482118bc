using December;
using Xunit;

namespace December.Tests
{
    public class ReferenceTests
    {
        [Fact]
        public void ReferencesReadBackWhatSerializeWrites()
        {
            var global = new MReference(5);
            var local = new MLocalReference(-7);
            Assert.Equal("(r)5", global.Serialize());
            Assert.Equal("(l)-7", local.Serialize());
            Assert.Equal(5, MReference.Deserialize(global.Serialize().Substring(3)).Address);
            Assert.Equal(-7, MLocalReference.Deserialize(local.Serialize().Substring(3)).Address);
            Assert.Equal("(全局变量)(5)", global.ToString());
        }
    }
}
