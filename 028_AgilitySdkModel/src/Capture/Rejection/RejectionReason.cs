/*
 * Declares a rejection reason contract with no data members of its own. Converting to the core
 * model yields a fresh core object with every property at its default, and converting back checks
 * the argument and copies nothing. Elements received on the wire are kept only in ExtensionData.
 */
using System.Runtime.Serialization;
using Agility.Sdk.Model.Interfaces.CoreModelConversion;
using Agility.Common.Validation;
using ComponentModel = System.ComponentModel;
using ServerCommon = DalsaTix.Core.Model.Common;
using ServerSettings = DalsaTix.Core.Model.Enumerations;

namespace Agility.Sdk.Model.Capture.Rejection
{
  [DataContract(Name = "RejectionReason", Namespace = "http://www.vendor.example/agility/services/sdk")]
  public class RejectionReason : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.Capture.Rejection.RejectionReason>
  {
    #region ICoreModelConvertible<RejectionReason> Members

    public DalsaTix.Core.Model.Capture.Rejection.RejectionReason ConvertToCoreModel()
    {
      return new DalsaTix.Core.Model.Capture.Rejection.RejectionReason
      {
       };
    }
    /// <summary>
    /// Only the null check runs here; no state is read from the argument.
    /// </summary>
    public void ConvertFromCoreModel(DalsaTix.Core.Model.Capture.Rejection.RejectionReason coreModelObject)
    {
      ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
    }
    #endregion
    #region IExtensibleDataObject Members
    public ExtensionDataObject ExtensionData { get; set; }

    #endregion
  }
}
