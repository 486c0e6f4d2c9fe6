/*
 * Collection of form template identities that adds without duplicates, where a match requires
 * equal Id, Name and Version.
 */
namespace DalsaTix.Core.Model.Forms
{
    using System;
    using System.Runtime.Serialization;

    [CollectionDataContract]
    public class FormTemplateIdentityCollection : BaseCollection<FormTemplateIdentity>
    {
        public void AddUniqueForm(FormTemplateIdentity formTemplateIdentity)
        {
            // Null input is ignored. The Id comparison reads the property on both identities,
            // which can trigger the service lookup. Version is compared as a double with exact
            // equality, so 1.0 and 1.0000001 count as distinct.
            if (formTemplateIdentity != null && this.Find(form => form.Id == formTemplateIdentity.Id && form.Name == formTemplateIdentity.Name && form.Version == formTemplateIdentity.Version) == null)
            {
                this.Add(formTemplateIdentity);
            }
        }

        public FormTemplateIdentity FindForm(FormTemplateIdentity formTemplateIdentity)
        {
            // Uses the same three-field match as AddUniqueForm, so the identity it finds is
            // exactly the kind AddUniqueForm treats as a duplicate.
            return this.Find(form => form.Id == formTemplateIdentity.Id && form.Name == formTemplateIdentity.Name && form.Version == formTemplateIdentity.Version);
        }

        public void AddUniqueRange(FormTemplateIdentityCollection templates)
        {
            // Null or empty input does nothing, and duplicates within the input are skipped as
            // well as those already present.
            if (templates != null && templates.Count > 0)
            {
                foreach(FormTemplateIdentity form in templates)
                {
                    this.AddUniqueForm(form);
                }
            }
        }
    }
}
