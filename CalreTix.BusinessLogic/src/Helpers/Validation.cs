using System.Text.RegularExpressions;

namespace CalreTix.BusinessLogic.Helpers
{
    /// <summary>
    /// Validation
    /// </summary>
    public struct Validation
    {
        #region Public_Methods

        /// <summary>
        /// Replaces up to the given number of leading characters with asterisks.
        /// </summary>
        /// <param name="input">The input.</param>
        /// <param name="maxLength">The maximum length.</param>
        /// <returns></returns>
        public static string ReplaceUpToNWithAsterisks(string input, int maxLength)
        {
            // Without the Multiline option the ^ anchor matches only at the start of the string,
            // so only the leading characters are replaced.
            var leadingCharacters = new Regex($"^(.{{0,{maxLength}}})");
            // The mask is always maxLength asterisks, even when the input is shorter. For example,
            // ("abcdef", 3) gives "***def", but ("ab", 3) gives "***".
            string mask = new string('*', maxLength);
            return leadingCharacters.Replace(input, mask);
        }

        /// <summary>
        /// Determines whether the name is valid.
        /// </summary>
        /// <param name="name">The name.</param>
        /// <param name="regex">The regex.</param>
        /// <returns></returns>
        public static bool IsValidName(string name, string regex)
        {
            // A blank regex or a blank name counts as valid, so an empty name passes this check.
            // Callers must test for emptiness separately.
            return string.IsNullOrWhiteSpace(regex) || string.IsNullOrWhiteSpace(name) || Regex.Match(name, regex).Success;
        }

        /// <summary>
        /// Determines whether the email is valid.
        /// </summary>
        /// <param name="emailtext">The email text.</param>
        /// <param name="emailValidRegex">The email valid regex.</param>
        /// <returns></returns>
        public static bool IsEmailVaild(string emailtext, string emailValidRegex)
        {
            // The configured regex is used only when both the text and the regex are non-empty. In
            // that case the text is matched untrimmed.
            if (!string.IsNullOrEmpty(emailtext) && !string.IsNullOrEmpty(emailValidRegex))
            {
                return Regex.Match(emailtext, emailValidRegex).Success;
            }

            // Fallback pattern: the text is trimmed before matching, and the address must end in
            // one or more dot-groups of two or three word characters. Null is treated as empty, so
            // it fails.
            return Regex.Match((emailtext ?? string.Empty).Trim(), "^([\\w\\.\\-]+)@([\\w\\.\\-]+)((\\.(\\w){2,3})+)$").Success;
        }

