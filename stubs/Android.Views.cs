// Stand-in for the Android host's Android.Views, Android.Views.Animations, Android.Widget,
// Android.Graphics and the support library's Android.Support.V4.Widget (Mono.Android). Views
// keep what they are given; a touch goes through DispatchTouchEvent, OnInterceptTouchEvent,
// the children under the point, then OnTouchEvent. No rendering, no layout engine.
using System.Collections.Generic;
using Android.Content;
using Android.Graphics.Drawables;
using Android.Views.Animations;

namespace Android.Graphics
{
    public struct Color
    {
        private readonly int mArgb;

        private Color(int argb)
        {
            mArgb = argb;
        }

        public byte A
        {
            get { return (byte)(mArgb >> 24); }
        }

        public byte R
        {
            get { return (byte)(mArgb >> 16); }
        }

        public byte G
        {
            get { return (byte)(mArgb >> 8); }
        }

        public byte B
        {
            get { return (byte)mArgb; }
        }

        public static Color Argb(int alpha, int red, int green, int blue)
        {
            return new Color((alpha & 0xFF) << 24 | (red & 0xFF) << 16 | (green & 0xFF) << 8 | (blue & 0xFF));
        }

        public int ToArgb()
        {
            return mArgb;
        }
    }

    public class Bitmap : Java.Lang.Object
    {
        public int Width { get; private set; }

        public int Height { get; private set; }

        public static Bitmap CreateBitmap(int width, int height, Config config)
        {
            // Only the size is kept in this stub; Android also allocates the pixels.
            return new Bitmap { Width = width, Height = height };
        }

        public sealed class Config : Java.Lang.Object
        {
            public static Config Argb8888 { get; } = new Config();
        }
    }

    /// <summary>Draws onto a bitmap; this stand-in renders nothing.</summary>
    public class Canvas : Java.Lang.Object
    {
        public Canvas(Bitmap bitmap)
        {
        }
    }
}

namespace Android.Graphics.Drawables
{
    public class Drawable : Java.Lang.Object
    {
        /// <summary>-1 for a drawable with no size of its own.</summary>
        public virtual int IntrinsicWidth
        {
            get { return -1; }
        }

        public virtual int IntrinsicHeight
        {
            get { return -1; }
        }

        /// <summary>
        /// The bounds are dropped in this stub, unlike Android, which keeps them for Bounds and for
        /// drawing.
        /// </summary>
        public void SetBounds(int left, int top, int right, int bottom)
        {
        }

        public void Draw(Canvas canvas)
        {
        }
    }

    public class BitmapDrawable : Drawable
    {
        public BitmapDrawable(Bitmap bitmap)
        {
            Bitmap = bitmap;
        }

        public Bitmap Bitmap { get; }

        public override int IntrinsicWidth
        {
            get { return Bitmap.Width; }
        }

        public override int IntrinsicHeight
        {
            get { return Bitmap.Height; }
        }
    }

    /// <summary>A launcher icon of two layers (API 26 on), 108 dp square.</summary>
    public class AdaptiveIconDrawable : Drawable
    {
        public override int IntrinsicWidth
        {
            get { return 108; }
        }

        public override int IntrinsicHeight
        {
            get { return 108; }
        }
    }

    public class GradientDrawable : Drawable
    {
        public float CornerRadius { get; private set; }

        public int Color { get; private set; }

        public void SetCornerRadius(float radius)
        {
            CornerRadius = radius;
        }

        public void SetColor(int argb)
        {
            Color = argb;
        }
    }

    public class Icon : Java.Lang.Object
    {
        /// <summary>
        /// The bitmap is ignored in this stub, unlike Android, whose icon keeps it.
        /// </summary>
        public static Icon CreateWithBitmap(Bitmap bitmap)
        {
            return new Icon();
        }
    }
}

namespace Android.Views
{
    public interface IViewParent
    {
        void RequestDisallowInterceptTouchEvent(bool disallowIntercept);
    }

    public enum ViewStates
    {
        Visible = 0,
        Invisible = 4,
        Gone = 8
    }

    [System.Flags]
    public enum GravityFlags
    {
        CenterHorizontal = 1,
        Center = 17
    }

    public enum MotionEventActions
    {
        Down = 0,
        Up = 1,
        Move = 2,
        Cancel = 3
    }

