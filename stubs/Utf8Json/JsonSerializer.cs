// Stand-in for Utf8Json (not served): the one call the FormXtra server makes, handed on to
// Newtonsoft.Json.
namespace Utf8Json
{
    public static class JsonSerializer
    {
        public static string ToJsonString<T>(T value)
        {
            return Newtonsoft.Json.JsonConvert.SerializeObject(value);
        }
    }
}
