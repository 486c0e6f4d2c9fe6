/*
 * Declares the serializable collection of RejectionReason items, binding the SDK type to its
 * core-model counterpart through BaseCollection; the constructor does nothing beyond calling the
 * base constructor.
 */
using System.Runtime.Serialization;
using Agility.Sdk.Model.Capture;
using Agility.Sdk.Model.Interfaces.CoreModelConversion;
using DalsaTix.Core.Model.Package;
using CommonServer = DalsaTix.Core.Model.Common;



namespace Agility.Sdk.Model.Capture.Rejection
{
  [CollectionDataContract(Name = "RejectionReasonCollection", Namespace = "http://www.vendor.example/agility/services/sdk")]
  public class RejectionReasonCollection : BaseCollection<RejectionReason, DalsaTix.Core.Model.Capture.Rejection.RejectionReason>
  {
    public RejectionReasonCollection()
      : base()
    {
    }
  }
}
