/*
 * Serves one client connection on its own Java thread: Run reads the request header, keeps the
 * path from the GET line and sends at most one reply before the socket is closed. Paths under
 * tasker/ either broadcast a named task or list tasks from a content provider. Other paths are
 * served as a music file when they equal a MusicInfo ID, or otherwise as a file inside the
 * document root. Replies share one header template, and each reply path calls Server.remove on the
 * socket before closing it.
 */
using Android.Content;
using Android.Util;
using Java.IO;
using Java.Net;
using Java.Util.Regex;
using System;

namespace Shared.Other
{

    class ServerHandler : Java.Lang.Thread
    {
        private BufferedReader reader;
        private PrintWriter writer;
        private string documentRoot;
        private Context context;
        private Java.Net.Socket toClient;

        public ServerHandler(String d, Context c, Java.Net.Socket s)
        {
            documentRoot = d;
            context = c;
            toClient = s;
        }

        /// <summary>
        /// Reads header lines until a blank one. At end of stream ReadLine returns null, so Trim
        /// throws, and the catch closes the socket without replying, as it does for any read error.
        /// </summary>
        public override void Run()
        {

            String line = "";
            Java.Util.Regex.Matcher match;

            try
            {
                reader = new BufferedReader(new InputStreamReader(
                    toClient.InputStream));
                while (true)
                {

                    String inputLine = reader.ReadLine().Trim();

                    if (inputLine == "")
                    {
                        break;
                    }
                    else
                    {
                        if (inputLine.Substring(0, 3) == "GET")
                        {
                            // Keeps the text between "GET /" and " HTTP/", so "GET
                            // /tasker/Lights%20On HTTP/1.1" gives "tasker/Lights%20On"; a later
                            // GET line would overwrite it.
                            int versionIndex = inputLine.IndexOf(" HTTP/");
                            line = inputLine.Substring(5, versionIndex - 5);

                        }
                    }

                }
            }
            catch (Exception)
            {
                com.renveto.on.Server.remove(toClient);
                try
                {
                    toClient.Close();
                }
                catch (Exception)
                {
                }
                return;
            }

            // Matches requires the whole path to fit, so a bare "tasker/" fails here and reaches
            // the task list below.
            match = Pattern.Compile("tasker/(.+)").Matcher(line);
            if (match.Matches())
            {
                try
                {
                    // Decoding turns "Lights%20On" into "Lights On" before the broadcast.
                    line = Java.Net.URLDecoder.Decode(match.Group(1), "UTF-8");
                    sendTasker(line);
                }
                catch (UnsupportedEncodingException e)
                {
                    e.PrintStackTrace();
                    showHtml("403.html");
                }

            }
            else
            {
                if (line == "tasker/")
                {
                    listTaskerTasks();
                    return;

                }
                showHtml(line);

            }
        }

        private void sendTasker(String taskName)
        {
            // Sends the task name as an extra on a broadcast, then replies with a short
            // confirmation.
            Intent intent = new Intent("net.dinglisch.android.tasker.ACTION_TASK");
            intent.PutExtra("task_name", taskName);
            context.SendBroadcast(intent);
            send("Sent task " + taskName + " to Tasker");
        }

        private void listTaskerTasks()
        {
            // Each row becomes a link to /tasker/<name> labelled with the project name and the
            // task name; a null cursor still yields a page with an empty list.
            Android.Database.ICursor cursor = context.ContentResolver.Query(Android.Net.Uri.Parse("content://net.dinglisch.android.tasker/tasks"), null, null, null, null);
            String page = "Found tasks:<ul>";

            if (cursor != null)
            {
                Android.Util.Log.Debug("Webserver", "Cursor is not null");
                int nameColumn = cursor.GetColumnIndex("name");
                int projectNameColumn = cursor.GetColumnIndex("project_name");
                while (cursor.MoveToNext())
                {
                    page = page + "<li><a href=\"/tasker/" + cursor.GetString(nameColumn)
                            + "\">" + cursor.GetString(projectNameColumn) + ": "
                            + cursor.GetString(nameColumn) + "</a></li>";
                }

                cursor.Close();
            }
            else
            {
                Android.Util.Log.Debug("Webserver", "Cursor is null");
            }

            page = page + "</ul>";
            send(page);

        }

        /// <summary>
        /// Fills the template with a 200 status and the UTF-8 byte count of text and writes both.
        /// It then calls Server.remove and closes the socket, and on failure it does the same
        /// cleanup while ignoring a second close error.
        /// </summary>
        private void send(String text)
        {

            String header = getHeaderBase();
            header = header.Replace("%code%", "200 ok");
            header = header.Replace("%length%", "" + System.Text.Encoding.UTF8.GetByteCount(text));
            try
            {
                writer = new PrintWriter(toClient.OutputStream, true);
                writer.Print(header);
                writer.Print(text);
                writer.Flush();

                com.renveto.on.Server.remove(toClient);
                toClient.Close();
            }
            catch (Exception)
            {
                com.renveto.on.Server.remove(toClient);
                try
                {
                    toClient.Close();
                }
                catch (Exception)
                {
                }
            }
        }

