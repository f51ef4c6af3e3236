using System;
using System.Globalization;
using Xamarin.Forms;

namespace TELROTRA.Controls
{
    /// <summary>
    /// Turns true into false and back, both ways (the paired check boxes of the settings popup).
    /// </summary>
    public class InverseBoolConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return !(value as bool? ?? false);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return !(value as bool? ?? false);
        }
    }
}
