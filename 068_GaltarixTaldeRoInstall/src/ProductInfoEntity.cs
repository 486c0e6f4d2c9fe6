namespace Galtarix.TaldeRo.Install
{
    /// <summary>
    /// The content of ProductInfo.xml, which the setup reads from its own folder before
    /// SetupProductInfoData copies it into ProductInfo.
    /// </summary>
    public class ProductInfoEntity
    {
        public string ProductID { get; set; }

        public int MajorVersion { get; set; }

        public int MinorVersion { get; set; }

        public int ServicePackVersion { get; set; }

        public int HotFixVersion { get; set; }

        public VersionEntity[] PreviousProductInfo { get; set; } = new VersionEntity[0];

        public VersionEntity[] CurrentKTAProductsInfo { get; set; } = new VersionEntity[0];
    }
}
