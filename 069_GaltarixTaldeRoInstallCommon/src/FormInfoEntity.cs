/*
 * Holds the strings of the forms to import.
 */
namespace Galtarix.TaldeRo.Install.Common
{
    public class FormInfoEntity
    {
        public FormInfoEntity()
        {
            // Do nothing.
        }

        /// <summary>
        /// Null until set; the setter keeps the caller's array itself, so later changes to that
        /// array show through.
        /// </summary>
        private string[] formsToImport;
        public string[] FormsToImport
        {
            get { return formsToImport; }
            set { formsToImport = value; }
        }
    }
}
