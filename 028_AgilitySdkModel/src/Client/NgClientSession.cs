using System;
using Agility.Sdk.Model.Resources;
using Agility.Sdk.Model.Interfaces;
using Agility.Sdk.Model.Interfaces.CoreModelConversion;
using DalsaTix.Core.Model.Client;
using Agility.Sdk.Model.Server;
using Agility.Sdk.Model.Users;
using Agility.Sdk.Model;
using System.Runtime.Serialization;
using System.Diagnostics.CodeAnalysis;
using Agility.Common.Validation;

namespace Agility.Sdk.Model.Client
{
  /// <summary>
  /// Encapsulates all the information that the server sends to the FastStart client as a result of a login.
  /// </summary>
  /// 
  [DataContract(
    Name = "NgClientSession",
    Namespace = "http://www.galtarix.com/agility/services/sdk"
  )]
  [SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", MessageId = "Ng", Justification = "This should be Ng")]                  
  public class NgClientSession
    : ICoreModelConvertible<DalsaTix.Core.Model.Client.NgClientSession>
  {
    /// <summary>
    /// Creates an instance of the NgClientSession class.
    /// </summary>
    public NgClientSession()
    {
      // These four members are created here because ConvertFromCoreModel fills them in place
      // rather than replacing them.
      LogonState = new LogonState();
      this.EnvironmentProperties = new EnvironmentProperties();
      Modules = new ModuleInfoCollection();
      ResourceProfile = new ResourceProfile2();
    }

    /// <summary>
    /// Indicates whether the logged in user is using a reserved FastX Basic licenses
    /// </summary>
    /// 
    [DataMember(Name = "ReserveLicenseUsed", Order = 1, IsRequired = false)]
    public bool ReserveLicenseUsed { get; set; }

    /// <summary>
    /// The logon state.
    /// </summary>
    /// 
    [DataMember(Name = "LogonState", Order = 2, IsRequired = false)]
    public LogonState LogonState { get; set; }

    /// <summary>
    /// A copyright message 
    /// </summary>
    /// 
    [DataMember(Name = "CopyrightInformation", Order = 3, IsRequired = false)]
    public string CopyrightInformation { get; set; }

    /// <summary>
    /// A core platform URI to the help URL.
    /// </summary>
    /// 
    [DataMember(Name = "Help", Order = 4, IsRequired = false)]
    public string Help { get; set; }

    /// <summary>
    /// The state of the session.
    /// <para>If it is true, then the session is valid else invalid.</para>
    /// </summary>
    /// 
    [DataMember(Name = "IsValid", Order = 5, IsRequired = false)]
    public bool IsValid { get; set; }

    /// <summary>
    /// Gets or sets the product's environment properties.
    /// </summary>
    /// 
    [DataMember(Name = "EnvironmentProperties", Order = 6, IsRequired = false)]
    public EnvironmentProperties EnvironmentProperties { get; set; }

    /// <summary>
    /// Gets or sets the resource profile for the user.
    /// </summary>
    /// 
    [DataMember(Name = "ResourceProfile", Order = 7, IsRequired = false)]
    public ResourceProfile2 ResourceProfile { get; set; }

    /// <summary>
    /// Gets the FastStart modules attached to this session.
    /// </summary>
    /// 
    [DataMember(Name = "Modules", Order = 8, IsRequired = false)]
    public ModuleInfoCollection Modules { get; set; }

    /// <summary>
    /// The current logged in user can access persona page "Model & Distribution"
    /// </summary>
    [DataMember(Name = "AuthorizeForGIT", Order = 9, IsRequired = false)]
    public bool AuthorizeForGIT { get; set; }

    /// <summary>
    /// Global Input Tray setting IsConfigured flag.
    /// </summary>
    [SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", MessageId = "GIT", Justification = "OK")]
    [DataMember(Name = "IsGITConfigured", Order = 10, IsRequired = false)]
    public bool IsGITConfigured { get; set; }

    /// <summary>
    /// The notification title used for the FastStart momentary notification on login
    /// </summary>
    /// 
    [DataMember(Name = "NotificationTitle", Order = 11, IsRequired = false)]
    public string NotificationTitle { get; set; }

    /// <summary>
    /// The notification text used for the FastStart momentary notification on login
    /// </summary>
    /// 
    [DataMember(Name = "NotificationText", Order = 12, IsRequired = false)]
    public string NotificationText { get; set; }

    /// <summary>
    /// The interval (in milliseconds) that the UI should use to retry its Publish operation when an Import Module process is running. 
    /// </summary>
    [DataMember(Name = "CoPilotUIRetryIntervalInMilliseconds", Order = 13, IsRequired = false)]
    public int CoPilotUIRetryIntervalInMilliseconds { get; set; }

    /// <summary>
    /// The URL of the insight server the user is signed into.  Empty if none.
    /// </summary>
    [SuppressMessage("Microsoft.Design", "CA1056:UriPropertiesShouldNotBeStrings", Justification = "The url should be string")]
    [DataMember(Name = "InsightServerUrl", Order = 14, IsRequired = false)]
    public string InsightServerUrl { get; set; }

    /// <summary>
    /// The maximum number of threads that can be used to perform direct document ingestion
    /// </summary>
    [DataMember(Name = "MaximumDirectIngestThreads", Order = 15, IsRequired = false)]
    public Int16 MaximumDirectIngestThreads { get; set; }

    /// <summary>
    /// License tier of given user
    /// </summary>
    [DataMember(Name = "LicenseTier", Order = 16, IsRequired = false)]
    public string LicenseTier { get; set; }

    /// <summary>
    /// Upgrade License URL of given user
    /// </summary>
    [DataMember(Name = "UpgradeLicenseURL", Order = 17, IsRequired = false)]
    public string UpgradeLicenseURL { get; set; }

    /// <summary>
    /// Enable Word Cloud Control Flag
    /// </summary>
    [DataMember(Name = "EnableWordCloudControl", Order = 18, IsRequired = false)]
    public bool EnableWordCloudControl { get; set; }

    /// <summary>
    /// This method is required by the interface in order to convert the Integration Server version of this object into a core platform object so that it can be submitted to the core platform.
    /// </summary>
    /// <returns></returns>
    /// 
    public DalsaTix.Core.Model.Client.NgClientSession ConvertToCoreModel()
    {
      // AuthorizeForGIT and Modules are copied here, and ConvertFromCoreModel reads them both.
      // A round trip therefore keeps them on the core side.
      DalsaTix.Core.Model.Client.NgClientSession coreModelObject = new DalsaTix.Core.Model.Client.NgClientSession
      {
        ReserveLicenseUsed = this.ReserveLicenseUsed,
        LogonState = this.LogonState.ConvertToCoreModel(),
        CopyrightInformation = this.CopyrightInformation,
        Help = this.Help,
        IsValid = this.IsValid,
        EnvironmentProperties = this.EnvironmentProperties.ConvertToCoreModel(),
        ResourceProfile = this.ResourceProfile.ConvertToCoreModel(),
        Modules = new DalsaTix.Core.Model.Client.ModuleInfoCollection(),
        AuthorizeForGIT = this.AuthorizeForGIT,
        IsGITConfigured = this.IsGITConfigured,
        NotificationText = this.NotificationText,
        NotificationTitle = this.NotificationTitle,
        CoPilotUIRetryIntervalInMilliseconds = this.CoPilotUIRetryIntervalInMilliseconds,
        InsightServerUrl = this.InsightServerUrl,
        MaximumDirectIngestThreads = this.MaximumDirectIngestThreads,
        LicenseTier = this.LicenseTier,
        UpgradeLicenseURL = this.UpgradeLicenseURL,
        EnableWordCloudControl = this.EnableWordCloudControl
      };
      coreModelObject.Modules.AddRange(this.Modules.ConvertToCoreModel());

      return coreModelObject;
    }

    /// <summary>
    /// This method is required by the interface in order to convert a core platform object into the equivalent object on the Integration server, usually for serialization.
    /// </summary>
    /// <param name="coreModelObject"></param>
    /// 
    public void ConvertFromCoreModel(DalsaTix.Core.Model.Client.NgClientSession coreModelObject)
    {
      ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);

      // Nested members are updated only when the core has them. When the core value is null, the
      // existing object is kept, not cleared.
      if (coreModelObject.LogonState != null)
      {
        this.LogonState.ConvertFromCoreModel(coreModelObject.LogonState);
      }
      this.ReserveLicenseUsed = coreModelObject.ReserveLicenseUsed;
      this.CopyrightInformation = coreModelObject.CopyrightInformation;
      this.Help = coreModelObject.Help;
      this.IsValid = coreModelObject.IsValid;
      this.AuthorizeForGIT = coreModelObject.AuthorizeForGIT;
      this.IsGITConfigured = coreModelObject.IsGITConfigured;
      this.NotificationText = coreModelObject.NotificationText;
      this.NotificationTitle = coreModelObject.NotificationTitle;
      if (coreModelObject.EnvironmentProperties != null)
      {
        this.EnvironmentProperties.ConvertFromCoreModel(coreModelObject.EnvironmentProperties);
      }
      if (coreModelObject.ResourceProfile != null)
      {
        this.ResourceProfile.ConvertFromCoreModel(coreModelObject.ResourceProfile);
      }

      if (coreModelObject.Modules != null)
      {
        this.Modules.ConvertFromCoreModel(coreModelObject.Modules);
      }

      // Passed through without a range check. Zero or negative values reach the client unchanged.
      this.CoPilotUIRetryIntervalInMilliseconds = coreModelObject.CoPilotUIRetryIntervalInMilliseconds;
      this.InsightServerUrl = coreModelObject.InsightServerUrl;
      // Int16 on both sides, so it is copied as is.
      this.MaximumDirectIngestThreads = coreModelObject.MaximumDirectIngestThreads;
      this.LicenseTier = coreModelObject.LicenseTier;
      this.UpgradeLicenseURL = coreModelObject.UpgradeLicenseURL;
      this.EnableWordCloudControl = coreModelObject.EnableWordCloudControl;
    }
  }
}
