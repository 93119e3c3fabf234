// Stand-in for the Android host's Android.Content, Android.Content.PM, Android.Content.Res,
// Android.Database and Android.Net (Mono.Android). Activities and services are created and
// driven plainly; what a phone supplies (granted permissions, provider rows, package name,
// screen) is device state that the host side sets here.
using System;
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.Content.PM;
using Android.Content.Res;
using Android.Database;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Locations;
using Android.Net;
using Android.Net.Wifi;

namespace Android.Content
{
    public class Context : Java.Lang.Object
    {
        public const string WifiService = "wifi";
        public const string ConnectivityService = "connectivity";
        public const string NotificationService = "notification";
        public const string LocationService = "location";

        // One app per process: its managers, running services and receivers.
        private static readonly Dictionary<string, Java.Lang.Object> sSystemServices = new Dictionary<string, Java.Lang.Object>();
        private static readonly Dictionary<Type, Service> sServices = new Dictionary<Type, Service>();
        private static readonly List<KeyValuePair<BroadcastReceiver, IntentFilter>> sReceivers = new List<KeyValuePair<BroadcastReceiver, IntentFilter>>();
        private static readonly Android.App.Application sApplication = new Android.App.Application();
        private static int sStartId;

        /// <summary>The app's package name, as the device reports it.</summary>
        public static string DevicePackageName { get; set; }

        public string PackageName
        {
            get { return DevicePackageName; }
        }

        public Context ApplicationContext
        {
            get { return sApplication; }
        }

        public Context BaseContext
        {
            get { return this; }
        }

        public Resources Resources
        {
            get { return Resources.System; }
        }

        public PackageManager PackageManager { get; } = new PackageManager();

        public ContentResolver ContentResolver { get; } = new ContentResolver();

        public Java.Lang.Object GetSystemService(string name)
        {
            lock (sSystemServices)
            {
                if (!sSystemServices.TryGetValue(name, out var service))
                {
                    switch (name)
                    {
                        case WifiService: service = new WifiManager(); break;
                        case ConnectivityService: service = new ConnectivityManager(); break;
                        case NotificationService: service = new NotificationManager(); break;
                        case LocationService: service = new LocationManager(); break;
                    }
                    sSystemServices[name] = service;
                }
                return service;
            }
        }

        /// <summary>Creates the activity named by the intent, gives it the intent and calls OnCreate.</summary>
        public void StartActivity(Intent intent)
        {
            // Creates the activity and calls OnCreate synchronously on the caller's thread, with
            // no onStart or onResume after it. Android schedules the launch and runs the whole
            // lifecycle on the main thread.
            var activity = (Activity)Activator.CreateInstance(intent.Component);
            activity.Intent = intent;
            activity.OnCreate(null);
        }

        /// <summary>Creates the service on its first start (OnCreate), then calls OnStartCommand.</summary>
        public void StartService(Intent intent)
        {
            Service service;
            lock (sServices)
            {
                if (!sServices.TryGetValue(intent.Component, out service))
                {
                    service = (Service)Activator.CreateInstance(intent.Component);
                    sServices[intent.Component] = service;
                    service.OnCreate();
                }
            }
            // OnCreate and OnStartCommand run synchronously on the caller's thread with no flags.
            // Android delivers them later on the main thread.
            service.OnStartCommand(intent, 0, ++sStartId);
        }

        public bool StopService(Intent intent)
        {
            Service service;
            lock (sServices)
            {
                if (!sServices.Remove(intent.Component, out service))
                {
                    return false;
                }
            }
            service.OnDestroy();
            // A stopped service's foreground notification goes with it.
            ((NotificationManager)GetSystemService(NotificationService)).Cancel(service.mForegroundId);
            return true;
        }

        public Intent RegisterReceiver(BroadcastReceiver receiver, IntentFilter filter)
        {
            lock (sReceivers)
            {
                sReceivers.Add(new KeyValuePair<BroadcastReceiver, IntentFilter>(receiver, filter));
            }
            return null;
        }

        public void UnregisterReceiver(BroadcastReceiver receiver)
        {
            lock (sReceivers)
            {
                sReceivers.RemoveAll(r => r.Key == receiver);
            }
        }

        public void SendBroadcast(Intent intent)
        {
            List<BroadcastReceiver> receivers;
            lock (sReceivers)
            {
                receivers = sReceivers.Where(r => r.Value.Actions.Contains(intent.Action)).Select(r => r.Key).ToList();
            }
            foreach (var receiver in receivers)
            {
                // Receivers run synchronously on the sender's thread and are matched by action
                // alone. Android delivers broadcasts asynchronously on the main thread and also
                // matches categories and data.
                receiver.OnReceive(this, intent);
            }
        }
    }

    public class Intent : Java.Lang.Object
    {
        public const string ActionPick = "android.intent.action.PICK";
        public const string CategoryDefault = "android.intent.category.DEFAULT";
        private readonly Dictionary<string, object> mExtras = new Dictionary<string, object>();

        public Intent()
        {
        }

        public Intent(string action)
        {
            Action = action;
        }

        public Intent(Context context, System.Type type)
        {
            Component = type;
        }

        /// <summary>The class of the activity or service that the intent names.</summary>
        public System.Type Component { get; }

        public string Action { get; private set; }

        public string Type { get; private set; }

        public ICollection<string> Categories { get; } = new List<string>();

        public Android.Net.Uri Data { get; set; }

        public Intent SetAction(string action)
        {
            Action = action;
            return this;
        }

        public Intent AddCategory(string category)
        {
            Categories.Add(category);
            return this;
        }

        public Intent SetType(string type)
        {
            Type = type;
            return this;
        }

        public Intent PutExtra(string name, int value)
        {
            mExtras[name] = value;
            return this;
        }

