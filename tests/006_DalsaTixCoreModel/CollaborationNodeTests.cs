using System.Linq;
using System.Xml;
using DalsaTix.Common.Xml;
using DalsaTix.Core.Model.CollaborationNodes;
using Xunit;

namespace Tests.CoreModel
{
    public class CollaborationNodeTests
    {
        /// <summary>
        /// A node written with two origins and two destinations (one "Originid" / "Destinationid" child each, as
        /// ConvertToXml writes them) reads back as two links each, not one link whose id joins both.
        /// </summary>
        [Fact]
        public void ANodeWithTwoOriginsAndTwoDestinationsReadsBackBothOfEach()
        {
            var document = new XmlDocument();
            document.LoadXml("<collaborationnode><name>Review</name><id>N3</id><xposition>10</xposition><yposition>20</yposition><width>80</width><height>40</height>" +
                "<origins><Originid>N1</Originid><Originid>N2</Originid></origins><destinations><Destinationid>N4</Destinationid><Destinationid>N5</Destinationid></destinations></collaborationnode>");
            var node = new CollaborationNode();

            node.ConvertFromXml(new XmlData(document.DocumentElement.CreateNavigator(), new XmlData()));

            Assert.Equal(new[] { "N1", "N2" }, node.Origins.Cast<CollaborationNodeIdentity>().Select(o => o.Id));
            Assert.Equal(new[] { "N4", "N5" }, node.Destinations.Cast<CollaborationNodeIdentity>().Select(d => d.Id));
        }
    }
}
