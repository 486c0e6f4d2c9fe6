using Agility.Common.Validation;
using DalsaTix.Core.Model.Client;
using Agility.Sdk.Model;
using Agility.Sdk.Model.Interfaces.CoreModelConversion;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;

namespace Agility.Sdk.Model.Client
{
  /// <summary>
  /// IExtensibleDataObject keeps members this contract does not know, so they survive a read and a
  /// write again.
  /// </summary>
  [DataContract(
    Name = "TDCompatibility",
    Namespace = "http://www.galtarix.com/agility/services/sdk"
  )]
  public class TDCompatibility
    : IExtensibleDataObject
      , ICoreModelConvertible<DalsaTix.Core.Model.Client.TDCompatibility>
  {

    /// <summary>
    /// The MinimumTDVersion member is minimum version of the Desktop Client needed to work with this Server
    /// </summary>
    /// 
    [DataMember(Name = "MinimumTDVersion", Order = 1, IsRequired = false)]
    public string MinimumTDVersion { get; set; }

    /// <summary>
    /// The CurrentTAVersion member is the version of current server running.
    /// </summary>
    /// 
    [DataMember(Name = "CurrentTAVersion", Order = 2, IsRequired = false)]
    public string CurrentTAVersion { get; set; }

    /// <summary>
    /// Holds unknown members between deserialization and serialization. It is not used in
    /// conversion.
    /// </summary>
    private ExtensionDataObject extensionDataObjectvalue;
    public ExtensionDataObject ExtensionData
    {
      get { return extensionDataObjectvalue; }
      set { extensionDataObjectvalue = value; }
    }

    /// <summary>
    /// This method is required by the interface in order to convert the Integration Server version of this object into a core platform object so that it can be submitted to the core platform.
    /// </summary>
    /// <returns></returns>
    /// 
    public DalsaTix.Core.Model.Client.TDCompatibility ConvertToCoreModel()
    {
      // Versions are copied as strings and never parsed or compared here. The inner braces only
      // mark a block.
      DalsaTix.Core.Model.Client.TDCompatibility core = new DalsaTix.Core.Model.Client.TDCompatibility();
      {
        core.MinimumTDVersion = this.MinimumTDVersion;
        core.CurrentTAVersion = this.CurrentTAVersion;
      }

      return core;
    }

    /// <summary>
    /// This method is required by the interface in order to convert a core platform object into the equivalent object on the Integration server, usually for serialization.
    /// </summary>
    /// <param name="coreModelObject"></param>
    /// 
    public void ConvertFromCoreModel(DalsaTix.Core.Model.Client.TDCompatibility coreModelObject)
    {
      // Throws on null before either version string changes.
      ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);

      this.CurrentTAVersion = coreModelObject.CurrentTAVersion;
      this.MinimumTDVersion = coreModelObject.MinimumTDVersion;
    }
  }
}
