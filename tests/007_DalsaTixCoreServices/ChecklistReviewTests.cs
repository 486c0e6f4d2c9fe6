using System.Linq;
using DalsaTix.Common.Utilities;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Interfaces.Repository;
using DalsaTix.Core.Model.Jobs;
using DalsaTix.Core.Model.Variables;
using DalsaTix.Core.Services;
using Tests.Common;
using Xunit;

namespace Tests.CoreServices
{
    /// <summary>
    /// 007's review of a live job's checklist: the job is JobLifecycleTests' (017's job repository over its store), the
    /// variable repository stands in, holding the checklist as the runtime checklist of 025's ChecklistVariableProcessor.
    /// </summary>
    [Collection("Repositories")]
    public sealed class ChecklistReviewTests
    {
        [Fact]
        public void AJobsChecklistIsWrittenBackReviewedForTheJob()
        {
            const string Checklist = "<Checklist><DisplayText>Checks</DisplayText><CheckListItems><CheckListItem><Name>Signed</Name><DisplayText>Signed?</DisplayText>" +
                "<TemplateColumns><TemplateColumn><DisplayText>Done</DisplayText><Status>1</Status></TemplateColumn></TemplateColumns></CheckListItem></CheckListItems><State>ReadyForReview</State></Checklist>";
            using (var jobs = new JobLifecycleTests())
            {
                Fake<IVariableRepository> variables = null;
                JobIdentity job = null;
                jobs.Run(() =>
                {
                    jobs.CreateJob();
                    job = new JobIdentity { Id = BinaryConverter.ConvertByteToString((byte[])jobs.Database["JOB"].Single()["JOB_ID"]) };
                    variables = Repositories.Register<IVariableRepository>().On("GetValuesForVariables", a =>
                    {
                        foreach (Variable variable in (VariableCollection)a[0])
                        {
                            variable.VariableType = VariableType.ChecklistItemVariable;
                            variable.Value = Checklist;
                        }

                        return null;
                    });
                    new ChecklistService().ReviewChecklistVariables("6D1E2F3A4B5C46E8A9B7C6D5E4F30275", job, new VariableIdentityCollection { new VariableIdentity { Id = "CHECKS" } });
                });

                var written = (Variable)Assert.Single(variables.CallsOf("UpdateAWFVariable"))[1];
                Assert.Equal(job.Id, written.Identity.OwnerId);
                Assert.Equal("Reviewed", new DalsaTix.Core.Variables.ChecklistVariableHelper((string)written.Value).GetState());
            }
        }
    }
}
