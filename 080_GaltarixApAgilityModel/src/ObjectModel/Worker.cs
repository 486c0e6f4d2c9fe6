namespace Galtarix.ApAgility.Model.ObjectModel
{
    /// <summary>
    /// Worker with a string id and a display name.
    /// </summary>
    public class Worker
    {
        /// <summary>
        /// Gets or sets Id
        /// </summary>
        public string Id { get; set; }

        /// <summary>
        /// Gets or sets first name and last name of the worker
        /// </summary>
        public string Name { get; set; }
    }
}