    public class MotionEvent : Java.Lang.Object
    {
        private MotionEvent(MotionEventActions action, float x, float y, float rawX, float rawY)
        {
            Action = action;
            X = x;
            Y = y;
            RawX = rawX;
            RawY = rawY;
        }

        public MotionEventActions Action { get; }

        public float X { get; private set; }

        public float Y { get; private set; }

        public float RawX { get; }

        public float RawY { get; }

        public static MotionEvent Obtain(long downTime, long eventTime, MotionEventActions action, float x, float y, int metaState)
        {
            return new MotionEvent(action, x, y, x, y);
        }

        public static MotionEvent Obtain(MotionEvent other)
        {
            return new MotionEvent(other.Action, other.X, other.Y, other.RawX, other.RawY);
        }

        public void OffsetLocation(float deltaX, float deltaY)
        {
            X += deltaX;
            Y += deltaY;
        }
    }

    public class ViewConfiguration : Java.Lang.Object
    {
        public int ScaledTouchSlop { get; private set; }

        public static ViewConfiguration Get(Context context)
        {
            // The slop is a fixed 8 dp in this stub, where Android reads it from the device's
            // configuration.
            return new ViewConfiguration { ScaledTouchSlop = (int)(8 * context.Resources.DisplayMetrics.Density) };
        }
    }

    public class View : Java.Lang.Object
    {
        public View(Context context)
        {
            Context = context;
        }

        public Context Context { get; }

        public IViewParent Parent { get; internal set; }

        public ViewGroup.LayoutParams LayoutParameters { get; set; }

        public ViewStates Visibility { get; set; }

        public Animation Animation { get; set; }

        public Drawable Background { get; set; }

        public float Alpha { get; set; } = 1f;

        public bool VerticalScrollBarEnabled { get; set; }

        public int ScrollY { get; set; }

        public int Left { get; private set; }

        public int Top { get; private set; }

        public int Right { get; private set; }

        public int Bottom { get; private set; }

        public int Width
        {
            get { return Right - Left; }
        }

        public int Height
        {
            get { return Bottom - Top; }
        }

        /// <summary>Gives the view its frame in its parent.</summary>
        public void Layout(int l, int t, int r, int b)
        {
            Left = l;
            Top = t;
            Right = r;
            Bottom = b;
        }

        /// <summary>
        /// Padding is dropped in this stub, unlike Android, which keeps it for the padding
        /// properties and layout.
        /// </summary>
        public void SetPadding(int left, int top, int right, int bottom)
        {
        }

        public void Invalidate()
        {
        }

        public virtual bool DispatchTouchEvent(MotionEvent e)
        {
            return OnTouchEvent(e);
        }

        public virtual bool OnTouchEvent(MotionEvent e)
        {
            return false;
        }
    }

    public class ViewGroup : View, IViewParent
    {
        private readonly List<View> mChildren = new List<View>();

        public ViewGroup(Context context) : base(context)
        {
        }

        public int ChildCount
        {
            get { return mChildren.Count; }
        }

        public View GetChildAt(int index)
        {
            return index >= 0 && index < mChildren.Count ? mChildren[index] : null;
        }

        public void AddView(View child)
        {
            AddView(child, child.LayoutParameters ?? new LayoutParams(LayoutParams.WrapContent, LayoutParams.WrapContent));
        }

        /// <summary>
        /// No check for a child that already has a parent, unlike Android, which throws
        /// IllegalStateException then.
        /// </summary>
        public void AddView(View child, LayoutParams layoutParams)
        {
            child.LayoutParameters = layoutParams;
            child.Parent = this;
            mChildren.Add(child);
        }

        /// <summary>
        /// Each event is hit-tested anew in this stub, so a Move or Up goes to whatever child is
        /// under it; Android sends the rest of a gesture to the child that took its Down.
        /// </summary>
        public override bool DispatchTouchEvent(MotionEvent e)
        {
            if (!OnInterceptTouchEvent(e))
            {
                // The topmost visible child under the point gets the touch first.
                for (int i = mChildren.Count - 1; i >= 0; i--)
                {
                    var child = mChildren[i];
                    if (child.Visibility == ViewStates.Visible && e.X >= child.Left && e.X < child.Right && e.Y >= child.Top && e.Y < child.Bottom)
                    {
                        var childEvent = MotionEvent.Obtain(e);
                        childEvent.OffsetLocation(-child.Left, -child.Top);
                        if (child.DispatchTouchEvent(childEvent))
                        {
                            return true;
                        }
                    }
                }
            }
            return OnTouchEvent(e);
        }

