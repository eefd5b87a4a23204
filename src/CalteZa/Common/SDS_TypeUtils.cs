using System;
using System.ComponentModel;
using System.Reflection;

namespace Common
{
    public static class SDS_TypeUtils
    {
        /// <summary>
        /// The text of the member's Description attribute, else the member name, e.g. "48kHz"
        /// for SampleRate.Rate48 and "RateAll" for SampleRate.RateAll.
        /// </summary>
        public static string GetEnumDescription(Enum value)
        {
            FieldInfo field = value.GetType().GetField(value.ToString());
            DescriptionAttribute description = field == null ? null
                : (DescriptionAttribute)Attribute.GetCustomAttribute(field, typeof(DescriptionAttribute));
            return description != null ? description.Description : value.ToString();
        }
    }
}
