/*
 * Declares decoration queries for an object member, keyed by source object and member name. The
 * bool? and double? results let an implementation return null as a distinct answer for visibility,
 * enabling, validation and bounds. Format, default and property order take a Type instead.
 */
using System;
using System.Collections;

namespace Quarovan.Standard
{
    /// <summary>
    /// Definition of a context which decorates the members of objects.
    /// </summary>
    public interface IContext
    {
        bool? IsVisible(object source, string member);

        bool? IsEnabled(object source, string member);

        ICollection GetDomain(object source, string member);

        bool? ShouldValidate(object source, string member);

        double? GetMinimum(object source, string member);

        double? GetMaximum(object source, string member);

        string GetFormat(Type type, object source, string member);

        object GetDefault(Type type, string member);

        int[] GetPropertyOrder(Type type, string member);
    }
}
