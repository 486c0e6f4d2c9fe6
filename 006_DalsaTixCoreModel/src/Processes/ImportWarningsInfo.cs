using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using DalsaTix.Core.Model.Enumerations;

namespace DalsaTix.Core.Model.Processes
{
  /// <summary>
  /// Both members are IsRequired, so a payload missing either one fails deserialization. Order
  /// fixes the element sequence on the wire, and changing it changes the contract.
  /// </summary>
  [DataContract]
  public class ImportWarningsInfo
  {
    #region Constructors

    public ImportWarningsInfo()
    {
      this.Initialize();
    }

    #endregion

    #region Serialized Properties

    /// <summary>
    /// Type of warning
    /// </summary>
    [DataMember(Order = 1, Name="ImportWarningType", IsRequired = true)]
    public ImportWarningType ImportWarningType { get; set; }
    /// <summary>
    /// List of warnings
    /// </summary>
    [DataMember(Order = 2, Name = "Warnings", IsRequired = true)]
    public StringCollection Warnings { get; set; }

    /// <summary>
    /// Initialize the object after creation and after deserialization
    /// </summary>
    private void Initialize()
    {
      this.Warnings = new StringCollection();
    }

    /// <summary>
    /// Initializes the collection to defaults after it is deserialized
    /// </summary>
    /// <param name="context"></param>
    [OnDeserializing]
    private void OnDeserializing(StreamingContext context)
    {
      this.Initialize();
    }

    #endregion
  }
}
