using System.Linq;

namespace Quarovan.SearchAlgorithms {
	/// <summary>
	/// A very simple extremesearchalgorithm, that just takes the <see cref="SearchDimension.StartValue"/>
	/// from all searchdimensions of the searchable ranges and send them to the modelvalue-getter.
	/// The result is written inside <see cref="ModelSample.ModelValue"/>
	/// </summary>
	public class SingleSearch : ExtremeSearchAlgorithm {
		/// <summary>
		/// Return a sample with the initial/start value, calculate the result for it
		/// </summary>
		/// <param name="searchArea"></param>
		/// <param name="myGetModelValue"></param>
		/// <param name="doProgress"></param>
		/// <param name="doTextualProgress"></param>
		/// <param name="doBestResultProgress"></param>
		/// <returns></returns>
		public override ModelSample FindExtreme(SearchArea searchArea, GetModelValue myGetModelValue,
			DoProgress doProgress = null, DoTextualProgress doTextualProgress = null, DoBestResultProgress doBestResultProgress = null) {
			// The delegates must be registered before the sample is reported through
			// DoBestResultProgress.
			SetProgressDelegates(doProgress, doTextualProgress, doBestResultProgress);            
			// The order of the values follows the order of searchArea.Dimensions, which is the
			// order the model getter receives them in.
			double[] startValues = searchArea.Dimensions.Select(p => p.StartValue).ToArray();
			// We only calculate one sample. We need into Samplevalues, to be used in the model-calculation
			ModelSample result = new ModelSample(startValues);            
			// The model is evaluated exactly once, with no search or refinement.
			result.ModelValue = myGetModelValue.Invoke(startValues, out object resultData);
			result.Data = resultData;
			// Make the progress aware that it has finished
			DoBestResultProgress(result.ModelValue, resultData);
			return result;
		}
	}
}
