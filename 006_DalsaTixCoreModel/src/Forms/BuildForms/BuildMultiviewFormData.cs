using System;
using System.Runtime.Serialization;
using DalsaTix.Common;

namespace DalsaTix.Core.Model.Forms.BuildForms
{
  /// <summary>
	/// Represents the Input Data that is required to build a Form
  /// </summary>
  [DataContract]
  public class BuildMultiviewFormData : BuildFormData
  {
    /// <summary>
		/// Gets or sets the navigation to use
    /// </summary>
    /// <value>The navigation to use</value>
    [DataMember]
    public Navigation.NavigationMenuIdentity Navigation { get; set; }
    /// <summary>
		/// Gets or sets the multiview form name
    /// </summary>
    /// <value>The multiview form name</value>
    [DataMember]
    public String MultiviewFormName { get; set; }
    /// <summary>
		/// Gets or sets the multiview menu name
    /// </summary>
    /// <value>The multiview menu name</value>
    [DataMember]
    public String MultiviewMenuName { get; set; }
  }
}
