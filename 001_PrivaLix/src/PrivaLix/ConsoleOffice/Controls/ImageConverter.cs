using System;
using System.ComponentModel;
using System.Globalization;
using System.Windows.Media.Imaging;

namespace PrivaLix.ConsoleOffice.Controls
{
    /// <summary>
    /// Turns an icon name (a lower-cased session type) into the image Images/{name}.png built into
    /// the program.
    /// </summary>
    public class ImageConverter : TypeConverter
    {
        public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
        {
            return sourceType == typeof(string) || base.CanConvertFrom(context, sourceType);
        }

        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
        {
            return new BitmapImage(new Uri($"pack://application:,,,/PrivaLix/ConsoleOffice/Images/{value}.png"));
        }
    }
}
