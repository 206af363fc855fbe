/*
 * Evaluates a linear limit state around one design point. "System" equals Beta plus x[i] times the
 * i-th alpha, so beta 3, alphas 0.6 and 0.8, and x of 1 and -1 give 2.8. x is matched to Alphas by
 * position.
 */
namespace Quarovan.Probabilistic.Calculation
{
    public class DesignPointModel : ZModel
    {
        #region Properties

        public Realization DesignPoint { get; set; }

        #endregion

        public DesignPointModel()
        {
        }

        public DesignPointModel(Realization designPoint)
        {
            DesignPoint = designPoint;
        }

        public override Solicitation ComputeSolicitation(double[] x)
        {
            double beta = DesignPoint.Beta;
            for (int i = 0; i < x.Length; i++)
            {
                beta += x[i] * DesignPoint.Alphas[i].Alpha;
            }

            return new Solicitation("System", beta);
        }
    }
}
