/*
 * Masks every password held by an import connection's sources.
 */
using DalsaTix.Core.Model.Capture.Import;
using Xunit;

namespace Tests.CoreModel
{
    public class ImportConnectionTests
    {
        [Fact]
        public void BothPasswordsOfAFaxSourceAreMasked()
        {
            var fax = new FaxServerImportSourceSettings { WindowsPassword = "Winter2026", Password = "Fax2026" };
            var connection = new ImportConnection();
            connection.ImportSources.Add(new ImportSource { Settings = fax });

            // The mask is applied in place on the settings object, so the local fax reference sees
            // it.
            connection.ApplyPasswordMask();

            // Both passwords become the same 15-asterisk string even though their lengths differ,
            // so the mask length does not follow the password.
            Assert.Equal("***************", fax.WindowsPassword);
            Assert.Equal("***************", fax.Password);
        }
    }
}
