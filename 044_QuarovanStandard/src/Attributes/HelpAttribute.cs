using System;

namespace Quarovan.Standard.Attributes
{
    /// <summary>
    /// Location (topic) in the help file for a class or member.
    /// </summary>
    [AttributeUsage(AttributeTargets.All, Inherited = true)]
    public class HelpAttribute : Attribute
    {
        public HelpAttribute(string helpFileLocation)
        {
            HelpFileLocation = helpFileLocation;
        }

        public string HelpFileLocation { get; }
    }
}
