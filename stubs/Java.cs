// Stand-in for the Java side of the Android host (Mono.Android's Java.Lang, Java.IO, Java.Net,
// Java.Util and Java.Util.Regex). Each type hands its work on to .NET and keeps the Java
// semantics that its callers rely on.
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using System.Text;
using System.Web;

namespace Java.Lang
{
    public class Object
    {
    }

    public class Exception : System.Exception
    {
        public Exception(string message) : base(message)
        {
        }

        public void PrintStackTrace()
        {
            System.Console.Error.WriteLine(this);
        }
    }

    public sealed class Boolean : Object
    {
        public static readonly Boolean True = new Boolean(true);
        public static readonly Boolean False = new Boolean(false);
        private readonly bool mValue;

        private Boolean(bool value)
        {
            mValue = value;
        }

        public bool BooleanValue()
        {
            return mValue;
        }
    }

    /// <summary>
    /// A Java thread on a .NET background thread. As in Java, Interrupt only sets the flag.
    /// </summary>
    public class Thread : Object
    {
        private readonly System.Threading.Thread mThread;

        public Thread()
        {
            // A background thread does not keep the process alive, unlike a Java thread, which is
            // not a daemon unless set so.
            mThread = new System.Threading.Thread(Run) { IsBackground = true };
        }

        public bool IsInterrupted { get; private set; }

        public void Start()
        {
            mThread.Start();
        }

        public virtual void Run()
        {
        }

        /// <summary>
        /// A thread blocked in sleep or wait is not woken in this stub, unlike Java, where it gets
        /// InterruptedException.
        /// </summary>
        public void Interrupt()
        {
            IsInterrupted = true;
        }
    }
}

namespace Java.IO
{
    public class IOException : Java.Lang.Exception
    {
        public IOException(string message) : base(message)
        {
        }
    }

    public class UnsupportedEncodingException : IOException
    {
        public UnsupportedEncodingException(string message) : base(message)
        {
        }
    }

    public class File : Java.Lang.Object
    {
        public static readonly string Separator = "/";

        public File(string path)
        {
            // Java drops a trailing separator and folds repeated ones.
            Path = path.Length > 1 ? path.Replace("//", "/").TrimEnd('/') : path;
        }

        public File(File parent, string child) : this(parent.Path + Separator + child)
        {
        }

        public string Path { get; }

        public string AbsolutePath
        {
            // GetFullPath also folds . and .. parts, which Java's getAbsolutePath leaves in place.
            get { return System.IO.Path.GetFullPath(Path); }
        }

        public File CanonicalFile
        {
            // Links are not resolved in this stub, unlike Java's getCanonicalFile.
            get { return new File(AbsolutePath); }
        }

        public bool Exists()
        {
            return System.IO.File.Exists(Path) || Directory.Exists(Path);
        }

        /// <summary>Creates this folder only, as Java does: false when it exists or its parent doesn't.</summary>
        public bool Mkdir()
        {
            if (Exists() || !Directory.Exists(System.IO.Path.GetDirectoryName(AbsolutePath)))
            {
                return false;
            }
            Directory.CreateDirectory(Path);
            return true;
        }
    }

    public class Writer : Java.Lang.Object
    {
        internal readonly TextWriter mWriter;

        protected Writer(TextWriter writer)
        {
            mWriter = writer;
        }

        public void Write(string text)
        {
            mWriter.Write(text);
        }

        public void Flush()
        {
            mWriter.Flush();
        }

        public void Close()
        {
            mWriter.Dispose();
        }
    }

    public class FileWriter : Writer
    {
        public FileWriter(string path) : base(new StreamWriter(path))
        {
        }
    }

    public class BufferedWriter : Writer
    {
        public BufferedWriter(Writer writer) : base(writer.mWriter)
        {
        }
    }

    public class PrintWriter : Writer
    {
        /// <summary>
        /// AutoFlush flushes on every write in this stub, where Java's autoFlush flushes only on
        /// println, printf and format.
        /// </summary>
        public PrintWriter(Stream stream, bool autoFlush) : base(new StreamWriter(stream, new UTF8Encoding(false)) { AutoFlush = autoFlush })
        {
        }

        public void Print(string text)
        {
            Write(text);
        }
    }

