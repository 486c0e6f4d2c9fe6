/*
 * Holds a serializable summary of a custom service: its identity, category, last change, lock
 * holder, description and source control status. Both the constructor and deserialization run
 * Initialize, so the four reference members start as empty objects rather than null.
 */
using DalsaTix.Core.Model.Categories;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Resources;
using System;
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Activities
{
  [DataContract]
  public class CustomServiceSummary
  {
    public CustomServiceSummary()
    {
      Initialize();
    }

    [DataMember]
    public CustomServiceIdentity Identity { get; set; }
    [DataMember]
    public CategoryIdentity Category { get; set; }
    [DataMember]
    public DateTime LastModifiedDate { get; set; }
    [DataMember]
    public ResourceIdentity LastModifiedBy { get; set; }
    [DataMember]
    public ResourceIdentity LockedBy { get; set; }
    [DataMember]
    public string Description { get; set; }
    [DataMember]
    public SourceControlItemStatus SourceControlStatus { get; set; }

    private void Initialize()
    {
      Identity = new CustomServiceIdentity();
      Category = new CategoryIdentity();

      LastModifiedBy = new ResourceIdentity();
      LockedBy = new ResourceIdentity();
    }

    /// <summary>
    /// The data contract serializer skips constructors, so this hook gives deserialized instances
    /// the same empty defaults, which stay for members missing from the data.
    /// </summary>
    [OnDeserializing]
    private void OnDeserializing(StreamingContext context)
    {
      Initialize();
    }
  }
}
