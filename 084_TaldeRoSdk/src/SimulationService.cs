/*
 * Client-side wrapper that forwards simulation operations to a remote ISimulationService over WCF:
 * fetching, locking, saving, deleting, running and querying simulations and their results. Every
 * public method follows the same sequence. It asserts an unrestricted permission set, builds a
 * fresh channel factory from the stored binding, opens a channel, makes one remote call and
 * returns its result unchanged, then disposes the factory and reverts the assert. The only state
 * is the binding, which only the constructor writes and every call reads, so calls are independent
 * and need no particular order.
 */
using System;
using System.Security;
using System.Security.Permissions;
using System.ServiceModel.Channels;
using Agility.Sdk.Model.Factories;
using Agility.Sdk.Model.Interfaces.Services;
using DalsaTix.Common.Utilities;
using Agility.Sdk.Model;
using SimProc = Agility.Sdk.Model.Processes.ProcessIdentity;
using Agility.Sdk.Model.Resources;
using Agility.Sdk.Model.Simulation;
using Agility.Sdk.Model.Simulation.Results;

namespace TaldeRo.Sdk
{
    /// <summary>
    /// Holds no connection between calls; each method builds and tears down its own channel
    /// factory, so an instance can be reused and carries only the binding.
    /// </summary>
    public class SimulationService
    {
        /// <summary>
        /// Binding handed to the channel factory on every call; it stays null when the
        /// parameterless constructor is used, and that null is then what the factory receives.
        /// </summary>
        private Binding binding;

        public SimulationService()
        {
            // Runs before any channel factory is built by this instance, because both constructors
            // call it and the methods can only be reached after construction.
            WcfUtilities.SetSecurityProtocol();
        }

        public SimulationService(Binding binding)
        {
            WcfUtilities.SetSecurityProtocol();
            // Kept and reused unchanged for every call made through this instance.
            this.binding = binding;
        }

        /// <summary>
        /// SecuritySafeCritical lets security-transparent callers invoke this method even though it
        /// asserts permissions internally; the same attribute and pattern repeat on every
        /// remote-call method below.
        /// </summary>
        [SecuritySafeCritical]
        public Simulation GetSimulation(
            string sessionId,
            SimulationIdentity simulationIdentity)
        {
            // The try/finally pairs the Assert with RevertAssert, so the assert is removed whether
            // the remote call returns normally or throws.
            try
            {
                // Asserting an unrestricted set stops code-access-security stack walks at this
                // frame, so demands raised while creating the factory or making the call succeed
                // even if callers further up lack those permissions.
                new PermissionSet(PermissionState.Unrestricted).Assert();
                // A new factory is built per call from the stored binding; the using block
                // disposes it after the call, and that disposal runs before the outer finally
                // reverts the assert.
                using (SdkServiceChannelFactory<ISimulationService> channelFactory = SdkServicesCommunicator.CreateSdkSimulationServiceChannelFactory(this.binding))
                {
                    // The channel is the client proxy for ISimulationService; one remote operation
                    // is made on it and it is held only in this local variable.
                    ISimulationService hostService = channelFactory.CreateChannel();
                    // The service's return value is passed straight back; any exception from the
                    // remote call propagates to the caller after the factory is disposed and the
                    // assert reverted.
                    return hostService.GetSimulation(sessionId, simulationIdentity);
                }
            }
            finally
            {
                // Removes the assert set above so the elevated permissions do not outlast this
                // call.
                PermissionSet.RevertAssert();
            }

        }

        /// <summary>
        /// Returns whatever ResourceIdentity the service reports for the simulation's lock; this
        /// wrapper only relays it and gives no meaning to a null result.
        /// </summary>
        [SecuritySafeCritical]
        public ResourceIdentity IsLocked(string sessionId, SimulationIdentity simulationIdentity)
        {
            try
            {
                new PermissionSet(PermissionState.Unrestricted).Assert();
                using (SdkServiceChannelFactory<ISimulationService> channelFactory = SdkServicesCommunicator.CreateSdkSimulationServiceChannelFactory(this.binding))
                {
                    ISimulationService hostService = channelFactory.CreateChannel();
                    return hostService.IsLocked(sessionId, simulationIdentity);
                }
            }
            finally
            {
                PermissionSet.RevertAssert();
            }

        }

