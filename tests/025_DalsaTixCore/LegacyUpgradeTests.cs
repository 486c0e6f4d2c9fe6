/*
 * Checks the 5.5 to 6.0 custom node conversion on a one-node process map that ProcessMaps builds
 * with JOBID and CHECK1 as its inputs. Each test builds a document and runs
 * UpdateCustomNodesFrom55To60 over its navigator, which changes that same document. It then reads
 * the .NET activity's elements and the input variable ids back with XPath. One test covers a
 * checklist review step, with its new class, assembly, load type, extra input and rebuilt mapping.
 * The other covers which email steps are renamed or given the SMTP input, and an unrecognised
 * step.
 */
using System.Linq;
using System.Xml;
using DalsaTix.Core.Upgrade;
using Xunit;

namespace Tests.Core
{
    public class LegacyUpgradeTests
    {
        /// <summary>
        /// The three arguments are joined into the markup unescaped, so class and method names must
        /// hold no XML special characters or LoadXml throws. The mapping must arrive entity-escaped
        /// so that it becomes the text of paramsmappingxmltag rather than child elements.
        /// </summary>
        private static XmlDocument ProcessMaps(string className, string methodName, string mapping)
        {
            var doc = new XmlDocument();
            doc.LoadXml(
                "<processmaps><processmap><nodelist><node><activitydata>" +
                "<inputvariables><inputvariable><varid>JOBID</varid></inputvariable><inputvariable><varid>CHECK1</varid></inputvariable></inputvariables>" +
                "<dotnet><dotnetactivity><classname>" + className + "</classname><methodname>" + methodName + "</methodname>" +
                "<assemblyid>Spp.dll</assemblyid><assemblyname>Spp.dll</assemblyname><assemblyloadtype>1</assemblyloadtype><duplicatemethodno>0</duplicatemethodno><noofparams>2</noofparams>" +
                "<paramsmappingxmltag>" + mapping + "</paramsmappingxmltag></dotnetactivity></dotnet>" +
                "</activitydata></node></nodelist></processmap></processmaps>");
            return doc;
        }

        /// <summary>
        /// Returns the varid texts in document order, so callers can assert the order in which the
        /// converter appended inputs.
        /// </summary>
        private static string[] InputVariables(XmlDocument doc)
        {
            return doc.SelectNodes("//inputvariables/inputvariable/varid").Cast<XmlNode>().Select(n => n.InnerText).ToArray();
        }

        [Fact]
        public void AVersion55ReviewChecklistStepIsMovedToTheSdkWithItsMappingRebuiltWithoutTheJobVariable()
        {
            // After unescaping, the mapping names only JOBID, as a single "in" parameter.
            var doc = ProcessMaps("Singularity.Spp.PlatformManager", "ReviewChecklistVariables", "&lt;parameters&gt;&lt;param direction=\"in\" value=\"JOBID\" /&gt;&lt;/parameters&gt;");

            new CustomNodesConverter().UpdateCustomNodesFrom55To60(doc.CreateNavigator());

            var activity = doc.SelectSingleNode("//dotnetactivity");
            Assert.Equal("TaldeRo.Sdk.ChecklistService", activity["classname"].InnerText);
            Assert.Equal("ReviewChecklistVariables", activity["methodname"].InnerText);
            Assert.Equal("TaldeRo.Sdk.dll", activity["assemblyid"].InnerText);
            Assert.Equal("0", activity["assemblyloadtype"].InnerText);
            // The session id input is appended after the two existing inputs, and their order is
            // kept.
            Assert.Equal(new[] { "JOBID", "CHECK1", "SPP_SYSTEM_SESSION_ID" }, InputVariables(doc));
            var mapping = new XmlDocument();
            // The converted tag's text is a separate XML document, so it is parsed on its own
            // before it is queried.
            mapping.LoadXml(activity["paramsmappingxmltag"].InnerText);
            Assert.Equal("JOBID", mapping.SelectSingleNode("/parameters/param[@name='jobIdentity']/member[@name='Id']/@value").Value);
            // The descendant axis finds Id members at any depth under checklistVariables, and only
            // CHECK1 is expected there, not JOBID.
            var checklist = mapping.SelectNodes("/parameters/param[@name='checklistVariables']//member[@name='Id']/@value").Cast<XmlNode>().Select(n => n.Value);
            Assert.Equal(new[] { "CHECK1" }, checklist);
        }

        [Fact]
        public void OnlySendEmail3GetsTheSmtpServerInputAndAnUnknownStepIsLeftAsItWas()
        {
            var email = ProcessMaps("Singularity.Spp.Email", "SendEmail3", string.Empty);
            var email2 = ProcessMaps("Singularity.Spp.Email", "SendEmail2", string.Empty);
            var unknown = ProcessMaps("Custom.Steps", "Run", "kept");
            // The serialised form is taken before conversion, so any change at all to the
            // unrecognised step fails the equality below.
            var unknownBefore = unknown.OuterXml;

            new CustomNodesConverter().UpdateCustomNodesFrom55To60(email.CreateNavigator());
            new CustomNodesConverter().UpdateCustomNodesFrom55To60(email2.CreateNavigator());
            new CustomNodesConverter().UpdateCustomNodesFrom55To60(unknown.CreateNavigator());

            Assert.Equal("TaldeRo.Sdk.ServerService", email.SelectSingleNode("//classname").InnerText);
            // SendEmail2 is renamed to SendEmail, yet it does not receive the SMTP server input
            // that SendEmail3 gets.
            Assert.Equal("SendEmail", email2.SelectSingleNode("//methodname").InnerText);
            Assert.Contains("SPP_SMTP_SERVER", InputVariables(email));
            Assert.DoesNotContain("SPP_SMTP_SERVER", InputVariables(email2));
            Assert.Equal(unknownBefore, unknown.OuterXml);
        }
    }
}
