/*
 * A one-dimensional soil layer that also records a start and an end point in 3D. The Soil override
 * delegates to the base property in both directions and adds the Impact attribute at this level.
 * The point setters call DataEventPublisher.BeforeChange and AfterChange around each assignment,
 * passing the property name. The constructor writes the fields directly instead.
 */
using Quarovan.Mathematics;
using Quarovan.Standard;
using Quarovan.Standard.Attributes;
using Quarovan.Standard.EventPublisher;
using Quarovan.Geotechnics.Soils;

namespace Quarovan.Geotechnics
{
    /// <summary>
    /// Layer Object
    /// </summary>
    [Impact(Impact.Computation)]
    public class Layer : SoilLayer1D
    {
        #region Constructor
        /// <summary>
        /// Constructor for the Layer object
        /// </summary>
        /// <param name="aStartPoint">StartPoint</param>
        /// <param name="aEndPoint">EndPoint</param>
        /// <param name="aStabilitySoilPropertiesId">Stability soil properties id(character)</param>
        public Layer(Point3D aStartPoint, Point3D aEndPoint, Soil aStabilitySoilPropertiesId)
        {
            // Writing the fields rather than the properties skips the BeforeChange and AfterChange
            // calls for both points, while Soil still goes through its property and the base
            // setter.
            startPoint = aStartPoint;
            endPoint = aEndPoint;
            Soil = aStabilitySoilPropertiesId;
        }
        #endregion

        #region SoilLayer1D Members

        /// <summary>
        /// Soil
        /// </summary>
        [Impact(Impact.Computation)]
        public override Soil Soil
        {
            get 
            {
                return base.Soil;
            }
            set
            {
                base.Soil = value;
            }
        }

        #endregion

        #region PropVars + Properties

        private Point3D startPoint;

        /// <summary>
        /// Gets or sets the start point
        /// </summary>
        public Point3D StartPoint
        {
            get
            {
                return startPoint;
            }
            set
            {
                // BeforeChange is called while startPoint still holds the old value, and
                // AfterChange is called after the new one is stored; reordering these lines would
                // change what each call sees. EndPoint below follows the same order.
                DataEventPublisher.BeforeChange(this, "StartPoint");
                startPoint = value;
                DataEventPublisher.AfterChange(this, "StartPoint");
            }
        }

        private Point3D endPoint;

        /// <summary>
        /// Gets or sets the end point
        /// </summary>
        public Point3D EndPoint
        {
            get
            {
                return endPoint;
            }
            set
            {
                DataEventPublisher.BeforeChange(this, "EndPoint");
                endPoint = value;
                DataEventPublisher.AfterChange(this, "EndPoint");
            }
        }
        #endregion
    }
}
