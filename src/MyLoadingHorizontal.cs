/*
 * Builds a centered loading overlay: an inner horizontal layout holds a spinner and a text label,
 * and the outer layout consumes every touch so nothing underneath reacts while the overlay is
 * shown. The spinner can be hidden without hiding the label. Setting the background color gives
 * the inner layout a rounded colored drawable.
 */
using System;
using Android.Content;
using Android.Widget;
using Android.Views;
using Android.Graphics;
using Android.Graphics.Drawables;

namespace Shared
{
    class MyLoadingHorizontal : LinearLayout
    {
        //菊花
        ProgressBar Progress;
        public TextView textView;

        LinearLayout middleLinearLayout;
 
        public void ShowProgress()
        {
            this.Progress.Visibility = ViewStates.Visible;
        }

        public void HideProgress()
        {
            // Gone rather than Invisible, so the spinner also gives up its layout space.
            this.Progress.Visibility = ViewStates.Gone;
        }

        public MyLoadingHorizontal(Context context) : base(context)
        {
            this.Progress = new ProgressBar(context);
            this.SetGravity(GravityFlags.Center);

            middleLinearLayout = new MiddleLinearLayout(context);
            middleLinearLayout.Orientation = Orientation.Horizontal;
            middleLinearLayout.SetGravity(GravityFlags.CenterHorizontal);

            // Heights go through Application.GetRealHeight, while widths wrap their content.
            LayoutParams progressParams =  new LayoutParams(LayoutParams.WrapContent, Application.GetRealHeight(30));
            progressParams.Gravity = GravityFlags.Center;
            middleLinearLayout.AddView(Progress,progressParams);

            textView = new TextView(context);
            textView.Text = "Loading.....";
            textView.Gravity = GravityFlags.Center;
            middleLinearLayout.AddView(textView, new Android.Views.ViewGroup.LayoutParams(LayoutParams.WrapContent, Application.GetRealHeight(40)));

            base.AddView(middleLinearLayout, new Android.Views.ViewGroup.LayoutParams(LayoutParams.WrapContent, LayoutParams.WrapContent));

           // The padding is in raw pixels and is not converted like the heights.
           middleLinearLayout.SetPadding(20, 20, 20, 20);
        
        }
        uint LoadingHorizontalBackgroundColor;
        public virtual uint LoadingBackgroundColor{
            get { return LoadingHorizontalBackgroundColor; }
            // Keeps the inner layout's drawable when it is already a GradientDrawable and replaces
            // it otherwise, then gives it 6 dp corners and the unpacked color; 0xCC000000, for
            // example, yields black at alpha 0xCC.
            set
            {
                LoadingHorizontalBackgroundColor = value;
                if (this.GetType() != typeof(ImageView))
                {
                    if ((middleLinearLayout.Background == null) || (middleLinearLayout.Background.GetType() != typeof(GradientDrawable)))
                    {
                        middleLinearLayout.Background = new GradientDrawable();
                    }
                    GradientDrawable background = (GradientDrawable)middleLinearLayout.Background;
                    background.SetCornerRadius(DensityUtil.Dip2Px(6));
                    byte red = (byte)((LoadingHorizontalBackgroundColor >> 8 * 2) % 256);

                    byte green = (byte)((LoadingHorizontalBackgroundColor >> 8 * 1) % 256);

                    byte blue = (byte)(LoadingHorizontalBackgroundColor % 256);
                    byte alpha = (byte)((LoadingHorizontalBackgroundColor >> 8 * 3) % 256);

                    background.SetColor(Android.Graphics.Color.Argb(alpha, red, green, blue).ToArgb());
                }
            } 
        }

        /// <summary>
        /// Returning true claims every touch, including touches outside the inner panel.
        /// </summary>
        public override bool OnTouchEvent(MotionEvent e)
        {
            return true;
        }
    }
}
