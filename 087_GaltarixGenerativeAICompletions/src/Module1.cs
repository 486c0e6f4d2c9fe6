/*
 * Computes Base64 buffer sizes, allocates an unmanaged output buffer for encoding, and resolves
 * three named assemblies from the directory of the executing assembly. EncodeBase64 sizes its
 * buffer with the same rounding as Base64EncodedLength, allocates it through the C runtime's
 * malloc, and hands input and buffer to ddw. ResolveEncryptionAssembly has the signature of an
 * AppDomain.AssemblyResolve handler.
 */
using System;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Security;

internal partial class Module1
{
    /// <summary>
    /// Memory from this import is unmanaged and is not reclaimed by the garbage collector.
    /// </summary>
    [DllImport("msvcrt.dll", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity()]
    internal static extern unsafe void* malloc(ulong size);

    internal static unsafe sbyte* EncodeBase64(void* buf, ulong size)
    {
        ulong encodedLength;
        if (size > 0ul)
        {
            // Rounds up to whole 3-byte groups of 4 characters each: size 4 gives ((3 / 3) + 1) *
            // 4 = 8.
            encodedLength = ((size - 1ul) / 3ul + 1ul) * 4ul;
        }
        else
        {
            encodedLength = 0ul;
        }
        // The allocation is one byte larger than the encoded length, so a 4-byte input gets 9
        // bytes.
        sbyte* output = (sbyte*)malloc(encodedLength + 1ul);
        ddw(buf, size, output);
        return output;
    }

    internal static ulong Base64EncodedLength(ulong length)
    {
        ulong result;
        if (length > 0ul)
        {
            result = ((length - 1ul) / 3ul + 1ul) * 4ul;
        }
        else
        {
            result = 0ul;
        }
        return result;
    }

    internal static ulong Base64DecodedLength(ulong length)
    {
        // Drops any partial 4-character group and does not subtract padding: length 10 gives 2 * 3
        // = 6, and a padded input of 8 gives 6 even when only 4 bytes decode.
        return (length >> 2) * 3ul;
    }

    internal static Assembly ResolveEncryptionAssembly(object sender, ResolveEventArgs args)
    {
        string filename = System.IO.Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
        // Keeps only the simple name before the first comma, so version, culture and key token are
        // ignored.
        string infoFile = args.Name.Split(',')[0];

        string filePath;
        string error;

        // Each recognised name loads name.dll from that directory or throws if the file is absent;
        // any other name returns null, leaving it unresolved by this handler.
        if (infoFile == "Tungsten.Transformation.Encryption")
        {
            filePath = System.IO.Path.Combine(filename, infoFile + ".dll");
            if (System.IO.File.Exists(filePath))
                return Assembly.LoadFile(filePath);

            error = " sender: " + sender;
            throw new Exception("FendeDor::Encryption::EncryptedEntity - Assembly loader - File not found: " + filePath + error);
        }
        if (infoFile == "BouncyCastle.Cryptography")
        {
            filePath = System.IO.Path.Combine(filename, infoFile + ".dll");
            if (System.IO.File.Exists(filePath))
                return Assembly.LoadFile(filePath);

            error = " sender: " + sender;
            throw new Exception("FendeDor::Encryption::EncryptedEntity - Assembly loader - File not found: " + filePath + error);
        }
        if (infoFile == "FendeDor.Encryption")
        {
            filePath = System.IO.Path.Combine(filename, infoFile + ".dll");
            if (System.IO.File.Exists(filePath))
                return Assembly.LoadFile(filePath);

            error = " sender: " + sender;
            throw new Exception("FendeDor::Encryption::EncryptedEntity - Assembly loader - File not found: " + filePath + error);
        }
        return null;
    }
}
