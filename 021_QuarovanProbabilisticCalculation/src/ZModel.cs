/*
 * Minimal model with one input "X" and one response "Value", whose solicitation is always zero
 * whatever the input. Every member is virtual, so subclasses can replace any of them.
 */
namespace Quarovan.Probabilistic.Calculation {
	public class ZModel : IModel {

		public virtual string[] GetInputParameters() {
			return new string[] { "X" };
		}

		public virtual string[] GetResponseParameters() {
			return new string[] { "Value" };
		}

		public virtual Solicitation ComputeSolicitation(double[] x) {
			return new Solicitation(GetResponseParameters()[0], 0);
		}

		public virtual double ComputeLSF(LimitStateFunction responseLimitStateFunction, Solicitation solicitation, double[] u) {
			return responseLimitStateFunction.GetZValue(solicitation);
		}

		public virtual int GetMaxParallelThreads() {
			return int.MaxValue;
		}
	}
}