    public class Reader : Java.Lang.Object
    {
        internal readonly TextReader mReader;

        protected Reader(TextReader reader)
        {
            mReader = reader;
        }
    }

    public class InputStreamReader : Reader
    {
        public InputStreamReader(Stream stream) : base(new StreamReader(stream))
        {
        }
    }

    public class BufferedReader : Reader
    {
        public BufferedReader(Reader reader) : base(reader.mReader)
        {
        }

        /// <summary>The next line, or null at the end of the stream.</summary>
        public string ReadLine()
        {
            return mReader.ReadLine();
        }
    }

    public class InputStream : Java.Lang.Object
    {
        internal readonly Stream mStream;

        protected InputStream(Stream stream)
        {
            mStream = stream;
        }

        /// <summary>The count of bytes read, or -1 at the end of the stream.</summary>
        public int Read(byte[] buffer)
        {
            int read = mStream.Read(buffer, 0, buffer.Length);
            // An empty buffer also gives -1 in this stub, where Java returns 0.
            return read == 0 ? -1 : read;
        }

        public void Close()
        {
            mStream.Dispose();
        }
    }

    public class FileInputStream : InputStream
    {
        public FileInputStream(File file) : base(System.IO.File.OpenRead(file.Path))
        {
        }
    }

    public class BufferedInputStream : InputStream
    {
        public BufferedInputStream(InputStream input) : base(input.mStream)
        {
        }
    }

    public class OutputStream : Java.Lang.Object
    {
        internal readonly Stream mStream;

        protected OutputStream(Stream stream)
        {
            mStream = stream;
        }

        public void Write(byte[] buffer)
        {
            mStream.Write(buffer, 0, buffer.Length);
        }

        public void Write(byte[] buffer, int offset, int count)
        {
            mStream.Write(buffer, offset, count);
        }

        public void Flush()
        {
            mStream.Flush();
        }
    }

    public class BufferedOutputStream : OutputStream
    {
        public BufferedOutputStream(Stream stream) : base(stream)
        {
        }
    }

    public class ByteArrayOutputStream : OutputStream
    {
        public ByteArrayOutputStream() : base(new MemoryStream())
        {
        }

        public int Size()
        {
            return (int)mStream.Length;
        }

        public byte[] ToByteArray()
        {
            return ((MemoryStream)mStream).ToArray();
        }
    }
}

namespace Java.Util
{
    public interface IEnumeration
    {
        bool HasMoreElements { get; }

        Java.Lang.Object NextElement();
    }

    internal class Enumeration : IEnumeration
    {
        private readonly IEnumerator<Java.Lang.Object> mItems;
        private bool mHasMore;

        public Enumeration(IEnumerable<Java.Lang.Object> items)
        {
            mItems = items.GetEnumerator();
            mHasMore = mItems.MoveNext();
        }

        public bool HasMoreElements
        {
            get { return mHasMore; }
        }

        public Java.Lang.Object NextElement()
        {
            var item = mItems.Current;
            mHasMore = mItems.MoveNext();
            return item;
        }
    }
}

namespace Java.Util.Regex
{
    public class Pattern : Java.Lang.Object
    {
        private readonly string mPattern;

        private Pattern(string pattern)
        {
            mPattern = pattern;
        }

        public static Pattern Compile(string pattern)
        {
            return new Pattern(pattern);
        }

        public Matcher Matcher(string input)
        {
            return new Matcher(mPattern, input);
        }
    }

    public class Matcher : Java.Lang.Object
    {
        private readonly string mPattern;
        private readonly string mInput;
        private System.Text.RegularExpressions.Match mMatch;

        internal Matcher(string pattern, string input)
        {
            mPattern = pattern;
            mInput = input;
        }

        /// <summary>True when the pattern matches the whole input.</summary>
        public bool Matches()
        {
            mMatch = System.Text.RegularExpressions.Regex.Match(mInput, "\\A(?:" + mPattern + ")\\z");
            return mMatch.Success;
        }

        public string Group(int group)
        {
            // A group that took no part in the match gives an empty string in this stub, where
            // Java gives null.
            return mMatch.Groups[group].Value;
        }
    }
}

namespace Java.Net
{
    public class Socket : Java.Lang.Object
    {
        private readonly System.Net.Sockets.Socket mSocket;
        private readonly NetworkStream mStream;

