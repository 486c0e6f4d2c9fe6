/*
 * Serializable license-usage filter by category and optional start and end times, with the
 * category object created both on construction and before deserialization.
 */
using System;
using System.Runtime.Serialization;
using DalsaTix.Core.Model.Categories;

namespace DalsaTix.Core.Model.Server
{
  [DataContract]
  public class LicenseUsageFilter
  {
    [DataMember]
    public CategoryIdentity Category { get; set; }

    [DataMember]
    public DateTime? StartDateTime { get; set; }

    [DataMember]
    public DateTime? EndDateTime { get; set; }

    public LicenseUsageFilter()
    {
      Initialize();
    }

    private void Initialize()
    {
      Category = new CategoryIdentity();
    }

    /// <summary>
    /// Runs before any member is read, so a payload that omits Category still yields a non-null
    /// one, while the two times stay null.
    /// </summary>
    [OnDeserializing]
    private void OnDeserializing(StreamingContext context)
    {
      Initialize();
    }
  }
}
