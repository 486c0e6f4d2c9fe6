using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Galtarix.CEBPM.DataLayer.Api;
using Galtarix.CEBPM.DataLayer.Common;
using Galtarix.CEBPM.DataLayer.Common.Diagnostics;

namespace Galtarix.CEBPM.DataLayer.Extensions.Logical
{
    /// <summary>
    /// This extension contains the logic to handle extraction confidence, valid and verified logic for Documents, Folders and requested
    /// FoldersEntries. Call EnsureConsistency to calculate the valid and verify states of folders and document are correct.
    /// </summary>
    public static class LogicalLayerApi
    {
        #region fields

        /// <summary>
        /// A logger this extension class uses to log diagnostics messages.
        /// </summary>
        private static readonly Logger Logger = Logger.GetDataLayerLogicalExtensionsLogger();

        #endregion

        #region public methods

        /// <summary>
        /// Makes sure the valid and verified properties of a folder are correct.
        /// This method also calculates the valid and verified state of subfolders.
        /// </summary>
        /// <param name="folder">the folder.</param>
        /// <exception cref="System.ArgumentNullException"><paramref name="folder"/> is null.</exception>
        public static void EnsureConsistency(this IFolder folder)
        {
            if (folder == null)
            {
                throw new ArgumentNullException("folder");
            }

            // check valid and verified state of the subfolders
            foreach (var subfolder in folder.Subfolders)
            {
                // Subfolders are fixed up first because CalculateValid and CalculateVerified read
                // the already stored Valid and Verified flags of each subfolder.
                EnsureConsistency(subfolder);
            }

            // fixup the valid, verified and activity variant validity states of this folder
            folder.Valid = CalculateValid(folder);
            // Must run after Valid is assigned: UpdateActivityVariantValidityStates clears the
            // states and stops early when the folder is valid, so the order decides whether states
            // are rebuilt.
            UpdateActivityVariantValidityStates(folder);
            folder.Verified = CalculateVerified(folder);
        }

        /// <summary>
        /// Makes sure the valid and verified properties of a document and its propagation to its containing folders.
        /// This method also calculates the valid and verified state of each field on the document.
        /// </summary>
        /// <param name="document">the document</param>
        /// <exception cref="System.ArgumentNullException"><paramref name="document"/> is null.</exception>
        public static void EnsureConsistency(this IDocument document)
        {
            if (document == null)
            {
                throw new ArgumentNullException("document");
            }

            // check validity and verification state of each field
            foreach (var field in document.Fields)
            {
                // ensure that the valid and verified flags of a table field are correct before using them
                if (field.Table != null)
                {
                    // Table rows and the table field are recomputed from their cells before the
                    // field's Valid flag is read below.
                    EnsureTableFieldValidity(field);
                }

                if (field.Valid == false)
                {
                    // An invalid field cannot stay verified; this clears Verified before the
                    // document's Verified flag is recalculated.
                    ClearFieldVerifiedStateAfterValidation(document, field);
                }
            }

            // finally check the state of the document itself
            document.Valid = CalculateValid(document);
            // Valid is computed before Verified, and both before propagation, because the parents
            // combine these two values with their own calculation.
            document.Verified = CalculateVerified(document);

            // propagate this change to the parent folders
            if (document.IsParentLoaded)
            {
                RecursivelyCheckFolderConsistency(
                    document.ParentFolder,
                    document.Valid,
                    document.Verified);
            }
        }

        /// <summary>
        /// Makes sure the valid and verified properties of a document and its propagation to its containing folders after a field 
        /// has become invalid.
        /// </summary>
        /// <param name="document">the document</param>
        /// <param name="fieldId">the id of the field that causes the validity to change</param>
        /// <exception cref="System.ArgumentNullException"><paramref name="document"/> is null.</exception>
        public static void EnsureConsistency(this IDocument document, string fieldId)
        {
            if (document == null)
            {
                throw new ArgumentNullException("document");
            }

            // The lookup here ignores case, while GetField and the other setters compare ids
            // exactly, so an id accepted here can still be rejected by SetFieldValid and its
            // siblings.
            var field = document.Fields.FirstOrDefault(f => string.Equals(f.Id, fieldId, StringComparison.OrdinalIgnoreCase));
            if (field == null)
            {
                throw new ArgumentException(
                    string.Format(
                        CultureInfo.InvariantCulture,
                        Properties.Resources.LogicalLayerApi_EnsureConsistency_The_document_does_not_contain_a_field_with_Id__0_,
                        fieldId),
                    "fieldId");
            }

            EnsureConsistency(document, field);
        }

        /// <summary>
        /// Makes sure the valid and verified properties of a document and its propagation to its containing folders after a field 
        /// has become invalid.
        /// </summary>
        /// <param name="document">the document</param>
        /// <param name="field">the field that causes the validity to change</param>
        /// <exception cref="System.ArgumentNullException"><paramref name="document"/> is null.</exception>
        public static void EnsureConsistency(this IDocument document, IField field)
        {
            if (document == null)
            {
                throw new ArgumentNullException("document");
            }
            if (field == null)
            {
                throw new ArgumentNullException("field");
            }
            if (!document.Fields.Contains(field))
            {
                throw new ArgumentException(
                    string.Format(CultureInfo.InvariantCulture, Properties.Resources.LogicalLayerApi_EnsureConsistency_The_document_does_not_contain_the_field),
                    "field");
            }

            // ensure that the valid and verified flags of a table field are correct before using them
            if (field.Table != null)
            {
                EnsureTableFieldValidity(field);
            }

            // The field's own flags are ANDed in so a freshly invalidated or unverified field wins
            // even though CalculateValid already checks all fields, for example a table field that
            // EnsureTableFieldValidity has just set to false.
            document.Valid = field.Valid && CalculateValid(document);
            // CalculateVerified skips table fields, so for a table field this AND is the only way
            // its Verified flag reaches the document.
            document.Verified = field.Verified && CalculateVerified(document);
            // Unlike the parameterless overload, this call does not check IsParentLoaded;
            // RecursivelyCheckFolderConsistency returns at once on a null or read-only folder.
            RecursivelyCheckFolderConsistency(
                document.ParentFolder,
                document.Valid,
                document.Verified);
        }

        /// <summary>
        /// Sets the valid state of a field on a document. Triggers recalculation of data in the parent folders.
        /// </summary>
        /// <param name="document">the document</param>
        /// <param name="fieldId">the id of the field whose valid state should be set</param>
        /// <param name="isSystemChange">If true this method saves original valid state of field if it wasn't saved before.</param>
        /// <exception cref="System.ArgumentNullException"><paramref name="document"/> is null.</exception>
        /// <exception cref="System.ArgumentException">this document does not have a field with the specified fieldId value</exception>        
        public static void SetFieldValid(this IDocument document, string fieldId, bool isSystemChange = false)
        {
            if (document == null)
            {
                throw new ArgumentNullException("document");
            }

            IField field = GetField(document, fieldId);
            SetValid(field);

            if (isSystemChange)
            {
                // OriginalValid is written once only, so the first system change keeps the state,
                // and later system or user changes do not overwrite it.
                if (!field.OriginalValid.HasValue)
                {
                    field.OriginalValid = field.Valid;
                }
            }

            // Any change of validity drops the verification, so the user has to verify the field
            // again.
            ClearFieldVerifiedStateAfterValidation(document, field);

            RipplerFactory.GetRippler().ValidateDocument(document);
        }

