using System;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;
using Agility.Common.Validation;
using Agility.Sdk.Model.CaseProcesses;
using Agility.Sdk.Model.Categories;
using Agility.Sdk.Model.Interfaces.CoreModelConversion;
using Agility.Sdk.Model.Resources;
using Agility.Sdk.Model.Targets;
using Agility.Sdk.Model.WorkQueueDefinitions;

namespace Agility.Sdk.Model.Processes
{
  /// <summary>
  /// Represents the process summary
  /// </summary>
  [DataContract(Namespace = "http://www.galtarix.com/agility/services/sdk")]
  public class ProcessSummary : IExtensibleDataObject, INotifyPropertyChanged, ICoreModelConvertible<DalsaTix.Core.Model.Processes.ProcessSummary>
  {
    /// <summary>
    /// Only ProcessType raises PropertyChanged. The auto-properties change without notification.
    /// Order values, not declaration order, set the wire order: Identity, Name, Version, Id, then
    /// Order 5 to 23. Changing them changes the element order both ends must agree on.
    /// </summary>
    private short processType;

    /// <summary>
    /// Identity, Category, AssociatedCase and Author start non-null. LockedBy, LastModified,
    /// ExpectedDuration and WorkQueueDefinition start null and are created on demand in
    /// ConvertFromCoreModel. Deserialization skips constructors, so these defaults apply only to
    /// instances built in code.
    /// </summary>
    public ProcessSummary()
    {
      this.Identity = new ProcessIdentity();
      this.Category = new CategoryIdentity();
      this.AssociatedCase = new CaseIdentity();
      this.Author = new ResourceIdentity();
      this.LastModifiedDate = System.DateTime.Now;
    }

    /// <summary>
    /// Copies Id, Name and Version into the Identity created by this(), so the summary does not
    /// share the caller's ProcessIdentity instance.
    /// </summary>
    public ProcessSummary(ProcessIdentity processIdentity) : this()
    {
      Agility.Common.Validation.ArgumentValidator.ValidateForNotNull("processIdentity", processIdentity);

      this.Identity.Id = processIdentity.Id;
      this.Identity.Name = processIdentity.Name;
      this.Identity.Version = processIdentity.Version;
      this.LastModifiedDate=System.DateTime.Now;
    }

    #region properties

    /// <summary>
    /// Gets and sets the identity
    /// </summary>
    [DataMember(Order = 4, IsRequired = false)]
    public string Id { get; set; }

    /// <summary>
    /// Gets and sets the name
    /// </summary>
    [DataMember(Order = 2, IsRequired = false)]
    public string Name { get; set; }

    /// <summary>
    /// Gets and sets the version number
    /// </summary>
    [DataMember(Order = 3, IsRequired = false)]
    public double Version { get; set; }

    /// <summary>
    /// Gets and sets the process identity
    /// </summary>
    [DataMember(Order = 1, IsRequired = false)]
    public ProcessIdentity Identity { get; set; }

    /// <summary>
    /// Gets and sets the process type
    /// </summary>
    [DataMember(Order = 5, IsRequired = false)]
    public short ProcessType
    {
      get
      {
        return this.processType;
      }
      set
      {
        this.processType = value;
        this.OnPropertyChanged("ProcessType");
      }
    }

    /// <summary>
    /// Gets and sets the expected duration
    /// </summary>
    [DataMember(Order = 6, IsRequired = false)]
    public Duration ExpectedDuration { get; set; }

    /// <summary>
    /// Gets and sets the expected cost
    /// </summary>
    [DataMember(Order = 7, IsRequired = false)]
    public double ExpectedCost { get; set; }

    /// <summary>
    /// Gets and sets a flag that identifies whether or not it can execute as a sub-process
    /// within the current thread on the client (as opposed to being executed in its own thread with Process#Do)
    /// </summary>
    [DataMember(Order = 8, IsRequired = false)]
    public bool Synchronous { get; set; }

    /// <summary>
    /// Gets and sets the category
    /// </summary>
    [DataMember(Order = 9, IsRequired = false)]
    public CategoryIdentity Category { get; set; }

    /// <summary>
    /// Gets and sets the associated case
    /// </summary>
    [DataMember(Order = 10, IsRequired = false)]
    public CaseIdentity AssociatedCase { get; set; }

    /// <summary>
    /// Gets and sets the resource that had all
    /// the permissions needed to start this process
    /// </summary>
    [DataMember(Order = 11, IsRequired = false)]
    public ResourceIdentity LockedBy { get; set; }

