/*
 * Gives the job repository static handles to the process, activity, resource, server, case,
 * work-queue definition and variable repositories, each created once through RepositoryFactory and
 * shared by every JobCommonRepository instance.
 */
#region Using Directives

using System.Data.Common;
using System.Security.Cryptography;
using System.Xml.Serialization;
using DalsaTix.Common;
using DalsaTix.Core.Model.Interfaces.Repository;
using DalsaTix.Core.Model.Jobs;
using DalsaTix.Core.Model.Nodes;
using DalsaTix.Core.Model.Processes;
using DalsaTix.Core.Model.Queries;
using DalsaTix.Core.Model.Roles;
using DalsaTix.Integration.Common.ErrorHandling.FaultData;
using DalsaTix.Core.Model.Common;
using DalsaTix.Core.Model.ThreadPools;
using DalsaTix.Core.Model.Factories;

#endregion

namespace DalsaTix.Repository.SqlCommon
{
    public partial class JobCommonRepository : BaseRepository, IJobRepository
    {
        /// <summary>
        /// These static initializers run in declaration order when the class is first used, so one
        /// set of repository objects serves all instances; an exception thrown by a factory call
        /// here surfaces as a TypeInitializationException.
        /// </summary>
        private static IProcessRepository processCommonRepository = RepositoryFactory.CreateProcessRepository();
        private static IActivityRepository activityCommonRepository = RepositoryFactory.CreateActivityRepository();
        private static IResourceRepository resourceCommonRepository = RepositoryFactory.CreateResourceRepository();
        private static IServerRepository serverCommonRepository = RepositoryFactory.CreateServerRepository();
        private static ICaseRepository caseCommonRepository = RepositoryFactory.CreateCaseRepository();
        private static IWorkQueueDefinitionRepository workqueueDefinitionRepository = RepositoryFactory.CreateWorkQueueDefinitionRepository();
        private static IVariableRepository variableRepository = RepositoryFactory.CreateVariableRepository();
    }
}
