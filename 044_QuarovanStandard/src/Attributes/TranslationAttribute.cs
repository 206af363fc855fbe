using System;

namespace Quarovan.Standard.Attributes
{
    /// <summary>
    /// Gives the translation key of a member when it differs from the member name.
    /// </summary>
    [AttributeUsage(AttributeTargets.All, Inherited = true)]
    public class TranslationAttribute : Attribute
    {
        public TranslationAttribute(string id)
        {
            ID = id;
        }

        public string ID { get; }
    }
}
