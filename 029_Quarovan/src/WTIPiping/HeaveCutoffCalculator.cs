/*
 * Computes heave at a cutoff point from a Gradient the caller sets, where the base class derives
 * it from PhiExit, HExit and DTotal. Set Ich, Gradient, DTotal, HExit, PhiPolder and RExit,
 * optionally call Validate, then call Calculate and read Zh, Hch and FoSh.
 */
using System;
using System.Collections.Generic;
using Quarovan.Standard.Language;
using Quarovan.Standard.IO.Xml;

namespace Quarovan.WTIPiping
{
	/// <summary>
	/// Calculation module for the factor of safety of net head at cutoff points
	/// </summary>
	public class HeaveCutoffCalculator : HeaveCalculator
	{
		private string GradientError
		{
			get
			{
				return TranslateHelper.Translate(this, "IGradientZero");
			}
		}
	
		public override double Gradient
		{
			get
			{
				return gradient;
			}
			// This setter writes the shared protected field that Calculate reads. The base
			// property ignores assignments.
			set { gradient = value; }
		}
		/// <summary>
		/// Performs the calculation for heave at the Exit Point
		/// </summary>
		public override void Calculate()
		{
			var previousLanguage = LocalizationManager.CurrentLanguage;
			LocalizationManager.CurrentLanguage = Language;
			var dumper = new XmlDumper(null);
			try
			{
				DumpThis(dumper);
				// Example: Ich 0.3 and Gradient 0.5 give Zh -0.2 and FoSh 0.6.
				zh = Ich - Gradient;

				if (Math.Abs(RExit) < 1e-8)
				{
					throw new PipingException<HeaveCutoffCalculator>(RExitError);
				}

				hch = (Ich * DTotal + (HExit - PhiPolder)) / RExit + PhiPolder;

				// Zh and Hch are already stored when this throws, so after a zero-gradient failure
				// FoSh keeps its previous value.
				if (Math.Abs(Gradient) < 1e-8)
				{
					throw new PipingException<HeaveCutoffCalculator>(GradientError);
				}

				foSh = Ich / Gradient;
			}
			finally
			{
				DumpThis(dumper);
				LocalizationManager.CurrentLanguage = previousLanguage;
			}
		}

		public override List<string> Validate()
		{
			var previousLanguage = LocalizationManager.CurrentLanguage;
			LocalizationManager.CurrentLanguage = Language;
			var result = new List<string>();
			var dumper = new XmlDumper(null);
			try
			{
				DumpThis(dumper);
				if (double.IsNaN(Ich))
				{
					LogParameterIsNaN(result, "Ich");
				}

				if (double.IsNaN(Gradient))
				{
					LogParameterIsNaN(result, "Gradient");
				}
				else if (Math.Abs(Gradient) < 1e-8)
				{
					result.Add(GradientError);
				}

				if (double.IsNaN(DTotal))
				{
					LogParameterIsNaN(result, "DTotal");
				}

				if (double.IsNaN(HExit))
				{
					LogParameterIsNaN(result, "HExit");
				}

				if (double.IsNaN(PhiPolder))
				{
					LogParameterIsNaN(result, "PhiPolder");
				}

				if (double.IsNaN(RExit))
				{
					LogParameterIsNaN(result, "RExit");
				}
				else if (Math.Abs(RExit) < 1e-8)
				{
					result.Add(RExitError);
				}
			}
			finally
			{
				DumpThis(dumper);
				LocalizationManager.CurrentLanguage = previousLanguage;
			}
			return result;
		}
	}
}
