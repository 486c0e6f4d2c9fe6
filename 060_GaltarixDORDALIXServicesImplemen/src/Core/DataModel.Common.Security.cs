namespace Galtarix.DORDALIX.DataModel.Common.Security
{











    public class AzureEnvironment
    {
        public static bool IsAzureEnvironment { get; set; }
    }


    public enum DordalixRestErrorCodes
    {
        GenericSuccess,
    }






}

namespace Galtarix.DORDALIX.DataModel.Common.Security
{
}
