using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Variables;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Activities
{
  /// <summary>
  /// Email settings for an activity. The subject, content and URL each have a text form and a
  /// variable form.
  /// </summary>
  [DataContract]
  public class ActivityNotification
  {
    /// <summary>
    /// Initializes a new instance of the <see cref="ActivityNotification"/> class.
    /// </summary>
    public ActivityNotification()
    {
      Initialize();
    }
    /// <summary>
    /// email is being sent
    /// </summary>
    [DataMember]
    public bool SendEmail
    {
      get;
      set;
    }
    /// <summary>
    /// Email notification to whom
    /// </summary>
    [DataMember]
    public EmailToType SendTo
    {
      get;
      set;
    }
    /// <summary>
    /// Email subject (from text)
    /// </summary>
    [DataMember]
    public string SubjectText
    {
      get;
      set;
    }
    /// <summary>
    /// Email subject (from variable), null if text used
    /// </summary>
    [DataMember]
    public VariableIdentity SubjectVariable
    {
      get;
      set;
    }
    /// <summary>
    /// Email content (from text)
    /// </summary>
    [DataMember]
    public string ContentText
    {
      get;
      set;
    }
    /// <summary>
    /// Email content (from variable), null if text used
    /// </summary>
    [DataMember]
    public VariableIdentity ContentVariable
    {
      get;
      set;
    }
    /// <summary>
    /// URL of web page to include in email
    /// </summary>
    [SuppressMessage("Microsoft.Design", "CA1056:UriPropertiesShouldNotBeStrings", Justification = "Uri property cannot be serialized by XmlSerializer.")]
    [DataMember]
    public string UrlText
    {
      get;
      set;
    }
    /// <summary>
    /// URL text (from variable), null if text used
    /// </summary>
    [DataMember]
    public VariableIdentity UrlVariable
    {
      get;
      set;
    }
    /// <summary>
    /// Flag indicating whether to attach associated file to a notification or not.
    /// </summary>
    [DataMember]
    public bool AppendAssociatedFile
    {
      get;
      set;
    }

    /// <summary>
    /// Common .ctor initializations.
    /// </summary>
    private void Initialize()
    {
      // The variable members start as empty identities, not null, so a null check alone cannot
      // tell the text form from the variable form. They are null only when assigned or sent as
      // null explicitly.
      SubjectVariable = new VariableIdentity();
      ContentVariable = new VariableIdentity();
      UrlVariable = new VariableIdentity();
    }

    /// <summary>
    /// On WCF deserializing .ctor initializations.
    /// </summary>
    [OnDeserializing]
    private void OnDeserializing(StreamingContext context)
    {
      // DataContractSerializer does not run constructors. This hook supplies the same empty
      // identities before members are read, so data that omits them leaves empty identities rather
      // than null.
      Initialize();
    }
  }
}
