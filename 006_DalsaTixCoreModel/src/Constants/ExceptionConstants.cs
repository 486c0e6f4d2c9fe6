using System;
using System.Linq;
using DalsaTix.Core.Model.Enumerations;

namespace DalsaTix.Core.Model.Constants
{
    /// <summary>
    /// Business process exception constants
    /// </summary>
    public static class ExceptionConstants
    {
        /// <summary>
        /// Resource failure
        /// </summary>
        public const string ResourceFailureExceptionCode = "EXP0001";

        /// <summary>
        /// Synchronization failure
        /// </summary>
        public const string SynchFailureExceptionCodeExceptionCode = "EXP0003";

        /// <summary>
        /// Cost overrun exception caused by off track job condition
        /// </summary>
        public const string JobCostOverrunExceptionCodeExceptionCode = "EXP0004";

        /// <summary>
        /// Duration overrun exception caused by off track job condition
        /// </summary>
        public const string JobDurationOverrunExceptionCodeExceptionCode = "EXP0005";

        /// <summary>
        /// Activity Overrun exception caused by off track job condition
        /// </summary>
        public const string ActivityOverrunExceptionCode = "EXP0006";

        /// <summary>
        /// Unachievable acceptance criteria exception
        /// </summary>
        public const string ActivityUnacceptedExceptionCode = "EXP0007";

        /// <summary>
        /// Monitor exception
        /// </summary>
        public const string MonitorFailureExceptionCode = "EXP0008";

        /// <summary>
        /// Script exception
        /// </summary>
        public const string ScriptActivityFailureExceptionCode = "EXP0009";

        /// <summary>
        /// Process stalled exception caused by off track job condition
        /// </summary>
        public const string ProcessStalledExceptionCode = "EXP0010";

        /// <summary>
        /// Resource workload exception caused by off track job condition
        /// </summary>
        public const string ResourceWorkloadExceptionCode = "EXP0011";

        /// <summary>
        /// Com activity exception
        /// </summary>
        public const string ComFailureExceptionCode = "EXP0012";

        /// <summary>
        /// Activity overdue condition
        /// </summary>
        public const string ActivityOverdueExceptionCode = "EXP0013";

        /// <summary>
        /// Remote connection failure
        /// </summary>
        public const string RemoteConnectFailureExceptionCode = "EXP0014";

        /// <summary>
        /// Transaction exception
        /// </summary>
        public const string TransactionActivityFailureExceptionCode = "EXP0015";

        /// <summary>
        /// Required resource is unavailable for automatic activity
        /// </summary>
        public const string RequiredResourceUnavailableForAutoExceptionCode = "EXP0016";

        /// <summary>
        /// A failure occurred when mapping from or to another object
        /// </summary>
        public const string SyncMapFailureExceptionCode = "EXP0017";

        /// <summary>
        /// No usable resource exception
        /// </summary>
        public const string NoUsableResourceExceptionCode = "EXP0018";

        /// <summary>
        /// Failure Exception code for .Net Activity node
        /// </summary>
        public const string DotNetActivityFailureExceptionCode = "EXP0019";

        /// <summary>
        /// Failure Exception code for Web Service Activity
        /// </summary>
        public const string WebServiceFailureExceptionCode = "EXP0020";

        /// <summary>
        /// Failure Exception code for Xml Activity
        /// </summary>
        public const string XmlActivityFailureExceptionCode = "EXP0021";

        /// <summary>
        /// Failure Exception code for C# Scripting
        /// </summary>
        public const string CSharpScriptFailureExceptionCode = "EXP0022";

        /// <summary>
        /// Failure Exception code for VB.Net Scripting
        /// </summary>
        public const string VBDotNetScriptFailureExceptionCode = "EXP0023";

        /// <summary>
        /// Process release exception
        /// </summary>
        public const string BusinessProcessReleaseFailureExceptionCode = "EXP0024";

        /// <summary>
        /// Das Activity exception
        /// </summary>
        public const string DasActivityFailureExceptionCode = "EXP0025";

        /// <summary>
        /// Design Activity exception
        /// </summary>
        public const string DesignActivityFailureExceptionCode = "EXP0026";

        /// <summary>
        /// Synchronization activity failure code
        /// </summary>
        public const string SynchActivityFailureExceptionCode = "EXP0027";

        /// <summary>
        /// Sleep Activity exception
        /// </summary>
        public const string SleepActivityFailureExceptionCode = "EXP0028";

        /// <summary>
        /// Node failure exception, node type entity is set with the node type
        /// </summary>
        public const string NodeFailureExceptionCode = "EXP0029";

        /// <summary>
        /// Milestone tolerance exceeded on an activity.
        /// </summary>
        public const string MilestoneToleranceOverrunExceptionCode = "EXP0030";

        /// <summary>
        /// Cost tolerance exceeded on an activity.
        /// </summary>
        public const string JobCostToleranceOverrunExceptionCode = "EXP0031";

