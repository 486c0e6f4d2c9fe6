using System.Linq;
using DalsaTix.Core.Model.Capture;
using Galtarix.CEBPM.Server.Repository.SqlCommon.Extension;

namespace Galtarix.CEBPM.Server.Repository.SqlCommon
{
    internal static class DocumentGroupUpgrader
    {
        /// <summary>
        /// Merges custom additions into the solution group in place; solution items with the same
        /// id are kept, never overwritten or removed.
        /// </summary>
        internal static void UpgradeDocumentGroup(DocumentGroup customDocumentGroup, DocumentGroup solutionDocumentGroup) 
        {
            // Access tokens are taken wholesale from the custom group, replacing whatever the
            // solution group had.
            solutionDocumentGroup.ResourceAccessTokens = customDocumentGroup.ResourceAccessTokens;
            
            // Document types with a null or empty name are skipped entirely, neither added nor
            // merged.
            var validDocumentTypes = customDocumentGroup.DocumentTypes.Where(dt => !string.IsNullOrEmpty(dt.Name));
            foreach (var custDocType in validDocumentTypes)
            {
                // Ids are matched by exact string equality here, not through
                // Compare.GuidsAreEqual, so case or format differences make a type look new.
                var solDocType = solutionDocumentGroup.DocumentTypes
                    .FirstOrDefault(dt => dt.Identity.Id == custDocType.Identity.Id);

                if (solDocType == null)
                {
                    //New document type is added to the document group. Add it to the solution document group.
                    solutionDocumentGroup.DocumentTypes.Add(custDocType);
                    continue;
                }

                //Interate through all field groups
                foreach (var custFieldGroup in custDocType.FieldGroups)
                {
                    var solFieldGroup = solDocType.FieldGroups.FirstOrDefault(fg =>
                        fg.Identity.Id == custFieldGroup.Identity.Id);

                    if (solFieldGroup == null)
                    {
                        //New field group is added to the document type. Add it to the solution document type.
                        solDocType.FieldGroups.Add(custFieldGroup);
                        continue;
                    }

                    //Interate through all fields
                    foreach (var custField in custFieldGroup.Fields)
                    {
                        if (solFieldGroup.Fields.All(f => f.Identity.Id != custField.Identity.Id))
                        {
                            //New field is added to the field group. Add it to the solution field group.
                            solFieldGroup.Fields.Add(custField.Clone());
                        }
                    }
                }
            }
        }
    }
}
