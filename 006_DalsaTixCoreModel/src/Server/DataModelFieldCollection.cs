/*
 * Keeps data model fields unique by Identity.Name, compared ignoring case; AddUniqueRange passes
 * each field of another collection through AddUnique, so the first field with a name wins.
 */
using System;
using System.Runtime.Serialization;

using Agility.Common;
using Agility.Common.Validation;

namespace DalsaTix.Core.Model.Server
{
    [CollectionDataContract]
    public class DataModelFieldCollection : BaseCollection<DataModelField>
    {
        public void AddUnique(DataModelField field)
        {
            // A later "ID" is skipped when "Id" is present, and each call scans the whole list.
            if (this.Find(fld => fld.Identity.Name.Equals(field.Identity.Name, StringComparison.OrdinalIgnoreCase)) == null)
            {
                this.Add(field);
            }
        }

        public void AddUniqueRange(DataModelFieldCollection fields)
        {
            ArgumentValidator.ValidateForNotNull("fields", fields);

            foreach (DataModelField field in fields)
            {
                this.AddUnique(field);
            }
        }
    }
}
