using System;
using System.Collections.Generic;
using System.Linq;
using Quarovan.Geotechnics.SurfaceLines;
using Quarovan.Standard;
using Quarovan.Standard.Attributes;
using Quarovan.Standard.EventPublisher;
using Quarovan.Standard.Units;
using Quarovan.Standard.Validation;

namespace Quarovan.Geotechnics.Soils
{
    /// <summary>
    /// Stochastic soil model based on soilmodel with a set of strata and their probability level.
    /// See <see cref="StochasticSoilProfile"/>.
    /// </summary>
    [XmlOldName("Quarovan.Geotechnics.StochasticSoilModel")]
    public class StochasticSoilModel : IName, ICloneable
    {
        private string name;
        private List<StochasticSoilProfile> stochasticSoilProfiles = new List<StochasticSoilProfile>();

        /// <summary>
        /// Initializes a new instance of the <see cref="StochasticSoilModel"/> class.
        /// </summary>
        public StochasticSoilModel()
        {
            name = "Stochastic Soil Model";
        }

        /// <summary>
        /// Gets or sets a collection of stochastic soil profiles <see cref="StochasticSoilProfile"/>.
        /// </summary>
        [Validate]
        public List<StochasticSoilProfile> StochasticSoilProfiles
        {
            get
            {
                return stochasticSoilProfiles;
            }
            set
            {
                DataEventPublisher.BeforeChange(this, "StochasticSoilProfiles");
                stochasticSoilProfiles = value;
                DataEventPublisher.AfterChange(this, "StochasticSoilProfiles");
            }
        }

        /// <summary>
        /// Gets or sets the name.
        /// </summary>
        public string Name
        {
            get
            {
                return name;
            }
            set
            {
                DataEventPublisher.BeforeChange(this, "Name");
                name = value;
                DataEventPublisher.AfterChange(this, "Name");
            }
        }

        /// <summary>
        /// Assigns the values of the specified model to this instance.
        /// </summary>
        /// <param name="model">The model.</param>
        public void Assign(StochasticSoilModel model)
        {
            // The old list is dropped, not cleared, so a list the caller obtained earlier from
            // StochasticSoilProfiles keeps its items. No change events are raised here and the
            // name is not copied.
            stochasticSoilProfiles = new List<StochasticSoilProfile>();

            foreach (StochasticSoilProfile stochasticSoilProfile in model.StochasticSoilProfiles)
            {
                // Each entry is cloned so the two models never share a StochasticSoilProfile; the
                // profile inside the clone is still the same object.
                var clonedStochasticSoilProfile = (StochasticSoilProfile) stochasticSoilProfile.Clone();
                stochasticSoilProfiles.Add(clonedStochasticSoilProfile);
            }
        }

        /// <summary>
        /// Determines if any of the <see cref="StochasticSoilModel.StochasticSoilProfiles"/> are of type 1D
        /// </summary>
        /// <returns>true when any of the <see cref="StochasticSoilModel.StochasticSoilProfiles"/> are of type 1D, otherwise false</returns>
        public bool Has1DProfiles()
        {
            // See T234 and SDSD-2348 to get insight why this function is used and why the definition/name 1D and 2D may be confusing.
            return stochasticSoilProfiles.Any(stochasticSoilProfile => stochasticSoilProfile.Profile is SoilProfile1D);
        }

        /// <summary>
        /// Converts the 1D profiles to 2D profiles, by creating new soil surface profiles based on the 2D surface line and soil model data.
        /// </summary>
        /// <param name="surfaceLine2">The surface line (2D).</param>
        /// <param name="fillMaterial">The (optional) DikeEmbankment material for filling in potential gaps in edge intersections.</param>
        /// <param name="createSettlementZones">Boolean indicating whether settlement zones are generated at the phreatic level.</param>
        public void Replace1DProfilesByCreating2DProfiles(SurfaceLine2 surfaceLine2, Soil fillMaterial, bool createSettlementZones)
        {
            // A copy (clone) of this StochasticSoilModel must have been created before calling this method;
            // because data is changed.

            if (surfaceLine2 == null)
            {
                // With no surface line nothing can be converted, so every 1D profile is left as it
                // is.
                return;/*early exit*/
            }

            // Only the Profile of each entry is replaced. The list and its probabilities stay as
            // they are, so the sum of probabilities does not change.
            foreach (var stochasticSoilProfile in stochasticSoilProfiles)
            {
                if (stochasticSoilProfile.Profile is SoilProfile1D)
                {
                    var soilSurfaceProfile1D = new SoilSurfaceProfile();
                    soilSurfaceProfile1D.SoilProfile = stochasticSoilProfile.Profile as SoilProfile1D;
                    soilSurfaceProfile1D.SurfaceLine2 = surfaceLine2;
                    // The new name joins the surface line name and the profile name, e.g. "Line1"
                    // and "Clay" give "Line1_Clay".
                    soilSurfaceProfile1D.Name = surfaceLine2.Name + "_" + stochasticSoilProfile.Profile.Name;
                    soilSurfaceProfile1D.CreateSettlementZones = createSettlementZones;
                    // A null fill material leaves the default of SoilSurfaceProfile in place
                    // rather than overwriting it with null.
                    if (fillMaterial != null)
                    {
                        soilSurfaceProfile1D.DikeEmbankmentMaterial = fillMaterial;
                    }
                    var soilProfile2D = soilSurfaceProfile1D.ConvertToSoilProfile2D();
                    // The helper object is only needed for the conversion, so it is disposed once
                    // the 2D profile exists.
                    soilSurfaceProfile1D.Dispose();
                    stochasticSoilProfile.Profile = soilProfile2D;
                }
            }
        }

        /// <summary>
        /// Returns the sum of all probabilities defined in the <see cref="StochasticSoilProfiles"/> collection.
        /// </summary>
        public double GetSumProbabilities()
        {
            // Rounded to three decimals so floating point noise does not matter, e.g. 0.3 + 0.3 +
            // 0.4 gives 1.0 instead of 0.9999999999999999. An empty list gives 0.
            return Math.Round(stochasticSoilProfiles.Sum(soilProfile => soilProfile.Probability), 3);
        }

        /// <summary>
        /// <see cref="StochasticSoilModel"/>.
        /// </summary>
        /// <returns><see cref="StochasticSoilModel"/>.</returns>
        public override string ToString()
        {
            return Name;
        }

        /// <summary>
        /// <see cref="ICloneable"/>.
        /// </summary>
        /// <returns><see cref="ICloneable"/>.</returns>
        public object Clone()
        {
            // The clone gets the default name, because Assign copies only the profiles.
            var clone = new StochasticSoilModel();
            clone.Assign(this);
            return clone;
        }
    }
}
