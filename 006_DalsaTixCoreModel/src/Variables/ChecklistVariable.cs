/*
 * Stores a checklist-typed variable whose Value holds checklist XML. XML conversion is left to the
 * base Variable, apart from a null check on the input. Saving first walks the checklist item ids
 * found in Value through the checklist repository, then hands off to the base save.
 */
using System;
using System.Collections.Specialized;
using System.Runtime.Serialization;
using Agility.Common.Validation;
using DalsaTix.Common.Logging;
using DalsaTix.Common.Xml;
using DalsaTix.Core.Model.Checklists;
using DalsaTix.Core.Model.Entities;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Factories;
using DalsaTix.Core.Model.Interfaces;
using DalsaTix.Core.Model.Interfaces.Repository;

namespace DalsaTix.Core.Model.Variables
{
    [DataContract(Namespace = Constants.DalsaTixDataContractWebNamespace)]
    public class ChecklistVariable : Variable, IXmlConvertible
    {
        #region Public Members
        public override object ConvertFromXml(XmlData xmlData, object converterFilter)
        {
            ArgumentValidator.ValidateForNotNull("existingXmlData", xmlData);
            return base.ConvertFromXml(xmlData, converterFilter);
        }
        public override XmlData ConvertToXml(XmlData existingXmlData, object options)
        {
            base.ConvertToXml(existingXmlData, options);
            return existingXmlData;
        }
        public override void SaveToRepository()
        {
            IChecklistRepository iChecklistRepository = RepositoryFactory.CreateChecklistRepository();
            ChecklistItemIdentity checklistItemIdentity = new ChecklistItemIdentity();
            ChecklistsData checklistData = new ChecklistsData();
            StringCollection checklistIdsFromVariable = new StringCollection();
            // Value is turned into an invariant-culture string and parsed by ChecklistsData, which
            // adds the item ids it finds to the collection; a Value with no ids leaves the
            // collection empty, and the loop then does nothing.
            checklistData.GetChecklistItemIdsFromXml(Convert.ToString(Value, System.Globalization.CultureInfo.InvariantCulture), checklistIdsFromVariable);
            foreach (string checklistIdInVariable in checklistIdsFromVariable)
            {
                // One identity object is reused for every lookup, so only its Id changes between
                // calls.
                checklistItemIdentity.Id = checklistIdInVariable;
                iChecklistRepository.GetChecklistItem(checklistItemIdentity);
            }
            // The base save runs only after every id has been looked up, so an exception from any
            // lookup stops the save.
            base.SaveToRepository();
        }
        #endregion
    }
}
