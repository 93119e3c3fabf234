/*
 * Wraps a Java options picker as a framework View and forwards the three selected indexes to
 * OnSelectChangeEvent. setPicker flattens two-level data into one string per first-level item,
 * joined with SPLIT_FLAG, before it reaches the widget. setNPicker instead passes three
 * independent lists unchanged.
 */
using System;
using System.Collections.Generic;
using Android.Graphics;

namespace Shared
{

    public class UIPickerView : View
    {
        public Action<int, int, int> OnSelectChangeEvent;

        private OnSelectChangeListener mOnSelectChangeListener;

        private Com.Hdl.Widget.Pickerview.View.HDLPickerViewNT mPickerViewNT
        {
            get
            {
                return AndroidView as Com.Hdl.Widget.Pickerview.View.HDLPickerViewNT;
            }
            set
            {
                AndroidView = value;
            }
        }

        /// <summary>
        /// Separator appended after each second-level item in setPicker.
        /// </summary>
        private static string SPLIT_FLAG = ">-<";

        public UIPickerView()
        {
            this.mPickerViewNT = new Com.Hdl.Widget.Pickerview.View.HDLPickerViewNT(Application.Activity);
            this.mOnSelectChangeListener = new OnSelectChangeListener(this);
            this.mPickerViewNT.SetOptionsSelectChangeListener(this.mOnSelectChangeListener);
        }

        public void setCurrentItems(int option1, int option2, int option3)
        {
            this.mPickerViewNT.SetCurrentItems(option1, option2, option3);
        }

        public void setPicker(List<string> mFirstList, List<List<string>> mSecondList)
        {
            // Rejects a null first list and lists of different lengths; mSecondList[j] holds the
            // options for mFirstList[j].
            if (mFirstList == null)
                return;

            if (mFirstList.Count != mSecondList.Count)
                return;

            List<string> secondStrings = new List<string>();
            for (int j = 0; j < mSecondList.Count; j++)
            {
                string joinedItems = "";

                // Every item is followed by the separator, the last one included: ["a", "b"]
                // becomes "a>-<b>-<", and an empty inner list becomes an empty string.
                for (int i = 0; i < mSecondList[j].Count; i++)
                {
                    joinedItems += mSecondList[j][i] + SPLIT_FLAG;
                }
                secondStrings.Add(joinedItems);
            }

            this.mPickerViewNT.SetPickerString(mFirstList, secondStrings);
        }

        public void setNPicker(List<string> mFirstList, List<string> mSecondList, List<string> mThirdList)
        {
            this.mPickerViewNT.SetNPicker(mFirstList, mSecondList, mThirdList);
        }

        public void setTextColorCenter(uint mColor, int indexID)
        {
            // Splits a 0xAARRGGBB value into bytes: 0x80FF0000 gives alpha 0x80, r 0xFF, g 0 and b
            // 0. indexID is passed through to the widget.
            byte r = (byte)((mColor / 256 / 256) % 256);
            byte g = (byte)((mColor / 256) % 256);
            byte b = (byte)(mColor % 256);
            byte alpha = (byte)((mColor / 256 / 256 / 256) % 256);
            this.mPickerViewNT.SetTextColorCenter(Android.Graphics.Color.Argb(alpha, r, g, b), indexID);
        }

        public class OnSelectChangeListener : Java.Lang.Object, Com.Hdl.Widget.Pickerview.Listener.IOnOptionsSelectChangeListener
        {
            private UIPickerView _UIPickerView;

            public OnSelectChangeListener(UIPickerView view)
            {
                _UIPickerView = view;
            }
            /// <summary>
            /// Called by the Java widget; the indexes are passed on unchanged.
            /// </summary>
            public void OnOptionsSelectChanged(int selectIndex1, int selectIndex2, int selectIndex3)
            {
                _UIPickerView.OnSelectChangeEvent?.Invoke(selectIndex1, selectIndex2, selectIndex3);
            }
        }
    }
}