        /// <summary>
        /// Lock and unlock are separate remote calls with separate factories, so nothing here ties
        /// an UnlockSimulation to an earlier LockSimulation; pairing them is up to the caller.
        /// </summary>
        [SecuritySafeCritical]
        public void LockSimulation(string sessionId, SimulationIdentity simulationIdentity)
        {
            try
            {
                new PermissionSet(PermissionState.Unrestricted).Assert();
                using (SdkServiceChannelFactory<ISimulationService> channelFactory = SdkServicesCommunicator.CreateSdkSimulationServiceChannelFactory(this.binding))
                {
                    ISimulationService hostService = channelFactory.CreateChannel();
                    hostService.LockSimulation(sessionId, simulationIdentity);
                }
            }
            finally
            {
                PermissionSet.RevertAssert();
            }

        }

        [SecuritySafeCritical]
        public void UnlockSimulation(string sessionId, SimulationIdentity simulationIdentity)
        {
            try
            {
                new PermissionSet(PermissionState.Unrestricted).Assert();
                using (SdkServiceChannelFactory<ISimulationService> channelFactory = SdkServicesCommunicator.CreateSdkSimulationServiceChannelFactory(this.binding))
                {
                    ISimulationService hostService = channelFactory.CreateChannel();
                    hostService.UnlockSimulation(sessionId, simulationIdentity);
                }
            }
            finally
            {
                PermissionSet.RevertAssert();
            }

        }

        /// <summary>
        /// Being void, any result of the check can reach the caller only as an exception thrown by
        /// the remote call.
        /// </summary>
        [SecuritySafeCritical]
        public void CheckSimulationResultsExist(string sessionId, SimulationIdentity simulationIdentity)
        {
            try
            {
                new PermissionSet(PermissionState.Unrestricted).Assert();
                using (SdkServiceChannelFactory<ISimulationService> channelFactory = SdkServicesCommunicator.CreateSdkSimulationServiceChannelFactory(this.binding))
                {
                    ISimulationService hostService = channelFactory.CreateChannel();
                    hostService.CheckSimulationResultsExist(sessionId, simulationIdentity);
                }
            }
            finally
            {
                PermissionSet.RevertAssert();
            }

        }

        [SecuritySafeCritical]
        public void DeleteSimulation(string sessionId, SimulationIdentity simulationIdentity)
        {
            try
            {
                new PermissionSet(PermissionState.Unrestricted).Assert();
                using (SdkServiceChannelFactory<ISimulationService> channelFactory = SdkServicesCommunicator.CreateSdkSimulationServiceChannelFactory(this.binding))
                {
                    ISimulationService hostService = channelFactory.CreateChannel();
                    hostService.DeleteSimulation(sessionId, simulationIdentity);
                }
            }
            finally
            {
                PermissionSet.RevertAssert();
            }

        }

        /// <summary>
        /// Unlike the other calls it sends a whole Simulation object rather than an identity, and
        /// the channel serializes that object as part of the request.
        /// </summary>
        [SecuritySafeCritical]
        public void SaveSimulation(string sessionId, Simulation simulation)
        {
            try
            {
                new PermissionSet(PermissionState.Unrestricted).Assert();
                using (SdkServiceChannelFactory<ISimulationService> channelFactory = SdkServicesCommunicator.CreateSdkSimulationServiceChannelFactory(this.binding))
                {
                    ISimulationService hostService = channelFactory.CreateChannel();
                    hostService.SaveSimulation(sessionId, simulation);
                }
            }
            finally
            {
                PermissionSet.RevertAssert();
            }

        }

        /// <summary>
        /// Keyed by userId instead of a SimulationIdentity; both strings are forwarded without
        /// validation.
        /// </summary>
        [SecuritySafeCritical]
        public SimulationSummaryCollection GetRecentSimulations(string sessionId, string userId)
        {
            try
            {
                new PermissionSet(PermissionState.Unrestricted).Assert();
                using (SdkServiceChannelFactory<ISimulationService> channelFactory = SdkServicesCommunicator.CreateSdkSimulationServiceChannelFactory(this.binding))
                {
                    ISimulationService hostService = channelFactory.CreateChannel();
                    return hostService.GetRecentSimulations(sessionId, userId);
                }
            }
            finally
            {
                PermissionSet.RevertAssert();
            }

        }

