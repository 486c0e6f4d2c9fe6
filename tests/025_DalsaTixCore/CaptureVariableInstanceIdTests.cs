/*
 * Job variable initialization is checked for merging XML input values into existing document and
 * folder variables. The InstanceId comes from the job's input, while the Name from the stored
 * value is kept.
 */
using System.Xml.Linq;
using DalsaTix.Core.Jobs;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Processes;
using DalsaTix.Core.Model.Variables;
using Xunit;

namespace Tests.Core
{
    public class CaptureVariableInstanceIdTests
    {
        [Fact]
        public void AJobsDocumentAndFolderVariablesGivenAsXmlTakeTheInstanceIdInsideIt()
        {
            // The stored values hold InstanceId OLD and a Name, but the inputs hold only an
            // InstanceId. A merged result therefore needs both sources.
            var variables = new VariableCollection
            {
                new Variable { Identity = new VariableIdentity { Id = "INVOICE" }, VariableType = VariableType.Document, Value = "<DocumentVariableValue><InstanceId>OLD</InstanceId><Name>Invoice</Name></DocumentVariableValue>" },
                new Variable { Identity = new VariableIdentity { Id = "CLAIM" }, VariableType = VariableType.Folder, Value = "<FolderVariableValue><InstanceId>OLD</InstanceId><Name>Claim</Name></FolderVariableValue>" },
            };
            var initialization = new ProcessInitialization
            {
                InputVariables = new JobVariableCollection
                {
                    new JobVariable { Id = "INVOICE", VariableType = VariableType.Document, Value = "<DocumentVariableValue><InstanceId>D2</InstanceId></DocumentVariableValue>" },
                    new JobVariable { Id = "CLAIM", VariableType = VariableType.Folder, Value = "<FolderVariableValue><InstanceId>F2</InstanceId></FolderVariableValue>" },
                },
            };

            new JobProcessor().InitializeVariables(new ProcessIdentity { Id = "P1", Name = "Claims" }, initialization, variables, true, null);

            // Each tuple pairs a variable with what it should hold afterwards: INVOICE expects D2
            // and Invoice, and CLAIM expects F2 and Claim.
            foreach (var (variable, id, name) in new[] { (variables[0], "D2", "Invoice"), (variables[1], "F2", "Claim") })
            {
                XElement value = XElement.Parse((string)variable.Value);
                // The two-element arrays check the taken InstanceId and the kept Name in one
                // assertion.
                Assert.Equal(new[] { id, name }, new[] { value.Element("InstanceId").Value, value.Element("Name").Value });
            }
        }
    }
}
