/*
 * Wraps a native arc-shaped seek bar so shared code can configure it through write-only properties
 * and observe it through three public event fields. The constructor creates the native widget on
 * the current activity and stores it as this view's underlying Android view. It then registers a
 * nested listener that keeps a back reference to this wrapper. Native touch and progress callbacks
 * flow through that listener and are raised again as the wrapper's events, while colors arrive as
 * packed 32-bit ARGB integers and are split into bytes before they reach the widget.
 */
using Android.Widget;
using Com.Renveto.Widget;
using Java.Lang;
using System;
namespace Shared
{
    /// <summary>
    /// 弧度比例进度条,可以实现超级大小的进度条
    /// </summary>
    public class ArcScaleSeekBar : View
    {
        /// <summary>
        /// Typed access to the inherited AndroidView slot: the setter stores the widget there, and
        /// the getter casts it back with as, which gives null for any other widget type.
        /// </summary>
        private RENVETOArcScaleSeekBar mRENVETOArcScaleSeekBar { get { return AndroidView as RENVETOArcScaleSeekBar; } set { AndroidView = value; } }

        /// <summary>
        /// The widget has to exist before the listener can be attached to it, and the listener is
        /// kept in a field so this wrapper holds a managed reference to it.
        /// </summary>
        public ArcScaleSeekBar()
        {
            mRENVETOArcScaleSeekBar = new RENVETOArcScaleSeekBar(Application.Activity);
            mOnProgressChangeListener = new OnProgressChangeListener(this);

            mRENVETOArcScaleSeekBar.SetOnProgressChangeListener(mOnProgressChangeListener);
        }
        /// <summary>
        /// 进度条代表的单位 比如 伏, 电流, 等
        /// </summary>
        public string ProgressBarUnitSring
        {
            set
            {
                mRENVETOArcScaleSeekBar.SetProgressBarUnitSring(value);
            }
        }
        /// <summary>
        /// 进度条最大值
        /// </summary>
        public int MaxValue
        {
            set
            {
                // The value is passed through unchanged; this wrapper does no range check against
                // MinValue.
                mRENVETOArcScaleSeekBar.SetMaxValue(value);
            }
        }
        /// <summary>
        /// 进度条最小值
        /// </summary>
        public int MinValue
        {
            set
            {
                mRENVETOArcScaleSeekBar.SetMinValue(value);
            }
        }
        /// <summary>
        /// 进度条的值
        /// </summary>
        public int Progress
        {
            // Progress is the only readable property here; the getter reads the widget directly,
            // so it also reflects positions the user has dragged to.
            set
            {
                mRENVETOArcScaleSeekBar.Progress = value;
            }
            get
            {
                return mRENVETOArcScaleSeekBar.Progress;
            }
        }
        /// <summary>
        /// 进度条显示的字体颜色
        /// </summary>
        public uint ProgressTextColor
        {
            set
            {
                // Unpacks 0xAARRGGBB: each shift brings one byte to the low end and % 256 keeps
                // only that byte, so 0xFF336699 gives red 0x33, green 0x66, blue 0x99 and alpha
                // 0xFF, which Color.Argb takes in alpha-first order.
                byte red = (byte)((value >> 8 * 2) % 256);

                byte green = (byte)((value >> 8 * 1) % 256);

                byte blue = (byte)(value % 256);
                byte alpha = (byte)((value >> 8 * 3) % 256);

                mRENVETOArcScaleSeekBar.SetProgressTextColor(Android.Graphics.Color.Argb(alpha, red, green, blue));
            }
        }
        /// <summary>
        /// 进度条显示的字体大小
        /// </summary>
        public int ProgressTextSize
        {
            set
            {
                mRENVETOArcScaleSeekBar.SetProgressTextSize(value);
            }
        }
        /// <summary>
        /// 是否允许点击建议不允许，避免弹窗操作的时候会触发
        /// </summary>
        public bool IsClickable
        {
            set
            {
                mRENVETOArcScaleSeekBar.SetIsClickable(value);
            }
        }
        /// <summary>
        /// 进度条是否显示数值
        /// </summary>
        public bool IsProgressTextShow
        {
            set
            {
                mRENVETOArcScaleSeekBar.SetProgressTextShow(value);
            }
        }
        /// <summary>
        /// Decodes both packed colors the same way ProgressTextColor does, then sets the start
        /// color before the end color.
        /// </summary>
        public void SetProgressBarColors(uint startColor, uint endColor)
        {
            byte red = (byte)((startColor >> 8 * 2) % 256);

            byte green = (byte)((startColor >> 8 * 1) % 256);

            byte blue = (byte)(startColor % 256);
            byte alpha = (byte)((startColor >> 8 * 3) % 256);

            var android_start_color = Android.Graphics.Color.Argb(alpha, red, green, blue);

            byte red1 = (byte)((endColor >> 8 * 2) % 256);

            byte green1 = (byte)((endColor >> 8 * 1) % 256);

            byte blue1 = (byte)(endColor % 256);
            byte alpha1 = (byte)((endColor >> 8 * 3) % 256);

            var android_end_color =Android.Graphics.Color.Argb(alpha1, red1, green1, blue1);

            mRENVETOArcScaleSeekBar.SetStartColor(android_start_color);
            mRENVETOArcScaleSeekBar.SetEndColor(android_end_color);
        }
        /// <summary>
        /// 离线状态
        /// </summary>
        public bool IsOffline
        {
            set
            {
                mRENVETOArcScaleSeekBar.SetOffline(value);
            }
        }
        /// <summary>
        /// Each is raised with the nested listener, not this wrapper, as sender; they are plain
        /// delegate fields, so any holder can also assign or invoke them directly.
        /// </summary>
        public EventHandler<int> OnProgressChangedEvent;
        public EventHandler<bool> OnStartTrackingTouchEvent;
        public EventHandler<int> OnStopTrackingTouchEvent;

        private OnProgressChangeListener mOnProgressChangeListener;
        public class OnProgressChangeListener : Java.Lang.Object, RENVETOArcScaleSeekBar.IOnProgressChangeListener
        {
            ArcScaleSeekBar _ArcScaleSeekBar;
            public OnProgressChangeListener(ArcScaleSeekBar view)
            {
                _ArcScaleSeekBar = view;
            }
 
            public void OnProgressChanged(RENVETOArcScaleSeekBar p0, int p1, bool p2)
            {
                // The null-conditional call skips raising when no handler is attached; the
                // reported value is read from the widget argument's Progress.
                _ArcScaleSeekBar.OnProgressChangedEvent?.Invoke(this, p0.Progress);
            }

            public void OnStartTrackingTouch(RENVETOArcScaleSeekBar p0)
            {
                // The start event always carries true.
                _ArcScaleSeekBar.OnStartTrackingTouchEvent?.Invoke(this, true);
            }

            public void OnStopTrackingTouch(RENVETOArcScaleSeekBar p0)
            {
                _ArcScaleSeekBar.OnStopTrackingTouchEvent?.Invoke(this, p0.Progress);
            }
        }
    }
}
