using System.Collections;
using DotSpatial.Data;

namespace Quarovan.Standard.Forms.Maps
{
    /// <summary>
    /// A map layer whose features stand for the objects of DataSource, found and selected by object.
    /// </summary>
    public interface ISelectableLayer
    {
        IList DataSource { get; set; }
        IFeature GetFeature(object selectObject);
        IFeature SetSelected(object selectObject, bool selected);
    }
}
