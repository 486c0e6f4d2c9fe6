using Agility.Common.Validation;
using Agility.Sdk.Model.Interfaces.CoreModelConversion;
using Agility.Sdk.Model.Users;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;

namespace Agility.Sdk.Model.Client
{
    #region ModuleInfo
    /// <summary>
    /// Information about a module that a client or web can host
    /// </summary>
    [DataContract(Name = "ModuleInfo", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class ModuleInfo : ICoreModelConvertible<DalsaTix.Core.Model.Client.ModuleInfo>, INotifyPropertyChanged
    {
        /// <summary>
        /// Backing field so the IsActive setter can raise PropertyChanged.
        /// </summary>
        private bool isActive;

        /// <summary>
        /// Defaults apply only when the object is built in code. The data contract serializer skips
        /// constructors, so Assembly, SatelliteAssembly and RequiredAssemblies stay null after
        /// deserialization if their elements are absent.
        /// </summary>
        public ModuleInfo()
        {
            this.Assembly = new AssemblyInfo();
            this.SatelliteAssembly = new AssemblyInfo();
            this.RequiredAssemblies = new List<AssemblyInfo>();
        }
        /// <summary>
        /// Gets or sets the Id
        /// </summary>
        [DataMember(Name = "Id", Order = 1, IsRequired = false)]
        public string Id { get; set; }

        /// <summary>
        /// Gets or sets the Name
        /// </summary>
        [DataMember(Name = "Name", Order = 2, IsRequired = false)]
        public string Name { get; set; }

        /// <summary>
        /// Gets or sets the Description
        /// </summary>
        [DataMember(Name = "Description", Order = 3, IsRequired = false)]
        public string Description { get; set; }

        /// <summary>
        /// Gets or sets the ImagePath
        /// </summary>
        [DataMember(Name = "ImagePath", Order = 4, IsRequired = false)]
        public string ImagePath { get; set; }

        /// <summary>
        /// Gets or sets the IsActive
        /// </summary>
        [DataMember(Name = "IsActive", Order = 5, IsRequired = false)]
        public bool IsActive
        {
            get { return this.isActive; }
            // Raises PropertyChanged on every set, even when the value does not change.
            // ConvertFromCoreModel therefore always raises it once.
            set
            {
                this.isActive = value;
                this.OnPropertyChanged("IsActive");
            }
        }

        /// <summary>
        /// Gets or sets the Assembly
        /// </summary>
        [DataMember(Name = "Assembly", Order = 6, IsRequired = false)]
        public AssemblyInfo Assembly { get; set; }

        /// <summary>
        /// Gets or sets the ClassName
        /// </summary>
        [DataMember(Name = "ClassName", Order = 7, IsRequired = false)]
        public string ClassName { get; set; }

        /// <summary>
        /// Gets or sets the ConfigurationXml
        /// </summary>
        [DataMember(Name = "ConfigurationXml", Order = 8, IsRequired = false)]
        public string ConfigurationXml { get; set; }

        /// <summary>
        /// Gets or sets the ModuleType
        /// </summary>
        [DataMember(Name = "ModuleType", Order = 9, IsRequired = false)]
        public short ModuleType { get; set; }

        /// <summary>
        /// Gets or sets the InitializationData
        /// </summary>
        [DataMember(Name = "InitializationData", Order = 10, IsRequired = false)]
        public object InitializationData { get; set; }

        /// <summary>
        /// Gets or sets the SatelliteAssembly
        /// </summary>
        [DataMember(Name = "SatelliteAssembly", Order = 11, IsRequired = false)]
        public AssemblyInfo SatelliteAssembly { get; set; }

        /// <summary>
        /// Gets or sets the RequiredAssemblies
        /// </summary>
        [DataMember(Name = "RequiredAssemblies", Order = 12, IsRequired = false)]
        public List<AssemblyInfo> RequiredAssemblies { get; set; }

         /// <summary>
        /// The url for the web based module taking into account a configuration file override.
        /// </summary>
        [DataMember(Name = "Url", Order = 13, IsRequired = false)]
        [SuppressMessage("Microsoft.Design", "CA1056:UriPropertiesShouldNotBeStrings", Justification = "Url should be string")]
        public string Url { get; set; }

        /// <summary>
        /// Convert this object to the core model conterpart
        /// </summary>
        /// <returns>returns a core model ModuleInfo instance with the same values as this instance</returns>
        public DalsaTix.Core.Model.Client.ModuleInfo ConvertToCoreModel()
        {
            DalsaTix.Core.Model.Client.ModuleInfo baseObject = new DalsaTix.Core.Model.Client.ModuleInfo();

            // Assembly fields are copied into the core object's own nested Assembly.
            // SatelliteAssembly, in contrast, is replaced with a newly converted object.
            baseObject.Assembly.Name = this.Assembly.Name;
            baseObject.Assembly.FileName = this.Assembly.FileName;
            baseObject.ClassName = this.ClassName;
            baseObject.ConfigurationXml = this.ConfigurationXml;
            baseObject.Description = this.Description;
            baseObject.Id = this.Id;
            baseObject.ImagePath = this.ImagePath;
            baseObject.IsActive = this.IsActive;
            baseObject.InitializationData = this.InitializationData;
            // A plain cast. A short with no matching ModuleType member is passed through and does
            // not throw.
            baseObject.ModuleType = (DalsaTix.Core.Model.Enumerations.ModuleType)this.ModuleType;
            baseObject.Name = this.Name;
            // Throws if SatelliteAssembly is null, and the same holds for Assembly and
            // RequiredAssemblies above and below.
            baseObject.SatelliteAssembly = this.SatelliteAssembly.ConvertToCoreModel();

            // Items are added to the core object's existing list in the same order as here.
            for (int i = 0; i < this.RequiredAssemblies.Count; i++)
            {
                baseObject.RequiredAssemblies.Add(this.RequiredAssemblies[i].ConvertToCoreModel());
            }

            baseObject.Url = this.Url;

            return baseObject;

        }

        /// <summary>
        /// Convert the core model object passed in into a sdk model entities
        /// </summary>
        /// <param name="coreModelObject">The core model object</param>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.Client.ModuleInfo coreModelObject)
        {
            // Only the argument itself is checked. The core Assembly, SatelliteAssembly and
            // RequiredAssemblies must also be non-null, or this throws partway through.
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            this.Assembly.Name = coreModelObject.Assembly.Name;
            this.Assembly.FileName = coreModelObject.Assembly.FileName;
            this.ClassName = coreModelObject.ClassName;
            this.ConfigurationXml = coreModelObject.ConfigurationXml;
            this.Description = coreModelObject.Description;
            this.Id = coreModelObject.Id;
            this.ImagePath = coreModelObject.ImagePath;
            // Goes through the setter, so listeners are notified.
            this.IsActive = coreModelObject.IsActive;
            this.InitializationData = coreModelObject.InitializationData;
            this.ModuleType = (short)coreModelObject.ModuleType;
            this.Name = coreModelObject.Name;
            // Converted in place into the existing SatelliteAssembly, which must be non-null.
            this.SatelliteAssembly.ConvertFromCoreModel(coreModelObject.SatelliteAssembly);

            // Replaces the current list, so RequiredAssemblies holds only the core object's items.
            this.RequiredAssemblies = new List<AssemblyInfo>();
            for (int i = 0; i < coreModelObject.RequiredAssemblies.Count; i++)
            {
                AssemblyInfo item = new AssemblyInfo();
                item.ConvertFromCoreModel(coreModelObject.RequiredAssemblies[i]);
                this.RequiredAssemblies.Add(item);
            }

            this.Url = coreModelObject.Url;
        }

        public event PropertyChangedEventHandler PropertyChanged;

        protected void OnPropertyChanged(PropertyChangedEventArgs e)
        {
            // The handler is copied to a local first so a listener that unsubscribes between the
            // check and the call cannot leave a null delegate to invoke.
            PropertyChangedEventHandler handler = this.PropertyChanged;
            if (handler != null)
            {
                handler(this, e);
            }
        }

        /// <summary>
        /// Convenience overload used by property setters to raise PropertyChanged by name.
        /// </summary>
        protected void OnPropertyChanged(string propertyName)
        {
            this.OnPropertyChanged(new PropertyChangedEventArgs(propertyName));
        }
    }
    #endregion
}
