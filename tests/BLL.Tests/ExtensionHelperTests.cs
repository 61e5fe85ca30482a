using Xunit;

namespace BLL.Tests
{
    public class ExtensionHelperTests
    {
        [Fact]
        public void IsObjectEmpty_CountsALongAsEmptyOnlyAtZero()
        {
            Assert.False(new { Number = 5L }.IsObjectEmpty());
            Assert.True(new { Number = 0L }.IsObjectEmpty());
        }
    }
}
