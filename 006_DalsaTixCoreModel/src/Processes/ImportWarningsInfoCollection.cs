namespace DalsaTix.Core.Model.Processes
{
    /// <summary>
    /// Represents a strongly typed collection of <see cref="ImportWarningsInfo" /> objects.
    /// </summary>
    public class ImportWarningsInfoCollection : BaseCollection<ImportWarningsInfo>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ImportWarningsInfoCollection" /> class.
        /// </summary>
        public ImportWarningsInfoCollection()
        {
        }
    }
}
