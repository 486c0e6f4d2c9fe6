using DalsaTix.Common.Database;

using DalsaTix.Common;
using DalsaTix.Core.Model;
using DalsaTix.Core.Model.Variables;


namespace DalsaTix.Repository.SqlCommon.SqlGenerators
{
    /// <summary>
    /// Generates the SQL query for the Reports
    /// </summary>
    public partial class ReportsSqlGenerator
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ReportsSqlGenerator"/> class.
        /// </summary>
        public ReportsSqlGenerator()
        {

        }



    }


}
