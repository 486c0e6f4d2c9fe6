/*
 * Routes a field update action to one handler through a static map from action to delegate.
 * ProcessFieldAction looks the action up and calls the matching handler. Any action that is not in
 * the map is ignored without error. Each handler first sets ExtractionConfident on the field and
 * then calls a data-layer setter on the folder or on the document, chosen by isFolder. All
 * handlers share one delegate signature, so several of them receive parameters they do not read.
 */
using Galtarix.CEBPM.DataLayer.Extensions.Logical;

namespace Galtarix.CEBPM.ThinClient.DocumentServices.Helpers
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using DataLayer.Api;
    using Logging;

    internal class FieldActionHelper
    {
        /// <summary>
        /// isFolder chooses between dlFolder and dlDoc, and the table row and column of a cell are
        /// read from fieldIdentity.
        /// </summary>
        internal delegate void FieldActionDelegate(IFolder dlFolder, IDocument dlDoc, bool isFolder, 
            FieldIdentity fieldIdentity, IField dlField, BaseField changedField, bool isTableCell, 
            bool isVerification);

        // define mapping
        private static readonly Dictionary<UpdateFieldAction, FieldActionDelegate> FieldActionMap =
            new Dictionary<UpdateFieldAction, FieldActionDelegate>
            {
                {UpdateFieldAction.Confirm, Confirm},
                {UpdateFieldAction.ForceValid, ForceValid},
                {UpdateFieldAction.Verify, Verify},
                {UpdateFieldAction.Unverify, Unverify}
            };

        private static readonly Logger Logger = Logger.GetInstance();

        // router function 
        internal static void ProcessFieldAction(UpdateFieldAction fieldAction, IFolder dlFolder, IDocument dlDoc, bool isFolder, FieldIdentity fieldIdentity, IField dlField, BaseField changedField, bool isTableCell, bool isVerification)
        {
            FieldActionDelegate fieldActionFunc;
            // Only Confirm, ForceValid, Verify and Unverify are mapped. For any other action
            // TryGetValue fails and nothing happens.
            if (FieldActionMap.TryGetValue(fieldAction, out fieldActionFunc))
            {
                fieldActionFunc(dlFolder, dlDoc, isFolder, fieldIdentity, dlField, changedField, isTableCell, isVerification);
            }
        }

        /// <summary>
        /// Clears forced-valid and then marks the field valid, so the field ends up plainly valid
        /// rather than forced valid. isTableCell does choose the cell path here, while changedField
        /// and isVerification are not read.
        /// </summary>
        private static void Confirm(IFolder dlFolder, IDocument dlDoc, bool isFolder, FieldIdentity fieldIdentity, IField dlField, 
            BaseField changedField, /* dummy - needed for delegate signature */ bool isTableCell, 
            /* dummy - needed for delegate signature */ bool isVerification) 
        {
            // Index 0 holds the dirty count, 1 the valid count and 2 the verified count. They are
            // filled only when debug logging is on, for the before/after log line.
            int[] orgCounts = new [] { 0, 0, 0};
            if (Logger.IsDebug())
            {
                IFieldCollection dlFields = isFolder ? dlFolder.Fields : dlDoc.Fields;
                orgCounts[0] = dlFields.Count(f => f.Dirty);
                orgCounts[1] = dlFields.Count(f => f.Valid);
                orgCounts[2] = dlFields.Count(f => f.Verified);
            }
            //Marking field as confident in order to allow updating Valid/Invalid state through ICS
            dlField.ExtractionConfident = true;
            if (dlField.ForcedValid)
                dlField.ForcedValid = false;
            // Uses dlField.Id, whereas the other handlers address the field through
            // fieldIdentity.FieldId.
            if (isFolder)
                dlFolder.SetFieldValid(dlField.Id);
            else if (isTableCell)
            {
                dlDoc.SetTableCellValid(dlField.Id, fieldIdentity.TableRow, fieldIdentity.TableColumn);
                // The cell is marked valid first, and then that same cell, found by fieldIdentity
                // row and column in dlField.Table, has its ForcedValid flag cleared.
                if (dlField.Table.Rows[fieldIdentity.TableRow].Cells[fieldIdentity.TableColumn].ForcedValid)
                    dlField.Table.Rows[fieldIdentity.TableRow].Cells[fieldIdentity.TableColumn].ForcedValid = false;
            }
            else
                dlDoc.SetFieldValid(dlField.Id);
            if (Logger.IsDebug())
            {
                IFieldCollection dlFields = isFolder ? dlFolder.Fields : dlDoc.Fields;
                int dirty = dlFields.Count(f => f.Dirty);
                int valid = dlFields.Count(f => f.Valid);
                int verified = dlFields.Count(f => f.Verified);
                // Prints the before and after counts for each flag. For example, "valid [3 : 4]"
                // means the confirm left one more valid field.
                Logger.LogDebug("FieldActionHelper.Confirm => dirty [" + orgCounts[0] + " : " + dirty + "] valid [" + orgCounts[1] + " : " + valid + "] verified [" + orgCounts[2] + " : " + verified + "]");
            }
        }

        private static void ForceValid(IFolder dlFolder, IDocument dlDoc, bool isFolder, FieldIdentity fieldIdentity, IField dlField, 
            BaseField changedField, /* dummy - needed for delegate signature */ bool isTableCell, 
            /* dummy - needed for delegate signature */ bool isVerification)
        {
            //Marking field as confident in order to allow updating Valid/Invalid state through ICS
            dlField.ExtractionConfident = true;
            // Three-way choice: a folder field, a table cell addressed by FieldId with row and
            // column, or a plain document field.
            if (isFolder)
                dlFolder.SetFieldForcedValid(fieldIdentity.FieldId);
            else if (isTableCell)
                dlDoc.SetTableCellForcedValid(fieldIdentity.FieldId, fieldIdentity.TableRow, fieldIdentity.TableColumn);
            else
                dlDoc.SetFieldForcedValid(fieldIdentity.FieldId);
        }

        private static void Verify(IFolder dlFolder, IDocument dlDoc, bool isFolder, FieldIdentity fieldIdentity, IField dlField, 
            BaseField changedField, /* dummy - needed for delegate signature */ bool isTableCell, 
            /* dummy - needed for delegate signature */ bool isVerification)
        {
            //Marking field as confident in order to allow updating Valid/Invalid state through ICS
            dlField.ExtractionConfident = true;
            // There is no table-cell branch, so for a document the call always goes to
            // SetFieldVerified with FieldId, whatever isTableCell is.
            if (isFolder)
                dlFolder.SetFieldVerified(fieldIdentity.FieldId);
            else
                dlDoc.SetFieldVerified(fieldIdentity.FieldId);
        }

        private static void Unverify(IFolder dlFolder, IDocument dlDoc, bool isFolder, FieldIdentity fieldIdentity, IField dlField, 
            BaseField changedField, /* dummy - needed for delegate signature */ bool isTableCell, 
            /* dummy - needed for delegate signature */ bool isVerification)
        {
            //Marking field as confident in order to allow updating Valid/Invalid state through ICS
            dlField.ExtractionConfident = true;
            // Mirrors Verify, with only a folder path and a document path.
            if (isFolder)
                dlFolder.SetFieldNotVerified(fieldIdentity.FieldId);
            else
                dlDoc.SetFieldNotVerified(fieldIdentity.FieldId);
        }
    }
}