        /// <summary>
        /// Due date tolerance exceeded on an activity.
        /// </summary>
        public const string ActivityDueDateToleranceOverrunExceptionCode = "EXP0032";

        /// <summary>
        /// Duration tolerance exceeded on an activity.
        /// </summary>
        public const string JobDurationToleranceOverrunExceptionCode = "EXP0033";

        /// <summary>
        /// Case event failed.
        /// </summary>
        public const string CloseCaseEventFailureExceptionCode = "EXP0034";

        /// <summary>
        /// License volume threshold exceeded.
        /// </summary>
        public const string LicenseVolumeThresholdExceededExceptionCode = "EXP0035";

        /// <summary>
        /// Failure Exception code for Transfer Activity
        /// </summary>
        public const string TransferActivityFailureExceptionCode = "EXP0036";

        /// <summary>
        /// Document type overdue exception
        /// </summary>
        public const string DocumentTypeOverdueExceptionCode = "EXP0037";

        /// <summary>
        /// Generic Failure Exception code for Automatic Activities
        /// </summary>
        public const string AutomaticActivityFailedExceptionCode = "EXP0038";

        /// <summary>
        /// License expiration is about to exceed threshold in prior days
        /// </summary>
        public const string LicenseExpirationPriorExceededExceptionCode = "EXP0039";

        /// <summary>
        /// Gets the exception code for specified node type.
        /// </summary>
        /// <param name="nodeType">Type of the node.</param>
        /// <returns>Exception code associated with the node type</returns>
        public static string GetExceptionCode(NodeType nodeType)
        {
            // Starts empty, but every path through the switch below assigns a value, so this
            // initial value is never what gets returned.
            string exceptionCode = string.Empty;

            // The node type is cast to short before the lookup, so the enum's numeric value must
            // stay within the short range.
            ActivityType activityType = Enums.GetActivityTypeFromNodeType((short)nodeType);
            // Transfer nodes are forced onto the DotNetActivity branch whatever the lookup
            // returned. That branch then tells Transfer apart from other .NET nodes by checking
            // nodeType again.
            if(nodeType == NodeType.Transfer)
            {
                // If this override were removed, a Transfer node would fall to whatever case its
                // looked-up activity type hits, and TransferActivityFailureExceptionCode would
                // never be produced.
                activityType = ActivityType.DotNetActivity;
            }

            switch (activityType)
            {
                case ActivityType.DotNetActivity:
                    // Only this case checks the original nodeType. Any other node type whose
                    // activity type maps to DotNetActivity still gets the generic .NET failure
                    // code.
                    exceptionCode = nodeType == NodeType.Transfer ? ExceptionConstants.TransferActivityFailureExceptionCode : ExceptionConstants.DotNetActivityFailureExceptionCode;
                    break;
                case ActivityType.WebServiceActivity:
                    exceptionCode = ExceptionConstants.WebServiceFailureExceptionCode;
                    break;
                case ActivityType.CreateNewJobActivity:
                    exceptionCode = ExceptionConstants.ComFailureExceptionCode;
                    break;
                case ActivityType.StraightThroughActivity:
                    // Straight-through activities have no failure code. Callers get an empty
                    // string, not null, and must treat it as "no exception".
                    exceptionCode = string.Empty;
                    break;
                case ActivityType.ScriptActivity:
                    exceptionCode = ExceptionConstants.ScriptActivityFailureExceptionCode;
                    break;
                case ActivityType.XmlActivity:
                    exceptionCode = ExceptionConstants.XmlActivityFailureExceptionCode;
                    break;
                case ActivityType.CSharpActivity:
                    exceptionCode = ExceptionConstants.CSharpScriptFailureExceptionCode;
                    break;
                case ActivityType.VBNetActivity:
                    exceptionCode = ExceptionConstants.VBDotNetScriptFailureExceptionCode;
                    break;
                case ActivityType.DataAccessActivity:
                    exceptionCode = ExceptionConstants.DasActivityFailureExceptionCode;
                    break;
                case ActivityType.DesignActivity:
                    exceptionCode = ExceptionConstants.DesignActivityFailureExceptionCode;
                    break;
                case ActivityType.SleepActivity:
                    exceptionCode = ExceptionConstants.SleepActivityFailureExceptionCode;
                    break;
                // These four activity types share one generic node failure code. The node type
                // itself is not part of the returned code.
                case ActivityType.JobOwnerActivity:
                case ActivityType.JobVariableInfoActivity:
                case ActivityType.ResourceInfoActivity:
                case ActivityType.EventActivity:
                    exceptionCode = ExceptionConstants.NodeFailureExceptionCode;
                    break;
                // Any activity type not listed above, including ones added to the enum later,
                // falls back to the generic automatic activity failure code instead of an empty
                // string.
                default:
                    exceptionCode = ExceptionConstants.AutomaticActivityFailedExceptionCode;
                    break;
            }

            return exceptionCode;
        }
    }
}
