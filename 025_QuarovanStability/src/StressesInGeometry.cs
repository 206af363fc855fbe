/*
 * Builds and caches the list of stress levels along a vertical at X through a 2D soil profile. The
 * constructor subscribes to the static data-change events. Changes to this profile's geometry
 * points or soils, or to any phreatic line, set the dirty flag and republish the change. Reading
 * Stresses while dirty rebuilds the list: it takes a 1D profile at X, gathers levels, sorts them
 * top-down, computes pressures and drops near-duplicates. Dispose must be called to unsubscribe,
 * or the publisher keeps notifying this object.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using Quarovan.Geometry;
using Quarovan.Geotechnics;
using Quarovan.Geotechnics.Soils;
using Quarovan.Mathematics;
using Quarovan.Standard;
using Quarovan.Standard.EventPublisher;
using Quarovan.Standard.Attributes;
using Quarovan.Standard.Units;
using Quarovan.Standard.Validation;
using System.Xml.Serialization;

namespace Quarovan.Stability
{
    /// <summary>
    /// <see cref="StressesInGeometry"/> describes a set of points over the height of a geometry.
    /// </summary>
    public class StressesInGeometry : GeometryObject, IDisposable
    {
        /// <summary>
        /// Z tolerance in metres for merging levels. For pressures it is multiplied by the unit
        /// weight, so a unit weight of 10 gives 0.002.
        /// </summary>
        private const double allowedDiff = 0.0002;
        #region Fields
        private List<GeometryLevelStress> stresses = new List<GeometryLevelStress>();

        /// <summary>
        /// NaN means no X has been chosen yet, and the getter then falls back to the geometry
        /// midpoint.
        /// </summary>
        private double x = double.NaN;
        private bool dirty;

        /// <summary>
        /// Derived from soilProfile2D at X on every rebuild, not set from outside.
        /// </summary>
        private SoilProfile1D soilProfile1D;
        private SoilProfile2D soilProfile2D;
        private Waternet waternetModel;
        #endregion

        public StressesInGeometry()
        {
            DataEventPublisher.OnAfterChange += DataEventPublisher_OnAfterChange;
        }

        #region Properties
        [Description("Location for which the stresses are calculated"), Impact(Impact.Preferred)]
        [Unit(UnitType.Meter), Translation("L")]
        [PropertyOrder(0)]
        [Minimum(-1e6, true, 0.000001),
         Maximum(1e6, true, 0.000001), Format("F3"),
         Category("ConstantXCoordiateCategory")]
        public double X
        {
            get
            {
                // The getter needs SoilProfile2D and its geometry to be set. It resolves an unset
                // X to the midpoint (left 0, right 100 gives 50) and clamps an outside X to the
                // nearest edge, storing the result.
                if (double.IsNaN(x))
                {
                    x = (soilProfile2D.Geometry.Left + soilProfile2D.Geometry.Right) / 2;
                }
                else if (x < soilProfile2D.Geometry.Left)
                {
                    x = soilProfile2D.Geometry.Left;
                }
                else if (x > soilProfile2D.Geometry.Right)
                {
                    x = soilProfile2D.Geometry.Right;
                }
                return x;
            }
            set { DataEventPublisher.BeforeChange(this, "X");
                x = value;
                // Marks the cache stale so the next read of Stresses recomputes at the new X.
                dirty = true;
                DataEventPublisher.AfterChange(this, "X");
            }
        }
        
        [XmlIgnore]
        public bool Dirty { get { return dirty; } set { dirty = value; } }

        public SoilProfile2D SoilProfile2D
        {
            get { return soilProfile2D; }
            set { soilProfile2D = value; }
        }

        public Waternet WaternetModel
        {
            get { return waternetModel; }
            set { waternetModel = value; }
        }

        [XmlIgnore]
        public List<GeometryLevelStress> Stresses
        {
            get
            {
                // The flag is cleared before rebuilding because RefreshStresses reads Stresses
                // again through AddStress and at the end. Clearing it afterwards would recurse.
                if (dirty)
                {
                    dirty = false;
                    RefreshStresses();
                }
                return stresses;
            }
        }
        #endregion

        public void Dispose()
        {
            // Without this the static publisher keeps a reference to this object and keeps calling
            // the handler.
            DataEventPublisher.OnAfterChange -= DataEventPublisher_OnAfterChange;
        }

        private void DataEventPublisher_OnAfterChange(object sender, PublishEventArgs e)
        {
            // Only changes touching this profile mark the cache stale: a point of its geometry, or
            // a soil used by a 2D surface or 1D layer. Republishing lets dependents of this object
            // refresh too.
            if (sender is GeometryPoint)
            {
                if (soilProfile2D != null && soilProfile2D.Geometry != null)
                {
                    GeometryPoint changedPoint = (GeometryPoint)sender;
                    if (soilProfile2D.Geometry.Points.Contains(changedPoint))
                    {
                        Dirty = true;
                        DataEventPublisher.AfterChange(this);
                    }
                }
            }
            else if (sender is Soil)
            {
                Soil srcSoil = (Soil)sender;
                if ((soilProfile2D != null && soilProfile2D.Surfaces != null && soilProfile2D.Surfaces.Any(s => s.Soil == srcSoil)) ||
                    (soilProfile1D != null && soilProfile1D.Layers != null && soilProfile1D.Layers.Any(l => l.Soil == srcSoil)))
                {
                    Dirty = true;
                    DataEventPublisher.AfterChange(this);
                }
            }
            else if (sender is PhreaticLine)
            {
                // Any phreatic line marks the cache stale, not only the one in waternetModel.
                dirty = true;
                DataEventPublisher.AfterChange(this);
            }
        }

        private void RefreshStresses()
        {
            if (soilProfile2D != null)
            {
                soilProfile1D = soilProfile2D.GetSoilProfile1D(X);
            }

            stresses.Clear();

            // phreatic line
            double phreaticLineZ = double.MinValue;
            // The highest layer top, i.e. the top of the 1D profile. It is used to add a level
            // just above it and is passed to GetPorePressure.
            double bottomProfile = soilProfile1D.Layers.Max(p => p.TopLevel);
            // Without a phreatic line, phreaticLineZ stays double.MinValue and is still passed to
            // GetTotalPressure.
            if (waternetModel.PhreaticLine != null)
            {
                phreaticLineZ = waternetModel.PhreaticLine.GetZAtX(X);
                if (!double.IsNaN(phreaticLineZ))
                {
                    AddStress(phreaticLineZ);
                }
            }

            foreach (Waternet.IntersectWaterLine intWaterLine in waternetModel.IntersectListWaterlines(X))
            {
                dirty = false;
                AddStress(intWaterLine.Z);
            }
            // Adds a level 1e-4 above the profile top.
            AddStress(bottomProfile + 1e-4);

            // layer tops
            foreach (SoilLayer1D layer in soilProfile1D.Layers)
            {
                AddStress(layer.TopLevel);
            }

            // Also adds the geometry bottom, so the listing spans the full height.
            AddStress(soilProfile2D.Geometry.Bottom);

            // Uses GeometryLevelStress.CompareTo, so index 0 is the highest level.
            stresses.Sort();

            foreach (GeometryLevelStress stress in stresses)
            {
                stress.WaterPressure = waternetModel.GetPorePressure(this.X, stress.Z, bottomProfile, false);
                
                stress.TotalPressure = soilProfile1D.GetTotalPressure(stress.Z, phreaticLineZ, waternetModel.UnitWeight);
            }

            #region Remove double entries
            // Walks backwards so that removing an entry never shifts indices not yet visited. Of
            // two neighbours within 0.0002 in Z and with matching pressures (for example Z 1.0000
            // and 1.0001), the upper one is removed.
            for (int i = stresses.Count - 1; i > 0; i--)
            {
                GeometryLevelStress stress = stresses[i];
                GeometryLevelStress stressAbove = stresses[i - 1];
                if (Routines2D.AreEqual(stress.Z, stressAbove.Z, allowedDiff) &&
                    Routines2D.AreEqual(stress.TotalPressure, stressAbove.TotalPressure, allowedDiff * waternetModel.UnitWeight) &&
                    Routines2D.AreEqual(stress.WaterPressure, stressAbove.WaterPressure, allowedDiff * waternetModel.UnitWeight))
                {
                    stresses.Remove(stressAbove);
                }
            }
            #endregion

            // Dirty is false here, so reading Stresses returns the list without rebuilding.
            DataEventPublisher.DataListModified(Stresses);
        }

        /// <summary>
        /// Reads through Stresses, which does not rebuild because dirty was cleared first. A level
        /// within 1e-5 of an existing one is skipped.
        /// </summary>
        private void AddStress(double z)
        {

            foreach (GeometryLevelStress existingStress in Stresses)
            {
                if (Math.Abs(existingStress.Z - z) < 0.00001)
                {
                    return;
                }
            }


            GeometryLevelStress stress = new GeometryLevelStress();
            stress.Z = z;
            stresses.Add(stress);
        }
    }
}
