using System;
using DalsaTix.Core.Integration.PerceptiveContent.Utilities;
using DalsaTix.Core.Model.Constants;
using Xunit;

namespace Tests.CoreModel
{
    public class PerceptiveContentConstantsTests
    {
        /// <summary>Under the ISO-8859-1 setting a password with an accented letter is sent as its Latin-1 bytes, not as '?'.</summary>
        [Fact]
        public void ALatin1PasswordWithAnAccentKeepsItsLetterInTheBasicHeader()
        {
            string header = new UserCredentials("jose", "caf\u00e9").ToBasicAuthorization(PerceptiveContentConstants.Encoding.ISO_8859_1);

            Assert.Equal(new byte[] { 0x6A, 0x6F, 0x73, 0x65, 0x3A, 0x63, 0x61, 0x66, 0xE9 }, Convert.FromBase64String(header.Substring("BASIC ".Length)));
        }
    }
}
