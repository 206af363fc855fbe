/*
 * Plain holder for a simple sliding curve: a safety factor, a progress value, a running flag and a
 * list of points. None of the setters publish DataEventPublisher events, so listeners are not told
 * when these values change.
 */
using Quarovan.Geometry;
using Quarovan.Standard.Attributes;
using System;
using System.Collections.Generic;
using Quarovan.Standard.Units;

namespace Quarovan.Stability
{
    public class SlidingSimpleCurve : GeometryObject
    {
        private List<GeometryPoint> points = new List<GeometryPoint>();
        private double progress;
        private bool running;
        private double safetyFactor;
        public SlidingSimpleCurve()
        {
        }
        [Label("Safety factor")]
        [Format("F3")]
        public double SafetyFactor
        {
            get
            {
                return safetyFactor;
            }
            set
            {
                safetyFactor = value;
            }
        }
        public double Progress
        {
            get
            {
                return progress;
            }
            set
            {
                progress = value;
            }
        }
        public bool Running
        {
            get
            {
                return running;
            }
            set
            {
                running = value;
            }
        }
        /// <summary>
        /// Get-only: the list is created together with the object and is filled or cleared in place
        /// by callers.
        /// </summary>
        public List<GeometryPoint> Points
        {
            get
            {
                return points;
            }
        }
    }
}
