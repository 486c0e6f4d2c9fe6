/*
 * Declares the serializable collection of ProjectIdentity items, binding the SDK item type to its
 * core-model type through BaseCollection and adding only the parameterless constructor.
 */
using System.Runtime.Serialization;
using Agility.Sdk.Model.Interfaces.CoreModelConversion;
using ServerProject = DalsaTix.Core.Model.Capture.Projects;

namespace Agility.Sdk.Model.Capture
{
  [CollectionDataContract(Name = "ProjectIdentityCollection", Namespace = "http://www.vendor.example/agility/services/sdk")]
  public class ProjectIdentityCollection : BaseCollection<ProjectIdentity, ServerProject.ProjectIdentity>
  {
    public ProjectIdentityCollection()
      : base()
    {
    }
  }
}
