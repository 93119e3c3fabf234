/*
 * Builds a framework ViewGroup around an Android support DrawerLayout. Width and height changes
 * are pushed to the drawer's native layout parameters once IsCanRefresh allows it. Left-menu
 * content goes in through AddLeftView. OpenLeftMenu and CloseLeftMenu toggle the start-edge drawer
 * and log each call.
 */
using System;
using Android.Support.V4.Widget;
using Android.Views;
using Android.Widget;

namespace Shared
{
    /// <summary>
    /// A side menu where the main content goes into mainFrameLayout and the left drawer is
    /// leftLinearLayout, opened from the start edge.
    /// </summary>
    public class UIDrawerLayout : ViewGroup
    {
        private AndroidDrawerLayout androidDrawerLayout;
        private LinearLayout leftLinearLayout;
        private FrameLayout mainFrameLayout;
        public override int Width
        {
            get
            {
                return base.Width;
            }
            set
            {
                base.Width = value;
                // Until IsCanRefresh is true, only the base value is stored and the native
                // drawer's LayoutParameters are left alone.
                if (!IsCanRefresh)
                {
                    return;
                }
                var layoutParam = androidDrawerLayout.LayoutParameters;
                layoutParam.Width = Width;
                androidDrawerLayout.LayoutParameters = layoutParam;
            }
        }

        public override int Height
        {
            get
            {
                return base.Height;
            }
            set
            {
                base.Height = value;
                if (!IsCanRefresh)
                {
                    return;
                }
                var layoutParam = androidDrawerLayout.LayoutParameters;
                layoutParam.Height = Height;
                androidDrawerLayout.LayoutParameters = layoutParam;
            }
        }

        public UIDrawerLayout()
        {
            androidDrawerLayout = new AndroidDrawerLayout(Application.Activity, this);
            // viewGroup is the outermost native view, while realViewGroup points at the main frame
            // rather than at the drawer.
            viewGroup = androidDrawerLayout;

            leftLinearLayout = new LinearLayout(Application.Activity) { Alpha = 1f };
            mainFrameLayout = new FrameLayout(Application.Activity) { Alpha = 1f };
            realViewGroup = mainFrameLayout;

            DrawerLayout.LayoutParams mainParam = new DrawerLayout.LayoutParams(DrawerLayout.LayoutParams.MatchParent, DrawerLayout.LayoutParams.MatchParent);
            // The main frame is added first and the drawer second, because DrawerLayout expects
            // the content view before drawer views.
            androidDrawerLayout.AddView(mainFrameLayout, mainParam);

            // The drawer takes its width from Application.CurrentWidth and the full parent height.
            DrawerLayout.LayoutParams leftParam = new DrawerLayout.LayoutParams(Application.CurrentWidth, DrawerLayout.LayoutParams.MatchParent);
            leftParam.Gravity = GravityCompat.Start;

            androidDrawerLayout.AddView(leftLinearLayout, leftParam);
        }

        public void OpenLeftMenu()
        {
            // Checks the current state first, so calling this while already open does nothing
            // beyond the log line; CloseLeftMenu does the same for the closed state.
            if (!androidDrawerLayout.IsDrawerOpen(GravityCompat.Start))
            {
                androidDrawerLayout.OpenDrawer(GravityCompat.Start);
            }
            Console.WriteLine("DrawerLayout:OpenLeftMenu");
        }

        public void CloseLeftMenu()
        {
            if (androidDrawerLayout.IsDrawerOpen(GravityCompat.Start))
            {
                androidDrawerLayout.CloseDrawer(GravityCompat.Start);
            }
            Console.WriteLine("DrawerLayout:CloseLeftMenu");
        }


        public void AddLeftView(View view)
        {
            // leftLinearLayout.LayoutParameters are the leftParam given when it was added. The
            // child therefore gets width Application.CurrentWidth and height MatchParent (-1), and
            // the same values are copied to the framework view's Width and Height before it
            // refreshes.
            leftLinearLayout.AddView(view.AndroidView, new Android.Views.ViewGroup.LayoutParams(leftLinearLayout.LayoutParameters.Width, leftLinearLayout.LayoutParameters.Height));
            view.Parent = this;
            view.Width = leftLinearLayout.LayoutParameters.Width;
            view.Height = leftLinearLayout.LayoutParameters.Height;
            view.Refresh();
        }

        /// <summary>
        /// Native DrawerLayout that keeps a reference to the owning framework view and reads the
        /// system touch slop for its context.
        /// </summary>
        private class AndroidDrawerLayout : DrawerLayout
        {
            private View _view;

            private int mTouchSlop
            {
                get
                {
                    return Android.Views.ViewConfiguration.Get(Context).ScaledTouchSlop;
                }
            }

            public AndroidDrawerLayout(Android.Content.Context context, View view) : base(context)
            {
                _view = view;
            }
        }
    }
}
