using System;

namespace Quarovan.Mathematics
{
	/// <summary>
	/// This simple class is the root of all class type of Levenberg Marquardt.
	/// </summary>
	public abstract class LevenbergMarquardt : VariationalCalculus
	{
		#region Private and protected member declaration

		//Hessian, storage hassle
		private readonly TMatrix solution;

		/// <summary>
		/// This is the finite-difference step for both gradient and Hessian. Every difference is
		/// divided by it, so it must not be zero.
		/// </summary>
		protected double FShift;

		//drifting final
		protected double driftAfter;

		//drifting prior
		protected double driftPrior;

		//the actual parameters that need to be synchronized
		protected double[] functionValues;
		protected TMatrix jacobian;
		//the actual drifting values
		protected double[] parameters;

		private LevenbergMarquardtOptions levenbergMarquardtOptions;

		private int variableCount;

		/// <summary>
		/// Very useful for flagging out any possible singularity.
		/// </summary>
		protected bool valid = true;

		#endregion Private and protected member declaration

		#region constructors

		/// <summary>
		/// Constructor.
		/// </summary>
		public LevenbergMarquardt()
		{
			InvalidResult = 0.0;
			LambdaLower = 0.0015625;
			LambdaUpper = 1024.0;
			LambdaBoost = 4;

			jacobian = new TMatrix();
			solution = new TMatrix();
		}

		#endregion constructors

		#region Public declaration

		/// <summary>
		/// Running Levenberg-Marquardt until it reaches a valid grant value or
		/// algorithm has looped certain number of iterations.
		/// </summary>
		public int IterationCount { get; set; }

		/// <summary>
		/// Critical value for the iteration's feedback factor
		/// </summary>
		public double Shift
		{
			get { return FShift; }
			set { FShift = value; }
		}


		/// <summary>
		/// Positive value that user grants the result could be derived from.
		/// </summary>
		public double DriftGrant { get; set; }

		/// <summary>
		/// After the iteration of algorithm.
		/// </summary>
		public double DriftFinal
		{
			get { return driftAfter; }
			set { driftAfter = value; }
		}

		/// <summary>
		/// Step factors.
		/// </summary>
		public double LambdaLower { get; set; }
		/// <summary>
		/// Step factors.
		/// </summary>
		public double LambdaUpper { get; set; }
		/// <summary>
		/// Step factors.
		/// </summary>
		public double LambdaBoost { get; set; }

		/// <summary>
		/// An array of double values represent the parameters (variables) to be derived
		/// from Levenberg Marquardt method.
		/// </summary>
		public double[] Parameters
		{
			get { return parameters; }
			set { parameters = value; }
		}


		/// <summary>
		/// An integer value represents the number of set variables.
		/// </summary>
		public int VariableCount
		{
			get { return variableCount; }
			set { SetVariableCount(value); }
		}

		/// <summary>
		/// An integer value represents the number of parameters(variables).
		/// </summary>
		public int ParameterCount
		{
			get { return GetParameterCount(); }
			set { SetParameterCount(value); }
		}

		/// <summary>
		/// An interface that formats a Levenberg Marquardt XML file to this class.
		/// </summary>
		public LevenbergMarquardtOptions LevenbergMarquardtOptions
		{
			get { return levenbergMarquardtOptions; }
			set
			{
				levenbergMarquardtOptions = value;
				// This goes through SetVariableCount, so an override can resize functionValues.
				SetVariableCount(levenbergMarquardtOptions.VariableCount);
				FShift = levenbergMarquardtOptions.Shift;
				DriftGrant = levenbergMarquardtOptions.DriftGrant;
				IterationCount = levenbergMarquardtOptions.IterationCount;
			}
		}

		#endregion Public declaration


		/// <summary>
		/// Pure virtual function to determine the drifting value.
		/// </summary>
		public abstract void DetermineDrift(double[] parameters);

		/// <summary>
		/// Pure virtual function to determine the Jacobian matrix.
		/// </summary>
		public abstract void FillJacobian();

		/// <summary>
		/// Set/reset the number of variables.
		/// </summary>
		/// <param name="count">count</param>
		public virtual void SetVariableCount(int count)
		{
			variableCount = count;
		}

		#region implementation of VariationalCalculus

