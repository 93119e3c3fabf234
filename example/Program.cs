// The host's part: it sets the device state the app needs, launches the app as the device does,
// starts the music web server as the app does, and serves until Enter.
using System;
using System.IO;
using Android.Content;

class Program
{
    static void Main()
    {
        Android.Content.Res.Resources.System.DisplayMetrics.WidthPixels = 1080;
        Android.Content.Res.Resources.System.DisplayMetrics.HeightPixels = 1920;
        Android.OS.Environment.ExternalStorageDirectory = new Java.IO.File(Path.GetTempPath());

        var device = new Android.App.Application();
        device.StartActivity(new Intent(device, typeof(Shared.Droid.SplashActivity)));

        var activity = Shared.Application.Activity;
        var music = new Intent(activity, typeof(Shared.Other.MusicService));
        activity.StartService(music);
        Console.WriteLine("Serving " + Android.OS.Environment.ExternalStorageDirectory.AbsolutePath + "/WebServer/ on http://127.0.0.1:" + com.renveto.on.Server.Port + "/ (Enter stops it)");
        Console.ReadLine();
        activity.StopService(music);
    }
}
