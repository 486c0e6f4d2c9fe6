namespace Agility.Sdk.Model.Capture {
    using DalsaTix.Core.Model.Capture;
    using Interfaces.CoreModelConversion;
    using System;
    using System.Runtime.Serialization;

    /// <summary>
    /// Custom data object for RuntimeFieldData entity.
    /// </summary>
    [DataContract(Name = "RuntimeFieldData", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class RuntimeFieldData : RuntimeField, IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.Capture.RuntimeFieldData> {
        

        /// <summary>
        /// Every member is left at its default. Table stays null until a core table is converted
        /// in.
        /// </summary>
        public RuntimeFieldData() {
        }

        /// <summary>
        /// Gets or sets the confidence calculated for this instance by extraction.
        /// </summary>
        [DataMember(Name = "Confidence", Order = 1, IsRequired = false)]
        public double Confidence {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets a value indicating whether this runtime field data is inherited.
        /// </summary>
        [DataMember(Name = "Inherited", Order = 2, IsRequired = false)]
        public bool Inherited {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets a value indicating weather this field represents a folder.
        /// </summary>
        [DataMember(Name = "IsFolder", Order = 3, IsRequired = false)]
        public bool IsFolder {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the value indicating whether the entity the run-time field is derived from, is read only.
        /// </summary>
        [DataMember(Name = "IsReadOnly", Order = 4, IsRequired = false)]
        public bool IsReadOnly {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the number of key strokes it used to enter the run-time field data.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "Num", Justification = "As in SDK doc")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1702:CompoundWordsShouldBeCasedCorrectly", MessageId = "KeyStrokes", Justification = "As in SDK doc")]
        [DataMember(Name = "NumKeyStrokes", Order = 5, IsRequired = false)]
        public int NumKeyStrokes {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the runtime table that represents the data of a single table that takes into account changes made to the data by a verifier for example.
        /// Only populated if run-time field is of type DataType.Table.
        /// </summary>
        [DataMember(Name = "Table", Order = 6, IsRequired = false)]
        public RuntimeTableField Table {
            get;
            set;
        }

        /// <summary>
        /// Gets the type that indicates what kind of data may be stored in the current field
        /// </summary>
        [DataMember(Name = "FieldType", Order = 7, IsRequired = false)]
        public Int16 FieldType {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the value of the field (valid data)
        /// </summary>
        [DataMember(Name = "ValidValue", Order = 8, IsRequired = false)]
        public String ValidValue {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the value of the field (if field is of type Date)
        /// </summary>
        [DataMember(Name = "DateValue", Order = 9, IsRequired = false)]
        public DateTime? DateValue {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the value of the field (if field is of type Numeric)
        /// </summary>
        [DataMember(Name = "DoubleValue", Order = 10, IsRequired = false)]
        public double? DoubleValue {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the error description.
        /// </summary>
        [DataMember(Name = "ErrorDescription", Order = 11, IsRequired = false)]
        public string ErrorDescription {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets a value indicating whether [extraction confident].
        /// </summary>
        /// <value><c>true</c> if [extraction confident]; otherwise, <c>false</c>.</value>
        [DataMember(Name = "ExtractionConfident", Order = 12, IsRequired = false)]
        public bool ExtractionConfident {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets a value indicating whether [forced valid].
        /// </summary>
        /// <value><c>true</c> if [forced valid]; otherwise, <c>false</c>.</value>
        [DataMember(Name = "ForcedValid", Order = 13, IsRequired = false)]
        public bool ForcedValid {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the forced valid description.
        /// </summary>
        /// <value>The forced valid description.</value>
        [DataMember(Name = "ForcedValidDescription", Order = 14, IsRequired = false)]
        public string ForcedValidDescription {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the index of the page.
        /// </summary>
        /// <value>The index of the page.</value>
        [DataMember(Name = "PageIndex", Order = 15, IsRequired = false)]
        public new int PageIndex {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets a value indicating whether this <see cref="RuntimeFieldData"/> is valid.
        /// </summary>
        /// <value><c>true</c> if valid; otherwise, <c>false</c>.</value>
        [DataMember(Name = "Valid", Order = 16, IsRequired = false)]
        public bool Valid {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets a value indicating whether this <see cref="RuntimeFieldData"/> is verified.
        /// </summary>
        /// <value><c>true</c> if verified; otherwise, <c>false</c>.</value>
        [DataMember(Name = "Verified", Order = 17, IsRequired = false)]
        public bool Verified {
            get;
            set;
        }

        /// <summary>
        /// Id, Name and Value come from the RuntimeField base.
        /// </summary>
        public DalsaTix.Core.Model.Capture.RuntimeFieldData ConvertToCoreModel() {
            var coreModel = new DalsaTix.Core.Model.Capture.RuntimeFieldData {
                Confidence = this.Confidence,
                Inherited = this.Inherited,
                IsFolder = this.IsFolder,
                IsReadOnly = this.IsReadOnly,
                Id = base.Id,
                Name = base.Name,
                NumKeyStrokes = this.NumKeyStrokes,
                Table = this.Table != null ? this.Table.ConvertToCoreModel() : null,
                FieldType = this.FieldType,
                ValidValue = this.ValidValue,
                DateValue = this.DateValue,
                DoubleValue = this.DoubleValue,
                ErrorDescription = this.ErrorDescription,
                ExtractionConfident = this.ExtractionConfident,
                ForcedValid = this.ForcedValid,
                ForcedValidDescription = this.ForcedValidDescription,
                PageIndex = this.PageIndex,
                Valid = this.Valid,
                Verified = this.Verified,
                Value = base.Value
            };
            return coreModel;
        }

        /// <summary>
        /// Fills this object from a core model. It copies Id and the base Name and Value, and
        /// overwrites every scalar field.
        /// </summary>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.Capture.RuntimeFieldData coreModelObject) {
            Agility.Common.Validation.ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            this.Confidence = coreModelObject.Confidence;
            this.Inherited = coreModelObject.Inherited;
            this.IsFolder = coreModelObject.IsFolder;
            this.IsReadOnly = coreModelObject.IsReadOnly;
            this.Id = coreModelObject.Id;
            this.Name = coreModelObject.Name;
            this.NumKeyStrokes = coreModelObject.NumKeyStrokes;
            // A null core table leaves any existing Table untouched instead of clearing it.
            if (coreModelObject.Table != null) {
                // Rows and ChangedCells are set up so that RuntimeTableField's conversion has
                // collections to fill.
                if (this.Table == null) {
                    this.Table = new RuntimeTableField();
                    this.Table.Rows = new RuntimeTableRowCollection();
                    this.Table.ChangedCells = new RuntimeTableCellCollection();
                }
                this.Table.ConvertFromCoreModel(coreModelObject.Table);
            }
            this.FieldType = coreModelObject.FieldType;
            this.ValidValue = coreModelObject.ValidValue;
            this.DateValue = coreModelObject.DateValue;
            this.DoubleValue = coreModelObject.DoubleValue;
            this.ErrorDescription = coreModelObject.ErrorDescription;
            this.ExtractionConfident = coreModelObject.ExtractionConfident;
            this.ForcedValid = coreModelObject.ForcedValid;
            this.ForcedValidDescription = coreModelObject.ForcedValidDescription;
            this.PageIndex = coreModelObject.PageIndex;
            this.Valid = coreModelObject.Valid;
            this.Verified = coreModelObject.Verified;
            this.Value = coreModelObject.Value;
        }
    }

}