        public Intent PutExtra(string name, string value)
        {
            mExtras[name] = value;
            return this;
        }

        public int GetIntExtra(string name, int defaultValue)
        {
            // A string stored under the name makes the cast throw, unlike Android, which returns
            // the default for a value of the wrong type.
            return mExtras.TryGetValue(name, out var value) ? (int)value : defaultValue;
        }

        public string GetStringExtra(string name)
        {
            return mExtras.TryGetValue(name, out var value) ? value as string : null;
        }
    }

    public abstract class BroadcastReceiver : Java.Lang.Object
    {
        public abstract void OnReceive(Context context, Intent intent);
    }

    public class IntentFilter : Java.Lang.Object
    {
        public IntentFilter(string action)
        {
            Actions.Add(action);
        }

        public ICollection<string> Actions { get; } = new List<string>();
    }

    /// <summary>Answers queries from the rows that the device's content providers hold.</summary>
    public class ContentResolver : Java.Lang.Object
    {
        private static readonly Dictionary<string, MatrixCursor> sProviders = new Dictionary<string, MatrixCursor>();

        /// <summary>Device state: the rows a provider holds at this URI (null removes them).</summary>
        public static void SetRows(string uri, MatrixCursor rows)
        {
            lock (sProviders)
            {
                sProviders[uri] = rows;
            }
        }

        /// <summary>A new cursor over the rows at the URI, or null where no provider answers.</summary>
        public ICursor Query(Android.Net.Uri uri, string[] projection, string selection, string[] selectionArgs, string sortOrder)
        {
            lock (sProviders)
            {
                // Ignores the projection, selection, arguments and sort order, and matches the URI
                // text exactly, while a real provider applies them all.
                return sProviders.TryGetValue(uri.ToString(), out var rows) && rows != null ? rows.Copy() : null;
            }
        }
    }
}

namespace Android.Content.PM
{
    public enum Permission
    {
        Granted = 0,
        Denied = -1
    }

    public class ApplicationInfo : Java.Lang.Object
    {
    }

    public class PackageManager : Java.Lang.Object
    {
        /// <summary>Device state: the permissions the app holds already.</summary>
        public static ISet<string> GrantedPermissions { get; } = new HashSet<string>();

        /// <summary>Device state: the permissions the user grants when asked.</summary>
        public static ISet<string> UserGrants { get; } = new HashSet<string>();

        public ApplicationInfo GetApplicationInfo(string packageName, int flags)
        {
            // Ignores the package name and flags. Android throws NameNotFoundException for a
            // package that is not installed.
            return new ApplicationInfo();
        }

        /// <summary>Device state: the app's launcher icon.</summary>
        public static Drawable ApplicationIcon { get; set; } = new BitmapDrawable(Bitmap.CreateBitmap(48, 48, Bitmap.Config.Argb8888));

        public Drawable GetApplicationIcon(ApplicationInfo info)
        {
            return ApplicationIcon;
        }
    }
}

namespace Android.Content.Res
{
    public class Resources : Java.Lang.Object
    {
        public static Resources System { get; } = new Resources();

        /// <summary>Device state: the screen's size and density.</summary>
        public Android.Util.DisplayMetrics DisplayMetrics { get; } = new Android.Util.DisplayMetrics();
    }
}

namespace Android.Database
{
    public interface ICursor
    {
        int GetColumnIndex(string columnName);

        bool MoveToFirst();

        bool MoveToNext();

        string GetString(int columnIndex);

        void Close();
    }

    public class MatrixCursor : Java.Lang.Object, ICursor
    {
        private readonly string[] mColumns;
        private readonly List<object[]> mRows;
        private int mPosition = -1;

        public MatrixCursor(string[] columnNames) : this(columnNames, new List<object[]>())
        {
        }

        private MatrixCursor(string[] columnNames, List<object[]> rows)
        {
            mColumns = columnNames;
            mRows = rows;
        }

        internal MatrixCursor Copy()
        {
            return new MatrixCursor(mColumns, mRows);
        }

        public void AddRow(object[] columnValues)
        {
            mRows.Add(columnValues);
        }

        public int GetColumnIndex(string columnName)
        {
            return Array.IndexOf(mColumns, columnName);
        }

        public bool MoveToFirst()
        {
            mPosition = 0;
            return mRows.Count > 0;
        }

        public bool MoveToNext()
        {
            mPosition = Math.Min(mPosition + 1, mRows.Count);
            return mPosition < mRows.Count;
        }

        public string GetString(int columnIndex)
        {
            return mRows[mPosition][columnIndex]?.ToString();
        }

        public void Close()
        {
        }
    }
}

namespace Android.Net
{
    public class Uri : Java.Lang.Object
    {
        private readonly string mUri;

        private Uri(string uri)
        {
            mUri = uri;
        }

        public static Uri Parse(string uriString)
        {
            return new Uri(uriString);
        }

        public override string ToString()
        {
            return mUri;
        }
    }

    public class NetworkInfo : Java.Lang.Object
    {
        public bool IsConnected { get; set; }

        public string ExtraInfo { get; set; }
    }

    public class ConnectivityManager : Java.Lang.Object
    {
        /// <summary>Device state: the active network, null when there is none.</summary>
        public NetworkInfo ActiveNetworkInfo { get; set; }
    }
}

namespace Android.Net.Wifi
{
    public class WifiInfo : Java.Lang.Object
    {
        public string SSID { get; set; }

        /// <summary>The IPv4 address with its first byte lowest, 0 when there is none.</summary>
        public int IpAddress { get; set; }
    }

    public class WifiManager : Java.Lang.Object
    {
        /// <summary>Device state: the Wi-Fi connection.</summary>
        public WifiInfo ConnectionInfo { get; set; }
    }
}
