namespace Galtarix.CEBPM.DataLayer
{
    /// <summary>
    /// The tenant whose blob containers a multitenant <see cref="CloudStorageApi"/> works on.
    /// </summary>
    public class TenantData
    {
        public TenantData(string id, string code, string environmentName)
        {
            this.Id = id;
            this.Code = code;
            this.EnvironmentName = environmentName;
        }

        public string Id { get; private set; }

        public string Code { get; private set; }

        public string EnvironmentName { get; private set; }
    }
}