        internal Socket(System.Net.Sockets.Socket socket)
        {
            mSocket = socket;
            mStream = new NetworkStream(socket, true);
        }

        public Stream InputStream
        {
            get { return mStream; }
        }

        public Stream OutputStream
        {
            get { return mStream; }
        }

        public void Close()
        {
            mStream.Dispose();
        }
    }

    public class ServerSocket : Java.Lang.Object
    {
        private readonly TcpListener mListener;

        public ServerSocket(int port)
        {
            mListener = new TcpListener(System.Net.IPAddress.Any, port);
            mListener.Start();
        }

        /// <summary>Waits for the next connection; throws once the socket is closed.</summary>
        public Socket Accept()
        {
            return new Socket(mListener.AcceptSocket());
        }

        public void Close()
        {
            mListener.Stop();
        }
    }

    public static class URLDecoder
    {
        /// <summary>Decodes '+' to a space and each %xx, as Java does.</summary>
        public static string Decode(string s, string enc)
        {
            Encoding encoding;
            try
            {
                encoding = Encoding.GetEncoding(enc);
            }
            catch (System.ArgumentException)
            {
                throw new Java.IO.UnsupportedEncodingException(enc);
            }
            // A malformed %xx sequence is left as it is in this stub, unlike Java, which throws
            // IllegalArgumentException.
            return HttpUtility.UrlDecode(s, encoding);
        }
    }

    public class InetAddress : Java.Lang.Object
    {
        internal readonly System.Net.IPAddress mAddress;

        internal InetAddress(System.Net.IPAddress address)
        {
            mAddress = address;
        }

        internal static InetAddress From(System.Net.IPAddress address)
        {
            return address.AddressFamily == AddressFamily.InterNetwork ? new Inet4Address(address) : new Inet6Address(address);
        }

        public bool IsLoopbackAddress
        {
            get { return System.Net.IPAddress.IsLoopback(mAddress); }
        }

        public string HostAddress
        {
            get { return mAddress.ToString(); }
        }
    }

    public sealed class Inet4Address : InetAddress
    {
        internal Inet4Address(System.Net.IPAddress address) : base(address)
        {
        }
    }

    public sealed class Inet6Address : InetAddress
    {
        internal Inet6Address(System.Net.IPAddress address) : base(address)
        {
        }
    }

    public class InterfaceAddress : Java.Lang.Object
    {
        internal InterfaceAddress(UnicastIPAddressInformation info)
        {
            Address = InetAddress.From(info.Address);
            if (info.Address.AddressFamily == AddressFamily.InterNetwork)
            {
                // The broadcast address: the host part of the address all ones.
                byte[] address = info.Address.GetAddressBytes();
                byte[] mask = info.IPv4Mask.GetAddressBytes();
                Broadcast = InetAddress.From(new System.Net.IPAddress(address.Select((b, i) => (byte)(b | ~mask[i])).ToArray()));
            }
        }

        public InetAddress Address { get; }

        /// <summary>The broadcast address for IPv4, null for IPv6.</summary>
        public InetAddress Broadcast { get; }
    }

    /// <summary>The machine's network interfaces, read through .NET.</summary>
    public class NetworkInterface : Java.Lang.Object
    {
        private readonly System.Net.NetworkInformation.NetworkInterface mInterface;

        private NetworkInterface(System.Net.NetworkInformation.NetworkInterface networkInterface)
        {
            mInterface = networkInterface;
        }

        public static Java.Util.IEnumeration NetworkInterfaces
        {
            get
            {
                return new Java.Util.Enumeration(System.Net.NetworkInformation.NetworkInterface.GetAllNetworkInterfaces().Select(n => new NetworkInterface(n)));
            }
        }

        public string Name
        {
            get { return mInterface.Name; }
        }

        public Java.Util.IEnumeration InetAddresses
        {
            get { return new Java.Util.Enumeration(InterfaceAddresses.Select(a => a.Address)); }
        }

        public IList<InterfaceAddress> InterfaceAddresses
        {
            get { return mInterface.GetIPProperties().UnicastAddresses.Select(a => new InterfaceAddress(a)).ToList(); }
        }
    }
}
