/*
 * MusicService is started on a free loopback port, and its HTTP server is checked with raw
 * requests. Serve points external storage to a new temp folder, launches the app, starts the
 * service, runs the test body, and then always stops the service and deletes the folder. Fetch
 * reads a response until the server closes the connection, and Get splits it into status and body
 * after checking Content-Length. Pages are compared with the files under WebServer in that folder.
 * Songs come from the static MusicInfo list, and the task list comes from content rows, with a
 * task run by broadcast.
 */
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.RegularExpressions;
using Android.Content;
using Android.Database;
using Shared;
using Shared.Other;
using Xunit;

namespace Tests
{
    public class MusicServerTests
    {
        /// <summary>
        /// Content URI whose rows the service lists as tasks.
        /// </summary>
        const string Tasks = "content://net.dinglisch.android.tasker/tasks";
        /// <summary>
        /// Broadcast action the service sends to run a task by name.
        /// </summary>
        const string Run = "net.dinglisch.android.tasker.ACTION_TASK";

        class Tasker : BroadcastReceiver
        {
            public string Task;

            public override void OnReceive(Context context, Intent intent)
            {
                // Holds the task_name of the last broadcast received; it stays null until one
                // arrives.
                Task = intent.GetStringExtra("task_name");
            }
        }

        // A fresh storage folder and port, the app's start, the service; stopped after the test.
        static void Serve(Action<BaseActivity, string> test)
        {
            // Port 0 lets the system choose a free port, which is stored and released so the
            // service can bind it.
            var free = new TcpListener(IPAddress.Loopback, 0);
            free.Start();
            com.renveto.on.Server.Port = ((IPEndPoint)free.LocalEndpoint).Port;
            free.Stop();
            var dir = Directory.CreateTempSubdirectory().FullName;
            Android.OS.Environment.ExternalStorageDirectory = new Java.IO.File(dir);
            var activity = Host.Launch();
            var service = new Intent(activity, typeof(MusicService));
            activity.StartService(service);
            // The finally block stops the service and removes the folder even when an assert
            // fails.
            try
            {
                test(activity, dir);
            }
            finally
            {
                activity.StopService(service);
                Directory.Delete(dir, true);
            }
        }

        // A raw request (HttpClient would fold ".."), read to the close, byte for char.
        static string Fetch(string path)
        {
            // The timeouts make a server that never answers or never closes fail the test instead
            // of hanging it.
            using var client = new TcpClient { ReceiveTimeout = 5000, SendTimeout = 5000 };
            client.Connect(IPAddress.Loopback, com.renveto.on.Server.Port);
            client.GetStream().Write(Encoding.ASCII.GetBytes("GET /" + path + " HTTP/1.1\r\nHost: x\r\n\r\n"));
            var all = new MemoryStream();
            client.GetStream().CopyTo(all);
            // Latin1 maps each byte to one char, so binary bodies compare exactly and string
            // length equals byte count.
            return Encoding.Latin1.GetString(all.ToArray());
        }

        // Status and body of a request.
        static (int, string) Get(string path)
        {
            var text = Fetch(path);
            // The header ends at the first blank line, with or without carriage returns.
            var end = Regex.Match(text, "\r?\n\r?\n");
            var body = text.Substring(end.Index + end.Length);
            Assert.Matches("Content-Length: " + body.Length + "\r?\n", text.Substring(0, end.Index + 1));
            // In "HTTP/1.1 200 OK" the code sits at chars 9 to 11.
            return (int.Parse(text.Substring(9, 3)), body);
        }

        static string Read(string path)
        {
            return File.ReadAllText(path, Encoding.Latin1);
        }

        [Fact]
        public void TheServiceServesItsIndexUntilStopped()
        {
            Serve((activity, dir) =>
            {
                // A second start while the service is running must leave it serving.
                activity.StartService(new Intent(activity, typeof(MusicService)));
                Assert.Equal((200, Read(dir + "/WebServer/index.html")), Get(""));
                // The served file is closed again.
                File.Open(dir + "/WebServer/index.html", FileMode.Open, FileAccess.ReadWrite, FileShare.None).Dispose();
            });
            // Once Serve has stopped the service, connecting is refused.
            Assert.Throws<SocketException>(() => Get(""));
        }

        /// <summary>
        /// A path climbing out with ".." gets 403; a missing file or folder gets 404.
        /// </summary>
        [Theory]
        [InlineData("../x.html", 403, "403.html")]
        [InlineData("missing.html", 404, "404.html")]
        [InlineData("missing/", 404, "404.html")]
        public void ABadPathGetsItsErrorPageAndStatus(string path, int code, string page)
        {
            Serve((activity, dir) =>
            {
                Assert.Equal((code, Read(dir + "/WebServer/" + page)), Get(path));
            });
        }

        [Fact]
        public void AFolderRequestIsClosedUnanswered()
        {
            Serve((activity, dir) =>
            {
                Directory.CreateDirectory(dir + "/WebServer/songs");
                // An empty result means the server closed the connection without sending a byte.
                Assert.Empty(Fetch("songs"));
            });
        }

        [Fact]
        public void AMusicIdGetsThatEntrysFile()
        {
            Serve((activity, dir) =>
            {
                // 7 shares no factor with 256, so the bytes run through all 256 values, non-text
                // ones included.
                var song = Enumerable.Range(0, 9000).Select(i => (byte)(i * 7)).ToArray();
                File.WriteAllBytes(dir + "/b.mp3", song);
                // Entry 1 points at a file that was never written, so request 2 succeeds only if
                // it is looked up by ID.
                MusicInfo.MusicInfoList.Add(new MusicInfo { ID = "1", Data = dir + "/a.mp3" });
                MusicInfo.MusicInfoList.Add(new MusicInfo { ID = "2", Data = dir + "/b.mp3" });
                try
                {
                    Assert.Equal((200, Encoding.Latin1.GetString(song)), Get("2"));
                }
                finally
                {
                    // The list is static, so it is emptied to keep entries out of other tests.
                    MusicInfo.MusicInfoList.Clear();
                }
            });
        }

        [Fact]
        public void TaskerListsTheDevicesTasksAndRunsOneByName()
        {
            var rows = new MatrixCursor(new[] { "name", "project_name" });
            rows.AddRow(new object[] { "Lights On", "Home" });
            rows.AddRow(new object[] { "Door", "Garage" });
            // A row with a non-ASCII name is listed along with the others.
            rows.AddRow(new object[] { "Tür", "Garage" });
            ContentResolver.SetRows(Tasks, rows);
            var tasker = new Tasker();
            Serve((activity, dir) =>
            {
                activity.RegisterReceiver(tasker, new IntentFilter(Run));
                try
                {
                    var (status, list) = Get("tasker/");
                    Assert.Equal(200, status);
                    // Only the end of the link is matched, since the href for a name with a space
                    // may be encoded.
                    Assert.Contains("Home: Lights On</a>", list);
                    Assert.Contains("<a href=\"/tasker/Door\">Garage: Door</a>", list);
                    // The plus stands for a space, and the decoded name is what the receiver must
                    // get.
                    var (_, sent) = Get("tasker/Lights+On");
                    Assert.Equal("Lights On", tasker.Task);
                    Assert.Contains("Sent task Lights On to Tasker", sent);
                }
                finally
                {
                    activity.UnregisterReceiver(tasker);
                    // Setting null removes the rows from the content resolver.
                    ContentResolver.SetRows(Tasks, null);
                }
            });
        }
    }
}
