using Quarovan.Geographic;

namespace Quarovan.Standard.Maps
{
    /// <summary>
    /// Creates empty geographic objects of each shape kind for importers to fill.
    /// </summary>
    public interface IGeographicFactory
    {
        /// <summary>
        /// Create a new geographic MultiPolygon.
        /// </summary>
        IGeographicMultiPolygon CreateMultiPolygon();           

        /// <summary>
        /// Create a new geographic Polygon.
        /// </summary>
        IGeographicPolygon CreatePolygon();  
                    
        /// <summary>
        /// Create a new geographic Line.
        /// </summary>
        IGeographicString CreateLine();         

        /// <summary>
        /// Create a new geographic MultiLine.
        /// </summary>
        IGeographicMultiString CreateMultiLine();          

        /// <summary>
        /// Create a new geographic Loop.
        /// </summary>
        IGeographicLoop CreateLoop();

        /// <summary>
        /// Create a new geographic Point.
        /// </summary>
        IGeographicPoint CreatePoint();
    }
}
