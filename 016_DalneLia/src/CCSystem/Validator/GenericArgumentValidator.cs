using System;

namespace DalneLia.CCSystem.Validator
{
    public static class GenericArgumentValidator<TEnum> where TEnum : struct, Enum
    {
        /// <summary>
        /// The member named (or numbered) by value, or defaultValue when value names no member.
        /// </summary>
        public static TEnum CastToEnumWithDefault(string value, TEnum defaultValue, bool ignoreCase)
        {
            return TryCast(value, ignoreCase, out var result) ? result : defaultValue;
        }

        /// <summary>
        /// Throws ArgumentException with message when value names no member.
        /// </summary>
        public static TEnum CastToEnum(string value, string message, bool ignoreCase)
        {
            if (!TryCast(value, ignoreCase, out var result))
            {
                throw new ArgumentException(string.IsNullOrEmpty(message)
                    ? $"'{value}' is not a value of {typeof(TEnum).Name}."
                    : message);
            }

            return result;
        }

        /// <summary>
        /// Enum.TryParse also takes any number; only numbers of defined members count here.
        /// </summary>
        private static bool TryCast(string value, bool ignoreCase, out TEnum result)
        {
            return Enum.TryParse(value, ignoreCase, out result) && Enum.IsDefined(typeof(TEnum), result);
        }
    }
}