        /// <summary>
        /// Turns a request path into a file and a status: a MusicInfo ID match swaps in the item's
        /// Data as an absolute path, and other names are resolved under the document root.
        /// </summary>
        private void showHtml(String dokument)
        {
            string header;
            bool isMusic = false;

            for (int i = 0; i < MusicInfo.MusicInfoList.Count; i++)
            {
                var item = MusicInfo.MusicInfoList[i];
                if ((item.ID ??"")==dokument)
                {
                    dokument = item.Data;
                    isMusic = true;
                    break;
                }
            } 

            // An empty path serves index.html; a path containing ".." or ending in a slash is
            // replaced by the 403 or 404 page and loses its music status. Runs of slashes collapse
            // to one, so "a//b.html" becomes "a/b.html".
            if (dokument == "")
            {
                dokument = "index.html";
            }
            if (dokument.IndexOf("..") != -1)
            {
                dokument = "403.html";
                isMusic = false;
            }

            Android.Util.Log.Debug("Webserver", "Got " + dokument);
            dokument = System.Text.RegularExpressions.Regex.Replace(dokument, "/+", "/");
 
            if (dokument.Substring(dokument.Length - 1) == "/")
            {
                dokument = "404.html";
                isMusic = false;
            }

            Java.IO.File file = isMusic ? new Java.IO.File(dokument) : resolveFile(dokument);
            // resolveFile returns null for anything outside the document root, and that null turns
            // into the 403 page.
            if (file == null)
            {
                dokument = "403.html";
                file = resolveFile(dokument);
            }

            // The status follows the final name: 403.html gives 403, 404.html gives 404 and
            // anything else gives 200 OK. A file that does not exist then switches the reply to
            // 404 and serves 404.html.
            header = getHeaderBase();
            header = header.Replace("%code%", "403 Forbidden");
            if (dokument != "403.html")
            {
                header = getHeaderBase().Replace("%code%", dokument == "404.html" ? "404 File not found" : "200 OK");
            }
            try
            {
                if (file == null || !file.Exists())
                {
                    header = getHeaderBase();
                    header = header.Replace("%code%", "404 File not found");
                    dokument = "404.html"; 
                    file = resolveFile(dokument);
                }
            }
            catch (Exception)
            {

            }

            Android.Util.Log.Debug("Webserver", "Serving " + dokument);

            try
            {

                if (file != null && file.Exists())
                {

                    // The file is copied into memory in chunks of up to 4096 bytes so
                    // Content-Length can be filled in before any header byte is sent.
                    var fileInputStream = new FileInputStream(file);
                    var bufferedInputStream = new BufferedInputStream(fileInputStream);

                    BufferedOutputStream outputStream = new BufferedOutputStream(toClient.OutputStream);

                    var container = new ByteArrayOutputStream();

                    var buffer = new byte[4096];
                    var read = 0;

                    while ((read = bufferedInputStream.Read(buffer)) != -1)
                    {
                        container.Write(buffer, 0, read);
                    }
                    bufferedInputStream.Close();
                    container.Flush();

                    header = header.Replace("%length%", "" + container.Size());
                    outputStream.Write(System.Text.Encoding.UTF8.GetBytes(header));
                    outputStream.Write(container.ToByteArray());
                    outputStream.Flush();
                }
                else
                {
                    // Reached when no file could be found, not even the 404 page; the body is
                    // ASCII, so its character count equals its byte length.
                    header = getHeaderBase();
                    header = header.Replace("%code%","404 File not found");
                    header = header.Replace("%length%", "" + "404 - File not Found".Length);
                    writer = new PrintWriter(toClient.OutputStream, true);
                    writer.Print(header);
                    writer.Print("404 - File not Found");
                    writer.Flush();
                }
                com.renveto.on.Server.remove(toClient);
                toClient.Close();
            }
            catch (Exception)
            {
                com.renveto.on.Server.remove(toClient);
                try
                {
                    toClient.Close();
                }
                catch (Exception)
                {
                }
            }
        }

        /// <summary>
        /// Canonicalizes the root and the joined path, which resolves .. and symbolic links, and
        /// accepts the result only when it lies strictly below the root. The root itself, anything
        /// outside it, or any exception gives null.
        /// </summary>
        private Java.IO.File resolveFile(String name)
        {
            try
            {
                var root = new Java.IO.File(documentRoot).CanonicalFile;
                var file = new Java.IO.File(root, name).CanonicalFile;
                if (file.Path.StartsWith(root.Path + Java.IO.File.Separator))
                {
                    return file;
                }
            }
            catch (Exception)
            {
            }
            return null;
        }

        private String getHeaderBase()
        {
            // Callers replace %code% and %length%, and the empty line at the end separates the
            // header from the body.
            return "HTTP/1.1 %code%\n"
                    + "Server: AndroidWebserver/1.0\n"
                    + "Content-Length: %length%\n"
                    + "Connection: close\n"
                    + "Content-Type: text/html; charset=iso-8859-1\n\n";
        }
    }

}
