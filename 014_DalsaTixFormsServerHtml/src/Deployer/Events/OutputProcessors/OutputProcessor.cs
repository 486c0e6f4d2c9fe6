namespace DalsaTix.FormsServer.Html.Deployer.Events.OutputProcessors
{
    using Agility.Common.Validation;
    using DalsaTix.Core;
    using DalsaTix.Core.Model.DotNet;
    using DalsaTix.Core.Model.Enumerations;
    using DalsaTix.Core.Model.Forms;
    using DalsaTix.Core.Model.Forms.Events;

    /// <summary>
    /// Represents the consume and reset state process
    /// </summary>
    public class OutputProcessor
    {
        /// <summary>
        /// Processes member output mapping.
        /// </summary>
        /// <param name="member">The member object.</param>
        /// <param name="eventOutputData">The data.</param>
        /// <param name="clrCompOutputs">The clr Component outputs.</param>
        /// <param name="aw">The application workspace.</param>
        /// <param name="instanceIndex">Index of the instance.</param>
        /// <param name="memberPath">The MemberPath.</param>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference", MessageId = "2#",
            Justification = "we need this")]
        public virtual void ProcessOutputMapping(Member member, EventOutputData eventOutputData,
            ref object[] clrCompOutputs, DotNetController aw, int instanceIndex, string memberPath) {	}


        /// <summary>
        /// Processes parameter output mapping.
        /// </summary>
        /// <param name="parameter">The parameter object.</param>
        /// <param name="eventOutputData">The data.</param>
        /// <param name="clrCompOutputs">The clr Component outputs.</param>
        /// <param name="aw">The application workspace.</param>
        /// <param name="instanceIndex">Index of the instance.</param>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference", MessageId = "2#",
            Justification = "we need this")]
        public virtual void ProcessOutputMapping(Parameter parameter, EventOutputData eventOutputData,
            ref object[] clrCompOutputs, DotNetController aw, int instanceIndex) { }


        /// <summary>
        /// Determines whether the member is the last member in the batch (multile) output mappings to process.
        /// </summary>
        /// <param name="member">The member.</param>
        /// <param name="form">The form.</param>
        /// <returns>
        ///   <c>True</c> if the member is the last member in the batch of output mappings; otherwise, <c>false</c>.
        /// </returns>
        public virtual bool IsLastInEventBatch(Member member, Form form)
        {
            // The base never marks an item as last in a batch; derived processors that batch
            // outputs must override this.
            return false;          
        }


        /// <summary>
        /// Determines whether the parameter is the last parameter in the batch (multile) output mappings to process.
        /// </summary>
        /// <param name="parameter">The parameter.</param>
        /// <param name="form">The form.</param>
        /// <returns>
        ///   <c>True</c> if the parameter is the last parameter in the batch of output mappings; otherwise, <c>false</c>.
        /// </returns>
        public virtual bool IsLastInEventBatch(Parameter parameter, Form form)
        {
            // Same default for parameters: false unless a derived processor says otherwise.
            return false;
        }


        /// <summary>
        /// Determines whether member is mapped the specified member.
        /// </summary>
        /// <param name="member">The member.</param>
        /// <returns>
        /// True if the member is mapped.
        /// </returns>
        protected bool IsMemberMapped(Member member)
        {
            // Throws on a null member before its source is read.
            ArgumentValidator.ValidateForNotNull("member", member);

            // Same sources as IsMapped; this is the member-based form of that check.
            if (member.MemberSource == ParameterSource.Mapped || 
                member.MemberSource == ParameterSource.Literal ||
                member.MemberSource == ParameterSource.CurrentContextValue ||
                member.MemberSource == ParameterSource.Control ||
                member.MemberSource == ParameterSource.FormVariable ||
                member.MemberSource == ParameterSource.Server)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Checks to see if the source is mapped.
        /// </summary>
        /// <param name="source">The source.</param>
        /// <returns>True if the source is mapped.</returns>
        protected bool IsMapped(ParameterSource source)
        {
            // Kept the same as MappingConverter.IsMapped and TypeDeployer.IsMapped so output handling
            // agrees with how inputs were converted and deployed.
            switch (source)
            {
                case ParameterSource.Mapped:
                case ParameterSource.Literal:
                case ParameterSource.CurrentContextValue:
                case ParameterSource.Control:
                case ParameterSource.FormVariable:
                case ParameterSource.Server:
                    // We dont need to convert in this case.
                    return true;

                default:
                    return false;
            }
        }

        /// <summary>
        /// Gets the selection mode based on boolean.
        /// </summary>
        /// <param name="selectionMode">if set to <c>true</c> uses last selection mode.</param>
        /// <returns>The selection mode.</returns>
        protected SelectionMode GetSelectionMode(bool selectionMode)
        {
            // True maps to LastSelection; false gives Unspecified, not any other mode.
            if (selectionMode)
            {
                return SelectionMode.LastSelection;
            }

            return SelectionMode.Unspecified;
        }


        /// <summary>
        /// Determines whether [is mapped to tablecolumns] the specified field name.
        /// </summary>
        /// <param name="field">The TC field.</param>
        /// <param name="form">The form.</param>
        /// <returns>
        ///     <c>True</c> if this is  mapped to tablecolumns; otherwise, <c>false</c>.
        /// </returns>
        protected bool IsMappedToTableOrTableColumn(string field, Form form)
        {
            ArgumentValidator.ValidateForNotNull("form", form);

            // The field name is passed through unchecked; only the form is validated.
            string fieldType = form.GetFieldType(field);
            // Columns are matched by the literal "column", tables by the enum name, so both
            // spellings must match what GetFieldType returns.
            if (fieldType == "column" || fieldType == FormControlType.Table.ToString())
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Determines whether [is touch list or store item] the specified field name.
        /// </summary>
        /// <param name="fieldName">Name of the field.</param>
        /// <param name="form">The form.</param>
        /// <returns>
        /// <c>True</c> if the specified field is touch list or store item; otherwise, <c>false</c>.
        /// </returns>
        protected bool IsMappedToTouchListOrStoreItem(string fieldName, Form form)
        {
            ArgumentValidator.ValidateForNotNull("form", form);

            var fieldType = form.GetFieldType(fieldName);
            // Store items are matched by a literal string, touch lists by the enum name.
            if (fieldType == "StoreItem" || fieldType == FormControlType.TouchList.ToString())
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Gets the column name.
        /// </summary>
        /// <param name="fullColumnName">The full name of the column.</param>
        /// <returns>The column name.</returns>
        protected string GetColumnName(string fullColumnName)
        {
            // Throws on a null or empty name, so callers must not pass an unbound field.
            ArgumentValidator.ValidateStringForNotNullOrEmpty("fullColumnName", fullColumnName);

            string columnName = fullColumnName;

            // Check if column is in form Schema.ColumnField
            if(fullColumnName.IndexOf(".", System.StringComparison.OrdinalIgnoreCase) > 1 && fullColumnName.Split('.').Length <= 2)
            {
                var strFields = fullColumnName.Split('.');
                columnName = strFields[1];
            }

            return columnName;
        }
    }
}
