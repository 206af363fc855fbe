/*
 * Runs a Python script as a response model. The script comes either from an external .py file or
 * from source text kept in the model and written to a temporary file. It is checked with
 * py_compile whenever the script, the interpreter or the source location changes. Input names and
 * default values are read from the parameter list of the script's get_response function. To
 * evaluate, a generated wrapper script is started as its own Python process, listening on a local
 * TCP port, and the model connects to it as a client, exchanging one newline-terminated line per
 * request and per reply. Connections are kept in socketStates and reused when idle, and StopServer
 * tells each process to exit and deletes the generated files.
 */
using System;
using System.CodeDom.Compiler;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Xml.Serialization;
using Quarovan.Standard;
using Quarovan.Standard.Attributes;
using Quarovan.Standard.EventPublisher;
using Quarovan.Standard.Logging;
using Quarovan.Standard.Validation;

namespace Quarovan.Probabilistic.Calculation.RunModels
{
    public class PythonRunModel : RunModel
    {
        /// <summary>
        /// Name of the script function that computes outputs. ParseScript also uses it to find that
        /// function's definition line, which is why get_response_parameters, sharing this prefix,
        /// is excluded there explicitly.
        /// </summary>
        private const string responseCommand = "get_response";
        private const string inputParametersCommand = "get_input_parameters";
        private const string responseParametersCommand = "get_response_parameters";

        /// <summary>
        /// One entry per connected wrapper process. True means a request is in progress on that
        /// socket and false means it is idle and may be handed out again by GetFreeSocket; access
        /// is guarded by lock(this).
        /// </summary>
        private readonly Dictionary<Socket, bool> socketStates = new Dictionary<Socket, bool>();
        private readonly List<string> scriptParameters = new List<string>();
        private readonly Dictionary<string, double> defaultValues = new Dictionary<string, double>();
        /// <summary>
        /// Errors from the last Compile run, returned as they stand by Validate.
        /// </summary>
        private ValidationResult[] compilationResults = new ValidationResult[]{};

        private bool compiled;
        private IPAddress? preferredIpAddress;
        private RunExternalExecutable? python;
        private FileInfo? pythonFile;
        /// <summary>
        /// Path of the generated wrapper script; empty means it has not been written yet, so the
        /// next StartServer writes a new one.
        /// </summary>
        private string pythonRunFile = string.Empty;
        private FileInfo? scriptFile;
        private bool scriptParsed;
        private string[] responseParameters = new string[]{};
        private string sourceCode = string.Empty;
        private SourceLocationType sourceLocationType = SourceLocationType.External;
        /// <summary>
        /// Temporary copy of the internal source, reused until StopServer deletes it and resets
        /// this to null.
        /// </summary>
        private FileInfo? tempScriptFile;

        [XmlIgnore]
        public string SourceCode
        {
            get => sourceCode;
            set
            {
#pragma warning disable DF0022
                // Only a real change stops servers and recompiles, so assigning the same text
                // again does nothing.
                if (sourceCode != value)
                {
                    // important even if we save the script to disk:
                    // without this it won't be reflected in the gui
                    DataEventPublisher.BeforeChange(this, nameof(SourceCode));

                    // Running processes have imported the old script, so they are told to exit and
                    // the generated files are removed before the text is replaced.
                    StopServer();

                    sourceCode = value;
                    // Clearing both caches makes the next GetResponseParameters ask the new script
                    // and the next input query parse it again.
                    responseParameters = new string[0];
                    scriptParsed = false;

                    // Compile must come after sourceCode is set, because for internal source
                    // ModelFile writes sourceCode to the temp file that py_compile checks.
                    Compile();

                    DataEventPublisher.AfterChange(this, nameof(SourceCode));
                }
#pragma warning restore DF0022
            }
        }

        [XmlElement("SourceCode")]
        [XmlOmit("")]
        public string XMLSourceCode
        {
            // For an external script the text is serialized as the empty string and the file is
            // stored through XMLScriptFile instead; for internal source the text itself is stored.
            get => SourceLocationType switch
            {
                SourceLocationType.External => string.Empty,
                _ => SourceCode,
            };
            set => SourceCode = value;
        }

