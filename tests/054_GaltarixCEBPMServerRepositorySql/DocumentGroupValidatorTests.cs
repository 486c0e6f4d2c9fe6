/*
 * Runs the internal DocumentGroupValidator through reflection on a three-level group: a root type,
 * Invoice under it and Credit note under Invoice. The type ids are written as hyphenated
 * lower-case guids, and the test expects no exception. The validator type is looked up by its full
 * name in the repository assembly. An exception it throws arrives wrapped in
 * TargetInvocationException, so the inner message becomes the failure text.
 */
using System;
using System.Reflection;
using DalsaTix.Core.Model.Capture;
using Galtarix.CEBPM.Server.Repository.SqlCommon;
using Xunit;

namespace Tests.ServerRepositorySql
{
    /// <summary>
    /// The check a document group passes before it is stored.
    /// </summary>
    public class DocumentGroupValidatorTests
    {
        [Fact]
        public void AThreeLevelGroupWithHyphenatedLowerCaseIdsIsValid()
        {
            // The ids are guids in another accepted form than the stored 32 upper-case digits.
            string root = "0c5d2a4e-1b3f-4a6d-8e9f-0a1b2c3d4e5f", invoice = "1c5d2a4e-1b3f-4a6d-8e9f-0a1b2c3d4e5f", creditNote = "2c5d2a4e-1b3f-4a6d-8e9f-0a1b2c3d4e5f";
            // The category and group ids use the 32-character form. The group's root type id is
            // the id of the first document type added below.
            var group = new DocumentGroup { Name = "Invoices", Category = { Id = new string('C', 32) }, Identity = { Id = new string('A', 32) }, RootDocumentType = new DocumentTypeIdentity { Id = root } };
            group.DocumentTypes.Add(new DocumentType { Identity = { Id = root } });
            group.DocumentTypes.Add(new DocumentType { Name = "Invoice", Identity = { Id = invoice }, ParentDocumentType = new DocumentTypeIdentity { Id = root } });
            group.DocumentTypes.Add(new DocumentType { Name = "Credit note", Identity = { Id = creditNote }, ParentDocumentType = new DocumentTypeIdentity { Id = invoice } });

            // Assembly.GetType returns null for a name it does not find, which would make the next
            // call fail with NullReferenceException.
            var validator = typeof(ProjectCommonRepository).Assembly.GetType("Galtarix.CEBPM.Server.Repository.SqlCommon.Validation.DocumentGroupValidator");
            try
            {
                // Passing true lets Activator.CreateInstance use a non-public parameterless
                // constructor.
                validator.GetMethod("ValidateDocumentGroup").Invoke(Activator.CreateInstance(validator, true), new object[] { group });
            }
            catch (TargetInvocationException e)
            {
                // The validator's own message is reported instead of the reflection wrapper's.
                Assert.Fail(e.InnerException.Message);
            }
        }
    }
}
