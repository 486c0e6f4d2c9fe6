using System;
using System.Collections.ObjectModel;
using System.Runtime.Serialization;
using DalsaTix.Common;

namespace DalsaTix.Core.Model.Forms.BuildForms
{
  /// <summary>
	/// Represents the Input Data that is required to build a Form
  /// </summary>
  [DataContract]
  public class BuildTakeActivityFormData : BuildFormData
  {
    /// <summary>
		/// Gets or sets the process activities
    /// </summary>
    /// <value>The process activities</value>
    [DataMember]
    public ObservableCollection<TakeActivityProcessActivityHelper> Activities { get; set; }
    /// <summary>
		/// Gets or sets the navigation to use
    /// </summary>
    /// <value>The navigation to use</value>
    [DataMember]
    public Navigation.NavigationMenuIdentity Navigation { get; set; }
    /// <summary>
		/// Gets or sets a value indicating whether to add a save button
    /// </summary>
    /// <value><c>true</c> if a save button should be added; otherwise, <c>false</c>.</value>
    [DataMember]
    public Boolean AddSaveButton { get; set; }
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