        /// <summary>
        /// Sets the valid state of a field. Triggers recalculation of data in the parent folders.
        /// </summary>
        /// <param name="folder">the folder</param>
        /// <param name="fieldId">the id of the field whose valid state should be set</param>
        /// <exception cref="System.ArgumentNullException"><paramref name="folder"/> is null.</exception>
        /// <exception cref="System.ArgumentException">this folder does not have a field with the specified fieldId value</exception>
        public static void SetFieldValid(this IFolder folder, string fieldId)
        {
            if (folder == null)
            {
                throw new ArgumentNullException("folder");
            }

            IField field = GetField(folder, fieldId);
            SetValid(field);
            ClearFieldVerifiedStateAfterValidation(folder, field);

            // recalculate state of the parent folder and all affected entities
            RipplerFactory.GetRippler().ValidateFolder(folder);
        }

        /// <summary>
        /// Sets the valid state of a table cell. Triggers recalculation of data in the parent folders.
        /// </summary>
        /// <param name="document">the document</param>
        /// <param name="fieldId">the id of the table field</param>
        /// <param name="row">row index of the table cell</param>
        /// <param name="column">column index of the table cell</param>
        /// <param name="isSystemChange">If true this method saves original valid state of cell and its parent field if it wasn't saved before.</param>
        /// <exception cref="System.ArgumentNullException"><paramref name="document"/> is null.</exception>
        /// <exception cref="System.ArgumentException">this document does not have a field with the specified fieldId value</exception>
        public static void SetTableCellValid(this IDocument document, string fieldId, int row, int column, bool isSystemChange = false)
        {
            if (document == null)
            {
                throw new ArgumentNullException("document");
            }

            var field = GetField(document, fieldId);
            // Throws ArgumentException when the field has no table and ArgumentOutOfRangeException
            // when row or column lies outside the table.
            ITableCell cell = GetTableCell(field, row, column);

            SetValid(cell);

            if (isSystemChange)
            {
                if (!cell.OriginalValid.HasValue)
                {
                    cell.OriginalValid = cell.Valid;
                }
            }

            // recalculate state of the parent folders and all affected entities
            RipplerFactory.GetRippler().ValidateTableRow(document, field, row);

            // Saved after the rippler call so that the field's OriginalValid reflects the field
            // state after the row has been revalidated, not before.
            if (isSystemChange)
            {
                if (!field.OriginalValid.HasValue)
                {
                    field.OriginalValid = field.Valid;
                }
            }
        }

        /// <summary>
        /// Sets the valid forced state of a field. Triggers recalculation of data in the parent folders.
        /// </summary>
        /// <param name="folder">the folder</param>
        /// <param name="fieldId">the id of the field whose valid state should be set forced.</param>
        /// <exception cref="System.ArgumentNullException"><paramref name="folder"/> is null.</exception>
        /// <exception cref="System.ArgumentException">this folder does not have a field with the specified fieldId value</exception>
        public static void SetFieldForcedValid(this IFolder folder, string fieldId)
        {
            if (folder == null)
            {
                throw new ArgumentNullException("folder");
            }

            IField field = GetField(folder, fieldId);
            // SetValid with true also forces every cell of a table field to ForcedValid.
            SetValid(field, true);
            ClearFieldVerifiedStateAfterValidation(folder, field);

            // recalculate state of the parent folder and all affected entities
            RipplerFactory.GetRippler().ValidateFolder(folder);
        }

        /// <summary>
        /// Sets the valid forced state of a table cell. Triggers recalculation of data in the parent folders.
        /// </summary>
        /// <param name="document">the document</param>
        /// <param name="fieldId">the id of the table field</param>
        /// <param name="row">row index of the table cell</param>
        /// <param name="column">column index of the table cell</param>
        /// <exception cref="System.ArgumentNullException"><paramref name="document"/> is null.</exception>
        /// <exception cref="System.ArgumentException">this document does not have a field with the specified fieldId value</exception>
        public static void SetTableCellForcedValid(this IDocument document, string fieldId, int row, int column)
        {
            if (document == null)
            {
                throw new ArgumentNullException("document");
            }

            IField field = GetField(document, fieldId);
            ITableCell cell = GetTableCell(field, row, column);

            SetValid(cell, true);

            // recalculate state of the parent folders and all affected entities
            RipplerFactory.GetRippler().ValidateTableRow(document, field, row);
        }

        /// <summary>
        /// Sets the valid forced state of a field. Triggers recalculation of data in the parent folders.
        /// </summary>
        /// <param name="document">the document</param>
        /// <param name="fieldId">the id of the field whose valid state should be set forced.</param>
        /// <exception cref="System.ArgumentNullException"><paramref name="document"/> is null.</exception>
        /// <exception cref="System.ArgumentException">this document does not have a field with the specified fieldId value</exception>
        public static void SetFieldForcedValid(this IDocument document, string fieldId)
        {
            if (document == null)
            {
                throw new ArgumentNullException("document");
            }

            IField field = GetField(document, fieldId);
            SetValid(field, true);
            ClearFieldVerifiedStateAfterValidation(document, field);

            // recalculate state of the parent folder and all affected entities
            RipplerFactory.GetRippler().ValidateDocument(document);
        }

        /// <summary>
        /// Sets the verification state of a field. Triggers recalculation of data in the parent folders.
        /// </summary>
        /// <param name="folder">the folder</param>
        /// <param name="fieldId">the id of the field whose verified state should be set</param>
        /// <exception cref="System.ArgumentNullException"><paramref name="folder"/> is null.</exception>
        /// <exception cref="System.ArgumentException">this folder does not have a field with the specified fieldId value</exception>
        public static void SetFieldVerified(this IFolder folder, string fieldId)
        {
            if (folder == null)
            {
                throw new ArgumentNullException("folder");
            }

            // Verification is refused on an invalid folder; the check uses the stored Valid flag,
            // not a fresh calculation.
            if (!folder.Valid)
            {
                throw new LogicalLayerException(
                    string.Format(
                        CultureInfo.InvariantCulture,
                        Properties.Resources.LogicalLayerApi_SetFieldVerified_Verification_can_only_be_performed_on_valid_folders_));
            }

            IField field = GetField(folder, fieldId);
            SetVerified(field, true);

            // An inherited field is verified on the folder that defines it, so the rippler
            // recalculates from that ancestor rather than from this folder.
            IFolder owner = GetFieldsParentFolder(field, folder);

            // recalculate the valid/verified state of the parent folder and all affected entities
            RipplerFactory.GetRippler().VerifyFolder(owner, true);
        }

