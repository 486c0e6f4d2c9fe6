namespace DalsaTix.Core.Model.Capture.ManageConfigurableKeys
{
  using System.Runtime.Serialization;

  /// <summary>
  /// This class represents the Hotkey
  /// </summary>
  [DataContract]
  public class HotKey
  {
    /// <summary>
    /// Gets or sets Ctrl to indicate if the ctrl key is pressed.
    /// </summary>
    [DataMember]
    public bool Ctrl { get; set; }

    /// <summary>
    /// Gets or sets Shift to indicate if the shift key is pressed.
    /// </summary>
    [DataMember]
    public bool Shift { get; set; }

    /// <summary>
    /// Gets or sets Alt to indicate if the alt key is pressed.
    /// </summary>
    [DataMember]
    public bool Alt { get; set; }

    /// <summary>
    /// Gets or sets Key string representation of the key.
    /// </summary>
    [DataMember]
    public string Key { get; set; }

    /// <summary>
    /// Gets or sets KeyCode code for the key.
    /// </summary>
    [DataMember]
    public int KeyCode { get; set; }
  }
}
