using System.Text.RegularExpressions;

namespace DortaVan.PCL.Helpers
{
    /// <summary>
    /// Format checks of the sign-up and recovery forms. Empty fields are checked by the screens.
    /// </summary>
    public static class ValidatorHelper
    {
        public static bool IsValidName(string name)
        {
            return Regex.IsMatch(name ?? "", @"^[\p{L}][\p{L} .'-]*$");
        }

        /// <summary>
        /// Ten digits, a Mexican number without the country code.
        /// </summary>
        public static bool IsValidPhone(string phone)
        {
            return Regex.IsMatch(phone ?? "", @"^\d{10}$");
        }

        public static bool IsValidEmail(string email)
        {
            return Regex.IsMatch(email ?? "", @"^[^@\s]+@[^@\s]+\.[^@\s]+$");
        }

        /// <summary>
        /// At least six characters, none of them spaces.
        /// </summary>
        public static bool IsValidPassword(string password)
        {
            return Regex.IsMatch(password ?? "", @"^\S{6,}$");
        }
    }
}
