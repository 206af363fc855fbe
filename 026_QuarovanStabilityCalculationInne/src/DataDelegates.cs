namespace Quarovan.Stability.Calculation.Inner
{
	/// <summary>
	/// TGetValuesDelegate delegate (for ExternalLevel calculation)
	/// </summary>
	public delegate object TGetValuesDelegate(object AIdentification);
	/// <summary>
	/// TSetValuesDelegate delegate (for ExternalLevel calculation)
	/// </summary>
	public delegate void TSetValuesDelegate(object AIdentification, object AValues);
	/// <summary>
	/// TSendDebugInfoDelegate delegate (for ExternalLevel calculation)
	/// </summary>
	public delegate void TSendDebugInfoDelegate(string AID, object debugInfo);
	/// <summary>
	/// TSoilNumberFromPoint delegate
	/// </summary>
	public delegate int TSoilNumberFromPoint(double AX, double AZ);
	/// <summary>
	/// TGetZTopFromLayer delegate
	/// </summary>
	public delegate double TGetZTopFromLayer(double AX, double AZ);
	/// <summary>
	/// TGetZBottomFromLayer delegate
	/// </summary>
	public delegate double TGetZBottomFromLayer(double AX, double AZ);
	/// <summary>
	/// TGetZTopFromLayers delegate
	/// </summary>
	public delegate double[] TGetZTopFromLayers(double AX, double AZ);
	/// <summary>
	/// TIntersectLayersDelegate delegate
	/// </summary>
	public delegate void TIntersectLayersDelegate();
	/// <summary>
	/// TIntersectPhreatic delegate
	/// </summary>
	public delegate double TIntersectPhreatic(double AX, double AZ);
	/// <summary>
	/// TPorePressureDelegate delegate
	/// </summary>
	public delegate double TPorePressureDelegate(double AXCoord, double AZCoord);
	/// <summary>
	/// TLayerNumberFromPoint delegate
	/// </summary>
	public delegate int TLayerNumberFromPoint(double AX, double AZ);
	/// <summary>
	/// TZReferencelevelCuCalculatedDelegate delegate
	/// </summary>
	public delegate double TZReferencelevelCuCalculatedDelegate (double AXCoord);
	/// <summary>
	/// TIntersectHeadLineDelegate delegate
	/// </summary>
	public delegate double TIntersectHeadLineDelegate(double AXCoord, int AWaterLineIndex);
	/// <summary>
	/// TIntersectPhreaticLine delegate
	/// </summary>
	public delegate double TIntersectPhreaticLineDelegate(double AXCoord, double AZCoord);
	/// <summary>
	/// TIntersectWaterLinesDelegate delegate
	/// </summary>
	public delegate void TIntersectWaterLinesDelegate();
	/// <summary>
	/// TMsgBoxDelegate delegate
	/// </summary>
	public delegate void TMsgBoxDelegate(string AMsg);
	/// <summary>
	/// TFFunctiePointerType delegate
	/// </summary>
	public delegate double TFFunctiePointerType(double RK);
	/// <summary>
	/// TZFunctiePointerType delegate
	/// </summary>
	public delegate void TZfunctiePointerType(int NTot, double[] X, double theta, ref int IError, ref double Z);
	/// <summary>
	/// Bounded variant of the limit-state callback: it fills arrays through ref parameters and
	/// reports failure in IError, not by throwing.
	/// </summary>
	public delegate void TZfunctieBoundPointerType(int NTot, double[] X, ref bool[] IsInBound, ref int IError, ref double[] ZBoundTime, ref double[] ZBound, ref double[] ZRest);

	/// <summary>
	/// Takes no arguments and returns nothing, so any state it needs must come from the
	/// subscriber's own closure.
	/// </summary>
	public delegate void TPredictionEvent();
	/// <summary>
	/// TWarningEvent delegate
	/// </summary>
	public delegate void TWarningEvent(object Sender, string AMessage);
	/// <summary>
	/// TProbProgessdelegate
	/// </summary>
	public delegate void TProbProgessEvent(object Sender, double AProgress);
	/// <summary>
	/// User abort delegate
	/// </summary>
	public delegate bool TUserAbortDelegate();
	/// <summary>
	/// Returns an int number for the point given by its X and Z coordinates.
	/// </summary>
	public delegate int TSurfaceFromPointDelegate(double APointX, double APointZ);
}
