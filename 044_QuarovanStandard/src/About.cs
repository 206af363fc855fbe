using System;
using System.Reflection;
using Quarovan.Standard.Attributes;

namespace Quarovan.Standard
{
	public class About
	{
	    /// <summary>
	    /// When true, a missing entry assembly makes Initialize return silently and leave the
	    /// static properties as they were, instead of throwing ArgumentException.
	    /// </summary>
	    public static bool IgnoreAssemblyErrors;
        /// <summary>
        /// Set once an IProgramInfo has been cached, or when creating one from the entry point's
        /// type threw.
        /// </summary>
        private static bool programInfoChecked;

		static About()
		{
			About.IsReleaseVersion = false; // Must not be true as long as we are developing...
		}

        /// <summary>
        /// Cache that Initialize reads. It is filled from the public ProgramInfo property or by
        /// creating the entry point's type, and is separate from that property's own storage.
        /// </summary>
        private static IProgramInfo programInfo;
	    public static IProgramInfo ProgramInfo 
        {
	        get;
            set;
	    }

		/// <summary>
		/// Constructing an instance is what refreshes the static properties; the instance holds no
		/// state of its own.
		/// </summary>
		public About()
		{
			Initialize();
		}

		/// <summary>
		/// Gets the version.
		/// </summary>
		/// <value>
		/// The version.
		/// </value>
        [Label("Version")]
        public static string Version
		{
		    get;
            private set;
		}

        /// <summary>
        /// Gets the product.
        /// </summary>
        /// <value>
        /// The product.
        /// </value>
        [Label("Product")]
        public static string Product
        {
            get;
            private set;
        }
        
		/// <summary>
		/// Gets the copyright.
		/// </summary>
		/// <value>
		/// The copyright.
		/// </value>
        [Label("Copyright")]
        public static string Copyright
		{
            get;
            private set;
		}

		/// <summary>
		/// Gets the company.
		/// </summary>
		/// <value>
		/// The company.
		/// </value>
        [Label("Company")]
        public static string Company
		{
            get;
            private set;
		}

		/// <summary>
		/// Gets a value indicating whether this instance is release version.
		/// </summary>
		/// <value>
		///   <c>true</c> if this instance is release version; otherwise, <c>false</c>.
		/// </value>
		public static bool IsReleaseVersion
		{
            get; 
            set;
		}
        
		/// <summary>
		/// Gets the license.
		/// </summary>
		/// <value>
		/// The license.
		/// </value>
        [Label("License type")]
        public static string LicenseType
		{
			get; set;
		}

		/// <summary>
		/// Sets the data.
		/// </summary>
		private static void Initialize()
		{
			Assembly executingAssembly = Assembly.GetEntryAssembly();
            if (!programInfoChecked && programInfo == null)
            {
                // A ProgramInfo assigned before the cache is filled wins over discovery from the
                // entry assembly.
                if (ProgramInfo != null)
                {
                    programInfo = ProgramInfo;
                    programInfoChecked = true;
                }
            }

		    if (!programInfoChecked || programInfo == null)
		    {
		        if (executingAssembly == null)
		        {
                    if (IgnoreAssemblyErrors)
		                return;
                    throw new System.ArgumentException("Can't access the executing assembly");
		        }

		        // Discovery needs the class declaring the entry point to implement IProgramInfo.
		        // If construction throws, the error is caught below and programInfo stays null,
		        // which sends control to the attribute fallback.
		        if (executingAssembly.EntryPoint != null &&
		            executingAssembly.EntryPoint.DeclaringType != null &&
		            typeof (IProgramInfo).IsAssignableFrom(executingAssembly.EntryPoint.DeclaringType))
		        {
		            try
		            {
		                programInfo =
		                    executingAssembly.CreateInstance(executingAssembly.EntryPoint.DeclaringType.FullName) as
		                        IProgramInfo;
		            }
		            catch (Exception)
		            {
		                programInfoChecked = true;
		            }
		        }
		    }

		    // LicenseType is only assigned on this path; the attribute fallback leaves it
		    // unchanged.
		    if (programInfo != null)
            {
                Version = programInfo.AssemblyVersion;
                Product = programInfo.Product;
                Copyright = programInfo.Copyright;
                Company = programInfo.Company;
                IsReleaseVersion = programInfo.IsReleaseVersion;
                LicenseType = programInfo.LicenseType;
                    programInfoChecked = true;
            }
            else
            {
		    // An absent attribute gives an empty string, not null.
		    Version = executingAssembly.IsDefined(typeof (AssemblyFileVersionAttribute))
		                  ? GetAttribute<AssemblyFileVersionAttribute>(executingAssembly).Version
		                  : "";
		    Copyright = executingAssembly.IsDefined(typeof (AssemblyCopyrightAttribute))
		                    ? GetAttribute<AssemblyCopyrightAttribute>(executingAssembly).Copyright
		                    : "";
		    Company = executingAssembly.IsDefined(typeof (AssemblyCompanyAttribute))
		                  ? GetAttribute<AssemblyCompanyAttribute>(executingAssembly).Company
		                  : "";
		    Product = executingAssembly.IsDefined(typeof (AssemblyProductAttribute))
		                  ? GetAttribute<AssemblyProductAttribute>(executingAssembly).Product
		                  : "";
			    // IsReleaseVersion here is whatever was set before, false by default, so an
			    // assembly product of Tool becomes Tool (BETA). Product is reassigned above on
			    // each call, so the suffix never stacks.
			    if (!IsReleaseVersion)
				    Product += " (BETA)";
		}
        }

		/// <summary>
		/// Returns null when the attribute is missing, a case the IsDefined checks above rule out.
		/// </summary>
		private static T GetAttribute<T>(Assembly executingAssembly) where T : Attribute
		{
			return Attribute.GetCustomAttribute(executingAssembly, typeof (T)) as T;
		}
	}
}
