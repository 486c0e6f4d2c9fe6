namespace Agility.Sdk.Model.CaptureSolutions.Extraction
{
    using System.Collections.Generic;
    using System.Linq;
    using System.Runtime.Serialization;
    using System.ServiceModel;
    using System.ComponentModel.DataAnnotations;
    using Agility.Common.Validation;
    using DalsaTix.Core.Model;
    using DalsaTix.Integration.Model;
    using Agility.Sdk.Model.Interfaces.CoreModelConversion;
    using Agility.Sdk.Model.Logging;
    using Agility.Sdk.Model.Processes;
    using Agility.Sdk.Model.Server;

    /// <summary>
    /// Contains field extraction report details.
    /// </summary>
    [DataContract(Name = "FieldReport", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class FieldReport : IExtensibleDataObject,
        ICoreModelConvertible<DalsaTix.Core.Model.CaptureSolutions.Extraction.FieldReport>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="FieldReport"/> class.
        /// </summary>
        public FieldReport()
        {
            // These defaults hold only for instances built with this constructor: an empty
            // FieldName, false flags and zero counts. The data contract serializer skips
            // constructors, so a deserialized report that omits FieldName has null.
            this.FieldName = string.Empty;
            this.IsInConflict = false;
            this.TrainedCount = 0;
            this.ExtractedCount = 0;
            this.IsInsufficientlyTrained = false;
        }

        /// <summary>
        /// Gets or sets the name of the field.
        /// </summary>
        /// <value>
        /// The name of the field.
        /// </value>
        [DataMember(Name = "FieldName", Order = 1, IsRequired = false)]
        public string FieldName { get; set; }


        /// <summary>
        /// Gets or sets a value indicating whether this instance is in conflict from the last verified document.
        /// </summary>
        /// <value>
        /// <c>true</c> if this instance is in conflict; otherwise, <c>false</c>.
        /// </value>
        [DataMember(Name = "IsInConflict", Order = 2, IsRequired = false)]
        public bool IsInConflict { get; set; }


        /// <summary>
        /// Gets or sets the trained count.
        /// </summary>
        /// <value>
        /// The trained count.
        /// </value>
        [DataMember(Name = "TrainedCount", Order = 3, IsRequired = false)]
        public int TrainedCount { get; set; }

        /// <summary>
        /// Gets or sets the extracted count.
        /// </summary>
        /// <value>
        /// The extracted count.
        /// </value>
        [DataMember(Name = "ExtractedCount", Order = 4, IsRequired = false)]
        public int ExtractedCount { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is insufficiently trained.
        /// </summary>
        /// <value>
        /// <c>true</c> if this instance is insufficiently trained; otherwise, <c>false</c>.
        /// </value>
        [DataMember(Name = "IsInsufficientlyTrained", Order = 5, IsRequired = false)]
        public bool IsInsufficientlyTrained { get; set; }

        /// <summary>
        /// Implementation of the <see cref="IExtensibleDataObject.ExtensionData"/>
        /// </summary>
        public ExtensionDataObject ExtensionData { get; set; }

        #region ICoreModelConvertible<FieldReport> Members

        /// <summary>
        /// Converts to core model.
        /// </summary>
        /// <returns></returns>
        public DalsaTix.Core.Model.CaptureSolutions.Extraction.FieldReport ConvertToCoreModel()
        {
            // All five values are copied as given. Nothing here derives IsInsufficientlyTrained or
            // IsInConflict from TrainedCount and ExtractedCount, and the counts are not checked
            // for being negative.
            return new DalsaTix.Core.Model.CaptureSolutions.Extraction.FieldReport()
            {
                FieldName = this.FieldName,
                IsInConflict = this.IsInConflict,
                TrainedCount = this.TrainedCount,
                ExtractedCount = this.ExtractedCount,
                IsInsufficientlyTrained = this.IsInsufficientlyTrained
            };
        }

        /// <summary>
        /// Converts from core model.
        /// </summary>
        /// <param name="coreModelObject">The core model object.</param>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.CaptureSolutions.Extraction.FieldReport coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);

            // FieldName is taken as given, so a null core name replaces the empty default with
            // null.
            this.FieldName = coreModelObject.FieldName;
            this.IsInConflict = coreModelObject.IsInConflict;
            this.TrainedCount = coreModelObject.TrainedCount;
            this.ExtractedCount = coreModelObject.ExtractedCount;
            this.IsInsufficientlyTrained = coreModelObject.IsInsufficientlyTrained;
        }
        #endregion
    }

    /// <summary>
    /// Represents a collection of <see cref="FieldReport"/> instances
    /// </summary>
    [CollectionDataContract(Name = "FieldReportCollection", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class FieldReportCollection : BaseCollection<FieldReport, DalsaTix.Core.Model.CaptureSolutions.Extraction.FieldReport>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="FieldReportCollection"/> class.
        /// </summary>
        public FieldReportCollection()
        {
        }
    }

    /// <summary>
    /// Represnets a collection of <see cref="FieldWarnings"/> items.
    /// </summary>
    [CollectionDataContract(Name = "FieldWarningCollection", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class FieldWarningCollection : BaseCollection<FieldWarnings, DalsaTix.Core.Model.CaptureSolutions.Extraction.FieldWarnings>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="FieldWarningCollection"/> class.
        /// </summary>
        public FieldWarningCollection()
        {

        }
    }

    /// <summary>
    /// Contains field extraction warnings.
    /// </summary>
    [DataContract(Name = "FieldWarnings", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class FieldWarnings : IExtensibleDataObject,
        ICoreModelConvertible<DalsaTix.Core.Model.CaptureSolutions.Extraction.FieldWarnings>
    {
        /// <summary>
        /// Gets or sets the name of the field.
        /// </summary>
        /// <value>
        /// The name of the field.
        /// </value>
        [DataMember(Name = "FieldName", Order = 1, IsRequired = false)]
        public string FieldName { get; set; }

        /// <summary>
        /// Gets or sets the warnings.
        /// </summary>
        /// <value>
        /// The warnings.
        /// </value>
        [DataMember(Name = "Warnings", Order = 2, IsRequired = false)]
        public Agility.Sdk.Model.Server.StringCollection Warnings { get; set; }

        /// <summary>
        /// Implementation of the <see cref="IExtensibleDataObject.ExtensionData"/>
        /// </summary>
        public ExtensionDataObject ExtensionData { get; set; }

        #region ICoreModelConvertible<FieldWarnings> Members

        /// <summary>
        /// Converts to core model.
        /// </summary>
        /// <returns></returns>
        public DalsaTix.Core.Model.CaptureSolutions.Extraction.FieldWarnings ConvertToCoreModel()
        {
            // This type has no constructor, so Warnings starts null. FieldName is copied even when
            // null.
            var coreModelType = new DalsaTix.Core.Model.CaptureSolutions.Extraction.FieldWarnings
                                    {
                                        FieldName = this.FieldName
                                    };
            // A null Warnings is not assigned, so the core instance keeps whatever its own
            // construction set rather than receiving an empty collection.
            if (this.Warnings != null)
            {
                // A separate core collection object is built from the SDK one, and the SDK
                // collection itself is not handed over.
                coreModelType.Warnings = new DalsaTix.Core.Model.StringCollection(this.Warnings);
            }
            return coreModelType;
        }

        /// <summary>
        /// Converts from core model.
        /// </summary>
        /// <param name="coreModelObject">The core model object.</param>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.CaptureSolutions.Extraction.FieldWarnings coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);

            this.FieldName = coreModelObject.FieldName;
            // A null core Warnings keeps any Warnings already on this instance instead of clearing
            // them.
            if (coreModelObject.Warnings != null)
            {
                // A new collection replaces the previous one, so incoming entries are never merged
                // with earlier ones.
                this.Warnings = new Agility.Sdk.Model.Server.StringCollection();
                this.Warnings.AddRange(coreModelObject.Warnings);
            }
        }
        #endregion
    }

    /// <summary>
    /// Specifies immediate table cell details.
    /// </summary>
    [DataContract(Name = "TableCell", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class TableCell : IExtensibleDataObject,
        ICoreModelConvertible<DalsaTix.Core.Model.CaptureSolutions.Extraction.TableCell>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="TableCell"/> class.
        /// </summary>
        public TableCell()
        {
            // Strings start empty and numbers at zero, except PageIndex at -1 and ErrorDescription
            // at null. These defaults apply only to constructed instances. Deserialized cells get
            // 0 or null for any omitted member.
            ColumnName = string.Empty;
            Column = 0;
            Row = 0;
            Value = string.Empty;
            Left = 0;
            Top = 0;
            Width = 0;
            Height = 0;
            // PageIndex alone starts at -1, so a constructed cell can be told apart from one whose
            // page index really is 0.
            PageIndex = -1;
            // ErrorDescription is null, unlike the other strings. Both conversions pass it through
            // unchanged, so an absent description stays null across the core model.
            ErrorDescription = null;
        }


        /// <summary>
        /// Gets or sets the name of the column.
        /// </summary>
        /// <value>
        /// The name of the column.
        /// </value>
        [DataMember(Name = "ColumnName", Order = 1, IsRequired = false)]
        public string ColumnName { get; set; }


        /// <summary>
        /// Gets or sets the column.
        /// </summary>
        /// <value>
        /// The column.
        /// </value>
        [DataMember(Name = "Column", Order = 2, IsRequired = false)]
        public int Column { get; set; }

        /// <summary>
        /// Gets or sets the row.
        /// </summary>
        /// <value>
        /// The row.
        /// </value>
        [DataMember(Name = "Row", Order = 3, IsRequired = false)]
        public int Row { get; set; }

        /// <summary>
        /// Gets or sets the value.
        /// </summary>
        /// <value>
        /// The value.
        /// </value>
        [DataMember(Name = "Value", Order = 4, IsRequired = false)]
        public string Value { get; set; }


        /// <summary>
        /// Gets or sets the left.
        /// </summary>
        /// <value>
        /// The left.
        /// </value>
        [DataMember(Name = "Left", Order = 5, IsRequired = false)]
        public int Left { get; set; }


        /// <summary>
        /// Gets or sets the top.
        /// </summary>
        /// <value>
        /// The top.
        /// </value>
        [DataMember(Name = "Top", Order = 6, IsRequired = false)]
        public int Top { get; set; }

        /// <summary>
        /// Gets or sets the width.
        /// </summary>
        /// <value>
        /// The width.
        /// </value>
        [DataMember(Name = "Width", Order = 7, IsRequired = false)]
        public int Width { get; set; }

        /// <summary>
        /// Gets or sets the height.
        /// </summary>
        /// <value>
        /// The height.
        /// </value>
        [DataMember(Name = "Height", Order = 8, IsRequired = false)]
        public int Height { get; set; }

        /// <summary>
        /// Gets or sets the index of the page.
        /// </summary>
        /// <value>
        /// The index of the page.
        /// </value>
        [DataMember(Name = "PageIndex", Order = 9, IsRequired = false)]
        public int PageIndex { get; set; }

        /// <summary>
        /// Gets or sets the error description.
        /// </summary>
        /// <value>
        /// The error description.
        /// </value>
        [DataMember(Name = "ErrorDescription", Order = 10, IsRequired = false)]
        public string ErrorDescription { get; set; }

        /// <summary>
        /// Implementation of the <see cref="IExtensibleDataObject.ExtensionData"/>
        /// </summary>
        public ExtensionDataObject ExtensionData { get; set; }

        #region ICoreModelConvertible<TableCell> Members

        /// <summary>
        /// Converts to core model.
        /// </summary>
        /// <returns></returns>
        public DalsaTix.Core.Model.CaptureSolutions.Extraction.TableCell ConvertToCoreModel()
        {
            // This is a member-for-member copy: a PageIndex of -1 and a null ErrorDescription
            // reach the core model unchanged. No coordinate, size, row or column is range-checked.
            return new DalsaTix.Core.Model.CaptureSolutions.Extraction.TableCell()
            {
                ColumnName = this.ColumnName,
                Column = this.Column,
                Row = this.Row,
                Value = this.Value,
                Left = this.Left,
                Top = this.Top,
                Width = this.Width,
                Height = this.Height,
                PageIndex = this.PageIndex,
                ErrorDescription = this.ErrorDescription
            };
        }

        /// <summary>
        /// Converts from core model.
        /// </summary>
        /// <param name="coreModelObject">The core model object.</param>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.CaptureSolutions.Extraction.TableCell coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);

            this.ColumnName = coreModelObject.ColumnName;
            this.Column = coreModelObject.Column;
            this.Row = coreModelObject.Row;
            this.Value = coreModelObject.Value;
            this.Left = coreModelObject.Left;
            this.Top = coreModelObject.Top;
            this.Width = coreModelObject.Width;
            this.Height = coreModelObject.Height;
            // A core PageIndex of 0 replaces the -1 default like any other value, so after
            // conversion -1 remains only if the core side carried it.
            this.PageIndex = coreModelObject.PageIndex;
            this.ErrorDescription = coreModelObject.ErrorDescription;
        }
        #endregion
    }

    /// <summary>
    /// Represents a collection of <see cref="TableCell"/> instances
    /// </summary>
    public class TableCellCollection : BaseCollection<TableCell, DalsaTix.Core.Model.CaptureSolutions.Extraction.TableCell>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="TableCellCollection"/> class.
        /// </summary>
        public TableCellCollection()
        {
        }
    }
}
