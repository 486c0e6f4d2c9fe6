namespace Galtarix.CEBPM.CPUServer.Core.ScriptSecurity
{
    using Common.Diagnostics;
    using Native;

    using System;
    using System.Diagnostics.CodeAnalysis;
    using System.Runtime.InteropServices;
    using System.Security.Principal;

    /// <summary>
    /// Represents a user logon session
    /// </summary>
    internal class LoggedOnUser : IDisposable
    {
        private static readonly Logger Logger = Logger.GetAssemblyLogger<LoggedOnUser>();

        private readonly SafeTokenHandle _userToken;
        private readonly NativeMethods.ProfileInfo _userProfile;
        private bool _disposed;

        /// <summary>
        /// Initializes a new instance of the <see cref="LoggedOnUser"/> class.
        /// </summary>
        /// <param name="userToken">The user's token metadata.</param>
        /// <param name="userProfile">The user's profile reference.</param>
        public LoggedOnUser(SafeTokenHandle userToken, NativeMethods.ProfileInfo userProfile)
        {
            _userToken = userToken;
            _userProfile = userProfile;
        }

        /// <summary>
        /// Gets the user's token.
        /// </summary>
        public SafeTokenHandle UserToken
        {
            get { return _userToken; }
        }

        /// <summary>
        /// Gets the user's profile data.
        /// </summary>
        public NativeMethods.ProfileInfo UserProfile
        {
            get { return _userProfile; }
        }

        /// <summary>
        /// Standard <see cref="IDisposable"/> implementation.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Releases unmanaged and - optionally - managed resources.
        /// </summary>
        /// <param name="disposing"><c>true</c> to release both managed and unmanaged resources; <c>false</c> to releaseonly unmanaged resources.</param>
        protected void Dispose(bool disposing)
        {
            if (!_disposed)
            {
                if (disposing)
                {
                    UnloadProfile();
                    ReleaseLogonSession();
                }

                _disposed = true;
            }
        }

        /// <summary>
        /// Releases resources bound to the user profile.
        /// </summary>
        [SuppressMessage(
            "Microsoft.Design",
            "CA1031:DoNotCatchGeneralExceptionTypes",
            Justification = "Nowhere to report except for log")]
        private void UnloadProfile()
        {
            try
            {
                NativeMethods.UnloadUserProfile(_userToken.DangerousGetHandle(), _userProfile.hProfile);
            }
            catch (SEHException ex)
            {
                Logger.LogWarning(
                    "Unable to unload user profile. SEHException (ErrorCode = {0}): {1}",
                    ex.ErrorCode,
                    ex.Message);
            }
            catch (Exception ex)
            {
                Logger.LogWarning("Unable to unload user profile: {0}", ex.Message);
            }
        }

        /// <summary>
        /// Release resources bound to the user's logon session.
        /// </summary>
        [SuppressMessage(
            "Microsoft.Design",
            "CA1031:DoNotCatchGeneralExceptionTypes",
            Justification = "Nowhere to report except for log")]
        private void ReleaseLogonSession()
        {
            try
            {
                _userToken.Dispose();
            }
            catch (Exception ex)
            {
                Logger.LogWarning("Unable to dispose user token: {0}", ex.Message);
            }
        }
    }
}