		/// <summary>
		/// Iteration of Levenberg-Marquardt method for finding out the best fit solution.
		/// </summary>
		public override void Calculation()
		{
			// Each attempt multiplies lambda by LambdaBoost before use. With defaults lambda
			// starts at 64 and is tried at 256, then 1024, after which the inner loop stops at
			// LambdaUpper.
			double lambda = LambdaUpper/Math.Pow(LambdaBoost, 2.0);
			int iters = 0;
			//Define the backup parameters to the Jacobian main diagonal
			var diag = new double[ParameterCount];
			//define the backup values to the current parameters
			var pars = new double[Parameters.Length];

			//backup the current parameters
			Copy(Parameters, pars);
			valid = true;

			// The loop ends on invalid results, drift below DriftGrant, lambda at LambdaUpper, or
			// the iteration limit. iters is at least 1 when compared, so an IterationCount of zero
			// or less sets no limit.
			do
			{
				//calculate Jacobian matrix---which determines the drifting values as well
				FillJacobian();
				//backup the Jacobian diagonal values
				for (int k = 0; k < ParameterCount; k++)
				{
					// diag has VariableCount entries, so ParameterCount must not exceed
					// VariableCount.
					diag[k] = jacobian.Matrix[k][k];
				}
				//Store the drifting value as the comparison base
				driftPrior = driftAfter;

				do
				{
					if (!valid)
					{
						break;
					}
					lambda = Math.Min(lambda*LambdaBoost, LambdaUpper);

					//change the Jacobian diagonal values, ready to solve
					for (int k = 0; k < ParameterCount; k++)
					{
						// Damping always scales the saved diagonal, so repeated attempts do not
						// compound.
						jacobian.Matrix[k][k] = diag[k]*(1.0 + lambda);
					}
					try
					{
						//solve
						int[] indices;
						// When indices are returned, the reduced system is solved separately and
						// placed back into solution through them.
						TMatrix jacobianUnsingular = jacobian.GetFilteredMatrix(out indices);
						if (indices.Length != 0)
						{
							TMatrix systemMatrixClone = new TMatrix();
							systemMatrixClone.SetDimensions(jacobianUnsingular.RowCount, jacobianUnsingular.ColumnCount);
							systemMatrixClone.Decomposition(jacobianUnsingular);
							systemMatrixClone.ImprovedSolver(jacobianUnsingular);
							solution.CombineVector(systemMatrixClone.Vector, indices);
						}
						else
						{
							solution.Decomposition(jacobianUnsingular);
							solution.ImprovedSolver(jacobianUnsingular);
						}
					}
					catch
					{
						//as last resort set all parameters to the largest float value
						//this case is valid for the calculateExtreme right now
						for (int k = 0; k < ParameterCount; k++)
						{
							// A failed solve sets every step to Single.MaxValue. The update below
							// then pushes each parameter down to its lower bound.
							solution.Vector[k] = (double) Single.MaxValue;
						}
					}
                    
					Copy(Parameters, pars);
					//combining with prior solution, and following its bounds conditions
					for (int k = 0; k < ParameterCount; k++)
					{
						double xMin = GetBounds(k).Min;
						double xMax = GetBounds(k).Inc + xMin;
						// The step is subtracted from the accepted values and clamped to [Min, Min
						// + Inc].
						solution.Vector[k] = Math.Max(xMin,
						                              Math.Min(xMax, Parameters[k] - solution.Vector[k]));
					}
					//drifting feed back for testing
					DetermineDrift(solution.Vector);
				} while (valid && !(driftAfter < driftPrior) && lambda != LambdaUpper);
				// Only a drop in drift is accepted, and the current values go into pars before
				// they are overwritten.
				if (valid && driftAfter < driftPrior)
				{
					Copy(Parameters, pars);
					Copy(solution.Vector, Parameters);
					// An accepted step drops lambda by two boost factors, because the next attempt
					// multiplies by one first. With defaults, 256 becomes 16 and is retried at 64.
					// The floor keeps every retry at LambdaLower or above.
					lambda = ((Math.Max(lambda/LambdaBoost, LambdaLower))/LambdaBoost);
					driftPrior = driftAfter;
				}

				//counter of looping
				iters++;
			} while (valid && !(driftAfter < DriftGrant) && lambda != LambdaUpper &&
			         iters != IterationCount);
			if (!valid)
			{
				//restore the backup parameters
				Copy(pars, Parameters);
			}
		}

		#endregion implementation of VariationalCalculus

		/// <summary>
		/// Returns whether the given result is a valid result.
		/// </summary>
		/// <param name="result">The result to check</param>
		/// <returns>Whether <paramref name="result"/> is a valid algorithm result.</returns>
		protected bool IsValidResult(double result)
		{
			// Exact ±Double.MaxValue is rejected as well. Double.MinValue is the most negative
			// double, not the smallest positive one.
			return !(Double.IsNaN(result) || Double.IsInfinity(result) || Double.IsPositiveInfinity(result) ||
			         Double.IsNegativeInfinity(result) || result == Double.MaxValue || result == Double.MinValue);
		}

		#region Private function

		//Copying action
		private void Copy(double[] source, double[] target)
		{
			for (int index = 0; index < source.Length; index++)
			{
				target[index] = source[index];
			}
		}

		/// <summary>
		/// Get the number of parameters.
		/// </summary>
		/// <returns></returns>
		private int GetParameterCount()
		{
			return parameters.Length;
		}

