using System;
using System.Diagnostics;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;

namespace Quarovan.Standard.Reflection
{
    public class AssemblyInfoHelper
    {
        private readonly System.Reflection.Assembly assembly;

        /// <summary>
        /// Constructs the assemblyinfo for an assembly selected by 1 of its types.
        /// </summary>
        public AssemblyInfoHelper(Type type)
        {
            // Reads metadata from the assembly that defines the given type, not from the calling
            // assembly.
            assembly = System.Reflection.Assembly.GetAssembly(type);
        }

        /// <summary>
        /// Title type of an assembly
        /// </summary>
        public string Title
        {
            // Like the other metadata properties without a presence check, throws
            // InvalidOperationException when the assembly has no such attribute.
            get { return CustomAttributes<AssemblyTitleAttribute>().Title; }
        }

        /// <summary>
        /// Description type of an assembly
        /// </summary>
        public string Description
        {
            get { return CustomAttributes<AssemblyDescriptionAttribute>().Description; }
        }

        /// <summary>
        /// Company type of an assembly
        /// </summary>
        public string Company
        {
            get { return CustomAttributes<AssemblyCompanyAttribute>().Company; }
        }


        /// <summary>
        /// Company Phone of an assembly
        /// </summary>
        public string Phone
        {
            get {
                // Checked first because the helper throws when the attribute is missing; an absent
                // phone attribute yields an empty string instead.
                var attribute = assembly.GetCustomAttributes(typeof(AssemblyPhoneAttribute), false).FirstOrDefault();
                if (attribute == null)
                {
                    return string.Empty;
                }
                return CustomAttributes<AssemblyPhoneAttribute>().Phone;
            }
        }

        /// <summary>
        /// Email type of an assembly
        /// </summary>
        public string Email
        {
            get
            {
                var attribute = assembly.GetCustomAttributes(typeof(AssemblyEmailAttribute), false).FirstOrDefault();
                if (attribute == null)
                {
                    return string.Empty;
                }
                return CustomAttributes<AssemblyEmailAttribute>().Email;
            }
        }

        /// <summary>
        /// Product type of an assembly
        /// </summary>
        public string Product
        {
            get { return CustomAttributes<AssemblyProductAttribute>().Product; }
        }

        /// <summary>
        /// Copyright type of an assembly
        /// </summary>
        public string Copyright
        {
            get { return CustomAttributes<AssemblyCopyrightAttribute>().Copyright; }
        }

        /// <summary>
        /// Trademark type of an assembly
        /// </summary>
        public string Trademark
        {
            get { return CustomAttributes<AssemblyTrademarkAttribute>().Trademark; }
        }

        /// <summary>
        /// Version type of an assembly
        /// </summary>
        public string AssemblyVersion
        {
            // Returns the Win32 file version, the same value as FileVersion, not the assembly
            // version from metadata.
            get { return FileVersionInfo.GetVersionInfo(assembly.Location).FileVersion; }
        }

        /// <summary>
        /// File Version type of an assembly
        /// </summary>
        public string FileVersion
        {
            get { return FileVersionInfo.GetVersionInfo(assembly.Location).FileVersion; }
        }

        public string Guid
        {
            get { return CustomAttributes<GuidAttribute>().Value; }
        }

        /// <summary>
        /// File name of an assembly
        /// </summary>
        public string FileName
        {
            // Location is empty for assemblies loaded from memory, so FileVersionInfo cannot read
            // these values for them.
            get { return FileVersionInfo.GetVersionInfo(assembly.Location).OriginalFilename; }
        }

        /// <summary>
        /// Complete file path of an assembly
        /// </summary>
        public string FilePath
        {
            get { return FileVersionInfo.GetVersionInfo(assembly.Location).FileName; }
        }

        /// <summary>
        /// Find the assemblyinfo-attribute type for a specific attribute
        /// </summary>
        /// <exception cref="InvalidOperationException"></exception>
        private T CustomAttributes<T>() where T: Attribute
        {
            var attributes = assembly.GetCustomAttributes(typeof(T),false);
            if(attributes != null && attributes.Length > 0)
            {
                return (T)attributes[0];
            }

            // Throws rather than returning null so a missing attribute is not mistaken for an
            // empty value.
            throw new InvalidOperationException();
        }

    }

    /// <summary>
    /// Attributeclass for assemblyinfo. Defines the phonenumber of the assemlby.
    /// </summary>
    [AttributeUsage(AttributeTargets.Assembly)]
    public class AssemblyPhoneAttribute : Attribute
    {
        /// <summary>
        /// Construct wiith no parameters
        /// </summary>
        public AssemblyPhoneAttribute() : this(string.Empty) { }

        /// <summary>
        /// Construct with phonenumber parameter
        /// </summary>
        /// <param name="txt">Phonenumber as string type</param>
        public AssemblyPhoneAttribute(string txt)
        {
            this.Phone = txt;
        }

        /// <summary>
        /// Implements the getter and setter for the phonenumber
        /// </summary>
        public string Phone { get; set; }
    }

    /// <summary>
    /// Attributeclass for assemblyinfo. Defines the email adres of the assemlby.
    /// </summary>
    [AttributeUsage(AttributeTargets.Assembly)]
    public class AssemblyEmailAttribute : Attribute
    {
        /// <summary>
        /// Construct wiith no parameters
        /// </summary>
        public AssemblyEmailAttribute() : this(string.Empty) { }

        /// <summary>
        /// Construct with email adress parameter
        /// </summary>
        /// <param name="txt">Email adress as string type</param>
        public AssemblyEmailAttribute(string txt)
        {
            this.Email = txt;
        }

        /// <summary>
        /// Implements the getter and setter for the email adress
        /// </summary>
        public string Email { get; set; }
    }
}
