namespace DalsaTix.Core.Model.Enumerations
{
    /// <summary>
    /// Ids of the system thread pools (GeneralConstants: default 0, integration server -1,
    /// transformation server 1); the knowledge base pool has no database row and takes the next id.
    /// </summary>
    public enum ThreadPoolId : short
    {
        IntegrationServer = -1,
        Default = 0,
        TransformationServer = 1,
        KnowledgeBase = 2
    }
}