        [SecuritySafeCritical]
        public SimulationResults GetSimulationResults(string sessionId, SimulationIdentity simulationIdentity)
        {
            try
            {
                new PermissionSet(PermissionState.Unrestricted).Assert();
                using (SdkServiceChannelFactory<ISimulationService> channelFactory = SdkServicesCommunicator.CreateSdkSimulationServiceChannelFactory(this.binding))
                {
                    ISimulationService hostService = channelFactory.CreateChannel();
                    return hostService.GetSimulationResults(sessionId, simulationIdentity);
                }
            }
            finally
            {
                PermissionSet.RevertAssert();
            }
        }

        /// <summary>
        /// SimProc is the using alias for the same ProcessIdentity type spelled out in full on
        /// GetSimulationDynamicDataForAssociatedProcesses; all six arguments, including the two
        /// DateTime bounds and workloadPercent, are forwarded without checks on order or range.
        /// </summary>
        [SecuritySafeCritical]
        public SimulationProcessWorkloadCollection GetHistoricalWorkloads(string sessionId, SimulationTimeframe simulationTimeframe, SimProc process, DateTime workloadStartTime, DateTime workloadEndTime, short workloadPercent)
        {
            try
            {
                new PermissionSet(PermissionState.Unrestricted).Assert();
                using (SdkServiceChannelFactory<ISimulationService> channelFactory = SdkServicesCommunicator.CreateSdkSimulationServiceChannelFactory(this.binding))
                {
                    ISimulationService hostService = channelFactory.CreateChannel();
                    return hostService.GetHistoricalWorkloads(sessionId, simulationTimeframe, process, workloadStartTime, workloadEndTime, workloadPercent);
                }
            }
            finally
            {
                PermissionSet.RevertAssert();
            }
        }

        /// <summary>
        /// The filter object is forwarded as-is; no filtering happens on this side, and the
        /// returned collection is the one the service sends back.
        /// </summary>
        [SecuritySafeCritical]
        public SimulationIdentityCollection GetSimulations(string sessionId, SimulationFilter simulationFilter)
        {
            try
            {
                new PermissionSet(PermissionState.Unrestricted).Assert();
                using (SdkServiceChannelFactory<ISimulationService> channelFactory = SdkServicesCommunicator.CreateSdkSimulationServiceChannelFactory(this.binding))
                {
                    ISimulationService hostService = channelFactory.CreateChannel();
                    return hostService.GetSimulations(sessionId, simulationFilter);
                }
            }
            finally
            {
                PermissionSet.RevertAssert();
            }
        }

        /// <summary>
        /// The method returns as soon as the remote RunSimulation call returns;
        /// deleteLiveDataAfterRun is passed through untouched.
        /// </summary>
        [SecuritySafeCritical]
        public void RunSimulation(string sessionId, SimulationIdentity simulationIdentity, bool deleteLiveDataAfterRun)
        {
            try
            {
                new PermissionSet(PermissionState.Unrestricted).Assert();
                using (SdkServiceChannelFactory<ISimulationService> channelFactory = SdkServicesCommunicator.CreateSdkSimulationServiceChannelFactory(this.binding))
                {
                    ISimulationService hostService = channelFactory.CreateChannel();
                    hostService.RunSimulation(sessionId, simulationIdentity, deleteLiveDataAfterRun);
                }
            }
            finally
            {
                PermissionSet.RevertAssert();
            }
        }

        [SecuritySafeCritical]
        public SimulationDynamicDataCollection GetSimulationDynamicDataForAssociatedProcesses(string sessionId, Agility.Sdk.Model.Processes.ProcessIdentity processIdentity)
        {
            try
            {
                new PermissionSet(PermissionState.Unrestricted).Assert();
                using (SdkServiceChannelFactory<ISimulationService> channelFactory = SdkServicesCommunicator.CreateSdkSimulationServiceChannelFactory(this.binding))
                {
                    ISimulationService hostService = channelFactory.CreateChannel();
                    return hostService.GetSimulationDynamicDataForAssociatedProcesses(sessionId, processIdentity);
                }
            }
            finally
            {
                PermissionSet.RevertAssert();
            }

        }
    }
}
