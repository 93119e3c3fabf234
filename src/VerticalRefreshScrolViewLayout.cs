/*
 * Implements pull-to-refresh on a vertical scroll view. The framework layout owns an
 * AndroidRefreshScrolView as viewGroup. Inside it sits a vertical linear layout as realViewGroup,
 * whose first child is the header loading view. A downward drag at the top raises
 * AlreadyToTopAction, which shows the header with the ready text. Lifting the finger afterwards
 * raises AlreadyToTopUpAction, which starts the animation, sets IsHeaderRefreshing and calls
 * BeginHeaderRefreshingAction. The caller ends the cycle with EndHeaderRefreshing, which hides the
 * header and clears the flag.
 */
using System;
using Android.Content;
using Android.Runtime;
using Android.Support.V4.Widget;
using Android.Util;
using Android.Views;
using Android.Views.Animations;
using Android.Widget;

namespace Shared
{
    public class VerticalRefreshScrolViewLayout : ViewGroup
    {
        public Action BeginHeaderRefreshingAction;
        /// <summary>
        /// Header row shown during a pull: first with progress hidden and the ready text, then with
        /// progress shown and the refreshing text.
        /// </summary>
        private MyLoadingHorizontal mHeaderLoadingView;
        private bool _isCanHeaderRefresh;
        private bool _isHeaderRefreshing;
        private string _mHeaderRefreshingText = "正在刷新...";
        private string _mHeaderReadyRefreshText = "松开立即刷新";


        public VerticalRefreshScrolViewLayout()
        {
            // The scroll view is built with a null owner view, so its OnTouchEvent forwards
            // nothing.
            viewGroup = new AndroidRefreshScrolView(Application.Activity, null);
            (viewGroup as AndroidRefreshScrolView).AlreadyToTopAction += () => { ShowHeaderLoadingView(); };
            (viewGroup as AndroidRefreshScrolView).AlreadyToTopUpAction += () => { ShowHeaderAnimationBeginToRefresh(); };

            mHeaderLoadingView = new MyLoadingHorizontal(Application.Activity);
            // Starts Gone, so the header takes no space until a pull at the top.
            HideHeaderLoadingView();

            realViewGroup = new AndroidLinearLayout(Application.Activity, this);
            (realViewGroup as AndroidLinearLayout).Orientation = Android.Widget.Orientation.Vertical;
            // A ScrollView holds a single direct child, so all content goes into this linear
            // layout, with the header at its top.
            viewGroup.AddView(realViewGroup);
            realViewGroup.AddView(mHeaderLoadingView);

            _isCanHeaderRefresh = true;
        }

        public override int Width
        {
            get
            {
                return base.Width;
            }
            set
            {
                base.Width = value;
                if (!IsCanRefresh)
                {
                    return;
                }
                var layoutParam = realViewGroup.LayoutParameters;
                layoutParam.Width = Width;
                realViewGroup.LayoutParameters = layoutParam;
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
                var layoutParam = realViewGroup.LayoutParameters;
                layoutParam.Height = Height;
                realViewGroup.LayoutParameters = layoutParam;
            }
        }


        public bool ScrollEnabled
        {
            get { return (viewGroup as AndroidRefreshScrolView).ScrollEnable; }
            set { (viewGroup as AndroidRefreshScrolView).ScrollEnable = value; }
        }

        /// <summary>
        /// Always false; no deceleration state is tracked.
        /// </summary>
        public bool Decelerating { get { return false; } }

        private void ShowHeaderLoadingView()
        {
            // Returns early while a refresh runs, so repeated Move events during a pull do not
            // reset the header text.
            if (!IsCanHeaderRefresh)
            {
                return;
            }
            if (IsHeaderRefreshing)
            {
                return;
            }

            mHeaderLoadingView.HideProgress();
            SetHeaderLoadingViewText(_mHeaderReadyRefreshText);

            mHeaderLoadingView.Visibility = ViewStates.Visible;
        }

