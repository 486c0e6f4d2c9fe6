/*
 * Specializes FormBuilder without changing its behavior: the constructor is empty and GenerateForm
 * hands the session id straight to the base implementation, so forms built here match
 * FormBuilder's output.
 */
namespace DalsaTix.Core.Forms
{
    using Model.Forms.BuildForms;

    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "Multi", Justification = "Spelling is Ok")]
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1702:CompoundWordsShouldBeCasedCorrectly", MessageId = "MultiView", Justification = "Spelling is Ok")]
    public class MultiViewActivityFormBuilder : FormBuilder
    {
        public MultiViewActivityFormBuilder()
        {
        }

        public override BuildFormResultCollection GenerateForm(string sessionId)
        {
            // Returns the base builder's result collection as is, with no entries added or
            // altered.
            return base.GenerateForm(sessionId);
        }

    }
}
