/*
 * Checks how FileHelper cuts file names so that directory plus name stays within a 40-character
 * path, keeping the extension, and how it splits such a path back into directory and name.
 */
using DalsaTix.Core.Model.Integration;
using Xunit;

namespace Tests.IntegrationModel
{
    public class IntegrationModelTests
    {
        [Fact]
        public void LongFileNamesAreCutToThePathLimitKeepingTheExtension()
        {
            var helper = new FileHelper();
            string name = "quarterly-report-for-the-board.pdf";

            string path = helper.GetSafePathFileName(@"C:\exports", ref name);

            // "C:\exports\" is 11 characters and ".pdf" is 4, which leaves 25 for the base name.
            // "quarterly-report-for-the-board" (30 characters) is cut to
            // "quarterly-report-for-the-", giving 11 + 25 + 4 = 40.
            Assert.Equal(@"C:\exports\quarterly-report-for-the-.pdf", path);
            Assert.Equal(40, path.Length);
            Assert.Equal(@"C:\exports", helper.GetFileDirectory(path));
            Assert.Equal("quarterly-report-for-the-", helper.GetFileName(helper.GetFileFullName(path)));
        }

        [Fact]
        public void NamesThatFitOrHaveNoExtensionAreNotGarbled()
        {
            var helper = new FileHelper();
            string fits = "quarterly-report-for-the.pdf", bare = "quarterly-report-for-the-board";

            // The first name gives 11 + 28 = 39 characters and is kept whole. The bare name gives
            // 11 + 30 = 41, so its last character is cut to reach 40.
            Assert.Equal(@"C:\exports\quarterly-report-for-the.pdf", helper.GetSafePathFileName(@"C:\exports", ref fits));
            Assert.Equal(@"C:\exports\quarterly-report-for-the-boar", helper.GetSafePathFileName(@"C:\exports", ref bare));
        }
    }
}
