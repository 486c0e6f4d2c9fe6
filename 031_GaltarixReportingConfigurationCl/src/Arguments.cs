using System;
using System.Collections.Generic;

namespace Galtarix.Reporting.Configuration.Client
{
    /// <summary>
    /// Command-line arguments of the form /KEY=value, -KEY:value or /SWITCH. A switch without a
    /// value reads as "true"; a key that was not given reads as null. Keys ignore case.
    /// </summary>
    internal class Arguments
    {
        private readonly Dictionary<string, string> parameters = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);

        private readonly List<string> order = new List<string>();

        public Arguments(string[] args)
        {
            foreach (string arg in args)
            {
                string text = arg.TrimStart('/', '-');
                int separator = text.IndexOfAny(new[] { '=', ':' });
                string key = separator < 0 ? text : text.Substring(0, separator);
                string value = separator < 0 ? "true" : text.Substring(separator + 1).Trim('"');
                if (!parameters.ContainsKey(key))
                {
                    order.Add(key);
                }

                parameters[key] = value;
            }
        }

        public int Count
        {
            get { return parameters.Count; }
        }

        public string this[string key]
        {
            get
            {
                string value;
                return parameters.TryGetValue(key, out value) ? value : null;
            }
        }

        /// <summary>The keys in the order they were given.</summary>
        public List<string> GetParameters()
        {
            return new List<string>(order);
        }
    }
}
