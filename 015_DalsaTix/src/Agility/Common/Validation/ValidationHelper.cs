namespace Agility.Common.Validation
{
    using System;
    using System.Globalization;
    using System.Text.RegularExpressions;
    using DalsaTix.Common.ErrorHandling;

    /// <summary>
    /// Checks that a parameter value given as a string holds a value of the expected type before it is used in a statement.
    /// </summary>
    public static class ValidationHelper
    {
        /// <summary>
        /// Returns whether the text is a well-formed e-mail address (see EmailValidator).
        /// </summary>
        public static bool ValidateEmailAddressFormat(string emailAddress)
        {
            return EmailValidator.Validate(emailAddress);
        }

        /// <summary>
        /// Rejects a value that holds any of the illegal characters, naming the argument.
        /// </summary>
        public static void ValidateEscapeCharacters(string argumentName, string value, char[] illegalCharacters)
        {
            if (!string.IsNullOrEmpty(value) && illegalCharacters != null && value.IndexOfAny(illegalCharacters) >= 0)
            {
                throw new ArgumentException(string.Format(CultureInfo.InvariantCulture, "The value of {0} contains one of the characters {1}.", argumentName, new string(illegalCharacters)), argumentName);
            }
        }

        /// <summary>
        /// Rejects a password that the password blacklist beside the program (one password a
        /// line, compared without case) names. Without the file, every password passes.
        /// </summary>
        public static void ValidatePasswordBlacklist(string password)
        {
            string blacklistFile = System.IO.Path.Combine(AppDomain.CurrentDomain.BaseDirectory, DalsaTix.Common.Constants.CommonConstants.PasswordBlacklistFile);
            if (string.IsNullOrEmpty(password) || !System.IO.File.Exists(blacklistFile))
            {
                return;
            }

            foreach (string line in System.IO.File.ReadLines(blacklistFile))
            {
                if (string.Equals(line.Trim(), password, StringComparison.OrdinalIgnoreCase))
                {
                    throw ExceptionHandler.CreateUserException(ErrorCode.InvalidBlacklistPassword, null);
                }
            }
        }

        /// <summary>
        /// Validates a boolean value: true, false, 1 or 0.
        /// </summary>
        public static void ValidateBooleanValue(string value)
        {
            bool result;
            if (!bool.TryParse(value, out result) && value != "0" && value != "1")
            {
                throw InvalidValue(value);
            }
        }

        /// <summary>
        /// Validates a date and time value.
        /// </summary>
        public static void ValidateDateValue(string value)
        {
            DateTime result;
            if (!DateTime.TryParse(value, CultureInfo.InvariantCulture, DateTimeStyles.None, out result) &&
                !DateTime.TryParse(value, CultureInfo.CurrentCulture, DateTimeStyles.None, out result))
            {
                throw InvalidValue(value);
            }
        }

        /// <summary>
        /// Validates a numeric value.
        /// </summary>
        public static void ValidateNumericValue(string value)
        {
            double result;
            if (!double.TryParse(value, NumberStyles.Any, CultureInfo.InvariantCulture, out result))
            {
                throw InvalidValue(value);
            }
        }

        /// <summary>
        /// Validates a binary value written as hexadecimal digits, with or without a leading 0x.
        /// </summary>
        public static void ValidateBinaryValue(string value)
        {
            if (value == null || !Regex.IsMatch(value.Trim(), "^(0[xX])?[0-9a-fA-F]*$"))
            {
                throw InvalidValue(value);
            }
        }

        /// <summary>
        /// Validates a GUID value.
        /// </summary>
        public static void ValidateGUIDValue(string value)
        {
            Guid result;
            if (!Guid.TryParse(value, out result))
            {
                throw InvalidValue(value);
            }
        }

        /// <summary>
        /// Tells whether a value is a GUID.
        /// </summary>
        public static bool IsGuid(string value)
        {
            Guid result;
            return Guid.TryParse(value, out result);
        }

        /// <summary>
        /// Tells whether a value parses as an Int32, such as "123".
        /// </summary>
        public static bool ValidateInt32(string value)
        {
            int result;
            return int.TryParse(value, NumberStyles.Integer, CultureInfo.InvariantCulture, out result);
        }

        /// <summary>
        /// Returns the member of enum T that has the given number; a number that names no member
        /// throws ArgumentOutOfRangeException for the named argument.
        /// </summary>
        public static T ParseEnum<T>(int value, string argumentName) where T : struct
        {
            T result = (T)Enum.ToObject(typeof(T), value);
            if (!Enum.IsDefined(typeof(T), result))
            {
                throw new ArgumentOutOfRangeException(argumentName);
            }

            return result;
        }

        /// <summary>
        /// Tells whether the value holds a wildcard of the work queue filters: "*" (any run of
        /// characters) or "?" (one character).
        /// </summary>
        public static bool DoesStringContainsWildcardCharacters(string value)
        {
            return !string.IsNullOrEmpty(value) && value.IndexOfAny(new[] { '*', '?' }) >= 0;
        }

        /// <summary>
        /// Checks an uploaded file named as an SVG image (by its name's extension) for content that a
        /// browser would run or load (CommonConstants.SvgDisallowed); other files pass unchecked. The
        /// content is read from the bytes, else from the stream, which is rewound afterwards.
        /// </summary>
        public static void ValidateSvgFile(byte[] fileData, System.IO.Stream fileStream, string fileName)
        {
            if (string.IsNullOrEmpty(fileName) || !fileName.EndsWith("." + DalsaTix.Common.Constants.CommonConstants.Svg, StringComparison.OrdinalIgnoreCase))
            {
                return;
            }

            string content = null;
            if (fileData != null)
            {
                content = System.Text.Encoding.UTF8.GetString(fileData);
            }
            else if (fileStream != null && fileStream.CanRead)
            {
                long position = fileStream.CanSeek ? fileStream.Position : 0;
                content = new System.IO.StreamReader(fileStream, System.Text.Encoding.UTF8, true, 4096, true).ReadToEnd();
                if (fileStream.CanSeek)
                {
                    fileStream.Position = position;
                }
            }

            if (content == null)
            {
                return;
            }

            if (content.IndexOf("<svg", StringComparison.OrdinalIgnoreCase) < 0)
            {
                throw ExceptionHandler.CreateUserException(ErrorCode.IncompatibleSvgFile, null, fileName);
            }

            foreach (string disallowed in DalsaTix.Common.Constants.CommonConstants.SvgDisallowed)
            {
                if (content.IndexOf(disallowed, StringComparison.OrdinalIgnoreCase) >= 0)
                {
                    throw ExceptionHandler.CreateUserException(ErrorCode.SvgHasMaliciousContent, null, fileName);
                }
            }
        }

        /// <summary>
        /// Refuses a log-on that carries no password while the server settings disable such
        /// log-ons.
        /// </summary>
        public static void ValidateDisableLogOnWithoutPasswordSetting(bool disableLogOnWithoutPassword)
        {
            if (disableLogOnWithoutPassword)
            {
                throw ExceptionHandler.CreateUserException(ErrorCode.LogOnWithoutPasswordDisabled, null);
            }
        }

        private static ArgumentException InvalidValue(string value)
        {
            return new ArgumentException(ErrorStrings.GetErrorString(ErrorCode.DasParmInvalidType, value), "value");
        }
    }
}
