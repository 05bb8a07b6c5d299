/*
 * Checks the UsageHistory text helpers: 1572864 bytes is 1.5 × 1024 × 1024 and is shown as 1.50
 * MB, and the combined reason Failed | Denied gets an empty status.
 */
using PrivaLix.DataItems;
using Xunit;

namespace Tests.PrivaLix
{
    /// <summary>
    /// The size and status texts of the UsageHistory rows.
    /// </summary>
    public class UsageHistoryTests
    {
        [Fact]
        public void ToReadableString_ShowsMegabytes()
        {
            Assert.Equal("1.50 MB", 1572864L.ToReadableString());
        }

        [Theory]
        [InlineData(StopReason.Ok, "Ok")]
        [InlineData(StopReason.Failed | StopReason.Denied, "")]
        public void ToReadableStatus_NamesTheStopReason(StopReason reason, string text)
        {
            Assert.Equal(text, reason.ToReadableStatus());
        }
    }
}
