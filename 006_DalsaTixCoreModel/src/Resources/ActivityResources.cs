using System;
using System.Linq;

using System.Runtime.Serialization;

using Agility.Common.Validation;


namespace DalsaTix.Core.Model.Resources
{
  /// <summary>
  /// This object contains information about which resources can be used to 
  /// deliver this activity and, (if static) which resource are required to be assigned to this activity.
  /// </summary>  
  /// <remarks>
  /// <para>Possible Data Type Names:</para>
  /// <para>"Activity Resources"</para>
  /// </remarks>
  [DataContract]
  public class ActivityResources
  {
    #region methods
    public ActivityResources()
    {
      Initialize();
    }

    /// <summary>
    /// This does not call Initialize, so a null collection in the source stays null here.
    /// </summary>
    public ActivityResources(ActivityResources activityResources)
    {
      ArgumentValidator.ValidateForNotNull("activityResources", activityResources);
      UsableResources = activityResources.UsableResources;
      DynamicResourcesOverwriteStatic = activityResources.DynamicResourcesOverwriteStatic;
      RequiredResources = activityResources.RequiredResources;
      SameAsResource = activityResources.SameAsResource;
      ResourceNotes = activityResources.ResourceNotes;
      AdvanceWorkflowRules = activityResources.AdvanceWorkflowRules ;
    }
    #endregion methods

    #region properties
    [DataMember]
    public ActivityResourceCollection UsableResources { get; set; }

    [DataMember]
    public bool DynamicResourcesOverwriteStatic { get; set; }

    [DataMember]
    public ResourceIdentityCollection RequiredResources { get; set; }

    [DataMember]
    public SameAsResource SameAsResource { get; set; }

    [DataMember]
    public string ResourceNotes { get; set; }

    [DataMember]
    public AdvancedWorkflowRules AdvanceWorkflowRules { get; set; }

    #endregion properties

    #region methods

    /// <summary>
    /// Each call returns a new array, and it throws if UsableResources was set to null. With
    /// GetExcludedResources it splits the same collection on the Excluded flag.
    /// </summary>
    internal ActivityResource[] GetUsableResources()
    {
      return UsableResources.Where(ur => !ur.Excluded).ToArray();
    }

    /// <summary>
    /// An empty collection gives an empty array.
    /// </summary>
    internal ActivityResource[] GetExcludedResources()
    {
      return UsableResources.Where(ur => ur.Excluded).ToArray();
    }

    private void Initialize()
    {
      UsableResources = new ActivityResourceCollection();
      RequiredResources = new ResourceIdentityCollection();
    }

    /// <summary>
    /// DataContractSerializer runs no constructor, so this gives members missing from the payload
    /// empty collections instead of null.
    /// </summary>
    [OnDeserializing]
    private void OnDeserializing(StreamingContext context)
    {
      Initialize();
    }

    #endregion methods

  }

  /// <summary>
  /// collection for activity resources
  /// </summary>  
  /// <remarks>
  /// <para>Possible Data Type Names:</para>
  /// <para>"ActivityResources[]"</para>
  /// </remarks>
  [CollectionDataContract]
  public class ActivityResourcesCollection : BaseCollection<ActivityResources>
  {
  }
}
