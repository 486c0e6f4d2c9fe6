namespace DalsaTix.Core.Model.Enumerations
{
    /// <summary>
    /// The primary form factor a form is created with.
    /// </summary>
    public enum FormPrimaryType
    {
        /// <summary>
        /// The form is not bound to a localized primary form.
        /// </summary>
        NonLocalized = 0,
    }
}
