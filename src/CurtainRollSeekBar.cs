/*
 * Wraps a native roll-curtain seek bar behind write-only properties, a readable Progress and three
 * public event fields. Construction creates the widget on the current activity and stores it as
 * this view's underlying Android view. It then attaches a nested listener that holds a back
 * reference to the wrapper, and native callbacks return through that listener as the wrapper's
 * events. Packed 32-bit ARGB colors are split into bytes before they reach the widget, and two
 * extra properties set the curtain's side and top padding.
 */
using Android.Widget;
using Com.Renveto.Widget;
using Java.Lang;
using System;
namespace Shared
{
    /// <summary>
    /// 卷帘的进度条,但是没有停止按钮
    /// </summary>
    public class CurtainRollSeekBar : View
    {
        /// <summary>
        /// Stores the widget in the inherited AndroidView slot and reads it back with an as cast,
        /// which yields null for any other widget type.
        /// </summary>
        private RENVETORollCurtainSeekBar mRENVETORollCurtainSeekBar { get { return AndroidView as RENVETORollCurtainSeekBar; } set { AndroidView = value; } }

        /// <summary>
        /// The listener is attached only after the widget exists, and it is kept in a field so this
        /// wrapper keeps a managed reference to it.
        /// </summary>
        public CurtainRollSeekBar()
        {
            mRENVETORollCurtainSeekBar = new RENVETORollCurtainSeekBar(Application.Activity);
            mOnProgressChangeListener = new OnProgressChangeListener(this);

            mRENVETORollCurtainSeekBar.SetOnProgressChangeListener(mOnProgressChangeListener);
        }
        /// <summary>
        /// 进度条代表的单位 比如 伏, 电流, 等
        /// </summary>
        public string ProgressBarUnitSring
        {
            set
            {
                mRENVETORollCurtainSeekBar.SetProgressBarUnitSring(value);
            }
        }
        /// <summary>
        /// 进度条最大值
        /// </summary>
        public int MaxValue
        {
            set
            {
                mRENVETORollCurtainSeekBar.SetMaxValue(value);
            }
        }
        /// <summary>
        /// 进度条最小值
        /// </summary>
        public int MinValue
        {
            set
            {
                mRENVETORollCurtainSeekBar.SetMinValue(value);
            }
        }
        /// <summary>
        /// 进度条的值
        /// </summary>
        public int Progress
        {
            set
            {
                // Writes and reads go straight to the widget, so the getter also returns positions
                // the user dragged to.
                mRENVETORollCurtainSeekBar.Progress = value;
            }
            get
            {
                return mRENVETORollCurtainSeekBar.Progress;
            }
        }
        /// <summary>
        /// 进度条显示的字体颜色
        /// </summary>
        public uint ProgressTextColor
        {
            set
            {
                // Extracts bytes from 0xAARRGGBB by shifting 16, 8, 0 and 24 bits and keeping the
                // low byte; 0x80FF0000 yields alpha 0x80, red 0xFF, and green and blue 0.
                byte red = (byte)((value >> 8 * 2) % 256);

                byte green = (byte)((value >> 8 * 1) % 256);

                byte blue = (byte)(value % 256);
                byte alpha = (byte)((value >> 8 * 3) % 256);

                mRENVETORollCurtainSeekBar.SetProgressTextColor(Android.Graphics.Color.Argb(alpha, red, green, blue));
            }
        }
        /// <summary>
        /// 进度条显示的字体大小
        /// </summary>
        public int ProgressTextSize
        {
            set
            {
                mRENVETORollCurtainSeekBar.SetProgressTextSize(value);
            }
        }
        /// <summary>
        /// 是否允许点击建议不允许，避免弹窗操作的时候会触发
        /// </summary>
        public bool IsClickable
        {
            set
            {
                mRENVETORollCurtainSeekBar.SetIsClickable(value);
            }
        }
        /// <summary>
        /// 进度条是否显示数值
        /// </summary>
        public bool IsProgressTextShow
        {
            set
            {
                mRENVETORollCurtainSeekBar.SetProgressTextShow(value);
            }
        }
        /// <summary>
        /// 窗帘距离左右两边的间距
        /// </summary>
        public int CurtainPaddingLeftRight
        {
            set
            {
                // The widget's single SetCurtainPadding call receives this value, so one number
                // covers both left and right.
                mRENVETORollCurtainSeekBar.SetCurtainPadding(value);
            }
        }
        /// <summary>
        /// 窗帘距离开始位置的距离
        /// </summary>
        public int CurtainPaddingTop
        {
            set
            {
                mRENVETORollCurtainSeekBar.SetCurtainPaddingTop(value);
            }
        }
        /// <summary>
        /// 离线状态
        /// </summary>
        public bool IsOffline
        {
            set
            {
                mRENVETORollCurtainSeekBar.SetOffline(value);
            }
        }
        /// <summary>
        /// Raised from the listener with the listener as sender; OnStartTrackingTouchEvent always
        /// carries true, and the other two carry the widget's current progress.
        /// </summary>
        public EventHandler<int> OnProgressChangedEvent;
        public EventHandler<bool> OnStartTrackingTouchEvent;
        public EventHandler<int> OnStopTrackingTouchEvent;

        private OnProgressChangeListener mOnProgressChangeListener;
        public class OnProgressChangeListener : Java.Lang.Object, RENVETORollCurtainSeekBar.IOnProgressChangeListener
        {
            CurtainRollSeekBar _CurtainRollSeekBar;
            public OnProgressChangeListener(CurtainRollSeekBar view)
            {
                _CurtainRollSeekBar = view;
            }

            public void OnProgressChanged(RENVETORollCurtainSeekBar p0, int p1, bool p2)
            {
                // Nothing is raised when no handler is attached; the value comes from the widget
                // argument's Progress.
                _CurtainRollSeekBar.OnProgressChangedEvent?.Invoke(this, p0.Progress);
            }

            public void OnStartTrackingTouch(RENVETORollCurtainSeekBar p0)
            {
                _CurtainRollSeekBar.OnStartTrackingTouchEvent?.Invoke(this, true);
            }

            public void OnStopTrackingTouch(RENVETORollCurtainSeekBar p0)
            {
                _CurtainRollSeekBar.OnStopTrackingTouchEvent?.Invoke(this, p0.Progress);
            }
        }
    }
}
