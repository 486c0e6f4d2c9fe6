using System;
using System.Runtime.Serialization;
using DalsaTix.Common;

namespace DalsaTix.Core.Model.Forms.BuildForms
{
  /// <summary>
	/// Represents the Input Data that is required to build a Form
  /// </summary>
  [DataContract]
  public class BuildDocReviewFormData : BuildFormData
  {
    /// <summary>
		/// Gets or sets the capture activities
    /// </summary>
    /// <value>The capture activities</value>
    [DataMember]
    public CaptureActivityNodeHelperCollection CaptureActivities { get; set; }
    /// <summary>
		/// Gets or sets the navigation to use
    /// </summary>
    /// <value>The navigation to use</value>
    [DataMember]
    public Navigation.NavigationMenuIdentity Navigation { get; set; }
    /// <summary>
		/// Gets or sets the navigation position
    /// </summary>
    /// <value>The navigation position</value>
    [DataMember]
    public Int16 NavigationPosition { get; set; }
    /// <summary>
		/// Gets or sets the navigation menu text
    /// </summary>
    /// <value>The navigation menu text</value>
    [DataMember]
    public String NavigationMenuText { get; set; }
  }
}
