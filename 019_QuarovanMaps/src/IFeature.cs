namespace Quarovan.Maps
{
    using System;
    using NetTopologySuite.Features;
    using NetTopologySuite.Geometries;

    /// <summary>
    /// A geometry with its attributes and a unique id.
    /// </summary>
    public interface IFeature
    {
        Guid Id { get; }

        Geometry Geometry { get; }

        IAttributesTable Attributes { get; }
    }
}
