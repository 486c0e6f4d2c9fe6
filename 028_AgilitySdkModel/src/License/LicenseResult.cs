/*
 * Carries an availability flag, an integer challenge and an error message, copying them to a new
 * core result object or back from one after a not-null check. It offers the same conversion pair
 * as the other license types, but declares neither the conversion interface nor extension-data
 * support.
 */
using System.Runtime.Serialization;
using Agility.Common.Validation;

namespace Agility.Sdk.Model.License
{
  /// <summary>
  /// Container for information about a license.
  /// </summary>
  public class LicenseResult
  {
    #region Ctor

    public LicenseResult()
    {
    }

    #endregion

    #region Properties

    [DataMember]
    public bool Available { get; set; }

    [DataMember]
    public int Challenge { get; set; }

    [DataMember]
    public string ErrorMessage { get; set; }

    #endregion

    #region Core model conversion

    public virtual DalsaTix.Core.Model.Licensing.LicenseResult ConvertToCoreModel()
    {
      return new DalsaTix.Core.Model.Licensing.LicenseResult()
      {
        Available = Available,
        Challenge = Challenge,
        ErrorMessage = ErrorMessage
      };
    }

    /// <summary>
    /// All three values are overwritten, so a null ErrorMessage on the core side clears any message
    /// held here.
    /// </summary>
    public virtual void ConvertFromCoreModel(DalsaTix.Core.Model.Licensing.LicenseResult coreModelObject)
    {
      ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
      Available = coreModelObject.Available;
      Challenge = coreModelObject.Challenge;
      ErrorMessage = coreModelObject.ErrorMessage;
    }

    #endregion
  }
}
