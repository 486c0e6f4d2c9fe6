/*
 * Declares the serializable collection of ReportingTag items, pairing the SDK type with its
 * core-model type through BaseCollection.
 */
using System.Runtime.Serialization;
using Agility.Sdk.Model.Interfaces.CoreModelConversion;

namespace Agility.Sdk.Model.Capture
{
  [CollectionDataContract(Name = "ReportingTagCollection", Namespace = "http://www.vendor.example/agility/services/sdk")]
  public class ReportingTagCollection : BaseCollection<ReportingTag, DalsaTix.Core.Model.Capture.ReportingTag>
  {
    public ReportingTagCollection()
      : base()
    {
    }
  }
}