        private void ShowHeaderAnimationBeginToRefresh()
        {
            if (!IsCanHeaderRefresh)
            {
                return;
            }
            // Starts only once: the flag set below blocks later Up events and
            // BeginHeaderRefreshing until EndHeaderRefreshing clears it.
            if (!IsHeaderRefreshing)
            {
                mHeaderLoadingView.ShowProgress();
                SetHeaderLoadingViewText(_mHeaderRefreshingText);

                if (mHeaderLoadingView.Animation == null)
                {
                    // Scales from 1 to 1.2 around the view's centre over 300 ms; it is created
                    // once and restarted on each refresh.
                    mHeaderLoadingView.Animation = new ScaleAnimation(1f, 1.2f, 1f, 1.2f, Android.Views.Animations.Dimension.RelativeToSelf, 0.5f, Android.Views.Animations.Dimension.RelativeToSelf, 0.5f);
                    mHeaderLoadingView.Animation.Duration = 300;
                }
                mHeaderLoadingView.Animation.Reset();
                mHeaderLoadingView.Animation.StartNow();

                IsHeaderRefreshing = true;
                // Callers load data here and must call EndHeaderRefreshing when done; otherwise
                // the header stays visible and no later pull starts a refresh.
                BeginHeaderRefreshingAction?.Invoke();
            }
        }

        private void SetHeaderLoadingViewText(string mes)
        {
            mHeaderLoadingView.textView.Text = mes;
        }

        private void HideHeaderLoadingView()
        {
            mHeaderLoadingView.Visibility = ViewStates.Gone;
        }

        public string MHeaderRefreshingText
        {
            get
            {
                return _mHeaderRefreshingText;
            }
            set
            {
                _mHeaderRefreshingText = value;
            }
        }

        public string MHeaderReadyRefreshText
        {
            get
            {
                return _mHeaderReadyRefreshText;
            }
            set
            {
                _mHeaderReadyRefreshText = value;
            }
        }

        public bool IsCanHeaderRefresh
        {
            get
            {
                return _isCanHeaderRefresh;
            }
            set
            {
                _isCanHeaderRefresh = value;
            }
        }

        public bool IsHeaderRefreshing
        {
            get
            {
                return _isHeaderRefreshing;
            }
            set
            {
                _isHeaderRefreshing = value;
            }
        }

        public void BeginHeaderRefreshing()
        {
            if (!IsCanHeaderRefresh)
            {
                return;
            }
            if (!IsHeaderRefreshing)
            {
                // Runs the same two steps as a user pull, so the header shows and refreshing
                // starts without any touch input.
                ShowHeaderLoadingView();
                ShowHeaderAnimationBeginToRefresh();
            }
        }

        public void EndHeaderRefreshing()
        {
            // Acts only while a refresh is running; a refresh started before IsCanHeaderRefresh
            // was set to false can still be ended.
            if (!IsCanHeaderRefresh && !IsHeaderRefreshing)
            {
                return;
            }
            if (IsHeaderRefreshing)
            {
                HideHeaderLoadingView();
                IsHeaderRefreshing = false;
            }
        }
    }

    /// <summary>
    /// ScrollView that reports edge pulls through actions instead of handling refresh itself, and
    /// coordinates touch interception with its parents.
    /// </summary>
    class AndroidRefreshScrolView : Android.Widget.ScrollView
    {
        public Action AlreadyToTopAction;
        public Action AlreadyToTopUpAction;
        public Action AlreadyToBottomAction;

        public bool ScrollEnable = true;
        private View _view;

        /// <summary>
        /// Set when a downward drag is seen at the top during the current gesture; reset on each
        /// Down.
        /// </summary>
        private bool bAlreadyToTop;
        private float mLastX;
        private float mLastY;

        /// <summary>
        /// Mirrors the last RequestDisallowInterceptTouchEvent value, so OnInterceptTouchEvent can
        /// step aside for children.
        /// </summary>
        private bool disallowIntercept;

        public AndroidRefreshScrolView(Android.Content.Context context, View view) : base(context)
        {
            _view = view;
            VerticalScrollBarEnabled = true;
        }

