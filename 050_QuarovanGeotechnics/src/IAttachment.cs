namespace Quarovan.Geotechnics
{
    /// <summary>
    /// An object fixed at some height to an <see cref="IAttachmentProvider"/> (an anchor on a sheet piling).
    /// </summary>
    public interface IAttachment
    {
        double AttachmentHeight { get; set; }
    }
}
