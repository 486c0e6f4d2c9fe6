/*
 * Checks that an assembly's strong-name public key token matches one fixed token, and throws a
 * user exception when it does not. ValidateCallingAssembly turns the fixed hex token into bytes
 * and passes it, with the assembly, to IsAssemblyNameAndPublicKeyTokenValid. That helper rejects
 * an assembly with no token and otherwise compares the bytes one by one through
 * ValidatePublicKeyTokenBytes. Only the token is compared, and the public method either returns
 * true or throws.
 */
using DalsaTix.Common;
using DalsaTix.Common.ErrorHandling;
using DalsaTix.Common.Security;
using System.Reflection;

namespace Activity.Server.Core.AIProxy
{
    public static class AssemblyChecker
    {

        #region Methods (1) 

        // Public Methods (1) 

        public static bool ValidateCallingAssembly(Assembly callingAssembly)
        {
            var publicKeyToken = "d86c87abe4a71948";
            var publicKeyTokenBytes = CryptoHelper.ConvertHexStringToByteArray(publicKeyToken);
            if (!IsAssemblyNameAndPublicKeyTokenValid(callingAssembly, publicKeyTokenBytes))
            {
                throw ExceptionHandler.CreateUserException(ErrorCode.InvalidAssembly, null);
            }

            return true;
        }

        #endregion Methods 

        #region Helpers (2) 

        // Helpers (2) 

        static bool IsAssemblyNameAndPublicKeyTokenValid(Assembly assemblyToCheck, byte[] expectedPublicKeyTokenBytes)
        {
            // An assembly without a strong name yields no token, so it is rejected here.
            var publicKeyToken = assemblyToCheck.GetName().GetPublicKeyToken();
            if (publicKeyToken == null || publicKeyToken.Length == 0)
            {
                return false;
            }

            return ValidatePublicKeyTokenBytes(publicKeyToken, expectedPublicKeyTokenBytes);
        }

        static bool ValidatePublicKeyTokenBytes(byte[] left, byte[] right)
        {
            // A length mismatch fails at once, which also keeps the loop from indexing past the
            // end of right.
            if (left.Length != right.Length)
            {
                return false;
            }

            for (var i = 0; i < left.Length; i++)
            {
                if (left[i] != right[i])
                {
                    return false;
                }
            }

            return true;
        }

        #endregion Helpers 
    }
}