		/// <summary>
		/// Set the number of parameters.
		/// </summary>
		/// <param name="count"></param>
		private void SetParameterCount(int count)
		{
			// By default the lower bound is -Single.MaxValue and the upper bound is Min plus
			// infinity, so there is no upper limit.
			var bnds = new TBounds {Min = -Single.MaxValue, Inc = double.PositiveInfinity};
			parameters = new double[count];
			BoundsPtr = new TBounds[count];
			// parameters is replaced first, so ParameterCount already equals count and both
			// matrices become count by count.
			jacobian.SetDimensions(ParameterCount, count);
			solution.SetDimensions(ParameterCount, count);
			for (int k = 0; k < count; k++)
			{
				SetBounds(k, bnds);
			}
		}

		#endregion Private function
	}


	/// <summary>
	/// This simple class calculates the minimum value or maximum value.
	/// </summary>
	public class LevenbergMarquardtExtreme : LevenbergMarquardt
	{
		#region Implementation of abstract, virtual functions

		#region Public declaration

		/// <summary>
		/// A mandatory interface needs to be implemented.
		/// </summary>
		public IExtremeCalculation LevenbergMarquardtCalculation { get; set; }

		#endregion Public declaration

		/// <summary>
		/// Set/reset the number of variables.
		/// </summary>
		/// <param name="count">count</param>
		public override void SetVariableCount(int count)
		{
			base.SetVariableCount(count);
			// DetermineDerivative writes ParameterCount entries here, so VariableCount must be at
			// least ParameterCount.
			functionValues = new double[count];
		}

		/// <summary>
		/// Determine the drifting values
		/// </summary>
		/// <param name="parameters"></param>
		public override void DetermineDrift(double[] parameters)
		{
			driftAfter = 0;
			DetermineDerivative(parameters);
			for (int i = 0; i < VariableCount; i++)
			{
				driftAfter += Math.Pow(functionValues[i], 2);
			}
			// This is the root mean square of the gradient estimate: values 3 and 4 give
			// sqrt(25/2) ≈ 3.54.
			driftAfter = Math.Sqrt(driftAfter/VariableCount);

			// A zero drift is replaced by twice the prior one, so it does not count as an
			// improvement when the prior drift is non-negative.
			if (driftAfter == 0)
			{
				driftAfter = 2.0*driftPrior;
			}
		}

		/// <summary>
		/// Fill the Jacobian matrix
		/// </summary>
		public override void FillJacobian()
		{
			DetermineDrift(parameters);
			//assign the vector portion to the values themselves
			for (int i = 0; i < VariableCount; i++)
			{
				jacobian.Vector[i] = functionValues[i];
			}
			//Fill the columns of the Jacobian
			for (int j = 0; j < ParameterCount; j++)
			{
				double parameter = parameters[j];
				// Column j is a forward difference of the gradient, which gives the Hessian
				// estimate. The parameter is restored afterwards.
				parameters[j] = parameter + FShift;
				DetermineDerivative(parameters);
				//Derivative by taking difference
				for (int i = 0; i < VariableCount; i++)
				{
					jacobian.Matrix[i][j] = (functionValues[i] - jacobian.Vector[i])/FShift;
				}
				//Backup
				parameters[j] = parameter;
			}
			//Taking numerical derivative, there is error to stripe off.
			for (int i = 0; i < VariableCount; i++)
			{
				// A forward difference overstates each first derivative by about FShift/2 times
				// the second derivative, and subtracting that term cancels it. For f = x², x = 1,
				// FShift = 0.1: gradient 2.1, diagonal 2.0, corrected 2.1 − 0.05·2.0 = 2.0.
				jacobian.Vector[i] = jacobian.Vector[i] - (FShift/2.0*jacobian.Matrix[i][i]);
			}
		}

		/// <summary>
		/// Getting the comparison function values right
		/// </summary>
		/// <param name="parameters">backup of parameters</param>
		private void DetermineDerivative(double[] parameters)
		{
			//check if comparison functional value is valid
			double extreme = LevenbergMarquardtCalculation.ComputeExtremeResult(parameters);
			if (!IsValidResult(extreme))
			{
				// Clearing valid ends both loops in Calculation, which then copies pars back into
				// Parameters.
				valid = false;
			}
			//hit every parameter to check
			for (int i = 0; i < ParameterCount; i++)
			{
				double parameter = parameters[i];
				parameters[i] = parameter + FShift;
				//check if deviation is valid
				double result = LevenbergMarquardtCalculation.ComputeExtremeResult(parameters);
				if (!IsValidResult(result))
				{
					valid = false;
				}
				//Derivative by taking difference
				functionValues[i] = (LevenbergMarquardtCalculation.ComputeExtremeResult(parameters) - extreme)/
				                    FShift;
				//Backup
				parameters[i] = parameter;
			}
		}

		#endregion Implementation of abstract, virtual functions
	}
}
