/*
 * Shows a list of framework Views as pages of a Java cover-flow pager. viewList holds the
 * framework views in order. After every add or remove, UpdateViewsList rebuilds mAndroidViewsList
 * from their AndroidView objects and hands it to the pager. The nested listener keeps pageIndex in
 * step with gallery clicks and position changes and raises the matching events.
 */
using Android.Views;
using Com.Hdl.Widget.CoverFlowViewPager;
using System;
using System.Collections.Generic;

namespace Shared
{
    public class UICoverFlowView : View
    {
        private int pageIndex;
        public Action<int> OnSelectChangeEvent;
        public Action<int> OnCoverFlowViewClickEvent;
        private OnSelectChangeListener mOnSelectChangeListener;

        private HDLCoverFlowViewPager mHDLCoverFlowViewPager
        {
            get
            {
                return AndroidView as HDLCoverFlowViewPager;
            }
            set
            {
                AndroidView = value;
            }
        }

        /// <summary>
        /// Placeholder parent assigned to every added child; it is not attached to any native view
        /// here.
        /// </summary>
        ViewGroup Parents { get; set; }

        private List<Android.Views.View> mAndroidViewsList = new List<Android.Views.View>();
        private List<View> viewList = new List<View>();

        public UICoverFlowView()
        {
            mHDLCoverFlowViewPager = new HDLCoverFlowViewPager(Application.Activity);
            // The same mAndroidViewsList instance given to InitBanner is later cleared and
            // refilled by UpdateViewsList.
            mHDLCoverFlowViewPager.InitBanner(mAndroidViewsList, true, 15.0f).AddPageMargin(0, 100).FinishConfig()
            .AddGalleryListener(new OnSelectChangeListener(this));

            Parents = new ViewGroup();
        }

        private void UpdateViewsList()
        {
            mAndroidViewsList.Clear();

            // Keeps the order of viewList, so page indexes equal viewList indexes.
            foreach (var item in viewList)
            {
                mAndroidViewsList.Add(item.AndroidView);
            }

            mHDLCoverFlowViewPager.UpdateViewsList(mAndroidViewsList);
        }

        public int PageIndex
        {
            get { return pageIndex; }
            set
            {
                // Out-of-range values are ignored. With 3 pages, 3 and -1 leave pageIndex
                // unchanged, while 2 moves the pager to the last page.
                if (value < 0 || viewList.Count <= value)
                {
                    return;
                }

                pageIndex = value;
                mHDLCoverFlowViewPager.SetCurrentItem(pageIndex);
            }
        }

        public void Remove(View view)
        {
            if (view == null)
            {
                return;
            }

            // List.Remove drops only the first occurrence; a view that is not present still
            // triggers a rebuild.
            viewList.Remove(view);
            UpdateViewsList();
        }


        public void AddChidren(View view)
        {
            view.Parent = Parents;
            // There is no duplicate check, so adding the same view twice makes two pages.
            viewList.Add(view);
            UpdateViewsList();
            view.Refresh();

            if (view is ViewGroup)
            {
                ViewGroup viewGroup = (ViewGroup)view;

                // Only direct children of a ViewGroup are refreshed, not deeper descendants.
                for (int i = 0; i < viewGroup.ChildrenCount; i++)
                {
                    viewGroup.GetChildren(i).Refresh();
                }
            }
        }

        public void RemoveAll()
        {
            viewList.Clear();
            UpdateViewsList();
        }

        public void RemoveAt(int index)
        {
            if (GetChildren(index) != null)
            {
                viewList.Remove(GetChildren(index));
                UpdateViewsList();
            }
        }

        public View GetChildren(int index)
        {
            // Returns null for any index outside 0..Count-1 instead of throwing.
            if (viewList.Count - 1 < index || index < 0)
            {
                return null;
            }

            return viewList[index];
        }

        public class OnSelectChangeListener : Java.Lang.Object, HDLCoverFlowViewPager.IOnClickGalleryListener
        {
            private UICoverFlowView _UICoverFlowView;

            public OnSelectChangeListener(UICoverFlowView view)
            {
                _UICoverFlowView = view;
            }
            public void OnGalleryClick(int p0)
            {
                // Writes the field directly rather than through PageIndex, so the pager is not
                // told to move to the page it has just reported.
                _UICoverFlowView.pageIndex = p0;
                _UICoverFlowView.OnCoverFlowViewClickEvent?.Invoke(p0);
            }

            public void OnGalleryPositionChange(int p0)
            {
                _UICoverFlowView.pageIndex = p0;
                _UICoverFlowView.OnSelectChangeEvent?.Invoke(p0);
            }
        }
    }
}
