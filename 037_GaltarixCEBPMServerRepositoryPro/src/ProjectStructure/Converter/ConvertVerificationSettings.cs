/*
 * Maps capture-model verification settings onto the project's field verification mode. Null
 * settings, or a mode other than ReadOnly, Confirm or BlindDoubleKeying, fall back to NotShown.
 */
using DalsaTix.Core.Model.Capture.Verification;
using DalsaTix.Core.Model.Enumerations;

namespace Galtarix.CEBPM.Server.Repository.ProjectManager.ProjectStructure.Converter
{
   internal static class ConvertVerificationSettings
   {
      public static FieldVerificationMode ToKtm(VerificationSettings verificationSettings)
      {
         // A field with no verification settings is treated as not shown instead of failing.
         if (verificationSettings == null)
            return FieldVerificationMode.NotShown;

         if (verificationSettings.VerificationMode == CaptureFieldVerificationMode.ReadOnly)
            return FieldVerificationMode.ReadOnly;

         if (verificationSettings.VerificationMode == CaptureFieldVerificationMode.Confirm)
            return FieldVerificationMode.Confirm;

         if (verificationSettings.VerificationMode == CaptureFieldVerificationMode.BlindDoubleKeying)
            return FieldVerificationMode.BlindDoubleKeying;

         return FieldVerificationMode.NotShown;
      }
   }
}
