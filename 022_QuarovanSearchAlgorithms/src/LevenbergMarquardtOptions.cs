/*
 * Carries Levenberg-Marquardt settings as plain properties with no checks. Assigning an instance
 * to LevenbergMarquardt.Options copies each value into the solver, and these defaults match the
 * solver's own.
 */
namespace Quarovan.SearchAlgorithms
{
    public class LevenbergMarquardtOptions
    {
        private double driftGrant = 0.0001;
        private int iterationCount = 100;
        private double shift = 0.0001;
        /// <summary>
        /// ParameterCount and VariableCount default to 0 and are copied into the solver on
        /// assignment, where ParameterCount sizes Jacobian and solution.
        /// </summary>
        private int parameterCount;
        private int variableCount;
        /// <summary>
        /// With the defaults, lambda moves between LambdaLower 0.0015625 and LambdaUpper 1024 in
        /// factors of LambdaBoost 4, starting at 1024 / 16 = 64.
        /// </summary>
        private double lambdaLower = 0.0015625;
        private double lambdaUpper = 1024;
        private double lambdaBoost = 4;

        public int IterationCount
        {
            get
            {
                return iterationCount;
            }
            set
            {
                iterationCount = value;
            }
        }

        public double Shift
        {
            get
            {
                return shift;
            }
            set
            {
                shift = value;
            }
        }

        /// <summary>
        /// Calculation stops iterating once the drift falls below this value.
        /// </summary>
        public double DriftGrant
        {
            get
            {
                return driftGrant;
            }
            set
            {
                driftGrant = value;
            }
        }

        public int ParameterCount
        {
            get
            {
                return parameterCount;
            }
            set
            {
                parameterCount = value;
            }
        }

        public int VariableCount
        {
            get
            {
                return variableCount;
            }
            set
            {
                variableCount = value;
            }
        }

        public double LambdaLower
        {
            get { return lambdaLower; }
            set { lambdaLower = value; }
        }

        public double LambdaUpper
        {
            get { return lambdaUpper; }
            set { lambdaUpper = value; }
        }

        public double LambdaBoost
        {
            get { return lambdaBoost; }
            set { lambdaBoost = value; }
        }
    }
}
