using System;
using System.Globalization;

using DalsaTix.Core.Model;
using DalsaTix.Core.Model.Capture;
using DalsaTix.Core.Model.Factories;

namespace Galtarix.CEBPM.Server.Repository.SqlCommon.ImportExport
{
    internal static class ExtensionMethods
    {
        public static void SetProductVersion( this CaptureDataExport captureDataExport )
        {
            var productDatabaseVersion = RepositoryFactory.CreateServerRepository().GetProductDatabaseVersion();
            // A null or empty version string leaves the export's Version untouched.
            if( !string.IsNullOrEmpty( productDatabaseVersion ) )
            {
                var singleArray = new char[] { '.' };
                var numArray = productDatabaseVersion.Split( singleArray, StringSplitOptions.RemoveEmptyEntries );
                captureDataExport.Version = new ProductVersionInfo
                {
                    Major = Convert.ToInt32( numArray[0], CultureInfo.InvariantCulture ),
                    Minor = Convert.ToInt32( numArray[1], CultureInfo.InvariantCulture ),
                    Build = Convert.ToInt32( numArray[2], CultureInfo.InvariantCulture ),
                    Revision = Convert.ToInt32( numArray[3], CultureInfo.InvariantCulture )
                };
            }
        }
    }
}
