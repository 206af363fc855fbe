/*
 * Keeps a list of uplift active centre points and fills them from an earlier list by matching
 * points whose X and Z mid coordinates agree within 0.001. Points are added one at a time through
 * AddActiveCenterpoint. FilldataFromOldCenterpoints then checks every current point against every
 * old point and copies data for each match, choosing between circles only and the whole point
 * based on the movement flags.
 */
namespace Quarovan.Stability.Calculation.Inner {
    using Quarovan.Standard.Language;
    using System;
    using System.Collections.Generic;
    using System.Linq;
    
    public class TUpliftActiveCentrePoints {
        /// <summary>
        /// Created once and never replaced, so ActiveCenterpoints hands out this same live list,
        /// and callers can change it directly.
        /// </summary>
        private List<TUpliftActiveCentrePoint> FActiveCentrePoints = new List<TUpliftActiveCentrePoint>();
        
        // Gets the active Centrepoints
        /// <summary>
        /// List of active center points
        /// </summary>
        public List<TUpliftActiveCentrePoint> ActiveCenterpoints {
            get {
                return this.FActiveCentrePoints;
            }
        }
        
        /// <summary>
        /// Set old values 
        /// </summary>
        /// <param name="AHulpCentrePoint"></param>
        public void FilldataFromOldCenterpoints(List<TUpliftActiveCentrePoint> AHulpCentrePoint, bool HasTangentMoved, bool HasPasiveGridMoved) {
            double lLocalXMidActive;
            double lLocalZMidActive;
            double lXMidActive;
            double lZMidActive;
            for (int I = 0; (I < this.FActiveCentrePoints.Count); I++) {
                lLocalXMidActive = this.ActiveCenterpoints[I].XMidActive;
                lLocalZMidActive = this.ActiveCenterpoints[I].ZMidActive;
                // The loop does not stop at the first match, so if several old points fall within
                // tolerance, each one is copied in turn and the last one wins.
                for (int J = 0; (J < AHulpCentrePoint.Count); J++) {
                    lXMidActive = AHulpCentrePoint[J].XMidActive;
                    // For example, X values of 2.0000 and 2.0004 match, while 2.0000 and 2.0010 do
                    // not.
                    if ((Math.Abs((lLocalXMidActive - lXMidActive)) < 0.001)) {
                        lZMidActive = AHulpCentrePoint[J].ZMidActive;
                        if ((Math.Abs((lLocalZMidActive - lZMidActive)) < 0.001)) {
                            // When either flag is set, only the calculated circles are taken and
                            // the message is cleared. Otherwise the whole old point and its
                            // message are copied.
                            if (((HasPasiveGridMoved 
                                        || (HasTangentMoved == true)) 
                                        || (HasPasiveGridMoved == true))) {
                                this.ActiveCenterpoints[I].CopyCalculatedCircles(AHulpCentrePoint[J], HasTangentMoved);
                                this.ActiveCenterpoints[I].ActiveCentrePointMessage = "";
                            }
                            else {
                                this.ActiveCenterpoints[I].CopyActiveCentrePoint(AHulpCentrePoint[J]);
                                this.ActiveCenterpoints[I].ActiveCentrePointMessage = AHulpCentrePoint[J].ActiveCentrePointMessage;
                            }
                        }
                    }
                }
            }
        }
        
        /// <summary>
        /// Duplicates are not checked, so the same point can be added more than once.
        /// </summary>
        public void AddActiveCenterpoint(TUpliftActiveCentrePoint AActiveCenterpoint) {
            this.FActiveCentrePoints.Add(AActiveCenterpoint);
        }
    }
}
