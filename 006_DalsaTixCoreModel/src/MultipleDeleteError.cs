using System;
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model {
  /// <summary>
  /// Error information when deleting multiple versions, if all deletions were unsuccessul.
  /// </summary>
  [DataContract]
  public class MultipleDeleteError {
    /// <summary>
    /// Strings start empty rather than null, so a record built with the default constructor
    /// serializes empty text for the reason and name.
    /// </summary>
    private String failedReason;
    /// <summary>
    /// A version is a Double, so a value such as 1.1 carries the major and minor number in one
    /// field.
    /// </summary>
    private Double mapVersion;
    private String mapName;

    /// <summary>
    /// Default constructor.
    /// </summary>
    public MultipleDeleteError() {
      failedReason = String.Empty;
      mapName = String.Empty;
    }

    /// <summary>
    /// Failure reason.
    /// </summary>
    [DataMember]
    public String FailedReason {
      get { return failedReason; }
      set { failedReason = value; }
    }

    /// <summary>
    /// MapName.
    /// </summary>
    [DataMember]
    public String MapName {
      get { return mapName; }
      set { mapName = value; }
    }

    /// <summary>
    /// Map version.
    /// </summary>
    [DataMember]
    public Double MapVersion {
      get { return mapVersion; }
      set { mapVersion = value; }
    }

    /// <summary>
    /// MapId has no backing field and is not set by the constructor, so it stays null until
    /// assigned.
    /// </summary>
    [DataMember]
    public String MapId { get; set; }
  }

  /// <summary>
  /// Collection wrapper for MultipleDeleteError.
  /// </summary>
  public class MultipleDeleteErrorCollection : BaseCollection<MultipleDeleteError> {
  }
}
