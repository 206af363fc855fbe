/*
 * Serves requests over TCP on a single thread. Run binds a listener on the host's first IPv4
 * address and optionally releases a caller waiting on waitObject. It then accepts connections one
 * at a time, reads one message of up to 1024 bytes from each, passes it to the subclass's
 * HandleRequest and sends back the answer. When HandleRequest sets shouldClose, Run closes that
 * connection, calls HandleClosure and returns. Close(string) is the client side of shutdown: it
 * connects to the same port and sends a command for HandleRequest to act on.
 */
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;

namespace Quarovan.Standard
{
    public abstract class ServerBase
    {
        #region Fields

        /// <summary>
        /// Run sets this field, and Close(string) reads it, so Close reaches the right port only
        /// after Run has been called on this instance.
        /// </summary>
        private int port = -1;
        private bool canExit = true;

        #endregion

        #region Methods

        /// <summary>
        /// Receives the raw ASCII text of a single read. Setting shouldClose to true makes Run
        /// answer and then stop.
        /// </summary>
        public abstract string HandleRequest(string request, out bool shouldClose);

        public virtual void Run(int port = -1, object waitObject = null)
        {
            // Passing -1 selects the default port 11178.
            this.port = port == -1 ? 11178 : port;
            Socket handler = GetHandler();
            // The thread running Run must hold waitObject's monitor, or Monitor.Exit throws
            // SynchronizationLockException. Releasing it only after the listener is bound lets a
            // waiting thread connect without being refused.
            if (waitObject != null)
            {
                System.Threading.Monitor.Exit(waitObject);
            }
            while (true)
            {
                // Accept blocks, so connections are served strictly one after another.
                Socket socket = handler.Accept();

                byte[] buffer = new byte[1024];
                int len = socket.Receive(buffer);

                if (len > 0)
                {
                    string data = Encoding.ASCII.GetString(buffer, 0, len);

                    string answer = HandleRequest(data, out bool shouldClose);
                    // A blank answer is replaced with "ok" so the client always has a reply to
                    // read.
                    if (string.IsNullOrWhiteSpace(answer))
                    {
                        answer = "ok";
                    }
                    Answer(socket, answer);
                    // Only a request flagged by HandleRequest ends the loop; other connections are
                    // closed below and the loop continues.
                    if (shouldClose)
                    {
                        Close(socket);
                        HandleClosure();
                        return;
                    }
                }
                Close(socket);
            }
        }

        /// <summary>
        /// Any failure, such as nothing listening on the port, is swallowed. The command is sent
        /// without a trailing newline.
        /// </summary>
        public void Close(string exitCommand)
        {
            try
            {
                IPHostEntry host = Dns.GetHostEntry(Dns.GetHostName());
                IPAddress ipAddress = host.AddressList.FirstOrDefault(p => p.AddressFamily == AddressFamily.InterNetwork);

                var remoteEP = new IPEndPoint(ipAddress, port);

                // Create a TCP/IP  socket.
                var sender = new Socket(ipAddress.AddressFamily, SocketType.Stream, ProtocolType.Tcp);
                sender.Connect(remoteEP);
                byte[] msg = Encoding.ASCII.GetBytes(exitCommand);
                sender.Send(msg);

                // Release the socket.
                sender.Shutdown(SocketShutdown.Both);
                sender.Close();
            }
            catch
            {
            }
        }

        /// <summary>
        /// Runs once, after the connection that requested closing has been closed.
        /// </summary>
        protected virtual void HandleClosure()
        {
        }

        private Socket GetHandler()
        {
            IPHostEntry host = Dns.GetHostEntry(Dns.GetHostName());
            IPAddress ipAddress = host.AddressList.FirstOrDefault(p => p.AddressFamily == AddressFamily.InterNetwork);

            var localEndPoint = new IPEndPoint(ipAddress, port);

            var listener = new Socket(ipAddress.AddressFamily, SocketType.Stream, ProtocolType.Tcp);
            listener.Bind(localEndPoint);
            // Up to 10 pending connections can queue while one is being served.
            listener.Listen(10);
            return listener;
        }

        private void Answer(Socket handler, string answer)
        {
            byte[] msg = Encoding.ASCII.GetBytes(answer);
            handler.Send(msg);
        }

        /// <summary>
        /// Shuts down only the receive side before closing, since the answer has already been sent.
        /// </summary>
        private void Close(Socket handler)
        {
            handler.Shutdown(SocketShutdown.Receive);
            handler.Close();
        }

        private bool CanExit
        {
            get
            {
                lock (this.GetLockObject())
                {
                    return canExit;
                }
            }
            set
            {
                lock (this.GetLockObject())
                {
                    canExit = value;
                }
            }
        }

        #endregion
    }
}