        /// <summary>
        /// Sets the verification state of a field. Triggers recalculation of data in the parent folders.
        /// </summary>
        /// <param name="document">the document</param>
        /// <param name="fieldId">the id of the field whose verified state should be set</param>
        /// <exception cref="System.ArgumentNullException"><paramref name="document"/> is null.</exception>
        /// <exception cref="System.ArgumentException">this document does not have a field with the specified fieldId value</exception>
        public static void SetFieldVerified(this IDocument document, string fieldId)
        {
            if (document == null)
            {
                throw new ArgumentNullException("document");
            }

            if (!document.Valid)
            {
                throw new LogicalLayerException(
                    string.Format(
                        CultureInfo.InvariantCulture,
                        Properties.Resources.LogicalLayerApi_SetFieldVerified_Verification_can_only_be_performed_on_valid_documents_));
            }

            // SetVerified throws for table fields and for fields that are read-only for
            // verification.
            SetVerified(GetField(document, fieldId), true);

            // recalculate the valid/verified state of the parent folders and all affected entities
            RipplerFactory.GetRippler().VerifyDocument(document, true);
        }

        /// <summary>
        /// Sets the verification state of a field. Triggers recalculation of data in the parent folders.
        /// </summary>
        /// <param name="document">the document</param>
        /// <param name="fieldId">the id of the field whose verified state should be set</param>
        /// <exception cref="System.ArgumentNullException"><paramref name="document"/> is null.</exception>
        /// <exception cref="System.ArgumentException">this document does not have a field with the specified fieldId value</exception>
        public static void SetFieldNotVerified(this IDocument document, string fieldId)
        {
            if (document == null)
            {
                throw new ArgumentNullException("document");
            }

            SetVerified(GetField(document, fieldId), false);

            // recalculate the valid/verified state of the parent folders and all affected entities
            RipplerFactory.GetRippler().VerifyDocument(document, false);
        }

        /// <summary>
        /// Sets the verification state of a field. Triggers recalculation of data in the parent folders.
        /// </summary>
        /// <param name="folder">the folder</param>
        /// <param name="fieldId">the id of the field whose verified state should be set</param>
        /// <exception cref="System.ArgumentNullException"><paramref name="folder"/> is null.</exception>
        /// <exception cref="System.ArgumentException">this folder does not have a field with the specified fieldId value</exception>
        public static void SetFieldNotVerified(this IFolder folder, string fieldId)
        {
            if (folder == null)
            {
                throw new ArgumentNullException("folder");
            }

            IField field = GetField(folder, fieldId);
            SetVerified(field, false);

            IFolder owner = GetFieldsParentFolder(field, folder);

            // recalculate the valid/verified state of the parent folder and all affected entities
            RipplerFactory.GetRippler().VerifyFolder(owner, false);
        }

        /// <summary>
        /// Mark a document page as rejected and sets the rejection reason.
        /// </summary>
        /// <param name="page">the page to reject</param>
        /// <param name="reason">the reason</param>
        /// <exception cref="System.ArgumentNullException"><paramref name="page"/> is null</exception>
        public static void Reject(this IPage page, string reason)
        {
            if (page == null)
            {
                throw new ArgumentNullException("page");
            }

            page.Rejected = true;
            page.RejectionReason = reason;
        }

        /// <summary>
        /// Marks a document page as unrejected.
        /// </summary>
        /// <param name="page">the page to unreject</param>
        /// <exception cref="System.ArgumentNullException"><paramref name="page"/> is null</exception>
        public static void Unreject(this IPage page)
        {
            if (page == null)
            {
                throw new ArgumentNullException("page");
            }

            page.Rejected = false;
            page.RejectionReason = null;
        }

        /// <summary>
        /// Mark a document as rejected and sets the rejection reason.
        /// </summary>
        /// <param name="document">the document to reject</param>
        /// <param name="reason">the reason</param>
        /// <exception cref="System.ArgumentNullException"><paramref name="document"/> is null</exception>
        public static void Reject(this IDocument document, string reason)
        {
            if (document == null)
            {
                throw new ArgumentNullException("document");
            }

            document.Rejected = true;
            document.RejectionReason = reason;
        }

        /// <summary>
        /// Marks a document as unrejected.
        /// </summary>
        /// <param name="document">the document to unreject</param>
        /// <exception cref="System.ArgumentNullException"><paramref name="document"/> is null</exception>
        public static void Unreject(this IDocument document)
        {
            if (document == null)
            {
                throw new ArgumentNullException("document");
            }

            document.Rejected = false;
            document.RejectionReason = null;
        }

        /// <summary>
        /// Sets the valid state of a field to invalid. Triggers recalculation of data in the parent folders.
        /// </summary>
        /// <param name="document">the document</param>
        /// <param name="fieldId">the id of the field which should change valid state</param>
        /// <param name="isSystemChange">If true this method saves original valid state of field if it wasn't saved before.</param>
        /// <exception cref="System.ArgumentNullException"><paramref name="document"/> is null.</exception>
        /// <exception cref="System.ArgumentException">this document does not have a field with the specified fieldId value</exception>
        public static void SetFieldInvalid(this IDocument document, string fieldId, bool isSystemChange)
        {
            if (document == null)
            {
                throw new ArgumentNullException("document");
            }

            IField field = GetField(document, fieldId);
            SetInvalid(field);

            if (isSystemChange)
            {
                if (!field.OriginalValid.HasValue)
                {
                    field.OriginalValid = field.Valid;
                }
            }

            ClearFieldVerifiedStateAfterValidation(document, field);

            // recalculate the valid/verified state of the parent folders and all affected entities
            RipplerFactory.GetRippler().InvalidateDocument(document);
        }

        /// <summary>
        /// Sets the valid state of a field to invalid including the error description. Triggers recalculation of data in the parent folders.
        /// </summary>
        /// <param name="document">the document</param>
        /// <param name="fieldId">the id of the field which should change valid state</param>
        /// <param name="errorDescription">the error description</param>
        /// <param name="isSystemChange">If true this method saves original valid state of field if it wasn't saved before.</param>
        /// <exception cref="System.ArgumentNullException"><paramref name="document"/> is null.</exception>
        /// <exception cref="System.ArgumentException">this document does not have a field with the specified fieldId value</exception>
        public static void SetFieldInvalid(this IDocument document, string fieldId, string errorDescription, bool isSystemChange = false)
        {
            if (document == null)
            {
                throw new ArgumentNullException("document");
            }

            IField field = GetField(document, fieldId);
            SetInvalid(field);

            if (isSystemChange)
            {
                if (!field.OriginalValid.HasValue)
                {
                    field.OriginalValid = field.Valid;
                }
            }

            field.ErrorDescription = errorDescription;
            ClearFieldVerifiedStateAfterValidation(document, field);

            // recalculate the valid/verified state of the parent folders and all affected entities
            RipplerFactory.GetRippler().InvalidateDocument(document);
        }

