/*
 * Models a named dike line with an allowed failure probability, extent helpers and well-known-text
 * output. The constructor hooks two static DataEventPublisher events and Dispose unhooks them.
 * Every instance sees every published event and re-publishes as a change of itself only those
 * about its own points, its point list or its current probability object.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Xml.Serialization;
using Quarovan.Probabilistic;
using LumenWorks.Framework.IO.Csv;
using Quarovan.Geographic;
using Quarovan.Geotechnics;
using Quarovan.Mathematics;
using Quarovan.Standard;
using Quarovan.Standard.Attributes;
using Quarovan.Standard.EventPublisher;
using Quarovan.Standard.Reflection;
using Quarovan.Standard.Units;
using System.ComponentModel;
using DataEventPublisher = Quarovan.Standard.EventPublisher.DataEventPublisher;

namespace Quarovan.DeltaModel
{
    /// <summary>
    /// This class represents a DikeLine. It is a expansion of the Geographic string from 
    /// which it is derived.
    /// </summary>
	[TrackChanges]
    public class DikeLine : GeographicString, IName, IDomain, IDisposable, IComparable<DikeLine>
	{
		#region Private Fields

		private ProbabilityDefinition allowedFailureProbability;
        private DikeLinePoint beginPoint;
        private DikeLinePoint endPoint;
        private string name;

		#endregion

		/// <summary>
		/// The static events keep this instance reachable and reacting until Dispose is called.
		/// </summary>
		public DikeLine()
		{
			name = String.Empty;

			DataEventPublisher.OnDataListModified += DataEventPublisher_OnDataListModified;
			DataEventPublisher.OnAfterChange += DataEventPublisher_OnAfterChange;
		}

		#region Properties

	    /// <summary>
	    /// The allowed failure probability of the dike line. Defaults to the first known probability definition.
	    /// </summary>
        [Quarovan.Standard.Units.Unit(UnitType.None)]
		[Label("Allowed failure probability")]
        [Description("AllowedFailureProbability")]
		[PropertyOrder(1)]
        [Format("F2")]
        public ProbabilityDefinition AllowedFailureProbability
	    {
            get
            {
                // When no probability is set and definitions exist, the getter takes the first one
                // without any change notification. With an empty collection it returns null.
                if (allowedFailureProbability == null && ProbabilityDefinitionCollection.ProbabilityDefinitions.Count > 0)
                {
                    allowedFailureProbability = ProbabilityDefinitionCollection.ProbabilityDefinitions[0];
                }
                return allowedFailureProbability;
            }
            set { DataEventPublisherHelper.SetAndNotify2(this, out allowedFailureProbability, value, dl => dl.AllowedFailureProbability, true, true); } 
	    }

        #endregion

        #region Methods

	    public void Dispose()
		{
			DataEventPublisher.OnDataListModified -= DataEventPublisher_OnDataListModified;
			DataEventPublisher.OnAfterChange -= DataEventPublisher_OnAfterChange;
		}

		#region Public Methods

		#region IName Members

		[Label("Name")]
        [Description("Name")]
		[PropertyOrder(0)]
		public string Name
		{
			get { return name; }
			set { DataEventPublisherHelper.SetAndNotify2(this, out name, value, dl => dl.Name, true, true); } 
		}

		#endregion

		public string GetWKTstring()
		{
			// generate well known text for use in gis software.
			var wktString = "LINESTRING(";
			// Invariant culture makes decimals use a dot. Example: points (1.5, 2) and (3, 4) give
			// "LINESTRING(1.5 2,3 4)".
			foreach (var point in Points)
			{
				wktString += point.X.ToString(CultureInfo.InvariantCulture) + " " + point.Y.ToString(CultureInfo.InvariantCulture) + ",";
			}
	
			// This drops the trailing comma. With no points the removed character is "(" itself,
			// giving "LINESTRING)".
			return wktString.Remove(wktString.Length -1) + ")";
		}

        public double GetMaxX()
        {
            // The appended sentinel keeps Max from throwing on an empty sequence. With no points,
            // the Max methods return Double.MinValue and the Min methods return Double.MaxValue.
            return Points.Select(point => point.X).Concat(new[] { Double.MinValue }).Max();
        }

        public double GetMinX()
        {
            return Points.Select(point => point.X).Concat(new[] { Double.MaxValue }).Min();
        }

        public double GetMaxY()
        {
            return Points.Select(point => point.Y).Concat(new[] { Double.MinValue }).Max();
        }

        public double GetMinY()
        {
            return Points.Select(point => point.Y).Concat(new[] { Double.MaxValue }).Min();
        }

        #endregion

        public override string ToString()
        {
            return Name;
        }

        #region IDomain Members

        public ICollection GetDomain(string property)
        {
            // Only the AllowedFailureProbability property, matched by its reflected name, has a
            // domain: the shared probability definitions. Any other property name gives null.
            var dl = StaticReflection.GetMemberName<DikeLine>(this, it => it.AllowedFailureProbability);
            if (property == dl)
            {
                return ProbabilityDefinitionCollection.ProbabilityDefinitions;
            }
            return null;
        }

        #endregion

        #region IComparable<DikeLine> Members

        public int CompareTo(DikeLine dikeLine)
        {
            // Orders by Name only, while Equals compares points, so two lines can compare as 0
            // without being equal.
            return Name.CompareTo(dikeLine.Name);
        }

        #endregion

        public override bool Equals(object obj)
        {
            var other = obj as DikeLine;
            if (other == null) return false;
            // Lines are equal when they have the same number of points and the points are pairwise
            // equal by index. Name and probability are ignored.
            if (other.Points.Count != Points.Count) return false;
            for (var i = 0; i < other.Points.Count; ++i)
            {
                if (!Points[i].Equals(other.Points[i]))
                {
                    return false;
                }
            }
            return true;
        }

        public override int GetHashCode()
        {
            // Equal lines have equal point counts, so they hash alike.
            return Points.Count;
        }

        #endregion

        #region Private Methods

        private void DataEventPublisher_OnAfterChange(object sender, PublishEventArgs e)
        {
            // Senders are matched by reference because every instance receives every event.
            // Reading AllowedFailureProbability here may also fill in its default.
            if (ReferenceEquals(sender, AllowedFailureProbability))
            {
                DataEventPublisher.AfterChange(this, StaticReflection.GetMemberName<DikeLine>(this, dl => dl.AllowedFailureProbability));
            }
            // Only this line's own point objects count; a distinct but equal point does not.
            if (sender is IGeographicPoint && Points.Any(p => ReferenceEquals(p, (IGeographicPoint)sender)))
            {
                DataEventPublisher.AfterChange(this);
            }
        }

        private void DataEventPublisher_OnDataListModified(object sender, PublishEventArgs e)
        {
            if (ReferenceEquals(sender, Points))
            {
                DataEventPublisher.AfterChange(this);
            }
        }

		#endregion
    }
}
