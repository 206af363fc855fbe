/*
 * Enumerates control states as enabled and disabled pairs, plus Transparent and Unhandled; Normal
 * shares NormalEnabled's value.
 */
namespace Quarovan.Standard.Forms.DExpress
{
    public enum ControlState
    {
        NormalEnabled,
        NormalDisabled,
        LinkEnabled,
        LinkDisabled,
        ButtonEnabled,
        ButtonDisabled,
        Transparent,
        Unhandled,
        /// <summary>Another name of NormalEnabled.</summary>
        Normal = NormalEnabled
    }
}
