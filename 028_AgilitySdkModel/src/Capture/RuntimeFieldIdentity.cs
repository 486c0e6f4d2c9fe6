/*
 * Defines a serializable record identifying a runtime field by Id and Name, with TableRow and
 * TableColumn optionally naming one cell of a table field. ConvertToCoreModel and
 * ConvertFromCoreModel copy those four values between this contract and the core model type of the
 * same name. The collection class binds both types to BaseCollection.
 */
using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;
using Agility.Common.Validation;
using Agility.Sdk.Model.Interfaces.CoreModelConversion;

namespace Agility.Sdk.Model.Capture
{
    [DataContract(Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class RuntimeFieldIdentity : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.Capture.RuntimeFieldIdentity>
    {
        public RuntimeFieldIdentity()
        {
            this.Id = string.Empty;
            this.Name = string.Empty;
            // Both indexes start at -1, the same values the other constructor uses when no row or
            // column is passed.
            this.TableRow = -1;
            this.TableColumn = -1;
        }

        [SuppressMessage("Microsoft.Design", "CA1026:DefaultParametersShouldNotBeUsed", Justification = "As required.")]
        public RuntimeFieldIdentity(string fieldId, int tableRow = -1, int tableColumn = -1)
        {
            // Name is not assigned here, so it stays null, unlike the parameterless constructor,
            // which sets it to an empty string.
            this.Id = fieldId;
            this.TableRow = tableRow;
            this.TableColumn = tableColumn;
        }

        [DataMember(Name = "Id", IsRequired = false, Order = 1)]
        public string Id { get; set; }

        /// <summary>
        /// The serialized names "Table Row" and "Table Column" contain a space, so the wire names
        /// differ from the property names and must be kept as they are for existing clients.
        /// </summary>
        [DataMember(Name = "Table Row", IsRequired = false, Order = 2)]
        public int TableRow { get; set; }

        [DataMember(Name = "Table Column", IsRequired = false, Order = 3)]
        public int TableColumn { get; set; }

        [DataMember(Name = "Name", IsRequired = false, Order = 4)]
        public string Name { get; set; }

        /// <summary>
        /// Additional data that is stored on the data contract.
        /// </summary>
        public ExtensionDataObject ExtensionData { get; set; }

        /// <summary>
        /// Only the four data members are copied, so ExtensionData is not carried into the core
        /// object.
        /// </summary>
        public DalsaTix.Core.Model.Capture.RuntimeFieldIdentity ConvertToCoreModel()
        {
            return new DalsaTix.Core.Model.Capture.RuntimeFieldIdentity
            {
                Id = this.Id,
                TableColumn = this.TableColumn,
                TableRow = this.TableRow,
				Name = this.Name
            };
        }

        public void ConvertFromCoreModel(DalsaTix.Core.Model.Capture.RuntimeFieldIdentity coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull(nameof(coreModelObject), coreModelObject);

            this.Id = coreModelObject.Id;
            this.TableColumn = coreModelObject.TableColumn;
            this.TableRow = coreModelObject.TableRow;
			this.Name = coreModelObject.Name;
        }
    }

    [CollectionDataContract(Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class RuntimeFieldIdentityCollection : BaseCollection<RuntimeFieldIdentity, DalsaTix.Core.Model.Capture.RuntimeFieldIdentity>
    {
    }
}
