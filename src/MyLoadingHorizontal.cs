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

        LinearLayout tempLinearLayout;
 
        public void ShowProgress()
        {
            this.Progress.Visibility = ViewStates.Visible;
        }

        public void HideProgress()
        {
            this.Progress.Visibility = ViewStates.Gone;
        }

        public MyLoadingHorizontal(Context context) : base(context)
        {
            this.Progress = new ProgressBar(context);
            this.SetGravity(GravityFlags.Center);

            tempLinearLayout = new MiddleLinearLayout(context);
            tempLinearLayout.Orientation = Orientation.Horizontal;
            tempLinearLayout.SetGravity(GravityFlags.CenterHorizontal);

            LayoutParams layoutParams1 =  new LayoutParams(LayoutParams.WrapContent, Application.GetRealHeight(30));
            layoutParams1.Gravity = GravityFlags.Center;
            tempLinearLayout.AddView(Progress,layoutParams1);

            textView = new TextView(context);
            textView.Text = "Loading.....";
            textView.Gravity = GravityFlags.Center;
            tempLinearLayout.AddView(textView, new Android.Views.ViewGroup.LayoutParams(LayoutParams.WrapContent, Application.GetRealHeight(40)));

            base.AddView(tempLinearLayout, new Android.Views.ViewGroup.LayoutParams(LayoutParams.WrapContent, LayoutParams.WrapContent));

           tempLinearLayout.SetPadding(20, 20, 20, 20);
        
        }
        uint LoadingHorizontalBackgroundColor;
        public virtual uint LodingBackgroundColor{
            get { return LoadingHorizontalBackgroundColor; }
            set
            {
                LoadingHorizontalBackgroundColor = value;
                if (this.GetType() != typeof(ImageView))
                {
                    if ((tempLinearLayout.Background == null) || (tempLinearLayout.Background.GetType() != typeof(GradientDrawable)))
                    {
                        tempLinearLayout.Background = new GradientDrawable();
                    }
                    GradientDrawable m_Backgrund = (GradientDrawable)tempLinearLayout.Background;
                    m_Backgrund.SetCornerRadius(DensityUtil.Dip2Px(6));
                    byte red = (byte)((LoadingHorizontalBackgroundColor >> 8 * 2) % 256);

                    byte green = (byte)((LoadingHorizontalBackgroundColor >> 8 * 1) % 256);

                    byte blue = (byte)(LoadingHorizontalBackgroundColor % 256);
                    byte alpha = (byte)((LoadingHorizontalBackgroundColor >> 8 * 3) % 256);

                    m_Backgrund.SetColor(Android.Graphics.Color.Argb(alpha, red, green, blue).ToArgb());
                }
            } 
        }

        public override bool OnTouchEvent(MotionEvent e)
        {
            return true;
        }
    }
}
