/*
 * Turns a user-written C# method body into a compiled IModel. The constructor reads a text
 * template embedded as a resource. Compile fills the template's placeholders with code generated
 * from the input and output parameter lists, compiles it in memory with CodeDOM and instantiates a
 * fixed class name from the result. Compiler diagnostics go into the caller's validation list as
 * Error results, and null is returned in that case.
 */
using System;
using System.CodeDom;
using System.CodeDom.Compiler;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Text;
using Quarovan.Standard.Validation;
using Quarovan.Standard.EventPublisher;
using Microsoft.CSharp;
using Quarovan.Standard.Attributes;

namespace Quarovan.Probabilistic.Calculation
{
    public class CSModel 
    {
        /// <summary>
        /// Stays empty when the embedded resource is not found, so every placeholder replacement
        /// then yields an empty source.
        /// </summary>
        private string template = string.Empty;

        public CSModel()
        {
            var assembly = GetType().Assembly;
            using (Stream stream = assembly.GetManifestResourceStream("Quarovan.Probabilistic.Calculation.RunModels.CSTemplate.txt"))
            {
                if (stream == null) return;
                using (var streamReader = new StreamReader(stream))
                {
                    template = streamReader.ReadToEnd();
                }
            }
        }

        /// <summary>
        /// The caller's list is cleared first, so afterwards it holds only this compilation's
        /// messages; the method returns null when any are present.
        /// </summary>
        public IModel Compile(string sourceCode, IList<CompiledRunModelParameter> inputParameters, IList<CompiledRunModelParameter> outputParameters, IList<ValidationResult> validationResults)
        {
            IModel model = null;
            validationResults.Clear();
            string classSourceCode = GetClassSourceCode(sourceCode, inputParameters, outputParameters);
            var providerOptions = new Dictionary<string, string>
                                      {
                                          {"CompilerVersion", "v4.0"}
                                      };
            var codeProvider = new CSharpCodeProvider(providerOptions);
            var compilerParams = new CompilerParameters();
            // Referenced by file name, so these DLLs must be resolvable from the running
            // application's location.
            compilerParams.ReferencedAssemblies.Add("System.Drawing.dll");
            compilerParams.ReferencedAssemblies.Add("Quarovan.Standard.dll");
            compilerParams.ReferencedAssemblies.Add("Quarovan.Probabilistic.dll");
            compilerParams.ReferencedAssemblies.Add("Quarovan.Probabilistic.Calculation.dll");
            // Nothing is written to disk; the assembly exists only in this process.
            compilerParams.GenerateInMemory = true;
            compilerParams.GenerateExecutable = false;

            CompilerResults results = codeProvider.CompileAssemblyFromSource(compilerParams, new[] { classSourceCode });
            // CompilerResults.Errors also holds warnings, so a warning alone also produces null
            // and is reported as an Error result.
            if (results.Errors.Count > 0)
            {
                foreach (CompilerError error in results.Errors)
                {
                    validationResults.Add(new ValidationResult(ValidationResultType.Error, error.ErrorText));
                }
            }
            else
            {
                // The name must match the namespace and class declared in the template;
                // CreateInstance returns null if no such type exists, and the cast then leaves
                // model null.
                model = (IModel)results.CompiledAssembly.CreateInstance("Quarovan.Probabilistic.UserModel.MyUserModel");
            }
            return model;
        }

        /// <summary>
        /// Example with inputs a, b and output z: %input% becomes ` "a", "b"`, %output% ` "z"`,
        /// %declarations% declares a = x[0], b = x[1] and z = double.NaN, %call1% becomes ` a, b,
        /// ref z`, %result% becomes `x = new double[1]; x[0] = z;`, and %call2% becomes ` double a,
        /// double b, ref double z`.
        /// </summary>
        private string GetClassSourceCode(string sourceCode, IList<CompiledRunModelParameter> inputParameters, IList<CompiledRunModelParameter> outputParameters)
        {
            var stringBuilder = new StringBuilder();
            for (int i = 0; i < inputParameters.Count; i++)
            {
                // Each parameter is written through its ToString text, which must be a valid C#
                // identifier for the generated source to compile.
                stringBuilder.Append(", \"").Append(inputParameters[i]).Append("\"");
            }

            // Substring(1) drops only the leading comma, leaving a leading space; an empty builder
            // is used as is because Substring(1) on an empty string would throw.
            string input = (stringBuilder.Length > 0) ? stringBuilder.ToString().Substring(1) : stringBuilder.ToString();
            string body = template.Replace("%input%", input);

            stringBuilder = new StringBuilder();
            for (int i = 0; i < outputParameters.Count; i++)
            {
                stringBuilder.Append(", \"").Append(outputParameters[i]).Append("\"");
            }
            string output = (stringBuilder.Length > 0) ? stringBuilder.ToString().Substring(1) : stringBuilder.ToString();
            body = body.Replace("%output%", output);

            stringBuilder = new StringBuilder();
            for (int i = 0; i < inputParameters.Count; i++)
            {
                // Inputs are bound to x by list position, so the order of InputParameters must
                // match the order of values in x.
                stringBuilder.Append("double ").Append(inputParameters[i]).Append(" = x[")
                    .Append(i).Append("];").AppendLine();
            }
            for (int i = 0; i < outputParameters.Count; i++)
            {
                stringBuilder.Append("double ").Append(outputParameters[i]).Append(" = double.NaN;").AppendLine();
            }
            body = body.Replace("%declarations%", stringBuilder.ToString());

            stringBuilder = new StringBuilder();
            for (int i = 0; i < inputParameters.Count; i++)
            {
                stringBuilder.Append(", ").Append(inputParameters[i]);
            }
            for (int i = 0; i < outputParameters.Count; i++)
            {
                stringBuilder.Append(", ref ").Append(outputParameters[i]);
            }
            // Substring(1) is skipped when there are no inputs and no outputs, because
            // the builder is empty at that point.
            body = body.Replace("%call1%", (stringBuilder.Length > 0) ? stringBuilder.ToString().Substring(1) : stringBuilder.ToString());

            stringBuilder = new StringBuilder();
            // x is reassigned to a fresh array of output values in output-list order, so the
            // result length equals the number of output parameters.
            stringBuilder.Append("x = new double[").Append(outputParameters.Count).Append("];").AppendLine();
            for (int i = 0; i < outputParameters.Count; i++)
            {
                stringBuilder.Append("x[").Append(i).Append("] = ")
                    .Append(outputParameters[i]).Append(";").AppendLine();
            }
            body = body.Replace("%result%", stringBuilder.ToString());

            stringBuilder = new StringBuilder();
            for (int i = 0; i < inputParameters.Count; i++)
            { 
                stringBuilder.Append(", double ").Append(inputParameters[i]);
            }
            for (int i = 0; i < outputParameters.Count; i++)
            {
                stringBuilder.Append(", ref double ").Append(outputParameters[i]);
            }
            body = body.Replace("%call2%", (stringBuilder.Length > 0) ? stringBuilder.ToString().Substring(1) : stringBuilder.ToString());

            // Replaced last, so placeholder-like text inside the user's code is left untouched by
            // the earlier replacements.
            body = body.Replace("%body%", sourceCode);
            return body;
        }
    }
}