        /// <summary>
        /// Sets the valid state of a table cell to invalid. Triggers recalculation of data in the parent folders.
        /// </summary>
        /// <param name="document">the document</param>
        /// <param name="tableId">the id of the table field</param>
        /// <param name="row">row index of the table cell</param>
        /// <param name="column">column index of the table cell</param>
        /// <param name="isSystemChange">If true this method saves original valid state of cell and its parent field if it wasn't saved before.</param>
        /// <exception cref="System.ArgumentNullException"><paramref name="document"/> is null.</exception>
        /// <exception cref="System.ArgumentException">this document does not have a field with the specified fieldId value</exception>
        public static void SetTableCellInvalid(this IDocument document, string tableId, int row, int column, bool isSystemChange)
        {
            if (document == null)
            {
                throw new ArgumentNullException("document");
            }

            var field = GetField(document, tableId);
            var cell = GetTableCell(field, row, column);
            cell.Valid = false;
            cell.ForcedValid = false;
            // Row, table and field are set false directly instead of recalculated, since one
            // invalid cell is enough to make each of them invalid.
            field.Table.Rows[row].Valid = false;
            field.Table.Valid = false;
            field.Valid = false;

            if (isSystemChange)
            {
                if (!field.OriginalValid.HasValue)
                {
                    // Field.Valid is already false at this point, so the saved original state is
                    // false, not the state before the call.
                    field.OriginalValid = field.Valid;
                }
                if (!cell.OriginalValid.HasValue)
                {
                    cell.OriginalValid = cell.Valid;
                }
            }

            // recalculate the valid/verified state of the parent folders and all affected entities
            RipplerFactory.GetRippler().InvalidateDocument(document);
        }

        /// <summary>
        /// Sets the valid state of a table cell to invalid including the error description. Triggers recalculation of data in the parent folders.
        /// </summary>
        /// <param name="document">the document</param>
        /// <param name="tableId">the id of the table field</param>
        /// <param name="row">row index of the table cell</param>
        /// <param name="column">column index of the table cell</param>
        /// <param name="errorDescription">the error description</param>
        /// <param name="isSystemChange">If true this method saves original valid state of cell and its parent field if it wasn't saved before.</param>
        /// <exception cref="System.ArgumentNullException"><paramref name="document"/> is null.</exception>
        /// <exception cref="System.ArgumentException">this document does not have a field with the specified fieldId value</exception>
        public static void SetTableCellInvalid(this IDocument document, string tableId, int row, int column, string errorDescription, bool isSystemChange = false)
        {
            if (document == null)
            {
                throw new ArgumentNullException("document");
            }

            var field = GetField(document, tableId);
            var cell = GetTableCell(field, row, column);
            cell.Valid = false;
            cell.ForcedValid = false;
            cell.ErrorDescription = errorDescription;
            field.Table.Rows[row].Valid = false;
            field.Table.Valid = false;
            field.Valid = false;

            if (isSystemChange)
            {
                if (!field.OriginalValid.HasValue)
                {
                    field.OriginalValid = field.Valid;
                }
                if (!cell.OriginalValid.HasValue)
                {
                    cell.OriginalValid = cell.Valid;
                }
            }

            // recalculate the valid/verified state of the parent folders and all affected entities
            RipplerFactory.GetRippler().InvalidateDocument(document);
        }

        /// <summary>
        /// Sets the valid state of a field to invalid. Triggers recalculation of data in the parent folders.
        /// </summary>
        /// <param name="folder">the folder</param>
        /// <param name="fieldId">the id of the field which should change valid state</param>
        /// <exception cref="System.ArgumentNullException"><paramref name="folder"/> is null.</exception>
        /// <exception cref="System.ArgumentException">this folder does not have a field with the specified fieldId value</exception>
        public static void SetFieldInvalid(this IFolder folder, string fieldId)
        {
            if (folder == null)
            {
                throw new ArgumentNullException("folder");
            }

            IField field = GetField(folder, fieldId);

            // Unlike the document overload, this does not go through SetInvalid, so a table on a
            // folder field keeps its cell flags.
            field.Valid = false;
            field.ForcedValid = false;
            ClearFieldVerifiedStateAfterValidation(folder, field);

            // recalculate the valid/verified state of the parent folders and all affected entities
            RipplerFactory.GetRippler().InvalidateFolder(folder);
        }

        /// <summary>
        /// Sets the valid state of a field to invalid including the error description. Triggers recalculation of data in the parent folders.
        /// </summary>
        /// <param name="folder">the folder</param>
        /// <param name="fieldId">the id of the field which should change valid state</param>
        /// <param name="errorDescription">the error description</param>
        /// <exception cref="System.ArgumentNullException"><paramref name="folder"/> is null.</exception>
        /// <exception cref="System.ArgumentException">this folder does not have a field with the specified fieldId value</exception>
        public static void SetFieldInvalid(this IFolder folder, string fieldId, string errorDescription)
        {
            if (folder == null)
            {
                throw new ArgumentNullException("folder");
            }

            IField field = GetField(folder, fieldId);

            field.Valid = false;
            field.ForcedValid = false;
            field.ErrorDescription = errorDescription;
            ClearFieldVerifiedStateAfterValidation(folder, field);

            // recalculate the valid/verified state of the parent folders and all affected entities
            RipplerFactory.GetRippler().InvalidateFolder(folder);
        }

        /// <summary>
        /// Interpolates the fields values below the first valid row in a table field.
        /// This method also triggers recalculation of all valid/verified state on this document.
        /// </summary>
        /// <param name="document">the document that contains the table field to interpolate</param>
        /// <param name="tableFieldId">
        /// The ID of the table field on the document that should be interpolated.
        /// If the field is not a table field the call to this method will be neglected.
        /// </param>
        /// <param name="rowIndex">
        /// The index of the table row from which on the interpolation should start (inclusive).
        /// If the row with the given index contain invalid cells or does not exists, the interpolation will be skipped.
        /// </param>
        /// <param name="endIndex">
        /// The index of the table row where the interpolation should stop (non-inclusive).
        /// A negative end index specifies the last row of the table will be used as end row.
        /// </param>
        /// <exception cref="System.ArgumentNullException"><paramref name="document"/> is null.</exception>
        /// <exception cref="System.ArgumentException">this document does not have a field with the specified fieldId value</exception>
        public static void InterpolateFromTableRow(this IDocument document, string tableFieldId, int rowIndex, int endIndex)
        {
            if (document == null)
            {
                throw ExceptionWrapper.CreateArgumentNullException("document");
            }

            IField tableField = GetField(document, tableFieldId);
            // A rowIndex at or beyond the row count, or a non-table field, only logs a warning;
            // nothing is changed and no recalculation runs.
            if (tableField.Table == null || tableField.Table.Rows.Count <= rowIndex)
            {
                Logger.LogWarning(
                    "The field {0} on document {1} is not a table field or interpolation was executed from an non-existing row.",
                    tableFieldId,
                    document.Id);
                return;
            }

            var interpolator = new TableInterpolation();
            using (Logger.StartNewActivity(
            "On document id '{0}' of type '{2}': Interpolate Table '{1}'", document.Id, tableFieldId, document.DocumentType.Name))
            {
                // Interpolation can change cell values, so the full EnsureConsistency below
                // recomputes every field, the document and its parents.
                interpolator.Interpolate(document, tableField.Table, rowIndex, endIndex);
            }

            // ensure that the valid/verified state of the instance is correct
            document.EnsureConsistency();
        }

