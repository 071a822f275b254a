/*
 * Checks that GetBase64 followed by Base64ToByte gives the same bytes back.
 */
using System.Linq;
using Xunit;

namespace CFunctionInterface.Tests
{
    public class CFunctionTests
    {
        private readonly CFunction function = new CFunction();

        [Fact]
        public void Base64RoundTripGivesTheImageBytesBack()
        {
            // There are 45 bytes, enough for a 5 x 3 BGR image. i * 7 passes 255 and wraps, so 44
            // * 7 = 308 becomes 52.
            byte[] bgr = Enumerable.Range(0, 5 * 3 * 3).Select(i => (byte)(i * 7)).ToArray();

            string base64 = function.GetBase64(bgr);

            Assert.Equal(bgr, function.Base64ToByte(base64));
        }
    }
}
