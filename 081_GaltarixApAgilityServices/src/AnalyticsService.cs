/*
 * Exposes invoice workflow actions (selecting users for reassignment, reassigning, escalating and
 * raising priority) and a diagnostic echo as web operations that answer with a CallStatus. Each
 * action method checks its parameter object, traces the call, builds a disposable processor from
 * the session ID and runs one processor call inside a using block. An exception is traced and
 * turned into a FAILURE CallStatus, and HTTP 500 is set on the current web operation context, so a
 * web caller sees both the body and the status code. The only shared state is an optional user
 * selector. Once set through SetUserSelector, it replaces per-call selectors in
 * SelectUsersForReassign.
 */
namespace Galtarix.ApAgility.Services
{
    using System;
    using System.Diagnostics;
    using System.Net;
    using System.ServiceModel.Web;

    using Galtarix.ApAgility.Model;
    using Galtarix.ApAgility.Services.ServiceParameters;
    using Galtarix.ApAgility.Workflow.Analytics;

    public class AnalyticsService : IAnalyticsService
    {
        /// <summary>
        /// Null until SetUserSelector is called. When set, the same instance serves every
        /// SelectUsersForReassign call, and this class never disposes it.
        /// </summary>
        private UserSelectorForReassign userSelector;

        /// <summary>
        /// Echoes the message back with SUCCESS status. Only the exact, case-sensitive text "500"
        /// switches the reply to FAILURE and sets HTTP 500. For example, /Test/500 returns status
        /// FAILURE with a fixed message instead of the echo, which lets a client exercise its error
        /// path.
        /// </summary>
        public CallStatus Test(string message)
        {
            Trace.TraceInformation(string.Format("AnalyticsServices.Text({0})", message));

            var callStatus = new CallStatus("SUCCESS", message);

            Trace.TraceInformation(string.Format("In Test {0}", message));

            if (message == "500")
            {
                Trace.TraceInformation("Returning error code 500");
                callStatus = new CallStatus("FAILURE", "Returning 500 http status code");
                this.SetInternalServerErrorStatus();
            }

            return callStatus;
        }

        /// <summary>
        /// Validation errors and processor errors both end in the catch blocks below, so a failure
        /// comes back as a FAILURE CallStatus instead of escaping as an exception.
        /// </summary>
        public CallStatus SelectUsersForReassign(GetUsersParameters parameters)
        {
            Trace.TraceInformation("In SelectUsersForReassign");

            try
            {
                // Throws AnalyticsException for a null parameter object, an empty session ID or an
                // empty operation name. Because of this, parameters is non-null when the general
                // catch block reads it.
                this.CheckSelectUsersParameters(parameters);

                Trace.TraceInformation(
                    string.Format(
                        "SelectUsersForReassign - invoiceId: {0}, operation: {1}",
                        parameters.InvoiceId,
                        parameters.OperationName));

                // The processor is disposed after use. An injected selector is shared across
                // calls, so it is left undisposed here.
                var processor = this.CreateUserSelector(parameters.SessionId);
                // C# accepts a null resource in a using statement and then skips Dispose, which is
                // how the injected selector avoids disposal. The comparison is by reference, so
                // only the exact injected instance is spared.
                using (processor == this.userSelector ? null : processor)
                {
                    processor.SelectUsers(parameters.InvoiceId, parameters.OperationName);
                }
            }
            catch (AnalyticsException ex)
            {
                Trace.TraceError(ex.Message);
                Trace.TraceError(ex.StackTrace);
                this.SetInternalServerErrorStatus();
                return new CallStatus(ex.Message);
            }
            catch (Exception ex)
            {
                Trace.TraceError(ex.Message);
                Trace.TraceError(ex.StackTrace);
                this.SetInternalServerErrorStatus();
                return new CallStatus(
                    string.Format(
                        "Internal error occured. Parameters: invoiceId: {0}, operation: {1}",
                        parameters.InvoiceId,
                        parameters.OperationName));
            }

            Trace.TraceInformation("SelectUsersForReassign Done");

            // The parameterless constructor yields SUCCESS with a null message.
            return new CallStatus();
        }

        public CallStatus Reassign(ReassignParameters parameters)
        {
            Trace.TraceInformation("In Reassign");

            try
            {
                // Requires a non-empty session ID and resource ID. The invoice ID and user comment
                // are passed on unchecked.
                this.CheckReassignParameters(parameters);

                Trace.TraceInformation(string.Format("Reassign - invoiceId: {0}, resource: {1}", parameters.InvoiceId, parameters.ResourceId));

                // A new ReassignProcessor is created for each call. Unlike user selection, there
                // is no injectable instance.
                using (var processor = new ReassignProcessor(parameters.SessionId))
                {
                    processor.Reassign(parameters.InvoiceId, parameters.ResourceId, parameters.UserComment);
                }
            }
            catch (AnalyticsException ex)
            {
                Trace.TraceError(ex.Message);
                Trace.TraceError(ex.StackTrace);
                this.SetInternalServerErrorStatus();
                return new CallStatus(ex.Message);
            }
            catch (Exception ex)
            {
                Trace.TraceError(ex.Message);
                Trace.TraceError(ex.StackTrace);
                this.SetInternalServerErrorStatus();
                return new CallStatus(
                    string.Format("Internal error occured. Parameters: invoiceId: {0}, resource: {1}", parameters.InvoiceId, parameters.ResourceId));
            }

            Trace.TraceInformation("Reassign Done");

            return new CallStatus();
        }

