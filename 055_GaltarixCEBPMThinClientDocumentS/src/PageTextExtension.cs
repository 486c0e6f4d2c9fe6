/*
 * Holds one named text value tied to a page by its index; the constructor sets all three
 * properties, which stay settable afterwards.
 */
namespace Galtarix.CEBPM.ThinClient.DocumentServices
{
    public class PageTextExtension
    {
        public int PageIndex { get; set; }

        public string TextExtensionName { get; set; }

        public string TextExtensionValue { get; set; }

        /// <summary>
        /// No argument is checked, so a negative index or null strings are stored as given.
        /// </summary>
        public PageTextExtension(
            int pageIndex,
            string textExtensionName,
            string textExtensionValue)
        {
            PageIndex = pageIndex;
            TextExtensionName = textExtensionName;
            TextExtensionValue = textExtensionValue;
        }
    }
}
