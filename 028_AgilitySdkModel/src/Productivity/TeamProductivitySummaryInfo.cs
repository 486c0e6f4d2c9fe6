using System.Runtime.Serialization;

using Agility.Common.Validation;
using Agility.Sdk.Model.Interfaces.CoreModelConversion;

namespace Agility.Sdk.Model.Productivity
{
  /// <summary>
  /// Rolled up information for productivity for the current set of filters
  /// </summary>
  [DataContract(Name="TeamProductivitySummaryInfo", Namespace = "http://www.galtarix.com/agility/services/sdk")]
  public class TeamProductivitySummaryInfo: ICoreModelConvertible<DalsaTix.Core.Model.Productivity.TeamProductivitySummaryInfo>, IExtensibleDataObject
  {
    /// <summary>
    /// Default Constructor
    /// </summary>
    public TeamProductivitySummaryInfo()
    {
      // Only the allocated duration starts non-null, so a freshly built instance converts with an
      // empty allocated period while the two completed-duration periods stay null and are skipped.
      this.AllocatedActivitiesDuration = new TimePeriod();
    }

    /// <summary>
    /// Get or Set a aggregation of all activities actual times
    /// </summary>
    [DataMember(Name="ActivitiesCompletedActualDuration", Order=1, IsRequired=false)]
    public TimePeriod ActivitiesCompletedActualDuration
    {
      get; set;
    }

    /// <summary>
    /// Get or Set a aggregation of all activities target times
    /// </summary>
    [DataMember(Name="ActivitiesCompletedTargetDuration", Order=2, IsRequired=false)]
    public TimePeriod ActivitiesCompletedTargetDuration
    {
      get; set;
    }

    /// <summary>
    /// Get or Set the total number of activities completed (and closed) per day. 
    /// </summary>
    [DataMember(Name="TotalActivitiesCompleted", Order=3, IsRequired=false)]
    public int TotalActivitiesCompleted
    {
      get; set;
    }

    /// <summary>
    /// Get or Set a aggregation of all activities allocated times
    /// </summary>
    [DataMember(Name="AllocatedActivitiesDuration", Order=4, IsRequired=false)]
    public TimePeriod AllocatedActivitiesDuration
    {
      get; set;
    }

    /// <summary>
    /// Get or Set category resource information.
    /// </summary>
    [DataMember(Name="Category", Order=5, IsRequired=false)]
    public Categories.CategoryIdentity Category
    {
      get; set;
    }

    /// <summary>
    /// Get or Set resource information.
    /// </summary>
    [DataMember(Name="Resource", Order=6, IsRequired=false)]
    public Resources.ResourceIdentity Resource
    {
      get; set;
    }

    #region IExtensibleDataObject Members

    /// <summary>
    /// Holds members from newer contract versions so they survive a deserialize and serialize round
    /// trip.
    /// </summary>
    public ExtensionDataObject ExtensionData
    {
      get; set;
    }
    #endregion

    #region Public Methods
    /// <summary>
    /// Creates a DalsaTix core domain model object from this instance of this data transfer object.
    /// </summary>
    /// <returns>A DalsaTix core domain model object.</returns>
    public virtual DalsaTix.Core.Model.Productivity.TeamProductivitySummaryInfo ConvertToCoreModel()
    {
      DalsaTix.Core.Model.Productivity.TeamProductivitySummaryInfo coreModelObject = new DalsaTix.Core.Model.Productivity.TeamProductivitySummaryInfo();

      // Each nested value is converted only when present, so a null here leaves the matching core
      // property at whatever the core constructor set.
      if (this.ActivitiesCompletedActualDuration != null)
        coreModelObject.ActivitiesCompletedActualDuration = this.ActivitiesCompletedActualDuration.ConvertToCoreModel();

      if (this.ActivitiesCompletedTargetDuration != null)
        coreModelObject.ActivitiesCompletedTargetDuration = this.ActivitiesCompletedTargetDuration.ConvertToCoreModel();

      if (this.AllocatedActivitiesDuration != null)
        coreModelObject.AllocatedActivitiesDuration = this.AllocatedActivitiesDuration.ConvertToCoreModel();

      if (this.Category != null)
        coreModelObject.Category = this.Category.ConvertToCoreModel();

      if (this.Resource != null)
        coreModelObject.Resource = this.Resource.ConvertToCoreModel();

      // The count is copied unconditionally; zero is a real value and cannot be told apart from an
      // unset one.
      coreModelObject.TotalActivitiesCompleted = this.TotalActivitiesCompleted;

      return coreModelObject;
    }

    /// <summary>
    /// Populates this instance of this data transfer object with the values from the specified DalsaTix core model object.
    /// </summary>
    /// <param name="coreModelObject">The DalsaTix core domain model object from which to populate this data transfer object.</param>
    public virtual void ConvertFromCoreModel(DalsaTix.Core.Model.Productivity.TeamProductivitySummaryInfo coreModelObject)
    {
      // Throws for a null source before any property is touched, so a failed call never leaves
      // this object half populated.
      ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);

      // A null nested value on the core side leaves the current property unchanged rather than
      // clearing it, so calling this on a reused instance can keep stale periods, category or
      // resource.
      if (coreModelObject.ActivitiesCompletedActualDuration != null)
      {
        // A fresh TimePeriod is built on each call so the converted value is never shared with an
        // earlier one.
        this.ActivitiesCompletedActualDuration = new TimePeriod();
        this.ActivitiesCompletedActualDuration.ConvertFromCoreModel(coreModelObject.ActivitiesCompletedActualDuration);
      }

      if (coreModelObject.ActivitiesCompletedTargetDuration != null)
      {
        this.ActivitiesCompletedTargetDuration = new TimePeriod();
        this.ActivitiesCompletedTargetDuration.ConvertFromCoreModel(coreModelObject.ActivitiesCompletedTargetDuration);
      }

      if (coreModelObject.AllocatedActivitiesDuration != null)
      {
        this.AllocatedActivitiesDuration = new TimePeriod();
        this.AllocatedActivitiesDuration.ConvertFromCoreModel(coreModelObject.AllocatedActivitiesDuration);
      }

      if (coreModelObject.Category != null)
      {
        this.Category = new Categories.CategoryIdentity();
        this.Category.ConvertFromCoreModel(coreModelObject.Category);
      }

      if (coreModelObject.Resource != null)
      {
        this.Resource = new Resources.ResourceIdentity();
        this.Resource.ConvertFromCoreModel(coreModelObject.Resource);
      }

      this.TotalActivitiesCompleted = coreModelObject.TotalActivitiesCompleted;
    }
    #endregion
  }
}
