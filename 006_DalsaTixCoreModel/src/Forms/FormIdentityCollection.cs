/*
 * Keeps a list of form identities in which Id, Name and Version together act as the key.
 * AddUniqueForm appends only when no entry matches all three; FindForm returns the first entry
 * that does. AddUniqueRange merges another collection by calling AddUniqueForm for each item, so
 * duplicates inside the source are collapsed as well.
 */
namespace DalsaTix.Core.Model.Forms
{
    using System;
    using System.Diagnostics.CodeAnalysis;
    using System.Runtime.Serialization;
    using DalsaTix.Common;

    /// <summary>
    /// Public Class FormIdentityCollection
    /// Represents FormIdentity Collection
    /// </summary>
    [CollectionDataContract(IsReference = true, Namespace = APPCONSTANTS.EFORMDEF_ASSEMBLY_URL)]
    public class FormIdentityCollection : BaseCollection<FormIdentity>
    {
        /// <summary>
        /// [Public Method] - Add Unique Form
        /// </summary>
        /// <param name="formIdentity">Form Identity.</param>
        public void AddUniqueForm(FormIdentity formIdentity)
        {
            // A null identity is ignored without error.
            if (formIdentity != null)
            {
                FormIdentity formIndentity = this.Find(delegate(FormIdentity form)
                {
                    // All three fields must match. For example, Id 5, Name "Claim", Version 2 is
                    // added beside an existing Id 5, Name "Claim", Version 1, but a second Version
                    // 1 entry is skipped.
                    return form.Id == formIdentity.Id && form.Name == formIdentity.Name
                        && form.Version == formIdentity.Version;                    
                });
                // A duplicate is dropped; the stored entry is kept as it was and is not replaced.
                if (formIndentity == null)
                {
                    this.Add(formIdentity);
                }
            }
        }

        /// <summary>
        /// Find the first occurrence of the form
        /// </summary>
        /// <param name="formIdentity">Form Identity</param>
        /// <returns>form identity</returns>
        public FormIdentity FindForm(FormIdentity formIdentity)
        {
            return this.Find(delegate(FormIdentity form)
            {
                return form.Id == formIdentity.Id && form.Name == formIdentity.Name
                       && form.Version == formIdentity.Version;
            });           
        }

        /// <summary>
        /// [Public Method] - AddUniqueRange
        /// </summary>
        /// <param name="forms">Forms.</param>
        public void AddUniqueRange(FormIdentityCollection forms)
        {
            if (forms != null && forms.Count > 0)
            {
                foreach (FormIdentity identity in forms)
                {
                    this.AddUniqueForm(identity);
                }
            }
        }

    }
}
