/*
 * Base page that notices size changes, records each new size in the shared DeviceInfo and lets
 * subclasses react through OnOrientationChanged, which it calls with landscape or portrait.
 */
using MelmeVex.Views.BaseContent;
using Xamarin.Forms;

namespace MelmeVex.Views.BaseContent
{
    public class BaseContentPage : ContentPage
    {
        private double _width;
        private double _height;

        /// <summary>
        /// Empty here for subclasses to override; called only when the size differs from the last
        /// one seen.
        /// </summary>
        protected virtual void OnOrientationChanged(OrientationValue newOrientation)
        {
        }

        protected override void OnSizeAllocated(double width, double height)
        {
            base.OnSizeAllocated(width, height);

            // Repeated layout passes with the same size are filtered out here. The fields start at
            // 0, so the first non-zero size always passes.
            if (width != _width || height != _height)
            {
                _width = width;
                _height = height;
                DeviceInfo.Instance.SetSize(width, height);
                // Landscape only when strictly wider, e.g. 800×600; a square 600×600 counts as
                // portrait.
                OnOrientationChanged(width > height ? OrientationValue.Landscape : OrientationValue.Portrait);
            }
        }

        public void OnAnimationStarted(bool isPopAnimation)
        {
        }

        public void OnAnimationFinished(bool isPopAnimation)
        {
        }
    }
}
