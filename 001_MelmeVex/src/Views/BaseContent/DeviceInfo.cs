/*
 * Holds the last size passed to SetSize in static properties, so every instance, Instance
 * included, reads the same values and answers size, orientation and tablet questions from them.
 */
using Xamarin.Forms;

namespace MelmeVex.Views.BaseContent
{
    public class DeviceInfo
    {
        public static double Width { get; internal set; }
        public static double Height { get; internal set; }

        /// <summary>
        /// Strictly taller than wide; a square, or a size not yet set (both 0), gives false.
        /// </summary>
        public bool IsOrientationPortrait() { return Height > Width; }
        public static DeviceInfo Instance = new DeviceInfo();

        public void SetSize(double width, double height)
        {
            Width = width;
            Height = height;
        }
        public bool IsTablet()
        {
            // Reads the platform idiom, not the stored size.
            if (Device.Idiom == TargetIdiom.Tablet) { return true; }
            return false;
        }
        public double GetHeight()
        {
            return Height;
        }
        public double GetWidth()
        {
            return Width;
        }
    }
}
