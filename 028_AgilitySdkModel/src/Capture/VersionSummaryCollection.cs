/*
 * Declares the serializable collection of VersionSummary items, tied to the core-model type
 * through BaseCollection.
 */
using System.Runtime.Serialization;
using Agility.Sdk.Model.Interfaces.CoreModelConversion;

namespace Agility.Sdk.Model.Capture
{
  [CollectionDataContract(Name = "VersionSummaryCollection", Namespace = "http://www.vendor.example/agility/services/sdk")]
  public class VersionSummaryCollection : BaseCollection<VersionSummary, DalsaTix.Core.Model.Capture.VersionSummary>
  {
    public VersionSummaryCollection()
      : base()
    {
    }
  }
}