        [Format("Python file|*.py")]
        [XmlIgnore]
        public FileInfo? ScriptFile
        {
            get => scriptFile;
            set
            {
                // important even if we save the script to disk:
                // without this it won't be reflected in the gui
                DataEventPublisher.BeforeChange(this, nameof(ScriptFile));

                scriptFile = value;
                // The file's contents are loaded through the SourceCode setter, so servers stop
                // and the script is recompiled; a missing file gives empty source.
                if (File.Exists(scriptFile.FullName))
                {
                    SourceCode = File.ReadAllText(scriptFile.FullName);
                }
                else
                {
                    SourceCode = string.Empty;
                }

                DataEventPublisher.AfterChange(this, nameof(ScriptFile));
            }
        }

        [XmlElement("ScriptFile")]
        [XmlOmit(null)]
        public FileInfo? XMLScriptFile
        {
            // Mirror of XMLSourceCode: a file reference is only serialized for an external source
            // location.
            get => SourceLocationType switch
            {
                SourceLocationType.External => ScriptFile,
                _ => null
            };
            set => ScriptFile = value;
        }

        /// <summary>
        /// For internal source each read of this property writes sourceCode to the temp file again,
        /// so every access leaves that file up to date.
        /// </summary>
        private FileInfo? ModelFile => SourceLocationType switch
        {
            SourceLocationType.External => ScriptFile,
            _ =>
                SaveSourceToTempFile()
        };

        [Format("Python runner|*.exe")]
        [XmlIgnore]
        public FileInfo? PythonFile
        {
            get
            {
                // Filled lazily from the application settings, and only when they are enabled and
                // hold a usable path; otherwise it stays null.
                if (pythonFile == null)
                {
                    if (Properties.Settings.Default.Enabled && IsValidFileName(Properties.Settings.Default.Python))
                    {
                        pythonFile = new FileInfo(Properties.Settings.Default.Python);
                    }
                }

                return pythonFile;
            }
            set
            {
                // important even if we save the script to disk:
                // without this it won't be reflected in the gui
                DataEventPublisher.BeforeChange(this, nameof(PythonFile));

                pythonFile = value;

                // The chosen interpreter is stored in the settings, so new models pick it up
                // through the getter.
                Properties.Settings.Default.Python = pythonFile.FullName;
                Properties.Settings.Default.Save();

                // The runner is created with the process's current directory as its working
                // directory, the same directory where GetPythonRunFile places wrapper scripts.
                python = new RunExternalExecutable(pythonFile.FullName, Directory.GetCurrentDirectory());

                Compile();

                DataEventPublisher.AfterChange(this, nameof(PythonFile));
            }
        }

        public SourceLocationType SourceLocationType
        {
            get => sourceLocationType;
            set
            {
                // important even if we save the script to disk:
                // without this it won't be reflected in the gui
                DataEventPublisher.BeforeChange(this, nameof(SourceLocationType));

                sourceLocationType = value;

                // Switching location changes which file ModelFile returns, so the script is
                // compiled again.
                Compile();

                DataEventPublisher.AfterChange(this, nameof(SourceLocationType));
            }
        }


        [Validate]
        public ValidationResult[] Validate()
        {
            return compilationResults;
        }

        public override bool IsValid()
        {
            // Validity needs non-blank source and an existing interpreter file; compilation
            // success is checked separately in InvokeScript.
            return !string.IsNullOrWhiteSpace(SourceCode) && PythonFile != null && File.Exists(PythonFile.FullName);
        }

        public override string[] GetInputParameters()
        {
            if (!scriptParsed)
            {
                ParseScript();
            }

            return scriptParameters.ToArray();
        }

        public override string[] GetResponseParameters()
        {
            // A non-empty result is cached until SourceCode changes.
            if (responseParameters.Length > 0)
            {
                return responseParameters;
            }

            if (string.IsNullOrWhiteSpace(SourceCode))
            {
                return new string[0];
            }

            // The wrapper replies with str() of the returned list, for example "['h', 'q']", which
            // the steps below turn into h and q.
            var result = InvokeScript("response");

            // Format of response, with each response item enclosed in quotes:
            // [x, y, z]
            // remove brackets first:
            result = result.Trim(new char[]{'[', ']'});

            // We can assume that the response parameter names itself have no comma's, thus split:
            this.responseParameters = result.Split(',');
            for (var i = 0; i < responseParameters.Length; i++)
            {
                // and remove quotes and whitespace around the response parameter:
                this.responseParameters[i] = this.responseParameters[i].Trim(new char[]{'\'', '"', ' '});
            }

            return responseParameters;
        }