    /// <summary>
    /// Gets and sets the description
    /// </summary>
    [DataMember(Order = 12, IsRequired = false)]
    public string Description { get; set; }

    /// <summary>
    /// Gets and sets a flag telling whether or not it is the latest version
    /// </summary>
    [DataMember(Order = 13, IsRequired = false)]
    public bool LatestVersion { get; set; }

    /// <summary>
    /// Gets and sets owner id
    /// </summary>
    [DataMember(Order = 14, IsRequired = false)]
    public string OwnerId { get; set; }

    /// <summary>
    /// Gets and sets the flag indicating whether or not it supports skinning
    /// </summary>
    [DataMember(Order = 15, IsRequired = false)]
    public bool SupportsSkinning { get; set; }

    /// <summary>
    /// Gets and sets the person that created it
    /// </summary>
    [DataMember(Order = 16, IsRequired = false)]
    public ResourceIdentity Author { get; set; }

    /// <summary>
    /// Gets and sets the server id
    /// </summary>
    [DataMember(Order = 17, IsRequired = false)]
    public string ServerId { get; set; }

    /// <summary>
    /// Gets and sets the person who last modified it
    /// </summary>
    [DataMember(Order = 18, IsRequired = false)]
    public ResourceIdentity LastModified { get; set; }

    /// <summary>
    /// Gets and sets the date that it was last modified
    /// </summary>
    [DataMember(Order = 19, IsRequired = false)]
    public DateTime LastModifiedDate { get; set; }

    /// <summary>
    /// Gets and sets the work queue definition
    /// </summary>
    [DataMember(Order = 20, IsRequired = false)]
    public WorkQueueDefinitionIdentity WorkQueueDefinition { get; set; }

    /// <summary>
    /// Gets and sets the capture enabled
    /// </summary>
    [DataMember(Order = 21, IsRequired = false)]
    public bool CaptureEnabled { get; set; }

    /// <summary>
    /// Gets and sets the flag to indicate if the process supports a document container
    /// </summary>
    [DataMember(Order = 22, IsRequired = false)]
    public bool HasDocumentContainer { get; set; }

    /// <summary>
    /// Gets and sets the flag to indicate if the process supports a document set
    /// </summary>
    [DataMember(Order = 23, IsRequired = false)]
    public bool HasDocumentSet { get; set; }

    #endregion

    #region INotifyPropertyChanged Members

    public event PropertyChangedEventHandler PropertyChanged;

    #endregion

    #region IExtensibleDataObject implementation

    /// <summary>
    /// Keeps elements this contract version does not declare, so they survive a round trip.
    /// </summary>
    public ExtensionDataObject ExtensionData { get; set; }

    #endregion
    #region Implementation of ICoreModelConvertible<DalsaTix.Core.Model.Processes.ProcessSummary>

    public DalsaTix.Core.Model.Processes.ProcessSummary ConvertToCoreModel()
    {
      DalsaTix.Core.Model.Processes.ProcessSummary processSummary = new DalsaTix.Core.Model.Processes.ProcessSummary();
      processSummary.ExpectedCost = ExpectedCost;
      processSummary.Synchronous = Synchronous;
      // Each nested identity is converted only when non-null. A null leaves the matching core
      // property at its initial value.
      if (this.Identity != null)
      {
        processSummary.Identity = this.Identity.ConvertToCoreModel();
      }
      if (this.ExpectedDuration != null)
      {
        processSummary.ExpectedDuration = this.ExpectedDuration.ConvertToCoreModel();
      }
      if (this.Category != null)
      {
        processSummary.Category = this.Category.ConvertToCoreModel();
      }
      if (this.AssociatedCase != null)
      {
        processSummary.AssociatedCase = this.AssociatedCase.ConvertToCoreModel();
      }
      if (this.LockedBy != null)
      {
        processSummary.LockedBy = this.LockedBy.ConvertToCoreModel();
      }
      processSummary.Description = this.Description;
      processSummary.LatestVersion = this.LatestVersion;
      processSummary.OwnerId = this.OwnerId;
      processSummary.SupportsSkinning = this.SupportsSkinning;
      if (this.Author != null)
      {
        processSummary.Author = this.Author.ConvertToCoreModel();
      }
      processSummary.ServerId = this.ServerId;
      if (this.LastModified != null)
      {
        processSummary.LastModified = this.LastModified.ConvertToCoreModel();
      }
      processSummary.LastModifiedDate = this.LastModifiedDate;
      // The cast does not check that the short is a defined ProcessType member. Any value passes
      // through, so both sides must share numbering.
      processSummary.ProcessType = (DalsaTix.Core.Model.Enumerations.ProcessType)this.ProcessType;
      if (this.WorkQueueDefinition != null)
      {
        processSummary.WorkQueueDefinition = this.WorkQueueDefinition.ConvertToCoreModel();
      }
      processSummary.CaptureEnabled = this.CaptureEnabled; ;
      processSummary.HasDocumentContainer = this.HasDocumentContainer;
      processSummary.HasDocumentSet = this.HasDocumentSet;
      return processSummary;
    }

