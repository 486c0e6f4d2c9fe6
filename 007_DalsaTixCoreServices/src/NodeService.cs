/*
 * Answers service calls for the nodes of a process, chosen either by dynamic resource allocation
 * or by dynamic service standards. Each operation checks that the process identity is not null,
 * validates the session, then hands the lookup to a new NodeReader and returns its collection. Any
 * exception raised after the null check is turned into a service fault by ExceptionHandler before
 * it leaves the service.
 */
using Agility.Common.Validation;
using DalsaTix.Common;
using DalsaTix.Common.CustomAttributes;
using DalsaTix.Common.ErrorHandling;
using DalsaTix.Core.Integration;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Interfaces.Services;
using DalsaTix.Core.Model.Licensing;
using DalsaTix.Core.Model.Nodes;
using DalsaTix.Core.Model.Processes;
using DalsaTix.Core.Model.Rules;
using DalsaTix.Core.Nodes;
using DalsaTix.Core.Users;
using System;
using System.Diagnostics.CodeAnalysis;
using System.ServiceModel;
using System.ServiceModel.Activation;

namespace DalsaTix.Core.Services {
  using Exception = System.Exception;
  /// <summary>
  /// Lets the service be hosted whether or not ASP.NET compatibility mode is switched on.
  /// </summary>
  [AspNetCompatibilityRequirements(RequirementsMode =
                  AspNetCompatibilityRequirementsMode.Allowed)]
  public class NodeService : DefaultServiceBehavior, INodeService {

    [SuppressMessage("Microsoft.Performance", "CA1804:RemoveUnusedLocals", Justification = "fixbuild", MessageId = "nodeReader"), SuppressMessage("Microsoft.Performance", "CA1804:RemoveUnusedLocals", Justification = "fixbuild", MessageId = "ex")]
    public NodeIdentityCollection RetrieveProcessNodesUsingDynamicResAllocation(string sessionId, ProcessIdentity processIdentity) {

      NodeIdentityCollection retVal = new NodeIdentityCollection();
      // This check sits outside the try block, so its exception is not passed through
      // ExceptionHandler.
      ArgumentValidator.ValidateForNotNull("processIdentity", processIdentity);

      try {
        // The session id is passed by reference, so Validate may replace the caller's value.
        SessionValidator.Validate(ref sessionId, false);
        NodeReader nodeReader = new NodeReader();

        retVal = nodeReader.RetrieveProcessNodesUsingDynamicResAllocation(processIdentity);
      } catch (Exception ex) {
        // Throws instead of returning, so the empty collection made above is never sent back on
        // failure.
        throw ExceptionHandler.ProcessExceptionAsFault(ex);
      }
      return retVal;
    }

    public NodeIdentityCollection RetrieveProcessNodesUsingDynamicServiceStandards(string sessionId, ProcessIdentity processIdentity) {

      NodeIdentityCollection retVal = new NodeIdentityCollection();
      ArgumentValidator.ValidateForNotNull("processIdentity", processIdentity);

      try {
        SessionValidator.Validate(ref sessionId, false);
        NodeReader nodeReader = new NodeReader();

        retVal = nodeReader.RetrieveProcessNodesUsingDynamicServiceStandards(processIdentity);
      } catch (Exception ex) {
        throw ExceptionHandler.ProcessExceptionAsFault(ex);
      }
      return retVal;
    }

  }
}