        public override double GetBasecase(string parameter)
        {
            if (!scriptParsed)
            {
                ParseScript();
            }

            if (defaultValues.ContainsKey(parameter))
            {
                return defaultValues[parameter];
            }

            // Parameters without a default in the script's signature give NaN.
            return double.NaN;
        }

        public override double[] GetResponse(double[] x, ref string? location)
        {
            var outputString = "output";

            if (!scriptParsed)
            {
                ParseScript();
            }

            var allParameterValues = new double[scriptParameters.Count];

            // Example: script parameters a, b=2.5, c with selected inputs [c, a] and x = [7, 8]
            // give a = 8, b = 2.5, c = 7. A parameter that is neither selected nor defaulted is
            // sent as NaN.
            if (SelectedInputParameters != null)
            {
                // get basecase values for parameters that are not vary in this calc
                for (var i = 0; i < scriptParameters.Count; i++)
                {
                    var scriptParameter = scriptParameters[i];

                    if (defaultValues.ContainsKey(scriptParameter))
                    {
                        allParameterValues[i] = defaultValues[scriptParameter];
                    }
                    else
                    {
                        allParameterValues[i] = double.NaN;
                    }

                    for (var j = 0; j < SelectedInputParameters.Length; j++)
                    {
                        if (scriptParameter == SelectedInputParameters[j])
                        {
                            allParameterValues[i] = x[j];
                        }
                    }
                }
            }
            else
            {
                // Without a selection x is sent as it is, in the script's own parameter order.
                allParameterValues = x;
            }

            for (var i = 0; i < allParameterValues.Length; i++)
            {
                // Builds a message such as "output;8;2.5;7"; the wrapper splits it on ';' and
                // converts items 1 to N with float().
                outputString = outputString + ";" + allParameterValues[i].ToString(CultureInfo.InvariantCulture);
            }

            // The response is an array enclosed in brackets, with all elements enclosed in quotes: [ 'p', 'q']
            // remove brackets first:
            var rawOutput = InvokeScript(outputString).Trim(new char[]{'[', ']'});

            // We can assume that the outputs themselves have no ',' characters, thus split:
            var outputParts = rawOutput.Split(',');
            var actualResponse = new double[outputParts.Length];
            for (var i = 0; i < outputParts.Length; i++)
            {
                // and remove quotes and whitespace around the output:
                var outputPart = outputParts[i].Trim(new char[]{'\'', '"', ' '});
                // Empty items and "nan" in any letter case become NaN, so an empty reply, as
                // returned when the model is invalid, uncompiled or has no connection, gives an
                // array of one NaN.
                if (outputPart.Length == 0 || outputPart.ToLower().Equals("nan"))
                {
                    actualResponse[i] = double.NaN;
                }
                else
                {
                    actualResponse[i] = Convert.ToDouble(outputPart, CultureInfo.InvariantCulture);
                }
            }

            return actualResponse;
        }

