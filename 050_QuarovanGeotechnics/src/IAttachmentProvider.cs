using Quarovan.Mathematics;

namespace Quarovan.Geotechnics
{
    /// <summary>
    /// A vertical object that an <see cref="IAttachment"/> is fixed to, between Bottom and Top.
    /// </summary>
    public interface IAttachmentProvider
    {
        double Top { get; }

        double Bottom { get; }

        double Height { get; }

        Point3D TopLocation();

        Point3D BottomLocation();
    }
}
