using System;
using System.Collections.Generic;
using System.Linq;
using Quarovan.Standard.Language;
using Quarovan.Standard.IO.Xml;

namespace Quarovan.WTIPiping
{
	/// <summary>
	/// Heaveberekeningsmodule (berekenen netto stijghoogte)
	/// </summary>
	public class HeaveCalculator
	{
		#region Variables

		private double rExit = 1;
		private Quarovan.Standard.Language.LanguageType language = LanguageType.Dutch;

		protected double gradient;
		protected double foSh;
		protected double hch;
		protected double zh;
		private double dTotal;
		private double hExit;
		private double ich;
		private double phiExit;
		private double phiPolder;
		private bool isDebugOutputEnabled;
		#endregion
		
		#region Properties
		/// <summary>
		/// Which language will the messages returned in the exception logging be using?
		/// </summary>
		public LanguageType Language
		{
			get { return language; }
			set { language = value; }
		}

		/// <summary>
		/// Critical gradient at active blanket exit point
		/// </summary>
		public double Ich
		{
			get { return ich; }
			set { ich = value; }
		}

		/// <summary>
		/// Water level at the exit point on land-side indicated by a head value [m  + NAP]
		/// </summary>
		public double PhiExit
		{
			get { return phiExit; }
			set { phiExit = value; }
		}
		/// <summary>
		/// Sum of the blanket thickness and d equals thickness model [m]
		/// </summary>
		public double DTotal
		{
			get { return dTotal; }
			set { dTotal = value; }
		}
		/// <summary>
		/// Water level at land-side [m  + NAP]
		/// </summary>
		public double PhiPolder
		{
			get { return phiPolder; }
			set { phiPolder = value; }
		}
		/// <summary>
		/// Exit point factor of safety. Determines the level difference that is decrease in the first DTotal
		/// </summary>
		public double RExit
		{
			get { return rExit; }
			set { rExit = value; }
		}
		/// <summary>
		/// Water level at the exit point [m  + NAP]
		/// </summary>
		public double HExit
		{
			get { return hExit; }
			set { hExit = value; }
		}
		/// <summary>
		/// Gradient at active blanket exit point
		/// </summary>
		public virtual double Gradient
		{
			get
			{
				return gradient;
			}
			// The setter discards its value. Only Calculate sets this output.
			set { }
		}
		/// <summary>
		/// Limit state value for heave (critical gradient minus gradient)
		/// </summary>
		public double Zh
		{
			get
			{
				return zh;
			}
			set { }
		}
		/// <summary>
		/// Factor of safety for exit point heave
		/// </summary>
		public double FoSh
		{
			get
			{
				return foSh;
			}
			set { }
		}

		/// <summary>
		/// Gets the critical water pressure level
		/// </summary>
		public double Hch
		{
			get
			{
				return hch;
			}
			set { }
		}


		#endregion

		#region Functions
		protected string RExitError
		{
			get
			{
				return TranslateHelper.Translate(this, "RexitIsZero");
			}
		}
	
		#region IValidatable Members

		protected void LogParameterIsNaN(IList<string> list, string paramName)
		{
			string msg = string.Format(TranslateHelper.Translate(this, "NaNParameterError"), paramName);
			list.Add(msg);
		}

		/// <summary>
		/// Validates the input for the heave calculator.
		/// </summary>
		/// <returns>A list of validation errors.</returns>
		public virtual List<string> Validate()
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

				if (double.IsNaN(PhiExit))
				{
					LogParameterIsNaN(result, "PhiExit");
				}

				if (double.IsNaN(DTotal))
				{
					LogParameterIsNaN(result, "DTotal");
				}

				if (double.IsNaN(PhiPolder))
				{
					LogParameterIsNaN(result, "PhiPolder");
				}

				if (double.IsNaN(RExit))
				{
					LogParameterIsNaN(result, "RExit");
				}
				else if (Math.Abs(rExit) < 1e-8)
				{
					result.Add(RExitError);
				}

				if (double.IsNaN(HExit))
				{
					LogParameterIsNaN(result, "HExit");
				}
			}
			finally
			{
				{
					DumpThis(dumper);
					LocalizationManager.CurrentLanguage = previousLanguage;
				}
			}
			return result;
		}
		#endregion

		protected void DumpThis(XmlDumper dumper)
		{
			if (isDebugOutputEnabled)
			{
				dumper.DumpObject(this);
			}
		}

		public void EnableDebugOutput()
		{
			isDebugOutputEnabled = true;
		}

		public HeaveCalculator FillFromDebugFile(string content)
		{
			var deserializer = new XmlDeserializer();
			if (!string.IsNullOrEmpty(content))
			{
				var result = (HeaveCalculator)deserializer.XmlDeserializeFromString(content);
				return result;
			}
			return null;
		}

		/// <summary>
		/// Gets the factor of safety as string
		/// </summary>
		/// <returns>the factor of safety as string</returns>
		public string GetMainResult()
		{
			return "FoS = " + foSh;
		}

		/// <summary>
		/// Performs the calculation for heave at the Exit Point
		/// </summary>
		public virtual void Calculate()
		{
			var previousLanguage = LocalizationManager.CurrentLanguage;
			LocalizationManager.CurrentLanguage = Language;
			var dumper = new XmlDumper(null);
			try
			{
				DumpThis(dumper);
				// Gradient must be computed before zh and the factor of safety, which both read
				// it. Example: phiExit 2, hExit 1, dTotal 4 give 0.25. With Ich 0.3, zh is 0.05
				// and FoSh is 1.2.
				gradient = GetGradient();

				zh = ich - gradient;

				DetermineFactorOfSafety();

				// This check comes after the factor of safety, so gradient, zh and foSh are
				// already set when it throws.
				if (Math.Abs(rExit) < 1e-8)
				{
					throw new PipingException<HeaveCalculator>(RExitError);
				}

				// Example: Ich 0.3, dTotal 4, hExit 1, phiPolder 0.5, rExit 1 give (1.2 + 0.5) / 1
				// + 0.5 = 2.2.
				hch = (ich * dTotal + (hExit - phiPolder)) / rExit + phiPolder;
			}
			finally
			{
				DumpThis(dumper);
				LocalizationManager.CurrentLanguage = previousLanguage;
			}
		}


		private void DetermineFactorOfSafety()
		{
			// A zero thickness gives FoSh 0, even though GetGradient divided by it.
			if (Math.Abs(DTotal) < 1e-8)
			{
				foSh = 0;
				return;
			}
			// A zero head difference or a negative gradient gives a divisor of 0. Double division
			// then yields Infinity, or NaN when Ich is 0, instead of throwing.
			double criticalGradient = (Math.Abs(phiExit - hExit) < 1e-8) ? 0 : Math.Max(0, gradient);
			foSh = ich / criticalGradient;
		}

		private double GetGradient()
		{
			return (phiExit - hExit) / dTotal;
		}
		#endregion
	}
}
