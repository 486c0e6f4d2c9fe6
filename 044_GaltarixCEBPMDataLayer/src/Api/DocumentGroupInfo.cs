namespace Galtarix.CEBPM.DataLayer.Api
{
    /// <summary>
    /// The document group (and its category) a document type belongs to.
    /// </summary>
    public class DocumentGroupInfo
    {
        public string Id { get; set; }

        public double Version { get; set; }

        public string Name { get; set; }

        public string CategoryId { get; set; }

        public string CategoryName { get; set; }
    }
}