        public CallStatus Escalate(EscalateParameters parameters)
        {
            Trace.TraceInformation("In Escalate");

            try
            {
                // Checks only the parameter object and the session ID, so a null or empty user
                // comment reaches the processor as is.
                this.CheckEscalateParameters(parameters);

                Trace.TraceInformation(
                    string.Format(
                        "Escalate - invoiceId: {0}",
                        parameters.InvoiceId));

                using (var processor = new EscalateProcessor(parameters.SessionId))
                {
                    processor.Escalate(parameters.InvoiceId, parameters.UserComment);
                }
            }
            catch (AnalyticsException ex)
            {
                Trace.TraceError(ex.Message);
                Trace.TraceError(ex.StackTrace);
                this.SetInternalServerErrorStatus();
                return new CallStatus(ex.Message);
            }
            catch (Exception ex)
            {
                Trace.TraceError(ex.Message);
                Trace.TraceError(ex.StackTrace);
                this.SetInternalServerErrorStatus();
                return new CallStatus(string.Format("Internal error occured. Parameters: invoiceId: {0}", parameters.InvoiceId));
            }

            Trace.TraceInformation("Escalate Done");

            return new CallStatus();
        }

        public CallStatus IncreasePriority(IncreasePriorityParameters parameters)
        {
            Trace.TraceInformation("In IncreasePriority");

            try
            {
                // Uses the same checks as Escalate, covering only the object and the session ID.
                this.CheckIncreasePriorityParameters(parameters);

                Trace.TraceInformation(
                    string.Format(
                        "IncreasePriority - invoiceId: {0}",
                        parameters.InvoiceId));

                using (var processor = new IncreasePriorityProcessor(parameters.SessionId))
                {
                    processor.IncreasePriority(parameters.InvoiceId, parameters.UserComment);
                }
            }
            catch (AnalyticsException ex)
            {
                Trace.TraceError(ex.Message);
                Trace.TraceError(ex.StackTrace);
                this.SetInternalServerErrorStatus();
                return new CallStatus(ex.Message);
            }
            catch (Exception ex)
            {
                Trace.TraceError(ex.Message);
                Trace.TraceError(ex.StackTrace);
                this.SetInternalServerErrorStatus();
                return new CallStatus(string.Format("Internal error occured. Parameters: invoiceId: {0}", parameters.InvoiceId));
            }

            Trace.TraceInformation("IncreasePriority Done");

            return new CallStatus();
        }

        /// <summary>
        /// Setting null returns SelectUsersForReassign to building, and disposing, a fresh selector
        /// from each call's session ID.
        /// </summary>
        public void SetUserSelector(UserSelectorForReassign selector)
        {
            this.userSelector = selector;
        }

        /// <summary>
        /// The checks run in order: object, session ID, operation name. The first one that fails
        /// decides the message. The invoice ID is never checked, so any int, including 0, passes.
        /// </summary>
        private void CheckSelectUsersParameters(GetUsersParameters parameters)
        {
            if (parameters == null)
            {
                throw new AnalyticsException("Service parameters are not specified");
            }

            this.CheckSessionId(parameters.SessionId);

            if (string.IsNullOrEmpty(parameters.OperationName))
            {
                throw new AnalyticsException("Operation name is not specified");
            }
        }

        private void CheckReassignParameters(ReassignParameters parameters)
        {
            if (parameters == null)
            {
                throw new AnalyticsException("Service parameters are not specified");
            }

            this.CheckSessionId(parameters.SessionId);

            if (string.IsNullOrEmpty(parameters.ResourceId))
            {
                throw new AnalyticsException("Resource ID is not specified");
            }
        }

        private void CheckEscalateParameters(EscalateParameters parameters)
        {
            if (parameters == null)
            {
                throw new AnalyticsException("Service parameters are not specified");
            }

            this.CheckSessionId(parameters.SessionId);
        }

        private void CheckIncreasePriorityParameters(IncreasePriorityParameters parameters)
        {
            if (parameters == null)
            {
                throw new AnalyticsException("Service parameters are not specified");
            }

            this.CheckSessionId(parameters.SessionId);
        }

        /// <summary>
        /// Rejects only null and empty strings, so a whitespace-only session ID passes.
        /// </summary>
        private void CheckSessionId(string sessionId)
        {
            if (string.IsNullOrEmpty(sessionId))
            {
                throw new AnalyticsException("Session ID is not specified");
            }
        }

        /// <summary>
        /// The caller compares the returned instance against the field to decide whether to dispose
        /// it.
        /// </summary>
        private UserSelectorForReassign CreateUserSelector(string sessionId)
        {
            return this.userSelector ?? new UserSelectorForReassign(sessionId);
        }

        private void SetInternalServerErrorStatus()
        {
            // WebOperationContext.Current is null when the method runs outside a WCF web request,
            // for example when it is called directly. Then only a warning is traced, and the
            // returned CallStatus is the sole failure signal.
            var operationContext = WebOperationContext.Current;
            if (operationContext != null)
            {
                Trace.TraceInformation("Setting failure status");
                operationContext.OutgoingResponse.StatusCode = HttpStatusCode.InternalServerError;
                Trace.TraceInformation("Failure status set");
            }
            else
            {
                Trace.TraceWarning("Skipping setting HTTP status because the cussent Web Operation context isn't set");
            }
        }
    }
}
