/*
 * Typed collection of CustomServiceSummary items built on BaseCollection, adding only a
 * parameterless constructor that creates it empty; unlike nearby collections it carries no data
 * contract attribute.
 */
using Agility.Common;
using Agility.Common.Validation;
using DalsaTix.Core.Model.Jobs;
using DalsaTix.Core.Model.Nodes;
using DalsaTix.Core.Model.Processes;
using DalsaTix.Core.Model.Resources;
using DalsaTix.Core.Model.Security;
using DalsaTix.Core.Model.Targets;
using DalsaTix.Core.Model.Variables;
using DalsaTix.Core.Model.WorkQueueDefinitions;


namespace DalsaTix.Core.Model.Activities {
  public class CustomServiceSummaryCollection : BaseCollection<CustomServiceSummary> {
      public CustomServiceSummaryCollection()
      {
      }
  }
}
