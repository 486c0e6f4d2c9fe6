using Agility.Sdk.Model;
using Agility.Sdk.Model.Server;
using System;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;

namespace Agility.Sdk.Model.CloudExtract
{
  /// <summary>
  /// The constructor does not run during data contract deserialization. An absent FieldsToExtract
  /// therefore comes back null, not empty.
  /// </summary>
  [DataContract(Name = "ExtractDocumentInputData", Namespace = "http://www.galtarix.com/agility/services/sdk")]

  public class ExtractDocumentInputData
  {
    public ExtractDocumentInputData()
    {
      // Starts empty so that callers can add names without a null check.
      FieldsToExtract = new StringCollection();
      // Repeats the default value of bool. This is kept for clarity only.
      DisableCollection = false;
    }

    /// <summary>
    /// The machine id for the VM requesting the data.
    /// </summary>
    /// 
    [DataMember(Name = "MachineId", Order = 0, IsRequired = false)]
    public string MachineId { get; set; }

    /// <summary>
    /// The UTC timestamp of this request.
    /// </summary>
    /// 
    [DataMember(Name = "UtcTimestamp", Order = 1, IsRequired = false)]
    public DateTime UtcTimestamp { get; set; }

    /// <summary>
    /// The request data.
    /// </summary>
    /// 
    [DataMember(Name = "FieldsToExtract", Order = 2, IsRequired = false)]
    public StringCollection FieldsToExtract { get; set; }

    /// <summary>
    /// Whether or not this is a premium request
    /// </summary>
    /// 
    [DataMember(Name = "IsPremium", Order = 3, IsRequired = false)]
    public bool IsPremium { get; set; }

    /// <summary>
    /// Whether or not this customer is associated with IR or Performance tier
    /// for test collection.
    /// </summary>
    /// 
    [DataMember(Name = "DisableCollection", Order = 4, IsRequired = false)]
    public bool DisableCollection { get; set; }

    /// <summary>
    /// Whether or not the customer is advanced premium license or not.
    /// </summary>
    /// 
    [DataMember(Name = "AdvancedPremium", Order = 5, IsRequired = false)]
    public bool AdvancedPremium { get; set; }
  }
}
