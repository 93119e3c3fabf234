/*
 * Drives the cover flow, drawer and pull-to-refresh wrappers through their native Android views
 * with synthetic touch events and checks what reaches both sides. The constructor launches the
 * host before each test, and every test here builds its pages on Application.Activity, so that
 * order matters. Pager fills the cover field, and NewPanel fills panel and header, which later
 * helpers and assertions read. calls counts runs of the panel's refresh action. Because xUnit
 * creates a new instance for every test, calls starts at zero in each one.
 */
using Android.Graphics.Drawables;
using Android.Support.V4.Widget;
using Android.Views;
using Com.Hdl.Widget.CoverFlowViewPager;
using Shared;
using Xunit;
using static Android.Views.MotionEventActions;
using Group = Android.Views.ViewGroup;
using Native = Android.Views.View;

namespace Tests
{
    public class ViewGroupTests
    {
        UICoverFlowView cover;
        VerticalRefreshScrolViewLayout panel;
        MyLoadingHorizontal header;
        int calls;

        public ViewGroupTests()
        {
            Host.Launch();
        }

        /// <summary>
        /// Wraps a bare native view made on Application.Activity, which the constructor's launch
        /// sets up.
        /// </summary>
        static Shared.View Page()
        {
            return new Shared.View { AndroidView = new Native(Application.Activity) };
        }

        /// <summary>
        /// Down and event times and meta state are all 0, and y defaults to 100, so callers usually
        /// give only x.
        /// </summary>
        static void Touch(Native view, MotionEventActions action, float x, float y = 100)
        {
            view.DispatchTouchEvent(MotionEvent.Obtain(0, 0, action, x, y, 0));
        }

        /// <summary>
        /// The 1080 by 1920 layout puts the touches from Pull inside the panel. The header is the
        /// first child of the panel's first native child, so these casts fail if that tree changes.
        /// </summary>
        void NewPanel()
        {
            panel = new VerticalRefreshScrolViewLayout { BeginHeaderRefreshingAction = () => calls++ };
            panel.AndroidView.Layout(0, 0, 1080, 1920);
            header = (MyLoadingHorizontal)((Group)((Group)panel.AndroidView).GetChildAt(0)).GetChildAt(0);
        }

        /// <summary>
        /// Holds a 200-pixel downward drag from y 100 to y 300. With release false the finger stays
        /// down, so a test can check the ready state before lifting.
        /// </summary>
        void Pull(bool release = true)
        {
            Touch(panel.AndroidView, Down, 100);
            Touch(panel.AndroidView, Move, 100, 300);
            if (release)
            {
                Touch(panel.AndroidView, Up, 100, 300);
            }
        }

        HDLCoverFlowViewPager Pager(params Shared.View[] pages)
        {
            cover = new UICoverFlowView();
            foreach (var page in pages)
            {
                cover.AddChidren(page);
            }
            return (HDLCoverFlowViewPager)cover.AndroidView;
        }

        [Fact]
        public void CoverFlowPagesFollowSwipeTapIndexAndRemoves()
        {
            Shared.View a = Page(), b = Page(), c = Page();
            var pager = Pager(a, b, c);
            int selected = 0, clicked = 0;
            cover.OnSelectChangeEvent = i => selected = i;
            cover.OnCoverFlowViewClickEvent = i => clicked = i;
            Assert.Equal(new[] { a.AndroidView, b.AndroidView, c.AndroidView }, pager.Views);

            // A 1000-wide layout gives the swipe room: moving left from x 600 to x 300 advances to
            // page 1.
            pager.Layout(0, 0, 1000, 500);
            Touch(pager, Down, 600);
            Touch(pager, Up, 300);
            Assert.Equal((1, 1), (selected, cover.PageIndex));
            // Down and Up at the same point count as a tap, which reports the current page, 1.
            Touch(pager, Down, 300);
            Touch(pager, Up, 300);
            Assert.Equal(1, clicked);
            cover.PageIndex = 2;
            Assert.Equal(2, pager.CurrentItem);

            // Pages can be removed by wrapper, by index or all at once, and the native list
            // follows each time.
            cover.Remove(b);
            Assert.Equal(new[] { a.AndroidView, c.AndroidView }, pager.Views);
            cover.RemoveAt(0);
            Assert.Equal(new[] { c.AndroidView }, pager.Views);
            cover.RemoveAll();
            Assert.Empty(pager.Views);
        }

