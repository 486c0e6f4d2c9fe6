/*
 * Pairs a display name with an S3 region code and supplies a fixed catalogue of nineteen such
 * pairs. The list is written out in code rather than fetched, so a region not listed here cannot
 * be offered.
 */
using System.Collections.Generic;
namespace Galtarix.TaldeRo.Install.Common
{
    public class AmazonS3Region
    {
        public string Name { get; set; }
        /// <summary>
        /// Region identifier paired with Name, e.g. "eu-west-1" for "Europe (Ireland)".
        /// </summary>
        public string Code { get; set; }
        /// <summary>
        /// Builds a new list on every call, so a caller may sort or edit what it gets without
        /// affecting later calls. Entries come grouped by area in the order written, not sorted by
        /// Name or Code, and nothing checks for duplicates.
        /// </summary>
        public static List<AmazonS3Region> GetAmazonS3Regions() 
        {
            return new List<AmazonS3Region>()
            {
                new AmazonS3Region() { Name = "US East (Ohio)", Code = "us-east-2", },
                new AmazonS3Region() { Name = "US East (N. Virginia)", Code = "us-east-1", },
                new AmazonS3Region() { Name = "US West (N. California)", Code = "us-west-1", },
                new AmazonS3Region() { Name = "US West (Oregon)", Code = "us-west-2", },
                new AmazonS3Region() { Name = "Asia Pacific (Hong Kong)", Code = "ap-east-1", },
                new AmazonS3Region() { Name = "Asia Pacific (Mumbai)", Code = "ap-south-1", },
                new AmazonS3Region() { Name = "Asia Pacific (Osaka-Local)", Code = "ap-northeast-3", },
                new AmazonS3Region() { Name = "Asia Pacific (Seoul)", Code = "ap-northeast-2", },
                new AmazonS3Region() { Name = "Asia Pacific (Singapore)", Code = "ap-southeast-1", },
                new AmazonS3Region() { Name = "Asia Pacific (Sydney)", Code = "ap-southeast-2", },
                new AmazonS3Region() { Name = "Asia Pacific (Tokyo)", Code = "ap-northeast-1", },
                new AmazonS3Region() { Name = "Canada (Central)", Code = "ca-central-1",},
                new AmazonS3Region() { Name = "Europe (Frankfurt)", Code = "eu-central-1",},
                new AmazonS3Region() { Name = "Europe (Ireland)", Code = "eu-west-1",},
                new AmazonS3Region() { Name = "Europe (London)", Code = "eu-west-2",},
                new AmazonS3Region() { Name = "Europe (Paris)", Code = "eu-west-3",},
                new AmazonS3Region() { Name = "Europe (Stockholm)", Code = "eu-north-1",},
                new AmazonS3Region() { Name = "Middle East (Bahrain)", Code = "me-south-1",},
                new AmazonS3Region() { Name = "South America (São Paulo)", Code = "sa-east-1",},

            };
        }
	}

}
