namespace DalsaTix.Core.Model.Factories
{
    using System.Diagnostics.CodeAnalysis;
    using System.Runtime.Serialization;
    using Agility.Common.Validation;
    using DalsaTix.Core.Model.Activities;
    using DalsaTix.Core.Model.Enumerations;
    using DalsaTix.Core.Model.Nodes;
    using DalsaTix.Core.Model.Processes;
    using DalsaTix.Core.Model.Skins;

    /// <summary>
    /// Factory class to create processes.
    /// </summary>
    [DataContract]
    public class ProcessFactory
    {
    }
}
