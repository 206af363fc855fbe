/*
 * Provides local TCP helpers as int extension methods. GetFreePort reserves a port that no
 * listener uses and no earlier call has reserved, and Clear releases a reservation. The connect
 * helpers open a client socket to a port on the host's first IPv4 address, retrying while the
 * server may still be starting. The reservation set and the resolved address are static and shared
 * by the whole process. The reservation set is guarded by a lock, but the address cache is not.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using System.Threading;

namespace Quarovan.Standard
{
    public static class SocketSupport
    {
        private static HashSet<int> reservedPorts = new HashSet<int>();
        private static IPAddress ipAddress = null;

        /// <summary>
        /// Gets a free socket port
        /// Ports are reserved, until released using Clear
        /// </summary>
        /// <param name="portStartIndex"></param>
        /// <returns></returns>
        public static int GetFreePort(this int portStartIndex)
        {
            // Searches 10000 ports starting at portStartIndex and returns 0 when every one is
            // taken.
            int portEndIndex = portStartIndex + 10000;
            IPGlobalProperties ipGlobalProperties = IPGlobalProperties.GetIPGlobalProperties();
            // Only listening TCP ports count as active. The snapshot is taken before the lock, so
            // a port opened in the meantime can still be returned.
            IPEndPoint[] tcpConnInfoArray = ipGlobalProperties.GetActiveTcpListeners();
            List<int> activePorts = tcpConnInfoArray.Select(p => p.Port).ToList();
            // Clear locks on the same object from typeof(SocketSupport).Lock(), so reserving and
            // releasing never interleave.
            lock (typeof(SocketSupport).Lock())
            {
                for (int i = portStartIndex; i < portEndIndex; i++)
                {
                    if (!activePorts.Contains(i) && !reservedPorts.Contains(i))
                    {
                        // The reservation stops another caller in this process from receiving the
                        // same port before the first one starts listening.
                        reservedPorts.Add(i);
                        return i;
                    }
                }
            }
            return 0;
        }

        // reserved ports are released
        public static void Clear(this int port)
        {
            lock (typeof(SocketSupport).Lock())
            {
                reservedPorts.Remove(port);
            }
        }

        /// <summary>
        /// Uses the cached host IPv4 address, not loopback.
        /// </summary>
        public static IPEndPoint GetLocalEndPoint(this int port)
        {
            IPAddress ipAddress = GetIPAddress();
            var ipep = new IPEndPoint(ipAddress, port);
            return ipep;
        }


        private static Socket GetSocket()
        {
            return new Socket(AddressFamily.InterNetwork,
                SocketType.Stream, ProtocolType.Tcp);
        }
        /// <summary>
        /// Makes up to 10 attempts and waits after each failure for 100, 200, 400 ms and so on, up
        /// to 51200 ms. That adds up to about 102 seconds before it returns null.
        /// </summary>
        public static Socket GetConnectedSocket(this int port)
        {
            int sleepTime = 100;
            IPEndPoint ipep = port.GetLocalEndPoint();
            for (int i = 0; i < 10; i++)
            {
                // A fresh socket is created per attempt because a socket whose Connect failed is
                // closed and not reused.
                var server = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
                try
                {
                    server.Connect(ipep);
                    return server;
                }
                catch
                {
                    try
                    {
                        server.Close();
                    }
                    catch
                    {
                    }

                    Thread.Sleep(sleepTime);
                    sleepTime *= 2;
                }
            }
            return null;
        }

        /// <summary>
        /// Up to 10 attempts, 100 ms apart, with a new socket for each attempt; returns null on failure.
        /// </summary>
        public static Socket StartClient(this int port)
        {
            // The endpoint is resolved once, before the retry loop.
            IPEndPoint ipep = port.GetLocalEndPoint();
            for (int i = 0; i < 10; i++)
            {
                Socket server = GetSocket();
                try
                {
                    server.Connect(ipep);
                    return server;
                }
                catch
                {
                    server.Close();
                    Thread.Sleep(100);
                }
            }
            return null;
        }

        /// <summary>
        /// Resolves the host's first IPv4 address on first use and caches it. A null result, when
        /// the host has none, is looked up again on the next call.
        /// </summary>
        private static IPAddress GetIPAddress()
        {
            if (ipAddress == null)
            {
                IPHostEntry host = Dns.GetHostEntry(Dns.GetHostName());
                ipAddress = host.AddressList.FirstOrDefault(p => p.AddressFamily == AddressFamily.InterNetwork);
            }
            return ipAddress;
        }
    }
}
