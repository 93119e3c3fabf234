// Stand-ins for the maker's native widget libraries (Com.Renveto.Widget and Com.Hdl.Widget.*),
// written from their callers in src/. Each keeps what it is given and turns touches into the
// callbacks its listener interface declares. No drawing.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Android.Content;
using Android.Graphics;
using Android.OS;
using Android.Views;

namespace Com.Renveto.Widget
{
    /// <summary>
    /// What the seek bars share: the range, the progress kept within it, the looks they are given,
    /// and a drag that sets the progress from x across the width.
    /// </summary>
    public abstract class RenvetoSeekBar<TBar> : Android.Views.View where TBar : RenvetoSeekBar<TBar>
    {
        protected IListener mListener;
        private int mProgress;

        protected RenvetoSeekBar(Context context) : base(context)
        {
        }

        public int MinValue { get; private set; }

        public int MaxValue { get; private set; } = 100;

        public string ProgressBarUnitSring { get; private set; }

        public Color ProgressTextColor { get; private set; }

        public int ProgressTextSize { get; private set; }

        public bool IsClickable { get; private set; }

        public bool IsProgressTextShow { get; private set; }

        public bool IsOffline { get; private set; }

        public int CurtainPadding { get; private set; }

        public int CurtainPaddingTop { get; private set; }

        /// <summary>Setting it reports a change (not from the user) when the value moves.</summary>
        public int Progress
        {
            get { return mProgress; }
            set { SetProgress(value, false); }
        }

        public void SetMinValue(int value)
        {
            MinValue = value;
            SetProgress(mProgress, false);
        }

        public void SetMaxValue(int value)
        {
            MaxValue = value;
            SetProgress(mProgress, false);
        }

        public void SetProgressBarUnitSring(string unit)
        {
            ProgressBarUnitSring = unit;
        }

        public void SetProgressTextColor(Color color)
        {
            ProgressTextColor = color;
        }

        public void SetProgressTextSize(int size)
        {
            ProgressTextSize = size;
        }

        public void SetIsClickable(bool clickable)
        {
            IsClickable = clickable;
        }

        public void SetProgressTextShow(bool show)
        {
            IsProgressTextShow = show;
        }

        public void SetOffline(bool offline)
        {
            IsOffline = offline;
        }

        public void SetCurtainPadding(int padding)
        {
            CurtainPadding = padding;
        }

        public void SetCurtainPaddingTop(int padding)
        {
            CurtainPaddingTop = padding;
        }

        private void SetProgress(int value, bool fromUser)
        {
            value = Math.Max(MinValue, Math.Min(MaxValue, value));
            if (value != mProgress)
            {
                mProgress = value;
                mListener?.OnProgressChanged((TBar)this, value, fromUser);
            }
        }

        public override bool OnTouchEvent(MotionEvent e)
        {
            if (e.Action == MotionEventActions.Down)
            {
                mListener?.OnStartTrackingTouch((TBar)this);
            }
            if (Width > 0)
            {
                SetProgress(MinValue + (int)Math.Round((MaxValue - MinValue) * e.X / Width), true);
            }
            if (e.Action == MotionEventActions.Up || e.Action == MotionEventActions.Cancel)
            {
                mListener?.OnStopTrackingTouch((TBar)this);
            }
            return true;
        }

        public interface IListener
        {
            void OnProgressChanged(TBar p0, int p1, bool p2);

            void OnStartTrackingTouch(TBar p0);

            void OnStopTrackingTouch(TBar p0);
        }
    }

    public class RENVETOArcScaleSeekBar : RenvetoSeekBar<RENVETOArcScaleSeekBar>
    {
        public RENVETOArcScaleSeekBar(Context context) : base(context)
        {
        }

        public Color StartColor { get; private set; }

        public Color EndColor { get; private set; }

        public void SetStartColor(Color color)
        {
            StartColor = color;
        }

        public void SetEndColor(Color color)
        {
            EndColor = color;
        }

        public void SetOnProgressChangeListener(IOnProgressChangeListener listener)
        {
            mListener = listener;
        }

        public interface IOnProgressChangeListener : IListener
        {
        }
    }

    public class HDLOACCurtainSeekBar : RenvetoSeekBar<HDLOACCurtainSeekBar>
    {
        public HDLOACCurtainSeekBar(Context context) : base(context)
        {
        }

        public void SetOnProgressChangeListener(IOnProgressChangeListener listener)
        {
            mListener = listener;
        }

        public interface IOnProgressChangeListener : IListener
        {
        }
    }

    public class RENVETORollCurtainSeekBar : RenvetoSeekBar<RENVETORollCurtainSeekBar>
    {
        public RENVETORollCurtainSeekBar(Context context) : base(context)
        {
        }

        public void SetOnProgressChangeListener(IOnProgressChangeListener listener)
        {
            mListener = listener;
        }

        public interface IOnProgressChangeListener : IListener
        {
        }
    }
}

