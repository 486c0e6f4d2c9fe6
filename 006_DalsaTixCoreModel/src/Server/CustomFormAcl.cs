/*
 * Serializable record pairing a name with a flag telling whether the ACL is applied.
 */
namespace DalsaTix.Core.Model.Server
{
  using System.Runtime.Serialization;
  [DataContract]
  public class CustomFormAcl
  {
      [DataMember]
      public string Name { get; set; }
      [DataMember]
      public bool IsAclApplied { get; set; }
  }
}
