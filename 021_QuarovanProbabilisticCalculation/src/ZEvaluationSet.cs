/*
 * Builds plot points for the two selected stochasts from the project's recorded evaluations and
 * keeps a randomly reduced copy for display. Points are generated on the first read of XYValues
 * and again whenever the project's evaluation list is published as modified. Each regeneration
 * marks the reduced copy dirty and publishes the change.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Xml.Serialization;
using Quarovan.Standard.EventPublisher;

namespace Quarovan.Probabilistic.Calculation {
	public class ZEvaluationSet : StochastSet {
		private readonly List<XYValue> xyValues = new List<XYValue>();
		private readonly List<XYValue> reducedXYValues = new List<XYValue>();
		private bool initial = true;
		private bool dirty = true;

		public ZEvaluationSet() {
			addResponseParameters = true;
			DataEventPublisher.OnDataListModified += DataEventPublisher_OnDataListModified;
		}

		[XmlIgnore()]
		[ReadOnly(true)]
		public List<XYValue> XYValues {
			get {
				if (initial) {
					initial = false;
					GenerateSamples();
				}
				return xyValues;
			}
		}

		[XmlIgnore()]
		[ReadOnly(true)]
		public List<XYValue> ReducedXYValues {
			get {
				if (dirty) {
					dirty = false;
					reducedXYValues.Clear();
					reducedXYValues.AddRange(XYValues);
					// Rebuilt only after a regeneration: copies all points, then reduces them with
					// ListReducer to a limit of 10000 using their X and Y.
					ListReducer.ReduceRandom(reducedXYValues, 10000, GetX, GetY);
				}
				return reducedXYValues;
			}
		}

		/// <summary>
		/// Only republishes the existing points; it does not regenerate them.
		/// </summary>
		protected override void HandleSelectedStochastChanged() {
			DataEventPublisher.DataListModified(xyValues);
		}

		private void DataEventPublisher_OnDataListModified(object sender, PublishEventArgs e) {
			if (sender == Project.Evaluations) {
				GenerateSamples();
			}
		}
		private double GetX(XYValue xy) {
			return xy.X;
		}

		private double GetY(XYValue xy) {
			return xy.Y;
		}

		private void GenerateSamples() {
			xyValues.Clear();
			if (XStochast != null && YStochast != null) {
				foreach (ZEvaluation evaluation in Project.Evaluations) {
					// Failed evaluations are Excluded. Successful ones are split by z < 0 into
					// failure and non-failure only for design-point output; otherwise they stay
					// plain Realization.
					XYValueType xyValueType = XYValueType.Realization;
					if (evaluation.Succeeded) {
						if (Project.ProbabilisticOutputType == ProbabilisticOutputType.DesignPoint) {
							xyValueType = evaluation.Z < 0 ? XYValueType.FailureRealization : XYValueType.NonFailureRealization;
						}
					}
					else {
						xyValueType = XYValueType.Excluded;
					}
					xyValues.Add(new XYValue(this, evaluation.X, evaluation.R, xyValueType));
				}
			}
			dirty = true;
			DataEventPublisher.DataListModified(xyValues);
		}

	}
}