namespace Com.Hdl.Widget.Gesturelock
{
    /// <summary>A 3x3 pad over the view's frame; the cells are numbered 1 to 9 row by row.</summary>
    public class GestureLockView : Android.Views.View
    {
        private readonly List<int> mSelected = new List<int>();
        private IOnLockVerifyListener mListener;

        public GestureLockView(Context context) : base(context)
        {
        }

        public Color MatchedPathColor { get; private set; }

        public Color TouchedPathColor { get; private set; }

        public Color UnmatchedPathColor { get; private set; }

        public Java.Lang.Boolean LockViewMatchedState { get; private set; }

        public void SetOnLockVerifyListener(IOnLockVerifyListener listener)
        {
            mListener = listener;
        }

        public void SetMatchedPathColor(Color color)
        {
            MatchedPathColor = color;
        }

        public void SetTouchedPathColor(Color color)
        {
            TouchedPathColor = color;
        }

        public void SetUnmatchedPathColor(Color color)
        {
            UnmatchedPathColor = color;
        }

        public void SetLockViewMatchedState(Java.Lang.Boolean matched)
        {
            LockViewMatchedState = matched;
        }

        public override bool OnTouchEvent(MotionEvent e)
        {
            if (e.Action == MotionEventActions.Down)
            {
                mSelected.Clear();
            }
            if (Width > 0 && Height > 0 && e.X >= 0 && e.X < Width && e.Y >= 0 && e.Y < Height)
            {
                int number = (int)(e.Y * 3 / Height) * 3 + (int)(e.X * 3 / Width) + 1;
                if (!mSelected.Contains(number))
                {
                    mSelected.Add(number);
                    mListener?.OnGestureSelected(number);
                }
            }
            if (e.Action == MotionEventActions.Up)
            {
                mListener?.OnGestureFinished(string.Concat(mSelected), mSelected.Count);
            }
            return true;
        }

        public interface IOnLockVerifyListener
        {
            void OnGestureFinished(string selectNumStr, int selectCount);

            void OnGestureSelected(int p0);
        }
    }
}

namespace Com.Hdl.Widget.Pickerview.Listener
{
    public interface IOnOptionsSelectChangeListener
    {
        void OnOptionsSelectChanged(int selectIndex1, int selectIndex2, int selectIndex3);
    }
}

namespace Com.Hdl.Widget.Pickerview.View
{
    using Com.Hdl.Widget.Pickerview.Listener;

    /// <summary>
    /// Up to three wheels side by side. Linked (SetPickerString): the second level has a list for
    /// each first-level item. Free (SetNPicker): three lists. A vertical drag over a wheel turns
    /// it by one item for each fifth of the height.
    /// </summary>
    public class HDLPickerViewNT : Android.Views.View
    {
        private const string SplitFlag = ">-<";
        private const int VisibleItems = 5;
        private readonly int[] mCurrentItems = new int[3];
        private IOnOptionsSelectChangeListener mListener;
        private bool mLinked;
        private float mDownY;
        private int mColumn;

        public HDLPickerViewNT(Context context) : base(context)
        {
        }

        public IList<string> Options1Items { get; private set; }

        public IList<IList<string>> Options2Items { get; private set; }

        public IList<string> Options3Items { get; private set; }

        public IDictionary<int, Color> TextColorCenter { get; } = new Dictionary<int, Color>();

        public void SetOptionsSelectChangeListener(IOnOptionsSelectChangeListener listener)
        {
            mListener = listener;
        }

        public void SetPickerString(IList<string> options1Items, IList<string> options2Items)
        {
            mLinked = true;
            Options1Items = options1Items;
            Options2Items = options2Items.Select(Split).ToList();
            Options3Items = null;
        }

        public void SetNPicker(IList<string> options1Items, IList<string> options2Items, IList<string> options3Items)
        {
            mLinked = false;
            Options1Items = options1Items;
            Options2Items = new List<IList<string>> { options2Items };
            Options3Items = options3Items;
        }

        public void SetCurrentItems(int option1, int option2, int option3)
        {
            mCurrentItems[0] = option1;
            mCurrentItems[1] = option2;
            mCurrentItems[2] = option3;
        }

        public void SetTextColorCenter(Color color, int index)
        {
            TextColorCenter[index] = color;
        }

        /// <summary>Splits as Java's split does: no match gives the whole string, trailing empty items go.</summary>
        private static IList<string> Split(string joined)
        {
            if (!joined.Contains(SplitFlag))
            {
                return new List<string> { joined };
            }
            var items = joined.Split(SplitFlag).ToList();
            while (items.Count > 0 && items[items.Count - 1] == "")
            {
                items.RemoveAt(items.Count - 1);
            }
            return items;
        }

        private int ItemCount(int column)
        {
            IList<string> items = column == 0 ? Options1Items : column == 2 ? Options3Items
                : Options2Items?.ElementAtOrDefault(mLinked ? mCurrentItems[0] : 0);
            return items?.Count ?? 0;
        }

