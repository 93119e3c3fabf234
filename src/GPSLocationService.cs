/*
 * A started Android service that registers a GPS listener when BaseActivity.IsEnnableGPS is set
 * and location permission is granted. On API 26 and later it also moves itself to the foreground
 * with an ongoing notification. Each fix is passed to Application.LocationAction by the nested
 * listener. OnDestroy unregisters that listener if one was registered. OnStartCommand asks the
 * system to restart the service if it is killed. NotificationUtils creates the notification
 * channel and builds the notification used for the foreground state.
 */
using System;
using Android.App;
using Android.Content;
using Android.Locations;
using Android.OS;
using Android.Runtime;
using Android.Widget;

namespace Shared
{
    [Service]
    public class GPSLocationService : Android.App.Service
    {
        LocationManager locationManager;
        locationChange locationListener;
        /// <summary>
        /// Returning null means clients cannot bind; the service runs only through start requests.
        /// </summary>
        public override IBinder OnBind(Intent intent)
        {
            return null;
        }

        public override void OnDestroy()
        {
            base.OnDestroy();
            // initLocation sets locationListener only after locationManager, so a non-null
            // listener always has a manager to be removed from. If GPS was off or permission was
            // refused, nothing was registered.
            if (locationListener != null)
            {
                locationManager.RemoveUpdates(locationListener);
            }
        }

        public override void OnCreate()
        {
            base.OnCreate();

                // Permission is requested through the current activity, so Application.Activity
                // must be a BaseActivity here. The listener is registered before the foreground
                // notification is posted.
                if (BaseActivity.IsEnnableGPS)
                {
                    (Application.Activity as BaseActivity).SetGPSLocationPermission((result) =>
                    {
                        if (result)
                        {
                            initLocation();

                            notification();
                        }
                    });
                }
        }

        [Obsolete]
        private void notification()
        {
            if (Android.OS.Build.VERSION.SdkInt >= BuildVersionCodes.O)
            {
                var notificationUtils = new NotificationUtils(this);
                var intent = new Intent(this, typeof(BaseActivity));
                // Request code 3 with CancelCurrent replaces any earlier pending intent for the
                // same target; tapping the notification opens BaseActivity.
                PendingIntent pi = PendingIntent.GetActivity(this, 3, intent, PendingIntentFlags.CancelCurrent);
                var builder = notificationUtils.getAndroidChannelNotification(Language.CurrentLanguage == "Chinese" ? "获取定位信息" : "Get Location Information", "", pi);
                // Foreground notification id 1. The title is in Chinese only when
                // Language.CurrentLanguage equals "Chinese", and in English otherwise.
                this.StartForeground(1, builder.Build());
            }
        }

        /// <summary>
        /// Used as a helper rather than as a builder: its constructor creates the channel, and
        /// getAndroidChannelNotification returns a separate Builder bound to channelId.
        /// </summary>
        private class NotificationUtils : Android.App.Notification.Builder
        {
            NotificationManager mManager;
            Context context;

            public static string channelId = "85521566";
            public static string channelName = "LocationChannelName";
            [Obsolete]
            public NotificationUtils(Context context) : base(context)
            {
                this.context = context;
                createChannels();
            }

            public void createChannels()
            {
                if (Android.OS.Build.VERSION.SdkInt >= BuildVersionCodes.O)
                {
                    // The channel is named after the app's package name. Lights and vibration are
                    // off, and the lock screen shows it as private.
                    NotificationChannel channel = new NotificationChannel(channelId, context.PackageName, NotificationImportance.High);
                    channel.EnableLights(false);
                    channel.EnableVibration(false);
                    channel.SetVibrationPattern(new long[] { 0 });
                    channel.LightColor = 0x38FF1234;
                    channel.LockscreenVisibility = NotificationVisibility.Private;
                    getManager().CreateNotificationChannel(channel);
                }

            }
            /// <summary>
            /// Looks up the NotificationManager on first use and reuses it afterwards.
            /// </summary>
            private NotificationManager getManager()
            {
                if (mManager == null)
                {
                    mManager = (NotificationManager)context.GetSystemService(Context.NotificationService);
                }
                return mManager;
            }

            public Android.App.Notification.Builder getAndroidChannelNotification(string title, string body, PendingIntent pendingIntent)
            {
                if (Android.OS.Build.VERSION.SdkInt >= BuildVersionCodes.O)
                {
                    // The launcher icon may be any drawable (an adaptive icon from API 26), so it is
                    // drawn into a bitmap.
                    var icon = context.PackageManager.GetApplicationIcon(context.PackageManager.GetApplicationInfo(context.PackageName, 0));
                    var bitmap = Android.Graphics.Bitmap.CreateBitmap(icon.IntrinsicWidth, icon.IntrinsicHeight, Android.Graphics.Bitmap.Config.Argb8888);
                    icon.SetBounds(0, 0, bitmap.Width, bitmap.Height);
                    icon.Draw(new Android.Graphics.Canvas(bitmap));
                    return new Android.App.Notification.Builder(context, channelId)
                            .SetContentTitle(title)
                            .SetContentText(body)
                            .SetContentIntent(pendingIntent)
                            .SetSmallIcon(Android.Graphics.Drawables.Icon.CreateWithBitmap(bitmap))
                            .SetOngoing(true)
                            .SetChannelId(channelId)
                            .SetAutoCancel(true);
                }
                else
                {
                    return new Android.App.Notification.Builder(context, channelId);
                }
            }

        }

        /// <summary>
        /// If the GPS provider is disabled, a toast in the current language asks the user to turn
        /// it on and no listener is registered. Nothing here retries later.
        /// </summary>
        private void initLocation()
        {
            locationManager = (LocationManager)GetSystemService(Context.LocationService);
            if (!locationManager.IsProviderEnabled(LocationManager.GpsProvider))
            {
                if (Language.CurrentLanguage == "Chinese")
                {
                    Toast.MakeText(this, "请打开GPS...", ToastLength.Long).Show();
                }
                else
                {
                    Toast.MakeText(this, "Please open GPS...", ToastLength.Long).Show();
                }
                return;
            }
            locationListener = new locationChange();
            // Updates arrive at most once every 60,000 ms (1000 * 60), and only after a move of at
            // least 1000 metres, per the minTime and minDistance arguments.
            locationManager.RequestLocationUpdates(LocationManager.GpsProvider, 1000 * 60, 1000, locationListener);
        }

        public void OnLocationChanged(Location location)
        {

        }

        public void OnProviderDisabled(string provider)
        {

        }

        public void OnProviderEnabled(string provider)
        {

        }

        public void OnStatusChanged(string provider, [GeneratedEnum] Availability status, Bundle extras)
        {

        }

        public override StartCommandResult OnStartCommand(Intent intent, [GeneratedEnum] StartCommandFlags flags, int startId)
        {
            // Sticky makes the system recreate the service after it is killed and call
            // OnStartCommand again with a null intent.
            return StartCommandResult.Sticky;
        }

        private class locationChange : Java.Lang.Object, ILocationListener
        {
            public void OnLocationChanged(Location location)
            {
                // Order matters: longitude comes first, then latitude.
                Application.LocationAction?.Invoke(location.Longitude, location.Latitude);
            }

            public void OnProviderDisabled(string provider)
            {

            }

            public void OnProviderEnabled(string provider)
            {

            }

            public void OnStatusChanged(string provider, [GeneratedEnum] Availability status, Bundle extras)
            {

            }
        }
    }
}
