/*
 * Turns a user-written method body into a working IModel by filling an embedded C# template and
 * compiling it in memory. The constructor reads the template once. Compile fills its placeholders
 * through GetClassSourceCode, compiles against the Quarovan libraries, and returns an instance of
 * the generated class, or null with the compiler messages placed in the caller's list.
 */
using Quarovan.Standard.Validation;
using Microsoft.CSharp;
using System;
using System.Collections.Generic;
using System.CodeDom.Compiler;
using System.IO;
using System.Reflection;
using System.Text;

namespace Quarovan.Probabilistic.Calculation.RunModels
{
    public class CSModel
    {
        /// <summary>
        /// Stays empty when the embedded template resource is not found.
        /// </summary>
        private readonly string template = string.Empty;

        public CSModel()
        {
            using (Stream stream = GetType().Assembly.GetManifestResourceStream("Quarovan.Probabilistic.Calculation.RunModels.CSTemplate.txt"))
            {
                if (stream == null)
                {
                    return;
                }
                using (StreamReader sr = new StreamReader(stream))
                {
                    template = sr.ReadToEnd();
                }
            }
        }

        public IModel Compile(string sourceCode, IList<CompiledRunModelParameter> inputParameters, IList<CompiledRunModelParameter> outputParameters, IList<ValidationResult> validationResults)
        {
            IModel model = null;
            // The caller's list is emptied first, so afterwards it holds only messages from this
            // compilation.
            validationResults.Clear();
            var code = GetClassSourceCode(sourceCode, inputParameters, outputParameters);

            var csharp = new CSharpCodeProvider(new Dictionary<string, string> { { "CompilerVersion", "v4.0" } });
            var parameters = new CompilerParameters();

            // Referenced by file name so that the generated class can use types from these
            // libraries.
            parameters.ReferencedAssemblies.Add("System.Drawing.dll");
            parameters.ReferencedAssemblies.Add("Quarovan.Standard.dll");
            parameters.ReferencedAssemblies.Add("Quarovan.Probabilistic.dll");
            parameters.ReferencedAssemblies.Add("Quarovan.Probabilistic.Calculation.dll");

            // The assembly exists only in memory as a library; no file is written.
            parameters.GenerateInMemory = true;
            parameters.GenerateExecutable = false;
            var results = csharp.CompileAssemblyFromSource(parameters, code);
            if (results.Errors.Count > 0)
            {
                foreach (CompilerError error in results.Errors)
                {
                    validationResults.Add(new ValidationResult(ValidationResultType.Error, error.ErrorText));
                }
            }
            else
            {
                // The template must declare this exact class; Assembly.CreateInstance gives null
                // when the type is absent, and the method then returns null with no message.
                model = (IModel)results.CompiledAssembly.CreateInstance("Quarovan.Probabilistic.UserModel.MyUserModel");
            }

            return model;
        }

        private string GetClassSourceCode(string sourceCode, IList<CompiledRunModelParameter> inputParameters, IList<CompiledRunModelParameter> outputParameters)
        {
            var cs = new StringBuilder();
            for (int i = 0; i < inputParameters.Count; i++)
            {
                // Names come from CompiledRunModelParameter.ToString, that is their Name, and are
                // inserted exactly as written.
                cs.Append(", \"").Append(inputParameters[i]).Append("\"");
            }

            // Drops the leading comma: inputs a and b give , "a", "b" and then "a", "b" with a
            // leading space.
            var inputParamsCode = cs.Length > 0 ? cs.ToString().Substring(1) : cs.ToString();
            var source = template.Replace("%input%", inputParamsCode);

            cs = new StringBuilder();
            for (int i = 0; i < outputParameters.Count; i++)
            {
                cs.Append(", \"").Append(outputParameters[i]).Append("\"");
            }
            var outputParamsCode = cs.Length > 0 ? cs.ToString().Substring(1) : cs.ToString();
            source = source.Replace("%output%", outputParamsCode);

            cs = new StringBuilder();
            for (int i = 0; i < inputParameters.Count; i++)
            {
                // Each input becomes a local read from its position in x, so the input order must
                // match the order of the values passed in; outputs start as NaN.
                cs.Append("double ").Append(inputParameters[i]).Append(" = x[").Append(i).Append("];").AppendLine();
            }
            for (int i = 0; i < outputParameters.Count; i++)
            {
                cs.Append("double ").Append(outputParameters[i]).Append(" = double.NaN;").AppendLine();
            }

            source = source.Replace("%declarations%", cs.ToString());

            cs = new StringBuilder();
            for (int i = 0; i < inputParameters.Count; i++)
            {
                cs.Append(", ").Append(inputParameters[i]);
            }
            for (int i = 0; i < outputParameters.Count; i++)
            {
                cs.Append(", ref ").Append(outputParameters[i]);
            }
            // For inputs a, b and output z this yields a, b, ref z, and %call2% below gets the
            // matching double a, double b, ref double z.
            source = source.Replace("%call1%", cs.Length > 0 ? cs.ToString().Substring(1) : cs.ToString());

            cs = new StringBuilder();
            // Assigns a fresh array to x with one slot per output, filled in output order, for
            // example x[0] = z; with no outputs its length is zero.
            cs.Append("x = new double["). Append(outputParameters.Count).Append("];").AppendLine();
            for (int i = 0; i < outputParameters.Count; i++)
            {
                cs.Append("x[").Append(i).Append("] = ").Append(outputParameters[i]).Append(";").AppendLine();
            }
            source = source.Replace("%result%", cs.ToString());

            cs = new StringBuilder();
            for (int i = 0; i < inputParameters.Count; i++)
            {
                cs.Append(", double ").Append(inputParameters[i]);
            }
            for (int i = 0; i < outputParameters.Count; i++)
            {
                cs.Append(", ref double ").Append(outputParameters[i]);
            }
            source = source.Replace("%call2%", cs.Length > 0 ? cs.ToString().Substring(1) : cs.ToString());

            // The user code is inserted last and verbatim, so placeholder text inside it is not
            // replaced.
            source = source.Replace("%body%", sourceCode);
            return source;
        }
    }
}
