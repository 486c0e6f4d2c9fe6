namespace Galtarix.CEBPM.DataLayer.Api
{
    /// <summary>
    /// How a field takes part in verification.
    /// </summary>
    public enum FieldVerificationMode
    {
        /// <summary>The field is verified as part of the normal validation.</summary>
        Automatic = 0,

        /// <summary>The field is verified only by a user in verification.</summary>
        ManualVerificationOnly = 1,

        /// <summary>The field is shown but not verified in verification.</summary>
        ReadOnlyForVerification = 2,

        /// <summary>The field is shown only in verification.</summary>
        VerificationOnly = 3
    }
}
