/*
 * Declares P/Invoke signatures and marshalling layouts. Each struct mirrors its Win32 counterpart
 * field by field in declaration order, so reordering or retyping a field breaks the call that
 * fills or reads it. The LSA functions return NTSTATUS values, which are compared with
 * STATUS_SUCCESS and turned into Win32 errors by LsaNtStatusToWinError. The functions declared
 * with SetLastError report failure through false, with the error read from
 * Marshal.GetLastWin32Error. Some functions have overloads that differ only in handle or access
 * type, letting callers pass either safe handles or raw pointers.
 */
using System;
using System.Runtime.InteropServices;
using System.Text;

namespace Galtarix.CEBPM.CPUServer.Core.ScriptSecurity.Native
{
    /// <summary>
    /// The Win32 functions (advapi32, userenv, netapi32, kernel32) and structures the sandbox uses to
    /// log tenant users on, load their profiles, grant LSA rights and start processes as them.
    /// </summary>
    internal static class NativeMethods
    {
        /// <summary>
        /// Passed as an int in the dwLogonType argument of LogonUser.
        /// </summary>
        internal enum LogonType
        {
            Logon32LogonInteractive = 2,
            Logon32LogonBatch = 4
        }

        internal enum LogonProvider
        {
            Logon32ProviderDefault = 0
        }

        internal enum ErrorCode
        {
            /// <summary>
            /// The Win32 error LsaNtStatusToWinError yields when LsaEnumerateAccountRights finds no
            /// rights for the account.
            /// </summary>
            ERROR_FILE_NOT_FOUND = 2,
            /// <summary>
            /// The Win32 error LogonUser sets when the account lacks the right for the requested
            /// logon type.
            /// </summary>
            ERROR_LOGON_TYPE_NOT_GRANTED = 1385
        }

        internal enum SystemErrorCode : uint
        {
            STATUS_SUCCESS = 0
        }

        [Flags]
        internal enum LsaAccessPolicy
        {
            /// <summary>
            /// Combined with OR for the desiredAccess of LsaOpenPolicy; both together give 0x801.
            /// </summary>
            PolicyViewLocalInformation = 0x00000001,
            PolicyLookupNames = 0x00000800
        }

        internal enum SidNameUse
        {
            SidTypeUser = 1
        }

        /// <summary>
        /// Values GetTokenInformation writes for TokenElevationType; Limited is the filtered token
        /// of an elevated administrator under UAC.
        /// </summary>
        internal enum TokenElevationType
        {
            TokenElevationTypeDefault = 1,
            TokenElevationTypeFull = 2,
            TokenElevationTypeLimited = 3
        }

        internal enum TokenInformationClass
        {
            TokenPrivileges = 3,
            TokenElevationType = 18
        }

        [Flags]
        internal enum CreationFlags : uint
        {
            /// <summary>
            /// Needed by CreateProcessAsUser when lpEnvironment holds a block from
            /// CreateEnvironmentBlock, which is Unicode.
            /// </summary>
            UnicodeEnvironment = 0x00000400
        }

        internal static class NerrError
        {
            public const int SUCCESS = 0;
            /// <summary>
            /// Returned by NetLocalGroupAddMembers when the account already belongs to the group.
            /// </summary>
            public const int ERROR_MEMBER_IN_ALIAS = 1378;
        }

        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
        internal struct ProfileInfo
        {
            /// <summary>
            /// Must hold the structure's size in bytes before LoadUserProfile; hProfile is filled
            /// by that call and is what UnloadUserProfile needs.
            /// </summary>
            public int dwSize;
            public int dwFlags;
            public string lpUserName;
            public string lpProfilePath;
            public string lpDefaultPath;
            public string lpServerName;
            public string lpPolicyPath;
            public IntPtr hProfile;
        }

        [StructLayout(LayoutKind.Sequential)]
        internal struct LsaObjectAttributes
        {
            /// <summary>
            /// LsaOpenPolicy uses none of these members and requires the structure zeroed.
            /// </summary>
            public int length;
            public IntPtr rootDirectory;
            public IntPtr objectName;
            public uint attributes;
            public IntPtr securityDescriptor;
            public IntPtr securityQualityOfService;
        }

