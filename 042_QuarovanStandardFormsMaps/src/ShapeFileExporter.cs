using DotSpatial.Data;
using DotSpatial.Topology;
using Quarovan.Standard.Maps;
using Quarovan.Geographic;
using System;
using System.Globalization;

namespace Quarovan.Standard.Forms.Maps
{
	/// <summary>
	/// Exports data to a specific shapefile.
	/// </summary>
	public class ShapeFileExporter : IShapeFileExporter
	{ 
		private FeatureSet featureSet = new FeatureSet();

		/// <summary>
		/// Initializes a new <see cref="ShapeFileExporter"/> instance
		/// </summary>
		public ShapeFileExporter() { }

		/// <summary>
		/// Initializes a new export session, clears current data
		/// </summary>
		public void Initialize()
		{
			// Starts a new set per session. The projection is taken from the active map projection
			// at this moment, so later projection changes do not affect this session.
			featureSet = new FeatureSet();
			featureSet.Features.Clear();
			featureSet.Projection = MapProjectionManager.Instance.GetActiveMapProjectionAsDotSpatial();
		}

		/// <summary>
		/// Adds geographic data to be exported
		/// </summary>
		/// <param name="source">The geographic data to add</param>
		public void Add(object source)
		{
			// WKT is tried first, so an object that is both IWKT and IGeographic is exported from
			// its WKT. Objects of any other type are silently skipped.
			var sourceAsWkt = source as IWKT;
			if (sourceAsWkt != null)
			{
				IFeature feature = FeatureSupport.GetFeature(sourceAsWkt.WKT);
				featureSet.AddFeature(feature);
				return;
			}

			var sourceAsGeographic = source as IGeographic;
			if (sourceAsGeographic != null)
			{
				var newSourceGeographic = new DotSpatialGeographicConverter();
				IFeature feature = newSourceGeographic.ToFeature(sourceAsGeographic);
				featureSet.AddFeature(feature);
				return;
			}
        }

		/// <summary>
		/// Confirms adding, adds the FID column to the data
		/// </summary>
		public void AddingCompleted()
		{
			// Call this after all Add calls. Update converts value j using column j+1, which
			// relies on the FID column being placed ahead of the columns added later.
			featureSet.AddFid();
		}

		/// <summary>
		/// Adds a column to the exporteb data
		/// </summary>
		/// <param name="header">The header for the new column</param>
		/// <param name="type">The type of the data in the column</param>
		public void AddColumn(string header, Type type)
		{
			featureSet.DataTable.Columns.Add(header, type);
		}

		/// <summary>
		/// Updates a data row
		/// </summary>
		/// <param name="lines">Lines to fill in each column in a row</param>
		/// <param name="headers">Headers of each column</param>
		public void Update(string[] lines, string[] headers)
		{
			// lines[0] is skipped as a header. Line i fills feature i-1, so lines must follow the
			// order in which features were added. A blank line still uses up its feature index.
			for (int i = 1; i < lines.Length; i++)
			{
				if (lines[i].Trim().Equals(""))
				{
					continue;
				}

				var splittedLines = lines[i].Split(';');
				for (int j = 0; j < splittedLines.Length; j++)
				{
					// An empty value becomes DBNull for non-string columns. For string columns it
					// is kept as an empty string.
					if (splittedLines[j].Equals("") && featureSet.DataTable.Columns[j + 1].DataType != typeof(string))
					{
						featureSet.Features[i - 1].DataRow[headers[j]] = DBNull.Value;
						continue;
					}
					// "checked" and "unchecked", in any case, become "True" and "False" so that
					// Convert.ChangeType can turn them into bool.
					if (splittedLines[j].ToLower(CultureInfo.InvariantCulture).Equals("checked"))
					{
						splittedLines[j] = true.ToString(CultureInfo.InvariantCulture);
					}
					else if (splittedLines[j].ToLower(CultureInfo.InvariantCulture).Equals("unchecked"))
					{
						splittedLines[j] = false.ToString(CultureInfo.InvariantCulture);
					}
					// Convert.ChangeType uses the current culture here, so whether "1,5" or "1.5"
					// is read as a number depends on the user's locale.
					featureSet.Features[i - 1].DataRow[headers[j]] = Convert.ChangeType(splittedLines[j], featureSet.DataTable.Columns[j + 1].DataType);
				}
			}
		}

		/// <summary>
		/// Saves the data to a shape file
		/// </summary>
		/// <param name="shapeFile">The file to save the data to</param>
		public void Save(string shapeFile)
		{
			// Passing true overwrites an existing file at this path.
			featureSet.SaveAs(shapeFile, true);
		}

		/// <summary>
		/// Returns whether or not this exported can handle the speciffied object type
		/// </summary>
		/// <param name="type">The object type to check for</param>
		/// <returns>True if the object type is accepted, false otherwise</returns>
		public bool CanHandle(Type type)
		{
            if (typeof(IWKT).IsAssignableFrom(type))
            {
				return true;
            }
            if (typeof(IGeographic).IsAssignableFrom(type))
            {
				return true;
            }
            if (typeof(IGeographicString).IsAssignableFrom(type))
            {
				return true;
			}

			return false;
		}
	}
}
