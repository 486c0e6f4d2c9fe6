using System;
using System.Collections.Generic;
using System.Globalization;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Forms;
using DalsaTix.Core.Model.Server;

namespace DalsaTix.Repository.SqlCommon
{
    public partial class FormCommonRepository
    {
        /// <summary>
        /// Records the data models a form uses (FORM_REFERENCE rows of type DataModel, read back by
        /// GetDataModelAssociations): each data model of the form once, and the model a data-model
        /// variable names by id when the form's list does not hold it.
        /// </summary>
        private void AddDataModelReferences(FormIdentity formIdentity, List<FormVariable> dataModelVariables,
            DataModelCollection formDataModels, Common.FormTargetDevice formTarget)
        {
            List<string> referencedIds = new List<string>();
            if (formDataModels != null)
            {
                foreach (DataModel dataModel in formDataModels)
                {
                    if (dataModel.Identity != null && !string.IsNullOrEmpty(dataModel.Identity.Id) && !referencedIds.Contains(dataModel.Identity.Id))
                    {
                        referencedIds.Add(dataModel.Identity.Id);
                        AddFormReference(formIdentity, dataModel.Identity.Id, FormReferenceType.DataModel, dataModel.Identity.Name, false, "", formTarget);
                    }
                }
            }

            if (dataModelVariables != null)
            {
                foreach (FormVariable variable in dataModelVariables)
                {
                    string dataModelId = Convert.ToString(variable.Value, CultureInfo.InvariantCulture);
                    Guid id;
                    if (!string.IsNullOrEmpty(dataModelId) && Guid.TryParse(dataModelId, out id) && !referencedIds.Contains(dataModelId))
                    {
                        referencedIds.Add(dataModelId);
                        AddFormReference(formIdentity, dataModelId, FormReferenceType.DataModel, null, false, "", formTarget);
                    }
                }
            }
        }
    }
}
