/*
 * Keeps a list of shared child views alongside their native views. The constructor makes a
 * FrameLayout, with Application.Activity as its context, the native view. AddChidren sets the
 * child's Parent, adds the child's native view to realViewGroup using its current Width and
 * Height, and records it. After that, the child's Refresh can apply later size changes.
 */
using System.Collections.Generic;
using Android.Widget;

namespace Shared
{
    /// <summary>
    /// A shared view that holds other shared views. Their native views go into realViewGroup,
    /// which is the native group itself unless a subclass names an inner one.
    /// </summary>
    public class ViewGroup : View
    {
        private readonly List<View> mChildren = new List<View>();
        private Android.Views.ViewGroup mRealViewGroup;

        public ViewGroup()
        {
            viewGroup = new FrameLayout(Application.Activity);
        }

        protected Android.Views.ViewGroup viewGroup
        {
            get
            {
                return AndroidView as Android.Views.ViewGroup;
            }
            set
            {
                AndroidView = value;
            }
        }

        protected Android.Views.ViewGroup realViewGroup
        {
            get
            {
                // Falls back to the outer native group while no inner group is set.
                return mRealViewGroup ?? viewGroup;
            }
            set
            {
                mRealViewGroup = value;
            }
        }

        public int ChildrenCount
        {
            get
            {
                return mChildren.Count;
            }
        }

        public View GetChildren(int index)
        {
            // An out-of-range index gives null instead of throwing.
            if (index < 0 || mChildren.Count <= index)
            {
                return null;
            }
            return mChildren[index];
        }

        public void AddChidren(View view)
        {
            view.Parent = this;
            realViewGroup.AddView(view.AndroidView, new Android.Views.ViewGroup.LayoutParams(view.Width, view.Height));
            mChildren.Add(view);
        }
    }
}
