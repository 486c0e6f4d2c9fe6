using System;
using System.Runtime.Serialization;
using DalsaTix.Common;

namespace DalsaTix.Core.Model.Forms.BuildForms
{
  /// <summary>
	/// Represents the Input Data that is required to build a Form
  /// </summary>
  [DataContract]
  public class BuildVerificationFormData : BuildFormData
  {
    /// <summary>
		/// Gets or sets the capture nodes
    /// </summary>
    /// <value>The capture nodes</value>
    [DataMember]
    public CaptureActivityNodeHelperCollection Nodes { get; set; }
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
