using Android.Views;

namespace Shared
{
    /// <summary>
    /// The base of every shared view: it wraps a native view and keeps the size it is given.
    /// </summary>
    public class View
    {
        private int mWidth = Android.Views.ViewGroup.LayoutParams.MatchParent;
        private int mHeight = Android.Views.ViewGroup.LayoutParams.MatchParent;

        public Android.Views.View AndroidView { get; set; }

        public ViewGroup Parent { get; set; }

        public virtual int Width
        {
            get
            {
                return mWidth;
            }
            set
            {
                mWidth = value;
                Refresh();
            }
        }

        public virtual int Height
        {
            get
            {
                return mHeight;
            }
            set
            {
                mHeight = value;
                Refresh();
            }
        }

        /// <summary>
        /// True once the view sits in a parent, so its native layout params exist.
        /// </summary>
        public bool IsCanRefresh
        {
            get
            {
                return Parent != null;
            }
        }

        /// <summary>
        /// Applies Width and Height to the native layout params.
        /// </summary>
        public void Refresh()
        {
            if (!IsCanRefresh || AndroidView == null)
            {
                return;
            }
            var layoutParams = AndroidView.LayoutParameters ?? new Android.Views.ViewGroup.LayoutParams(Width, Height);
            layoutParams.Width = Width;
            layoutParams.Height = Height;
            AndroidView.LayoutParameters = layoutParams;
        }

        /// <summary>
        /// The hook a native view calls with a touch.
        /// </summary>
        public virtual void TouchEvent(MotionEvent e)
        {
        }
    }
}
