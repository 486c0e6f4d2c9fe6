namespace DalsaTix.Core.Model.Client
{
    using System.Runtime.Serialization;

    /// <summary>
    /// Can be used to determine if Total Designer of Server have matching assemblies.
    /// </summary>
    [DataContract]
    public class AssemblyInfo
    {
        /// <summary>
        /// Gets or sets the name of the assembly.
        /// </summary>
        [DataMember]
        public string Name { get; set; }

        /// <summary>
        /// Gets or sets the name of the file.
        /// </summary>
        [DataMember]
        public string FileName { get; set; }
    }
}
