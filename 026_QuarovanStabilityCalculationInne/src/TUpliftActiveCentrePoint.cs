namespace Quarovan.Stability.Calculation.Inner
{
    /// <summary>
    /// TUpliftActiveCentrePoint.
    /// </summary>
    public class TUpliftActiveCentrePoint
    {
        /// <summary>
        /// Tcentrepoints.
        /// </summary>
        private TCentrePoints FPassiveGid;

        /// <summary>
        /// Double xmidpoint active.
        /// </summary>
        private double FXMidActive;

        /// <summary>
        /// Double ymidpoint active.
        /// </summary>
        private double FZMidActive;

        /// <summary>
        /// Active Centerpoint.
        /// </summary>
        private string FActiveCenterpointmessage = string.Empty;

        /// <summary>
        /// Initializes a new instance of the <see cref="TUpliftActiveCentrePoint"/> class.
        /// </summary>
        public TUpliftActiveCentrePoint()
        {
            // The constructor creates the passive grid, so both copy methods can fill it without a
            // null check on this side.
            this.FPassiveGid = new TCentrePoints();
        }

        /// <summary>
        /// Gets or sets the x mid active.
        /// </summary>
        /// <value>
        /// The x mid active.
        /// </value>
        public double XMidActive
        {
            get
            {
                return this.FXMidActive;
            }

            set
            {
                this.FXMidActive = value;
            }
        }

        /// <summary>
        /// Gets or sets the z mid active.
        /// </summary>
        /// <value>
        /// The z mid active.
        /// </value>
        public double ZMidActive
        {
            get
            {
                return this.FZMidActive;
            }

            set
            {
                this.FZMidActive = value;
            }
        }

        /// <summary>
        /// Gets or sets the passive gid.
        /// </summary>
        /// <value>
        /// The passive gid.
        /// </value>
        public TCentrePoints PassiveGid
        {
            get
            {
                return this.FPassiveGid;
            }

            set
            {
                this.FPassiveGid = value;
            }
        }

        /// <summary>
        /// Gets or sets the active center point message.
        /// </summary>
        /// <value>
        /// The active center point message.
        /// </value>
        public string ActiveCentrePointMessage
        {
            get
            {
                return this.FActiveCenterpointmessage;
            }

            set
            {
                this.FActiveCenterpointmessage = value;
            }
        }

        /// <summary>
        /// Copies the active centre point [AActiveCentrePoint].
        /// </summary>
        /// <param name="AActiveCentrePoint">Active center point.</param>
        public void CopyActiveCentrePoint(TUpliftActiveCentrePoint AActiveCentrePoint)
        {
            if (AActiveCentrePoint != null)
            {
                this.FXMidActive = AActiveCentrePoint.XMidActive;
                this.FZMidActive = AActiveCentrePoint.ZMidActive;
                // Only the passive grid is filled from the source here; the message is not copied.
                // The false flag is passed on as HasTangentMoved to the grid filler.
                this.FPassiveGid.FilldataFromOldCentrePoints(AActiveCentrePoint.PassiveGid, false);
            }
        }

        /// <summary>
        /// Copies the calculated circles [AActiveCentrePoint,HasTangentMoved].
        /// </summary>
        /// <param name="AActiveCentrePoint">Active center point.</param>
        /// <param name="HasTangentMoved">Bool indicating if tangent has moved.</param>
        public void CopyCalculatedCircles(TUpliftActiveCentrePoint AActiveCentrePoint, bool HasTangentMoved)
        {
            if (AActiveCentrePoint != null)
            {
                // Only the grid is copied here; the active midpoint keeps its current values.
                this.FPassiveGid.FilldataFromOldCentrePoints(AActiveCentrePoint.PassiveGid, HasTangentMoved);
            }
        }
    }
}
