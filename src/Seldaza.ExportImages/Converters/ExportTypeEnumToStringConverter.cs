/*
 * Turns an export-type enum value into the caption text for a WPF binding. Null input, values of
 * another type and numbers that are not defined enum members all fall back to None, which shows as
 * an empty string. Converting back is not implemented; it always returns null.
 */
using Seldaza.ImageLogic.Enums;
using System;
using System.Globalization;
using System.Windows.Data;

namespace Seldaza.ExportImages.Converters
{
    public class ExportTypeEnumToStringConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var type = ExportTypeEnum.None;
            // Enum.IsDefined stops a cast number such as (ExportTypeEnum)99 from reaching the
            // switch, so it gets the None result rather than a case that matches nothing.
            if (value is ExportTypeEnum && Enum.IsDefined(typeof(ExportTypeEnum), value))
            {
                type = (ExportTypeEnum)value;
            }

            switch (type)
            {
                case ExportTypeEnum.File:
                    return "EXPORT";

                case ExportTypeEnum.Facebook:
                    return "SHARE TO FACEBOOK";

                case ExportTypeEnum.Twitter:
                    return "SHARE TO TWITTER";

                case ExportTypeEnum.Email:
                    return "SHARE TO EMAIL";

                case ExportTypeEnum.None:
                default:
                    return string.Empty;
            }
        }

        /// <summary>
        /// A two-way binding gets null back, so an edited caption cannot set the enum.
        /// </summary>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return null;
        }
    }
}
