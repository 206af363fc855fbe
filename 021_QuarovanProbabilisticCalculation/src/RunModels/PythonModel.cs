/*
 * Wraps user Python code in an embedded template, checks it with py_compile, then runs it as a
 * separate Python process that answers newline-terminated text commands over a local TCP socket.
 * Compile stops earlier servers, writes the wrapped source to a temp script and sets the compiled
 * flag. The query methods all go through InvokeScript, which reuses an idle socket or starts a new
 * server on a free port and connects to it. Each server runs a generated runner script that
 * imports the temp script and answers input, response, output and exit. Socket busy/idle state
 * lives in one dictionary guarded by lock(this), and StopServer ends the servers and deletes both
 * generated files.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Xml.Serialization;
using Quarovan.Standard.Attributes;
using Quarovan.Standard.EventPublisher;
using Quarovan.Standard.Logging;
using Quarovan.Standard.Validation;

namespace Quarovan.Probabilistic.Calculation.RunModels
{
    /// <summary>
    /// Compiles and runs a response model written in Python
    /// </summary>
    public class PythonModel : IModel
    {
        /// <summary>
        /// Maps each connected socket to whether a request currently owns it (true) or it is idle
        /// (false). GetFreeSocket claims idle entries and InvokeScript releases them after reading
        /// a reply; only sockets that connected successfully are added.
        /// </summary>
        private readonly Dictionary<Socket, bool> socketStates = new Dictionary<Socket, bool>();
        /// <summary>
        /// Wrapper text with %input%, %output%, %inputvar%, %outputvar% and %body% placeholders. If
        /// the resource is missing it stays empty, and GetClassSourceCode then produces an empty
        /// script.
        /// </summary>
        private readonly string template = string.Empty;
        /// <summary>
        /// Set true at the start of Compile and back to false when py_compile prints anything or no
        /// executable is known; InvokeScript returns an empty reply while it is false.
        /// </summary>
        private bool compiled;
        /// <summary>
        /// Address that last accepted a connection. Once set, StartClient tries only this address
        /// instead of every address of the host.
        /// </summary>
        private IPAddress preferredIpAddress;
        /// <summary>
        /// Path of the generated runner script. It is empty until the first StartServer writes it,
        /// is shared by every server started afterwards, and is reset by StopServer.
        /// </summary>
        private string pythonRunFile = string.Empty;
        private RunExternalExecutable python;
        private FileInfo pythonFile;
        /// <summary>
        /// Cache for GetResponseParameters, emptied on every Compile.
        /// </summary>
        private string[] responseParameters = new string[0];
        /// <summary>
        /// Wrapped user script on disk. Its name is kept across Compile calls and cleared only by
        /// StopServer, which also deletes the file.
        /// </summary>
        private FileInfo tempScriptFile;

        /// <summary>
        /// Creates a new model
        /// </summary>
        public PythonModel()
        {
            // The template is read once per instance; every later Compile fills placeholders in
            // this same text.
            using (Stream resourceStream = GetType().Assembly.GetManifestResourceStream("Quarovan.Probabilistic.Calculation.RunModels.PythonTemplate.txt"))
            {
                if (resourceStream != null)
                {
                    using (var reader = new StreamReader(resourceStream))
                    {
                        template = reader.ReadToEnd();
                    }
                }
            }
        }

        /// <summary>
        /// Gets or sets the Python executable
        /// </summary>
        [Format("Python runner|*.exe")]
        [XmlIgnore]
        public FileInfo PythonFile
        {
            // When no file has been set, this falls back to the stored setting, but only if
            // settings are enabled and the name is a usable path. The file need not exist here;
            // IsValid checks that.
            get
            {
                if (pythonFile == null && Settings.Enabled && IsValidFileName(Settings.Python))
                {
                    pythonFile = new FileInfo(Settings.Python);
                }

                return pythonFile;
            }
            // Persists the new path to the settings, then replaces the launcher so later compiles
            // and servers use the new executable. The change is wrapped in before/after change
            // events.
            set
            {
                DataEventPublisher.BeforeChange(this, nameof(PythonFile));
                pythonFile = value;
                Settings.Python = pythonFile.FullName;
                Settings.Save();
                python = new RunExternalExecutable(pythonFile.FullName, Directory.GetCurrentDirectory());
                DataEventPublisher.AfterChange(this, nameof(PythonFile));
            }
        }

        /// <summary>
        /// Compiles python code into a runnable model
        /// </summary>
        /// <param name="sourceCode">The source code to compile</param>
        /// <param name="inputParameters">The parameters which are to be added as input for the python file (as <see cref="CompiledRunModelParameter"/> objects)</param>
        /// <param name="outputParameters">The parameters which are to be added as output for the python file (as <see cref="CompiledRunModelParameter"/> objects)</param>
        /// <param name="validationResults">A list of validation results on which validation can be reported</param>
        /// <returns>The compiled model, or null when compilation failed</returns>
        public IModel Compile(string sourceCode,
            IList<CompiledRunModelParameter> inputParameters,
            IList<CompiledRunModelParameter> outputParameters,
            IList<ValidationResult> validationResults)
        {
            // Stays this unless py_compile reports something, in which case null is returned.
            IModel result = this;

            // Ends servers still running the previous code and deletes their files. That also
            // clears tempScriptFile, so a fresh temp name is chosen below.
            StopServer();
            // Output names may differ in the new code, so the cache is emptied.
            responseParameters = new string[0];
            compiled = true;

            validationResults.Clear();

            string classSourceCode = GetClassSourceCode(sourceCode, inputParameters, outputParameters);
            SaveSourceToTempFile(classSourceCode);

            // The PythonFile getter may fill pythonFile from the settings, which is why the field
            // is read right after it.
            if (python == null && PythonFile != null)
            {
                python = new RunExternalExecutable(pythonFile.FullName, Directory.GetCurrentDirectory());
            }

            if (python != null)
            {
                // Runs "python -m py_compile <script>". Silent output means the script compiled;
                // each printed line becomes one error result and marks the model as not compiled.
                var arguments = new List<string>
                {
                    "-m",
                    "py_compile",
                    tempScriptFile.FullName
                };
                foreach (string line in python.RunAndGetOutput(arguments.ToArray()))
                {
                    validationResults.Add(new ValidationResult(ValidationResultType.Error, line));
                    result = null;
                    compiled = false;
                }
            }
            else
            {
                compiled = false;
            }

            return result;
        }

        /// <summary>
        /// Gets the response from the python code for a set of inputs
        /// </summary>
        /// <param name="x">The inputs</param>
        /// <returns>The response outputs</returns>
        public double[] GetResponse(double[] x)
        {
            // Builds "output;x1;x2;…" in invariant culture so decimals use a point; for x = {1.5,
            // 2} the message is "output;1.5;2".
            string message = "output";
            for (var i = 0; i < x.Length; i++)
            {
                message += ";" + x[i].ToString(CultureInfo.InvariantCulture);
            }

            string result = InvokeScript(message);

            // The reply is Python's text for a list, for example "[1.0, 'nan']": brackets are
            // trimmed, items split on commas and stripped of quotes and spaces. Empty items and
            // "nan" become NaN, so an empty reply yields a one-element array holding NaN.
            string[] results = result.Trim('[', ']').Split(',');
            var doubles = new double[results.Length];

            for (var i = 0; i < results.Length; i++)
            {
                var val = results[i].Trim('\'', '"', ' ');
                if (val.Length == 0 || val.ToLower().Equals("nan"))
                {
                    doubles[i] = double.NaN;
                }
                else
                {
                    doubles[i] = Convert.ToDouble(val, CultureInfo.InvariantCulture);
                }
            }

            return doubles;
        }

        /// <summary>
        /// Gets the z-value
        /// </summary>
        /// <param name="function">The limit state function</param>
        /// <param name="solicitation">The parameters enveloping a possible space</param>
        /// <returns>A z-value</returns>
        public double GetCustomZValue(LimitStateFunction function, Solicitation solicitation)
        {
            string message = "lsf";
            message += ";" + function.ResponseParameter;
            message += ";";
            for (var i = 0; i < solicitation.Values.Length; i++)
            {
                if (i > 0)
                {
                    message += ",";
                }

                message += solicitation.Values[i].ToString(CultureInfo.InvariantCulture);
            }

            message += ";";
            message += (double.IsNaN(function.MaxValue) ? 0d : function.MaxValue).ToString(CultureInfo.InvariantCulture);

            string result = InvokeScript(message);

            // The reply is read as a single number once surrounding brackets are removed.
            result = result.Trim('[', ']');
            double zvalue = Convert.ToDouble(result, CultureInfo.InvariantCulture);
            return zvalue;
        }

        /// <summary>
        /// Stops the server
        /// </summary>
        public void StopServer()
        {
            // Sending "exit" makes each server's loop break so its Python process closes the
            // connection and ends. No reply is read for exit, and the sockets are not shut down
            // here.
            foreach (Socket socket in socketStates.Keys.ToArray())
            {
                InvokeScript(socket, "exit");
            }

            socketStates.Clear();

            // Both generated files are deleted and their names cleared, so the next Compile and
            // the next server start write new ones.
            if (tempScriptFile != null && File.Exists(tempScriptFile.FullName))
            {
                File.Delete(tempScriptFile.FullName);
            }

            tempScriptFile = null;

            if (File.Exists(pythonRunFile))
            {
                File.Delete(pythonRunFile);
            }

            pythonRunFile = string.Empty;
        }

        /// <summary>
        /// Get whether a python script is available (that means it's possible to communicate with it)
        /// </summary>
        /// <returns>True if a script is available, otherwise false</returns>
        public bool IsScriptAvailable()
        {
            return tempScriptFile != null && File.Exists(tempScriptFile.FullName);
        }

        /// <summary>
        /// Gets all input parameters of the Python script
        /// </summary>
        /// <returns>A list of strings containing all input parameters</returns>
        public string[] GetInputParameters()
        {
            // Asks the script for its input names and parses the list reply the same way as
            // GetResponse. An empty reply gives one empty name.
            string result = InvokeScript("input");

            result = result.Trim('[', ']');
            string[] results = result.Split(',');
            for (var i = 0; i < results.Length; i++)
            {
                results[i] = results[i].Trim('\'', '"', ' ');
            }

            return results;
        }

        /// <summary>
        /// Gets all output parameters of the Python script
        /// </summary>
        /// <returns>Gets a list of strings containing all output parameters</returns>
        public string[] GetResponseParameters()
        {
            // Any reply, even an empty one, splits into at least one element, so after the first
            // call the cached array is returned until the next Compile.
            if (responseParameters.Length > 0)
            {
                return responseParameters;
            }

            string result = InvokeScript("response");

            result = result.Trim('[', ']');
            responseParameters = result.Split(',');
            for (var i = 0; i < responseParameters.Length; i++)
            {
                responseParameters[i] = responseParameters[i].Trim('\'', '"', ' ');
            }

            return responseParameters;
        }

        /// <summary>
        /// Computes the solicitation using a Python model
        /// </summary>
        /// <param name="x">The input values to the model</param>
        /// <returns>The output of the concrete model</returns>
        public Solicitation ComputeSolicitation(double[] x)
        {
            return new Solicitation { Values = GetResponse(x) };
        }

        /// <summary>
        /// Computes the LSF for a given response <see cref="LimitStateFunction"/>, <see cref="Solicitation"/> and <paramref name="x"/> values.
        /// <param name="responseLimitStateFunction">The response limit state function used to compute the LSF.</param>
        /// <param name="solicitation">The solicitation.</param>
        /// <param name="x">The x values.</param>
        /// <returns>A double response.</returns>
        /// </summary>
        public double ComputeLSF(LimitStateFunction responseLimitStateFunction, Solicitation solicitation, double[] x)
        {
            // The x values are not used; the limit state function computes the z-value from the
            // solicitation alone.
            return responseLimitStateFunction.GetZValue(solicitation);
        }

        /// <summary>
        /// Obtains the maximum parallel threads
        /// </summary>
        /// <returns></returns>
        public int GetMaxParallelThreads()
        {
            // No extra threads are spawned, no limitation is needed here.
            return int.MaxValue;
        }

        /// <summary>
        /// Accepts any non-blank name without invalid path characters; existence is not checked.
        /// </summary>
        private bool IsValidFileName(string fileName)
        {
            return !string.IsNullOrWhiteSpace(fileName) && fileName.IndexOfAny(Path.GetInvalidPathChars()) < 0;
        }

        /// <summary>
        /// Requires the executable to exist on disk, in addition to being configured.
        /// </summary>
        private bool IsValid()
        {
            return PythonFile != null && File.Exists(PythonFile.FullName);
        }

        /// <summary>
        /// Picks the first scriptN.py in the temp folder that does not exist, counting from 0; if
        /// script0.py exists and script1.py does not, script1.py is used. The doubled braces
        /// survive interpolation as {0} for string.Format. Later compiles overwrite the same file.
        /// </summary>
        private void SaveSourceToTempFile(string sourceCode)
        {
            if (tempScriptFile == null)
            {
                string tempPath = Path.GetTempPath();
                int tempFileId = 0;
                string tempFileName =
                    string.Format($"{tempPath}{Path.DirectorySeparatorChar}script{{0}}.py", tempFileId);
                while (File.Exists(tempFileName))
                {
                    tempFileId++;
                    tempFileName =
                        string.Format($"{tempPath}{Path.DirectorySeparatorChar}script{{0}}.py", tempFileId);
                }

                tempScriptFile = new FileInfo(tempFileName);
            }

            File.WriteAllText(tempScriptFile.FullName, sourceCode);
        }

        /// <summary>
        /// Fills the template placeholders. For inputs a and b, %input% becomes ` "a", "b"`
        /// (Substring(1) drops only the leading comma) and %inputvar% becomes "a,b"; outputs are
        /// handled the same way. Parameters are written through their text form.
        /// </summary>
        private string GetClassSourceCode(string sourceCode, IList<CompiledRunModelParameter> inputParameters,
            IList<CompiledRunModelParameter> outputParameters)
        {
            var inputparams = new StringBuilder();
            for (var i = 0; i < inputParameters.Count; i++)
            {
                inputparams.Append(", \"").Append(inputParameters[i]).Append("\"");
            }

            string inputparamString = inputparams.Length > 0 ? inputparams.ToString().Substring(1) : inputparams.ToString();

            string sscode = template.Replace("%input%", inputparamString);

            var outputparams = new StringBuilder();
            for (var i = 0; i < outputParameters.Count; i++)
            {
                outputparams.Append(", \"").Append(outputParameters[i]).Append("\"");
            }

            string outputparamString = outputparams.Length > 0 ? outputparams.ToString().Substring(1) : outputparams.ToString();
            sscode = sscode.Replace("%output%", outputparamString);

            var inputparamvars = new StringBuilder();
            for (var i = 0; i < inputParameters.Count; i++)
            {
                inputparamvars.Append(",").Append(inputParameters[i]);
            }

            var inputparamVarString = inputparamvars.Length > 0 ? inputparamvars.ToString().Substring(1) : string.Empty;
            sscode = sscode.Replace("%inputvar%", inputparamVarString);

            var outputparamvars = new StringBuilder();
            for (var i = 0; i < outputParameters.Count; i++)
            {
                outputparamvars.Append(",").Append(outputParameters[i]);
            }

            var outputparamVarString = outputparamvars.Length > 0 ? outputparamvars.ToString().Substring(1) : string.Empty;
            sscode = sscode.Replace("%outputvar%", outputparamVarString);

            var codeBuilder = new StringBuilder();
            // Each user line gets a leading tab so it sits inside a block of the template.
            // Splitting on '\n' leaves any '\r' at the end of its line.
            foreach (string line in sourceCode.Split('\n'))
            {
                codeBuilder.Append('\t').AppendLine(line);
            }

            var code = codeBuilder.ToString();
            sscode = sscode.Replace("%body%", code);
            return sscode;
        }

        /// <summary>
        /// Returns the first modelN.py in the working directory that does not exist yet, counting
        /// from 1.
        /// </summary>
        private string GetPythonRunFile()
        {
            int i = 1;
            bool fileExists = true;
            string modelName = string.Empty;
            string workingDirectory = Directory.GetCurrentDirectory();
            while (fileExists)
            {
                modelName = Path.Combine(workingDirectory, $"model{i++}.py");
                fileExists = File.Exists(modelName);
            }

            return modelName;
        }

        /// <summary>
        /// Gets a list of commands as a script (as lines of strings) that must be run to run the python model.
        /// </summary>
        /// <param name="scriptName">Name of the script.</param>
        /// <returns></returns>
        private string[] GetScript(string scriptName)
        {
            // The number of parameters of get_response in the wrapped script decides how many
            // floats the runner passes; -1 (no such def found) produces a call with no arguments.
            int argCount = GetArgumentsCount(scriptName, "get_response");

            FileInfo info = new FileInfo(scriptName);
            var commands = new List<string>();

            commands.Add("import sys");
            commands.Add("import os");
            commands.Add("import importlib");
            commands.Add("import socket");

            // Backslashes are doubled for the Python string literal. The folder is added to
            // sys.path and the script imported as a module named after the file without its ".py".
            commands.Add("filepath = \"" + info.DirectoryName.Replace("\\", "\\\\") + "\"");
            commands.Add("filename = \"" + info.Name.Replace(".py", "") + "\"");

            commands.Add("sys.path.append(filepath)");
            commands.Add("cc = __import__(filename)");

            // The port comes from the first command-line argument. The server binds to the address
            // of the host name, which is why the client connects to host addresses rather than a
            // fixed loopback.
            commands.Add("portOffset = int(sys.argv[1])");
            commands.Add("s = socket.socket()         # Create a socket object");
            commands.Add("host = socket.gethostname() # Get local machine name");
            commands.Add("port = portOffset           # Reserve a port for your service.");
            commands.Add("s.bind((host, port))        # Bind to the port");
            commands.Add("s.listen(5)                 # Now wait for client connection.");
            commands.Add("print('Started')");
            // A single connection is accepted, so each Python process serves exactly one client
            // socket.
            commands.Add("conn, addr = s.accept()");
            commands.Add("print('Connected with ' + addr[0] + ':' + str(addr[1]))");
            commands.Add("requests = conn.makefile()");
            commands.Add(Indent(0, "while True:"));
            // Each line is one whole command, so the client must send one message and wait for
            // its reply before sending the next.
            commands.Add(Indent(1, "data = requests.readline().strip()"));
            commands.Add(Indent(1, "reply = ''"));

            commands.Add(Indent(1, "if data == 'exit':"));
            commands.Add(Indent(2, "break"));
            commands.Add(Indent(1, "if data == 'input':"));
            commands.Add(Indent(2, "reply = cc.get_input_parameters()"));
            commands.Add(Indent(1, "if data == 'response':"));
            commands.Add(Indent(2, "reply = cc.get_response_parameters()"));
            commands.Add(Indent(1, "if data.startswith('output'):"));
            // Fields after the "output" tag become floats x1…xN; with two arguments the runner
            // runs x1 = float(x[1]), x2 = float(x[2]) and calls get_response(x1,x2).
            commands.Add(Indent(2, "x = data.split(';')"));

            string argString = "";
            for (int e = 1; e <= argCount; e++)
            {
                commands.Add(Indent(2, $"x{e} = float(x[{e}])"));
                if (e > 1)
                {
                    argString += ",";
                }

                argString += $"x{e}";
            }

            commands.Add(Indent(2, "reply = cc.get_response(" + argString + ")"));

            // A send failure is printed and the loop keeps running. For commands that no branch
            // matches, the empty reply is still sent. Each reply ends with a newline.
            commands.Add(Indent(1, "try:"));
            commands.Add(Indent(2, "conn.sendall((str(reply) + '\\n').encode())"));
            commands.Add(Indent(1, "except Exception as e:"));
            commands.Add(Indent(2, "msg = str(e)"));
            commands.Add(Indent(2, "print('Error Code : ' + msg)"));

            // Reached only after "exit" breaks the loop; the connection and listening socket are
            // then closed and the process ends.
            commands.Add(Indent(0, "conn.close()"));
            commands.Add(Indent(0, "s.close()"));

            return commands.ToArray();
        }

        /// <summary>
        /// Prefixes the text with one tab per level, matching the tab indentation of the generated
        /// Python lines.
        /// </summary>
        private string Indent(int indents, string text)
        {
            string indent = "";
            for (int i = 0; i < indents; i++)
            {
                indent += "\t";
            }

            return indent + text;
        }

        /// <summary>
        /// Finds the first non-comment "def" line naming the method and counts the comma-separated
        /// parts between its parentheses. "def get_response(a, b):" becomes "get_response(a, b):",
        /// then "a, b", giving 2; -1 means no match.
        /// </summary>
        private int GetArgumentsCount(string scriptName, string method)
        {
            string[] lines = File.ReadAllLines(scriptName);
            foreach (string line in lines)
            {
                string l = line.Trim();
                if (l.StartsWith("#"))
                {
                    continue;
                }

                if (!l.ToLower().StartsWith("def"))
                {
                    continue;
                }

                l = l.Split(new[] {' ', '\t'}, 2, StringSplitOptions.RemoveEmptyEntries)[1];
                if (!l.ToLower().StartsWith(method + " ") && !l.ToLower().StartsWith(method + "("))
                {
                    continue;
                }

                l = l.Split(new[] {'(', ')'}, StringSplitOptions.RemoveEmptyEntries)[1];
                var args = l.Split(new[] {','}, StringSplitOptions.RemoveEmptyEntries);
                return args.Length;
            }

            return -1;
        }

        /// <summary>
        /// An empty reply is returned when the executable is missing or the code is not compiled,
        /// without starting any server.
        /// </summary>
        private string InvokeScript(string message)
        {
            if (!IsValid() || !compiled)
            {
                return string.Empty;
            }

            // May be null when no server could be reached; the overload below then returns an
            // empty string.
            Socket socket = GetFreeSocket();

            return InvokeScript(socket, message);
        }

        /// <summary>
        /// Sends one ASCII line and reads one reply. "exit" returns at once because the server
        /// stops without replying.
        /// </summary>
        private string InvokeScript(Socket sender, string message)
        {
            if (sender == null)
            {
                return string.Empty;
            }

            // Encode the data string into a byte array.  
            byte[] msg = Encoding.ASCII.GetBytes(message + "\n");

            // Send the data through the socket.  
            sender.Send(msg);

            if (message.Equals("exit"))
            {
                return "";
            }

            // Receive the response from the remote device.  
            var bytes = new byte[1024];
            // The reply may arrive in parts, so it is read up to its closing newline (or until the
            // server closes). Replies are decoded as ASCII, the same as the request.
            var reply = new StringBuilder();
            int bytesRec;
            do
            {
                bytesRec = sender.Receive(bytes);
                reply.Append(Encoding.ASCII.GetString(bytes, 0, bytesRec));
            }
            while (bytesRec > 0 && reply[reply.Length - 1] != '\n');

            // Released under the same lock that GetFreeSocket uses, so another request can reuse
            // this connection and its Python process.
            lock (this)
            {
                socketStates[sender] = false;
            }

            return reply.ToString().TrimEnd('\n');
        }

        /// <summary>
        /// Shuts down both directions before closing; a null socket is ignored.
        /// </summary>
        private void StopClient(Socket sender)
        {
            if (sender == null)
            {
                return;
            }

            sender.Shutdown(SocketShutdown.Both);
            sender.Close();
        }

        /// <summary>
        /// Tries each candidate address up to 10 times, 100 ms apart, giving the freshly started
        /// Python process time to bind and listen before the client gives up.
        /// </summary>
        private Socket StartClient(int port)
        {
            ICollection<IPAddress> ipAddressList;
            if (preferredIpAddress != null)
            {
                ipAddressList = new[] {preferredIpAddress};
            }
            else
            {
                ipAddressList = Dns.GetHostEntry(Dns.GetHostName()).AddressList;
            }

            foreach (IPAddress ipAddress in ipAddressList)
            {
                var endpoint = new IPEndPoint(ipAddress, port);

                // Try in case it is not available yet
                for (var i = 0; i < 10; i++)
                {
                    // Create a TCP/IP socket, a new one for each attempt.
                    var socket = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
                    // Connect the socket to the remote endpoint. Catch any errors.  
                    try
                    {
                        socket.Connect(endpoint);
                        // Remembered so later servers are reached on this address directly.
                        preferredIpAddress = ipAddress;
                        return socket;
                    }
                    catch
                    {
                        socket.Close();
                        Thread.Sleep(100);
                    }
                }
            }

            // Null when every address failed all attempts.
            return null;
        }

        /// <summary>
        /// Claims the first idle socket; when none is free, picks a port, launches a server on a
        /// new thread and connects to it. All of this runs inside the lock, so concurrent callers
        /// on this instance cannot pick the same port or claim the same socket.
        /// </summary>
        private Socket GetFreeSocket()
        {
            int port;
            lock (this)
            {
                foreach (Socket s in socketStates.Keys)
                {
                    if (!socketStates[s])
                    {
                        socketStates[s] = true;
                        return s;
                    }
                }

                port = GetFreePort();
                var thread = new Thread(() => StartServer(port));
                thread.Start();
                Socket socket = StartClient(port);

                if (socket != null)
                {
                    socketStates[socket] = true;
                }

                return socket;
            }
        }

        /// <summary>
        /// Returns the first port from 12345 up to 13455 that has no active TCP listener, or 0 when
        /// all are taken.
        /// </summary>
        private int GetFreePort()
        {
            int minPort = 12345;
            int maxPort = 13456;

            IPGlobalProperties ipGlobalProperties = IPGlobalProperties.GetIPGlobalProperties();
            List<int> usedPorts = ipGlobalProperties.GetActiveTcpListeners().Select(p => p.Port).ToList();
            var port = 0;
            for (int p = minPort; p < maxPort; p++)
            {
                if (!usedPorts.Contains(p))
                {
                    port = p;
                    break;
                }
            }

            return port;
        }

        /// <summary>
        /// Writes the runner script only when none exists yet, based on the current temp script,
        /// then starts Python with the runner path and port. Errors are logged, not rethrown, so
        /// the waiting client simply fails to connect after its retries.
        /// </summary>
        private void StartServer(int portOffset)
        {
            if (string.IsNullOrWhiteSpace(pythonRunFile))
            {
                pythonRunFile = GetPythonRunFile();
                File.WriteAllLines(pythonRunFile, GetScript(tempScriptFile.FullName));
            }

            var arguments = new List<string>
            {
                pythonRunFile,
                portOffset.ToString(CultureInfo.InvariantCulture)
            };

            try
            {
                python.Run(arguments.ToArray());
            }
            catch (Exception e)
            {
                LogManager.Add(new LogMessage(LogMessageType.Error, this, "Error while running python: " + e));
            }
        }
    }
}
