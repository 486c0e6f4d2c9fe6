namespace DalsaTix.Core.Model.Processes
{
  using System;
  using System.Diagnostics.CodeAnalysis;
  using System.Globalization;
  using System.Runtime.Serialization;
  using System.Xml;
  using System.Xml.XPath;

  using Agility.Common.Validation;

  using DalsaTix.Common.Logging;
  using DalsaTix.Common.Xml;
  using DalsaTix.Core.Model.Factories;
  using DalsaTix.Core.Model.Interfaces.Services;

  /// <summary>
  /// This class contains the name, id, version, and the flag for the automatic populate setting of the process identity.
  /// </summary>
  [DataContract]
  public class ProcessIdentity
  {
    /// <summary>
    /// The id of the process.
    /// </summary>
    private string id = string.Empty;

    /// <summary>
    /// The name of the process.
    /// </summary>
    private string name = string.Empty;

    /// <summary>
    /// The Boolean to indicate whether the process model should be populated automatically up at client side.
    /// </summary>
    private bool automaticallyPopulate = true;

    /// <summary>
    /// The automatic populate setting held while this instance is being serialized.
    /// </summary>
    private bool automaticallyPopulateBeforeSerializing = true;

    /// <summary>
    /// The version of the Process Identity.
    /// The version can be double which means it is a specific Saved Process version
    /// The version can be integer which means it is the latest Process version
    /// </summary>
    private double version;

    #region "Constructors"

    /// <summary>
    /// Initializes a new instance of the <see cref="ProcessIdentity"/> class.
    /// </summary>
    public ProcessIdentity()
    {
      // Starts from an empty id and name, version 0.0 and automatic population switched on, the
      // same state deserialization resets to.
      this.Initialize();
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="ProcessIdentity"/> class.
    /// </summary>
    /// <param name="processIdentity">The process identity.</param>
    public ProcessIdentity(ProcessIdentity processIdentity)
    {
      // The copy takes name, id and version only; automaticallyPopulate keeps its field default of
      // true rather than the source's setting.
      ArgumentValidator.ValidateForNotNull("processIdentity", processIdentity);
      this.name = processIdentity.name;
      this.id = processIdentity.id;
      this.version = processIdentity.version;
    }
    #endregion
    #region "Properties"

    /// <summary>
    /// Gets or sets the Id.
    /// </summary>
    /// <value>
    /// The Id.
    /// </value>
    [DataMember]
    public string Id
    {
      [SuppressMessage("Microsoft.Naming", "CA2204:Literals should be spelled correctly", MessageId = "automaticallyPopulate", Justification = "This is required for logging")]
      [SuppressMessage("Microsoft.Globalization", "CA1303:Do not pass literals as localized parameters", MessageId = "DalsaTix.Common.Logging.Logger.LogMessage(System.String,DalsaTix.Common.Logging.LogCategory)", Justification = "This is required for logging")]
      [SuppressMessage("Microsoft.Naming", "CA2204:Literals should be spelled correctly", MessageId = "ProcessIdentity", Justification = "This is required for logging")]
      get
      {
        // Reading Id can make a remote call to the process service, so callers that must stay
        // offline set AutomaticallyPopulate to false first.
        if (this.automaticallyPopulate)
        {
          // The lookup runs only when the id is missing and a name is present; with both empty the
          // getter just returns the empty id.
          if ((string.IsNullOrEmpty(this.id)) && (!string.IsNullOrEmpty(this.name)))
          {
            Logger.LogMessage("ProcessIdentity.Id - get Id via automaticallyPopulate", LogCategory.ProcessModel);
            using (CoreServiceChannelFactory<IProcessService> processServiceFactory = CoreServicesCommunicator.CreateCoreProcessServiceChannelFactory())
            {
              // The service is asked with this instance and the system session id; a null result
              // leaves name, id and version unchanged.
              ProcessIdentity realProcessIdentity = processServiceFactory.CreateChannel().GetProcessIdentity(GlobalSettings.SystemSessionId, this);
              if (realProcessIdentity != null)
              {
                // Name and version are overwritten along with the id, so a caller's version can
                // change as a side effect of reading Id.
                this.name = realProcessIdentity.name;
                this.id = realProcessIdentity.id;
                this.version = realProcessIdentity.version;
              }
            }
          }
        }

        // May still be empty if the lookup found nothing, so the same lookup runs again on the
        // next read.
        return this.id;
      }

      set
      {
        this.id = value;
      }
    }

    /// <summary>
    /// Gets or sets a value indicating whether [automatically populate].
    /// </summary>
    /// <value><c>true</c> if [automatically populate]; otherwise, <c>false</c>.</value>
    public bool AutomaticallyPopulate
    {
      // Not a data member, so the flag itself never travels over the wire; see the serialization
      // callbacks below.
      get { return this.automaticallyPopulate; }
      set { this.automaticallyPopulate = value; }
    }

    /// <summary>
    /// Gets or sets the Version.
    /// The version can be double which means it is a specific Saved Process version
    /// The version can be integer which means it is the latest Process version
    /// </summary>
    /// <value>
    /// The Version.
    /// </value>
    [DataMember]
    public double Version
    {
      get { return this.version; }
      set { this.version = value; }
    }

    /// <summary>
    /// Gets or sets the name.
    /// </summary>
    /// <value>
    /// The name.
    /// </value>
    [DataMember]
    public string Name
    {
      get
      {
        return this.name;
      }

      set
      {
        this.name = value;
      }
    }

    /// <summary>
    /// Gets a deep copy of a ProcessIdentity.
    /// </summary>
    /// <value>
    /// Returns a deep copy of a ProcessIdentity.
    /// </value>
    public ProcessIdentity DeepCopy
    {
      get
      {
        // MemberwiseClone copies the fields; every field here is a string, a double or a bool, so
        // the copy shares no mutable state with the original.
        return (ProcessIdentity) this.MemberwiseClone();
      }
    }

    /// <summary>
    /// Gets a value indicating whether this process is saved version.
    /// </summary>
    /// <value><c>true</c> if this instance is saved version; otherwise, <c>false</c>.</value>
    public bool IsSavedVersion
    {
      get
      {
        // A fractional part marks a saved version: 3.2 gives true, 3.0 gives false.
        if (this.Version % 1 != 0) // not a whole version, so it is a saved process version
        {
          return true;
        }
        else
        {
          return false;
        }
      }
    }
    #endregion
    #region "Methods"

    /// <summary>
    /// Converts from XML.
    /// </summary>
    /// <param name="xmlData">The XML data.</param>
    public void ConvertFromXml(XmlData xmlData)
    {
      ArgumentValidator.ValidateForNotNull("xmlData", xmlData);
      // Expects a processIdentity element with id, version and name children; a missing element or
      // child makes the navigator null and the value read fails.
      XPathNavigator navigator = xmlData.XmlNode.SelectSingleNode("processIdentity");

      // Assigning through the property leaves the fields as read; nothing is looked up here.
      this.Id = navigator.SelectSingleNode("id").Value;
      // Parsed with the invariant culture so "1.5" reads the same on every server locale, matching
      // how ConvertToXml writes it.
      this.Version = Convert.ToDouble(navigator.SelectSingleNode("version").Value, CultureInfo.InvariantCulture);
      this.Name = navigator.SelectSingleNode("name").Value;
    }

    /// <summary>
    /// Converts from XML.
    /// </summary>
    /// <param name="processIdentityNode">The process identity node.</param>
    public void ConvertFromXml(XPathNavigator processIdentityNode)
    {
      ArgumentValidator.ValidateForNotNull("processIdentityNode", processIdentityNode);
      XPathNavigator navigator = processIdentityNode.SelectSingleNode("processIdentity");

      // Unlike the XmlData overload, a missing processIdentity element is tolerated and leaves
      // this instance unchanged.
      if (navigator != null)
      {
        this.Id = navigator.SelectSingleNode("id").Value;
        this.Version = Convert.ToDouble(navigator.SelectSingleNode("version").Value, CultureInfo.InvariantCulture);
        this.Name = navigator.SelectSingleNode("name").Value;
      }
    }

    /// <summary>
    /// Converts to XML.
    /// </summary>
    /// <param name="xmlData">The XML data.</param>
    /// <returns>XmlData</returns>
    public XmlData ConvertToXml(XmlData xmlData)
    {
      ArgumentValidator.ValidateForNotNull("XmlData", xmlData);

      XmlElement processIdentityNode = xmlData.Document.CreateElement("processIdentity");

      XmlElement idNode = xmlData.Document.CreateElement("id");
      // Reading Id here can trigger the automatic service lookup before the id is written out.
      idNode.InnerText = this.Id;
      processIdentityNode.AppendChild(idNode);

      XmlElement versionNode = xmlData.Document.CreateElement("version");
      // Written with the invariant culture so ConvertFromXml can parse it back on any locale.
      versionNode.InnerText = System.Convert.ToString(this.Version, CultureInfo.InvariantCulture);
      processIdentityNode.AppendChild(versionNode);

      XmlElement nameNode = xmlData.Document.CreateElement("name");
      nameNode.InnerText = this.Name;
      processIdentityNode.AppendChild(nameNode);

      // The element is built in the caller's document but never attached to it; only its XML text
      // is returned as a new XmlData.
      return new XmlData(processIdentityNode.OuterXml);
    }

    #endregion

    /// <summary>
    /// Returns a <see cref="System.String"/> that represents this instance.
    /// </summary>
    /// <returns>
    /// A <see cref="System.String"/> that represents this instance.
    /// </returns>
    public override string ToString()
    {
      // Uses the id field, not the Id property, so logging an instance never triggers the service
      // lookup.
      return string.Format(CultureInfo.InvariantCulture, "Id:{0}, Name:{1}, Version:{2}, AutomaticallyPopulate:{3}", this.id, this.Name, this.Version, this.AutomaticallyPopulate);
    }

    /// <summary>
    /// Initializes this ProcessIdentity instance.
    /// </summary>
    private void Initialize()
    {
      this.id = string.Empty;
      this.name = string.Empty;
      this.version = 0.0;
      this.automaticallyPopulate = true;
    }

    /// <summary>
    /// Called when [serializing].
    /// </summary>
    /// <param name="context">The context.</param>
    [OnSerializing]
    private void OnSerializing(StreamingContext context)
    {
      // Only bind what we need.  If other code aside from our
      // WCF services accesses this class then they should always go
      // through an AutomaticPopulation.
      this.automaticallyPopulateBeforeSerializing = this.automaticallyPopulate;
      this.automaticallyPopulate = false;
    }

    /// <summary>
    /// Called when [serialized].
    /// </summary>
    /// <param name="context">The context.</param>
    [OnSerialized]
    private void OnSerialized(StreamingContext context)
    {
      this.automaticallyPopulate = this.automaticallyPopulateBeforeSerializing;
    }

    /// <summary>
    /// Called when [deserializing].
    /// </summary>
    /// <param name="context">The context.</param>
    [OnDeserializing]
    private void OnDeserializing(StreamingContext context)
    {
      // DataContractSerializer does not run constructors, so the fields are reset here before the
      // data members are applied.
      this.Initialize();
    }
  }
}
