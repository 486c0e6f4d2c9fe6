/*
 * Separate tests each drive one piece of core or scripting code directly: CLR component execution
 * under a German culture, decision table collect operators, fragment versions for case jobs
 * through repository stubs, AutoStore table tags, and the handling of a busy script server.
 * ClrComponentTotals is the component that the first test loads by its assembly and type name.
 * CaseJob builds the minimal case-linked job that both case-job tests share.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.ServiceModel;
using System.Threading;
using System.Xml.Linq;
using DalsaTix.Common;
using DalsaTix.Common.ErrorHandling;
using DalsaTix.Core;
using DalsaTix.Core.Activities;
using DalsaTix.Core.Model.Activities;
using DalsaTix.Core.Model.CaseProcesses;
using DalsaTix.Core.Model.Interfaces.Repository;
using DalsaTix.Core.Model.Jobs;
using DalsaTix.Core.Model.Processes;
using DalsaTix.Core.Model.Variables;
using DalsaTix.Scripting.DotNetAssembly;
using DalsaTix.Scripting.Utilities;
using Tests.Common;
using Xunit;

namespace Tests.Core
{
    /// <summary>CLR component fractions on a comma-decimal server, decision table collect operators, the fragment version a case job creates, AutoStore table tags and a busy script server.</summary>
    [Collection("Repositories")]
    public class ClrComponentAndCaseJobMendTests
    {
        [Fact]
        public void ClrComponentArraysOfFractionsKeepTheirValueOnACommaDecimalServer()
        {
            // The inputs form a three-row grid of names, type names and values. Each input value
            // is a one-element object array, and the last column is the decimal result, which
            // starts as null.
            var parameters = new AssemblyMethodParameters
            {
                ClrCompId = typeof(ClrComponentTotals).Assembly.FullName,
                ClrTypeId = typeof(ClrComponentTotals).FullName,
                ClrMethodId = "Total",
                DuplicateMethodNo = 1,
                ClrCompInputs = new object[,]
                {
                    { "singles", "decimals", "doubles", "total" },
                    { "Single", "Decimal", "Double", "Decimal" },
                    { new object[] { 1.5f }, new object[] { 2.25m }, new object[] { 0.5d }, null },
                },
                ProcessedVariables = new AssemblyMethodVariables(),
            };

            // The culture is saved and then restored in finally, so later tests on this thread do
            // not run under de-DE, where the comma is the decimal separator.
            CultureInfo culture = Thread.CurrentThread.CurrentCulture;
            object[,] output;
            try
            {
                Thread.CurrentThread.CurrentCulture = new CultureInfo("de-DE");
                output = (object[,])new DotNetAssemblyExecutor().InternalExecuteClrComponent(parameters, AppDomain.CurrentDomain.BaseDirectory).OutputVariables;
            }
            finally
            {
                Thread.CurrentThread.CurrentCulture = culture;
            }

            // The expected total is 1.5 + 2.25 + 0.5 = 4.25. All three parts are exact in binary,
            // so only a misread fraction could change the sum.
            Assert.Equal(4.25m, output[2, 0]);
        }

        [Fact]
        public void DecisionTableMinAndMaxIgnoreAnEmptyFirstHit()
        {
            // In each list the first hit is null, which must be skipped instead of becoming the
            // result.
            dynamic positives = new object[] { null, 4.0, 9.0 };
            dynamic negatives = new object[] { null, -4.0, -9.0 };
            dynamic rows = new object[] { new object[] { null, 5.0 }, new object[] { 3.0, 7.0 }, new object[] { 2.0, 6.0 } };

            Assert.Equal(new object[] { 4.0 }, (object[])DecisionTableHelper.ApplyCollectOperator(positives, (short)CollectPolicyOperator.Min));
            Assert.Equal(new object[] { -4.0 }, (object[])DecisionTableHelper.ApplyCollectOperator(negatives, (short)CollectPolicyOperator.Max));
            // The operator works per column here. Column 0 holds null, 3 and 2, giving 2. Column 1
            // holds 5, 7 and 6, giving 5.
            Assert.Equal(new object[] { 2.0, 5.0 }, (object[])DecisionTableHelper.ApplyCollectOperator(rows, (short)CollectPolicyOperator.Min));
        }

        [Fact]
        public void ACaseJobCreatesTheFragmentAtItsCompatibleVersion()
        {
            // Records the process version that each settings request received.
            var asked = new List<double>();
            var jobs = Repositories.Register<IJobRepository>()
                .On("GetCompatibleVersionOfFragmentForCase", args => 3d);
            Repositories.Register<IProcessRepository>()
                .On("GetMapSTAndTXSettings", args =>
                {
                    asked.Add(((ProcessIdentity)args[0]).Version);
                    return new ProcessData();
                });
            var job = CaseJob();
            // The fragment starts at version -1, and the stub's compatible version of 3 is
            // expected to replace it.
            var node = new CreateNewJobActivity { CreateJobProcess = new ProcessIdentity { Id = "FRAGMENT", Version = -1d } };
            bool synchronousMap = false;

            new ActivityExecutor().SetupCreateNewJobInformation(job, node, ref synchronousMap, new VariableCollection());

            // The lookup runs exactly once, and the settings are then asked for only at version 3.
            Assert.Single(jobs.CallsOf("GetCompatibleVersionOfFragmentForCase"));
            Assert.Equal(new[] { 3d }, asked);
            Assert.Equal(3d, node.CreateJobProcess.Version);
        }

        [Fact]
        public void AFailedFragmentVersionLookupStopsTheCaseJob()
        {
            Repositories.Register<IJobRepository>()
                .On("GetCompatibleVersionOfFragmentForCase", args => { throw ExceptionHandler.CreateSystemException(ErrorCode.UnableToExecuteDBQuery, null); });
            var processes = Repositories.Register<IProcessRepository>()
                .On("GetMapSTAndTXSettings", args => new ProcessData());
            var node = new CreateNewJobActivity { CreateJobProcess = new ProcessIdentity { Id = "FRAGMENT", Version = -1d } };
            bool synchronousMap = false;

            var error = Assert.Throws<DalsaTix.Common.ErrorHandling.SystemException>(() => new ActivityExecutor().SetupCreateNewJobInformation(CaseJob(), node, ref synchronousMap, new VariableCollection()));

            Assert.Equal(ErrorCode.UnableToExecuteDBQuery, error.ErrorCode);
            // The settings are never requested, so the lookup failure ends setup before any
            // settings are read.
            Assert.Empty(processes.CallsOf("GetMapSTAndTXSettings"));
        }

        [Fact]
        public void AutoStoreTableTagsCarryCellTextAsWellFormedXmlAndCsv()
        {
            // The cell text includes '&', '<', '>' and a double quote, which XML and CSV must both
            // escape.
            var table = new AsOccContract.Table { tableName = "Lines" };
            table.headerRow.AddItem("Item");
            table.headerRow.AddItem("Note");
            var row = new AsOccContract.Table.Row();
            row.AddItem("Nuts & Bolts <M8>");
            row.AddItem("12\" long");
            table.TableRows.Add(row);

            Dictionary<string, string> tags = table.GetRRTs("T").ToDictionary(field => field.Name, field => field.Content);
            string xml = tags.Single(tag => tag.Key.Contains("Lines.XMLRows")).Value;
            string csv = tags.Single(tag => tag.Key.Contains("Lines.CSVwithoutHeader")).Value;

            XElement rows = XElement.Parse(xml);
            // The parse succeeds only if the markup characters are escaped. Each row is a rowID
            // element with one child named after each header.
            Assert.Equal("Nuts & Bolts <M8>", rows.Element("rowID").Element("Item").Value);
            // Each cell is quoted and cells are separated by ';'. The embedded quote is doubled
            // ("12"" long"), the line ends with Environment.NewLine, and no header line comes
            // first.
            Assert.Equal("\"Nuts & Bolts <M8>\";\"12\"\" long\"" + Environment.NewLine, csv);
        }

        [Fact]
        public void ABusyScriptServerIsWaitedForInsteadOfReplaced()
        {
            bool createProcess = false;
            bool executeAssembly = false;
            int retryCount = 0;

            // The flags start false and the retry count starts at 0. The method reports its choice
            // through the ref arguments.
            AssemblyErrorProcessor.ProcessRuntimeException(new ServerTooBusyException("busy"), AssemblyErrorProcessor.RetrieveSupportedErrorTypes(), ref createProcess, ref executeAssembly, ref retryCount);

            // The call is to run again on the existing script server rather than start a new
            // process.
            Assert.True(executeAssembly);
            Assert.False(createProcess);
        }

        private static Job CaseJob()
        {
            // The job carries both a job id and an associated case id.
            var job = new Job { AssociatedCaseJob = new CaseIdentity { CaseId = "CASE-1" } };
            job.JobIdentity.Id = "JOB-1";
            return job;
        }
    }

    public class ClrComponentTotals
    {
        public decimal Total(float[] singles, decimal[] decimals, double[] doubles)
        {
            // Each array is summed in its own type and then converted to decimal before the
            // results are added.
            return (decimal)singles.Sum() + decimals.Sum() + (decimal)doubles.Sum();
        }
    }
}
