/*
 * Enumerates record orientations; Unknown is first, so it is the default value.
 */
namespace Quarovan.Standard.Forms.DExpress
{
    public enum RecordOrientationType
    {
        Unknown,
        Horizontal,
        Vertical
    }
}
