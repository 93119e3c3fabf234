/*
 * Runs an embedded file server for the lifetime of this Android service: OnCreate starts it and
 * OnDestroy stops it. Before the server starts, the document root on external storage is created
 * if missing and seeded with an index page and 403 and 404 error pages. OnBind returns null, so
 * the service offers no binding interface.
 */
using Android.App;
using Android.Content;
using Android.OS;
using Android.Util;
using Java.IO;
using System;
using com.renveto.on;
namespace Shared.Other
{
    [Android.App.Service]
    public class MusicService : Android.App.Service
    {

        private com.renveto.on.Server server;
        /// <summary>
        /// Set before the server starts and cleared when starting fails or the server is stopped,
        /// so a second start is skipped while one is running.
        /// </summary>
        private bool isRunning;

        public override IBinder OnBind(Intent intent)
        {
            return null;
        }

        public override void OnCreate()
        {
            base.OnCreate();
            startServer();
        }

        public override void OnDestroy()
        {
            base.OnDestroy();
            stopServer();
        }

        /// <summary>
        /// Recomputed on each read; the trailing slash lets file names be appended directly, as in
        /// documentRoot + "index.html".
        /// </summary>
        private String documentRoot
        {
            get
            {
                return Android.OS.Environment.ExternalStorageDirectory.AbsolutePath + "/WebServer/";
            }
        }

        private void initDocumentRoot()
        {

            try
            {
                // Seeding happens only when the folder is missing, so existing pages are left
                // untouched; Mkdir creates only the last path level.
                if (!new Java.IO.File(documentRoot).Exists())
                {
                    new Java.IO.File(documentRoot).Mkdir();
                    BufferedWriter indexHTML = new BufferedWriter(new FileWriter(documentRoot + "index.html"));
                    indexHTML.Write("<html><head><title>Android Webserver</title>");

                    indexHTML.Write("</head>");
                    indexHTML.Write("<body>Willkommen auf dem Android Webserver.");
                    indexHTML.Write("<br><br>Die HTML-Dateien liegen in " + documentRoot
                            + ", der Sourcecode dieser App auf ");
                    indexHTML.Write("<a href=\"https://code.example/webserver\">Github</a>");
                    indexHTML.Write("</body></html>");
                    indexHTML.Flush();
                    indexHTML.Close();

                    BufferedWriter _403HTML = new BufferedWriter(new FileWriter(
                            documentRoot + "403.html"));
                    _403HTML.Write("<html><head><title>Error 403</title>");

                    _403HTML.Write("</head>");
                    _403HTML.Write("<body>403 - Forbidden</body></html>");
                    _403HTML.Flush();
                    _403HTML.Close();

                    BufferedWriter _404HTML = new BufferedWriter(new FileWriter(
                            documentRoot + "404.html"));
                    _404HTML.Write("<html><head><title>Error 404</title>");

                    _404HTML.Write("</head>");
                    _404HTML.Write("<body>404 - File not found</body></html>");
                    _404HTML.Flush();
                    _404HTML.Close();
                }
            }
            catch (Exception e)
            {
                // Errors are only logged, so startServer goes on to create the server.
                Log.Verbose("ERROR", e.Message);
            }
        }

        private void startServer()
        {
            try
            {
                if (isRunning)
                {
                    return;
                }
                isRunning = true;
                initDocumentRoot();
                server = new Server(documentRoot, this.ApplicationContext);
                server.Start();
            }
            catch (Exception e)
            {
                isRunning = false;
                Log.Verbose("ERROR", e.Message);
            }

        }

        private void stopServer()
        {
            try
            {
                if (server != null)
                {
                    // The server's own stop is called before Interrupt, and any exception is
                    // swallowed so OnDestroy completes.
                    server.stopServer();
                    server.Interrupt();
                    isRunning = false;
                }
            }
            catch
            {
            }
        }
    }
}
