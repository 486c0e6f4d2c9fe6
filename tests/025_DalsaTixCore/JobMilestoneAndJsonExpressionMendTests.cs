/*
 * Tests milestone calculations against a fixed start time, with the process repository returning
 * fixed triggers or milestones. It also tests how an integration session reads milestone names,
 * and how JSON expressions behave under a comma-decimal culture. NewJob resets cached server
 * settings to defaults, and the tests that change culture or settings restore them in finally
 * blocks, so these tests do not leak state into one another. Expected times are stated as offsets
 * of Start, which keeps the arithmetic visible.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Threading;
using DalsaTix.Common.Caching;
using DalsaTix.Core.CaseProcesses;
using DalsaTix.Core.JobMilestone;
using DalsaTix.Core.JsonExpression;
using DalsaTix.Core.Model.CustomException;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Interfaces.Repository;
using DalsaTix.Core.Model.Jobs;
using DalsaTix.Core.Model.Milestones;
using DalsaTix.Core.Model.Processes;
using DalsaTix.Core.Model.Server;
using DalsaTix.Core.Model.Targets;
using DalsaTix.Core.Model.Users;
using DalsaTix.Core.Model.Variables;
using Tests.Common;
using Xunit;
using JobMilestone = DalsaTix.Core.Model.Jobs.JobMilestone;

namespace Tests.Core
{
    /// <summary>Job milestone escalations and target dates, the process milestones a session reads, and JSON expressions on a comma-decimal server.</summary>
    [Collection("Repositories")]
    public class JobMilestoneAndJsonExpressionMendTests
    {
        /// <summary>
        /// Every expected target time in this class is Start plus a whole number of hours.
        /// </summary>
        private static readonly DateTime Start = new DateTime(2026, 3, 2, 9, 0, 0);

        /// <summary>
        /// Resets cached server settings before each job, so a setting such as multilingual
        /// processes cannot carry over. The job starts with an empty milestone collection for the
        /// processor to fill.
        /// </summary>
        private static Job NewJob()
        {
            ServerSettingsCache.UpdateItem(new ServerSettings());
            return new Job { VariableOwnerId = "0123456789ABCDEF0123456789ABCDEF", StartTime = Start, JobMilestones = new JobMilestoneCollection() };
        }

        /// <summary>
        /// Builds a milestone due a given number of seconds after the milestone named by anchor.
        /// </summary>
        private static Milestone RelativeMilestone(string name, string anchor, int seconds)
        {
            var milestone = new Milestone { Relative = true, RelativeDuration = new Duration(seconds) };
            milestone.Identity.Name = name;
            milestone.RelativeToMilestone.Identity.Name = anchor;
            return milestone;
        }

        private static JsonExpressionVariableValue Expression(string path, JsonExpressionVarReturnType returnType)
        {
            var value = new JsonExpressionVariableValue { ReturnType = returnType };
            value.JsonExpression.ExpressionText = path;
            return value;
        }

        [Fact]
        public void AMilestoneTriggerEscalatesOnlyForAMilestoneTheJobHas()
        {
            var triggers = new MilestoneEscalationCollection();
            foreach (string name in new[] { "Review", "Approval" })
            {
                var trigger = new MilestoneEscalation();
                trigger.Identity.Name = name;
                // Each trigger fires one hour (3600 seconds) after its milestone's target time.
                trigger.Trigger.TimeInSeconds = 3600;
                triggers.Add(trigger);
            }

            Repositories.Register<IProcessRepository>().On("GetMapMilestoneTriggers", args => triggers);
            Job job = NewJob();
            // Only Review exists on the job, with a target of Start plus 2 hours.
            var milestones = new JobMilestoneCollection { new JobMilestone { Name = "Review", TargetFinishTime = Start.AddHours(2) } };

            JobMilestoneEscalationCollection escalations = new JobMilestoneProcessor().CalculateEscalationDateForMilestones(job, null, milestones, false);

            JobMilestoneEscalation escalation = Assert.Single(escalations);
            Assert.Equal("Review", escalation.Milestone.Name);
            // 2 hours of target plus 1 hour of trigger gives Start plus 3 hours, and the Approval
            // trigger yields nothing because the job has no such milestone.
            Assert.Equal(Start.AddHours(3), escalation.MilestoneTargetTime);
        }

        [Fact]
        public void AChainOfRelativeMilestonesCountsFromItsFixedEnd()
        {
            // Intake is the fixed end, due 2 hours after the job starts. Each relative milestone
            // adds 1 hour to its anchor, so Review is due at 3 hours, Approval at 4 and Payment at
            // 5.
            var fixedEnd = new Milestone { TargetDuration = new Duration(2 * 3600) };
            fixedEnd.Identity.Name = "Intake";
            var milestones = new MilestoneCollection
            {
                fixedEnd,
                RelativeMilestone("Review", "Intake", 3600),
                RelativeMilestone("Approval", "Review", 3600),
                RelativeMilestone("Payment", "Approval", 3600),
            };

            Repositories.Register<IProcessRepository>().On("GetMapMilestones", args => milestones);
            Job job = NewJob();

            new JobMilestoneProcessor().CalculateTargetDateForMilestones(job, new VariableCollection());

            Assert.Equal(Start.AddHours(3), job.JobMilestones.FindMilestone("Review").TargetFinishTime);
            Assert.Equal(Start.AddHours(4), job.JobMilestones.FindMilestone("Approval").TargetFinishTime);
            // Payment resolves through Approval and Review back to Intake, a chain of three
            // relative links.
            Assert.Equal(Start.AddHours(5), job.JobMilestones.FindMilestone("Payment").TargetFinishTime);
        }

        [Fact]
        public void AnIntegrationSessionReadsTheProcessMilestonesUnlocalized()
        {
            var review = new MilestoneSummary();
            review.Identity.Name = "Review";
            Repositories.Register<ICaseRepository>().On("GetMilestones", args => new MilestoneSummaryCollection { review });
            // A translation for the Review milestone exists and multilingual processes are
            // switched on, so only the session type can keep the name unlocalized.
            Repositories.Register<IServerRepository>().On("GetLocalisedStrings", args => new LocalisedStringCollection { new LocalisedString { Id = "Milestone_Review", Value = "Revue" } });
            ServerSettingsCache.UpdateItem(new ServerSettings { ServerEntity = new ServerSettingsServerEntity { EnableMultilingualProcesses = true } });
            MilestoneSummaryCollection milestones;
            try
            {
                // The integration process engine protocol is what makes the reader return the
                // stored name instead of the translation.
                milestones = new CaseReader().GetMilestones(new ProcessIdentity { Id = "0123456789ABCDEF0123456789ABCDEF", Version = 1 }, new SessionData { LogOnProtocol = LogOnProtocol.IntegrationProcessEngine });
            }
            finally
            {
                // Resets to default settings so multilingual processes stay off for later tests.
                ServerSettingsCache.UpdateItem(new ServerSettings());
            }

            Assert.Equal("Review", Assert.Single(milestones).Identity.Name);
        }

        [Fact]
        public void AJsonFractionIsReadAndAnArrayItemIsUpdatedOnACommaDecimalServer()
        {
            var type = VariableType.String;
            object rate;
            string updated;
            CultureInfo culture = Thread.CurrentThread.CurrentCulture;
            try
            {
                // de-DE uses a comma as its decimal separator and a period as its group separator,
                // so a culture-sensitive read of 1.5 would give the wrong number.
                Thread.CurrentThread.CurrentCulture = new CultureInfo("de-DE");
                rate = JsonExpressionEvaluator.EvaluateJsonExpression("{\"order\":{\"rate\":1.5}}", Expression("order.rate", JsonExpressionVarReturnType.Double), "rate", ref type);
                // Index 1 of the qty array is replaced by 9, parsed from the string as an Int64.
                updated = JsonExpressionEvaluator.EvaluateUpdateJsonVariable(Expression("order.qty[1]", JsonExpressionVarReturnType.Int64), "{\"order\":{\"qty\":[3,7]}}", "9");
            }
            finally
            {
                Thread.CurrentThread.CurrentCulture = culture;
            }

            Assert.Equal(1.5, rate);
            // The updated document comes back as compact JSON, with the other array item
            // unchanged.
            Assert.Equal("{\"order\":{\"qty\":[3,9]}}", updated);
        }
    }
}
