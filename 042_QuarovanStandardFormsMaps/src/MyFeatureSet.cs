using System;
using System.Collections.Generic;
using DotSpatial.Data;
using DotSpatial.Projections;
using Quarovan.Standard.Logging;

namespace Quarovan.Standard.Forms.Maps
{
	/// <summary>
	/// Workaround FeatureSet
	/// Problem: Featurset is not adapted when the projection of the mapframe is chagned (reprojected).
	/// How to reproduce:
	/// - Open performance map
	/// - Load any shape
	/// - Change the projection from WGS84 to UTM32N
	/// - The shape is still located at it's original coordinates (which is wrong as now the WGS84 is used).
	/// Solution: Not use the internal featureset but create a derived object which marks itself dirty on reprojection.
	/// The result of a selection is cached per region until the set becomes dirty.
	/// </summary>
	public class MyFeatureSet : FeatureSet
    {
		List<IFeature> features = null;
		Extent lastExtent = null;
		public bool Dirty { get; set; } = true;
		public override void Reproject(ProjectionInfo targetProjection)
		{
			Dirty = true;
			base.Reproject(targetProjection);
		}

		public override List<IFeature> Select(Extent region)
		{
			// A cached result is used only for an extent whose X, Y, Width and Height are exactly
			// equal as doubles. Any other region, or any reprojection in between, runs a new
			// selection.
			if(!Dirty  && lastExtent != null)
			{
				if (lastExtent.X == region.X && lastExtent.Y == region.Y && lastExtent.Width == region.Width && lastExtent.Height == region.Height)
				{
					return features;
				}
			}

			try
			{
				features = base.Select(region);

			}
			catch(Exception e)
			{
				// When the base selection throws, the error is only logged. The list from the
				// previous call (null on the first call) is then returned and cached for this
				// region.
				LogManager.Add(new LogMessage(LogMessageType.Error, this, e.Message));
			}
			lastExtent = region;
			Dirty = false;
			return features;
		}
	}
}
