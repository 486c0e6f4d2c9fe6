/*
 * A serializable request whose two Populate flags share their names with the server URL and group
 * members of FormInitializationData. The flags, ResourceIdentity and optional capture data each
 * have an explicit name and order.
 */
using System.Runtime.Serialization;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Resources;

namespace DalsaTix.Core.Model.Forms
{
  [DataContract]
  public class FormInitializationInput
  {
    /// <summary>
    /// Both assignments set false, which is already a bool's default value.
    /// </summary>
    public FormInitializationInput()
    {
      this.PopulateInsightServerUrl = false;
      this.PopulateAssociatedGroups = false;
    }

    [DataMember(Name = "PopulateInsightServerUrl", Order = 1, IsRequired = true)]
    public bool PopulateInsightServerUrl { get; set; }

    [DataMember(Name = "PopulateAssociatedGroups", Order = 2, IsRequired = true)]
    public bool PopulateAssociatedGroups { get; set; }

    /// <summary>
    /// Required, so data without a ResourceIdentity element fails to deserialize.
    /// </summary>
    [DataMember(Name = "ResourceIdentity", Order = 3, IsRequired = true)]
    public ResourceIdentity ResourceIdentity { get; set; }

    [DataMember(Name = "CaptureData", Order = 4, IsRequired = false)]
    public FormCaptureData CaptureData { get; set; }

    [DataMember(Name = "GetResourceName", Order = 5, IsRequired = false)]
    public bool GetResourceName { get; set; }
  }
}
