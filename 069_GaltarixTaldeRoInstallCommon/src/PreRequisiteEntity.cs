/*
 * Records the outcome of prerequisite checks as one boolean per component: operating system, SQL
 * Server, SQL client, IIS, AppFabric and the .NET Framework. Each flag starts false and changes
 * only through its setter, so a check that was never run reads the same as one that failed. The
 * class does no detection itself; it only carries results from the code that sets them to the code
 * that reads them.
 */
using System.Diagnostics.CodeAnalysis;

namespace Galtarix.TaldeRo.Install.Common
{
    /// <summary>
    /// SuppressMessage only affects static code analysis and has no effect at run time; the same
    /// holds for the attributes on the properties below.
    /// </summary>
    [SuppressMessage("Microsoft.Naming", "CA1702:CompoundWordsShouldBeCasedCorrectly", Justification = "using at multiple places", MessageId = "PreRequisite")]
    public class PreRequisiteEntity
    {
        /// <summary>
        /// False until a check sets it; the other four fields behave the same way.
        /// </summary>
        private bool validOS = false;
        private bool sqlServerInstalled = false;
        private bool sqlClientInstalled = false;
        private bool iisInstalled = false;
        private bool appFabricInstalled = false;
        public bool ValidOS
        {
            get { return this.validOS; }
            set { this.validOS = value; }

        }

        [SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", Justification = "followed", MessageId = "SQL")]
        public bool SQLServerInstalled
        {
            get { return this.sqlServerInstalled; }
            set { this.sqlServerInstalled = value; }

        }

        [SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", Justification = "followed", MessageId = "SQL")]
        public bool SQLClientInstalled
        {
            get { return this.sqlClientInstalled; }
            set { this.sqlClientInstalled = value; }

        }

        [SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", Justification = "followed", MessageId = "IIS")]
        public bool AppFabricInstalled
        {
            get { return this.appFabricInstalled; }
            set { this.appFabricInstalled = value; }

        }
        [SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", Justification = "followed", MessageId = "IIS")]
        public bool IISInstalled
        {
            get { return this.iisInstalled; }
            set { this.iisInstalled = value; }

        }

        /// <summary>
        /// Auto-property, likewise false until set.
        /// </summary>
        public bool DotNetFrameworkInstalled { get; set; }


    }
}