        /// <summary>
        /// Interpolates the fields values below the first valid row in a table field.
        /// This method also triggers recalculation of all valid/verified state on this document.
        /// </summary>
        /// <param name="document">the document that contains the table field to interpolate</param>
        /// <param name="tableFieldId">
        /// The ID of the table field on the document that should be interpolated.
        /// If the field is not a table field the call to this method will be neglected.
        /// </param>
        /// <param name="rowIndex">
        /// The index of the table row from which on the interpolation should start (inclusive).
        /// If the row with the given index contain invalid cells or does not exists, the interpolation will be skipped.
        /// </param>
        /// <exception cref="System.ArgumentNullException"><paramref name="document"/> is null.</exception>
        /// <exception cref="System.ArgumentException">this document does not have a field with the specified fieldId value</exception>
        public static void InterpolateFromTableRow(this IDocument document, string tableFieldId, int rowIndex = 0)
        {
            // An end index of -1 lets the interpolation run to the last row of the table.
            InterpolateFromTableRow(document, tableFieldId, rowIndex, -1);
        }

        /// <summary>
        /// Overrides the a problem a folder so that it is valid and no problem is visible on this folder nor on its children.
        /// </summary>
        /// <param name="folder">the folder whose problemis should be overriden.</param>
        /// <exception cref="System.ArgumentNullException"><paramref name="folder"/> is null.</exception>
        public static void OverrideProblem(this IFolder folder)
        {
            if (folder == null)
            {
                throw new ArgumentNullException("folder");
            }

            folder.ReviewValid = true;
            // The override touches only the review flags; Valid and Verified of the folder are
            // left as they are.
            folder.ReviewForceValid = true;
            RipplerFactory.GetRippler().OverrideProblemOnFolderChildren(folder);
        }

        /// <summary>
        /// Restores a problem (override) on a folder and any node below it.
        /// The parent folders' valid/verified states are recalculated and upadated.
        /// </summary>
        /// <param name="folder">the folder whose problem should be restored.</param>
        /// <exception cref="System.ArgumentNullException"><paramref name="folder"/> is null.</exception>
        public static void RestoreProblem(this IFolder folder)
        {
            if (folder == null)
            {
                throw new ArgumentNullException("folder");
            }

            folder.ReviewValid = false;
            folder.ReviewForceValid = false;

            // the problem override flags on the folder might change the valid state of parent folders
            RipplerFactory.GetRippler().RestoreProblemOnParentFolders(folder);
            // Parents are recalculated first, then the children have their overrides restored as
            // well.
            RipplerFactory.GetRippler().RestoreProblemOnChildFolders(folder);
        }

        /// <summary>
        /// Overrides the a problem a document so that it is valid and no problem is visible on this document.
        /// </summary>
        /// <param name="document">the document whose problemis should be overriden.</param>
        /// <exception cref="System.ArgumentNullException"><paramref name="document"/> is null.</exception>
        public static void OverrideProblem(this IDocument document)
        {
            if (document == null)
            {
                throw new ArgumentNullException("document");
            }

            document.ReviewValid = true;
            // Unlike the folder overload, no rippler call follows, so parent folders are not
            // updated here.
            document.ReviewForceValid = true;
        }

        /// <summary>
        /// Restores a problem (override) on a document.
        /// </summary>
        /// <param name="document">the document whose problem should be restored.</param>
        /// <exception cref="System.ArgumentNullException"><paramref name="document"/> is null.</exception>
        public static void RestoreProblem(this IDocument document)
        {
            if (document == null)
            {
                throw new ArgumentNullException("document");
            }

            document.ReviewValid = false;
            document.ReviewForceValid = false;
        }

        /// <summary>
        /// Sets the activity variant validity states on a document and synchronizes the information to its parent folder.
        /// </summary>
        /// <param name="document">the document whose activity variant states should be updated</param>
        /// <param name="newValidityStates">the new activity variant states</param>
        public static void SetActivityVariantValidityStates(this IDocument document, IDictionary<string, bool> newValidityStates)
        {
            IDictionary<string, bool> existingValidityStates = document.ActivityVariantValidityStates;
            // Two dictionaries count as unchanged when both are null, or when they have the same
            // key count and every key maps to the same value; then no rippler work is done.
            if (existingValidityStates == null && newValidityStates == null
                || (existingValidityStates != null && newValidityStates != null
                    && existingValidityStates.Keys.Count == newValidityStates.Keys.Count
                    && existingValidityStates.Keys.All(k => (newValidityStates.ContainsKey(k) && newValidityStates[k] == existingValidityStates[k]))))
            {
                // the state did not change, there is no need to recalculate the state of documents 
                return;
            }

            // Empty or null new states remove all variants, and each removed variant is
            // recalculated on the parent from the document's overall Valid flag.
            if (newValidityStates == null || newValidityStates.Keys.Count == 0)
            {
                // The keys are copied before Clear, since the dictionary is emptied before the
                // rippler calls use the names.
                var activityVariantsToRecalculate = existingValidityStates.Keys.ToList();
                // Reaching this branch with null existing states and non-empty new ones fails on
                // Clear, since the early return only covers both null.
                existingValidityStates.Clear();

                IFolder owner = document.ParentFolder;
                if (owner != null)
                {
                    foreach (string activityVariantName in activityVariantsToRecalculate)
                    {
                        // the defaults are taken from the documents corresponding attributes,
                        // so there is no need to explicitly set them here
                        RipplerFactory.GetRippler().ValidateFolderForActivity(owner, activityVariantName, document.Valid);
                    }
                }
            }
            else
            {
                existingValidityStates.Clear();
                if (newValidityStates != null)
                {
                    // Here the owner is not checked for null before it is passed to the rippler,
                    // unlike the branch above.
                    IFolder owner = document.ParentFolder;
                    foreach (var state in newValidityStates)
                    {
                        // Add throws on a duplicate key; the existing dictionary was cleared just
                        // before, so keys come only from the new states.
                        existingValidityStates.Add(state);
                        RipplerFactory.GetRippler().ValidateFolderForActivity(owner, state.Key, state.Value);
                    }
                }
            }
        }

