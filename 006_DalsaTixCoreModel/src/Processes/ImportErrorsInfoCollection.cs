namespace DalsaTix.Core.Model.Processes
{
    /// <summary>
    /// Represents a strongly typed collection of <see cref="ImportErrorsInfo" /> objects.
    /// </summary>
    public class ImportErrorsInfoCollection : BaseCollection<ImportErrorsInfo>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ImportErrorsInfoCollection" /> class.
        /// </summary>
        public ImportErrorsInfoCollection()
        {
        }
    }

}
