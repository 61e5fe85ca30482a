/*
 * Checks that IsObjectEmpty treats a long as empty only at zero, and treats an empty list property
 * as empty.
 */
using Xunit;

namespace BLL.Tests
{
    public class ExtensionHelperTests
    {
        [Fact]
        public void IsObjectEmpty_CountsALongAsEmptyOnlyAtZero_AndReadsAListWithoutItsIndexer()
        {
            Assert.False(new { Number = 5L }.IsObjectEmpty());
            Assert.True(new { Number = 0L }.IsObjectEmpty());
            Assert.True(new { Rows = new System.Collections.Generic.List<int>() }.IsObjectEmpty());
        }
    }
}