        /// <summary>
        /// Sets the activity variant verification states on a document and synchronizes the information to its parent folder.
        /// </summary>
        /// <param name="document">the document whose activity variant states should be updated</param>
        /// <param name="newVerificationStates">the new activity variant states</param>
        public static void SetActivityVariantVerificationStates(this IDocument document, IDictionary<string, bool> newVerificationStates)
        {
            IDictionary<string, bool> existingVerificationStates = document.ActivityVariantVerificationStates;
            if (existingVerificationStates == null && newVerificationStates == null
                || (existingVerificationStates != null && newVerificationStates != null
                    && existingVerificationStates.Keys.Count == newVerificationStates.Keys.Count
                    && existingVerificationStates.Keys.All(k => (newVerificationStates.ContainsKey(k) && newVerificationStates[k] == existingVerificationStates[k]))))
            {
                // the state did not change, there is no need to recalculate the state of documents 
                return;
            }

            if (newVerificationStates == null || newVerificationStates.Keys.Count == 0)
            {
                // The keys are copied before Clear so that each former variant can still be
                // recalculated on the parent.
                var activityVariantsToRecalculate = existingVerificationStates.Keys.ToList();
                existingVerificationStates.Clear();

                IFolder owner = document.ParentFolder;
                if (owner != null)
                {
                    foreach (string activityVariantName in activityVariantsToRecalculate)
                    {
                        // the defaults are taken from the documents corresponding attributes,
                        // so there is no need to explicitly set them here
                        RipplerFactory.GetRippler().VerifyFolderForActivity(owner, activityVariantName, document.Verified);
                    }
                }
            }
            else
            {
                existingVerificationStates.Clear();
                if (newVerificationStates != null)
                {
                    IFolder owner = document.ParentFolder;
                    foreach (var state in newVerificationStates)
                    {
                        existingVerificationStates.Add(state);
                        RipplerFactory.GetRippler().VerifyFolderForActivity(owner, state.Key, state.Value);
                    }
                }
            }
        }

        #endregion

        #region internal methods

        /// <summary>
        /// Sets the invalid state of a folder.
        /// This method also calls <see cref="IRippleDataLayerLogicalExtensions.InvalidateFolder"/> on the parent folder.
        /// </summary>
        /// <param name="folder">the folder that should change its invalid state</param>
        /// <exception cref="System.ArgumentNullException"><paramref name="folder"/> is null.</exception>
        internal static void SetInvalid(this IFolder folder)
        {
            if (folder == null)
            {
                throw new ArgumentNullException("folder");
            }

            folder.Valid = false;
            folder.Verified = false;
            UpdateActivityVariantValidityStates(folder);
            // The parent is passed even when it is null; whether that is allowed depends on the
            // rippler.
            RipplerFactory.GetRippler().InvalidateFolder(folder.ParentFolder);
        }

        /// <summary>
        /// Calculates the valid state of a folder.
        /// </summary>
        /// <param name="folder">the folder whose calulate the validity state of</param>
        /// <returns>true if this folder is valid.</returns>
        internal static bool CalculateValid(this IFolder folder)
        {
            // check the fields of the folder
            bool allFieldsAreValid = folder.Fields.Where(f => !f.Inherited).All(f => f.Valid);

            if (!allFieldsAreValid)
            {
                return false;
            }

            // Rejected documents never make the folder invalid, whatever their own Valid flag is.
            for (int i = folder.Documents.Count - 1; i >= 0; i--)
            {
                IDocument document = folder.Documents[i];
                if (!document.Rejected && !document.Valid)
                {
                    return false;
                }
            }

            // iterate over subfolders to find whether any of the subfolders is invalid
            return folder.Subfolders.All(s => s.Valid);
        }

        /// <summary>
        /// Calculates the verification state of a folder.
        /// </summary>
        /// <param name="folder">the folder whose verification state of should be calculated</param>
        /// <returns>true if this folder is verified.</returns>
        internal static bool CalculateVerified(this IFolder folder)
        {
            // Only fields that take part in verification and are not read-only for it count; for
            // example a folder with no such fields passes this step.
            bool allFieldsAreVerified = folder.Fields.Where(f => !f.Inherited && f.UseInVerification && f.VerificationMode != FieldVerificationMode.ReadOnlyForVerification).All(f => f.Verified);

            if (!allFieldsAreVerified)
            {
                return false;
            }

            for (int i = folder.Documents.Count - 1; i >= 0; i--)
            {
                IDocument document = folder.Documents[i];
                // Here rejected documents still count, unlike CalculateValid: a rejected,
                // unverified document keeps the folder unverified.
                if (!document.Verified)
                {
                    return false;
                }
            }

            // iterate over subfolders to find whether any of the subfolders is unverified
            return folder.Subfolders.All(s => s.Verified);
        }

        /// <summary>
        /// Updates the activity variant states of the given folder according to the states of folders and documents that it cantains.
        /// </summary>
        /// <param name="folder">the folder whose activity variant states should be updated</param>
        internal static void UpdateActivityVariantValidityStates(this IFolder folder)
        {
            IDictionary<string, bool> states = folder.ActivityVariantValidityStates;
            // States are cleared first so a valid folder ends up with no activity variant states
            // at all.
            states.Clear();

            if (folder.Valid)
            {
                return;
            }

            // Variant names are merged ignoring case, so "Review" and "review" become one state on
            // this folder.
            var stateNames = new HashSet<string>(StringComparer.InvariantCultureIgnoreCase);

            // each state name of the child folders is a potential state of this folder ...
            foreach (var folderInfo in folder.Subfolders)
            {
                stateNames.UnionWith(folderInfo.ActivityVariantValidityStates.Keys);
            }
            // ... and also those of the documents
            foreach (var document in folder.Documents)
            {
                stateNames.UnionWith(document.ActivityVariantValidityStates.Keys);
            }

            foreach (string stateName in stateNames)
            {
                // With an empty set of names the folder keeps no states even though it is invalid.
                states[stateName] = CalculateActivityVariantValidityState(folder, stateName);
            }
        }

        /// <summary>
        /// Calculates the validity state of a folder regarding the activity variant with the given name.
        /// </summary>
        /// <param name="folder">the folder whose validity state should be calculated</param>
        /// <param name="activityVariantName">the name of the activity variant</param>
        internal static bool CalculateActivityVariantValidityState(this IFolder folder, string activityVariantName)
        {
            // fold the states of child folders together, result is false when any one child works on an invalid state
            foreach (var folderInfo in folder.Subfolders)
            {
                // ContainsKey is used with the child dictionary's own comparer, which may treat
                // case differently from the merged name set above.
                if (folderInfo.ActivityVariantValidityStates.ContainsKey(activityVariantName))
                {
                    // use the folders state
                    if (folderInfo.ActivityVariantValidityStates[activityVariantName])
                    {
                        continue;
                    }
                    return false;
                }

                // folder does not have this state, so it counts for the "working on" state of this parent folder
                if (!folderInfo.Valid)
                {
                    return false;
                }
            }

            // consider documents (fold their states directly into the result here)
            foreach (var document in folder.Documents)
            {
                if (document.ActivityVariantValidityStates.ContainsKey(activityVariantName))
                {
                    // the document does have the relevant state, so it is not used in the "working" state of this folder
                    if (document.ActivityVariantValidityStates[activityVariantName])
                    {
                        continue;
                    }
                    return false;
                }

                // Unlike CalculateValid, rejected documents are not skipped here, so an invalid
                // rejected document makes the variant invalid.
                if (!document.Valid)
                {
                    return false;
                }
            }

            // A folder with no subfolders and no documents is valid for every variant.
            return true;
        }

