using System;
using System.Runtime.Serialization;
using DalsaTix.Core.Model.Entities;

namespace DalsaTix.Core.Model.Forms.BuildForms
{
  /// <summary>
	/// Represents the Input Data that is required to build a Form
  /// </summary>
  [DataContract]
  public class BuildEntityFormData : BuildFormData
  {
    /// <summary>
		/// Gets or sets entity to be deployed
    /// </summary>
    /// <value>The Entity defintion to be deployed</value>
    [DataMember]
    public SPPEntityDefinition Entity { get; set; }
    /// <summary>
		/// Gets or sets a value indicating whether we should create a entity form for a user
    /// </summary>
    /// <value>A value indicating whether we should create a entity form for user</value>
    [DataMember]
    public Boolean CreateEntityInstance { get; set; }
    /// <summary>
		/// Gets or sets the Form Name
    /// </summary>
    /// <value>The Form Name</value>
    [DataMember]
    public String FormName { get; set; }
  }
}
