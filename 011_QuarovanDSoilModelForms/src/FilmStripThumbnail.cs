using System.Drawing;
using Quarovan.Geotechnics.Soils;

namespace Quarovan.DSoilModel.Forms
{
    /// <summary>
    /// Film strip thumbnail for showing in the film strip.
    /// </summary>
    public class FilmStripThumbnail
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="FilmStripThumbnail"/> class.
        /// </summary>
        /// <param name="thumbnailImage">The thumbnail image.</param>
        /// <param name="stochasticSoilProfile">The stochastic soil profile.</param>
        public FilmStripThumbnail(Image thumbnailImage, StochasticSoilProfile stochasticSoilProfile)
        {
            // The button Tag holds this object, so a click can recover the profile. Selected
            // decides the sub-panel background colour.
            ThumbnailImage = thumbnailImage;
            StochasticSoilProfile = stochasticSoilProfile;
        }

        /// <summary>
        /// Gets or sets the stochastic soil profile.
        /// </summary>
        /// <value>
        /// The stochastic soil profile.
        /// </value>
        public StochasticSoilProfile StochasticSoilProfile { get; set; }

        /// <summary>
        /// Gets or sets the thumbnail image.
        /// </summary>
        /// <value>
        /// The thumbnail image.
        /// </value>
        public Image ThumbnailImage { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether this <see cref="FilmStripThumbnail"/> is selected.
        /// </summary>
        /// <value>
        ///   <c>true</c> if selected; otherwise, <c>false</c>.
        /// </value>
        public bool Selected { get; set; }
    }
}