        [StructLayout(LayoutKind.Sequential)]
        internal struct LsaUnicodeString
        {
            /// <summary>
            /// Length and MaximumLength count bytes, not characters, and exclude any terminating
            /// null.
            /// </summary>
            public ushort Length;
            public ushort MaximumLength;
            public IntPtr Buffer;
        }

        [StructLayout(LayoutKind.Sequential)]
        internal struct LSA_UNICODE_STRING
        {
            /// <summary>
            /// Same layout as LsaUnicodeString; this is the one LSAUS2string reads.
            /// </summary>
            public ushort Length;
            public ushort MaximumLength;
            public IntPtr Buffer;
        }

        [StructLayout(LayoutKind.Sequential)]
        internal struct Luid
        {
            public uint LowPart;
            public int HighPart;
        }

        [StructLayout(LayoutKind.Sequential)]
        internal struct TokenPrivileges
        {
            /// <summary>
            /// Has room for only one privilege; a token with more needs a larger raw buffer, which
            /// the GetTokenInformation overloads accept as an IntPtr.
            /// </summary>
            public uint PrivilegeCount;
            public Luid Luid;
            public uint Attributes;
        }

        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
        internal struct Startupinfo
        {
            /// <summary>
            /// Must hold the structure's size in bytes before CreateProcessAsUser.
            /// </summary>
            public int cb;
            public string lpReserved;
            public string lpDesktop;
            public string lpTitle;
            public int dwX;
            public int dwY;
            public int dwXSize;
            public int dwYSize;
            public int dwXCountChars;
            public int dwYCountChars;
            public int dwFillAttribute;
            public int dwFlags;
            public short wShowWindow;
            public short cbReserved2;
            public IntPtr lpReserved2;
            public IntPtr hStdInput;
            public IntPtr hStdOutput;
            public IntPtr hStdError;
        }

        [StructLayout(LayoutKind.Sequential)]
        internal struct ProcessInformation
        {
            /// <summary>
            /// CreateProcessAsUser opens both handles for the caller; they stay open until passed
            /// to CloseHandle.
            /// </summary>
            public IntPtr hProcess;
            public IntPtr hThread;
            public int dwProcessId;
            public int dwThreadId;
        }

        [StructLayout(LayoutKind.Sequential)]
        internal class SecurityAttributes
        {
            /// <summary>
            /// A class rather than a struct, so null can be passed to CreateProcessAsUser for
            /// default attributes.
            /// </summary>
            public int nLength;
            public IntPtr lpSecurityDescriptor;
            public bool bInheritHandle;
        }

        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
        internal struct LocalgroupMembersInfo3
        {
            /// <summary>
            /// The account in domain\name form, as NetLocalGroupAddMembers reads it at level 3.
            /// </summary>
            public string lgrmi3_domainandname;
        }

        internal static string LSAUS2string(LSA_UNICODE_STRING value)
        {
            // Length is in bytes, so dividing by CharSize (2) gives characters: Length 10 yields
            // five characters, with no terminating null needed.
            return Marshal.PtrToStringUni(value.Buffer, value.Length / UnicodeEncoding.CharSize);
        }

        [DllImport("advapi32.dll", SetLastError = true, CharSet = CharSet.Unicode)]
        internal static extern bool LogonUser(string lpszUsername, string lpszDomain, string lpszPassword, int dwLogonType, int dwLogonProvider, out SafeTokenHandle phToken);

        [DllImport("advapi32.dll", SetLastError = true, CharSet = CharSet.Unicode)]
        internal static extern bool CreateProcessAsUser(SafeTokenHandle hToken, string lpApplicationName, string lpCommandLine, SecurityAttributes lpProcessAttributes, SecurityAttributes lpThreadAttributes, bool bInheritHandles, uint dwCreationFlags, SafeEnvironmentBlockHandle lpEnvironment, string lpCurrentDirectory, ref Startupinfo lpStartupInfo, out ProcessInformation lpProcessInformation);

        [DllImport("userenv.dll", SetLastError = true)]
        internal static extern bool CreateEnvironmentBlock(out SafeEnvironmentBlockHandle lpEnvironment, IntPtr hToken, bool bInherit);

        [DllImport("userenv.dll", SetLastError = true)]
        internal static extern bool DestroyEnvironmentBlock(IntPtr lpEnvironment);