        public virtual bool OnInterceptTouchEvent(MotionEvent ev)
        {
            return false;
        }

        public virtual void RequestDisallowInterceptTouchEvent(bool disallowIntercept)
        {
            // The request is only passed up in this stub: unlike Android, the group does not
            // record it, so DispatchTouchEvent still calls OnInterceptTouchEvent.
            Parent?.RequestDisallowInterceptTouchEvent(disallowIntercept);
        }

        public class LayoutParams : Java.Lang.Object
        {
            public const int MatchParent = -1;
            public const int WrapContent = -2;

            public LayoutParams(int width, int height)
            {
                Width = width;
                Height = height;
            }

            public int Width { get; set; }

            public int Height { get; set; }
        }

        public class MarginLayoutParams : LayoutParams
        {
            public MarginLayoutParams(int width, int height) : base(width, height)
            {
            }
        }
    }
}

namespace Android.Views.Animations
{
    public enum Dimension
    {
        Absolute = 0,
        RelativeToSelf = 1
    }

    public class Animation : Java.Lang.Object
    {
        public long Duration { get; set; }

        public bool HasStarted { get; private set; }

        public void Reset()
        {
            HasStarted = false;
        }

        /// <summary>
        /// Marks the animation started at once, where Android only sets the start time and reports
        /// it started from its first frame.
        /// </summary>
        public void StartNow()
        {
            HasStarted = true;
        }
    }

    public class ScaleAnimation : Animation
    {
        public ScaleAnimation(float fromX, float toX, float fromY, float toY, Dimension pivotXType, float pivotXValue, Dimension pivotYType, float pivotYValue)
        {
        }
    }
}

namespace Android.Widget
{
    using Android.Views;

    public enum Orientation
    {
        Horizontal = 0,
        Vertical = 1
    }

    public enum ToastLength
    {
        Short = 0,
        Long = 1
    }

    public class Toast : Java.Lang.Object
    {
        private string mText;

        /// <summary>The text of the last toast shown.</summary>
        public static string LastShownText { get; private set; }

        public static Toast MakeText(Context context, string text, ToastLength duration)
        {
            return new Toast { mText = text };
        }

        public void Show()
        {
            LastShownText = mText;
        }
    }

    public class FrameLayout : ViewGroup
    {
        public FrameLayout(Context context) : base(context)
        {
        }
    }

    public class ScrollView : FrameLayout
    {
        public ScrollView(Context context) : base(context)
        {
        }
    }

    public class LinearLayout : ViewGroup
    {
        public LinearLayout(Context context) : base(context)
        {
        }

        public Orientation Orientation { get; set; }

        public GravityFlags Gravity { get; private set; }

        public void SetGravity(GravityFlags gravity)
        {
            Gravity = gravity;
        }

        public new class LayoutParams : MarginLayoutParams
        {
            public LayoutParams(int width, int height) : base(width, height)
            {
            }

            public GravityFlags Gravity { get; set; }
        }
    }

    public class TextView : View
    {
        public TextView(Context context) : base(context)
        {
        }

        public string Text { get; set; }

        public GravityFlags Gravity { get; set; }
    }

    public class ImageView : View
    {
        public ImageView(Context context) : base(context)
        {
        }
    }

    public class ProgressBar : View
    {
        public ProgressBar(Context context) : base(context)
        {
        }
    }
}

namespace Android.Support.V4.Widget
{
    using Android.Views;

    public static class GravityCompat
    {
        public const int Start = 8388611;
    }

    public class DrawerLayout : ViewGroup
    {
        private readonly HashSet<int> mOpenDrawers = new HashSet<int>();

        public DrawerLayout(Context context) : base(context)
        {
        }

        public bool IsDrawerOpen(int gravity)
        {
            return mOpenDrawers.Contains(gravity);
        }

        /// <summary>
        /// No drawer child is looked up in this stub, unlike Android, which throws when none has
        /// this gravity; the set keys on the exact number, so Start and the matching absolute side
        /// count as different drawers.
        /// </summary>
        public void OpenDrawer(int gravity)
        {
            mOpenDrawers.Add(gravity);
        }

        public void CloseDrawer(int gravity)
        {
            mOpenDrawers.Remove(gravity);
        }

        public new class LayoutParams : MarginLayoutParams
        {
            public LayoutParams(int width, int height) : base(width, height)
            {
            }

            public int Gravity { get; set; }
        }
    }
}
