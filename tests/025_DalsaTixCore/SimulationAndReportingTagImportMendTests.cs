/*
 * Tests three behaviours: work allocation for a resource whose next schedule starts before a
 * queued activity could finish, the names SimulationHelper puts on associated process results, and
 * which reporting tags SpaPackageImport saves. RefFake is a RealProxy that records each call and
 * lets an answer write ref and out arguments back, which the activity duration call needs. The
 * simulation service is passed to the helper as an object. The process repository is registered in
 * the DependencyInjector's container through reflection.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.Remoting.Messaging;
using System.Runtime.Remoting.Proxies;
using System.Threading.Tasks;
using DalsaTix.Common.Caching;
using DalsaTix.Common.Utilities;
using DalsaTix.Core.Model.Activities;
using DalsaTix.Core.Model.BusinessCalendars;
using DalsaTix.Core.Model.Capture;
using DalsaTix.Core.Model.Interfaces.Repository;
using DalsaTix.Core.Model.Interfaces.Services;
using DalsaTix.Core.Model.Server;
using DalsaTix.Core.Model.Simulation;
using DalsaTix.Core.Model.Simulation.Results;
using DalsaTix.Core.Model.SpaPackages;
using DalsaTix.Core.Processes;
using DalsaTix.Core.Simulation;
using DalsaTix.Core.SpaPackage;
using Tests.Common;
using Unity;
using Xunit;
using Simulation = DalsaTix.Core.Model.Simulation.Simulation;
using SimulationHelper = DalsaTix.Core.Simulation.SimulationHelper;

namespace Tests.Core
{
    /// <summary>Simulation work allocation and associated process results, and the reporting tags a package import saves.</summary>
    [Collection("Repositories")]
    public class SimulationAndReportingTagImportMendTests
    {
        [Fact]
        public void AResourceWhoseQueuedActivityWouldRunIntoItsNextScheduleTakesNothingAndTheTickEnds()
        {
            // The fixed start of the tick; the resource's next schedule starts 30 minutes later.
            var now = new DateTime(2026, 1, 5, 9, 0, 0);
            // The activity takes an hour; the resource's next schedule starts in half an hour.
            var processes = new RefFake<IProcessRepository>().On("GetActivityDurations", args => { args[3] = 3600L; return null; });
            // Puts this proxy in the container, so code that resolves IProcessRepository gets it.
            processes.Register();
            // The answer adds one queued activity, node 3 of PROCESS-1, to the collection passed
            // as the seventh argument.
            var service = new RefFake<ISimulationService>().On("SimGetRuntimeWorkqueue", args =>
            {
                ((JobActivitySummaryCollection)args[6]).Add(new JobActivitySummary { JobId = "JOB-1", ProcessId = "PROCESS-1", Version = 1, NodeId = 3 });
                return null;
            });
            var resource = new SimResource { Status = (short)SimResourceStatusType.Resource_Active };
            resource.Identity.Id = "RESOURCE-1";
            resource.SimResourceScheduleCollection.Add(new SimResourceSchedule { ActualStartTime = now.AddMinutes(30) });
            var simulation = new Simulation();
            simulation.Resources.Add(resource);

            ServerSettingsCache.AddItem(new ServerSettings());
            try
            {
                // Runs on a pool thread so that a tick which never ends fails the Wait after 30
                // seconds instead of hanging the test run.
                var tick = Task.Run(() => new SimulationHelper().ProcessActivityWorkAllocations(simulation, "SIM-1", service.Object, now, false, new BusinessCalendar(), new SimDelegationCollection()));

                Assert.True(tick.Wait(TimeSpan.FromSeconds(30)), "The work allocation of the tick did not end.");
            }
            finally
            {
                ServerSettingsCache.RemoveItem();
            }

            // The work queue is read once and no pending activity is taken, so the resource gets
            // no work and stays active.
            Assert.Single(service.CallsOf("SimGetRuntimeWorkqueue"));
            Assert.Empty(service.CallsOf("SimTakePendingActivity"));
            Assert.Equal((short)SimResourceStatusType.Resource_Active, resource.Status);
        }

        [Fact]
        public void TheResultsOfAnAssociatedProcessCarryItsOwnName()
        {
            // One result links PARENT to version 2 of CHILD, with no process names set.
            var found = new SimulationAssociatedProcessResult { NumberOfJobs = 2 };
            found.ParentProcess.Id = "PARENT";
            found.AssociatedProcess.Id = "CHILD";
            found.AssociatedProcess.Version = 2;
            // Exception results return that one result and create-new-job results return none, so
            // exactly one result is expected.
            Repositories.Register<ISimulationRepository>()
                .On("GetAssociatedExceptionsResults", args => new SimulationAssociatedProcessResultCollection { found })
                .On("GetAssociatedCreateNewJobResults", args => new SimulationAssociatedProcessResultCollection());
            var simulation = new Simulation();
            // Identity = { ... } sets members of the existing Identity object rather than
            // assigning a new one.
            simulation.Processes.Add(new SimProcessMap { Identity = { Id = "PARENT", Name = "Claims", Version = 1 } });
            simulation.Processes.Add(new SimProcessMap { Identity = { Id = "CHILD", Name = "Fraud check", Version = 2 } });

            // The test expects the names to come from the simulation's process maps, matched by
            // id.
            var result = Assert.Single(new SimulationHelper().GetSimResultsAssociatedMap(simulation, new SimulationReader(), new ProcessReader()));

            Assert.Equal("Claims", result.ParentProcess.Name);
            Assert.Equal("Fraud check", result.AssociatedProcess.Name);
            // The version is compared as the double 2d.
            Assert.Equal(2d, result.AssociatedProcess.Version);
        }

        [Fact]
        public void AnImportSavesOnlyTheReportingTagsWhoseNamesAreFree()
        {
            var taken = new ReportingTag { Id = "TAG-TAKEN", Name = "Region" };
            var free = new ReportingTag { Id = "TAG-FREE", Name = "Branch" };
            // DoesReportingTagExist answers true only for TAG-TAKEN's id. GetReportingTags returns
            // one existing tag, TAG-OLD, whose name Region is the same as TAG-TAKEN's.
            var server = Repositories.Register<IServerRepository>()
                .On("DoesReportingTagExist", args => ((ReportingTag)args[0]).Id == taken.Id)
                .On("GetReportingTags", args => new ReportingTagCollection { new ReportingTag { Id = "TAG-OLD", Name = "Region" } });
            var result = new SpaPackageImportResult();

            new SpaPackageImport().InternalImportReportingTags(new ReportingTagCollection { taken, free }, result, false);

            // SaveReportingTags is expected once, with the existing TAG-OLD first and TAG-FREE
            // appended; TAG-TAKEN is left out and reported in the result.
            var saved = (ReportingTagCollection)Assert.Single(server.CallsOf("SaveReportingTags"))[0];
            Assert.Equal(new[] { "TAG-OLD", "TAG-FREE" }, saved.Select(tag => tag.Id));
            Assert.Equal("TAG-TAKEN", Assert.Single(result.ReportingTags).Identity.Id);
        }

        /// <summary>
        /// A fake contract like <see cref="Fake{T}"/> whose answers may set ref arguments: the
        /// arguments go back to the caller as the call's out arguments.
        /// </summary>
        private sealed class RefFake<T> : RealProxy where T : class
        {
            /// <summary>
            /// Answers keyed by method name; a later On for the same name replaces the earlier
            /// answer.
            /// </summary>
            private readonly Dictionary<string, Func<object[], object>> answers = new Dictionary<string, Func<object[], object>>();

            /// <summary>
            /// Each call in order, paired with its argument array. The array is kept by reference,
            /// so it shows whatever the answer wrote into it.
            /// </summary>
            private readonly List<KeyValuePair<string, object[]>> calls = new List<KeyValuePair<string, object[]>>();

            /// <summary>
            /// RealProxy needs the proxied type, and GetTransparentProxy works only when T is an
            /// interface or a MarshalByRefObject.
            /// </summary>
            public RefFake() : base(typeof(T))
            {
            }

            /// <summary>
            /// Each read asks RealProxy for its transparent proxy, and every call made on that
            /// proxy arrives in Invoke.
            /// </summary>
            public T Object => (T)GetTransparentProxy();

            /// <summary>
            /// Returns this so calls to On can be chained.
            /// </summary>
            public RefFake<T> On(string method, Func<object[], object> answer)
            {
                answers[method] = answer;
                return this;
            }

            /// <summary>
            /// The argument arrays of the calls to that method, oldest first, or an empty list if
            /// there were none.
            /// </summary>
            public IList<object[]> CallsOf(string method) => calls.Where(c => c.Key == method).Select(c => c.Value).ToList();

            /// <summary>
            /// First registers T the usual way. It then reads DependencyInjector's private static
            /// field container by reflection and registers this proxy as T's instance, so resolving
            /// T yields the proxy. The field must exist under that name and hold an
            /// IUnityContainer, or GetValue or the cast throws.
            /// </summary>
            public void Register()
            {
                Repositories.Register<T>();
                var field = typeof(DependencyInjector).GetField("container", BindingFlags.NonPublic | BindingFlags.Static);
                ((IUnityContainer)field.GetValue(null)).RegisterInstance(typeof(T), Object);
            }

            /// <summary>
            /// Records the call and runs its answer if one is set. Without an answer it returns the
            /// default of a value return type, and null for reference types and void. It sends args
            /// back as the out arguments, so ref and out parameters receive what the answer wrote.
            /// </summary>
            public override IMessage Invoke(IMessage message)
            {
                var call = (IMethodCallMessage)message;
                var args = call.Args;
                calls.Add(new KeyValuePair<string, object[]>(call.MethodName, args));
                Func<object[], object> answer;
                object result = null;
                var type = ((MethodInfo)call.MethodBase).ReturnType;
                if (answers.TryGetValue(call.MethodName, out answer))
                {
                    result = answer(args);
                }
                else if (type.IsValueType && type != typeof(void))
                {
                    // A value type cannot come back as null, so for example an int method without
                    // an answer returns 0 and a bool method returns false.
                    result = Activator.CreateInstance(type);
                }

                // ReturnMessage is given args and their count, so the arguments are copied back to
                // the caller's ref and out parameters.
                return new ReturnMessage(result, args, args.Length, call.LogicalCallContext, call);
            }
        }
    }
}
