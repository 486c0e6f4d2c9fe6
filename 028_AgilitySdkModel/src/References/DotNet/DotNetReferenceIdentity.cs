/*
 * Identifies one .NET reference by id, path, numeric type and an optional decimal version, and
 * copies those four values to and from the core identity type. Every setter raises PropertyChanged
 * with its property name through a private helper.
 */
using System;
using System.Runtime.Serialization;
using System.ComponentModel;

using Agility.Common.Validation;
using Agility.Sdk.Model.Interfaces.CoreModelConversion;
using DalsaTix.Core.Model.Enumerations;


namespace Agility.Sdk.Model.References.DotNet
{
    using Core = DalsaTix.Core.Model.References.DotNet;
    /// <summary>
    /// Members serialize in Order 1 to 4, and all are optional. An absent member keeps its field
    /// default: a null string, a zero ReferenceType or a null version.
    /// </summary>
    [DataContract(Namespace = "http://www.galtarix.com/agility/services/sdk", Name = "DotNetReferenceIdentity")]
    public class DotNetReferenceIdentity : INotifyPropertyChanged, IExtensibleDataObject, ICoreModelConvertible<Core.DotNetReferenceIdentity>
    {
        private string referenceId;
        private string referencePath;
        private short referenceType;
        private Nullable<decimal> assemblyDotNetVersion;

        #region Public Properties and Methods

        public event PropertyChangedEventHandler PropertyChanged;


        [DataMember(Name = "ReferenceId", Order = 1, IsRequired = false)]
        public string ReferenceId
        {
            get
            {
                return this.referenceId;
            }
            set
            {
                this.referenceId = value;
                OnPropertyChanged("ReferenceId");
            }
        }

        [DataMember(Name = "ReferencePath", Order = 2, IsRequired = false)]
        public string ReferencePath
        {
            get
            {
                return this.referencePath;
            }
            set
            {
                this.referencePath = value;
                OnPropertyChanged("ReferencePath");
            }
        }

        [DataMember(Name = "ReferenceType", Order = 3, IsRequired = false)]
        public short ReferenceType
        {
            get
            {
                return this.referenceType;
            }
            set
            {
                this.referenceType = value;
                OnPropertyChanged("ReferenceType");
            }
        }

        /// <summary>
        /// Nullable, so an unknown version stays distinct from 0 and passes through both
        /// conversions as null.
        /// </summary>
        [DataMember(Name = "AssemblyDotNetVersion", Order = 4, IsRequired = false)]
        public decimal? AssemblyDotNetVersion
        {
            get
            {
                return this.assemblyDotNetVersion;
            }
            set
            {
                this.assemblyDotNetVersion = value;
                OnPropertyChanged("AssemblyDotNetVersion");
            }
        }

        public ExtensionDataObject ExtensionData { get; set; }

        /// <summary>
        /// Field-for-field copy into a new core object; ExtensionData and event subscribers are not
        /// carried over.
        /// </summary>
        public Core.DotNetReferenceIdentity ConvertToCoreModel()
        {
            var coreObject = new Core.DotNetReferenceIdentity()
            {
                ReferenceId = this.ReferenceId,
                ReferencePath = this.ReferencePath,
                ReferenceType = this.ReferenceType,
                AssemblyDotNetVersion = this.AssemblyDotNetVersion
            };

            return coreObject;
        }

        /// <summary>
        /// Overwrites all four properties on this instance. It raises four PropertyChanged events
        /// in the order ReferenceId, ReferencePath, ReferenceType, AssemblyDotNetVersion, even when
        /// a value is unchanged.
        /// </summary>
        public void ConvertFromCoreModel(Core.DotNetReferenceIdentity coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);

            this.ReferenceId = coreModelObject.ReferenceId;
            this.ReferencePath = coreModelObject.ReferencePath;
            this.ReferenceType = coreModelObject.ReferenceType;
            this.AssemblyDotNetVersion = coreModelObject.AssemblyDotNetVersion;
        }
        #endregion Public Properties and Methods

        /// <summary>
        /// Reading the handler into a local first means the null test and the invocation see the
        /// same delegate, even if another thread unsubscribes between them.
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
}
