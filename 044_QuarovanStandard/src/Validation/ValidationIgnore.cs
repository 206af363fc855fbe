/*
 * Marker attribute for properties and fields; it has no members.
 */
using System;

namespace Quarovan.Standard.Validation
{
    [AttributeUsage(AttributeTargets.Property | AttributeTargets.Field)]
    public class ValidationIgnore : Attribute {}
}
