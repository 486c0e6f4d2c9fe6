using System.ComponentModel;
using System.Runtime.Serialization;
using Agility.Common.Validation;
using Agility.Sdk.Model.Interfaces.CoreModelConversion;
using CoreCM = DalsaTix.Core.Model.Capture;
using SdkCM = Agility.Sdk.Model.Capture;

namespace Agility.Sdk.Model.Capture
{
    /// <summary>
    /// An identity for a classification group.
    /// </summary>
    /// <example>
    /// <para>
    ///   <paramref>
    ///     The following is an example of a ClassificationGroupIdentity data object represented in JSON.
    ///   </paramref>
    /// </para>
    /// <code>
    ///   {
    ///     "Id":"fff039d8-fc4b-4e82-a1b9-cf3c84707c54",
    ///     "Version":2,
    ///     "Name":"Account Opening Documents"
    ///   }
    /// </code>
    /// <para>
    ///   <paramref>
    ///   To interact with SOAP and REST interfaces the ClassificationGroupIdentity object must be
    ///   represented in a format that both the client and services can communicate.  A 
    ///   TaldeRo service is primarily written in C# so the ClassificationGroupIdentity object is 
    ///   converted into a C# object called ClassificationGroupIdentity.  Below is an example of a C# 
    ///   ClassificationGroupIdentity represented as a string.
    ///   </paramref>
    /// </para>
    /// <code>
    ///   ClassificationGroupIdentity classificationGroupIdentity = new ClassificationGroupIdentity();
    ///   classificationGroupIdentity.Id = "fff039d8-fc4b-4e82-a1b9-cf3c84707c54";
    ///   classificationGroupIdentity.Version = 2;
    ///   classificationGroupIdentity.Name = "Account Opening Documents";
    /// </code>
    /// </example>
    [DataContract(Name = "ClassificationGroupIdentity", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class ClassificationGroupIdentity : IExtensibleDataObject, INotifyPropertyChanged, ICoreModelConvertible<CoreCM.ClassificationGroupIdentity>
    {
        /// <summary>
        /// Backing fields let every setter raise PropertyChanged, including the assignments made in
        /// the constructor and in ConvertFromCoreModel.
        /// </summary>
        string id;
        double version;
        string name;

        /// <summary>
        /// The constructor for <see cref="ClassificationGroupIdentity"/> sets the default values for Id, Version and Name.
        /// </summary>
        /// <remarks>
        /// Values to be set:
        /// - Id
        /// - Version
        /// - Name
        /// </remarks>
        public ClassificationGroupIdentity()
        {
            // Id starts as an empty string, not null, and Version starts at 0. These setters
            // already raise PropertyChanged, but nothing can be subscribed while the constructor
            // runs.
            Id = string.Empty;
            Version = 0;
            Name = string.Empty;
        }

        /// <summary>
        /// The event to raise if a property is changed.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Gets or sets the Id of the Classification Group.  
        /// </summary>
        [DataMember(Name = "Id", Order = 1, IsRequired = false)]
        [Identity]
        public string Id
        {
            get
            {
                return id;
            }

            set
            {
                id = value;
                // Raised after assignment and on every set, even when the value is the same.
                OnPropertyChanged("Id");
            }
        }

        /// <summary>
        /// Gets or sets the version of the Classification Group.
        /// </summary>
        [DataMember(Name = "Version", Order = 2, IsRequired = false)]
        [Identity]
        public double Version
        {
            get
            {
                return version;
            }

            set
            {
                version = value;
                OnPropertyChanged("Version");
            }
        }

        /// <summary>
        /// Gets or sets the Name of the Classification Group.  Used for convenience. 
        /// This is not used in comparing two Classification Group Identities.
        /// </summary>
        [DataMember(Name = "Name", Order = 3, IsRequired = false)]
        public string Name
        {
            get
            {
                return name;
            }

            set
            {
                name = value;
                OnPropertyChanged("Name");
            }
        }

        /// <summary>
        /// This field is used to allow a class decorated with the <see cref="DataContractAttribute">DataContractAttribute</see> 
        /// to forward compatible with additional data being sent from a client that has a newer schema.
        /// </summary>
        /// <value>
        /// An <see cref="ExtensionDataObject">ExtensionDataObject</see> instance.
        /// </value>
        public ExtensionDataObject ExtensionData { get; set; }

        /// <summary>
        /// This method converts the ClassificationGroupIdentity to the CoreClassificationGroupIdentity model.
        /// </summary>
        /// <returns>
        /// A CoreClassificationGroupIdentity model is returned.
        /// </returns>
        public CoreCM.ClassificationGroupIdentity ConvertToCoreModel()
        {
            // A new core object is built on every call, so later changes to it do not flow back to
            // this instance.
            return new CoreCM.ClassificationGroupIdentity()
            {
                Id = this.Id,
                Version = this.Version,
                Name = this.Name
            };
        }

        /// <summary>
        /// This method converts the CoreClassificationGroupIdentity model to the ClassificationGroupIdentity.
        /// </summary>
        /// <returns>
        /// A ClassificationGroupIdentity model is returned.
        /// </returns>
        public void ConvertFromCoreModel(CoreCM.ClassificationGroupIdentity coreModelObject)
        {
            // Throws before any field changes, so a null argument leaves the identity as it was.
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);

            // Each assignment raises its own notification in the order Id, Version, Name. A
            // handler run for Id still sees the old Version and Name.
            this.Id = coreModelObject.Id;
            this.Version = coreModelObject.Version;
            this.Name = coreModelObject.Name;
        }

        /// <summary>
        /// The event that is called when one of the properties changed.
        /// </summary>
        /// <param name="propertyName">The name of the property that changed.</param>
        protected void OnPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