    public void ConvertFromCoreModel(DalsaTix.Core.Model.Processes.ProcessSummary coreModelObject)
    {
      ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
      // Converts into the existing Identity with no null check, so Identity must be non-null, as
      // both constructors leave it.
      this.Identity.ConvertFromCoreModel(coreModelObject.Identity);
      // Pattern for each nested member below: a null core value keeps the current one, and a
      // missing local instance is created before converting into it.
      if (coreModelObject.ExpectedDuration != null)
      {
        if (this.ExpectedDuration == null)
        {
          this.ExpectedDuration = new Duration();
        }
        this.ExpectedDuration.ConvertFromCoreModel(coreModelObject.ExpectedDuration);
      }
      this.ExpectedCost = coreModelObject.ExpectedCost;
      this.Synchronous = coreModelObject.Synchronous;
      if (coreModelObject.Category != null)
      {
        if (this.Category == null)
        {
          this.Category = new CategoryIdentity();
        }
        this.Category.ConvertFromCoreModel(coreModelObject.Category);
      }
      if (coreModelObject.AssociatedCase != null)
      {
        if (this.AssociatedCase == null)
        {
          this.AssociatedCase = new CaseIdentity();
        }
        this.AssociatedCase.ConvertFromCoreModel(coreModelObject.AssociatedCase);
      }
      if (coreModelObject.LockedBy != null)
      {
        if (this.LockedBy == null)
        {
          this.LockedBy = new ResourceIdentity();
        }
        this.LockedBy.ConvertFromCoreModel(coreModelObject.LockedBy);
      }
      if (coreModelObject.Author != null)
      {
        if (this.Author == null)
        {
          this.Author = new ResourceIdentity();
        }
        this.Author.ConvertFromCoreModel(coreModelObject.Author);
      }
      this.ServerId = coreModelObject.ServerId;
      this.Description = coreModelObject.Description;
      this.LatestVersion = coreModelObject.LatestVersion;
      this.OwnerId = coreModelObject.OwnerId;
      this.SupportsSkinning = coreModelObject.SupportsSkinning;
      // Narrowing cast from the core enum. It relies on core values fitting in a short.
      this.ProcessType = (short)coreModelObject.ProcessType;
      if (coreModelObject.LastModified != null)
      {
        if (this.LastModified == null)
        {
          this.LastModified = new ResourceIdentity();
        }
        this.LastModified.ConvertFromCoreModel(coreModelObject.LastModified);
      }
      // DateTime.MinValue is taken as "not set" and replaced with the local current time, matching
      // the constructor default. Any other value, whatever its Kind, is copied as is.
      if (coreModelObject.LastModifiedDate == DateTime.MinValue)
      {
        this.LastModifiedDate = DateTime.Now;
      }
      else
      {
        this.LastModifiedDate = coreModelObject.LastModifiedDate;
      }
      if (coreModelObject.WorkQueueDefinition != null)
      {
        if (WorkQueueDefinition == null)
        {
          WorkQueueDefinition = new WorkQueueDefinitionIdentity();
        }
        WorkQueueDefinition.ConvertFromCoreModel(coreModelObject.WorkQueueDefinition);
      }
      this.CaptureEnabled = coreModelObject.CaptureEnabled;
      this.HasDocumentContainer = coreModelObject.HasDocumentContainer;
      this.HasDocumentSet = coreModelObject.HasDocumentSet;
    }

    #endregion
    private void OnPropertyChanged(string propertyName)
    {
      // The local copy keeps a concurrent unsubscribe from nulling the delegate between the check
      // and the call.
      PropertyChangedEventHandler handler = this.PropertyChanged;
      if (handler != null)
      {
        PropertyChangedEventArgs e = new PropertyChangedEventArgs(propertyName);
        handler(this, e);
      }
    }
  }
}