        /// <summary>
        /// Calculates the verification state of a folder regarding the activity variant with the given name.
        /// </summary>
        /// <param name="folder">the folder whose validity state should be calculated</param>
        /// <param name="activityVariantName">the name of the activity variant</param>
        internal static bool CalculateActivityVariantVerificationState(this IFolder folder, string activityVariantName)
        {
            // fold the states of child folders together, result is false when any one child works on an unverified state
            foreach (var folderInfo in folder.Subfolders)
            {
                if (folderInfo.ActivityVariantVerificationStates.ContainsKey(activityVariantName))
                {
                    // use the folders state
                    if (folderInfo.ActivityVariantVerificationStates[activityVariantName])
                    {
                        continue;
                    }
                    return false;
                }

                // folder does not have this state, so it counts for the "working on" state of this parent folder
                if (!folderInfo.Verified)
                {
                    return false;
                }
            }

            // consider documents (fold their states directly into the result here)
            foreach (var document in folder.Documents)
            {
                if (document.ActivityVariantVerificationStates.ContainsKey(activityVariantName))
                {
                    // the document does have the relevant state, so it is not used in the "working" state of this folder
                    if (document.ActivityVariantVerificationStates[activityVariantName])
                    {
                        continue;
                    }
                    return false;
                }

                if (!document.Verified)
                {
                    return false;
                }
            }

            // A folder with no subfolders and no documents is verified for every variant.
            return true;
        }

        /// <summary>
        /// Calculates the valid state of a document.
        /// </summary>
        /// <param name="document">the document for which we want to know the validity state of</param>
        /// <returns>true if this document is valid</returns>
        internal static bool CalculateValid(this IDocument document)
        {
            // Rejection of pages or the document is not considered; only field validity counts,
            // and a document with no fields is valid.
            return document.Fields.All(f => f.Valid);
        }

        /// <summary>
        /// Calculates the verification state of a document.
        /// </summary>
        /// <param name="document">the document for which we want to calculate the verification state of</param>
        /// <returns>true if this document is verified</returns>
        internal static bool CalculateVerified(this IDocument document)
        {
            return
                document.Fields.Where(f => f.Table == null && f.UseInVerification && f.VerificationMode != FieldVerificationMode.ReadOnlyForVerification).All(
                    f => f.Verified);
        }

        /// <summary>
        /// Ensures that the valid and verified state of a table field is correct
        /// before considering the field's state in the cacluation of the
        /// containing folder's state.
        /// </summary>
        /// <param name="tableField">the table field to ensure the valid and verified state on</param>
        internal static void EnsureTableFieldValidity(this IField tableField)
        {
            var table = tableField.Table;
            if (table == null)
            {
                return;
            }

            bool validState = true;

            // check validity of each row
            foreach (ITableRow row in table.Rows)
            {
                // A row with no cells is valid, since All returns true on an empty sequence.
                row.Valid = row.Cells.All(c => c.Valid);
                if (row.Valid == false)
                {
                    validState = false;
                }
            }

            // fixup the valid state of the whole table
            table.Valid = validState;
            // The field's flag is overwritten from its cells, so a Valid or ForcedValid set on the
            // field alone is lost; a table with no rows ends up valid.
            tableField.Valid = validState;
        }

        /// <summary>
        /// Recursively recalculates the validity and verified state of a folder and of all its parent folders,
        /// combining them with the new state of a child.
        /// </summary>
        /// <param name="folder">the folder to check</param>
        /// <param name="newValidState">the new validity state of the children</param>
        /// <param name="newVerifiedState">the new verified state of the children</param>
        internal static void RecursivelyCheckFolderConsistency(
            IFolder folder,
            bool newValidState,
            bool newVerifiedState)
        {
            // break the recursisve calculation loop in case any requirement is not fulfilled
            if (folder == null || folder.IsReadOnly)
            {
                return;
            }

            // The child's new state is ANDed in because CalculateValid reads the child's stored
            // flag, which may not yet reflect the change.
            folder.Valid = newValidState && CalculateValid(folder);
            UpdateActivityVariantValidityStates(folder);
            folder.Verified = newVerifiedState && CalculateVerified(folder);

            // Each level passes its own result upward, so one invalid child makes every writable
            // ancestor up to the root invalid.
            RecursivelyCheckFolderConsistency(folder.ParentFolder, folder.Valid, folder.Verified);
        }

        #endregion

        #region private methods

        /// <summary>
        /// Gets the folder to which this field belongs to.
        /// This is the immediate folder to which this field is bound to based on where the field is defined.
        /// </summary>
        /// <param name="field">the field</param>
        /// <param name="subfolder">the subfolder to start looking for the parent</param>
        /// <returns>the parent folder that this field is attached to</returns>
        private static IFolder GetFieldsParentFolder(IField field, IFolder subfolder)
        {
            // The while runs at most once because its body returns; the recursion climbs to the
            // nearest ancestor where the field with the same id is not inherited.
            while (field.Inherited && subfolder.ParentFolder != null)
            {
                // GetField throws ArgumentException if the parent folder has no field with this
                // id.
                return GetFieldsParentFolder(GetField(subfolder.ParentFolder, field.Id), subfolder.ParentFolder);
            }

            // An inherited field with no parent folder left has no defining folder, so this is an
            // error rather than a fallback to the current folder.
            if (field.Inherited)
            {
                throw new LogicalLayerException(
                    string.Format(
                        CultureInfo.InvariantCulture,
                        Properties.Resources.LogicalLayerApi_GetFieldsParentFolder_The_field__0____1___is_inherited__but_the_parent_folder_is_null_,
                        field.Name,
                        field.Id));
            }

            return subfolder;
        }

        /// <summary>
        /// Sets the validity state of a table cell to valid.
        /// </summary>
        /// <param name="cell">the table cell whose validity state should be set</param>
        /// <param name="setForcedValid">if true the valid forced flag will be set to true </param>
        private static void SetValid(this ITableCell cell, bool setForcedValid = false)
        {
            cell.Valid = true;
            cell.ExtractionConfident = true;
            cell.ErrorDescription = null;

            // ForcedValid is only ever set here, never cleared, so a cell forced valid before
            // stays forced valid.
            if (setForcedValid)
            {
                cell.ForcedValid = true;
            }
        }