        /// <summary>
        /// Returns an HRESULT rather than a bool; pszProfilePath receives the profile path and
        /// cchProfilePath gives its capacity in characters.
        /// </summary>
        [DllImport("userenv.dll", SetLastError = true, CharSet = CharSet.Unicode)]
        internal static extern int CreateProfile(string pszUserSid, string pszUserName, StringBuilder pszProfilePath, uint cchProfilePath);

        [DllImport("userenv.dll", SetLastError = true, CharSet = CharSet.Unicode)]
        internal static extern bool LoadUserProfile(IntPtr hToken, ref ProfileInfo lpProfileInfo);

        [DllImport("userenv.dll", SetLastError = true)]
        internal static extern bool UnloadUserProfile(IntPtr hToken, IntPtr hProfile);

        [DllImport("kernel32.dll", SetLastError = true)]
        internal static extern bool CloseHandle(IntPtr hObject);

        /// <summary>
        /// A first call with zero length fails and returns in returnLength the bytes a second call
        /// needs.
        /// </summary>
        [DllImport("advapi32.dll", SetLastError = true)]
        internal static extern bool GetTokenInformation(SafeTokenHandle tokenHandle, TokenInformationClass tokenInformationClass, IntPtr tokenInformation, int tokenInformationLength, out int returnLength);

        [DllImport("advapi32.dll", SetLastError = true)]
        internal static extern bool GetTokenInformation(IntPtr tokenHandle, TokenInformationClass tokenInformationClass, IntPtr tokenInformation, int tokenInformationLength, out int returnLength);

        [DllImport("advapi32.dll", SetLastError = true, CharSet = CharSet.Unicode)]
        internal static extern bool LookupPrivilegeName(string lpSystemName, IntPtr lpLuid, StringBuilder lpName, ref int cchName);

        /// <summary>
        /// When psid or domainName is too small the call fails and cbsid and cbdomainLength return
        /// the sizes needed.
        /// </summary>
        [DllImport("advapi32.dll", SetLastError = true, CharSet = CharSet.Unicode)]
        internal static extern bool LookupAccountName(string lpSystemName, string lpAccountName, IntPtr psid, ref int cbsid, StringBuilder domainName, ref int cbdomainLength, ref SidNameUse use);

        [DllImport("advapi32.dll", SetLastError = true, CharSet = CharSet.Unicode)]
        internal static extern uint LsaOpenPolicy(string systemName, ref LsaObjectAttributes objectAttributes, uint desiredAccess, out SafePolicyHandle policyHandle);

        [DllImport("advapi32.dll", SetLastError = true, CharSet = CharSet.Unicode)]
        internal static extern uint LsaOpenPolicy(string systemName, ref LsaObjectAttributes objectAttributes, int desiredAccess, out SafePolicyHandle policyHandle);

        [DllImport("advapi32.dll", SetLastError = true, CharSet = CharSet.Unicode)]
        internal static extern uint LsaOpenPolicy(string systemName, ref LsaObjectAttributes objectAttributes, uint desiredAccess, out IntPtr policyHandle);

        [DllImport("advapi32.dll", SetLastError = true)]
        internal static extern uint LsaAddAccountRights(IntPtr policyHandle, IntPtr accountSid, LsaUnicodeString[] userRights, uint countOfRights);

        /// <summary>
        /// The returned array of LSA_UNICODE_STRING is allocated by LSA and must be freed with
        /// LsaFreeMemory.
        /// </summary>
        [DllImport("advapi32.dll", SetLastError = true)]
        internal static extern uint LsaEnumerateAccountRights(SafePolicyHandle policyHandle, SafeSidHandle accountSid, out IntPtr userRights, out ulong countOfRights);

        [DllImport("advapi32.dll")]
        internal static extern uint LsaClose(IntPtr policyHandle);

        [DllImport("advapi32.dll")]
        internal static extern uint LsaFreeMemory(IntPtr buffer);

        [DllImport("advapi32.dll")]
        internal static extern int LsaNtStatusToWinError(int status);

        [DllImport("advapi32.dll")]
        internal static extern uint LsaNtStatusToWinError(uint status);

        /// <summary>
        /// Reports its result as the return value, so no SetLastError; totalEntries 1 matches the
        /// single struct passed by ref.
        /// </summary>
        [DllImport("netapi32.dll", CharSet = CharSet.Unicode)]
        internal static extern int NetLocalGroupAddMembers(string serverName, string groupName, int level, ref LocalgroupMembersInfo3 buf, int totalEntries);
    }
}
