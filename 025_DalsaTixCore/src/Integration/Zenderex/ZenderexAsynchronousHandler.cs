using System;
using System.CodeDom;
using System.Collections.Generic;

using DalsaTix.Common.ErrorHandling;
using DalsaTix.Common.Logging;
using DalsaTix.Core.Model;
using DalsaTix.Core.Model.Interfaces;
using DalsaTix.Core.Model.Interfaces.Services;
using DalsaTix.Scripting.DotNetAssembly;

using Microsoft.CSharp;
using GaltarixRpa = Com.KapowTech.RoboSuite.Api;

namespace DalsaTix.Core.Integration.Zenderex
{
    /// <summary>
    /// Implementation of IRobotResponseHandler.
    /// </summary>
    [CLSCompliant(false)]
    public class ZenderexAsynchronousHandler : GaltarixRpa.IRobotResponseHandler
    {
        /// <summary>
        /// RobotOutputHandler.
        /// </summary>
        private KapowDotNetCommunicator.RobotOutputHandler robotOutputHandler = null;

        /// <summary>
        /// Assembly output handler.
        /// </summary>
        private object assemblyOutputHandler = null;

        /// <summary>
        /// Robot assembled code handler.
        /// </summary>
        private object robotAssembledCodeHandler = null;

        /// <summary>
        /// Signature.
        /// </summary>
        private object signature = null;

        /// <summary>
        /// DotNet controller handler.
        /// </summary>
        private object dotNetControllerHandler = null;

        /// <summary>
        /// Assembly method parameters.
        /// </summary>
        private AssemblyMethodParameters assemblyMethodParameters = null;

        /// <summary>
        /// Error message.
        /// </summary>
        private string errorMessage = string.Empty;

        /// <summary>
        /// Output objects with results from the robot run.
        /// </summary>
        private List<GaltarixRpa.OutputObject> results = new List<GaltarixRpa.OutputObject>();

        /// <summary>
        /// Initializes a new instance of the ZenderexAsynchronousHandler.
        /// </summary>
        public ZenderexAsynchronousHandler()
        {
        }

        /// <summary>
        /// Initializes a new instance of the ZenderexAsynchronousHandler.
        /// </summary>
        public ZenderexAsynchronousHandler(KapowDotNetCommunicator.RobotOutputHandler outputHandler, object assemblyHandler, object robotSignature, object robotAssemblyHandler, object controllerHandler, AssemblyMethodParameters methodParameters)
        {
            // All state is passed on unchanged to the output delegate when the robot completes.
            this.robotOutputHandler = outputHandler;
            this.assemblyOutputHandler = assemblyHandler;
            this.robotAssembledCodeHandler = robotAssemblyHandler;
            this.signature = robotSignature;
            this.dotNetControllerHandler = controllerHandler;
            this.assemblyMethodParameters = methodParameters;
        }

        /// <summary>
        /// The request was accepted.
        /// </summary>
        /// <param name="context">The context object used to start the robot.</param>
        /// <param name="executionId">Robot Server execution ID of robot. This ID can be stored and later used with asynchronous execution.</param>
        public void RequestAccepted(object context, string executionId)
        {
        }

        /// <summary>
        /// The robot was started.
        /// </summary>
        /// <param name="context">The context object used to start the robot.</param>
        /// <param name="stoppable">An object with which to stop execution of the robot.</param>
        public void RobotStarted(object context, GaltarixRpa.IStoppable stoppable)
        {
        }

        /// <summary>
        /// The robot finished successfully.
        /// </summary>
        /// <param name="context">The context object used to start the robot.</param>
        public void RobotCompleted(object context)
        {
            // Output is delivered only on completion; a cancelled, failed or timed-out run never
            // calls the output handler.
            this.HandleOutputData();
        }

        /// <summary>
        /// The robot was canceled.
        /// </summary>
        /// <param name="context">The context object used to start the robot.</param>
        public void RobotCanceled(object context)
        {
        }

        /// <summary>
        /// The robot finished with an exception during execution.
        /// </summary>
        /// <param name="context">The context object used to start the robot.</param>
        public void RobotFailed(object context)
        {
        }

        /// <summary>
        /// Timeout occurred at some stage of the robot's queuing process.
        /// </summary>
        /// <param name="context">The context object used to start the robot.</param>
        public void QueueTimedOut(object context)
        {
        }

        /// <summary>
        /// A value has been returned.
        /// </summary>
        /// <param name="context">The context object used to start the robot.</param>
        /// <param name="value">Output object holding the value.</param>
        /// <param name="stoppable">An object with which to stop execution of the robot.</param>
        public void HandleReturnedValue(object context, GaltarixRpa.OutputObject value, GaltarixRpa.IStoppable stoppable)
        {
            // Values are kept in arrival order and handed over all at once on completion.
            this.results.Add(value);
        }

        /// <summary>
        /// An execution error occurred.
        /// </summary>
        /// <param name="context">The context object used to start the robot.</param>
        /// <param name="error">Execution Error object containing error message.</param>
        /// <param name="stoppable">An object with which to stop execution of the robot.</param>
        public void HandleExecutionError(object context, GaltarixRpa.ExecutionError error, GaltarixRpa.IStoppable stoppable)
        {
            if (error != null)
            {
                // Each error replaces the previous one, so only the last message is kept.
                this.errorMessage = error.ErrorMessage;
            }
            else
            {
                // A null error still records a generic message so that an error is seen.
                this.errorMessage = ErrorStrings.GetErrorString(ErrorCode.RobotServerExecutionError);
            }
        }

        /// <summary>
        /// A server error occurred.
        /// </summary>
        /// <param name="context">The context object used to start the robot.</param>
        /// <param name="error">Server Error object containing error message.</param>
        public void HandleServerError(object context, GaltarixRpa.ServerError error)
        {
            if (error != null)
            {
                this.errorMessage = error.ErrorMessage;
            }
            else
            {
                // A null error still records a generic message so that an error is seen.
                this.errorMessage = ErrorStrings.GetErrorString(ErrorCode.RobotServerExecutionError);
            }
        }

        /// <summary>
        /// A general error occurred.
        /// </summary>
        /// <param name="context">The context object used to start the robot.</param>
        public void HandleError(object context, GaltarixRpa.ApiException e)
        {
            if (e != null)
            {
                // Cast to Exception to read Message from the API exception type.
                this.errorMessage = ((System.Exception)e).Message;
            }
            else
            {
                this.errorMessage = ErrorStrings.GetErrorString(ErrorCode.RobotServerExecutionError);
            }
        }

        /// <summary>
        /// Handles the output data.
        /// </summary>
        private void HandleOutputData()
        {
            // The error message is passed even on completion, so an error seen during a run that
            // still completes reaches the handler with the results.
            this.robotOutputHandler(this.results, this.assemblyOutputHandler, this.signature, this.robotAssembledCodeHandler, this.dotNetControllerHandler, this.assemblyMethodParameters, this.errorMessage);
        }
    }
}
