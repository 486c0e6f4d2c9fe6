/*
 * Supplies a DescriptionAttribute whose text is looked up in a resource table each time
 * Description is read, rather than fixed when the attribute is declared.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using System.Resources;
namespace Galtarix.TaldeRo.Install.Common
{
    public class LocalizedDescriptionAttribute : DescriptionAttribute
    {
        private readonly string _resourceKey;
        private readonly ResourceManager _resource;

        public LocalizedDescriptionAttribute(string resourceKey, Type resourceType)
        {
            // ResourceManager(Type) looks for resources named after the type's full name in that
            // type's assembly.
            _resource = new ResourceManager(resourceType);
            _resourceKey = resourceKey;
        }
        public override string Description
        {
            get
            {
                // Uses the current UI culture on every read, so a culture change takes effect
                // without new attribute instances.
                string displayName = _resource.GetString(_resourceKey, CultureInfo.CurrentUICulture);
                // A missing or empty entry is shown as the key in double brackets, e.g. key
                // "Title" gives "[[Title]]", so untranslated text shows up instead of appearing
                // blank.
                return string.IsNullOrEmpty(displayName) ? string.Format("[[{0}]]", _resourceKey) : displayName;
            }
        }
    }
}
