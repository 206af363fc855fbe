/*
 * Talks to a helper process over a local TCP socket. The first Invoke reserves a free port and
 * launches the configured file on a background thread: a .py script runs through the runner's
 * Python, and an .exe runs directly. The port is passed as an argument, and the server waits one
 * second before connecting with retries. Each Invoke sends one ASCII line and returns one reply.
 * Sending "exit" closes the socket and marks the server stopped, so a later Invoke launches a new
 * process. Failures are logged, not thrown, and Invoke then returns an empty string.
 */
using System;
using System.Globalization;
using System.IO;
using System.Net.Sockets;
using System.Threading;
using Quarovan.Standard.IO;

namespace Quarovan.Standard
{
    public class Server
    {
        private int port;
        private FileInfo file;

        private RunnerAdmin admin = new RunnerAdmin();

        private bool running = false;

        private Socket socket = null;

        public Server()
        {
        }

        public int Port
        {
            get
            {
                return port;
            }
            set
            {
                port = value;
            }
        }

        public FileInfo File
        {
            get
            {
                return file;
            }
            set
            {
                file = value;
            }
        }


        private void Start()
        {
            try
            {
                running = true;
                // Port is used as the start of the search. Afterwards it holds the port actually
                // reserved, and that reservation is not released here.
                port = port.GetFreePort();
                // A file with any other extension launches nothing, yet running stays true and the
                // connection attempt still follows.
                if (file.FullName.EndsWith(".py", StringComparison.OrdinalIgnoreCase))
                {
                    string[] arguments = new[] {file.FullName, port.ToString(CultureInfo.InvariantCulture)};
                    var thread = new Thread(() => admin.Python.Run(arguments));
                    thread.Start();
                }
                else if (file.FullName.EndsWith(".exe", StringComparison.OrdinalIgnoreCase))
                {
                    string[] arguments = new[] {port.ToString(CultureInfo.InvariantCulture)};
                    var thread = new Thread(() => ProcessSupport.Run(file.FullName, FileSupport.GetWorkingDirectory("ProbabilisticTools"), arguments, int.MaxValue));
                    thread.Start();
                }
                // This fixed pause gives the child time to start listening. The connect retries in
                // GetConnectedSocket cover slower starts.
                Thread.Sleep(1000);
            }
            catch (Exception exception)
            {
                Logging.LogManager.Add(new Logging.LogMessage(this, exception));
            }
        }

        /// <summary>
        /// Does nothing when no process has been started.
        /// </summary>
        public void Stop()
        {
            if (running)
            {
                Invoke("exit");
            }
        }

        public string Invoke(string message)
        {
            try
            {
                if (!running)
                {
                    Start();
                }

                // If no connection succeeds, GetConnectedSocket returns null, Send then throws,
                // and the catch below logs the error.
                if (socket == null)
                {
                    socket = port.GetConnectedSocket();
                }

                // Messages are newline-terminated ASCII. Encoding.ASCII turns non-ASCII characters
                // into '?'.
                byte[] msg = System.Text.Encoding.ASCII.GetBytes(message + "\n");
                socket.Send(msg);
                if (!message.Equals("exit"))
                {
                    // Returns only what one Receive delivers, at most 1024 bytes.
                    byte[] bytes = new byte[1024];
                    int receivedByteslength = socket.Receive(bytes);
                    string data = System.Text.Encoding.ASCII.GetString(bytes, 0, receivedByteslength);
                    return data;
                }
                else
                {
                    socket.Close();
                    socket = null;
                    running = false;
                    return string.Empty;
                }
            }
            catch(Exception exception)
            {
                // After any failure the socket is dropped so the next Invoke reconnects. running
                // stays true unless the message was "exit", so the process is not relaunched.
                if (socket != null)
                {
                    socket.Close();
                    socket = null;
                }
                if (!message.Equals("exit"))
                {
                    Logging.LogManager.Add(new Logging.LogMessage(this, exception));
                }
                else
                {
                    running = false;
                }
                return string.Empty;
            }
        }
    }
}
