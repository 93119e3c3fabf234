/*
 * These tests check permission answers, contact picking, picture cropping, the GPS service and
 * Wi-Fi lookups against the device state the host sets. Each test gets a new instance, so the
 * constructor clears both permission sets and launches the app, and Dispose puts back the static
 * SDK level, GPS switch, language and launcher icon that tests change. Every callback value lands
 * in answers, so one assert checks both the values and how many answers came. RunGps and Fix count
 * location fixes before, during and after the GPS service runs.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Graphics.Drawables;
using Android.Locations;
using Android.Net;
using Android.Net.Wifi;
using Android.OS;
using Android.Widget;
using Com.Hdl.Widget.Cropimage;
using Shared;
using Shared.Net;
using Xunit;
using Application = Shared.Application;
using P = Android.Manifest.Permission;

namespace Tests
{
    /// <summary>Permissions, contacts, crop, GPS and Wi-Fi on the device state the host sets.</summary>
    public class DeviceTests : IDisposable
    {
        private readonly BaseActivity activity;
        /// <summary>
        /// Callback values in arrival order; comparing it with a one-element array also proves the
        /// callback ran exactly once.
        /// </summary>
        private readonly List<object> answers = new List<object>();
        /// <summary>
        /// Captured at construction so Dispose can restore it after the GPS test installs an
        /// AdaptiveIconDrawable.
        /// </summary>
        private readonly Drawable launcherIcon = PackageManager.ApplicationIcon;

        public DeviceTests()
        {
            // Permissions are cleared before Launch, so the app starts holding none and no grant
            // carries over from an earlier test.
            PackageManager.GrantedPermissions.Clear();
            PackageManager.UserGrants.Clear();
            activity = Host.Launch();
        }

        public void Dispose()
        {
            // Permissions are not reset here; the next constructor clears them.
            Build.VERSION.SdkInt = BuildVersionCodes.P;
            BaseActivity.IsEnnableGPS = false;
            Language.CurrentLanguage = "English";
            PackageManager.ApplicationIcon = launcherIcon;
        }

        private T Manager<T>(string name)
        {
            // The cast goes through object so any T compiles; asking for the wrong type throws
            // InvalidCastException.
            return (T)(object)activity.ApplicationContext.GetSystemService(name);
        }

        /// <summary>
        /// held=true adds the permission to GrantedPermissions, already held before any request;
        /// otherwise it goes to UserGrants, granted only when the app asks. grant=false adds
        /// nothing.
        /// </summary>
        private static void Grant(bool grant, string permission, bool held = false)
        {
            if (grant)
            {
                (held ? PackageManager.GrantedPermissions : PackageManager.UserGrants).Add(permission);
            }
        }

        [Theory]
        [InlineData(true, false)]
        [InlineData(false, true)]
        [InlineData(false, false)]
        public void SetPermissionAnswersOnceWithWhatIsGranted(bool held, bool grantedOnAsking)
        {
            Grant(held, P.Camera, true);
            Grant(grantedOnAsking, P.Camera);

            activity.SetPermission(b => answers.Add(b), P.Camera);

            // Held or granted on asking, the single answer is true; with neither it is false.
            Assert.Equal(new object[] { held || grantedOnAsking }, answers);
        }

        [Theory]
        [InlineData(true)]
        [InlineData(false)]
        public void ContactsOpenReportsThePickedPhoneOrNulls(bool granted)
        {
            Grant(granted, P.ReadContacts);
            Contacts.ContactAction = (name, number) => answers.Add((name, number));
            // data1 carries the number and display_name the name; the rows are served for the URI
            // that the result intent returns.
            var rows = new Android.Database.MatrixCursor(new[] { "data1", "display_name" });
            rows.AddRow(new object[] { "555-0100", "Ann" });
            ContentResolver.SetRows("content://contacts/7", rows);

            Contacts.Open();

            var picker = activity.RequestedIntent;
            if (granted)
            {
                // The picker must be ACTION_PICK with the default category, the phone_v2 type and
                // request code 48.
                Assert.Equal((Intent.ActionPick, Intent.CategoryDefault, "vnd.android.cursor.dir/phone_v2", 48), (picker.Action, picker.Categories.Single(), picker.Type, activity.RequestedCode));
                activity.AnswerActivityResult(Result.Ok, new Intent { Data = Android.Net.Uri.Parse("content://contacts/7") });
            }
            // A refusal never opens the picker and still answers once, with (null, null).
            Assert.Equal(new object[] { granted ? ("Ann", "555-0100") : (null, null) }, answers);
            Assert.Equal(granted, picker != null);
        }

        /// <summary>
        /// Each case holds one permission in advance: camera=false, granted=true adds
        /// ReadExternalStorage and the gallery pick goes ahead, while camera=true, granted=false
        /// adds that same permission and the photo is refused.
        /// </summary>
        [Theory]
        [InlineData(true, true)]
        [InlineData(false, true)]
        [InlineData(true, false)]
        [InlineData(false, false)]
        public void CropScreenSavesTheDevicePictureOrAnswersNull(bool camera, bool granted)
        {
            // Refused: only the other's permission is held.
            PackageManager.GrantedPermissions.Add(camera == granted ? P.Camera : P.ReadExternalStorage);
            var folder = Directory.CreateTempSubdirectory().FullName;
            Android.OS.Environment.ExternalStorageDirectory = new Java.IO.File(folder);
            // Different one-byte pictures let the saved file show whether the camera or the
            // gallery was used.
            HDLCropImageActivity.CameraPicture = new byte[] { 1 };
            HDLCropImageActivity.GalleryPicture = new byte[] { 2 };

            (camera ? (Action<Action<string>, string, int, int, int>)CropImage.TakePicture : CropImage.SelectPicture)(answers.Add, "a.png", 3, 4, 300);

            var path = Path.Combine(folder, "a.png");
            if (granted)
            {
                var x = HDLCropImageActivity.LastIntent;
                Func<string, int> extra = name => x.GetIntExtra(name, 0);
                // Type is 101 for the camera and 102 for the gallery; the name, the 3 by 4 ratio
                // and 300 come through unchanged from the call.
                Assert.Equal((camera ? 101 : 102, "a.png", 3, 4, 300), (extra("Type"), x.GetStringExtra("FileName"), extra("ImageRatioX"), extra("ImageRatioY"), extra("ImageUotputY")));
                Assert.Equal(new byte[] { (byte)(camera ? 1 : 2) }, File.ReadAllBytes(path));
            }
            // Granted, the callback gets the file saved under the storage root; refused, it gets
            // null.
            Assert.Equal(new object[] { granted ? path : null }, answers);
            Directory.Delete(folder, true);
        }

        // The count of fixes that reach LocationAction: each listener registered so far gets one.
        private int Fix(LocationManager gps)
        {
            // Clearing first means the count holds only the fixes sent by this call.
            answers.Clear();
            gps.SetTestProviderLocation("gps", new Location("gps") { Longitude = 121.5, Latitude = 31.2 });
            return answers.Count;
        }

        // Starts the service and sends a fix (GPS on by then): its notification and the listeners it added,
        // which go once it stops.
        private (Notification, int) RunGps(bool enable, bool grant, bool gpsOn)
        {
            BaseActivity.IsEnnableGPS = enable;
            Grant(grant, P.AccessFineLocation);
            var gps = Manager<LocationManager>(Context.LocationService);
            var service = new Intent(activity, typeof(GPSLocationService));
            Application.LocationAction = (longitude, latitude) => answers.Add((longitude, latitude));
            // The provider starts in the case's state, so the service sees GPS off at start when
            // gpsOn is false.
            gps.SetTestProviderEnabled("gps", gpsOn);
            int before = Fix(gps);
            activity.StartService(service);
            // Turned on after the start so a fix can still reach a listener the service added
            // while GPS was off.
            gps.SetTestProviderEnabled("gps", true);
            int added = Fix(gps) - before;
            // Read before stopping; it is null when no notification with id 1 was posted.
            var shown = Manager<NotificationManager>(Context.NotificationService).GetNotification(1);
            activity.StopService(service);
            // After the stop the count falls back to its value from before the start, so every
            // listener the service added is gone.
            Assert.Equal(before, Fix(gps));
            return (shown, added);
        }

        /// <summary>
        /// On API 25 no notification appears, while 26 and 28 show a title in the current language;
        /// each case still gets exactly one added fix.
        /// </summary>
        [Theory]
        [InlineData(26, "Chinese", "获取定位信息")]
        [InlineData(25, "Chinese", null)]
        [InlineData(28, "English", "Get Location Information")]
        public void GpsServiceReportsEachFixInTheForegroundFromApi26(int sdk, string language, string title)
        {
            Build.VERSION.SdkInt = (BuildVersionCodes)sdk;
            Language.CurrentLanguage = language;
            PackageManager.ApplicationIcon = new AdaptiveIconDrawable();

            var (shown, added) = RunGps(true, true, true);

            Assert.Equal((title, 1), (shown?.Title, added));
            Assert.All(answers, fix => Assert.Equal((121.5, 31.2), fix));
            // A service instance answers a start with a null intent with Sticky.
            Assert.Equal(StartCommandResult.Sticky, new GPSLocationService().OnStartCommand(null, 0, 1));
        }

        [Theory]
        [InlineData(true, true, false, "Chinese", "请打开GPS...")]
        [InlineData(true, true, false, "English", "Please open GPS...")]
        [InlineData(false, true, true, "English", null)]
        [InlineData(true, false, true, "English", null)]
        public void GpsOffShowsItsToastAndSwitchedOffOrRefusedDoesNothing(bool enable, bool grant, bool gpsOn, string language, string toast)
        {
            Language.CurrentLanguage = language;
            // Showing a toast with null text resets LastShownText, so only a toast from this run
            // can match.
            Toast.MakeText(activity, null, ToastLength.Short).Show();

            var (shown, added) = RunGps(enable, grant, gpsOn);

            // A toast appears only when the switch is on and the permission is granted but GPS is
            // off; none of these cases adds a listener.
            Assert.Equal((toast, 0), (Toast.LastShownText, added));
            if (toast == null)
            {
                Assert.Null(shown);
                // With the switch off or the permission refused, no notification is posted and no
                // permission ends up held.
                Assert.Empty(PackageManager.GrantedPermissions);
            }
        }

        /// <summary>
        /// Expected: API 26 takes the SSID from WifiManager, 27 from the active network's
        /// ExtraInfo, and 28 reads WifiManager only with fine location granted; otherwise the
        /// answer is unknown id. The surrounding quotes are removed in each case.
        /// </summary>
        [Theory]
        [InlineData(26, true, false, "wifi")]
        [InlineData(27, true, false, "net")]
        [InlineData(28, true, true, "wifi")]
        [InlineData(28, true, false, "unknown id")]
        [InlineData(26, false, true, "unknown id")]
        [InlineData(27, false, true, "unknown id")]
        public void WifiSsidComesFromEachSdkBranch(int sdk, bool known, bool grant, string expected)
        {
            Build.VERSION.SdkInt = (BuildVersionCodes)sdk;
            Grant(grant, P.AccessFineLocation);
            Manager<WifiManager>(Context.WifiService).ConnectionInfo = known ? new WifiInfo { SSID = "\"wifi\"" } : null;
            // ExtraInfo is always set, but IsConnected is false when unknown, so API 27 answers
            // unknown id.
            Manager<ConnectivityManager>(Context.ConnectivityService).ActiveNetworkInfo = new NetworkInfo { IsConnected = known, ExtraInfo = "\"net\"" };

            NetWiFi.GetWIFISSID(answers.Add);

            Assert.Equal(new object[] { expected }, answers);
        }

        [Theory]
        [InlineData(0x0100A8C0, "192.168.0.1")]
        [InlineData(unchecked((int)0xC800A8C0), "192.168.0.200")]
        [InlineData(0, null)]
        public void IpAddressComesFromTheWifiIntOrTheMachinesInterfaces(int wifiIp, string expected)
        {
            Manager<WifiManager>(Context.WifiService).ConnectionInfo = new WifiInfo { IpAddress = wifiIp };
            var nics = NetworkInterface.GetAllNetworkInterfaces();
            Func<NetworkInterface, UnicastIPAddressInformation> v4 = n => n.GetIPProperties().UnicastAddresses.FirstOrDefault(a => a.Address.AddressFamily == AddressFamily.InterNetwork && !IPAddress.IsLoopback(a.Address));
            expected ??= nics.Select(v4).FirstOrDefault(a => a != null)?.Address.ToString() ?? "127.0.0.1";
            // The broadcast address: the last wlan0 or eth0's IPv4 address with its host part all ones.
            var w = nics.Where(n => n.Name == "wlan0" || n.Name == "eth0").Select(v4).LastOrDefault(a => a != null);
            var net = new NetWiFi();

            Assert.Equal((expected, IPAddress.Parse(expected)), (net.GetIPAddress(), net.IpAddress));
            Assert.Equal(w == null ? IPAddress.Any : new IPAddress(w.Address.GetAddressBytes().Zip(w.IPv4Mask.GetAddressBytes(), (b, m) => (byte)(b | ~m)).ToArray()), net.BroadcastIpAddress);
        }
    }
}
