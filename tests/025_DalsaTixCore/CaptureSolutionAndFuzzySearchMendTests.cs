/*
 * Three separate tests call core capture code directly: a solution reader given a stored solution
 * through the recording database, a writer's private validator update reached by reflection, and a
 * fuzzy search helper that cleans search words. The constructor and Dispose both reset the
 * dependency injector, so each test starts with no registrations from another test and leaves none
 * behind. Belonging to the Repositories collection keeps these tests from running in parallel with
 * other tests in that xUnit collection.
 */
using System;
using System.Data;
using System.Reflection;
using DalsaTix.Common.Utilities;
using DalsaTix.Common.Xml;
using DalsaTix.Core.Capture;
using DalsaTix.Core.CaptureSolutions;
using DalsaTix.Core.Model.Capture;
using DalsaTix.Core.Model.Capture.Validation;
using DalsaTix.Core.Model.CaptureSolutions;
using DalsaTix.Core.Model.Forms.Events;
using DalsaTix.Core.Model.OAuthServer;
using DalsaTix.Core.Model.Resources;
using Tests.Common;
using Xunit;
using static Tests.Common.RecordingDatabase;

namespace Tests.Core
{
    /// <summary>
    /// A capture solution with an e-mail import channel linked to a sign-in (OAuth) server, read through 025's
    /// CaptureSolutionReader on 017's repository over the recording database while the sign-in service cannot be reached;
    /// the validators a published document group keeps; and fuzzy search words cleaned of the removed characters a fuzzy database names.
    /// </summary>
    [Collection("Repositories")]
    public sealed class CaptureSolutionAndFuzzySearchMendTests : IDisposable
    {
        /// <summary>
        /// Each id is a 32-character hex string; Process is also turned into bytes by
        /// BinaryConverter for the stored row.
        /// </summary>
        private const string Solution = "7C1D0000000000000000000000000001";
        private const string Process = "7C1D0000000000000000000000000002";
        private const string SignIn = "7C1D0000000000000000000000000003";

        public CaptureSolutionAndFuzzySearchMendTests()
        {
            // xUnit builds a new instance for every test, so this reset runs before each test.
            DependencyInjector.Uninitialize();
        }

        public void Dispose()
        {
            DependencyInjector.Uninitialize();
        }

        [Fact]
        public void ASolutionReadWhileTheSignInServiceFailsKeepsItsSignInServerLink()
        {
            // A version 1 solution linked to the "Mail" sign-in server is serialized to XML, which
            // is the form the database row holds.
            var stored = new CaptureSolution { Id = Solution, Version = 1 };
            stored.EmailImportSettings.OAuthServerIdentity = new OAuthServerIdentity { Id = SignIn, Name = "Mail" };
            string xml = XmlConverter.ConvertToXml(stored);
            // Only the capture solution query gets a row: the XML, the process id as bytes and
            // three nulls. Every other command gets an empty table.
            using (new RecordingDatabase { Rows = c => c.CommandText.Contains("FROM CAPTURE_SOLUTION CS") ? Row(xml, BinaryConverter.ConvertStringToByte(Process), DBNull.Value, DBNull.Value, DBNull.Value) : new DataTable() })
            {
                // No sign-in service answers here (no endpoint is configured for it).
                CaptureSolution read = new CaptureSolutionReader().GetCaptureSolution("session", new CaptureSolutionIdentity { Id = Solution }, new ResourceIdentity { Id = Process }, false);

                // The solution is reported as not connected, yet the identity must still carry
                // SignIn. With ?. a dropped link fails as a value mismatch instead of a
                // NullReferenceException.
                Assert.False(read.EmailImportSettings.IsOAuthServerConnected);
                Assert.Equal(SignIn, read.EmailImportSettings.OAuthServerIdentity?.Id);
            }
        }

        [Fact]
        public void PublishingASolutionKeepsTheValidatorsOfADocumentTypeTheSolutionDoesNotHave()
        {
            // The validator is listed on the document type and is also referenced from the field
            // through its identity, so both places must survive.
            var validator = new StandardValidator();
            var field = new CaptureField { Name = "Total", Validators = new ValidatorIdentityCollection { validator.Identity } };
            var fieldGroup = new FieldGroup();
            fieldGroup.Fields.Add(field);
            var docType = new DalsaTix.Core.Model.Capture.DocumentType();
            docType.FieldGroups.Add(fieldGroup);
            docType.FieldValidators.Add(validator);
            var group = new DocumentGroup();
            group.DocumentTypes.Add(docType);

            // The private instance method is found by name. If it is renamed, GetMethod returns
            // null and this line throws. The solution passed holds only an Id.
            typeof(CaptureSolutionWriter).GetMethod("UpdateFieldFormattersAndValidators", BindingFlags.NonPublic | BindingFlags.Instance)
                .Invoke(new CaptureSolutionWriter(), new object[] { new CaptureSolution { Id = Solution }, group });

            // Assert.Same checks reference identity, so the original validator object must remain,
            // and Assert.Single makes sure it is the only one.
            Assert.Same(validator, Assert.Single(docType.FieldValidators));
            Assert.Same(validator.Identity, Assert.Single(field.Validators));
        }

        [Fact]
        public void UnderscoresDashesAndPlusSignsNamedAsRemovedCharactersAreRemovedFromSearchWords()
        {
            var database = new FuzzyDatabase { RemovedCharacters = "_-+" };
            var query = new SearchQuery { SearchWords = new[] { "AB_12-3+4", "Nut" } };

            new FuzzySearchStringHelper().UpdateSearchWords(database, query);

            // "AB_12-3+4" loses '_', '-' and '+' to give "AB1234", which is then lower-cased to
            // "ab1234". "Nut" has none of them and is only lower-cased.
            Assert.Equal(new[] { "ab1234", "nut" }, query.SearchWords);
        }
    }
}
