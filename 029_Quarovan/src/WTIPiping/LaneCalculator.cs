using System;
using System.Collections.Generic;
using Quarovan.Standard.Language;
using Quarovan.Standard.IO.Xml;

namespace Quarovan.WTIPiping
{
	/// <summary>
	/// Creep length calculation module (Lane)
	/// </summary>
	public class LaneCalculator
	{
		#region Variables

		private double d50;
		private double foSLane;
		private double hExit;
		private double hRiver;
		private double hcLane;
		private double lHorizontal;
		private double lVertical;
		private double zLane;
		private bool isDebugOutputEnabled;
		#endregion

		#region Properties
		/// <summary>
		/// Water pathe lenght in horizontal orientation in [m]
		/// </summary>
		public double LHorizontal
		{
			get { return lHorizontal; }
			set { lHorizontal = value; }
		}
		/// <summary>
		/// Water pathe lenght in vertical orientation in [m]
		/// </summary>
		public double LVertical
		{
			get { return lVertical; }
			set { lVertical = value; }
		}
		/// <summary>
		/// The water level at the river [m  + NAP]
		/// </summary>
		public double HRiver
		{
			get { return hRiver; }
			set { hRiver = value; }
		}
		/// <summary>
		/// The water level at the exit end of the lane [m + NAP]
		/// </summary>
		public double HExit
		{
			get { return hExit; }
			set { hExit = value; }
		}
		/// <summary>
		/// D50 in [m]
		/// </summary>
		public double D50
		{
			get { return d50; }
			set { d50 = value; }
		}
		/// <summary>
		/// The resulting factor of safety
		/// </summary>
		public double FoSLane
		{
			get
			{
				return foSLane;
			}
			set { }
		}
		/// <summary>
		/// The resulting z-value
		/// </summary>
		public double ZLane
		{
			get
			{
				return zLane;
			}
			set { }
		}
		/// <summary>
		/// The resulting critical water-head
		/// </summary>
		public double HcLane
		{
			get
			{
				return hcLane;
			}
			set { }
		}

		#endregion
		#region Functions

		private Quarovan.Standard.Language.LanguageType language = LanguageType.Dutch;
		private string RiverHexitError
		{
			get
			{
				return TranslateHelper.Translate(this, "HRiver_HExit_Zero");
			}
		}
		/// <summary>
		/// Which language will the messages returned in the exception logging be using?
		/// </summary>
		public LanguageType Language { get { return language; } set { language = value; } }

		/// <summary>
		/// Performs the calculation of the factor of safety of the lane calculator
		/// </summary>
		public void Calculate()
		{
			var previousLanguage = LocalizationManager.CurrentLanguage;
			LocalizationManager.CurrentLanguage = Language;
			var dumper = new XmlDumper(null);
			try
			{
				DumpThis(dumper);
				double cw = GetCwCreepLane();
				if (Math.Abs(HRiver - HExit) < 1e-8)
				{
					throw new PipingException<LaneCalculator>(RiverHexitError);
				}
				// Horizontal path length counts for one third. Example: LHorizontal 60, LVertical
				// 5, cw 7, head difference 3 give (20 + 5) / 21 ≈ 1.19, so zLane ≈ 0.19.
				foSLane = ((LHorizontal / 3.0) + LVertical) / (cw * (HRiver - HExit));
				zLane = foSLane - 1;
				// Critical head: the river level at which FoSLane would be exactly 1.
				hcLane = (LHorizontal / 3.0 + LVertical) / cw + HExit;
			}
			finally
			{
				DumpThis(dumper);
				LocalizationManager.CurrentLanguage = previousLanguage;
			}
		}

		private void LogParameterIsNaN(IList<string> list, string paramName)
		{
			string msg = string.Format(TranslateHelper.Translate(this, "NaNParameterError"), paramName);
			list.Add(msg);
		}

		public List<string> Validate()
		{
			var previousLanguage = LocalizationManager.CurrentLanguage;
			LocalizationManager.CurrentLanguage = Language;
			var result = new List<string>();
			var dumper = new XmlDumper(null);
			try
			{
				DumpThis(dumper);
				if (double.IsNaN(LHorizontal))
				{
					LogParameterIsNaN(result, "LHorizontal");
				}

				if (double.IsNaN(LVertical))
				{
					LogParameterIsNaN(result, "LVertical");
				}
				if (double.IsNaN(D50))
				{
					LogParameterIsNaN(result, "D50");
				}
				if (double.IsNaN(HRiver))
				{
					LogParameterIsNaN(result, "HRiver");
				}
				if (double.IsNaN(HExit))
				{
					LogParameterIsNaN(result, "HExit");
				}
				// If either level is NaN, this test is false and no extra message is added.
				if (Math.Abs(HRiver - HExit) < 1e-8)
				{
					result.Add(RiverHexitError);
				}
			}
			finally
			{
				DumpThis(dumper);
				LocalizationManager.CurrentLanguage = previousLanguage;
			}
			return result;
		}

		/// <summary>
		/// Lower bounds of each band are inclusive. Example: d50 0.0002 gives 200, which is in
		/// [150, 210), so cw is 7. NaN fails every test and gets 3. cw is never zero.
		/// </summary>
		private double GetCwCreepLane()
		{

			var d50InMm = d50 * 1000000;

			if (d50InMm < 150)
				return 8.5;
			if (d50InMm < 210)
				return 7;
			if (d50InMm < 300)
				return 6;
			if (d50InMm < 2000)
				return 5;
			if (d50InMm < 5600)
				return 4;
			if (d50InMm < 16000)
				return 3.5;
			return 3;
		}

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
		#endregion
	}
}