        /// <summary>
        /// Validates a Polish zip code.
        /// </summary>
        /// <param name="zipCode">The zip code.</param>
        /// <returns></returns>
        public static bool PLZipCodeValidation(string zipCode)
        {
            if (string.IsNullOrEmpty(zipCode))
            {
                return false;
            }

            // Accepts exactly two digits, a hyphen and three digits. For example, "12-345" passes,
            // while "12345" and "12 345" fail.
            var polishZipCode = new Regex("^\\d{2}-\\d{3}$");
            if (polishZipCode.IsMatch(zipCode))
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Determines whether the zip code is valid.
        /// </summary>
        /// <param name="zipCode">The zip code.</param>
        /// <param name="country">The country.</param>
        /// <returns></returns>
        public static bool IsZipCodeVaild(string zipCode, string country = null)
        {
            if (string.IsNullOrEmpty(zipCode))
            {
                return false;
            }

            // For "CA" any non-empty value is accepted. The format is not checked.
            if (country == "CA")
            {
                return !string.IsNullOrEmpty(zipCode);
            }

            if (country == "PL")
            {
                return PLZipCodeValidation(zipCode);
            }

            // This default applies to a null country and to any code other than CA or PL. It
            // requires five digits, optionally followed by a hyphen or space and four more digits.
            // For example, "12345" and "12345-6789" pass.
            return Regex.Match(zipCode, "^\\d{5}(?:[-\\s]\\d{4})?$").Success;
        }

        /// <summary>
        /// Checks whether the text is empty.
        /// </summary>
        /// <param name="text">The text.</param>
        /// <returns></returns>
        public static bool EmptyTextValidation(string text)
        {
            // Returns true when the text is empty, which is the reverse of the Is... methods.
            return string.IsNullOrEmpty(text);
        }

        /// <summary>
        /// Determines whether the mobile number is valid.
        /// </summary>
        /// <param name="text">The text.</param>
        /// <param name="phoneNumberValidRegex">The phone number valid regex.</param>
        /// <returns></returns>
        public static bool IsValidMobileNumber(string text, string phoneNumberValidRegex)
        {
            // The text and the regex must both be non-blank. A missing regex makes every number
            // invalid, unlike IsValidName.
            return !string.IsNullOrEmpty(text)
                && !string.IsNullOrWhiteSpace(text)
                && !string.IsNullOrEmpty(phoneNumberValidRegex)
                && !string.IsNullOrWhiteSpace(phoneNumberValidRegex)
                && Regex.Match(text, phoneNumberValidRegex).Success;
        }

        /// <summary>
        /// Determines whether the input is a valid decimal.
        /// </summary>
        /// <param name="input">The input.</param>
        /// <returns></returns>
        public static bool IsValidDecimal(string input)
        {
            // Only a dot is accepted as the separator, with no grouping and no leading plus sign.
            // "-1.5" passes, and "1." and ".5" fail.
            var decimalPattern = new Regex("^-?\\d+(\\.\\d+)?$");
            return decimalPattern.IsMatch(input);
        }

        /// <summary>
        /// Determines whether the input is a valid decimal with a comma separator.
        /// </summary>
        /// <param name="input">The input.</param>
        /// <returns></returns>
        public static bool IsValidDecimalSpanish(string input)
        {
            // This is the comma-separated counterpart: "3,25" passes and "3.25" fails.
            var decimalPattern = new Regex("^-?\\d+(\\,\\d+)?$");
            return decimalPattern.IsMatch(input);
        }

        /// <summary>
        /// Validates a Spanish identity number.
        /// </summary>
        /// <param name="dni">The identity number.</param>
        /// <returns></returns>
        public static bool DniValidation(string dni)
        {
            if (string.IsNullOrEmpty(dni))
            {
                return false;
            }

            // Upper-casing first lets a lower-case prefix or control letter match the pattern
            // below.
            dni = dni.ToUpper();
            if (Regex.Match(dni, "^([XYZ]?[0-9]{5,8}[A-Z])$").Success)
            {
                // A leading X, Y or Z is swapped for the digit 0, 1 or 2 before the remainder is
                // taken. The final character is left out as the control letter.
                string numberPart = dni.Substring(0, dni.Length - 1).Replace('X', '0').Replace('Y', '1').Replace('Z', '2');
                string controlLetter = dni.Substring(dni.Length - 1);
                if (int.TryParse(numberPart, out int number))
                {
                    // The remainder 0 to 22 indexes the letter table. For example, 12345678 % 23 =
                    // 14.
                    number %= 23;
                    if ("TRWAGMYFPDXBNJZSQVHLCKET".Substring(number, 1) != controlLetter)
                    {
                        return false;
                    }

                    return true;
                }

                return false;
            }

            return false;
        }

        /// <summary>
        /// Determines whether the field value matches the regex.
        /// </summary>
        /// <param name="text">The text.</param>
        /// <param name="validRegex">The valid regex.</param>
        /// <returns></returns>
        public static bool IsFieldValueValid(string text, string validRegex)
        {
            // Blank text is always invalid, whatever the regex.
            if (string.IsNullOrEmpty(text) || string.IsNullOrWhiteSpace(text))
            {
                return false;
            }

            // A blank regex makes every value invalid.
            return !string.IsNullOrEmpty(validRegex) && !string.IsNullOrWhiteSpace(validRegex) && Regex.Match(text, validRegex).Success;
        }

        /// <summary>
        /// Determines whether the field value length is valid.
        /// </summary>
        /// <param name="text">The text.</param>
        /// <param name="maxLength">The maximum length.</param>
        /// <returns></returns>
        public static bool IsFieldValueLengthValid(string text, int maxLength)
        {
            // Blank text fails before the length is compared.
            if (string.IsNullOrEmpty(text) || string.IsNullOrWhiteSpace(text))
            {
                return false;
            }

            // The length counts UTF-16 chars and includes any surrounding whitespace.
            return text.Length <= maxLength;
        }

        #endregion Public_Methods
    }
}
