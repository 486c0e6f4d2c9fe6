namespace DalsaTix.Core.Model.Integration.Insight
{
    /// <summary>
    /// The address and credentials of the business intelligence (Insight) server.
    /// </summary>
    public class InsightConfiguration
    {
        public string InsightServerUrl { get; set; }

        public string UserName { get; set; }

        public string Password { get; set; }
    }
}
