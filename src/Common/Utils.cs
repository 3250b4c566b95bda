using System;
using System.Linq;
using System.Security.Cryptography;
using System.Text;

namespace Common
{
    public static class Utils
    {
        /// <summary>
        /// The power user's name and password, set by the program; while either is empty there is
        /// no power user.
        /// </summary>
        public static string PowerUserName { get; set; }
        public static string PowerUserPassword { get; set; }

        public const int MinPasswordLength = 8;

        public static bool IsPowerUser(string userName, string password)
        {
            if (string.IsNullOrEmpty(PowerUserName) || string.IsNullOrEmpty(PowerUserPassword) || userName == null)
                return false;

            return userName.ToLower() == PowerUserName.ToLower() && password == PowerUserPassword;
        }

        /// <summary>
        /// The hash that is stored in place of a password: SHA-256 of its UTF-8 bytes, in hex.
        /// </summary>
        public static string GetHash(string text)
        {
            using (SHA256 sha = SHA256.Create())
            {
                byte[] hash = sha.ComputeHash(Encoding.UTF8.GetBytes(text ?? string.Empty));
                return string.Concat(hash.Select(b => b.ToString("x2")));
            }
        }

        public static bool IsPasswordMeetsRequirements(string password, out string explanation)
        {
            explanation = string.Format("At least {0} characters, with letters and digits.", MinPasswordLength);
            if (string.IsNullOrEmpty(password) || password.Length < MinPasswordLength)
                return false;

            return password.Any(char.IsLetter) && password.Any(char.IsDigit);
        }

        /// <summary>
        /// The name alone for one repeat, "name (j/n)" otherwise.
        /// </summary>
        public static string GetTestName(string name, int repeats, int repetitionNr)
        {
            return repeats == 1 ? name : string.Format("{0} ({1}/{2})", name, repetitionNr, repeats);
        }

        /// <summary>
        /// The set flags as "E" and their bit numbers, e.g. "E0 E25"; empty when no flag is set.
        /// </summary>
        public static string ErrorFlagsStr(long flags)
        {
            return string.Join(" ", Enumerable.Range(0, 64).Where(bit => (flags & (1L << bit)) != 0).Select(bit => "E" + bit));
        }

        /// <summary>
        /// Passed or Failed; a result that is not evaluated shows "-".
        /// </summary>
        public static string PassedColorStr(bool passed, bool evaluate)
        {
            if (!evaluate)
                return "-";

            return passed ? SharedDatabase.Resources.Strings.Passed : SharedDatabase.Resources.Strings.Failed;
        }
    }
}
