// Stand-in for the Android host's Android.App, Android.OS, Android.Util, Android.Runtime,
// Android.Locations and Android.Manifest (Mono.Android). Activities answer permission requests
// with what the device grants; results for StartActivityForResult come from the host side.
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Content;
using Android.Content.PM;
using Android.OS;

namespace Android
{
    public static class Manifest
    {
        public static class Permission
        {
            public const string AccessFineLocation = "android.permission.ACCESS_FINE_LOCATION";
            public const string Camera = "android.permission.CAMERA";
            public const string ReadContacts = "android.permission.READ_CONTACTS";
            public const string ReadExternalStorage = "android.permission.READ_EXTERNAL_STORAGE";
        }
    }
}

namespace Android.App
{
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ActivityAttribute : Attribute
    {
        public bool MainLauncher { get; set; }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ServiceAttribute : Attribute
    {
    }

    public enum Result
    {
        Canceled = 0,
        Ok = -1
    }

    public class Application : Context
    {
    }

    public class Activity : Context
    {
        public Intent Intent { get; set; }

        public bool IsFinishing { get; private set; }

        /// <summary>The last request made with StartActivityForResult, for the host side to answer.</summary>
        public Intent RequestedIntent { get; private set; }

        public int RequestedCode { get; private set; }

        protected internal virtual void OnCreate(Bundle savedInstanceState)
        {
        }

        public void Finish()
        {
            // Only sets the flag. Android also takes the activity off the screen and later calls
            // its OnDestroy.
            IsFinishing = true;
        }

        public void StartActivityForResult(Intent intent, int requestCode)
        {
            // Only records the request for AnswerActivityResult. No activity starts, unlike
            // Android, which launches the one the intent names.
            RequestedIntent = intent;
            RequestedCode = requestCode;
        }

        /// <summary>The host side: the started activity's answer reaches OnActivityResult.</summary>
        public void AnswerActivityResult(Result resultCode, Intent data)
        {
            OnActivityResult(RequestedCode, resultCode, data);
        }

        protected virtual void OnActivityResult(int requestCode, Result resultCode, Intent data)
        {
        }

        public Permission CheckSelfPermission(string permission)
        {
            return PackageManager.GrantedPermissions.Contains(permission) ? Permission.Granted : Permission.Denied;
        }

        /// <summary>The user answers with what the device grants; the answer reaches OnRequestPermissionsResult.</summary>
        public void RequestPermissions(string[] permissions, int requestCode)
        {
            // Answers synchronously, before RequestPermissions returns, with whatever UserGrants
            // allows. Android instead shows a dialog and calls OnRequestPermissionsResult later.
            foreach (var permission in permissions.Where(PackageManager.UserGrants.Contains))
            {
                PackageManager.GrantedPermissions.Add(permission);
            }
            OnRequestPermissionsResult(requestCode, permissions, permissions.Select(CheckSelfPermission).ToArray());
        }

        public virtual void OnRequestPermissionsResult(int requestCode, string[] permissions, Permission[] grantResults)
        {
        }
    }

    public enum StartCommandResult
    {
        NotSticky = 2,
        Sticky = 1
    }

    [Flags]
    public enum StartCommandFlags
    {
        Redelivery = 1
    }

    public abstract class Service : Context
    {
        public abstract IBinder OnBind(Intent intent);

        public virtual void OnCreate()
        {
        }

        public virtual StartCommandResult OnStartCommand(Intent intent, StartCommandFlags flags, int startId)
        {
            return StartCommandResult.Sticky;
        }

        public virtual void OnDestroy()
        {
        }

        internal int mForegroundId;

        public void StartForeground(int id, Notification notification)
        {
            mForegroundId = id;
            ((NotificationManager)GetSystemService(NotificationService)).Notify(id, notification);
        }
    }

    public enum PendingIntentFlags
    {
        CancelCurrent = 268435456
    }

    public class PendingIntent : Java.Lang.Object
    {
        public static PendingIntent GetActivity(Context context, int requestCode, Intent intent, PendingIntentFlags flags)
        {
            // Ignores all its arguments and returns an empty intent that launches nothing, unlike
            // Android.
            return new PendingIntent();
        }
    }

    public enum NotificationImportance
    {
        High = 4
    }

    public enum NotificationVisibility
    {
        Private = 0
    }

    public class NotificationChannel : Java.Lang.Object
    {
        /// <summary>
        /// The id, name and importance are dropped, and the setters below keep nothing, while
        /// Android stores them all on the channel.
        /// </summary>
        public NotificationChannel(string id, string name, NotificationImportance importance)
        {
        }

        public int LightColor { get; set; }

        public NotificationVisibility LockscreenVisibility { get; set; }

        public void EnableLights(bool lights)
        {
        }

        public void EnableVibration(bool vibration)
        {
        }

        public void SetVibrationPattern(long[] pattern)
        {
        }
    }

    public class NotificationManager : Java.Lang.Object
    {
        private readonly Dictionary<int, Notification> mNotifications = new Dictionary<int, Notification>();

        public void CreateNotificationChannel(NotificationChannel channel)
        {
        }

        public void Notify(int id, Notification notification)
        {
            mNotifications[id] = notification;
        }

        public void Cancel(int id)
        {
            mNotifications.Remove(id);
        }

        /// <summary>The notification shown under this id, null when there is none.</summary>
        public Notification GetNotification(int id)
        {
            return mNotifications.TryGetValue(id, out var notification) ? notification : null;
        }
    }

    public class Notification : Java.Lang.Object
    {
        public string Title { get; private set; }

        public string ChannelId { get; private set; }

        public class Builder : Java.Lang.Object
        {
            private readonly Notification mNotification = new Notification();

            [Obsolete]
            public Builder(Context context)
            {
            }

            public Builder(Context context, string channelId)
            {
                mNotification.ChannelId = channelId;
            }

            public Builder SetContentTitle(string title)
            {
                mNotification.Title = title;
                return this;
            }

            public Builder SetContentText(string text)
            {
                // This setter and the others here that only return this drop their argument,
                // unlike Android's builder, which puts it in the built notification.
                return this;
            }

            public Builder SetContentIntent(PendingIntent intent)
            {
                return this;
            }

            public Builder SetSmallIcon(Android.Graphics.Drawables.Icon icon)
            {
                return this;
            }

            public Builder SetOngoing(bool ongoing)
            {
                return this;
            }

            public Builder SetChannelId(string channelId)
            {
                mNotification.ChannelId = channelId;
                return this;
            }

            public Builder SetAutoCancel(bool autoCancel)
            {
                return this;
            }

            public Notification Build()
            {
                return mNotification;
            }
        }
    }
}

namespace Android.OS
{
    public enum BuildVersionCodes
    {
        O = 26,
        O_MR1 = 27,
        P = 28
    }

