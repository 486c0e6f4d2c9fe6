using NUglify;

namespace DalsaTix.Common.Minify
{
    /// <summary>
    /// Minifies the deployed form scripts (hands the work on to NUglify).
    /// </summary>
    public class JSMinify
    {
        /// <summary>
        /// Returns the minified script, or the script as given when it can't be parsed.
        /// </summary>
        public string Minify(string source)
        {
            UglifyResult result = Uglify.Js(source ?? string.Empty);
            return result.HasErrors ? source : result.Code;
        }
    }
}
