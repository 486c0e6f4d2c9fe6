namespace Galtarix.Common.Utils.Json
{
    public class JsonSerializerUtil
    {
    }
}