        public override bool DispatchTouchEvent(MotionEvent e)
        {
            if (e.Action == MotionEventActions.Down)
            {
                // A new gesture clears any disallow flag left over from the previous one.
                RequestDisallowInterceptTouchEvent(false);
            }

            return base.DispatchTouchEvent(e);
        }

        public override bool OnInterceptTouchEvent(MotionEvent ev)
        {
            // When scrolling is disabled, or a child has asked to keep the events, nothing is
            // intercepted here.
            if (!ScrollEnable || disallowIntercept)
            {
                return false;
            }
            switch (ev.Action)
            {
                case MotionEventActions.Down://手指按下屏幕

                    mLastX = ev.RawX;
                    mLastY = ev.RawY;

                    bAlreadyToTop = false;

                    System.Console.WriteLine("MotionEventActions.Down");

                    // Keeps ancestors from taking the gesture at its start; Move may hand it back
                    // to them later.
                    Parent?.RequestDisallowInterceptTouchEvent(true);
                    break;

                case MotionEventActions.Up:  //手指离开屏幕一瞬间

                    Parent?.RequestDisallowInterceptTouchEvent(true);
                    System.Console.WriteLine("MotionEventActions.Up");

                    if (bAlreadyToTop)
                    {
                        AlreadyToTopUpAction?.Invoke();
                        System.Console.WriteLine("AlreadyToTopUpAction");
                    }

                    break;

                case MotionEventActions.Move://手指在屏幕滑动

                    float nowX = ev.RawX;
                    float nowY = ev.RawY;
                    // mLastX and mLastY are set only on Down, so these are totals since the finger
                    // went down, not per-event steps.
                    float movedX = nowX - mLastX;
                    float movedY = nowY - mLastY;

                    System.Console.WriteLine("MotionEventActions.Move");

                    // Mostly vertical drags check the edges; mostly horizontal drags over 4 px let
                    // the parent intercept.
                    if (System.Math.Abs(movedX) < System.Math.Abs(movedY))
                    {
                        // A downward drag while ScrollY is 0 counts as a pull at the top.
                        // AlreadyToTopAction fires on every such Move, and returning false leaves
                        // the events with the children.
                        if (movedY > 0 && (ScrollY == 0))
                        {
                            bAlreadyToTop = true;

                            AlreadyToTopAction?.Invoke();

                            Parent?.RequestDisallowInterceptTouchEvent(false);
                            return false;
                        }



                        ////获取子View的高度
                        int contentViewHeight = 0;

                        if (0 < ChildCount)
                        {
                            contentViewHeight = GetChildAt(ChildCount - 1).Bottom;
                        }

                        // Visible remainder of the content: with the last child's Bottom at 1500,
                        // ScrollY 500 and Height 1000, realHeight is 1000, so an upward drag
                        // counts as reaching the bottom.
                        int realHeight = contentViewHeight - ScrollY;

                        if (movedY < 0 && realHeight == Height)
                        {
                            AlreadyToBottomAction?.Invoke();

                            Parent?.RequestDisallowInterceptTouchEvent(false);
                            return false;
                        }
                    }
                    else if (4f < System.Math.Abs(movedX))
                    {
                        Parent?.RequestDisallowInterceptTouchEvent(false);
                    }
                    break;

            }

            return base.OnInterceptTouchEvent(ev);
        }

        public override bool OnTouchEvent(MotionEvent e)
        {
            _view?.TouchEvent(e);

            // Always reports the event as handled, so the view keeps receiving the rest of the
            // gesture.
            base.OnTouchEvent(e);

            return true;
        }

        public override void RequestDisallowInterceptTouchEvent(bool disallowIntercept)
        {
            this.disallowIntercept = disallowIntercept;
            base.RequestDisallowInterceptTouchEvent(disallowIntercept);
            // Also passes the request up the parent chain explicitly.
            Parent?.RequestDisallowInterceptTouchEvent(disallowIntercept);
        }
    }
}
