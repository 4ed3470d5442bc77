using System;

namespace DalneLia.CCSystem.Validator
{
    public static class ArgumentValidator
    {
        /// <summary>
        /// Throws ArgumentNullException when value is null.
        /// </summary>
        public static void NotNull(object value, string paramName, string message = "")
        {
            if (value == null)
            {
                throw string.IsNullOrEmpty(message)
                    ? new ArgumentNullException(paramName)
                    : new ArgumentNullException(paramName, message);
            }
        }

        /// <summary>
        /// Throws ArgumentNullException when value is null and ArgumentException when it is empty;
        /// otherwise returns it.
        /// </summary>
        public static string NotNullOrEmpty(string value, string paramName, string message = "")
        {
            NotNull(value, paramName, message);

            if (value.Length == 0)
            {
                throw new ArgumentException(string.IsNullOrEmpty(message) ? "Value cannot be empty." : message, paramName);
            }

            return value;
        }

        /// <summary>
        /// Throws ArgumentException with message when value is not a 32-bit integer.
        /// </summary>
        public static int CastToInt32(string value, string message)
        {
            if (!int.TryParse(value, out var result))
            {
                throw new ArgumentException(message);
            }

            return result;
        }
    }
}
