/*
 * A serializable table column identity that carries an Id and a Name and copies both straight
 * across to and from the core model object. ExtensionData keeps any members the serializer does
 * not recognize, so they survive a read and write round-trip.
 */
using System.Runtime.Serialization;

using Agility.Common.Validation;
using Agility.Sdk.Model.Interfaces.CoreModelConversion;

using CoreModel = DalsaTix.Core.Model;
using CoreModelObject = DalsaTix.Core.Model.Capture.TableColumnIdentity;

namespace Agility.Sdk.Model.Capture
{
	/// <summary>
	/// Defines table column identity properties
	/// </summary>
	[DataContract(Namespace = "http://www.galtarix.com/agility/services/sdk", Name = "TableColumnIdentity")]
    public class TableColumnIdentity : IExtensibleDataObject, ICoreModelConvertible<CoreModelObject>
    {
        /// <summary>
        /// Id
        /// </summary>
        [DataMember]
        public string Id { get; set; }
        /// <summary>
        /// Name
        /// </summary>
        [DataMember]
        public string Name { get; set; }
        #region IExtensibleDataObject Members

        /// <summary>
        /// Backing store for ExtensionData; the data contract serializer fills it with unknown
        /// members when reading and writes them back out when writing.
        /// </summary>
        private ExtensionDataObject extensionDataObjectvalue;

        /// <summary>
        /// IExtensibleDataObject 
        /// </summary>
        /// <remarks>This is used for backward and forward compatibility</remarks>
        public ExtensionDataObject ExtensionData
        {
            get
            {
                return extensionDataObjectvalue;
            }
            set
            {
                extensionDataObjectvalue = value;
            }
        }

        #endregion

        #region ICoreModelConvertible<CoreModelObject> Members

        public CoreModelObject ConvertToCoreModel()
        {
            // Builds a new core object on every call; a null Id or Name is passed through as null.
            return new CoreModelObject(){ Id = this.Id, Name = this.Name };
        }

        public void ConvertFromCoreModel(CoreModelObject coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);

            // Both values overwrite whatever this instance held, even when the core values are
            // null.
            this.Id = coreModelObject.Id;
            this.Name = coreModelObject.Name;
        }

        #endregion
    }
}
