/*
 * Runs six custom node validators against parameter XML and checks only that Validate does not
 * throw.
 */
using System;
using System.Collections;
using DalsaTix.Core.Model.Activities;
using DalsaTix.Core.Model.Nodes;
using DalsaTix.Core.Model.Processes;
using DalsaTix.Core.Model.Validations;
using DalsaTix.Core.Model.Variables;
using Xunit;

namespace Tests.CoreModel
{
    public class NodeValidatorTests
    {
        // Each mapping gives one of two alternatives (or leaves optional parts out), which is enough.
        [Theory]
        [InlineData(typeof(TransferNodeValidator), "<param name='documentId' value='7'/><param name='jobType' value='0'/>")]
        [InlineData(typeof(TrimGetDocumentValidator), "<param name='documentTitle' value='Invoice'/>")]
        [InlineData(typeof(ExportConnectorNodeValidator), "<param name='exportConnectorInput'><member name='DocumentId' value='7'/></param>")]
        [InlineData(typeof(SharePointDeleteItemNodeValidator), "<param name='itemName' value='a.txt'/>")]
        [InlineData(typeof(SharePointUpLoaderNodeValidator), "<param name='sourceDocument'><member name='DocumentId' value='7'/></param>")]
        [InlineData(typeof(SharepointGetDocumentNodeValidator), "<param name='getDocumentInput'><member name='MappedGuid' value='7'/><member name='DocumentSavePath' value='out'/></param>")]
        public void AMappingWithOneOfTwoAlternativesIsValidatedWithoutThrowing(Type validatorType, string mapping)
        {
            // Every validator gets the same plain .NET activity named Step and an empty process
            // summary.
            var node = new DotNetActivity { Identity = new NodeIdentity { Name = "Step" } };
            // Each validator type must have a constructor taking a node and a process summary, or
            // CreateInstance fails.
            var validator = (CustomNodeValidator)Activator.CreateInstance(validatorType, node, new ProcessSummary());
            var errors = new ArrayList();

            // The mapping is wrapped in a parameters element, and every variable collection passed
            // in is empty. Record.Exception returns null when nothing is thrown.
            var thrown = Record.Exception(() => validator.Validate(errors, new VariableCollection(), new VariableCollection(), new VariableCollection(), "<parameters>" + mapping + "</parameters>", new VariableCollection()));

            // The errors list is not inspected, so validation messages are allowed. Only an
            // exception fails the test.
            Assert.Null(thrown);
        }
    }
}
