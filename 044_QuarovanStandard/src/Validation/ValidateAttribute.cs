/*
 * Marker attribute for methods and properties; it has no members.
 */
using System;

namespace Quarovan.Standard.Validation
{
    [AttributeUsage(AttributeTargets.Method | AttributeTargets.Property)]
    public class ValidateAttribute : Attribute {}
}
