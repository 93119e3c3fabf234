/*
 * Exposes a native curtain seek bar to shared code. Property setters forward settings to the
 * widget, Progress can also be read back, and three public event fields report touch and progress
 * callbacks. The constructor creates the widget on the current activity, keeps it as this view's
 * underlying Android view and attaches a nested listener that points back at the wrapper, so each
 * native callback becomes one of the wrapper's events. Colors are passed as packed 32-bit ARGB
 * values and unpacked into bytes here.
 */
using Android.Widget;
using Com.Renveto.Widget;
using Java.Lang;
using System;

namespace Shared
{
    /// <summary>
    /// 窗帘的进度条,有停止按钮的
    /// </summary>
    public class CurtainSeekBar : View
    {
        /// <summary>
        /// The getter casts the inherited AndroidView back with as, so it is null if that slot
        /// holds another widget type.
        /// </summary>
        private HDLOACCurtainSeekBar mHDLOACCurtainSeekBar { get { return AndroidView as HDLOACCurtainSeekBar; } set { AndroidView = value; } }

        public CurtainSeekBar()
        {
            // The widget is created first because the listener cannot be registered until it
            // exists.
            mHDLOACCurtainSeekBar = new HDLOACCurtainSeekBar(Application.Activity);
            mOnProgressChangeListener = new OnProgressChangeListener(this);

            mHDLOACCurtainSeekBar.SetOnProgressChangeListener(mOnProgressChangeListener);
        }
        /// <summary>
        /// 进度条代表的单位 比如 伏, 电流, 等
        /// </summary>
        public string ProgressBarUnitSring
        {
            set
            {
                mHDLOACCurtainSeekBar.SetProgressBarUnitSring(value);
            }
        }
        /// <summary>
        /// 进度条最大值
        /// </summary>
        public int MaxValue
        {
            set
            {
                mHDLOACCurtainSeekBar.SetMaxValue(value);
            }
        }
        /// <summary>
        /// 进度条最小值
        /// </summary>
        public int MinValue
        {
            set
            {
                mHDLOACCurtainSeekBar.SetMinValue(value);
            }
        }
        /// <summary>
        /// 进度条的值
        /// </summary>
        public int Progress
        {
            set
            {
                mHDLOACCurtainSeekBar.Progress = value;
            }
            get
            {
                return mHDLOACCurtainSeekBar.Progress;
            }
        }
        /// <summary>
        /// 进度条显示的字体颜色
        /// </summary>
        public uint ProgressTextColor
        {
            set
            {
                // For 0x4000FF00 the shifts give alpha 0x40, red 0, green 0xFF and blue 0, and
                // Color.Argb then takes them in alpha, red, green, blue order.
                byte red = (byte)((value >> 8 * 2) % 256);

                byte green = (byte)((value >> 8 * 1) % 256);

                byte blue = (byte)(value % 256);
                byte alpha = (byte)((value >> 8 * 3) % 256);

                mHDLOACCurtainSeekBar.SetProgressTextColor(Android.Graphics.Color.Argb(alpha, red, green, blue));
            }
        }
        /// <summary>
        /// 进度条显示的字体大小
        /// </summary>
        public int ProgressTextSize
        {
            set
            {
                mHDLOACCurtainSeekBar.SetProgressTextSize(value);
            }
        }
        /// <summary>
        /// 是否允许点击建议不允许，避免弹窗操作的时候会触发
        /// </summary>
        public bool IsClickable
        {
            set
            {
                mHDLOACCurtainSeekBar.SetIsClickable(value);
            }
        }
        /// <summary>
        /// 进度条是否显示数值
        /// </summary>
        public bool IsProgressTextShow
        {
            set
            {
                mHDLOACCurtainSeekBar.SetProgressTextShow(value);
            }
        }
        /// <summary>
        /// 窗帘距离左右两边的间距
        /// </summary>
        public int CurtainPaddingLeftRight
        {
            set
            {
                // One value sets both the left and the right padding.
                mHDLOACCurtainSeekBar.SetCurtainPadding(value);
            }
        }
        /// <summary>
        /// 窗帘距离开始位置的距离
        /// </summary>
        public int CurtainPaddingTop
        {
            set
            {
                mHDLOACCurtainSeekBar.SetCurtainPaddingTop(value);
            }
        }
        /// <summary>
        /// 离线状态
        /// </summary>
        public bool IsOffline
        {
            set
            {
                mHDLOACCurtainSeekBar.SetOffline(value);
            }
        }
        /// <summary>
        /// The sender is the nested listener rather than this wrapper; the start event always
        /// passes true, and the progress and stop events pass the widget's progress at callback
        /// time.
        /// </summary>
        public EventHandler<int> OnProgressChangedEvent;
        public EventHandler<bool> OnStartTrackingTouchEvent;
        public EventHandler<int> OnStopTrackingTouchEvent;

        private OnProgressChangeListener mOnProgressChangeListener;
        /// <summary>
        /// Derives from Java.Lang.Object so Java code can call it through the widget's listener
        /// interface.
        /// </summary>
        public class OnProgressChangeListener : Java.Lang.Object, HDLOACCurtainSeekBar.IOnProgressChangeListener
        {
            CurtainSeekBar _CurtainSeekBar;
            public OnProgressChangeListener(CurtainSeekBar view)
            {
                _CurtainSeekBar = view;
            }

            public void OnProgressChanged(HDLOACCurtainSeekBar p0, int p1, bool p2)
            {
                _CurtainSeekBar.OnProgressChangedEvent?.Invoke(this, p0.Progress);
            }

            public void OnStartTrackingTouch(HDLOACCurtainSeekBar p0)
            {
                _CurtainSeekBar.OnStartTrackingTouchEvent?.Invoke(this, true);
            }

            /// <summary>
            /// Reports the widget's progress as read when the stop callback fires.
            /// </summary>
            public void OnStopTrackingTouch(HDLOACCurtainSeekBar p0)
            {
                _CurtainSeekBar.OnStopTrackingTouchEvent?.Invoke(this, p0.Progress);
            }
        }
    }
}
