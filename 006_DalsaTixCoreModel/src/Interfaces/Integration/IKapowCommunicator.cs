/*
 * Contract for robot integration. Every call except ExecuteRPANode takes the full integration
 * site. Project lists, robot lists, signatures and executions come in two families, Kapow types
 * and RPA types, which share the site argument but not their identity types.
 */
#region

using System;
using System.Diagnostics.CodeAnalysis;
using DalsaTix.Core.Model.Integration;
using DalsaTix.Core.Model.Integration.Kapow;
using DalsaTix.Core.Model.QuickRPA;
using DalsaTix.Scripting.DotNetAssembly;


#endregion

namespace DalsaTix.Core.Model.Interfaces.Integration
{
    public interface IKapowCommunicator
    {
        bool IsValidSite(IntegrationSite site);

        KapowProjectIdentityCollection GetProjects(IntegrationSite site);

        KapowRobotIdentityCollection GetRobots(IntegrationSite site, KapowProjectIdentity projectIdentity);

        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "Rpa", Justification = "ok")]
        RPARobotSummaryCollection GetQuickRpaRobots(IntegrationSite site, RPAProjectIdentity projectIdentity, string inputTypeName);

        KapowRobotSignature GetRobotSignature(IntegrationSite site, KapowProjectIdentity projectIdentity, KapowRobotIdentity robotIdentity);

        /// <summary>
        /// Alongside the robot identity, this passes the process input data object and the
        /// multipleItemsReturned flag. Its result type differs from the one GetRobotSignature
        /// returns.
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "Rpa", Justification = "ok")]
        RPARobotSignature GetQuickRpaRobotSignature(IntegrationSite site, RPAProjectIdentity projectIdentity, RPARobotIdentity robotIdentity, Enumerations.ProcessDataObjectItem processInputDataObject, bool multipleItemsReturned);

        KapowRobotOutputCollection ExecuteRobot(IntegrationSite site, KapowRobotIdentity robotIdentity, KapowRobotInputCollection robotInputCollection);

        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "Rpa", Justification = "ok")]
        RPAProjectIdentityCollection GetQuickRPAProjects(IntegrationSite site);

        string ExecuteRPANode(RPARobotSettings robotSettings);

        /// <summary>
        /// The three handlers are typed as object, so the compiler checks nothing about them and
        /// callers must pass what the implementation expects. queueTimeout and queuePriority are
        /// plain ints with no range given here.
        /// </summary>
        KapowRobotOutputCollection ExecuteRobot3(IntegrationSite site, KapowRobotIdentity robotIdentity, KapowRobotInputCollection robotInputCollection, Int32 queueTimeout, Int32 queuePriority, KapowRobotSignature kapowRobotSignature, object assemblyOutputHandler, object robotHandler, object controllerHandler, AssemblyMethodParameters methodParameters);
    }
}
