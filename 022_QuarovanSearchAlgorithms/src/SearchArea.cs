using System.Collections.Generic;

namespace Quarovan.SearchAlgorithms
{
    /// <summary>
    /// Represents the area in which the extreme search algorithm will search for a maximum.
    /// </summary>
    public class SearchArea
    {
        private readonly List<SearchDimension> dimensions = new List<SearchDimension>();
        /// <summary>
        /// Defaults to 50 when not set.
        /// </summary>
        private int maxGridMoves = 50;

        /// <summary>
        /// Gets the dimensions.
        /// </summary>
        /// <value>
        /// The dimensions.
        /// </value>
        public List<SearchDimension> Dimensions
        {
            get
            {
                return dimensions;
            }
        }

        /// <summary>
        /// Gets or sets the maximum grid moves.
        /// </summary>
        /// <value>
        /// The maximum grid moves.
        /// </value>
        public int MaxGridMoves
        {
            set
            {
                maxGridMoves = value;
            }

            get
            {
                return maxGridMoves;
            }
        }
    }
}
