/*
 * Opens a crop activity from a Java widget library only after the matching permission is granted
 * through BaseActivity; the crop starts either from the camera or from a gallery picture. Both
 * entry points store the caller's callback in a static field of that activity. They then put the
 * mode, file name, aspect ratio and output height into intent extras and start the activity. The
 * activity reports the saved result string through OnCropImageeCallback. When permission is
 * refused, the callback gets null at once.
 */
using System;

namespace Shared
{
    public static class CropImage
    {
        /// <summary>
        /// Sent as the "Type" extra so the crop activity knows whether to start from the camera or
        /// from the gallery.
        /// </summary>
        internal static readonly int TypeCamera = 101;
        internal static readonly int TypePicture = 102;

        public static void TakePicture(Action<string> callback, string fileName, int mRATIO_X = 1, int mRATIO_Y = 1, int OutputYSize = 200)
        {
            (Application.Activity as BaseActivity)?.SetCamera((bool granted) =>
            {
                if (granted)
                {
                    // The callback sits in a static field, so only one crop can be pending; a
                    // later call replaces the earlier callback.
                    Com.Hdl.Widget.Cropimage.HDLCropImageActivity.MOnCropImageeCallback = new OnCropImageeCallback(callback);

                    Android.Content.Intent intent = new Android.Content.Intent(Application.Activity, typeof(Com.Hdl.Widget.Cropimage.HDLCropImageActivity));

                    intent.PutExtra("Type", TypeCamera);
                    intent.PutExtra("FileName", fileName);
                    intent.PutExtra("ImageRatioX", mRATIO_X);
                    intent.PutExtra("ImageRatioY", mRATIO_Y);
                    intent.PutExtra("ImageUotputY", OutputYSize);

                    Application.Activity?.StartActivity(intent);

                }
                else
                {
                    callback?.Invoke(null);
                }
            });
        }

        /// <summary>
        /// 调用系统中的图片
        /// </summary>
        public static void SelectPicture(Action<string> callback, string fileName, int mRATIO_X = 1, int mRATIO_Y = 1, int OutputYSize = 200)
        {
            (Application.Activity as BaseActivity)?.SetImagePermission((bool granted) =>
            {
                if (granted)
                {
                    Com.Hdl.Widget.Cropimage.HDLCropImageActivity.MOnCropImageeCallback = new OnCropImageeCallback(callback);

                    Android.Content.Intent intent = new Android.Content.Intent(Application.Activity, typeof(Com.Hdl.Widget.Cropimage.HDLCropImageActivity));

                    intent.PutExtra("Type", TypePicture);
                    intent.PutExtra("FileName", fileName);
                    intent.PutExtra("ImageRatioX", mRATIO_X);
                    intent.PutExtra("ImageRatioY", mRATIO_Y);
                    intent.PutExtra("ImageUotputY", OutputYSize);

                    Application.Activity?.StartActivity(intent);

                }
                else
                {
                    callback?.Invoke(null);
                }
            });
        }

        /// <summary>
        /// A Java-visible adapter, derived from Java.Lang.Object, that lets the Java crop activity
        /// call back into a .NET Action with the result string.
        /// </summary>
        public class OnCropImageeCallback : Java.Lang.Object, Com.Hdl.Widget.Cropimage.HDLCropImageActivity.IOnCropImageeCallback
        {
            private Action<string> mAction;

            public OnCropImageeCallback(Action<string> action)
            {
                mAction = action;
            }

            public void OnSaveCallback(string p0)
            {
                mAction?.Invoke(p0);
            }
        }
    }
}
