using System;
using System.Collections.Generic;
using Android.Content;
using Shared.Other;

namespace com.renveto.on
{
    /// <summary>
    /// Listens on Port and hands each connection to a ServerHandler thread.
    /// </summary>
    public class Server : Java.Lang.Thread
    {
        /// <summary>
        /// The port the server listens on: 8080 unless the app or a test sets another.
        /// </summary>
        public static int Port = 8080;
        private static readonly List<Java.Net.Socket> sClients = new List<Java.Net.Socket>();
        private readonly string mDocumentRoot;
        private readonly Context mContext;
        private readonly Java.Net.ServerSocket mServerSocket;

        public Server(string documentRoot, Context context)
        {
            mDocumentRoot = documentRoot;
            mContext = context;
            mServerSocket = new Java.Net.ServerSocket(Port);
        }

        public override void Run()
        {
            while (!IsInterrupted)
            {
                Java.Net.Socket client;
                try
                {
                    client = mServerSocket.Accept();
                }
                catch (Exception)
                {
                    // The listening socket is closed.
                    return;
                }
                lock (sClients)
                {
                    sClients.Add(client);
                }
                new ServerHandler(mDocumentRoot, mContext, client).Start();
            }
        }

        public void stopServer()
        {
            mServerSocket.Close();
        }

        /// <summary>
        /// Drops a client whose answer is sent.
        /// </summary>
        public static void remove(Java.Net.Socket client)
        {
            lock (sClients)
            {
                sClients.Remove(client);
            }
        }
    }
}
