using System;
using System.Runtime.Serialization;
using DalsaTix.Core.Model.Enumerations;

namespace DalsaTix.Core.Model.Forms.BuildForms
{
  /// <summary>
	/// Represents the Input Data that is required to build a Form
  /// </summary>
  [DataContract]
  public class BuildLogOnFormData : BuildFormData
  {
    /// <summary>
		/// Gets or sets a value indicating whether the form should use the systems account to logon
    /// </summary>
    /// <value><c>true</c> if the form should use the systems account to logon; otherwise, <c>false</c>.</value>
    [DataMember]
    public Boolean UseSystemAccount { get; set; }
    /// <summary>
		/// Gets or sets a value indicating whether the form should use a password to logon
    /// </summary>
    /// <value><c>true</c> if the form should use the password to logon; otherwise, <c>false</c>.</value>
    [DataMember]
    public Boolean UsePassword { get; set; }
    /// <summary>
		/// Gets or sets the logon form type
    /// </summary>
    /// <value>The logon form type</value>
    [DataMember]
    public LogOnFormType LogOnFormType { get; set; }
  }
}
