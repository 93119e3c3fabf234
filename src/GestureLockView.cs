/*
 * Wraps a Java gesture-lock widget as a framework View, stored as AndroidView, and relays finished
 * gestures to OnLockVerifyEvent through a Java listener. Colours are given as 0xAARRGGBB integers
 * and split into bytes before they reach the widget.
 */
using System;
using Android.Views;

namespace Shared
{
    public class GestureLockView : View
    {
        /// <summary>
        /// Receives the selected point string and the number of selected points when a gesture
        /// ends.
        /// </summary>
        public Action<string, int> OnLockVerifyEvent;
        private OnLockVerifyListener mOnLockVerifyListener;

        private Com.Hdl.Widget.Gesturelock.GestureLockView mHDLGestureLockView
        {
            get
            {
                return AndroidView as Com.Hdl.Widget.Gesturelock.GestureLockView;
            }
            set
            {
                AndroidView = value;
            }
        }

        public GestureLockView()
        {
            this.mHDLGestureLockView = new Com.Hdl.Widget.Gesturelock.GestureLockView(Application.Activity);
            this.mOnLockVerifyListener = new OnLockVerifyListener(this);
            this.mHDLGestureLockView.SetOnLockVerifyListener(this.mOnLockVerifyListener);
        }

        public void setinvalidate()
        {
            // Forces the native widget to redraw.
            this.mHDLGestureLockView.Invalidate();
        }

        public uint LockViewCorrectColor
        {
            set
            {
                // Splits 0xAARRGGBB into bytes: for 0xFF336699 this gives r = 0x33, g = 0x66, b =
                // 0x99 and alpha = 0xFF. The same colour is used for both matched and touched
                // paths.
                byte r = (byte)((value / 256 / 256) % 256);
                byte g = (byte)((value / 256) % 256);
                byte b = (byte)(value % 256);
                byte alpha = (byte)((value / 256 / 256 / 256) % 256);

                this.mHDLGestureLockView.SetMatchedPathColor(Android.Graphics.Color.Argb(alpha, r, g, b));
                this.mHDLGestureLockView.SetTouchedPathColor(Android.Graphics.Color.Argb(alpha, r, g, b));
            }
        }

        /// <summary>
        /// Error colour, split into bytes the same way, applied only to the unmatched path.
        /// </summary>
        public uint LockViewErrorColor
        {
            set
            {
                byte r = (byte)((value / 256 / 256) % 256);
                byte g = (byte)((value / 256) % 256);
                byte b = (byte)(value % 256);
                byte alpha = (byte)((value / 256 / 256 / 256) % 256);
                this.mHDLGestureLockView.SetUnmatchedPathColor(Android.Graphics.Color.Argb(alpha, r, g, b));
            }
        }

        /// <summary>
        /// Tells the widget whether the last gesture matched, passing Java Boolean objects as its
        /// API takes them.
        /// </summary>
        public void showCorrectStatus(bool isTrue)
        {
            if (isTrue)
            {
                mHDLGestureLockView.SetLockViewMatchedState(Java.Lang.Boolean.True);
            }
            else
            {
                mHDLGestureLockView.SetLockViewMatchedState(Java.Lang.Boolean.False);
            }
        }

        /// <summary>
        /// Forwards OnGestureFinished to OnLockVerifyEvent; per-point OnGestureSelected calls are
        /// ignored.
        /// </summary>
        public class OnLockVerifyListener : Java.Lang.Object, Com.Hdl.Widget.Gesturelock.GestureLockView.IOnLockVerifyListener
        {
            private GestureLockView _GestureLockView;

            public OnLockVerifyListener(GestureLockView view)
            {
                _GestureLockView = view;
            }
            public void OnGestureFinished(string selectNumStr, int selectCount)
            {
                _GestureLockView.OnLockVerifyEvent?.Invoke(selectNumStr, selectCount);
            }

            public void OnGestureSelected(int p0)
            {

            }
        }
    }
}
