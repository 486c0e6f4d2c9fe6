/*
 * Builds a RestSigningPackage from SignDocumentsActivitySettings whose template lists an optional
 * Buyer and a mandatory Seller recipient, and checks which signers are mandatory and that the
 * package type maps to XML.
 */
using System.Xml.Serialization;
using DalsaTix.Core.Model.Activities;
using DalsaTix.Core.Model.Common;
using DalsaTix.Core.Model.Integration.Garrotix;
using DalsaTix.Core.Model.Integration.Garrotix.Package;
using Xunit;

namespace Tests.CoreModel
{
    public class RestSigningPackageTests
    {
        [Fact]
        public void OnlyTheMandatoryRecipientsOfASigningPackageAreRequiredSigners()
        {
            var settings = new SignDocumentsActivitySettings();
            settings.GarrotixTemplate.Recipients.Add(new DocumentRecipient { Id = "Buyer", Name = "Buyer", EmailAddress = new PropertyValueSource { PropertyValue = "buyer@example.com" }, Optional = true });
            settings.GarrotixTemplate.Recipients.Add(new DocumentRecipient { Id = "Seller", Name = "Seller", EmailAddress = new PropertyValueSource { PropertyValue = "seller@example.com" } });

            var package = new RestSigningPackage(settings, new JobActivityIdentity { JobId = "J1", NodeId = 5 });

            // Assert.Collection also fixes count and order: the first signer comes from the
            // optional recipient, the second from the one with Optional left false.
            Assert.Collection(package.Signers, buyer => Assert.False(buyer.MandatorySigner), seller => Assert.True(seller.MandatorySigner));
            // The package and the signers, documents and fields in it also have an XML form.
            Assert.NotNull(new XmlSerializer(typeof(RestSigningPackage)));
        }
    }
}
