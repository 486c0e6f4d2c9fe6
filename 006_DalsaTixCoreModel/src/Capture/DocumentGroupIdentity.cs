  using System.Diagnostics;
using System.Globalization;
using System.Runtime.Serialization;
using DalsaTix.Common.Logging;
using DalsaTix.Core.Model.Factories;
using DalsaTix.Core.Model.Interfaces.Services;

namespace DalsaTix.Core.Model.Capture
{
  [DataContract]
  [DebuggerDisplay("Name = {Name}, Version = {Version}, Id = {Id}")]
  public class DocumentGroupIdentity
  {
    private string id;
    private bool automaticallyPopulate = true;

    /// <summary>
    /// Initializes a new instance of the <see cref="DocumentGroupIdentity"/> class.
    /// </summary>
    public DocumentGroupIdentity()
    {
      this.Initialize();
    }
    
    /// <summary>
    /// Gets or sets the id.
    /// </summary>
    /// <value>The id.</value>
    [DataMember]
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA2204:Literals should be spelled correctly", MessageId = "automaticallyPopulate", Justification = "ok")]
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA2204:Literals should be spelled correctly", MessageId = "DocumentGroupIdentity", Justification = "ok")]
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Globalization", "CA1303:Do not pass literals as localized parameters", MessageId = "DalsaTix.Common.Logging.Logger.LogMessage(System.String,DalsaTix.Common.Logging.LogCategory)", Justification = "ok")]
    public string Id
    {
      get
      {
        // An empty or null id is looked up by name once per read until a lookup returns an id;
        // each failed read repeats the service call.
        if (automaticallyPopulate && string.IsNullOrEmpty(id))
        {
          if (!string.IsNullOrEmpty(this.Name))
          {
            Logger.LogMessage("DocumentGroupIdentity.Id - get Id via automaticallyPopulate");

            using (CoreServiceChannelFactory<ICaptureConfigurationService> coreCaptureConfigurationServiceClient = CoreServicesCommunicator.CreateCoreCaptureConfigurationServiceChannelFactory())
            {
              // The call sends this identity itself, so its Name and Version select the result.
              DocumentGroupIdentity identity = coreCaptureConfigurationServiceClient.CreateChannel().GetDocumentGroupIdentity2(GlobalSettings.SystemSessionId, this);
              // A null id from the service leaves the field unchanged, and a null identity result
              // throws NullReferenceException.
              if(identity.Id != null)
              {
                id = identity.Id;
              }
            }
          }
        }
        
        return id;
      }
      set
      {
        id = value;
      }
    }

    /// <summary>
    /// Gets or sets a value indicating whether [automatically populate].
    /// </summary>
    /// <value>
    /// 	<c>true</c> if [automatically populate]; otherwise, <c>false</c>.
    /// </value>
    [DataMember]
    public bool AutomaticallyPopulate
    {
        get { return automaticallyPopulate; }
        set { automaticallyPopulate = value; }
    }  

    /// <summary>
    /// Gets or sets the version.
    /// </summary>
    /// <value>The version.</value>
    [DataMember]
    public double Version { get; set; }

    /// <summary>
    /// Gets or sets the name.
    /// </summary>
    /// <value>The name.</value>
    [DataMember]
    public string Name { get; set; }

    /// <summary>
    /// Returns a <see cref="System.String"/> that represents this instance.
    /// </summary>
    /// <returns>
    /// A <see cref="System.String"/> that represents this instance.
    /// </returns>
    public override string ToString()
    {
      // The field is read directly so ToString never triggers a service lookup.
      return string.Format(CultureInfo.InvariantCulture, "Id:{0}, Name:{1}, Version:{2}", id, this.Name, this.Version);
    }

    #region Serialization Methods

    /// <summary>
    /// Called before the instance is serialized.
    /// </summary>
    /// <param name="context">The context.</param>
    [OnSerializing]
    void OnSerializing(StreamingContext context)
    {
      // Serializing turns off lookup permanently for this instance and for the deserialized copy,
      // since the flag is a data member written after this change.
      automaticallyPopulate = false;
    }
    
    private void Initialize()
    {
      this.automaticallyPopulate = true;
      // Id is set through the property, whose setter only stores the value.
      this.Id = string.Empty;
      this.Version = 0;
      this.Name = string.Empty;
    }

    /// <summary>
    /// Called before the instance is deserialized.
    /// </summary>
    /// <param name="context">The context.</param>
    [OnDeserializing]
    void OnDeserializing(StreamingContext context)
    {
      // DataContract deserialization skips constructors, so defaults are set here before members
      // are read.
      Initialize();
    }

    #endregion

  }
}
