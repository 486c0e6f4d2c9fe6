namespace DalsaTix.Core.Executor.Service.ExecutorProcess
{
    using System;
    using System.Diagnostics.CodeAnalysis;
    using System.ServiceModel;
    using System.ServiceModel.Description;
    using System.Threading;
    using DalsaTix.Common;
    using DalsaTix.Common.Assemblies;
    using DalsaTix.Common.Configuration;
    using DalsaTix.Common.ErrorHandling;
    using DalsaTix.Common.Logging;
    using DalsaTix.Core.Model.Enumerations;
    using DalsaTix.Core.Model.Interfaces.ScriptSecurity;
    using DalsaTix.Core.Model.ScriptSecurity;
    using DalsaTix.Core.Security.SystemEvent;
    using Microsoft.Win32;

    public static class AssemblyExecutor
    {
        [SuppressMessage("Microsoft.Naming", "CA2204:Literals should be spelled correctly", Justification = "ScriptSecurity log")]
        [SuppressMessage("Microsoft.Globalization", "CA1303:Do not pass literals as localized parameters", MessageId = "DalsaTix.Common.Logging.Logger.LogMessage(System.String,DalsaTix.Common.Logging.LogCategory)")]
        [SuppressMessage("Microsoft.Naming", "CA2204:Literals should be spelled correctly", MessageId = "Datetime")]
        [SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling", Justification = "ok")]
        [SuppressMessage("Microsoft.Globalization", "CA1303:Do not pass literals as localized parameters", MessageId = "System.Console.WriteLine(System.String)", Justification = "ok")]
        [SuppressMessage("Microsoft.Reliability", "CA2000:Dispose objects before losing scope", Justification = "ok")]
        private static int Main(string[] args)
        {
            ExecutorProcessReturnCode returnCode = ExecutorProcessReturnCode.Success;
            ServiceHost host = null;

            // This event is used by WCF Host to terminate graceully.
            EventWaitHandle terminateEvent = null;
            bool channelIsFaulted = false, addressNotAvailable = false, safeExceptionLoggingFlag = true;
            if (args.Length < 5)
            {
                return -1;
            }

            try
            {
                string endpointName = "CYLELIXAssemblyExecutor" + args[2] + args[0] + args[3];

                // Service host is created to host asmx calls over NamedPipe
                host = new ServiceHost(typeof(AssemblyExecutorService), new Uri("net.pipe://localhost/" + endpointName + "/"));

                // ScriptSecurity is checked out over NamedPipe
                host.AddServiceEndpoint(typeof(IAssemblyExecutorService), new NetNamedPipeBinding("AssemblyExecutorBinding_Service"), endpointName);

                ServiceDebugBehavior behavior = host.Description.Behaviors.Find<ServiceDebugBehavior>();
                if (behavior != null)
                {
                    behavior.IncludeExceptionDetailInFaults = true;
                }
                else
                {
                    host.Description.Behaviors.Add(new ServiceDebugBehavior() { IncludeExceptionDetailInFaults = true });
                }

                ServiceMetadataBehavior metadataBehavior = host.Description.Behaviors.Find<ServiceMetadataBehavior>();
                if (metadataBehavior == null)
                {
                    metadataBehavior = new ServiceMetadataBehavior();
                    host.Description.Behaviors.Add(metadataBehavior);
                }

                bool terminateEventIsNamed;
                try
                {
                    host.Open();

                    // This would create an event for this tenant's bridge that will pick on system event from core server
                    bool isModelRecycle = false;
                    ExecutorProcessReturnCode executorStates = ExecutorProcessReturnCode.Success;
                    SystemEventProcessor.ProcessSystemEvents(args[4], ref isModelRecycle, ref executorStates);
                }
                catch (Exception systemEventEx)
                {
                    // If this is an addressAlreadyInUse exception, there is no need to catch the exception and try to open 
                    // the port after a random duration.
                    if (systemEventEx is AddressAlreadyInUseException)
                    {
                        addressNotAvailable = true;
                        safeExceptionLoggingFlag = false;
                        if (host.State == CommunicationState.Faulted)
                        {
                            channelIsFaulted = true;
                        }
                    }
                    else
                    {
                        if (host.State == CommunicationState.Faulted)
                        {
                            channelIsFaulted = true;

                            // There is no point in adding the exception as an event
                            safeExceptionLoggingFlag = false;
                        }
                    }

                    throw;
                }

                terminateEventIsNamed = false;

                // Parent process(executer process) tells us when this tenant's executive provess should shutdown. This event
                // is provided to us from the parent process.
                terminateEvent = SystemEventProcessor.ProcessSystemEvents(args[1], ref terminateEventIsNamed, ref returnCode);
                if (terminateEventIsNamed)
                {
                    returnCode = ExecutorProcessReturnCode.Success;
                    terminateEvent = SystemEventProcessor.ProcessSystemEvents(args[1], ref terminateEventIsNamed, ref returnCode);
                }

                if (returnCode == ExecutorProcessReturnCode.Success)
                {
                    bool isIdle = false;

                    // This while loop makes the main thread wait indefinitely and waits for the signal to kill the executorprocess.
                    while (!isIdle)
                    {
                        System.Threading.Thread.Sleep(ApplicationSettings.ScriptExecutorWaitIntervalInSeconds * 1000); // Convert from seconds to Milliseconds
                        isIdle = ReferenceCounter.RefCount() == 0;

                        if (isIdle && !IsIdleForSpecifiedIntervalInConfig())
                        {
                            // The wait interval in config has not exceeded the max time the server (this tenant's worker) should wait before it kill the executor (model) process.
                            // So continue waiting for the signal..
                            isIdle = false;
                        }
                    }

                    // Reaching here means we have gone to sleep longer than the ScriptExecutorWaitIntervalInSeconds and its time to kill the process
                    ReferenceCounter.AppTerminating = true;

                    Logger.LogMessage("ScriptSecurity: Executor process shutting down", LogCategory.Information);
                }
            }
            catch (Exception ex)
            {
                // Log parent exceptions before inner exceptions are logged.
                for (Exception exception = ex; exception != null; exception = exception.InnerException)
                {
                    Logger.LogMessage(exception.Message, LogCategory.Error);

                    // The exception will also be logged again. It's alright because duplicate error
                    // message are allowed and this is a rare scenario.
                    if (safeExceptionLoggingFlag)
                    {
                        ExceptionHandler.LogException(exception);
                    }
                }

                // The exception will also be logged again. It's alright because duplicate error message
                // are allowed and this is a rare scenario.
                if (safeExceptionLoggingFlag)
                {
                    ExceptionHandler.ProcessException(ex);
                }

                if (addressNotAvailable)
                {
                    returnCode = ExecutorProcessReturnCode.AddressAlreadyInUse;
                }
                else if (!channelIsFaulted)
                {
                    if (returnCode == ExecutorProcessReturnCode.Success)
                    {
                        returnCode = ExecutorProcessReturnCode.UnknwonError;
                        SystemEventProcessor.ProcessError(ex, ErrorCode.AssemblySecurityHostCommunicationError, string.Empty, LogCategory.Error, true);
                    }
                    else if (returnCode == ExecutorProcessReturnCode.AddressNotReserved)
                    {
                        SystemEventProcessor.ProcessError(ex, ErrorCode.CannotRegisterServiceHostUrl, string.Empty, LogCategory.Error, true);
                    }
                }
                else
                {
                    returnCode = ExecutorProcessReturnCode.UnknwonError;
                    SystemEventProcessor.ProcessError(ex, ErrorCode.AssemblySecurityHostCommunicationError, string.Empty, LogCategory.Error, false);
                }
            }
            finally
            {
                try
                {
                    // This shutsdownt he event listener for this tenant's bridge object that we created to kill
                    if (terminateEvent != null)
                    {
                        terminateEvent.Dispose();
                        terminateEvent = null;
                    }

                    CloseOrAbortHost(host, channelIsFaulted || addressNotAvailable);
                }
                catch (Exception ex)
                {
                    ExceptionHandler.LogException(ex);
                }
            }

            return (int)returnCode;
        }

        private static bool IsIdleForSpecifiedIntervalInConfig()
        {
            bool result = false;
            if ((DateTime.Now - ReferenceCounter.GetLastAccessedDateTime()).TotalSeconds > ApplicationSettings.ScriptExecutorWaitIntervalInSeconds)
            {
                result = true;
            }

            return result;
        }

        private static void CloseOrAbortHost(ServiceHost host, bool channelIsFaulted)
        {
            if (host != null)
            {
                if (channelIsFaulted)
                {
                    WcfExceptionHandler.AbortServiceChannel(host);
                }
                else
                {
                    WcfExceptionHandler.CloseOrAbortServiceChannel(host);
                }

                host = null;
            }
        }
    }
}
