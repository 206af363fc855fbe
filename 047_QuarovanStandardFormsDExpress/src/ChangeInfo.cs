/*
 * An immutable record of a name, a value and a type, all fixed when it is constructed.
 */
using System;

namespace Quarovan.Standard.Forms.DExpress;

public class ChangeInfo(string aName, object aValue, Type aType)
{
    public string Name { get; } = aName;

    public object Value { get; } = aValue;

    public Type Type { get; } = aType;
}
