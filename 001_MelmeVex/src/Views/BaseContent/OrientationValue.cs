/*
 * Screen orientation values, with Portrait as 0 and Landscape as 1.
 */
namespace MelmeVex.Views.BaseContent
{
    public enum OrientationValue
    {
        Portrait = 0,
        Landscape = 1,
    }
}
