/*
 * Carries a .NET assembly reference record across the service boundary as a data contract, and
 * copies it to and from the core model type of the same name. Description, LastModifiedUser,
 * LastModifiedDate and LoadAssemblyType have backing fields and raise PropertyChanged through one
 * private helper. The other properties are auto-properties and raise nothing. The nested
 * ReferenceInfo and Category objects convert through their own conversion methods, and each is
 * skipped when null. DotNetReferenceCollection pairs this type with its core type so lists can be
 * transferred.
 */
using System;
using System.Runtime.Serialization;
using System.ComponentModel;


using Agility.Sdk.Model.Interfaces.CoreModelConversion;
using DalsaTix.Core.Model.Enumerations;
using Agility.Common.Validation;
using Agility.Sdk.Model.Categories;

namespace Agility.Sdk.Model.References.DotNet
{
    using Core = DalsaTix.Core.Model.References.DotNet;
    /// <summary>
    /// Members serialize in Order 1 to 8. None is required, so a message that lacks a member leaves
    /// that member at its default.
    /// </summary>
    [DataContract(Namespace = "http://www.galtarix.com/agility/services/sdk", Name = "DotNetReference")]
    public class DotNetReference : INotifyPropertyChanged, IExtensibleDataObject, ICoreModelConvertible<Core.DotNetReference>
    {
        private string description;
        private short loadAssemblyType;
        private string lastModifiedUser;
        private DateTime lastModifiedDate;

        #region Public Properties and Methods

        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Maintainability", "CA1500", Justification = "Value member is required")]
        public event PropertyChangedEventHandler PropertyChanged;


        [DataMember(Name = "Description", Order = 1, IsRequired = false)]
        public string Description
        {
            get
            {
                return description;
            }
            set
            {
                description = value;
                OnPropertyChanged("Description");
            }
        }

        /// <summary>
        /// Auto-property: assigning it raises no PropertyChanged. The same holds for ServerRef,
        /// ServerId and Category.
        /// </summary>
        [DataMember(Name = "ReferenceInfo", Order = 2, IsRequired = false)]
        public DotNetReferenceIdentity ReferenceInfo { get; set; }

        [DataMember(Name = "LastModifiedUser", Order = 3, IsRequired = false)]
        public string LastModifiedUser
        {
            get
            {
                return lastModifiedUser;
            }
            set
            {
                lastModifiedUser = value;
                OnPropertyChanged("LastModifiedUser");
            }
        }

        [DataMember(Name = "LastModifiedDate", Order = 4, IsRequired = false)]
        public DateTime LastModifiedDate
        {
            get
            {
                return this.lastModifiedDate;
            }
            set
            {
                this.lastModifiedDate = value; 
                OnPropertyChanged("LastModifiedDate");
            }
        }

        [DataMember(Name = "ServerRef", Order = 5, IsRequired = false)]
        public Int16 ServerRef { get; set; }

        [DataMember(Name = "ServerId", Order = 6, IsRequired = false)]
        public string ServerId { get; set; }

        [DataMember(Name = "Category", Order = 7, IsRequired = false)]
        public CategoryIdentity Category { get; set; }

        [DataMember(Name = "LoadAssemblyType", Order = 8, IsRequired = false)]
        public short LoadAssemblyType
        {
            get
            {
                return this.loadAssemblyType;
            }
            set
            {
                this.loadAssemblyType = value; 
                OnPropertyChanged("LoadAssemblyType");
            }
        }

        /// <summary>
        /// Holds incoming members that this contract does not declare, so the serializer can write
        /// them back out. Neither conversion method copies it.
        /// </summary>
        public ExtensionDataObject ExtensionData { get; set; }

        /// <summary>
        /// Builds a new core object. Scalars are copied directly, and nested objects are converted
        /// only when present, so a null ReferenceInfo or Category leaves that core property at
        /// whatever the core constructor set.
        /// </summary>
        public Core.DotNetReference ConvertToCoreModel()
        {
            var coreObject = new Core.DotNetReference();
            coreObject.ServerId = this.ServerId;
            coreObject.ServerRef = this.ServerRef;
            coreObject.LastModifiedDate = this.LastModifiedDate;
            coreObject.LastModifiedUser = this.LastModifiedUser;
            coreObject.Description = this.Description;
            if (this.ReferenceInfo != null)
            {
                coreObject.ReferenceInfo = new Core.DotNetReferenceIdentity();
                coreObject.ReferenceInfo = this.ReferenceInfo.ConvertToCoreModel();
            }
            if (this.Category != null)
            {
                coreObject.Category = this.Category.ConvertToCoreModel();
            }
            coreObject.LoadAssemblyType = this.LoadAssemblyType;

            return coreObject;
        }

        /// <summary>
        /// Writes onto this instance through the setters, so each property with a backing field
        /// fires PropertyChanged even when its value is unchanged. A null core ReferenceInfo or
        /// Category leaves the current value here in place rather than clearing it.
        /// </summary>
        public void ConvertFromCoreModel(Core.DotNetReference coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);

            this.ServerId = coreModelObject.ServerId;
            this.ServerRef = coreModelObject.ServerRef;
            this.LastModifiedDate = coreModelObject.LastModifiedDate;
            this.LastModifiedUser = coreModelObject.LastModifiedUser;
            this.Description = coreModelObject.Description;
            if (coreModelObject.ReferenceInfo != null)
            {
                this.ReferenceInfo = new DotNetReferenceIdentity();
                this.ReferenceInfo.ConvertFromCoreModel(coreModelObject.ReferenceInfo);
            }
            if (coreModelObject.Category != null)
            {
                this.Category = new CategoryIdentity();
                this.Category.ConvertFromCoreModel(coreModelObject.Category);
            }
            this.LoadAssemblyType = coreModelObject.LoadAssemblyType;
        }
        #endregion Public Properties and Methods

        /// <summary>
        /// The delegate is copied to a local before the null check, so the check and the call use
        /// the same handler list even if a handler is removed in between.
        /// </summary>
        private void OnPropertyChanged(string propertyName)
        {
            PropertyChangedEventHandler handler = this.PropertyChanged;
            if (handler != null)
            {
                var e = new PropertyChangedEventArgs(propertyName);
                handler(this, e);
            }
        }

    }

    /// <summary>
    /// Collection contract for lists of DotNetReference; the second type argument names the paired
    /// core element type.
    /// </summary>
    [CollectionDataContract(Namespace = "http://www.galtarix.com/agility/services/sdk", Name = "DotNetReferenceCollection")]
    public class DotNetReferenceCollection : BaseCollection<DotNetReference, Core.DotNetReference>
    {
    }
}