        public override void StopServer()
        {
            // A copy of the keys is taken because each exit is sent while the dictionary is still
            // filled. Exit needs no reply, so each call returns at once.
            foreach (var socket in socketStates.Keys.ToArray())
            {
                InvokeScript(socket, "exit");
            }

            socketStates.Clear();

            // The temp script and the wrapper are deleted so that the next evaluation writes them
            // anew from the current source.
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

        public override bool IsEnabled(string property)
        {
            // SourceCode can only be edited while the source is kept in the model itself.
            return property switch
            {
                nameof(SourceCode) => this.SourceLocationType == SourceLocationType.Internal,
                _ => base.IsEnabled(property),
            };
        }

        public override bool IsVisible(string property)
        {
            // The script file field is shown only when the source lives in an external file.
            return property switch
            {
                nameof(ScriptFile) => this.SourceLocationType == SourceLocationType.External,
                _ => base.IsVisible(property),
            };
        }

        private void ParseScript()
        {
            if (ModelFile != null && File.Exists(ModelFile.FullName))
            {
                // Set before reading, so a later change to the file is not seen until SourceCode
                // changes, which resets this flag.
                scriptParsed = true;

                scriptParameters.Clear();
                defaultValues.Clear();

                var lines = File.ReadAllLines(ModelFile.FullName);
                foreach (var line in lines)
                {
                    // Matches the definition line of get_response, for example "def
                    // get_response(a, b=2.5):". The parameter list must sit on that one line.
                    if (line.Trim().StartsWith("def") && line.Contains(responseCommand) &&
                        !line.Contains(responseParametersCommand))
                    {
                        // For the example line, the text between the brackets is "a, b=2.5", which
                        // gives parameter a, and parameter b with default 2.5.
                        var linesplit = line.Split('(', ')');
                        var parameters = linesplit[1].Split(',');
                        foreach (string t in parameters)
                        {
                            var split = t.Split('=');
                            scriptParameters.Add(split[0].Trim());
                            // Defaults that do not parse as invariant-culture numbers are left
                            // out, so GetBasecase returns NaN for them.
                            if (split.Length > 1 && double.TryParse(split[1].Trim(), NumberStyles.Float, CultureInfo.InvariantCulture, out var defaultValue))
                            {
                                defaultValues[split[0].Trim()] = defaultValue;
                            }
                        }
                    }
                }
            }
        }


        private FileInfo? SaveSourceToTempFile()
        {
            // The first free name script0.py, script1.py, and so on in the temp folder is chosen
            // once and kept for this model until StopServer.
            if (tempScriptFile == null)
            {
                // Calculate temp filename
                string tempFolderName = System.IO.Path.GetTempPath();
                int i = 0;
                var tempFileName = string.Format(tempFolderName + System.IO.Path.DirectorySeparatorChar + "script{0}.py", i);
                while (File.Exists(tempFileName))
                {
                    i++;
                    tempFileName = string.Format(tempFolderName + System.IO.Path.DirectorySeparatorChar + "script{0}.py", i);
                }

                tempScriptFile = new FileInfo(tempFileName);
            }

            // The file is rewritten on every call, so it always matches the current sourceCode.
            File.WriteAllText(tempScriptFile.FullName, sourceCode);
            return tempScriptFile;
        }

        private void Compile()
        {
            // Test if compilation succeeds
            if (ModelFile == null)
            {
                compiled = false;
                return;
            }

            var args = new List<string>()
            {
                "-m",
                "py_compile",
                ModelFile.FullName,
            };
            var results = new List<ValidationResult>();
            // The runner may not exist yet when the interpreter came from the settings rather than
            // the setter; reading PythonFile fills pythonFile for use on the next line.
            if (python == null && PythonFile != null)
            {
                python = new RunExternalExecutable(pythonFile.FullName, Directory.GetCurrentDirectory());
            }

            if (python != null)
            {
                // compiled is set before the loop so that a run with no messages counts as
                // success.
                var messages = python.RunAndGetOutput(args.ToArray());
                compiled = true;

                foreach (var message in messages)
                {
                    results.Add(new ValidationResult(ValidationResultType.Error, message));
                    compiled = false;
                }
            }
            else
            {
                compiled = false;
            }

            compilationResults = results.ToArray();
        }

        private string GetPythonRunFile()
        {
            // Picks the first missing model1.py, model2.py, and so on in the current directory, so
            // several models there do not overwrite each other's wrappers.
            var i = 1;
            var exists = true;
            var runFileName = string.Empty;

            while (exists)
            {
                runFileName = System.IO.Path.Combine(Directory.GetCurrentDirectory(), string.Format("model{0}.py", i++));
                exists = File.Exists(runFileName);
            }

            return runFileName;
        }

        private string[] GetScript(string scriptName)
        {
            // A script without a get_response definition gives -1, so no inputs are converted and
            // the function is called with no arguments.
            var argumentsCount = GetArgumentsCount(scriptName, responseCommand);

            var file = new FileInfo(scriptName);

            var result = new List<string>();

            result.Add("import sys");
            result.Add("import os");
            result.Add("import importlib");
            result.Add("import socket");

            // Backslashes are doubled so the Windows directory path stays valid inside a Python
            // string literal.
            result.Add("filepath = \"" + file.DirectoryName.Replace("\\", "\\\\") + "\"");
            result.Add("filename = \"" + file.Name.Replace(".py", "") + "\"");
            result.Add("sys.path.append(filepath)");
            // The script is imported as a module named after its file without .py, so its
            // functions are reached as cc.<name>.
            result.Add("cc = __import__(filename)");

            // The port comes from the first command-line argument, which StartServer passes after
            // the wrapper path.
            result.Add("portOffset = int(sys.argv[1])");
            result.Add("s = socket.socket()         # Create a socket object");
            result.Add("host = socket.gethostname() # Get local machine name");
            result.Add("port = portOffset           # Reserve a port for your service.");
            result.Add("s.bind((host, port))        # Bind to the port");

            result.Add("s.listen(5)                 # Now wait for client connection.");

            // The wrapper is run by Python 3: messages are decoded from and encoded to bytes.
            result.Add("print('Started')");

            // Only one connection is accepted, so each wrapper process serves exactly one client
            // socket.
            result.Add("conn, addr = s.accept()");
            result.Add("print('Connected with ' + addr[0] + ':' + str(addr[1]))");
            result.Add("requests = conn.makefile()");

            result.Add(Indent(0, "while True:"));
            // Each request and each reply is one line, so neither is cut off whatever its length.
            result.Add(Indent(1, "data = requests.readline().strip()"));
            result.Add(Indent(1, "reply = ''"));
            // 'exit' ends the loop and closes both sockets. 'input', 'response' and 'output...'
            // select the function to call, and any other line gets an empty reply.
            result.Add(Indent(1, "if data == 'exit':"));
            result.Add(Indent(2, "break"));
            result.Add(Indent(1, "if data == 'input':"));
            result.Add(Indent(2, "reply = cc." + inputParametersCommand + "()"));
            result.Add(Indent(1, "if data == '" + "response" + "':"));
            result.Add(Indent(2, "reply = cc." + responseParametersCommand + "()"));
            result.Add(Indent(1, "if data.startswith('output'):"));
            result.Add(Indent(2, "x = data.split(';')"));
            var inputs = "";

            // Example: with three arguments this emits x1 = float(x[1]) through x3 = float(x[3])
            // and the call cc.get_response(x1,x2,x3); x[0] is the word output.
            for (var i = 1; i <= argumentsCount; i++)
            {
                result.Add(Indent(2, string.Format("x{0} = float(x[{0}])", i)));
                if (i > 1)
                {
                    inputs += ",";
                }

                inputs += string.Format("x{0}", i);
            }

            // The call passes values by position, so the order of the script's parameters defines
            // the order of the values sent.
            result.Add(Indent(2, "reply = cc." + responseCommand + "(" + inputs + ")"));
            result.Add(Indent(1, "try:"));
            // Every reply, including lists, is sent as its str() form and a newline, which the C#
            // side parses by stripping brackets and quotes.
            result.Add(Indent(2, "conn.sendall((str(reply) + '\\n').encode())"));
            result.Add(Indent(1, "except Exception as e:"));
            result.Add(Indent(2, "msg = str(e)"));
            result.Add(Indent(2, "print('Error Code : ' + msg)"));

            result.Add(Indent(0, "conn.close()"));
            result.Add(Indent(0, "s.close()"));

            return result.ToArray();
        }

        /// <summary>
        /// Python block levels are written as tabs, one per level.
        /// </summary>
        private string Indent(int indents, string text)
        {
            var indentString = "";
            for (var i = 0; i < indents; i++)
            {
                indentString += "\t";
            }

            return indentString + text;
        }

        private int GetArgumentsCount(string scriptName, string method)
        {
            var lines = File.ReadAllLines(scriptName);
            foreach (var line in lines)
            {
                var originalline = line.Trim();
                if (!originalline.StartsWith("#") && originalline.ToLower().StartsWith("def"))
                {
                    // Takes the text after "def" and lower-cases it, so the name match ignores
                    // case.
                    var signature = originalline.Split(new char[] { ' ', '\t' }, 2, StringSplitOptions.RemoveEmptyEntries)[1].ToLower();
                    // Requiring a space or '(' after the name stops get_response_parameters from
                    // matching get_response.
                    if (signature.StartsWith(method + " ") || signature.StartsWith(method + "("))
                    {
                        signature = signature.Split(new char[] { '(', ')' }, StringSplitOptions.RemoveEmptyEntries)[1];
                        // Counts the non-empty comma-separated items between the brackets, default
                        // values included; for "get_response(a, b=2.5)" this gives 2.
                        return signature.Split(new char[]{','}, StringSplitOptions.RemoveEmptyEntries).Length;
                    }
                }
            }

            return -1;
        }
        
        private string InvokeScript(string message)
        {
            // With no valid, compiled script, every request yields an empty string instead of
            // starting a process.
            if (!IsValid() || !compiled)
            {
                return string.Empty;
            }

            return InvokeScript(GetFreeSocket(), message);
        }

        private string InvokeScript(Socket? sender, string message)
        {
            if (sender == null)
            {
                return string.Empty;
            }

            // Each request is one ASCII line, matching readline() on the wrapper side.
            var bytes = Encoding.ASCII.GetBytes(message + "\n");
            sender.Send(bytes);

            if (!message.Equals("exit"))
            {
                var receiveBuffer = new byte[1024];
                // The reply may arrive in parts, so it is read up to its closing newline (or until
                // the server closes).
                var reply = new StringBuilder();
                int length;
                do
                {
                    // Receive returns 0 once the server closes, which also ends the loop, with
                    // whatever arrived so far.
                    length = sender.Receive(receiveBuffer);
                    reply.Append(Encoding.ASCII.GetString(receiveBuffer, 0, length));
                }
                while (length > 0 && reply[reply.Length - 1] != '\n');

                lock (this)
                {
                    // The socket is marked idle only after its full reply has been read, so
                    // GetFreeSocket never hands it out mid-exchange.
                    socketStates[sender] = false;
                }

                // The trailing newline added by the wrapper is removed before the reply is parsed.
                return reply.ToString().TrimEnd('\n');
            }

            return "";
        }

        private void StopClient(Socket? sender)
        {
            if (sender != null)
            {
                sender.Shutdown(SocketShutdown.Both);
                sender.Close();
            }
        }

        private Socket? StartClient(int port)
        {
            ICollection hosts;
            // After one successful connect that address is reused, so later clients skip the host
            // lookup.
            if (preferredIpAddress != null)
            {
                hosts = new[] { preferredIpAddress };
            }
            else
            {
                hosts = Dns.GetHostEntry(Dns.GetHostName()).AddressList;
            }

            foreach (IPAddress address in hosts)
            {
                var hostRemote = new IPEndPoint(address, port);
                // The server process was only just started on another thread and may not be
                // listening yet. Up to 10 tries per address, 100 ms apart, give it about a second.
                for (var i = 0; i < 10; i++)
                {
                    // Create a TCP/IP  socket, a new one for each try.
                    var sender = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
                    try
                    {
                        sender.Connect(hostRemote);
                        preferredIpAddress = address;
                        return sender;
                    }
                    catch
                    {
                        sender.Close();
                        Thread.Sleep(100);
                    }
                }
            }

            return null;
        }

        private Socket? GetFreeSocket()
        {
            int port;
            lock (this)
            {
                // The first idle socket is reused and marked busy while still inside the lock, so
                // two callers cannot take the same one.
                foreach (var socket in socketStates.Keys)
                {
                    if (!socketStates[socket])
                    {
                        socketStates[socket] = true;
                        return socket;
                    }
                }

                // With no idle socket a new process is started. The lock is held while it starts
                // and connects, so other callers wait rather than start processes of their own.
                port = GetFreePort();

                var myThread = new Thread(() => StartServer(port));

                myThread.Start();

                // A failed connection returns null, which InvokeScript turns into an empty reply.
                var socketState = StartClient(port);

                if (socketState != null)
                {
                    socketStates[socketState] = true;
                }

                return socketState;
            }
        }

        private int GetFreePort()
        {
            // Scans ports 12345 to 13455 for one without an active TCP listener. If all are taken
            // the result is 0.
            const int initialPort = 12345;
            const int maxPort = 13456;

            var ipGlobalProperties = IPGlobalProperties.GetIPGlobalProperties();
            var connections = ipGlobalProperties.GetActiveTcpListeners().Select(p => p.Port).ToList();
            var port = 0;
            for (var i = initialPort; i < maxPort; i++)
            {
                if (!connections.Contains(i))
                {
                    port = i;
                    break;
                }
            }

            return port;
        }

        private void StartServer(int portOffset)
        {
            // The wrapper is written once and shared by every process until StopServer clears the
            // path.
            if (string.IsNullOrWhiteSpace(pythonRunFile))
            {
                pythonRunFile = GetPythonRunFile();
                File.WriteAllLines(pythonRunFile, GetScript(this.ModelFile.FullName));
            }

            // The wrapper reads the port from sys.argv[1], so it must follow the script path.
            var arguments = new List<string>()
            {
                pythonRunFile,
                portOffset.ToString(CultureInfo.InvariantCulture),
            };

            try
            {
                // Failures to run the interpreter are logged rather than thrown, since this runs
                // on its own thread.
                python.Run(arguments.ToArray());
            }
            catch (Exception exception)
            {
                LogManager.Add(new LogMessage(LogMessageType.Error, this, "Error while running python: " + exception));
            }

            // Progress is reported once the interpreter run returns.
            DoProgress();
        }
    }
}