        public override bool OnTouchEvent(MotionEvent e)
        {
            if (Width <= 0 || Height <= 0)
            {
                return false;
            }
            if (e.Action == MotionEventActions.Down)
            {
                mDownY = e.Y;
                mColumn = Math.Min((int)(e.X * (Options3Items == null ? 2 : 3) / Width), 2);
            }
            else if (e.Action == MotionEventActions.Up)
            {
                int steps = (int)Math.Round((mDownY - e.Y) * VisibleItems / Height);
                int item = Math.Max(0, Math.Min(ItemCount(mColumn) - 1, mCurrentItems[mColumn] + steps));
                if (item != mCurrentItems[mColumn])
                {
                    mCurrentItems[mColumn] = item;
                    if (mLinked && mColumn == 0)
                    {
                        mCurrentItems[1] = 0;
                    }
                    mListener?.OnOptionsSelectChanged(mCurrentItems[0], mCurrentItems[1], mCurrentItems[2]);
                }
            }
            return true;
        }
    }
}

namespace Com.Hdl.Widget.CoverFlowViewPager
{
    /// <summary>A pager over the page list it was given, kept by reference.</summary>
    public class HDLCoverFlowViewPager : Android.Views.View
    {
        private IOnClickGalleryListener mListener;
        private float mDownX;
        private float mDownY;

        public HDLCoverFlowViewPager(Context context) : base(context)
        {
        }

        public IList<Android.Views.View> Views { get; private set; }

        public int CurrentItem { get; private set; }

        public HDLCoverFlowViewPager InitBanner(IList<Android.Views.View> views, bool isLoop, float scale)
        {
            Views = views;
            return this;
        }

        public HDLCoverFlowViewPager AddPageMargin(int left, int right)
        {
            return this;
        }

        public HDLCoverFlowViewPager FinishConfig()
        {
            return this;
        }

        public HDLCoverFlowViewPager AddGalleryListener(IOnClickGalleryListener listener)
        {
            mListener = listener;
            return this;
        }

        public void UpdateViewsList(IList<Android.Views.View> views)
        {
            Views = views;
            CurrentItem = Math.Max(0, Math.Min(CurrentItem, views.Count - 1));
        }

        public void SetCurrentItem(int item)
        {
            if (item >= 0 && item < Views.Count)
            {
                CurrentItem = item;
                mListener?.OnGalleryPositionChange(item);
            }
        }

        /// <summary>A horizontal swipe moves one page; a touch that hardly moves is a tap.</summary>
        public override bool OnTouchEvent(MotionEvent e)
        {
            if (e.Action == MotionEventActions.Down)
            {
                mDownX = e.X;
                mDownY = e.Y;
            }
            else if (e.Action == MotionEventActions.Up)
            {
                float dx = e.X - mDownX;
                int slop = ViewConfiguration.Get(Context).ScaledTouchSlop;
                if (Math.Abs(dx) > slop && Math.Abs(dx) > Math.Abs(e.Y - mDownY))
                {
                    SetCurrentItem(CurrentItem + (dx < 0 ? 1 : -1));
                }
                else if (Math.Abs(dx) <= slop && Math.Abs(e.Y - mDownY) <= slop)
                {
                    mListener?.OnGalleryClick(CurrentItem);
                }
            }
            return true;
        }

        public interface IOnClickGalleryListener
        {
            void OnGalleryClick(int p0);

            void OnGalleryPositionChange(int p0);
        }
    }
}

namespace Com.Hdl.Widget.Cropimage
{
    /// <summary>
    /// The crop screen: saves the picture that the device's camera (Type 101) or gallery (102)
    /// gives under FileName in external storage and hands the saved path to the callback.
    /// </summary>
    public class HDLCropImageActivity : Android.App.Activity
    {
        public static IOnCropImageeCallback MOnCropImageeCallback { get; set; }

        /// <summary>Device state: the picture the camera takes.</summary>
        public static byte[] CameraPicture { get; set; }

        /// <summary>Device state: the picture the user picks in the gallery.</summary>
        public static byte[] GalleryPicture { get; set; }

        /// <summary>The intent of the last crop screen started, with its extras.</summary>
        public static Intent LastIntent { get; private set; }

        protected internal override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            LastIntent = Intent;
            byte[] picture = Intent.GetIntExtra("Type", 0) == 101 ? CameraPicture : GalleryPicture;
            if (picture != null)
            {
                string path = System.IO.Path.Combine(Android.OS.Environment.ExternalStorageDirectory.AbsolutePath, Intent.GetStringExtra("FileName"));
                File.WriteAllBytes(path, picture);
                MOnCropImageeCallback?.OnSaveCallback(path);
            }
            Finish();
        }

        public interface IOnCropImageeCallback
        {
            void OnSaveCallback(string p0);
        }
    }
}
