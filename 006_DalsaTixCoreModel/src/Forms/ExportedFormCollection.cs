using System.Runtime.Serialization;

using Agility.Common.Validation;

namespace DalsaTix.Core.Model.Forms
{
    /// <summary>
    /// A collection of exported Repository objects
    /// </summary>
    [CollectionDataContract]
    public class ExportedFormCollection : BaseCollection<ExportedForm>
    {

        /// <summary>
        /// Adds the provided ExportedForm Collection to this collection if the objects are not already present.
        /// This method is important in the export of repository objects, as the same repository object
        /// can be exported at different times from different objects.
        /// E.g. last exported at 1st objects might also be the first in the 2nd objects export list.
        /// If the object is already in the collection, it is not added again.
        /// </summary>
        /// <param name="exportedFormCollection">The ExportedFormCollection to be added.</param>
        public void AddUniqueData(ExportedFormCollection exportedFormCollection)
        {
            ArgumentValidator.ValidateForNotNull("exportedFormCollection", exportedFormCollection);
            foreach (ExportedForm ep in exportedFormCollection)
            {
                if (this.Find(delegate(ExportedForm obj)
                            {
                                return obj.FormIdentity.Id == ep.FormIdentity.Id;
                            })
                        == null)
                {
                    this.Add(ep);
                }
            }
        }

        /// <summary>
        /// Adds the provided ExportedForm item to this collection if it is not alreadt present.
        /// This method is important in the export of repository objects, as the same repository object
        /// can be exported at different times from different objects.
        /// E.g. lirst exported at 1st objects might also be the first in the 2nd objects export list.
        /// If the object is already in the collection, it is not added again.
        /// </summary>
        /// <param name="exportedForm">The ExportedForm to be added, if it is not already in the collection.</param>
        public void AddUniqueDataItem(ExportedForm exportedForm)
        {
            ArgumentValidator.ValidateForNotNull("exportedForm", exportedForm);
            if (this.Find(delegate(ExportedForm obj)
                        {
                            return obj.FormIdentity.Id == exportedForm.FormIdentity.Id;
                        })
                    == null)
            {
                this.Add(exportedForm);
            }
        }

    }
}