    public static class Build
    {
        public static class VERSION
        {
            /// <summary>Device state: the SDK level.</summary>
            public static BuildVersionCodes SdkInt { get; set; } = BuildVersionCodes.P;
        }
    }

    public static class Environment
    {
        /// <summary>Device state: the external storage folder.</summary>
        public static Java.IO.File ExternalStorageDirectory { get; set; }
    }

    public class Bundle : Java.Lang.Object
    {
    }

    public interface IBinder
    {
    }
}

namespace Android.Runtime
{
    [AttributeUsage(AttributeTargets.Parameter | AttributeTargets.ReturnValue)]
    public sealed class GeneratedEnumAttribute : Attribute
    {
    }
}

namespace Android.Util
{
    public static class Log
    {
        public static int Verbose(string tag, string message)
        {
            System.Diagnostics.Debug.WriteLine(tag + ": " + message);
            // Returns 0, unlike Android, whose Log methods return the number of bytes written.
            return 0;
        }

        public static int Debug(string tag, string message)
        {
            return Verbose(tag, message);
        }
    }

    public class DisplayMetrics : Java.Lang.Object
    {
        public int WidthPixels { get; set; }

        public int HeightPixels { get; set; }

        public float Density { get; set; } = 1f;
    }
}

namespace Android.Locations
{
    public enum Availability
    {
        OutOfService = 0,
        TemporarilyUnavailable = 1,
        Available = 2
    }

    public interface ILocationListener
    {
        void OnLocationChanged(Location location);

        void OnProviderDisabled(string provider);

        void OnProviderEnabled(string provider);

        void OnStatusChanged(string provider, Availability status, Bundle extras);
    }

    public class Location : Java.Lang.Object
    {
        /// <summary>
        /// The provider name is dropped, while Android keeps it as the location's provider.
        /// </summary>
        public Location(string provider)
        {
        }

        public double Latitude { get; set; }

        public double Longitude { get; set; }
    }

    public class LocationManager : Java.Lang.Object
    {
        public const string GpsProvider = "gps";
        private readonly HashSet<string> mEnabled = new HashSet<string>();
        private readonly List<KeyValuePair<string, ILocationListener>> mListeners = new List<KeyValuePair<string, ILocationListener>>();

        public bool IsProviderEnabled(string provider)
        {
            return mEnabled.Contains(provider);
        }

        public void RequestLocationUpdates(string provider, long minTime, float minDistance, ILocationListener listener)
        {
            // minTime and minDistance are ignored; each fix given by SetTestProviderLocation
            // reaches the listener. Android uses them to limit how often updates arrive.
            mListeners.Add(new KeyValuePair<string, ILocationListener>(provider, listener));
        }

        public void RemoveUpdates(ILocationListener listener)
        {
            mListeners.RemoveAll(l => l.Value == listener);
        }

        /// <summary>Device state: the provider switched on or off.</summary>
        public void SetTestProviderEnabled(string provider, bool enabled)
        {
            if (enabled)
            {
                mEnabled.Add(provider);
            }
            else
            {
                mEnabled.Remove(provider);
            }
        }

        /// <summary>Device state: a fix from the provider, given to each listener of that provider.</summary>
        public void SetTestProviderLocation(string provider, Location location)
        {
            foreach (var listener in mListeners.Where(l => l.Key == provider).ToList())
            {
                listener.Value.OnLocationChanged(location);
            }
        }
    }
}