        [Fact]
        public void CoverFlowIgnoresIndicesWithNoPage()
        {
            // With two pages, indices 2 and -1 point at no page, so the selection stays at 1 and
            // both pages remain.
            var pager = Pager(Page(), Page());
            cover.PageIndex = 1;
            cover.PageIndex = 2;
            cover.PageIndex = -1;
            cover.RemoveAt(2);
            cover.RemoveAt(-1);
            Assert.Equal((1, 1, 2), (cover.PageIndex, pager.CurrentItem, pager.Views.Count));
        }

        [Fact]
        public void DrawerHoldsMainAndLeftViewsOpensAndSizes()
        {
            // Width is set before the drawer has a parent and Height after, and both still reach
            // the native layout parameters as 300 by 400.
            var drawer = new UIDrawerLayout { Width = 300 };
            new Shared.ViewGroup().AddChidren(drawer);
            drawer.Height = 400;
            var native = (DrawerLayout)drawer.AndroidView;
            Shared.View main = Page(), left = Page();
            drawer.AddChidren(main);
            drawer.AddLeftView(left);
            // Each view sits inside a container: the main view in child 0 and the left view in
            // child 1.
            Assert.Same(native.GetChildAt(0), main.AndroidView.Parent);
            Assert.Same(native.GetChildAt(1), left.AndroidView.Parent);
            var size = native.LayoutParameters;
            // The left view takes Application.CurrentWidth, not the drawer's 300.
            Assert.Equal((Application.CurrentWidth, 300, 400), (left.AndroidView.LayoutParameters.Width, size.Width, size.Height));

            drawer.OpenLeftMenu();
            Assert.True(native.IsDrawerOpen(GravityCompat.Start));
            drawer.CloseLeftMenu();
            Assert.False(native.IsDrawerOpen(GravityCompat.Start));
        }

        [Fact]
        public void PullAtTopRefreshesOnceUntilEnded()
        {
            NewPanel();
            // box is the header's first child. Its background is the GradientDrawable checked at
            // the end, and its own first child is shown while refreshing.
            var box = (Group)header.GetChildAt(0);
            var content = Page();
            panel.AddChidren(content);
            panel.MHeaderReadyRefreshText = "ready";
            panel.MHeaderRefreshingText = "busy";
            // The content goes beside the header as the second child of the header's parent. The
            // header stays hidden until a pull.
            Assert.Equal((content.AndroidView, ViewStates.Gone), (((Group)header.Parent).GetChildAt(1), header.Visibility));

            Pull(false);
            Assert.Equal((ViewStates.Visible, "ready"), (header.Visibility, header.textView.Text));
            // Lifting the finger switches to the refreshing text, shows the indicator and runs the
            // action once.
            Touch(panel.AndroidView, Up, 100, 300);
            Assert.Equal(("busy", ViewStates.Visible, 1), (header.textView.Text, box.GetChildAt(0).Visibility, calls));

            // Ending the refresh hides the header again, so a later pull can start a second
            // refresh.
            panel.EndHeaderRefreshing();
            Assert.Equal(ViewStates.Gone, header.Visibility);
            Pull();
            Assert.Equal(2, calls);

            header.LoadingBackgroundColor = 0x80112233;
            // 0x80112233 is above int.MaxValue, so the expected value needs an unchecked cast to
            // its negative int form.
            Assert.Equal(unchecked((int)0x80112233), ((GradientDrawable)box.Background).Color);
        }

        [Fact]
        public void PullOrBeginWhileRefreshingDoesNothing()
        {
            NewPanel();
            // The action calls BeginHeaderRefreshing again while a refresh is running. That nested
            // call and the later pull change nothing, so calls stays at 1.
            panel.BeginHeaderRefreshingAction = () =>
            {
                calls++;
                panel.BeginHeaderRefreshing();
            };
            panel.BeginHeaderRefreshing();
            Pull();
            Assert.Equal((1, panel.MHeaderRefreshingText), (calls, header.textView.Text));
        }

        [Fact]
        public void RefreshSwitchedOffStopsPullsAndBegin()
        {
            NewPanel();
            // With IsCanHeaderRefresh off, neither a pull nor a direct begin starts a refresh.
            panel.IsCanHeaderRefresh = false;
            Pull();
            panel.BeginHeaderRefreshing();
            Assert.Equal((false, ViewStates.Gone), (panel.IsHeaderRefreshing, header.Visibility));

            panel.IsCanHeaderRefresh = true;
            // With ScrollEnabled off, a pull does nothing even though refreshing is allowed.
            panel.ScrollEnabled = false;
            Pull();
            Assert.Equal((0, ViewStates.Gone), (calls, header.Visibility));
        }
    }
}
