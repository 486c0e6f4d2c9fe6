/*
 * Describes a loadable client module: its identity, display text, the assembly and class to load,
 * its satellite and required assemblies, configuration XML and arbitrary initialization data.
 * Initialize runs from the constructor and before deserialization. It makes sure both assembly
 * references, the required-assembly list and Url are non-null.
 */
namespace DalsaTix.Core.Model.Client
{
    #region namespaces

    using System;
    using System.Collections.Generic;
    using System.Diagnostics.CodeAnalysis;
    using System.Runtime.Serialization;
    using DalsaTix.Core.Model.Enumerations;

    #endregion

    [DataContract]

    public class ModuleInfo
    {
        public ModuleInfo()
        {
            this.Initialize();
        }

        #region Data Members

        [DataMember]
        public string Id { get; set; }

        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public string Description { get; set; }

        [DataMember]
        public string ImagePath { get; set; }

        [DataMember]
        public bool IsActive { get; set; }

        [DataMember]
        public AssemblyInfo Assembly { get; set; }

        [DataMember]
        public string ClassName { get; set; }

        [DataMember]
        public string ConfigurationXml { get; set; }

        [DataMember]
        public ModuleType ModuleType { get; set; }

        /// <summary>
        /// This member is typed as object, so the data-contract serializer can only handle a
        /// runtime value whose type it knows, such as a primitive or a declared known type.
        /// </summary>
        [DataMember]
        public object InitializationData { get; set; }

        [DataMember]
        public AssemblyInfo SatelliteAssembly { get; set; }

        [DataMember]
        public List<AssemblyInfo> RequiredAssemblies { get; set; }

        [DataMember]
        [SuppressMessage(
            "Microsoft.Design", "CA1056:UriPropertiesShouldNotBeStrings", Justification = "Url should be string")]
        public string Url { get; set; }

        #endregion

        private void Initialize()
        {
            this.Assembly = new AssemblyInfo();
            this.SatelliteAssembly = new AssemblyInfo();
            // An empty list lets callers add or enumerate required assemblies without a null
            // check, even after a payload that omits them.
            this.RequiredAssemblies = new List<AssemblyInfo>();
            this.Url = String.Empty;
        }

        [OnDeserializing]
        private void OnDeserializing(StreamingContext context)
        {
            this.Initialize();
        }

    }
}
