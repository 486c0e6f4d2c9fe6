using System;
using System.Runtime.Serialization;
using DalsaTix.Core.Model.Capture;

namespace DalsaTix.Core.Model.Forms.BuildForms
{
  /// <summary>
	/// Represents the Input Data that is required to build a Form
  /// </summary>
  [DataContract]
  public class BuildFolderFormData : BuildFormData
  {
    /// <summary>
		/// Gets or sets folders to be deployed
    /// </summary>
    /// <value>The folders to be deployed</value>
    [DataMember]
    public FolderTypeSummaryCollection Folders { get; set; }
    /// <summary>
		/// Gets or sets a value indicating whether we should create a a scan form
    /// </summary>
    /// <value>A value indicating whether we should create a a scan form</value>
    [DataMember]
    public Boolean CreateScanForm { get; set; }
    /// <summary>
		/// Gets or sets a value indicating whether we should create a a validation form
    /// </summary>
    /// <value>A value indicating whether we should create a a validation form</value>
    [DataMember]
    public Boolean CreateValidationForm { get; set; }
    /// <summary>
		/// Gets or sets a value indicating whether we should create a a verification form
    /// </summary>
    /// <value>A value indicating whether we should create a a verification form</value>
    [DataMember]
    public Boolean CreateVerificationForm { get; set; }
    /// <summary>
		/// Gets or sets a value indicating whether we should create a document review form
    /// </summary>
    /// <value>A value indicating whether we should create a document review form</value>
    [DataMember]
    public Boolean CreateDocumentReviewForm { get; set; }
  }
}
