namespace Agility.Sdk.Model.Capture {
    using DalsaTix.Core.Model.Capture.Projects;
    using System.Diagnostics.CodeAnalysis;
    using System.Runtime.Serialization;

    /// <summary>
    /// ProjectInfoCollection entity data model
    /// </summary>
    [CollectionDataContract(Name = "ProjectInfoCollection", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class ProjectInfoCollection : BaseCollection<ProjectInfo, DalsaTix.Core.Model.Capture.Projects.ProjectInfo> { }

}
