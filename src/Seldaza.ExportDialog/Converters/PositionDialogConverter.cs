using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace Seldaza.ExportDialog.Converters
{
    /// <summary>
    /// Places the popup 220 units left of the bound width's midpoint and 43 from the top; a width
    /// of 1000 gives a left margin of 280.
    /// </summary>
    public class PositionDialogConverter : IValueConverter
    {
        //Converter for new position of popup window in EXPORT dialog on PREVIEW page
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Value must be a boxed double; any other type makes the cast throw.
            return new Thickness((double)value / 2 - 220, 43, 0, 0);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
