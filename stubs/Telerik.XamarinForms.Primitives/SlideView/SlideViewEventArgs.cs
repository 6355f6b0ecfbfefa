// Stand-in for Telerik UI for Xamarin (RadSlideView's SlideView namespace): the arguments of
// SlidingToIndex and SlidedToIndex. The slided arguments are sliding arguments too, so a handler
// written for either event takes both.
using System;

namespace Telerik.XamarinForms.Primitives.SlideView
{
    public class SlideViewSlidingToIndexEventArgs : EventArgs
    {
        public SlideViewSlidingToIndexEventArgs(int index)
        {
            Index = index;
        }

        public int Index { get; }
    }

    public class SlideViewSlidedToIndexEventArgs : SlideViewSlidingToIndexEventArgs
    {
        public SlideViewSlidedToIndexEventArgs(int index)
            : base(index)
        {
        }
    }
}