        /// <summary>
        /// Sets the valid state of a field to true.
        /// </summary>
        /// <param name="field">the field.</param>
        /// <param name="forcedValid">if true the field is also marked as forced valid.</param>
        private static void SetValid(this IField field, bool forcedValid = false)
        {
            field.Valid = true;
            field.ExtractionConfident = true;
            field.ErrorDescription = null;
            // ValidatedText records the text that was valid at this moment.
            field.ValidatedText = field.Text;
            if (forcedValid)
            {
                field.ForcedValid = true;
            }

            if (field.Table != null)
            {
                // A valid table field makes every cell, row and the table valid and confident,
                // dropping all cell error descriptions.
                SetValidFlag(field.Table, true, forcedValid);
            }
        }

        /// <summary>
        /// Sets the valid state of a field to false.
        /// </summary>
        /// <param name="field">the field</param>
        private static void SetInvalid(this IField field)
        {
            field.Valid = false;
            field.ForcedValid = false;
            if (field.Table != null)
            {
                // Invalidating a table field marks every cell invalid but leaves each cell's
                // ForcedValid and error description as they were.
                SetValidFlag(field.Table, false);
            }
        }

        /// <summary>
        /// Sets the validity state of a table.
        /// </summary>
        /// <param name="table">the table</param>
        /// <param name="validValue">the validity state</param>
        /// <param name="forcedValid">whether to set the forced valid state</param>
        private static void SetValidFlag(this ITable table, bool validValue, bool forcedValid = false)
        {
            if (!validValue)
            {
                // Forcing only makes sense together with a valid value, so false always disables
                // it.
                forcedValid = false;
            }

            table.Valid = validValue;
            table.ErrorDescription = null;

            foreach (var r in table.Rows)
            {
                foreach (var c in r.Cells)
                {
                    if (validValue)
                    {
                        c.SetValid(forcedValid);
                    }
                    else
                    {
                        c.Valid = false;
                    }
                }

                r.Valid = validValue;
            }
        }

        /// <summary>
        /// Clears the verified state of a field after the property Valid changed.
        /// </summary>
        /// <param name="folder">the folder of the field whose verified state should be cleared</param>
        /// <param name="field">the field whose verified state should be cleared</param>
        private static void ClearFieldVerifiedStateAfterValidation(IFolder folder, IField field)
        {
            // Fields that do not take part in verification, or are read-only for it, are skipped
            // because SetVerified would throw on the read-only ones.
            if (field.UseInVerification && field.VerificationMode != FieldVerificationMode.ReadOnlyForVerification)
            {
                SetFieldNotVerified(folder, field.Id);
            }
        }

        /// <summary>
        /// Clears the verified state of a field after the property Valid changed.
        /// </summary>
        /// <param name="document">the document of the field whose verified state should be cleared</param>
        /// <param name="field">the field whose verified state should be cleared</param>
        private static void ClearFieldVerifiedStateAfterValidation(IDocument document, IField field)
        {
            // Table fields are skipped because SetVerified throws for them.
            if (field.Table == null && field.UseInVerification && field.VerificationMode != FieldVerificationMode.ReadOnlyForVerification)
            {
                SetFieldNotVerified(document, field.Id);
            }
        }

        /// <summary>
        /// Sets the verified state of a field.
        /// This method throws an exception if this method is executed on a field with a table.
        /// </summary>
        /// <param name="field">the field whose verified state should be set</param>
        /// <param name="verifiedState">the new verified state</param>
        private static void SetVerified(this IField field, bool verifiedState)
        {
            if (field.Table != null)
            {
                throw new LogicalLayerException(
                    string.Format(
                        CultureInfo.InvariantCulture,
                        Properties.Resources.LogicalLayerApi_SetVerified_The_verified_property_cannot_be_changed_on_table_cells_));
            }
            if (field.VerificationMode == FieldVerificationMode.ReadOnlyForVerification)
            {
                throw new LogicalLayerException(
                    string.Format(
                        CultureInfo.InvariantCulture,
                        Properties.Resources.LogicalLayerApi_SetVerified_The_verified_property_cannot_be_changed_on_fields_that_marked_as_read_only_for_verification_));
            }
            field.Verified = verifiedState;
        }

        /// <summary>
        /// Gets the field with a specific ID from a folder.
        /// </summary>
        /// <param name="folder">the folder on which the field should be</param>
        /// <param name="fieldId">the id of the field</param>
        /// <returns>the field instance</returns>
        /// <exception cref="System.ArgumentException">this folder does not have a field with the specified fieldId value</exception>
        private static IField GetField(IFolder folder, string fieldId)
        {
            // The id comparison is ordinal and case sensitive.
            IField field = folder.Fields.FirstOrDefault(f => string.Equals(f.Id, fieldId));
            if (field == null)
            {
                throw new ArgumentException(
                    string.Format(
                        CultureInfo.InvariantCulture,
                        Properties.Resources.LogicalLayerApi_GetField_Folder_field__0__not_found_,
                        fieldId),
                    "fieldId");
            }
            return field;
        }

        /// <summary>
        /// Gets the field with a specific ID from a document.
        /// </summary>
        /// <param name="document">the documemt on which the field should be</param>
        /// <param name="fieldId">the id of the field</param>
        /// <returns>the field instance.</returns>
        /// <exception cref="System.ArgumentException">this document does not have a field with the specified fieldId value</exception>
        private static IField GetField(IDocument document, string fieldId)
        {
            var field = document.Fields.FirstOrDefault(f => string.Equals(f.Id, fieldId));
            if (field == null)
            {
                throw new ArgumentException(
                    string.Format(
                        CultureInfo.InvariantCulture,
                        Properties.Resources.LogicalLayerApi_GetField_Document_field__0__not_found_,
                        fieldId),
                    "fieldId");
            }
            return field;
        }

        /// <summary>
        /// Gets the table cell at the specified position.
        /// </summary>
        /// <param name="field">the field</param>
        /// <param name="row">the row index of the table cell</param>
        /// <param name="column">the column index of the table cell</param>
        /// <returns>the table cell</returns>
        /// <exception cref="System.ArgumentException">the field is not a table field</exception>
        private static ITableCell GetTableCell(IField field, int row, int column)
        {
            if (field.Table == null)
            {
                throw new ArgumentException(
                    string.Format(
                        CultureInfo.InvariantCulture,
                        Properties.Resources.LogicalLayerApi_GetTableCell_This_field_is_not_a_table_field_),
                    "field");
            }

            var table = field.Table;
            if (row < 0 || row >= table.Rows.Count)
            {
                throw new ArgumentOutOfRangeException("row");
            }

            // The column range is taken from the first row; a later row with fewer cells makes
            // ElementAt throw ArgumentOutOfRangeException.
            if (column < 0 || column >= table.Rows[0].Cells.Count())
            {
                throw new ArgumentOutOfRangeException("column");
            }

            return table.Rows[row].Cells.ElementAt(column);
        }
        #endregion
    }
}
