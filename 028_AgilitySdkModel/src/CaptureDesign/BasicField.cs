using System;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.Runtime.Serialization;
using Agility.Common.Validation;
using DalsaTix.Common;
using DalsaTix.Core.Model;
using DalsaTix.Core.Model.CaptureDesign;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Variables;
using Agility.Sdk.Model.Interfaces.CoreModelConversion;
using Agility.Sdk.Model.Processes;

namespace Agility.Sdk.Model.CaptureDesign
{
    /// <summary>
    /// Data contract for a capture field. A field can hold table columns as nested BasicFields, so
    /// a table is a field whose TableColumns are its columns. Name and TableColumns are IsRequired,
    /// so a message missing either of them fails deserialization.
    /// </summary>
    [DataContract(Name = "BasicField", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class BasicField : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.CaptureDesign.BasicField>
    {
        /// <summary>
        /// Initializes a new instance of the BasicField class.
        /// </summary>
        public BasicField()
        {
            // These defaults apply only to instances built in code, because DataContractSerializer
            // skips constructors.
            this.AllowEmptyField = false;

            // US47993 Handle the table columns as a collection of fields.
            this.TableColumns = new BasicFieldCollection();

            // FieldType travels as a short and is cast to CaptureFieldType when converting. Any
            // short value passes through, including ones the enum does not define.
            this.FieldType = 0;
            this.DefaultValue = null;
            this.Description = string.Empty;
            this.DisplayName = string.Empty;
        }

        /// <summary>
        /// Gets or sets the Id.
        /// </summary>
        [DataMember(Name = "Id", Order = 1, IsRequired = false)]
        public string Id { get; set; }

        /// <summary>
        /// Gets or sets the Name.
        /// </summary>
        [DataMember(Name = "Name", Order = 2, IsRequired = true)]
        public string Name { get; set; }

        /// <summary>
        /// Gets or sets the DisplayName.
        /// </summary>
        [DataMember(Name = "DisplayName", Order = 3, IsRequired = false)]
        public string DisplayName { get; set; }

        /// <summary>
        /// Gets or sets the Description.
        /// </summary>
        [DataMember(Name = "Description", Order = 4, IsRequired = false)]
        public string Description { get; set; }

        /// <summary>
        /// Gets or sets the FieldType.
        /// </summary>
        [DataMember(Name = "FieldType", Order = 5, IsRequired = false)]
        public short FieldType { get; set; }

        /// <summary>
        /// Gets or sets the DefaultValue.
        /// </summary>
        [DataMember(Name = "DefaultValue", Order = 6, IsRequired = false)]
        public object DefaultValue { get; set; }

        /// <summary>
        /// Gets or sets the AllowEmptyField.
        /// </summary>
        [DataMember(Name = "AllowEmptyField", Order = 7, IsRequired = false)]
        public bool AllowEmptyField { get; set; }

        /// <summary>
        /// Gets or sets the TableColumns.
        /// </summary>
        [DataMember(Name = "TableColumns", Order = 8, IsRequired = true)]
        public BasicFieldCollection TableColumns { get; set; }

        /// <summary>
        /// Gets or sets the extended data
        /// </summary>
        public ExtensionDataObject ExtensionData { get; set; }

        #region Interface Implementation

        /// <summary>
        /// Converts a Agility.Sdk.Model.CaptureDesign.Field to a DalsaTix.Core.Model.CaptureDesign.Field
        /// </summary>
        /// <returns>Returns an instance DalsaTix.Core.Model.CaptureDesign.Field</returns>
        public DalsaTix.Core.Model.CaptureDesign.BasicField ConvertToCoreModel()
        {
            // DefaultValue is assigned as is, so its runtime type must be one the core model and
            // the serializer can handle.
            DalsaTix.Core.Model.CaptureDesign.BasicField coreModelBasicField = new DalsaTix.Core.Model.CaptureDesign.BasicField
            {
                Id = this.Id,
                Name = this.Name,
                DisplayName = this.DisplayName,
                Description = this.Description,
                FieldType = (CaptureFieldType)this.FieldType,
                DefaultValue = this.DefaultValue,
                AllowEmptyField = this.AllowEmptyField
            };

            // With null TableColumns, the core field keeps whatever its own constructor gave it. A
            // non-null collection, even an empty one, replaces that with a new core collection
            // holding the converted columns.
            if (this.TableColumns != null)
            {
                // Convert the collection
                var tmp = this.TableColumns.ConvertToCoreModel();
                coreModelBasicField.TableColumns = new DalsaTix.Core.Model.CaptureDesign.BasicFieldCollection();
                coreModelBasicField.TableColumns.AddRange(tmp);
            }

            return coreModelBasicField;
        }

        /// <summary>
        /// Converts the current CoreModel to an SDKModel
        /// </summary>
        /// <param name="coreModelObject">Core Model to be converted</param>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.CaptureDesign.BasicField coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);

            this.Id = coreModelObject.Id;
            this.Name = coreModelObject.Name;
            this.DisplayName = coreModelObject.DisplayName;
            this.Description = coreModelObject.Description;
            this.FieldType = (short)coreModelObject.FieldType;
            this.DefaultValue = coreModelObject.DefaultValue;
            this.AllowEmptyField = coreModelObject.AllowEmptyField;

            // A null core TableColumns leaves this instance's current collection untouched, for
            // example the empty one from the constructor. Otherwise a fresh collection replaces
            // it, so earlier columns are not mixed in.
            if (coreModelObject.TableColumns != null)
            {
                this.TableColumns = new BasicFieldCollection();
                this.TableColumns.ConvertFromCoreModel(coreModelObject.TableColumns);
            }
        }

        #endregion Interface Implementation
    }
}
