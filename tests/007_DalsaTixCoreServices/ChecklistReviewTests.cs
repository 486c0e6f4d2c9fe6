/*
 * Two checklist cases. The first seeds a store with a template of one item and one column, plus
 * the process's CHECKS variable whose value names that template. It layers the store over
 * JobLifecycleTests' recording delegates, creates a job and reads the checklist's state before and
 * after ReviewChecklistVariables. The second swaps the dependency registrations for stubs: a valid
 * session, category access answered false, and an item and template in one category. It expects
 * both reads by identity to be refused.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DalsaTix.Common.Utilities;
using DalsaTix.Core.Model.Categories;
using DalsaTix.Core.Model.Checklists;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Interfaces.Repository;
using DalsaTix.Core.Model.Jobs;
using DalsaTix.Core.Model.Users;
using DalsaTix.Core.Model.Variables;
using DalsaTix.Core.Services;
using DalsaTix.Core.Variables;
using Tests.Common;
using Xunit;

namespace Tests.CoreServices
{
    /// <summary>
    /// A job's checklist, from the job's creation to its review, through 007's services on 017's repositories: the job is
    /// JobLifecycleTests' ("Flow" holding the checklist variable CHECKS of a template of one item and one column), and the
    /// VARIABLE and checklist rows are kept in a store of their own over its recording database.
    /// </summary>
    [Collection("Repositories")]
    public sealed class ChecklistReviewTests
    {
        private const string Session = "6D1E2F3A4B5C46E8A9B7C6D5E4F30275";

        [Fact]
        public void AJobsChecklistIsReadReviewedAndReadBackReviewed()
        {
            // The same bytes serve as the template's UNIQUE_ID and the column's TEMPLATE_ID, and,
            // as text, go inside the variable's VAR_VALUE.
            byte[] template = Guid.NewGuid().ToByteArray();
            var store = new JobLifecycleTests.Store("VARIABLE", "CHECKLIST_TEMPLATE", "CHECKLIST_ITEM", "CHECKLIST_TEMPLATE_COLUMN");
            store["CHECKLIST_TEMPLATE"].Add(Row("UNIQUE_ID", template, "NAME", "Checks", "DISPLAY_TEXT", "Checks", "RECORD_TO_PI", false, "LAST_MODIFIED_DATE", DateTime.Now));
            store["CHECKLIST_ITEM"].Add(Row("UNIQUE_ID", Guid.NewGuid().ToByteArray(), "NAME", "Signed", "DISPLAY_TEXT", "Signed?", "POSITION", (short)1, "LAST_MODIFIED_DATE", DateTime.Now));
            store["CHECKLIST_TEMPLATE_COLUMN"].Add(Row("TEMPLATE_ID", template, "COLUMN_ID", 1, "NAME", "Done", "POSITION", (short)1));
            var states = new List<string>();
            using (var jobs = new JobLifecycleTests())
            {
                // Added inside the using because the process id comes from the JobLifecycleTests
                // instance; the row is owned by that process at version 1.0.
                store["VARIABLE"].Add(Row("OWNER_ID", BinaryConverter.ConvertStringToByte(jobs.processId), "VERSION", 1.0m, "VAR_ID", "CHECKS", "VAR_TYPE", (short)VariableType.Checklist, "DYNAMIC", false,
                    "DISPLAY_NAME", "Checks", "IS_SECURE", false, "VAR_VALUE", "<Checklist><TemplateID>" + BinaryConverter.ConvertByteToString(template) + "</TemplateID></Checklist>"));
                jobs.Run(() =>
                {
                    var rows = jobs.Recording.Rows;
                    var changed = jobs.Recording.Changed;
                    // Only commands naming the store's four tables are served here; all others
                    // fall through to the flow's captured delegates.
                    jobs.Recording.Rows = c => store.TableOf(c) != null ? store.Read(c) : rows(c);
                    jobs.Recording.Changed = c => store.TableOf(c) != null ? store.Write(c) : changed(c);
                    jobs.CreateJob();
                    // Single also checks that CreateJob made exactly one JOB row.
                    var job = new JobIdentity { Id = BinaryConverter.ConvertByteToString((byte[])jobs.Database["JOB"].Single()["JOB_ID"]) };
                    // Reads the job's variables, parses the CHECKS value as checklist XML and
                    // records its state, so each call adds one entry.
                    Action read = () => states.Add(new ChecklistVariableHelper((string)new JobService().GetJobVariables(Session, job, DataFormat.Default, false).FindVariable("CHECKS").Value).GetState());

                    read();
                    new ChecklistService().ReviewChecklistVariables(Session, job, new VariableIdentityCollection { new VariableIdentity { Id = "CHECKS" } });
                    read();
                });
            }

            // Read before review, then read after it.
            Assert.Equal(new[] { "ReadWrite", "Reviewed" }, states);
        }

        /// <summary>A checklist item and a template read by identity are refused to a user who may not view their category, as its lists are.</summary>
        [Fact]
        public void AnItemAndATemplateOfACategoryTheUserMayNotViewAreRefusedByIdentity()
        {
            var category = new CategoryIdentity { Id = "C4B2C3D4E5F60718293A4B5C6D7E8F90" };
            // Uninitialized both before and after, so these stubs cannot leak into other tests of
            // the collection.
            DependencyInjector.Uninitialize();
            try
            {
                Repositories.Register<IUserRepository>().On("ValidateSession", a => new Session { SessionId = Session, ResourceId = "B4B2C3D4E5F60718293A4B5C6D7E8F90" });
                Repositories.Register<IResourceRepository>().On("DoesResourceHasAccessToCategory", a => false);
                Repositories.Register<IChecklistRepository>().On("GetChecklistItem", a => new ChecklistItem { Category = category }).On("GetChecklistTemplate", a => new ChecklistTemplate { Category = category });

                // The stubs ignore their arguments, so the identity's value does not matter; only
                // the category's access decides the refusal.
                Assert.Contains("CategorySecurityAccessDenied", Assert.ThrowsAny<Exception>(() => new ChecklistService().GetChecklistItem(Session, new ChecklistItemIdentity { Id = category.Id })).Message);
                Assert.Contains("CategorySecurityAccessDenied", Assert.ThrowsAny<Exception>(() => new ChecklistService().GetChecklistTemplate(Session, new ChecklistTemplateIdentity { Id = category.Id })).Message);
            }
            finally
            {
                DependencyInjector.Uninitialize();
            }
        }

        /// <summary>
        /// Pairs alternate column and value; an odd last element is dropped by the integer
        /// division, e.g. five arguments give two columns. Keys ignore case, and a repeated column
        /// name makes ToDictionary throw.
        /// </summary>
        private static Dictionary<string, object> Row(params object[] columnsAndValues) =>
            Enumerable.Range(0, columnsAndValues.Length / 2).ToDictionary(i => (string)columnsAndValues[2 * i], i => columnsAndValues[2 * i + 1], StringComparer.OrdinalIgnoreCase);
    }
}
