/*
 * A text value with its modify date; two instances are equal when both strings match, null
 * matching null.
 */
using System;

namespace IxmeNix.Kernel.WebAPI.V2
{
    public class LanguageInfo
    {
        public string ModifyDate { get; set; }
        public string Value { get; set; }

        public override bool Equals(Object obj)
        {
            var other = obj as LanguageInfo;
            return other != null && ModifyDate == other.ModifyDate && Value == other.Value;
        }
    }
}
