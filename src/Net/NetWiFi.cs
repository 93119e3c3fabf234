using System;
using System.Net;
using System.Net.Sockets;
using Android.Content;
using Android.Net.Wifi;
using Android.OS;

namespace Shared.Net
{
    public class NetWiFi
    {
        /// <summary>
        /// Chooses a path by API level: up to O it asks the Wi-Fi manager, at exactly O_MR1 it uses
        /// the active network's extra info, and later versions request permission first. Each path
        /// strips the double quotes around the name and passes "unknown id" when no name was read.
        /// </summary>
        public static void GetWIFISSID(Action<string> action)
        {            
            string ssid = "unknown id";

            if (Build.VERSION.SdkInt <= BuildVersionCodes.O)
            {
                WifiManager wifiManager = (WifiManager)Application.Activity.ApplicationContext.GetSystemService(Context.WifiService);

                if (wifiManager != null)
                {
                    WifiInfo wifiInfo = wifiManager.ConnectionInfo;
                    if (wifiInfo != null)
                    {
                        ssid = wifiInfo.SSID.Replace("\"", "");
                    }
                }

                // The first two paths invoke the action before returning; the third does so from
                // the permission callback.
                action?.Invoke(ssid);
                return;
            }

            if(Build.VERSION.SdkInt==BuildVersionCodes.O_MR1)
            {
                Android.Net.ConnectivityManager connManager = (Android.Net.ConnectivityManager)Application.Activity.ApplicationContext.GetSystemService(Context.ConnectivityService);
                if (connManager != null)
                {
                    var networkInfo = connManager.ActiveNetworkInfo;
                    if (networkInfo != null && networkInfo.IsConnected && networkInfo.ExtraInfo != null)
                    {
                        ssid = networkInfo.ExtraInfo.Replace("\"", "");
                    }
                }

                action?.Invoke(ssid);
                return;
            }
          

            // A denied permission still invokes the action, with the default name.
            var baseActivity = (Application.Activity as Shared.BaseActivity);
            baseActivity.SetPermission((bool granted) =>
            {
                if (granted)
                {
                    WifiManager wifiManager = (WifiManager)Application.Activity.ApplicationContext.GetSystemService(Context.WifiService);

                    if (wifiManager != null)
                    {
                        WifiInfo wifiInfo = wifiManager.ConnectionInfo;
                        ssid = wifiInfo.SSID.Replace("\"", "");
                    }
                }
                action?.Invoke(ssid);

            }, Android.Manifest.Permission.AccessFineLocation);
        }

        public string GetIPAddress()
        {
            string ipAddress = "127.0.0.1";

            try
            {
                Android.Net.Wifi.WifiInfo wifiInfo = ((WifiManager)Application.Activity.BaseContext.GetSystemService(Context.WifiService)).ConnectionInfo;



                if (wifiInfo.IpAddress == 0)
                {
                    var networkInterfaces = Java.Net.NetworkInterface.NetworkInterfaces;
                    while (networkInterfaces.HasMoreElements)
                    {
                        Java.Net.NetworkInterface networkInterface = networkInterfaces.NextElement() as Java.Net.NetworkInterface;
                        var enumIpAddr = networkInterface.InetAddresses;
                        while (enumIpAddr.HasMoreElements)
                        {
                            Java.Net.InetAddress inetAddress = enumIpAddr.NextElement() as Java.Net.InetAddress;
                            if (!inetAddress.IsLoopbackAddress)
                            {
                                if (inetAddress.GetType() == typeof(Java.Net.Inet4Address))
                                {
                                    return inetAddress.HostAddress;
                                }
                            }
                        }
                    }
                }
                else
                {
                    ipAddress = intToIp(wifiInfo.IpAddress);
                }
            }
            catch (Exception)
            {

            }


            return ipAddress;
        }
        /// <summary>
        /// Takes the lowest byte as the first octet, so 0x0101A8C0 becomes 192.168.1.1.
        /// </summary>
        private string intToIp(int i)
        {
            return ((i & 0xFF) + "."
                + ((i >> 8) & 0xFF) + "."
                + ((i >> 16) & 0xFF) + "."
                + ((i >> 24) & 0xFF));
        }

        public IPAddress IpAddress
        {
            get
            {
                return IPAddress.Parse(GetIPAddress());
            }
        }

        public IPAddress BroadcastIpAddress
        {
            get
            {
                return IPAddress.Parse(this.getBroadcastAddress());
            }
        }

        private String getBroadcastAddress()
        {
            string res = "0.0.0.0";

            var enumNetworkinterfaces = Java.Net.NetworkInterface.NetworkInterfaces;
            while (enumNetworkinterfaces.HasMoreElements)
            {
                Java.Net.NetworkInterface networkinterface = (Java.Net.NetworkInterface)enumNetworkinterfaces.NextElement();
                if (networkinterface.Name == "wlan0" || networkinterface.Name == "eth0")
                {
                    foreach (Java.Net.InterfaceAddress interfaceAddress in networkinterface.InterfaceAddresses)
                    {
                        Java.Net.InetAddress inetAddress = interfaceAddress.Address;
                        if (!inetAddress.IsLoopbackAddress && inetAddress.HostAddress.IndexOf(":") <= 0)
                        {
                            res = interfaceAddress.Broadcast.HostAddress;
                            break;
                        }
                    }
                }
            }

            return res;
        }
    }
}
