/*
 * A serializable bundle of server URL, associated groups, the current resource, reporting id,
 * layout settings and control settings. Each member has an explicit name and order, and only
 * InsightServerUrl and AssociatedGroups are marked required. No deserialization callback exists
 * here, so the constructor's defaults apply only to instances created with new.
 */
using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;
using DalsaTix.Core.Model.Capture;
using DalsaTix.Core.Model.Resources;

namespace DalsaTix.Core.Model.Forms
{
  [DataContract]
  public class FormInitializationData
  {
    public FormInitializationData()
    {
      // Both collections start empty so that code building an instance can add to them without
      // null checks.
      this.AssociatedGroups = new ResourceSummaryCollection();
      this.FormControlSettings = new FormControlSettings();
    }

    /// <summary>
    /// The URL is kept as a plain string, with the analyzer rule against string URIs suppressed.
    /// </summary>
    [SuppressMessage("Microsoft.Design", "CA1056:UriPropertiesShouldNotBeStrings",
            Justification = "needed")]
    [System.Runtime.Serialization.DataMember(Name = "InsightServerUrl", Order = 1, IsRequired = true)]
    public string InsightServerUrl { get; set; }

    [DataMember(Name = "AssociatedGroups", Order = 2, IsRequired = true)]
    public ResourceSummaryCollection AssociatedGroups { get; set; }

    [DataMember(Name = "CurrentResourceIdentity", Order = 3, IsRequired = false)]
    public ResourceIdentity CurrentResourceIdentity { get; set; }

    [DataMember(Name = "ReportingId", Order = 4, IsRequired = false)]
    public string ReportingId { get; set; }
    
    [DataMember(Name = "CaptureControlLayout", Order = 5, IsRequired = false)]
    public CaptureControlLayout CaptureControlLayout { get; set; }

    [DataMember(Name = "LockedLayout", Order = 6, IsRequired = false)]
    public bool LockedLayout { get; set; }

    [DataMember(Name = "FormControlSettings", Order = 7, IsRequired = false)]
    public FormControlSettings FormControlSettings { get; set; }
  }
}
