using Welsarex.Global;
using Xunit;

namespace Welsarex.Tests
{
    public class MaschineTests
    {
        [Fact]
        public void ID_is_set_even_where_the_disk_query_fails()
        {
            // Where WMI answers this is the hash of the disk serial; here, where it fails, the
            // fallback ID.
            Assert.False(string.IsNullOrEmpty(Maschine.ID));
        }
    }
}
