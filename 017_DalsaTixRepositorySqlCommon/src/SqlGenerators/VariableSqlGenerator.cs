using DalsaTix.Common.Database;
using DalsaTix.Core.Model.Variables;
using System;
using System.Globalization;

namespace DalsaTix.Repository.SqlCommon.SqlGenerators
{
    /// <summary>
    /// VariableSqlGenerator
    /// </summary>
    public class VariableSqlGenerator
    {
        /// <summary>
        /// mainDatabaseAccessor
        /// </summary>
        private DatabaseAccessor mainDatabaseAccessor;

        /// <summary>
        /// Initializes a new instance of the <see cref="VariableSqlGenerator"/> class.
        /// </summary>
        public VariableSqlGenerator()
        {

        }


        /// <summary>
        /// Initializes a new instance of the <see cref="VariableSqlGenerator"/> class.
        /// </summary>
        /// <param name="databaseAccessor">The database accessor.</param>
        public VariableSqlGenerator(DatabaseAccessor databaseAccessor)
        {
            mainDatabaseAccessor = databaseAccessor;
        }

        /// <summary>
        /// Retrieves the variable owners.
        /// </summary>
        /// <param name="ownerIdCollection">The owner identifier collection.</param>
        /// <returns>returns the result string</returns>
        public string RetrieveVariableOwners(VariableIdentityCollection ownerIdCollection)
        {
            string result = string.Empty;

            // A null or empty collection returns the empty string, so the caller's query is left
            // unfiltered.
            if(ownerIdCollection != null && ownerIdCollection != null && ownerIdCollection.Count > 0)
            {
                foreach (VariableIdentity item in ownerIdCollection)
                {
                    // Items without an owner id add no condition.
                    if (!string.IsNullOrEmpty(item.OwnerId))
                    {
                        if (!string.IsNullOrEmpty(result))
                        {
                            result += " OR ";                          
                        }
                        // The invariant culture keeps the version number's digits the same
                        // whatever the server's culture is.
                        result += "(OWNER_ID= " + mainDatabaseAccessor.FormatGuid(item.OwnerId) + " AND VERSION=" + Convert.ToString(item.Version, CultureInfo.InvariantCulture) + ")";
                    }
                }
                // The leading AND means the text is appended to an existing WHERE clause. The
                // parentheses keep the OR'd pairs from binding to the conditions before it. For
                // example, two pairs give " AND ( (OWNER_ID= a AND VERSION=1) OR (OWNER_ID= b AND
                // VERSION=2) ) ".
                if (!string.IsNullOrEmpty(result))
                {
                    result = " AND ( " + result + " ) ";
                }
            }
            return result;
        }
    }
}
