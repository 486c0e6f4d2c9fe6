namespace DalsaTix.Core.Model.Capture.ManageConfigurableKeys
{
  using System.Runtime.Serialization;

  /// <summary>
  /// This class represents the HotKeyMapping
  /// </summary>
  [DataContract]
  public class HotKeyMapping
  {
    /// <summary>
    /// Gets or sets HotKey Sequence
    /// </summary>
    [DataMember]
    public HotKeySequence HotKeySequence { get; set; }

    /// <summary>
    /// Gets or sets Command for the Hotkey.
    /// </summary>
    [DataMember]
    public string Command { get; set; }
  }
}
