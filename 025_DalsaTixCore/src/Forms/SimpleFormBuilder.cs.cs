/*
 * Subclasses FormBuilder without adding behaviour, handing form generation for a session straight
 * to the base builder.
 */
using DalsaTix.Core.Model.Forms.BuildForms;

namespace DalsaTix.Core.Forms
{
    /// <summary>
    /// Represents a simple form builder.
    /// </summary>
    public class SimpleFormBuilder : FormBuilder
    {
        public SimpleFormBuilder()
        {
        }

        public override BuildFormResultCollection GenerateForm(string sessionId)
        {
            // The result is whatever the base builder returns for this session id.
            return base.GenerateForm(sessionId);
        }
    }
}
