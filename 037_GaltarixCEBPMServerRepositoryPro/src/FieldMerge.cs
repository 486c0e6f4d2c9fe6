using System;
using System.Collections.ObjectModel;
using System.Linq;
using DalsaTix.Core.Model.Capture;
using Galtarix.CEBPM.Server.Repository.ProjectManager.ProjectStructure;
using Galtarix.CEBPM.Server.Repository.ProjectManager.ProjectStructure.Converter;

namespace Galtarix.CEBPM.Server.Repository.ProjectManager
{
    /// <summary>
    /// Merges a field of a document type into the field element of the project: what the document
    /// type defines is taken over, everything else of an existing field (locator, formatting, ...)
    /// stays. Table fields register their table model with the project tables.
    /// </summary>
    internal class FieldMerge
    {
        private readonly Tables _tables;

        public FieldMerge(Tables tables)
        {
            _tables = tables;
        }

        /// <summary>
        /// With no old field a new field element is made from the capture field.
        /// </summary>
        public ClassField MergeFields(ClassField oldField, CaptureField captureField)
        {
            var mergedField = oldField ?? new ClassField(captureField.Name, Guid.Parse(captureField.Identity.Id), captureField.FieldType);

            mergedField.Name = captureField.Name;
            mergedField.DisplayName = captureField.DisplayName;
            mergedField.Description = captureField.Description;
            mergedField.IsDerived = captureField.IsInherited;
            mergedField.AlwaysValid = captureField.AlwaysValid;
            mergedField.ManualConfirmationRequired = captureField.RequireManualFieldConfirmation;
            mergedField.MonitorForAutomaticOnlineLearning = captureField.MonitorForAutomaticOnlineLearning;
            mergedField.SetVerificationMode(ConvertVerificationSettings.ToKtm(captureField.Verification));

            if (captureField is TableField tableField)
            {
                MergeTableField(mergedField, tableField);
            }

            return mergedField;
        }

        private void MergeTableField(ClassField mergedField, TableField tableField)
        {
            var tableModel = _tables.AddTableModel(KttTableModel.CreateTableModelFromTableField(_tables, tableField), tableField.Name);

            mergedField.Type = KttFieldType.FieldTypeTable;
            mergedField.GetElement().SetAttributeValue(XmlNames.TableModelAttribute, tableModel.Name);
            mergedField.TableModelGuid = tableModel.Guid;
            mergedField.TableFieldColumns = new Collection<TableFieldColumn>(tableField.FieldColumns
                .Select(column => new TableFieldColumn(column.Name)
                {
                    AlwaysValid = column.AlwaysValid,
                    ManualConfirmationRequired = column.RequireManualFieldConfirmation
                })
                .ToList());
        }
    }
}
