namespace Agility.Sdk.Model.Integration
{
    using System.Diagnostics.CodeAnalysis;
    using System;
    using System.ComponentModel;
    using System.Runtime.Serialization;
    using Agility.Common.Validation;
    using Agility.Sdk.Model.Interfaces.CoreModelConversion;
    using CoreModel = DalsaTix.Core.Model;

    /// <summary>
    /// This class provides contract for the FilePlan
    /// </summary>
    [DataContract(Name = "FilePlan", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class FilePlan : INotifyPropertyChanged, IExtensibleDataObject, ICoreModelConvertible<CoreModel.Integration.FilePlan>
    {
        /// <summary>
        /// The extension data object value
        /// </summary>
        private ExtensionDataObject extensionDataObjectvalue;

        /// <summary>
        /// Initializes a new instance of the <see cref="FilePlan" /> class.
        /// </summary>
        public FilePlan()
        {
        }

        /// <summary>
        /// Occurs when a property value changes.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Gets or sets the identifier.
        /// </summary>
        [DataMember(Name = "Id", Order = 1, IsRequired = false)]
        public int Id { get; set; }

        /// <summary>
        /// Gets or sets the Title of the Fileplan
        /// </summary>
        [DataMember(Name = "Title", Order = 2, IsRequired = false)]
        public string Title { get; set; }

        /// <summary>
        /// Gets or sets the DateCreated of the FilePlan
        /// </summary>
        [DataMember(Name = "DateCreated", Order = 3, IsRequired = false)]
        public DateTime DateCreated { get; set; }

        /// <summary>
        /// Gets or sets the DateRegistered of the FilePlan
        /// </summary>
        [DataMember(Name = "DateRegistered", Order = 4, IsRequired = false)]
        public DateTime DateRegistered { get; set; }
        /// <summary>
        /// Gets or sets the FileNumber of the FilePlan
        /// </summary>
        [DataMember(Name = "FileNumber", Order = 5, IsRequired = false)]
        public string FileNumber { get; set; }

        /// <summary>
        /// Gets or sets the FileName of the FilePlan
        /// </summary>
        [DataMember(Name = "FileName", Order = 6, IsRequired = false)]
        public string FileName { get; set; }

        /// <summary>
        /// Gets or sets the FileType of the FilePlan
        /// </summary>
        [DataMember(Name = "FileType", Order = 7, IsRequired = false)]
        public string FileType { get; set; }


        /// <summary>
        /// Gets or sets the extension data object.
        /// </summary>
        /// <value>
        /// The extension data object.
        /// </value>
        public ExtensionDataObject ExtensionData
        {
            get
            {
                // Holds members from a newer version of the contract that this type does not
                // declare, so a read and re-send keeps them.
                return this.extensionDataObjectvalue;
            }

            set
            {
                this.extensionDataObjectvalue = value;
            }
        }

        /// <summary>
        /// Convert from FilePlan Integration SimplifiedModel to FilePlan Integration DataObject.
        /// </summary>
        /// <returns>FilePlan Integration DataObject</returns>
        public CoreModel.Integration.FilePlan ConvertToCoreModel()
        {
            // Every member except ExtensionData is copied. DateCreated and DateRegistered are
            // non-nullable, so an unset date goes over as DateTime.MinValue, and an unset Id goes
            // over as 0.
            CoreModel.Integration.FilePlan filePlan = new CoreModel.Integration.FilePlan
            {
                Id = this.Id,
                Title = this.Title,
                FileType = this.FileType,
                FileNumber = this.FileNumber,
                FileName = this.FileName,
                DateRegistered = this.DateRegistered,
                DateCreated = this.DateCreated,
            };

            return filePlan;
        }

        /// <summary>
        /// Convert from FilePlan Integration DataObject to FilePlan Integration SimplifiedModel.
        /// </summary>
        /// <param name="coreModelObject">FilePlan Integration DataObject</param>
        public void ConvertFromCoreModel(CoreModel.Integration.FilePlan coreModelObject)
        {
            // The null check runs before any property is overwritten.
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            // These are auto-properties, so this conversion raises no PropertyChanged.
            this.Id = coreModelObject.Id;
            this.Title = coreModelObject.Title;
            this.FileType = coreModelObject.FileType;
            this.FileNumber = coreModelObject.FileNumber;
            this.FileName = coreModelObject.FileName;
            this.DateRegistered = coreModelObject.DateRegistered;
            this.DateCreated = coreModelObject.DateCreated;
        }

        /// <summary>
        /// Called when [property changed].
        /// </summary>
        /// <param name="propertyName">Name of the property.</param>
        protected void OnPropertyChanged(string propertyName)
        {
            // The event is null while no handler is attached; invoking it then would throw.
            if (this.PropertyChanged != null)
            {
                PropertyChangedEventArgs propertyChanged = new PropertyChangedEventArgs(propertyName);
                this.PropertyChanged(this, propertyChanged);
            }
        }
    }
}
