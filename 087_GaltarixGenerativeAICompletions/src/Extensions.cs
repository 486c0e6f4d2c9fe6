/*
 * Lets the type calling ValidateCaller work only when a given class sits at a fixed depth of the
 * call stack. Frame 5 is checked for one type name, then frames 3 and 4 for another. A frame
 * matches only when its method's declaring type has that full name and its assembly has the same
 * public key token as this one. With no match, UnauthorizedAccessException is thrown.
 */
using System;
using System.Diagnostics;
using System.Collections;

namespace Galtarix.GenerativeAI.Completions
{
    public class Extensions
    {
        public static void ValidateCaller()
        {
            bool isValid = false;
            StackTrace stackTrace = new StackTrace(false);
            // Depth counts from ValidateCaller's own frame at 0. Adding or removing a call between
            // it and the expected caller shifts which frame is checked.
            isValid = Validate(stackTrace, 5, "Galtarix.GenerativeAI.ChatImpl");
            if (!isValid)  // Unit testing
            {
                isValid = Validate(stackTrace, 3, "Galtarix.GenerativeAI.Tests.Completions.AiProxyProviderTests");
                if (!isValid)
                {
                    isValid = Validate(stackTrace, 4, "Galtarix.GenerativeAI.Tests.Completions.AiProxyProviderTests");
                }
            }

            if (!isValid)
            {
                throw new UnauthorizedAccessException();
            }
        }

        private static bool Validate(StackTrace stackTrace, int frameIndex, string typeName)
        {
            if (frameIndex >= stackTrace.FrameCount)
            {
                return false;
            }

            StackFrame stackFrame = stackTrace.GetFrame(frameIndex);
            if (stackFrame == null)
            {
                return false;
            }

            var method = stackFrame.GetMethod();
            if (method == null)
            {
                return false;
            }

            var type = method.DeclaringType;
            if (type == null)
            {
                return false;
            }

            if (type.FullName == typeName)
            {
                return ValidateStrongName(type);
            }

            return false;
        }

        /// <summary>
        /// StructuralEqualityComparer compares the token arrays element by element, where array
        /// Equals would compare only references.
        /// </summary>
        private static bool ValidateStrongName(Type type)
        {
            var assemblyName = type.Assembly.GetName();
            var myAssemblyName = typeof(Extensions).Assembly.GetName();

            return StructuralComparisons.StructuralEqualityComparer.Equals(
                assemblyName.GetPublicKeyToken(),
                myAssemblyName.GetPublicKeyToken());
        }
    }
}
