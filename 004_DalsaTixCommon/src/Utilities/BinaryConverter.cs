using System;
using System.Globalization;
using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace DalsaTix.Common.Utilities
{
    /// <summary>
    /// Converts the platform's ids between their string form (32 upper-case hex digits, the
    /// binary value written out without "0x") and the 16-byte binary form the database keeps,
    /// and makes new ids.
    /// </summary>
    public static class BinaryConverter
    {
        public static byte[] ConvertStringToByte(this string value)
        {
            if (string.IsNullOrEmpty(value))
            {
                return null;
            }

            return ConvertHexStringToByteArray(value);
        }

        public static string ConvertByteToString(this byte[] value)
        {
            if (value == null)
            {
                return null;
            }

            return ConvertByteToHexString(value);
        }

        public static string ConvertByteToHexString(byte[] value)
        {
            StringBuilder hex = new StringBuilder(value.Length * 2);
            foreach (byte b in value)
            {
                hex.Append(b.ToString("X2", CultureInfo.InvariantCulture));
            }

            return hex.ToString();
        }

        /// <summary>
        /// Reads hex digits, two to a byte; a leading "0x" is skipped.
        /// </summary>
        public static byte[] ConvertHexStringToByteArray(string hexString)
        {
            if (hexString.StartsWith("0x", StringComparison.OrdinalIgnoreCase))
            {
                hexString = hexString.Substring(2);
            }

            if (hexString.Length % 2 != 0)
            {
                throw new FormatException("A hex string needs an even number of digits: " + hexString);
            }

            byte[] bytes = new byte[hexString.Length / 2];
            for (int i = 0; i < bytes.Length; i++)
            {
                bytes[i] = byte.Parse(hexString.Substring(i * 2, 2), NumberStyles.HexNumber, CultureInfo.InvariantCulture);
            }

            return bytes;
        }

        public static string GenerateGuid()
        {
            return Guid.NewGuid().ToString("N").ToUpperInvariant();
        }

        /// <summary>
        /// An id from a cryptographic random source, for ids that must not be guessed (sessions).
        /// </summary>
        public static string GenerateRandomGuid()
        {
            byte[] bytes = new byte[16];
            using (RandomNumberGenerator random = RandomNumberGenerator.Create())
            {
                random.GetBytes(bytes);
            }

            return ConvertByteToHexString(bytes);
        }

        /// <summary>
        /// An id whose last six bytes are the current time, so ids made one after another sort
        /// together in the database's binary order of unique identifiers.
        /// </summary>
        public static string GenerateSequentialGuid()
        {
            byte[] bytes = Guid.NewGuid().ToByteArray();
            byte[] time = BitConverter.GetBytes(DateTime.UtcNow.Ticks / TimeSpan.TicksPerMillisecond);
            if (BitConverter.IsLittleEndian)
            {
                Array.Reverse(time);
            }

            Array.Copy(time, 2, bytes, 10, 6);
            return ConvertByteToHexString(bytes);
        }

        /// <summary>
        /// The Guid a text stands for: the text read as a Guid when it is one, else a Guid made
        /// from the text's hash, so equal texts always give equal Guids.
        /// </summary>
        public static Guid GenerateGuidForString(string value)
        {
            Guid guid;
            if (Guid.TryParse(value, out guid))
            {
                return guid;
            }

            using (MD5 md5 = MD5.Create())
            {
                return new Guid(md5.ComputeHash(Encoding.UTF8.GetBytes(value ?? string.Empty)));
            }
        }

        public static bool IsValidGuid(string value)
        {
            Guid guid;
            return !string.IsNullOrEmpty(value) && Guid.TryParse(value, out guid);
        }

        public static bool IsByteArray(object value)
        {
            return value is byte[];
        }

        public static string ConvertStreamToBase64String(Stream stream)
        {
            if (stream.CanSeek)
            {
                stream.Position = 0;
            }

            using (MemoryStream memoryStream = new MemoryStream())
            {
                stream.CopyTo(memoryStream);
                return Convert.ToBase64String(memoryStream.ToArray());
            }
        }
    }
}
