/*
 * Checks the two static validators of EvteniaConfig against sample strings, each InlineData row
 * pairing an input with the verdict it must return.
 */
using Xunit;

namespace NorvoLix.Tests
{
    public class ConfigTests
    {
        /// <summary>
        /// The rows cover a colon inside the value, a missing colon, a blank value, a space in the
        /// name and a non-ASCII letter in the name.
        /// </summary>
        [Theory]
        [InlineData("X-Tag: a:b", true)]
        [InlineData("X-Tag yes", false)]
        [InlineData("X-Tag:   ", false)]
        [InlineData("X Tag: yes", false)]
        [InlineData("X-Tägg: yes", false)]
        public void HeadersNeedAnAsciiNameWithoutSpacesAndAValue(string header, bool valid)
        {
            Assert.Equal(valid, EvteniaConfig.IsValidHeader(header));
        }

        [Theory]
        [InlineData("abuse@example.org; spam@example.org", true)]
        [InlineData("\"abuse desk\"@example.org", true)]
        [InlineData("abuse..desk@example.org", false)]
        [InlineData("abuse@example", false)]
        public void AddressesMayBeSeveralAndMustBeWellFormed(string address, bool valid)
        {
            Assert.Equal(valid, EvteniaConfig.IsValidEmail(address));
        }
    }
}
