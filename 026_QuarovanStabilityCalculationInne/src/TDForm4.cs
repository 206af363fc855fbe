/*
 * A first-order reliability search: FORM4 repeatedly evaluates the limit-state delegate GG and its
 * finite-difference gradient (YGGS), and moves the point X toward a design point. Each step
 * replaces non-normal variables by equivalent normals at X (YPARTR), takes lognormal variables
 * into log space, and can decorrelate through a Jacobi eigen decomposition (Yacobi). Beta is then
 * the linearized mean divided by the linearized standard deviation. The distribution helpers
 * (YNORM, YLNORM, YGUMB, YWEIB and others) return a density FD, a tail probability FV and a flag
 * KOMP, where in most of them KOMP = 1 means FV is the upper tail. The F-prefixed arrays are
 * allocated at the start of each FORM4 call, shared with the helpers, and released at its end. The
 * best point seen is kept through CopyMinimalResults.
 */
using System;
using System.IO;
namespace Quarovan.Stability.Calculation.Inner
{
	/// <summary>
	/// The working arrays are instance fields that every FORM4 call reallocates, so two FORM4 calls
	/// running at once on one instance would overwrite each other's state.
	/// </summary>
	public class TDForm4
	{
		/// <summary>
		/// Written by YPRUEF in the correlated case: 0 for types 2, 3 and 10, 1 for any other type;
		/// it is used to reject correlations involving other types.
		/// </summary>
		protected int[] FIH;
		/// <summary>
		/// Length NM+1: FZ[k] is the running sum of gradient times X from sorted position k to the
		/// end, and the last slot stays 0 as the start of that sum; after the backward pass FZ[0]
		/// has zValue subtracted.
		/// </summary>
		protected double[] FZ;
		/// <summary>
		/// Aggregated mean of the linearized function for the group starting at each sorted
		/// position; the extra last slot is a zero sentinel that the last group starts from.
		/// </summary>
		protected double[] FEZA;
		/// <summary>
		/// Aggregated variance matching FEZA; where a group's ratio differs from 1 it is replaced
		/// by the squared equivalent-normal stdev.
		/// </summary>
		protected double[] FSZA;
		/// <summary>
		/// FRZR[0] is the smallest Vp[4] value itself; each later entry is that variable's Vp[4]
		/// divided by the previous one in sorted order, so equal values give 1.
		/// </summary>
		protected double[] FRZR;
		/// <summary>
		/// Scale used to form U: the variables' stdevs when uncorrelated, the square roots of the
		/// eigenvalues of Cov when correlated; types other than 0, 2, 3 and 10 are refreshed with
		/// their equivalent-normal stdev on each iteration.
		/// </summary>
		protected double[] FEIVAL;
		/// <summary>
		/// Copy of the gradient after the log-space chain rule; in the correlated case it is
		/// overwritten by the gradient expressed along the eigenvectors.
		/// </summary>
		protected double[] FABLZ;
		/// <summary>
		/// One-based variable indices ordered by ascending Vp[4], filled by YSORT.
		/// </summary>
		protected int[] FISOR;
		/// <summary>
		/// FIUG[i-1] == i marks sorted position i as the first member of a group, 0 means it
		/// continues the previous group; FIUG[NM] = NM+1 stops the forward scan.
		/// </summary>
		protected int[] FIUG;
		/// <summary>
		/// Status of the last YREFA solve run from YPARB (0, 1 or 2).
		/// </summary>
		protected int FIerror;
		private int FMaxIterMonteCarlo;

		private bool FMonteCarloExecuted;

		/// <summary>
		/// FORM4 and YGGS invoke this with the variable count, a point, theta, an error flag and an
		/// output value; any positive error after a call is treated as failure.
		/// </summary>
		public TZfunctiePointerType GG;

		/// <summary>
		/// IVC and Variantie carry the type and the ratio S/(E−shift) from YPARB into YVGAM,
		/// because YREFA's callback takes just one argument.
		/// </summary>
		public int IVC;

		public double Variantie;

		/// <summary>
		/// FMinBeta, FMinEX and FMinU are a snapshot of Beta, X and U from the iteration with the
		/// smallest |relativeZ|.
		/// </summary>
		private double FMinBeta;

		private double[] FMinEX;

		private double[] FMinU;

		/// <summary>
		/// GG value at the means, stored before FORM4 takes its absolute value and floors it at 1.
		/// </summary>
		private double FZInit;

		private double FZMinimumFound;
		public int MaxiterMonteCarlo
		{
			get
			{
				return this.FMaxIterMonteCarlo;
			}
			set
			{
				this.FMaxIterMonteCarlo = value;
			}
		}
		public bool MonteCarloExecuted
		{
			get
			{
				return this.FMonteCarloExecuted;
			}
		}
		public double[] MinEX
		{
			get
			{
				return this.FMinEX;
			}
			set
			{
				this.FMinEX = value;
			}
		}
		public double[] MinU
		{
			get
			{
				return this.FMinU;
			}
			set
			{
				this.FMinU = value;
			}
		}
		public double ZMinimumFound
		{
			get
			{
				return this.FZMinimumFound;
			}
			set
			{
				this.FZMinimumFound = value;
			}
		}
		public double MinBeta
		{
			get
			{
				return this.FMinBeta;
			}
			set
			{
				this.FMinBeta = value;
			}
		}
		/// <summary>
		/// Reports the YPARB solver status held in FIerror, not the ierror argument of FORM4.
		/// </summary>
		public int Ierror
		{
			get
			{
				return this.FIerror;
			}
		}
		/// <summary>
		/// NM variables with types IV, means Ex and stdevs Sx; Vp rows hold distribution parameters
		/// (row 2 a shift, row 4 the grouping key). Cov enters with correlations in its lower
		/// triangle and Beta/X may carry a start point. On return X, U, Beta and zes (threshold,
		/// mean, stdev of the linearization) hold the last iteration, and Izs caps the iterations.
		/// stuurpar is the starting relaxation.
		/// </summary>
		public void FORM4(int NM, int[] IV, double[] Ex, double[] Sx, ref double[][] Vp, ref double[][] Cov, int NC, double[][] Eivec, int NE, ref double stuurpar, ref double Beta, ref double[] X, ref double[] U, ref double[] zes, ref int ierror, ref int Izs)
		{
			double zValue = 0.0;
			double relativeZ = 0.0;
			int iteration = 0;
			int lastIndex = 0;
			double maxEigenValue = 0.0;
			double ratio = 0.0;
			double previousRatio = 0.0;
			double theta = 0.0;
			double thetaDerivative = 0.0;
			double zInitial = 0.0;
			int position = 0;
			int boundary = 0;
			int indexSum = 0;
			int index = 0;
			int reverseIndex = 0;
			int varIndex = 0;
			int distribution = 0;
			int colIndex = 0;
			double sumMean = 0.0;
			double sumVariance = 0.0;
			double groupStdev = 0.0;
			double dummyFd = 0.0;
			double dummyFv = 0.0;
			double normalFd = 0.0;
			double normalFv = 0.0;
			double stepNorm = 0.0;
			double delta = 0.0;
			double previous = 0.0;
			double betaFactor = 0.0;
			double lambda = 0.0;
			double previousRelativeZ = 0.0;
			double relaxation = 0.0;
			double relaxationFactor = 0.0;
			double gradientNorm = 0.0;
			int komp = 0;
			int normalKomp = 0;
			int correlated = 0;
			int rotations = 0;
			int irho = 0;
			bool done = false;
			bool failed = false;
			// Relaxation adapts per iteration: divided by 2 when |relativeZ| grew, else multiplied
			// by 0.7 × 2 = 1.4 and capped at 2; e.g. stuurpar 0.5 becomes 0.7 after an improving
			// step or 0.25 after a worsening one.
			relaxationFactor = 2.0;
			relativeZ = 1.0;
			previousRelativeZ = 1.0;
			this.FMonteCarloExecuted = false;
			// A correlation matrix of dimension 1 means no correlation is used; any other NC turns
			// on the correlated path, which YPRUEF then checks against NM.
			if (NC == 1)
			{
				irho = 0;
			}
			else
			{
				irho = 1;
			}
			// Must come before YPRUEF, which writes FIH.
			this.InitLocalArrays(NM);
			double[] means = new double[NM];
			double[] stdevs = new double[NM];
			double[] gradient = new double[NM];
			double[] partialMeans = new double[NM];
			double[] partialVariances = new double[NM];
			failed = false;
			iteration = 0;
			// An Izs of 0 selects the default of 20 iterations and is written back to the caller.
			if (Izs == 0)
			{
				Izs = 20;
			}
			// lastIndex points at the sentinel slot of the NM+1 arrays.
			lastIndex = NM + 1;
			ierror = 0;
			// Any positive code here skips all work and goes straight to FreeLocalArrays.
			this.YPRUEF(irho, NM, NC, IV, Vp, Cov, Sx, Ex, ref ierror);
			if (ierror <= 0)
			{
				komp = 0;
				this.FZ[lastIndex - 1] = 0.0;
				this.FEZA[lastIndex - 1] = 0.0;
				this.FSZA[lastIndex - 1] = 0.0;
				// A Beta at or below 8.19E-19 means no start point: X starts at the means;
				// otherwise the caller's X is used.
				if (Beta <= 8.19E-19)
				{
					for (int i = 1; i <= NM; i++)
					{
						X[i - 1] = Ex[i - 1];
					}
				}
				// YGGS picks each finite-difference step direction from the sign of the previous
				// gradient, so ones give forward steps on the first call.
				for (int i = 1; i <= NM; i++)
				{
					gradient[i - 1] = 1.0;
				}
				correlated = irho;
				// A single variable has nothing to correlate with.
				if (NM == 1)
				{
					correlated = 0;
				}
				// Produces equivalent-normal means and stdevs (log-space ones for types 3 and 10)
				// and, when correlated, turns Cov into a covariance matrix in that space.
				this.YTXZUY(NM, IV, Ex, Sx, ref means, ref stdevs, ref Vp, X, ref Cov, NC, correlated);
				for (int i = 1; i <= NM; i++)
				{
					this.FEIVAL[i - 1] = stdevs[i - 1];
				}
				if (correlated != 0)
				{
					// The eigenvector matrix must have at least NM columns.
					if (NE < NM)
					{
						ierror = 143000;
						this.Foutafhandeling(correlated, NM, IV, Sx, means, stdevs, ref Cov, NC, iteration, Izs, ref ierror);
						failed = true;
					}
					if (!failed)
					{
						// Cov's upper triangle is rotated to zero, FEIVAL receives the eigenvalues
						// and Eivec the eigenvectors; partialMeans and partialVariances serve as
						// scratch here.
						this.Yacobi(1, NM, ref Cov, NC, ref this.FEIVAL, NM, ref Eivec, NE, ref rotations, ref ierror, ref partialMeans, ref partialVariances);
						maxEigenValue = this.FEIVAL[0];
						// Finds the largest eigenvalue and restores Cov's upper triangle from the
						// lower one, which Yacobi leaves untouched.
						for (int i = 2; i <= NM; i++)
						{
							if (maxEigenValue < this.FEIVAL[i - 1])
							{
								maxEigenValue = this.FEIVAL[i - 1];
							}
							for (int j = 1; j <= i; j++)
							{
								Cov[j - 1][i - 1] = Cov[i - 1][j - 1];
							}
						}
						for (int i = 1; i <= NM; i++)
						{
							// Negative eigenvalues within 1.19E-15 of the largest (e.g. −1E-16
							// against 4) are rounding and become 0; larger negative ones make Cov
							// not positive semidefinite and end with 145000.
							if (this.FEIVAL[i - 1] < 0.0)
							{
								if (this.FEIVAL[i - 1] / maxEigenValue >= -1.19E-15)
								{
									this.FEIVAL[i - 1] = 0.0;
								}
								else
								{
									ierror = 145000;
									this.Foutafhandeling(correlated, NM, IV, Sx, means, stdevs, ref Cov, NC, iteration, Izs, ref ierror);
									failed = true;
								}
							}
							if (!failed)
							{
								// FEIVAL holds the eigenvalue square roots, which are the
								// stdevs along the principal axes.
								this.FEIVAL[i - 1] = Math.Sqrt(Convert.ToDouble(this.FEIVAL[i - 1]));
							}
						}
					}
				}
				if (!failed)
				{
					// Vp[4] is sign-flipped inside YSORT and restored, so its values are unchanged
					// afterwards.
					this.YSORT(NM, ref Vp, ref this.FISOR);
					previousRatio = Vp[4][this.FISOR[0] - 1];
					this.FRZR[0] = previousRatio;
					this.FIUG[0] = 1;
					this.FIUG[lastIndex - 1] = lastIndex;
					// Example: sorted Vp[4] of 1, 1, 2 gives FRZR = 1, 1, 2 and FIUG = 1, 0, 3, 4,
					// i.e. groups {1,2} and {3}.
					if (NM > 1)
					{
						for (int i = 2; i <= NM; i++)
						{
							ratio = Vp[4][this.FISOR[i - 1] - 1];
							this.FRZR[i - 1] = ratio / previousRatio;
							previousRatio = ratio;
							this.FIUG[i - 1] = 0;
							// Values within 1E-4 relative of the previous one join its group.
							if (Math.Abs(this.FRZR[i - 1] - 1.0) > 0.0001)
							{
								this.FIUG[i - 1] = i;
							}
						}
					}
					// theta is 0 here and stays 0 for the whole search, since only YGGS with IGGS
					// ≤ 0 changes it.
					this.GG(NM, Ex, theta, ref ierror, ref zInitial);
					this.FZInit = zInitial;
					if (ierror > 0)
					{
						this.Foutafhandeling(correlated, NM, IV, Sx, Ex, stdevs, ref Cov, NC, iteration, Izs, ref ierror);
						failed = true;
					}
					if (!failed)
					{
						// Flooring at 1 keeps relativeZ an absolute measure when GG at the means
						// is close to 0.
						zInitial = Math.Abs(zInitial);
						if (zInitial < 1.0)
						{
							zInitial = 1.0;
						}
						stepNorm = 0.0;
						relaxation = stuurpar;
						do
						{
							iteration++;
							ierror = 1;
							this.GG(NM, X, theta, ref ierror, ref zValue);
							if (ierror > 0)
							{
								this.Foutafhandeling(correlated, NM, IV, Sx, Ex, stdevs, ref Cov, NC, iteration, Izs, ref ierror);
								failed = true;
							}
							if (!failed)
							{
								// Convergence is judged on |z| relative to the value at the means.
								relativeZ = Math.Abs(zValue) / zInitial;
								// IGGS = 1 gives forward-difference gradients only;
								// partialVariances receives the step sizes.
								this.YGGS(NM, X, IV, ref theta, 1, zValue, partialVariances, ref thetaDerivative, ref gradient, ref Cov, NC, ref ierror);
								if (ierror > 0)
								{
									this.Foutafhandeling(correlated, NM, IV, Sx, means, stdevs, ref Cov, NC, iteration, Izs, ref ierror);
									failed = true;
								}
								if (!failed)
								{
									gradientNorm = 0.0;
									for (int i = 1; i <= NM; i++)
									{
										gradientNorm += gradient[i - 1] * gradient[i - 1];
										// Lognormal types are solved in ln(x − shift): the chain
										// rule multiplies dz/dx by (x − shift), and X is replaced
										// by its log until it is converted back in the forward
										// pass.
										if (IV[i - 1] == 3 || IV[i - 1] == 10)
										{
											gradient[i - 1] *= X[i - 1] - Vp[2][i - 1];
											X[i - 1] = Math.Log(Convert.ToDouble(X[i - 1] - Vp[2][i - 1]));
										}
										this.FABLZ[i - 1] = gradient[i - 1];
									}
									// The squared norm is taken before the log scaling; a flat
									// function stops the search with ierror 1.
									if (gradientNorm < 9.26E-13)
									{
										ierror = 1;
										failed = true;
									}
									if (!failed)
									{
										if (correlated > 0)
										{
											// FABLZ becomes Eivecᵀ·gradient over the first min(NE,
											// 100, NM) entries, i.e. the gradient along each
											// principal axis.
											this.Yatmuv(ref Eivec, gradient, this.FABLZ, NE, 100, NM);
										}
										// Backward pass over the groups, from the largest Vp[4] to
										// the smallest, accumulating mean and variance of the
										// linearized function.
										position = lastIndex;
										boundary = position;
										do
										{
											position--;
											done = (position == 0);
											if (!done)
											{
												boundary--;
												// Walks down until the FIUG marker of the group
												// start is found.
												while (this.FIUG[boundary - 1] != boundary && boundary > 0)
												{
													boundary--;
												}
												// reverseIndex = indexSum − index runs from the
												// group end down to its start.
												indexSum = position + boundary;
												// Each group starts from the aggregate of the groups
												// after it (zero for the last group).
												sumMean = this.FEZA[position];
												sumVariance = this.FSZA[position];
												for (index = boundary; index <= position; index++)
												{
													reverseIndex = indexSum - index;
													varIndex = this.FISOR[reverseIndex - 1];
													distribution = IV[varIndex - 1];
													// Types 0, 2, 3 and 10 keep the means and stdevs
													// from YTXZUY; any other type gets a fresh
													// equivalent normal at the current X, which also
													// refreshes FEIVAL and the Cov diagonal.
													switch (distribution)
													{
													default:
														this.YPARTR(NM, varIndex, IV[varIndex - 1], X[varIndex - 1], Vp, ref means[varIndex - 1], ref stdevs[varIndex - 1], ref dummyFd, ref dummyFv);
														this.FEIVAL[varIndex - 1] = stdevs[varIndex - 1];
														if (correlated > 0)
														{
															Cov[varIndex - 1][varIndex - 1] = stdevs[varIndex - 1] * stdevs[varIndex - 1];
														}
														break;
													case 0:
													case 2:
														break;
													case 3:
													case 10:
														break;
													}
													// Running sum of gradient·X from this sorted
													// position to the end.
													this.FZ[reverseIndex - 1] = this.FZ[reverseIndex + 1 - 1] + gradient[varIndex - 1] * X[varIndex - 1];
													sumMean += gradient[varIndex - 1] * means[varIndex - 1];
													// Without correlation each term adds (g·σ)²; with
													// correlation the variance is gᵀCg over the group,
													// computed below.
													if (correlated == 0)
													{
														sumVariance += Math.Pow(gradient[varIndex - 1] * stdevs[varIndex - 1], 2.0);
													}
												}
												// partialVariances[index] temporarily holds (C·g)
												// for the group's column, which is also reused in
												// the forward pass.
												if (correlated > 0)
												{
													for (index = boundary; index <= position; index++)
													{
														colIndex = this.FISOR[index - 1];
														partialVariances[index - 1] = 0.0;
														for (reverseIndex = boundary; reverseIndex <= position; reverseIndex++)
														{
															varIndex = this.FISOR[reverseIndex - 1];
															partialVariances[index - 1] = partialVariances[index - 1] + gradient[varIndex - 1] * Cov[varIndex - 1][colIndex - 1];
														}
														sumVariance += partialVariances[index - 1] * gradient[colIndex - 1];
													}
												}
												// Includes the variance carried from later groups.
												groupStdev = Math.Sqrt(sumVariance);
												for (index = boundary; index <= position; index++)
												{
													colIndex = this.FISOR[index - 1];
													// U receives scale × component ÷ groupStdev, and 0
													// when groupStdev is not above 1.19E-15.
													U[colIndex - 1] = 0.0;
													if (groupStdev > 1.19E-15)
													{
														U[colIndex - 1] = this.FEIVAL[colIndex - 1] * this.FABLZ[colIndex - 1] / groupStdev;
													}
												}
												// Group results go into
												// partialMeans/partialVariances for the forward pass
												// and FEZA/FSZA for the next group back.
												position = boundary;
												partialMeans[boundary - 1] = sumMean;
												partialVariances[boundary - 1] = sumVariance;
												this.FEZA[boundary - 1] = sumMean;
												this.FSZA[boundary - 1] = sumVariance;
												// A group whose Vp[4] ratio differs from 1 has its
												// normal aggregate transformed and replaced by an
												// equivalent normal; ratio 1 or a negligible stdev
												// leaves it as is.
												if (Math.Abs(1.0 - this.FRZR[boundary - 1]) >= 2.96E-09 && groupStdev >= 2.96E-09)
												{
													// Tail of the group's normal aggregate at the
													// running sum FZ.
													this.YNORM(this.FZ[boundary - 1], partialMeans[boundary - 1], groupStdev, ref normalFd, ref normalFv, ref normalKomp);
													// Type 2 with P = 1 raises the upper tail to the
													// power FRZR and flags the result as an upper tail
													// (komp = 1).
													this.YBINEX(2, this.FZ[boundary - 1], this.FRZR[boundary - 1], 1.0, normalFd, normalFv, normalKomp, ref dummyFd, ref dummyFv, ref komp);
													// With type 0 YPARTR skips its distribution call and
													// uses the FD/FV just produced, treating FV as a
													// lower tail.
													this.YPARTR(NM, boundary, 0, this.FZ[boundary - 1], Vp, ref this.FEZA[boundary - 1], ref this.FSZA[boundary - 1], ref dummyFd, ref dummyFv);
													// Mirrors the mean around FZ: for an upper tail the
													// equivalent mean lies at X0 + SA·q instead of X0 −
													// SA·q.
													if (komp == 1)
													{
														this.FEZA[boundary - 1] = 2.0 * this.FZ[boundary - 1] - this.FEZA[boundary - 1];
													}
													// YPARTR returns a stdev; FSZA holds variances.
													this.FSZA[boundary - 1] *= this.FSZA[boundary - 1];
												}
											}
										}
										while (!done);
										// FZ[0] becomes Σg·x − z, the value of Σg·x at which the
										// linearized function is 0.
										this.FZ[0] -= zValue;
										// Beta = linearized function at the means divided by its
										// stdev.
										Beta = (this.FEZA[0] - this.FZ[0]) / Math.Sqrt(Convert.ToDouble(this.FSZA[0]));
										stepNorm = 0.0;
										betaFactor = Beta;
										do
										{
											position++;
											done = (position > NM);
											if (!done)
											{
												boundary = position;
												boundary++;
												// Scans up to the next group start; the FIUG
												// sentinel at NM+1 ends the scan.
												while (this.FIUG[boundary - 1] != boundary)
												{
													boundary++;
												}
												boundary--;
												lambda = 0.0;
												// Lagrange-type multiplier (mean −
												// threshold)/variance for this group, 0 for a
												// negligible variance.
												if (partialVariances[position - 1] > 1.19E-15)
												{
													lambda = (partialMeans[position - 1] - this.FZ[position - 1]) / partialVariances[position - 1];
												}
												// Threshold for the next group, placed on that
												// group's aggregate.
												this.FZ[boundary + 1 - 1] = this.FEZA[boundary + 1 - 1] - lambda * this.FSZA[boundary + 1 - 1];
												for (index = position; index <= boundary; index++)
												{
													colIndex = this.FISOR[index - 1];
													previous = X[colIndex - 1];
													if (correlated == 0)
													{
														// New point x = μ − λ·σ²·g without correlation, or μ
														// − λ·(C·g)_i within the group.
														X[colIndex - 1] = gradient[colIndex - 1] * stdevs[colIndex - 1] * stdevs[colIndex - 1];
													}
													else
													{
														X[colIndex - 1] = 0.0;
														for (reverseIndex = position; reverseIndex <= boundary; reverseIndex++)
														{
															varIndex = this.FISOR[reverseIndex - 1];
															X[colIndex - 1] += Cov[colIndex - 1][varIndex - 1] * gradient[varIndex - 1];
														}
													}
													// Turns the normalized sensitivities into
													// standard-normal coordinates scaled by the group's
													// beta.
													U[colIndex - 1] = -U[colIndex - 1] * betaFactor;
													X[colIndex - 1] = means[colIndex - 1] - lambda * X[colIndex - 1];
													delta = X[colIndex - 1] - previous;
													// delta is measured before relaxation, so
													// convergence uses the full step.
													X[colIndex - 1] = (1.0 - relaxation) * previous + relaxation * X[colIndex - 1];
													// Back from log space to the original variable.
													if (IV[colIndex - 1] == 3 || IV[colIndex - 1] == 10)
													{
														X[colIndex - 1] = Math.Exp(Convert.ToDouble(X[colIndex - 1])) + Vp[2][colIndex - 1];
													}
													// Steps of variables with stdev above 1 are measured
													// in stdevs.
													if (stdevs[colIndex - 1] > 1.0)
													{
														delta /= stdevs[colIndex - 1];
													}
													stepNorm += delta * delta;
												}
												previous = betaFactor;
												betaFactor = 0.0;
												if (partialVariances[position - 1] > 1.19E-15)
												{
													// FSZA[boundary] is the next group's variance, so
													// betaFactor rescales to that group.
													betaFactor = previous * Math.Sqrt(Convert.ToDouble(this.FSZA[boundary] / partialVariances[position - 1]));
												}
												position = boundary;
											}
										}
										while (!done);
										// Root of the summed squared steps divided by NM, compared
										// with 0.01 below.
										stepNorm = Math.Sqrt(stepNorm) / NM;
									}
								}
							}
							// The first iteration always fills the snapshot; later ones replace it
							// only with a smaller |relativeZ|.
							if (iteration == 1)
							{
								this.FZMinimumFound = relativeZ;
								this.CopyMinimalResults(Beta, U, X);
							}
							else if (Math.Abs(this.FZMinimumFound) > Math.Abs(relativeZ))
							{
								this.FZMinimumFound = relativeZ;
								this.CopyMinimalResults(Beta, U, X);
							}
							// After a failure relativeZ keeps its last value, and the loop ends
							// anyway.
							if (iteration > 1 && Math.Abs(relativeZ) > Math.Abs(previousRelativeZ))
							{
								relaxation /= relaxationFactor;
							}
							else
							{
								relaxation = relaxation * 0.7 * relaxationFactor;
								relaxation = Math.Min(relaxation, 2.0);
							}
							previousRelativeZ = relativeZ;
						}
						while (!failed && iteration < Izs && (!(relativeZ <= 0.0001) || !(stepNorm <= 0.01)));
						if (!failed)
						{
							// Re-evaluates at the final X; reaching Izs without an error turns
							// into code 300000 in Foutafhandeling.
							this.GG(NM, X, theta, ref ierror, ref zValue);
							if (ierror > 0 || iteration >= Izs)
							{
								this.Foutafhandeling(correlated, NM, IV, Sx, Ex, stdevs, ref Cov, NC, iteration, Izs, ref ierror);
							}
						}
						// zes is written whenever the loop ran, also after a failure.
						zes[0] = this.FZ[0];
						zes[1] = this.FEZA[0];
						zes[2] = Math.Sqrt(Convert.ToDouble(this.FSZA[0]));
					}
				}
			}
			this.FreeLocalArrays();
			means = null;
			stdevs = null;
			gradient = null;
			partialMeans = null;
			partialVariances = null;
		}
		/// <summary>
		/// Returns the standard normal CDF Φ(Argm): beyond |x| = 2.6 a 15-term tail continued
		/// fraction, otherwise a continued fraction for the central part; 2.506628274631 is √(2π).
		/// </summary>
		public double NormalDistribution(double Argm)
		{
			double result;
			double fraction = 0.0;
			double squared = Argm * Argm;
			double absolute = Math.Abs(Argm);
			int term = 15;
			// With 15 terms this starts at +1 and alternates in the central branch.
			int sign = 2 * (term % 2) - 1;
			if (absolute > 2.6)
			{
				do
				{
					fraction = (term / (absolute + fraction));
					term--;
				}
				while (term != 0);
				fraction = Math.Exp(-squared / 2.0) / 2.506628274631 / (absolute + fraction);
				if (Argm > 0.0)
				{
					fraction = 1.0 - fraction;
				}
			}
			else
			{
				do
				{
					fraction = squared / (2.0 + (1.0 + sign * fraction) / term);
					term--;
					sign = -sign;
				}
				while (term != 0);
				fraction = 0.5 + Math.Exp(-squared / 2.0) / 2.506628274631 * Argm / (1.0 - fraction);
			}
			result = fraction;
			return result;
		}
		/// <summary>
		/// Mean and stdev of N(AMU, ZIGMA) restricted to values above A: mean = μ + σφ(z)/Q and
		/// E[X²] = μ² + σ² + σ(A+μ)φ(z)/Q with Q = P(X &gt; A).
		/// </summary>
		public void KNOT(ref double Average, ref double Stdv, double AMU, double ZIGMA, double A)
		{
			int komp = 0;
			double density = 0.0;
			double probability = 0.0;
			double tail = 0.0;
			double exponent = 0.0;
			double mean = 0.0;
			double secondMoment = 0.0;
			this.YNORM(A, AMU, ZIGMA, ref density, ref probability, ref komp);
			// YNORM returns the smaller tail, so Q is FV directly when A is above the mean and its
			// complement otherwise.
			if (komp == 1)
			{
				tail = probability;
			}
			else
			{
				tail = 1.0 - probability;
			}
			exponent = Math.Exp(-0.5 * (A - AMU) * (A - AMU) / (ZIGMA * ZIGMA));
			// Flooring Q avoids division by zero when A lies far in the upper tail.
			if (Math.Abs(tail) < 1E-10)
			{
				tail = 1E-10;
			}
			mean = (ZIGMA * exponent / Math.Sqrt(6.2831853071795862) + AMU * tail) / tail;
			secondMoment = (ZIGMA * (A + AMU) / Math.Sqrt(6.2831853071795862) * exponent + (ZIGMA * ZIGMA + AMU * AMU) * tail) / tail;
			Average = mean;
			Stdv = Math.Sqrt(secondMoment - mean * mean);
		}
		public void MonteCarlo(int Nm, double[] Cov, double[] Ex, double[] Sx, ref double[] X, ref double[] U, ref double[] zes, int[] IV, ref double Beta, ref Stream lferr)
		{
		}
		/// <summary>
		/// FZ, FEZA, FSZA and FIUG get NM+1 slots for the sentinel; all arrays start zeroed.
		/// </summary>
		protected void InitLocalArrays(int NM)
		{
			this.FIH = new int[NM];
			this.FZ = new double[NM + 1];
			this.FEZA = new double[NM + 1];
			this.FSZA = new double[NM + 1];
			this.FRZR = new double[NM];
			this.FEIVAL = new double[NM];
			this.FABLZ = new double[NM];
			this.FISOR = new int[NM];
			this.FIUG = new int[NM + 1];
		}
		protected void FreeLocalArrays()
		{
			this.FIH = null;
			this.FZ = null;
			this.FEZA = null;
			this.FSZA = null;
			this.FRZR = null;
			this.FEIVAL = null;
			this.FABLZ = null;
			this.FISOR = null;
			this.FIUG = null;
		}
		/// <summary>
		/// Copies into new arrays because FORM4 keeps changing X and U after the snapshot.
		/// </summary>
		protected void CopyMinimalResults(double ABeta, double[] AU, double[] AX)
		{
			this.FMinBeta = ABeta;
			int length = AX.Length;
			this.FMinEX = new double[length];
			this.FMinU = new double[length];
			for (int i = 0; i < length; i++)
			{
				this.MinEX[i] = AX[i];
				this.MinU[i] = AU[i];
			}
		}
		/// <summary>
		/// Restores Cov to correlation form (YTYZUX) when correlated, so the caller gets its matrix
		/// back. Codes: iteration limit with no error gives 300000; codes below 1000 become 200000
		/// + code (e.g. 5 → 200005); larger codes are kept.
		/// </summary>
		protected void Foutafhandeling(int IRO, int nm, int[] IV, double[] SX, double[] EXA, double[] SXA, ref double[][] COV, int NC, int iz, int izs, ref int Ierror)
		{
			if (IRO > 0)
			{
				this.YTYZUX(nm, IV, SX, EXA, SXA, ref COV, NC);
			}
			if (iz >= izs || Ierror != 0)
			{
				if (Ierror == 0)
				{
					Ierror = 300000;
					return;
				}
				if (Ierror < 1000)
				{
					Ierror = 200000 + Ierror;
				}
			}
		}
		/// <summary>
		/// Γ(ZZ) by reducing the argument into [1, 2) with Γ(x+1) = xΓ(x) and a polynomial in x −
		/// 1. Example: 3.5 → factor 2.5 × 1.5 = 3.75, polynomial at 0.5 ≈ 0.886, result ≈ 3.32.
		/// </summary>
		protected double Gamma(double ZZ)
		{
			double factor = 1.0;
			double argument = ZZ;
			while (argument >= 2.0)
			{
				argument -= 1.0;
				factor *= argument;
			}
			// Raises arguments below 1 by a single step only.
			if (argument < 1.0)
			{
				factor /= argument;
				argument += 1.0;
			}
			double offset = argument - 1.0;
			double series = (((((((0.035868343 * offset - 0.193527818) * offset + 0.482199394) * offset - 0.756704078) * offset + 0.918206857) * offset - 0.897056937) * offset + 0.988205891) * offset - 0.577191652) * offset + 1.0;
			return factor * series;
		}
		/// <summary>
		/// Cyclic Jacobi eigen decomposition of symmetric A; only the upper triangle is read and
		/// rotated to zero, the diagonal and lower triangle stay as given. EW gets the eigenvalues
		/// unsorted, EV (if IVEC ≠ 0) the eigenvectors as columns, IROT the rotation count; B and Z
		/// are scratch of length N.
		/// </summary>
		protected void Yacobi(int IVEC, int N, ref double[][] A, int NA, ref double[] EW, int NEW, ref double[][] EV, int NEV, ref int IROT, ref int IERror, ref double[] B, ref double[] Z)
		{
			IERror = 0;
			// Error 1 and nothing done when A or EW is smaller than N.
			if (N > NA || N > NEW)
			{
				IERror = 1;
				return;
			}
			if (IVEC != 0)
			{
				if (N > NEV)
				{
					IERror = 1;
				}
				else
				{
					// EV starts as the identity so that rotations accumulate into it.
					EV[0][0] = 1.0;
					for (int i = 2; i <= N; i++)
					{
						int previous = i - 1;
						for (int j = 1; j <= previous; j++)
						{
							EV[i - 1][j - 1] = 0.0;
							EV[j - 1][i - 1] = 0.0;
						}
						EV[i - 1][i - 1] = 1.0;
					}
				}
			}
			if (IERror == 0)
			{
				// B holds the diagonal at the start of a sweep and Z the sum of changes within it,
				// which limits rounding build-up.
				for (int i = 1; i <= N; i++)
				{
					B[i - 1] = A[i - 1][i - 1];
					EW[i - 1] = B[i - 1];
					Z[i - 1] = 0.0;
				}
				IROT = 0;
				int sweep;
				// At most 50 sweeps; there is no error code for reaching the limit.
				for (sweep = 0; sweep < 50; sweep++)
				{
					double offDiagonalSum = 0.0;
					int last = N - 1;
					for (int i = 1; i <= last; i++)
					{
						int next = i + 1;
						for (int j = next; j <= N; j++)
						{
							offDiagonalSum += Math.Abs(A[i - 1][j - 1]);
						}
					}
					// Converged when the absolute sum of upper off-diagonal entries is negligible.
					if (offDiagonalSum < 7.94E-37)
					{
						break;
					}
					double threshold = 0.0;
					// The first three sweeps rotate only entries above 0.2·sum/N²; later sweeps
					// rotate every nonzero one.
					if (sweep < 3)
					{
						threshold = 0.2 * offDiagonalSum / (N * N);
					}
					for (int i = 1; i <= last; i++)
					{
						int next = i + 1;
						for (int j = next; j <= N; j++)
						{
							double scaled = 100.0 * Math.Abs(A[i - 1][j - 1]);
							// From sweep 4 on, an entry that no longer changes either diagonal
							// value in floating point is set to zero without a rotation.
							if (sweep >= 4 && Math.Abs(EW[i - 1]) + scaled == Math.Abs(EW[i - 1]) && Math.Abs(EW[j - 1]) + scaled == Math.Abs(EW[j - 1]))
							{
								A[i - 1][j - 1] = 0.0;
							}
							else if (Math.Abs(A[i - 1][j - 1]) > threshold)
							{
								double difference = EW[j - 1] - EW[i - 1];
								double tangent;
								// For an entry tiny against the diagonal difference, tan ≈
								// a/difference avoids overflow in theta².
								if (Math.Abs(difference) + scaled == Math.Abs(difference))
								{
									tangent = A[i - 1][j - 1] / difference;
								}
								else
								{
									double theta = 0.5 * difference / A[i - 1][j - 1];
									// Smaller root of t² + 2θt − 1 = 0, giving a rotation angle of
									// at most 45°.
									tangent = 1.0 / (Math.Abs(theta) + Math.Sqrt(1.0 + theta * theta));
									if (theta < 0.0)
									{
										tangent = -tangent;
									}
								}
								double cosine = 1.0 / Math.Sqrt(1.0 + tangent * tangent);
								double sine = tangent * cosine;
								double tau = sine / (1.0 + cosine);
								difference = tangent * A[i - 1][j - 1];
								Z[i - 1] = Z[i - 1] - difference;
								Z[j - 1] = Z[j - 1] + difference;
								EW[i - 1] = EW[i - 1] - difference;
								EW[j - 1] = EW[j - 1] + difference;
								A[i - 1][j - 1] = 0.0;
								int before = i - 1;
								// The three loops cover k < i, i < k < j and k > j, touching only
								// upper-triangle positions.
								if (before >= 1)
								{
									for (int k = 1; k <= before; k++)
									{
										scaled = A[k - 1][i - 1];
										difference = A[k - 1][j - 1];
										A[k - 1][i - 1] = scaled - sine * (difference + scaled * tau);
										A[k - 1][j - 1] = difference + sine * (scaled - difference * tau);
									}
								}
								int between = j - 1;
								if (between >= next)
								{
									for (int k = next; k <= between; k++)
									{
										scaled = A[i - 1][k - 1];
										difference = A[k - 1][j - 1];
										A[i - 1][k - 1] = scaled - sine * (difference + scaled * tau);
										A[k - 1][j - 1] = difference + sine * (scaled - difference * tau);
									}
								}
								int after = j + 1;
								if (N >= after)
								{
									for (int k = after; k <= N; k++)
									{
										scaled = A[i - 1][k - 1];
										difference = A[j - 1][k - 1];
										A[i - 1][k - 1] = scaled - sine * (difference + scaled * tau);
										A[j - 1][k - 1] = difference + sine * (scaled - difference * tau);
									}
								}
								if (IVEC != 0)
								{
									for (int k = 1; k <= N; k++)
									{
										scaled = EV[k - 1][i - 1];
										difference = EV[k - 1][j - 1];
										EV[k - 1][i - 1] = scaled - sine * (difference + scaled * tau);
										EV[k - 1][j - 1] = difference + sine * (scaled - difference * tau);
									}
								}
								IROT++;
							}
						}
					}
					for (int i = 1; i <= N; i++)
					{
						B[i - 1] += Z[i - 1];
						EW[i - 1] = B[i - 1];
						Z[i - 1] = 0.0;
					}
				}
			}
		}
		/// <summary>
		/// Y = Aᵀ·X over the first min(NA, NX, NY) entries.
		/// </summary>
		protected void Yatmuv(ref double[][] A, double[] X, double[] Y, int NA, int NX, int NY)
		{
			int count = NA;
			if (NX < count)
			{
				count = NX;
			}
			if (NY < count)
			{
				count = NY;
			}
			for (int i = 1; i <= count; i++)
			{
				Y[i - 1] = 0.0;
				for (int j = 1; j <= count; j++)
				{
					Y[i - 1] += A[j - 1][i - 1] * X[j - 1];
				}
			}
		}
		/// <summary>
		/// Forms a base probability b from FVI, P and KOMPI, picking the form by IT and the sign of
		/// X, raises it to the power RN, and returns FD by the chain rule RN·b^RN/b·P·FDI. KOMP
		/// marks whether FV is the complement.
		/// </summary>
		protected void YBINEX(int IT, double X, double RN, double P, double FDI, double FVI, int KOMPI, ref double FD, ref double FV, ref int KOMP)
		{
			FD = 0.0;
			FV = 0.0;
			KOMP = 0;
			double scaled = P * FVI;
			double baseValue;
			if (IT == 1)
			{
				if (X < 0.0)
				{
					if (KOMPI == 1)
					{
						baseValue = P - scaled;
					}
					else
					{
						baseValue = scaled;
					}
				}
				else if (KOMPI == 1)
				{
					baseValue = 1.0 - scaled;
				}
				else
				{
					baseValue = 1.0 - P + scaled;
				}
			}
			else
			{
				KOMP = 1;
				if (X < 0.0)
				{
					if (KOMPI == 1)
					{
						baseValue = 1.0 - P + scaled;
					}
					else
					{
						baseValue = 1.0 - scaled;
					}
				}
				else if (KOMPI == 1)
				{
					baseValue = scaled;
				}
				else
				{
					baseValue = P - scaled;
				}
			}
			if (baseValue != 0.0)
			{
				baseValue = RN * Math.Log(baseValue);
				// When RN·ln b ≤ −0.1 the power itself is small enough to return; values below
				// −83.1 leave FV at 0.
				if (baseValue <= -0.1)
				{
					if (baseValue > -83.1)
					{
						FV = Math.Exp(baseValue);
					}
				}
				else if (IT == 1)
				{
					KOMP = 1;
					if (KOMPI == 1)
					{
						if (X < 0.0)
						{
							double series = this.YNPOT(RN, -FVI);
							baseValue = RN * Math.Log(P);
							double power = 0.0;
							if (baseValue > -83.1)
							{
								power = Math.Exp(baseValue);
							}
							if (power >= 0.9)
							{
								FV = 1.0 - power + power * series;
							}
							else
							{
								KOMP = 0;
								FV = power - power * series;
							}
						}
						else
						{
							FV = -this.YNPOT(RN, -scaled);
						}
					}
					else
					{
						FV = -this.YREIHE(baseValue);
					}
				}
				else
				{
					KOMP = 0;
					if (KOMPI == 0)
					{
						if (X >= 0.0)
						{
							double series = -this.YNPOT(RN, -FVI);
							baseValue = RN * Math.Log(P);
							double power = 0.0;
							if (baseValue > -83.1)
							{
								power = Math.Exp(baseValue);
							}
							if (power >= 0.9)
							{
								FV = 1.0 - power + power * series;
							}
							else
							{
								KOMP = 0;
								FV = power - power * series;
							}
						}
						else
						{
							FV = -this.YNPOT(RN, -scaled);
						}
					}
					else
					{
						FV = -this.YREIHE(baseValue);
					}
				}
			}
			FD = FDI * P * RN;
			double factor = FV;
			double caseSum = IT + KOMP;
			// The density needs b^RN itself, so FV is complemented back when it holds the other
			// tail.
			if (caseSum == 2.0)
			{
				factor = 1.0 - factor;
			}
			FD *= factor;
			if (FD != 0.0)
			{
				caseSum = IT + KOMPI;
				factor = P * FVI;
				if (caseSum == 2.0)
				{
					double upper = 1.0;
					if (IT == 1 && X < 0.0 || (IT == 2 && X >= 0.0))
					{
						upper = P;
					}
					factor = upper - factor;
				}
				else if ((caseSum != 1.0 || !(X < 0.0)) && (caseSum != 3.0 || !(X >= 0.0)))
				{
					factor = 1.0 - P + factor;
				}
				FD /= factor;
			}
		}
		/// <summary>
		/// Chi-square with RN degrees of freedom at X0: FD from the log density, FV from the series
		/// of the lower incomplete gamma; FV ≥ 0.9 is replaced by its complement with KOMP = 1.
		/// Negative X0 or RN ≤ 0 give zeros, and X0 = 0 gives FD = 0.5 only for RN = 2.
		/// </summary>
		protected void YCHI2(double X0, double RN, ref double FD, ref double FV, ref int KOMP)
		{
			KOMP = 0;
			FD = 0.0;
			FV = 0.0;
			if (RN > 0.0 && X0 >= 0.0)
			{
				if (X0 <= 0.0)
				{
					if (Math.Abs(RN - 2.0) < 2.96E-09)
					{
						FD = 0.5;
						return;
					}
				}
				else
				{
					double half = X0 / 2.0;
					double halfDegrees = RN / 2.0;
					double logGamma = Math.Log(this.Gamma(halfDegrees));
					double logDensity = (halfDegrees - 1.0) * Math.Log(half) - half - logGamma;
					double ratio = X0 / RN;
					double logRatio = Math.Log(ratio);
					double logSum = logDensity + logRatio;
					FD = 0.0;
					if (logDensity > -83.1)
					{
						FD = Math.Exp(logDensity) / 2.0;
					}
					double term = 1.0;
					double sum = 0.0;
					double divisor = RN;
					double previousSum;
					// Adds terms X0^n/((RN+2)(RN+4)…) until the sum stops changing in floating
					// point.
					do
					{
						previousSum = sum;
						divisor += 2.0;
						term = X0 * term / divisor;
						sum += term;
					}
					while (previousSum != sum);
					double factor = 0.0;
					if (logSum > -83.1)
					{
						factor = Math.Exp(logSum);
					}
					double probability = (1.0 + sum) * factor;
					if (probability >= 0.9)
					{
						probability = 1.0 - probability;
						KOMP = 1;
					}
					FV = probability;
				}
			}
		}
		/// <summary>
		/// Iterates design point and BETA for a linear function C0 + Σ C·x with equivalent normals
		/// at each X. Stops when BETA changes by ≤ 1E-4 (relative above |BETA| = 1) and the step
		/// norm ≤ 0.01, or after 20 iterations with error 100000. The local arrays hold 100
		/// entries, so N cannot exceed 100.
		/// </summary>
		protected void YCONV(int N, int[] IV, double[] EX, double[] SX, double[][] VP, ref double[] X, double C0, double[] C, ref double BETA, ref double[] ZES, ref int IERror)
		{
			int iteration = 0;
			int maxIterations = 20;
			double[] means = new double[100];
			double[] stdevs = new double[100];
			double dummyFd = 0.0;
			double dummyFv = 0.0;
			double stepNorm = 0.0;
			double delta = 0.0;
			double sum = 0.0;
			double sigma = 0.0;
			double betaChange = 0.0;
			IERror = 0;
			iteration = 0;
			BETA = 0.0;
			for (int i = 1; i <= N; i++)
			{
				this.YPARB(N, i, IV[i - 1], EX[i - 1], SX[i - 1], ref VP);
			}
			do
			{
				iteration++;
				double previousBeta = BETA;
				sigma = 0.0;
				sum = 0.0;
				int index;
				for (index = 1; index <= N; index++)
				{
					this.YPARTR(N, index, IV[index - 1], X[index - 1], VP, ref means[index - 1], ref stdevs[index - 1], ref dummyFd, ref dummyFv);
					sum += C[index - 1] * means[index - 1];
					sigma += Math.Pow(C[index - 1] * stdevs[index - 1], 2.0);
				}
				sigma = Math.Sqrt(sigma);
				// Equals (C0 + Σ C·μ)/σ.
				BETA = -(-C0 - sum) / sigma;
				stepNorm = 0.0;
				for (index = 1; index <= N; index++)
				{
					delta = X[index - 1];
					X[index - 1] = means[index - 1] - C[index - 1] * Math.Pow(stdevs[index - 1], 2.0) * BETA / sigma;
					delta = X[index - 1] - delta;
					if (stdevs[index - 1] > 1.0)
					{
						delta /= stdevs[index - 1];
					}
					stepNorm += delta * delta;
				}
				stepNorm = Math.Sqrt(stepNorm) / N;
				betaChange = Math.Abs(BETA - previousBeta);
				double absoluteBeta = Math.Abs(BETA);
				if (absoluteBeta > 1.0)
				{
					betaChange /= absoluteBeta;
				}
			}
			while (iteration < maxIterations && (!(betaChange <= 0.0001) || !(stepNorm <= 0.01)));
			// Only entries 1 to 3 are written; entry 0 is left as passed.
			ZES[1] = C0;
			ZES[2] = sum;
			ZES[3] = sigma;
			if (iteration >= maxIterations)
			{
				IERror = 100000;
			}
		}
		/// <summary>
		/// Exponential with location A and rate RL: within 1/RL of A, FV is the lower tail 1 −
		/// e^{−RL·(x−A)} via the series; further out it is the upper tail with KOMP = 1. Below A
		/// all outputs are 0.
		/// </summary>
		protected void YEXPO(double X, double A, double RL, ref double FD, ref double FV, ref int KOMP)
		{
			KOMP = 0;
			FD = 0.0;
			FV = 0.0;
			double shifted = X - A;
			if (shifted >= 0.0)
			{
				double exponent = -shifted * RL;
				FD = RL * Math.Exp(exponent);
				if (shifted > 0.0)
				{
					if (shifted < 1.0 / RL)
					{
						FV = -this.YREIHE(exponent);
						return;
					}
					FV = Math.Exp(exponent);
					KOMP = 1;
				}
			}
		}
		/// <summary>
		/// Types are extension·100 + base type. 302/303/310 and 402/403/410 go to YGAMAX/YGAMIN
		/// with AG from VP[6], other base types to their distribution, then extensions 100–500
		/// apply YBINEX (RN = VP[6], P = VP[7]) and higher ones YPFEX.
		/// </summary>
		protected void YFDFV(int N, int I, int IV, double X0, double[][] VP, ref double FD, ref double FV, ref int KOMP)
		{
			bool handled = false;
			KOMP = 0;
			if (IV == 302 || IV == 303 || IV == 310)
			{
				this.YGAMAX(X0, VP[0][I - 1], VP[1][I - 1], VP[2][I - 1], VP[6][I - 1], IV, ref FD, ref FV, ref KOMP);
				handled = true;
			}
			if (!handled)
			{
				if (IV == 402 || IV == 403 || IV == 410)
				{
					this.YGAMIN(X0, VP[0][I - 1], VP[1][I - 1], VP[2][I - 1], VP[6][I - 1], IV, ref FD, ref FV, ref KOMP);
					handled = true;
				}
			}
			if (!handled)
			{
				int baseType = IV - Convert.ToInt32(IV / 100) * 100;
				switch (baseType)
				{
				case 96:
					this.YV96(X0, VP[0][I - 1], VP[1][I - 1], VP[2][I - 1], VP[3][I - 1], ref FD, ref FV, ref KOMP);
					break;
				case 1:
					this.YUNI(X0, VP[0][I - 1], VP[1][I - 1], ref FD, ref FV, ref KOMP);
					break;
				case 2:
					this.YNORM(X0, VP[0][I - 1], VP[1][I - 1], ref FD, ref FV, ref KOMP);
					break;
				case 3:
					// Base type 3 always uses a zero shift, overwriting VP[2]; type 10 keeps the
					// shift.
					VP[2][I - 1] = 0.0;
					this.YLNORM(X0, VP[0][I - 1], VP[1][I - 1], VP[2][I - 1], ref FD, ref FV, ref KOMP);
					break;
				case 4:
					this.YEXPO(X0, VP[0][I - 1], VP[1][I - 1], ref FD, ref FV, ref KOMP);
					break;
				case 5:
					this.YGAMVD(X0, VP[0][I - 1], VP[1][I - 1], ref FD, ref FV, ref KOMP);
					break;
				case 6:
					// Resetting the local IV to 2 also skips the extension step below for this
					// base type.
					IV = 2;
					this.YNORM(X0, VP[0][I - 1], VP[1][I - 1], ref FD, ref FV, ref KOMP);
					break;
				case 7:
					this.YGUMB(X0, VP[0][I - 1], VP[1][I - 1], ref FD, ref FV, ref KOMP);
					break;
				case 8:
					this.YFRECH(X0, VP[0][I - 1], VP[1][I - 1], VP[2][I - 1], ref FD, ref FV, ref KOMP);
					break;
				case 9:
					this.YWEIB(X0, VP[0][I - 1], VP[1][I - 1], VP[2][I - 1], ref FD, ref FV, ref KOMP);
					break;
				case 10:
					this.YLNORM(X0, VP[0][I - 1], VP[1][I - 1], VP[2][I - 1], ref FD, ref FV, ref KOMP);
					break;
				}
				if (IV >= 100)
				{
					double fdi = FD;
					double fvi = FV;
					int kompi = KOMP;
					int it = 1;
					// Extensions up to 200 use IT = 1 and 201–500 use IT = 2; above 600 YPFEX uses
					// IT = 2.
					if (IV <= 500)
					{
						if (IV > 200)
						{
							it = 2;
						}
						this.YBINEX(it, X0, VP[6][I - 1], VP[7][I - 1], fdi, fvi, kompi, ref FD, ref FV, ref KOMP);
						return;
					}
					if (IV > 600)
					{
						it = 2;
					}
					this.YPFEX(it, VP[6][I - 1], fdi, fvi, kompi, ref FD, ref FV, ref KOMP);
				}
			}
		}
		/// <summary>
		/// Fréchet with scale U, shape RK and lower bound EPS: F = exp(−((U−EPS)/(X−EPS))^RK);
		/// above U FV is the upper tail from the series with KOMP = 1. At or below EPS, or with the
		/// power above 83.1, all outputs are 0.
		/// </summary>
		protected void YFRECH(double X, double U, double RK, double EPS, ref double FD, ref double FV, ref int KOMP)
		{
			KOMP = 0;
			FD = 0.0;
			FV = 0.0;
			double shifted = X - EPS;
			double shiftedScale = U - EPS;
			if (shifted > 0.0)
			{
				double power = Math.Pow(shiftedScale / shifted, RK);
				if (power <= 83.1)
				{
					FV = Math.Exp(-power);
					FD = RK * power * FV / shifted;
					if (X > U)
					{
						KOMP = 1;
						FV = -this.YREIHE(-power);
					}
				}
			}
		}
		/// <summary>
		/// Normal (base type ≤ 2) or shifted lognormal base with lower-tail p; FV = p·exp(−AG·φ/p),
		/// and FD is built from the density, this factor and AG, divided by SX or (X − TAU)·SX.
		/// </summary>
		protected void YGAMAX(double X, double EX, double SX, double TAU, double AG, int IV, ref double FD, ref double FV, ref int KOMP)
		{
			KOMP = 0;
			int baseType = IV - Convert.ToInt32(IV / 100) * 100;
			double standardized;
			double scale;
			if (baseType <= 2)
			{
				standardized = (X - EX) / SX;
				scale = SX;
			}
			else
			{
				double shifted = X - TAU;
				standardized = Math.Log(shifted / EX) / SX;
				scale = shifted * SX;
			}
			double density = 0.0;
			double tail = 0.0;
			this.YNORM(standardized, 0.0, 1.0, ref density, ref tail, ref KOMP);
			double probability = tail;
			if (KOMP != 0)
			{
				standardized = -standardized;
				probability = 1.0 - probability;
			}
			double ratio = density / probability;
			double exponent = -AG * ratio;
			double factor = Math.Exp(exponent);
			FD = factor * density * (1.0 + AG * (standardized + ratio)) / scale;
			FV = factor * probability;
			// Above the center the complement 1 − factor·p is returned when it is the smaller
			// tail; if FV is at most 0.5, KOMP is cleared and FV stays the lower value.
			if (KOMP != 0)
			{
				if (FV <= 0.5)
				{
					KOMP = 0;
					return;
				}
				tail = factor * tail;
				FV = tail - this.YREIHE(exponent);
			}
		}
		/// <summary>
		/// Mirrors the argument ((EX − X)/SX or ln(EX/(X−TAU))/SX), evaluates YGAMAX on a standard
		/// normal, rescales FD for the chain rule and flips KOMP, since a decreasing argument swaps
		/// the tails.
		/// </summary>
		protected void YGAMIN(double X, double EX, double SX, double TAU, double AG, int IV, ref double FD, ref double FV, ref int KOMP)
		{
			int baseType = IV - Convert.ToInt32(IV / 100) * 100;
			double standardized;
			double shifted;
			if (baseType <= 2)
			{
				standardized = (EX - X) / SX;
				shifted = 0.0;
			}
			else
			{
				shifted = X - TAU;
				standardized = Math.Log(EX / shifted) / SX;
			}
			this.YGAMAX(standardized, 0.0, 1.0, 0.0, AG, 2, ref FD, ref FV, ref KOMP);
			FD /= SX;
			if (baseType > 2)
			{
				FD /= shifted;
			}
			KOMP = 1 - KOMP;
		}
		/// <summary>
		/// Gamma with shape RK and rate RL through chi-square with 2·RK degrees of freedom at
		/// 2·RL·X0; FD is multiplied by 2·RL for the change of variable.
		/// </summary>
		protected void YGAMVD(double X0, double RK, double RL, ref double FD, ref double FV, ref int KOMP)
		{
			KOMP = 0;
			FD = 0.0;
			FV = 0.0;
			if (X0 >= 0.0)
			{
				double x = 2.0 * X0 * RL;
				double n = 2.0 * RK;
				this.YCHI2(x, n, ref FD, ref FV, ref KOMP);
				FD = 2.0 * FD * RL;
			}
		}
		/// <summary>
		/// Finite differences of GG. IGGS ≤ 0 differentiates with respect to THETA into ABLT. IGGS
		/// ≥ 1 fills ABL with the gradient and HX with step sizes, and any IGGS other than 1 also
		/// fills the upper triangle of ABL2 with second differences. Steps are 0.0009 ×
		/// max(|value|, floor) toward the sign of the previous derivative; e.g. x = 2 gives step
		/// 0.0018.
		/// </summary>
		protected void YGGS(int N, double[] X, int[] IV, ref double THETA, int IGGS, double FX, double[] HX, ref double ABLT, ref double[] ABL, ref double[][] ABL2, int NA, ref int IERror)
		{
			double relativeStep = 0.0009;
			double saved = 0.0;
			double savedOther = 0.0;
			double difference = 0.0;
			double value = 0.0;
			bool failed = false;
			failed = false;
			IERror = 0;
			if (IGGS <= 0)
			{
				saved = Math.Abs(THETA);
				if (saved < 1.0)
				{
					saved = 1.0;
				}
				double increment = saved * relativeStep;
				saved = THETA;
				if (ABLT < 0.0)
				{
					increment = -increment;
				}
				THETA += increment;
				this.GG(N, X, THETA, ref IERror, ref value);
				if (IERror == 0)
				{
					// Using the step actually stored removes rounding in x + increment from the
					// quotient.
					increment = THETA - saved;
					difference = value - FX;
					THETA = saved;
					if (Math.Abs(difference) <= 9.26E-13)
					{
						ABLT = 0.0;
						return;
					}
					if (Math.Abs(increment) <= 9.26E-13)
					{
						// A step too small to divide by yields a ±1.2E9 slope with the sign of
						// step × difference.
						ABLT = 1200000000.0 * this.signUnit(increment) * this.signUnit(difference);
						return;
					}
					ABLT = difference / increment;
					return;
				}
			}
			else
			{
				for (int i = 1; i <= N; i++)
				{
					// Type 0 variables get zero derivatives and are never perturbed.
					if (IV[i - 1] == 0)
					{
						ABL[i - 1] = 0.0;
						if (IGGS != 1)
						{
							for (int j = 1; j <= i; j++)
							{
								ABL2[j - 1][i - 1] = 0.0;
							}
						}
					}
				}
				for (int i = 1; i <= N; i++)
				{
					if (IV[i - 1] != 0)
					{
						saved = Math.Abs(X[i - 1]);
						if (saved < 0.01)
						{
							saved = 0.01;
						}
						double increment = saved * relativeStep;
						saved = X[i - 1];
						if (ABL[i - 1] < 0.0)
						{
							increment = -increment;
						}
						X[i - 1] += increment;
						// ABL[i] temporarily holds the function value at x + h; it is turned into
						// a slope at the end.
						this.GG(N, X, THETA, ref IERror, ref ABL[i - 1]);
						if (IERror > 0)
						{
							failed = true;
						}
						if (!failed)
						{
							increment = X[i - 1] - saved;
							X[i - 1] = saved;
							HX[i - 1] = increment;
						}
					}
				}
				if (!failed && IGGS != 1)
				{
					for (int i = 1; i <= N; i++)
					{
						if (IV[i - 1] != 0)
						{
							saved = X[i - 1];
							// X[i] stays shifted while each earlier X[j] is shifted too, giving
							// f(x+hi+hj) in ABL2[j][i].
							X[i - 1] += HX[i - 1];
							int previousCount = i - 1;
							if (previousCount != 0)
							{
								for (int j = 1; j <= previousCount; j++)
								{
									if (IV[j - 1] != 0)
									{
										savedOther = X[j - 1];
										X[j - 1] += HX[j - 1];
										this.GG(N, X, THETA, ref IERror, ref ABL2[j - 1][i - 1]);
										if (IERror > 0)
										{
											failed = true;
										}
										if (!failed)
										{
											X[j - 1] = savedOther;
										}
									}
								}
								if (!failed)
								{
									X[i - 1] = saved - HX[i - 1];
									this.GG(N, X, THETA, ref IERror, ref ABL2[i - 1][i - 1]);
									if (IERror > 0)
									{
										failed = true;
									}
									X[i - 1] = saved;
								}
							}
						}
					}
					if (!failed)
					{
						for (int i = 1; i <= N; i++)
						{
							if (IV[i - 1] != 0)
							{
								int previousCount = i - 1;
								if (previousCount != 0)
								{
									for (int j = 1; j <= previousCount; j++)
									{
										if (IV[j - 1] != 0)
										{
											// Mixed second difference (f(x+hi+hj) − f(x+hi) −
											// f(x+hj) + f)/(hi·hj).
											ABL2[j - 1][i - 1] = (ABL2[j - 1][i - 1] - ABL[i - 1] - ABL[j - 1] + FX) / (HX[i - 1] * HX[j - 1]);
										}
									}
								}
								// Diagonal combines f(x−h), f(x+h) and f(x).
								ABL2[i - 1][i - 1] = (ABL2[i - 1][i - 1] + ABL[i - 1] - 2.0 * FX) / (HX[i - 1] * HX[i - 1]);
							}
						}
					}
				}
				if (!failed)
				{
					for (int i = 1; i <= N; i++)
					{
						if (IV[i - 1] != 0)
						{
							difference = ABL[i - 1] - FX;
							if (Math.Abs(difference) <= 9.26E-13)
							{
								ABL[i - 1] = 0.0;
							}
							else if (Math.Abs(HX[i - 1]) <= 9.26E-13)
							{
								ABL[i - 1] = 1200000000.0 * this.signUnit(HX[i - 1]) * this.signUnit(difference);
							}
							else
							{
								ABL[i - 1] = difference / HX[i - 1];
							}
						}
					}
				}
			}
		}
		/// <summary>
		/// Gumbel with mode U and scale A: at or below U, FV is the lower tail exp(−e^y) with y =
		/// −A(X−U), left at 0 once y exceeds 4.42. Above U it is the upper tail 1 − exp(−e^y) from
		/// the series with KOMP = 1.
		/// </summary>
		protected void YGUMB(double X, double U, double A, ref double FD, ref double FV, ref int KOMP)
		{
			FD = 0.0;
			FV = 0.0;
			KOMP = 0;
			double exponent = -A * (X - U);
			if (X <= U)
			{
				if (exponent <= 4.42)
				{
					double expValue = Math.Exp(exponent);
					FV = Math.Exp(-expValue);
					FD = A * Math.Exp(exponent - expValue);
					return;
				}
			}
			else
			{
				KOMP = 1;
				if (exponent >= -83.1)
				{
					double expValue = Math.Exp(exponent);
					FV = -this.YREIHE(-expValue);
					FD = A * Math.Exp(exponent - expValue);
				}
			}
		}
		/// <summary>
		/// Shifted lognormal with median ELN and log-stdev SLN: the standardized log value is
		/// folded to ≤ 0, so FV is the smaller tail and KOMP = 1 above the median. At or below TAU
		/// all outputs are 0.
		/// </summary>
		protected void YLNORM(double X0, double ELN, double SLN, double TAU, ref double FD, ref double FV, ref int KOMP)
		{
			KOMP = 0;
			FD = 0.0;
			FV = 0.0;
			double value = X0 - TAU;
			if (value > 0.0)
			{
				value /= ELN;
				if (value > 7.94E-37)
				{
					value = Math.Log(value) / SLN;
					if (value > 0.0)
					{
						KOMP = 1;
						value = -value;
					}
					FV = this.YPHIN(value);
					value = value * value / 2.0;
					if (value <= 83.1)
					{
						FD = Math.Exp(-value) / ((X0 - TAU) * SLN * 2.506628275);
					}
				}
			}
		}
		/// <summary>
		/// Inverse of YPHIN: starts from the YNINVG approximation and refines by secant steps until
		/// the relative error in P is below 7.81E-08 or two probabilities coincide; P = 0.5 gives 0
		/// and P = 0 gives −12.9.
		/// </summary>
		protected double YNINVF(double P)
		{
			double result;
			double quantile;
			if (P == 0.5)
			{
				quantile = 0.0;
			}
			else
			{
				quantile = -12.9;
				if (P != 0.0)
				{
					double step = 0.000279;
					quantile = this.YNINVG(P);
					double nextProbability = this.YPHIN(quantile + step);
					double probability = this.YPHIN(quantile);
					while (Math.Abs(probability / P - 1.0) >= 7.81E-08 && probability - nextProbability != 0.0)
					{
						step = (probability - P) * step / (nextProbability - probability);
						quantile -= step;
						nextProbability = probability;
						probability = this.YPHIN(quantile);
					}
				}
			}
			result = quantile;
			return result;
		}
		/// <summary>
		/// Rational approximation of the standard normal quantile; values at or beyond 0 or 1 are
		/// clipped to 7.94E-37, and P &lt; 0.5 gives a negative result.
		/// </summary>
		protected double YNINVG(double P)
		{
			double result;
			double value = P;
			double sign = 1.0;
			if (P > 0.5)
			{
				value = 1.0 - P;
				sign = -1.0;
			}
			if (value <= 0.0)
			{
				value = 7.94E-37;
			}
			value = Math.Sqrt(-2.0 * Math.Log(value));
			value -= ((0.010328 * value + 0.802853) * value + 2.515517) / (((0.001308 * value + 0.189269) * value + 1.432788) * value + 1.0);
			if (sign > 0.0)
			{
				value = -value;
			}
			result = value;
			return result;
		}
		/// <summary>
		/// Φ(X0) by continued fractions: 0 below −12.9, 1 above 6.85, 0.5 for |X0| &lt; 2.18E-11. A
		/// series fraction is used below 3.9, a tail fraction from 4 on, and between them a linear
		/// blend of both (|X0| = 3.95 weights each by 0.5).
		/// </summary>
		protected double YNOR1G(double X0)
		{
			bool finished = false;
			double seriesValue = 0.0;
			double result = 0.0;
			if (X0 >= -12.9)
			{
				result = 0.5;
				double absolute = Math.Abs(X0);
				if (absolute >= 2.18E-11)
				{
					result = 1.0;
					if (X0 <= 6.85)
					{
						double pi = 3.1415926536;
						double squared = absolute * absolute;
						double density = Math.Exp(-squared * 0.5) / Math.Sqrt(2.0 * pi);
						if (absolute < 4.0)
						{
							double previousNumerator = 0.0;
							double numerator = absolute;
							double previousDenominator = 1.0;
							double denominator = 1.0;
							double previousQuotient = absolute;
							int term = 2;
							int sign = -1;
							double coefficientA = sign * squared * (term - 1.0);
							double coefficientB = 2.0 * term - 1.0;
							double nextNumerator = numerator * coefficientB + previousNumerator * coefficientA;
							double nextDenominator = denominator * coefficientB + previousDenominator * coefficientA;
							double quotient = nextNumerator / nextDenominator;
							while (Math.Abs((quotient - previousQuotient) / previousQuotient) >= 2.96E-09)
							{
								previousNumerator = numerator;
								previousDenominator = denominator;
								denominator = nextDenominator;
								numerator = nextNumerator;
								previousQuotient = quotient;
								term++;
								sign = -sign;
								coefficientA = sign * squared * (term - 1.0);
								coefficientB = 2.0 * term - 1.0;
								nextNumerator = numerator * coefficientB + previousNumerator * coefficientA;
								nextDenominator = denominator * coefficientB + previousDenominator * coefficientA;
								quotient = nextNumerator / nextDenominator;
							}
							seriesValue = 0.5 - density * quotient;
							if (absolute <= 3.9)
							{
								if (X0 > 0.0)
								{
									seriesValue = 1.0 - seriesValue;
								}
								result = seriesValue;
								finished = true;
							}
						}
						if (!finished)
						{
							double previousDenominator = 1.0;
							double denominator = absolute;
							double previousNumerator = 0.0;
							double numerator = 1.0;
							double previousQuotient = 1.0 / absolute;
							double counter = 1.0;
							double nextNumerator = absolute * numerator + counter * previousNumerator;
							double nextDenominator = absolute * denominator + counter * previousDenominator;
							double quotient = nextNumerator / nextDenominator;
							while (Math.Abs((quotient - previousQuotient) / previousQuotient) >= 2.96E-09)
							{
								previousNumerator = numerator;
								previousDenominator = denominator;
								numerator = nextNumerator;
								denominator = nextDenominator;
								previousQuotient = quotient;
								counter += 1.0;
								nextNumerator = absolute * numerator + counter * previousNumerator;
								nextDenominator = absolute * denominator + counter * previousDenominator;
								quotient = nextNumerator / nextDenominator;
							}
							double tailValue = density * quotient;
							if (absolute >= 4.0)
							{
								if (X0 > 0.0)
								{
									tailValue = 1.0 - tailValue;
								}
								result = tailValue;
							}
							else
							{
								double weight = (4.0 - absolute) * 10.0;
								double blended = (1.0 - weight) * tailValue + weight * seriesValue;
								if (X0 > 0.0)
								{
									blended = 1.0 - blended;
								}
								result = blended;
							}
						}
					}
				}
			}
			return result;
		}
		/// <summary>
		/// Standard normal quantile from a rational approximation plus one correction step using
		/// NormalDistribution; arguments at or beyond 0 or 1 give ∓10000.
		/// </summary>
		protected double NormalDistrInverse(double Argm)
		{
			double result;
			double quantile = 0.0;
			if (Argm <= 0.0 || Argm >= 1.0)
			{
				if (Argm <= 0.0)
				{
					quantile = -10000.0;
				}
				if (Argm >= 1.0)
				{
					quantile = 10000.0;
				}
			}
			else
			{
				double correction;
				if (Argm < 0.5)
				{
					correction = Math.Sqrt(-2.0 * Math.Log(Argm));
				}
				else
				{
					correction = Math.Sqrt(-2.0 * Math.Log(1.0 - Argm));
				}
				quantile = correction - (2.515517 + correction * (0.802853 + correction * 0.010328)) / (1.0 + correction * (1.432788 + correction * (0.189269 + correction * 0.001308)));
				if (Argm < 0.5)
				{
					quantile = -quantile;
				}
				correction = 2.0 * quantile * (Argm - this.NormalDistribution(quantile));
				correction = 1.0 - Math.Sqrt(1.0 - correction * Math.Sqrt(6.2831853071795862) * Math.Exp(quantile * quantile / 2.0));
				quantile += correction / quantile;
			}
			result = quantile;
			return result;
		}
		/// <summary>
		/// Normal density FD and the smaller tail FV from a polynomial approximation of the tail,
		/// with KOMP = 1 above the mean. Beyond 12.9 stdevs both stay 0; SX ≤ 0 treats X as a point
		/// mass: FD = 1 at EX, FV = 1 at or above it.
		/// </summary>
		protected void YNORM(double X0, double EX, double SX, ref double FD, ref double FV, ref int KOMP)
		{
			FD = 0.0;
			FV = 0.0;
			KOMP = 0;
			if (SX <= 0.0)
			{
				if (X0 == EX)
				{
					FD = 1.0;
				}
				if (X0 >= EX)
				{
					FV = 1.0;
					return;
				}
			}
			else
			{
				double standardized = (X0 - EX) / SX;
				if (standardized > 0.0)
				{
					standardized = -standardized;
					KOMP = 1;
				}
				standardized = -standardized;
				double density = standardized;
				double probability = 0.0;
				if (density <= 12.9)
				{
					density = Math.Exp(-density * density / 2.0) / 2.506628275;
					FD = density / SX;
					probability = 0.5;
					if (standardized != 0.0)
					{
						probability = 1.0 / (1.0 + 0.2316419 * standardized);
						probability = ((((1.330274429 * probability - 1.821255978) * probability + 1.781477937) * probability - 0.356563782) * probability + 0.31938153) * probability;
						probability = density * probability;
					}
				}
				FV = probability;
			}
		}
		/// <summary>
		/// Normal density only; 0 beyond 12.9 stdevs, and for SX ≤ 0 a value of 1 exactly at EX.
		/// </summary>
		protected double YNORMD(double X0, double EX, double SX)
		{
			double result = 0.0;
			if (SX <= 0.0)
			{
				if (X0 == EX)
				{
					result = 1.0;
				}
			}
			else
			{
				double standardized = Math.Abs((X0 - EX) / SX);
				if (standardized <= 12.9)
				{
					result = Math.Exp(-standardized * standardized / 2.0) / (2.506628275 * SX);
				}
			}
			return result;
		}
		/// <summary>
		/// (1 + Y)^RN − 1 by the binomial series, stopping when a term is below 2.96E-09 of the
		/// sum; for |RN·Y| &lt; 2.18E-11 it returns RN·Y.
		/// </summary>
		protected double YNPOT(double RN, double Y)
		{
			double result;
			int maxTerms = int.MaxValue;
			int termCount = 0;
			double term = 1.0;
			double sum = RN * Y;
			bool limitReached = false;
			if (Math.Abs(sum) >= 2.18E-11)
			{
				sum = 0.0;
				do
				{
					termCount++;
					double count = termCount;
					double factor = (RN - count + 1.0) / count * Y;
					term *= factor;
					sum += term;
					if (termCount >= maxTerms)
					{
						limitReached = true;
					}
				}
				while (!(Math.Abs(term / sum) <= 2.96E-09) && !limitReached);
			}
			result = sum;
			return result;
		}
		/// <summary>
		/// Writes distribution parameters into VP rows 0 and 1 from mean E and stdev S; base types
		/// 96–99 are left untouched.
		/// </summary>
		protected void YPARB(int N, int I, int IVT, double E, double S, ref double[][] VP)
		{
			int baseType = IVT;
			if (baseType > 99)
			{
				baseType -= Convert.ToInt32(Convert.ToInt32(baseType / 100) * 100);
			}
			if (baseType >= 96 && baseType <= 99)
			{
				return;
			}
			double ratio;
			switch (baseType)
			{
			case 1:
				// Uniform bounds E ∓ √3·S; e.g. E = 10, S = 1 gives about [8.268, 11.732].
				ratio = S * Math.Sqrt(3.0);
				VP[0][I - 1] = E - ratio;
				VP[1][I - 1] = E + ratio;
				break;
			case 2:
				VP[0][I - 1] = E;
				VP[1][I - 1] = S;
				break;
			case 3:
				// Lognormal: median (E−shift)/√(1+V²) and log-stdev √ln(1+V²) with V =
				// S/(E−shift); base type 3 forces the shift to 0.
				VP[2][I - 1] = 0.0;
				ratio = S / (E - VP[2][I - 1]);
				ratio = 1.0 + ratio * ratio;
				VP[0][I - 1] = (E - VP[2][I - 1]) / Math.Sqrt(ratio);
				VP[1][I - 1] = Math.Sqrt(Math.Log(ratio));
				break;
			case 4:
				VP[0][I - 1] = E - S;
				VP[1][I - 1] = 1.0 / S;
				break;
			case 5:
				// Gamma shape (E/S)² and rate E/S²; e.g. E = 4, S = 2 gives shape 4 and rate 1.
				ratio = E / S;
				VP[0][I - 1] = ratio * ratio;
				VP[1][I - 1] = ratio / S;
				break;
			case 6:
			{
				// Bounded on [VP[2], VP[3]]: the two shape values follow from the relative mean
				// and relative stdev.
				ratio = S / (VP[3][I - 1] - VP[2][I - 1]);
				double relative = (E - VP[2][I - 1]) / (VP[3][I - 1] - VP[2][I - 1]);
				VP[0][I - 1] = ((1.0 - relative) * relative / (ratio * ratio) - 1.0) * relative;
				VP[1][I - 1] = (1.0 / relative - 1.0) * VP[0][I - 1];
				break;
			}
			case 7:
				// Gumbel scale 1.28254983/S and mode E − 0.4500534689·S, the form YGUMB expects.
				VP[1][I - 1] = 1.28254983 / S;
				VP[0][I - 1] = E - 0.4500534689 * S;
				break;
			case 8:
			{
				double sign = -1.0;
				// Solves YVGAM = 0 for the shape in VP[1], starting from 1/V floored at 2.1, then
				// sets the scale in VP[0] from the mean through Gamma.
				this.Variantie = S / (E - VP[2][I - 1]);
				this.IVC = baseType;
				double tolerance = 0.0009 * S;
				double startValue = 1.0 / this.Variantie;
				if (baseType == 8 && startValue < 2.1)
				{
					startValue = 2.1;
				}
				if (baseType == 9 && startValue < 0.01)
				{
					startValue = 0.01;
				}
				int maxIterations = 20;
				this.FIerror = 0;
				this.YREFA(new TFFunctiePointerType(this.YVGAM), ref VP[1][I - 1], startValue, tolerance, maxIterations, ref this.FIerror);
				VP[0][I - 1] = (E - VP[2][I - 1]) / this.Gamma(1.0 + sign / VP[1][I - 1]) + VP[2][I - 1];
				break;
			}
			case 9:
			{
				double sign = 1.0;
				this.Variantie = S / (E - VP[2][I - 1]);
				this.IVC = baseType;
				double tolerance = 0.0009 * S;
				double startValue = 1.0 / this.Variantie;
				if (baseType == 8 && startValue < 2.1)
				{
					startValue = 2.1;
				}
				if (baseType == 9 && startValue < 0.01)
				{
					startValue = 0.01;
				}
				int maxIterations = 20;
				this.FIerror = 0;
				this.YREFA(new TFFunctiePointerType(this.YVGAM), ref VP[1][I - 1], startValue, tolerance, maxIterations, ref this.FIerror);
				VP[0][I - 1] = (E - VP[2][I - 1]) / this.Gamma(1.0 + sign / VP[1][I - 1]) + VP[2][I - 1];
				break;
			}
			case 10:
				ratio = S / (E - VP[2][I - 1]);
				ratio = 1.0 + ratio * ratio;
				VP[0][I - 1] = (E - VP[2][I - 1]) / Math.Sqrt(ratio);
				VP[1][I - 1] = Math.Sqrt(Math.Log(ratio));
				break;
			}
		}
		/// <summary>
		/// Equivalent normal at X0: SA = φ(q)/FD and EA = X0 − SA·q with q = Φ⁻¹(FV). E.g. N(5, 2)
		/// at 7 gives FV 0.1587, q = −1, FD 0.121, SA = 2 and, mirrored, EA = 5. Type 2 returns VP
		/// rows 0 and 1 directly.
		/// </summary>
		protected void YPARTR(int N, int I, int IV, double X0, double[][] VP, ref double EA, ref double SA, ref double FD, ref double FV)
		{
			double stepSize = 0.0;
			if (IV == 2)
			{
				EA = VP[0][I - 1];
				SA = VP[1][I - 1];
				return;
			}
			int attempts = 0;
			int komp = 0;
			if (IV != 0)
			{
				this.YFDFV(N, I, IV, X0, VP, ref FD, ref FV, ref komp);
			}
			bool valid;
			do
			{
				// An FV outside (0,1) or FD ≤ 0 cannot be inverted. Type 0 takes tiny values;
				// other types move X0 by VP[1]/100 per attempt, downward when komp is 1, with the
				// step fixed at the first attempt and no attempt limit.
				valid = (FV > 0.0 && FV < 1.0 && FD > 0.0);
				if (!valid)
				{
					attempts++;
					if (IV == 0)
					{
						if (FV >= 1.0)
						{
							komp = 1;
						}
						FD = 8.19E-19;
						FV = 8.19E-19;
						valid = true;
					}
					if (!valid)
					{
						if (attempts <= 1)
						{
							stepSize = VP[1][I - 1] / 100.0;
							if (komp == 1)
							{
								stepSize = -stepSize;
							}
						}
						X0 += stepSize;
						this.YFDFV(N, I, IV, X0, VP, ref FD, ref FV, ref komp);
					}
				}
			}
			while (!valid);
			double quantile = this.YNINVF(FV);
			SA = this.YNORMD(quantile, 0.0, 1.0) / FD;
			quantile = SA * quantile;
			// For an upper tail q and FV are mirrored, so the caller's FV ends as the lower-tail
			// probability.
			if (komp != 0)
			{
				quantile = -quantile;
				FV = 1.0 - FV;
			}
			EA = X0 - quantile;
		}
		/// <summary>
		/// FV = exp(−TL·p) with p = FVI or its complement chosen by IT + KOMPI; near 1 the
		/// complement comes from the series. FD = TL·FDI times FV or its complement.
		/// </summary>
		protected void YPFEX(int IT, double TL, double FDI, double FVI, int KOMPI, ref double FD, ref double FV, ref int KOMP)
		{
			FD = 0.0;
			FV = 0.0;
			KOMP = 0;
			int caseSum = IT + KOMPI;
			double probability = FVI;
			if (caseSum != 2)
			{
				probability = 1.0 - probability;
			}
			double exponent = -TL * probability;
			if (exponent <= -0.1)
			{
				if (IT == 2)
				{
					KOMP = 1;
				}
				if (exponent > -83.1)
				{
					FV = Math.Exp(exponent);
				}
			}
			else
			{
				if (IT == 1)
				{
					KOMP = 1;
				}
				FV = -this.YREIHE(exponent);
			}
			probability = FV;
			caseSum = IT + KOMP;
			if (caseSum == 2)
			{
				probability = 1.0 - probability;
			}
			FD = TL * FDI * probability;
		}
		/// <summary>
		/// Full CDF Φ(X0) from the same polynomial as YNORM: the lower tail is returned for X0 ≤ 0
		/// and 1 minus the tail above; beyond 12.9 it is 0 or 1.
		/// </summary>
		protected double YPHIN(double X0)
		{
			double result;
			double density = Math.Abs(X0);
			double tail;
			if (density > 12.9)
			{
				tail = 0.0;
			}
			else
			{
				density = Math.Exp(-density * density / 2.0) / 2.506628275;
				tail = 0.5;
				if (X0 != 0.0)
				{
					if (X0 < 0.0)
					{
						tail = 1.0 / (1.0 - 0.2316419 * X0);
					}
					else
					{
						tail = 1.0 / (1.0 + 0.2316419 * X0);
					}
					tail = ((((1.330274429 * tail - 1.821255978) * tail + 1.781477937) * tail - 0.356563782) * tail + 0.31938153) * tail;
					tail = density * tail;
				}
			}
			density = tail;
			if (X0 > 0.0)
			{
				density = 1.0 - tail;
			}
			result = density;
			return result;
		}
		/// <summary>
		/// Secant root search for F(X) = 0 from X0 and 1.1·X0 + 0.01, stopping when |F| falls below
		/// EPS. When the new value keeps the sign of the newest point, the value at the older point
		/// is halved. Error 2 after MAXIT − 1 steps, error 1 after three tries to widen a flat
		/// secant; X then holds the latest point.
		/// </summary>
		protected void YREFA(TFFunctiePointerType F, ref double X, double X0, double EPS, int MAXIT, ref int IERror)
		{
			IERror = 0;
			int remaining = MAXIT;
			double firstX = X0;
			int retries = 0;
			double firstValue = F(firstX);
			if (Math.Abs(firstValue) <= EPS)
			{
				X = firstX;
				return;
			}
			double secondX = firstX * 1.1 + 0.01;
			double secondValue = F(secondX);
			if (Math.Abs(secondValue) <= EPS)
			{
				X = secondX;
				return;
			}
			if (Math.Abs(firstValue) <= Math.Abs(secondValue))
			{
				double swap = firstX;
				firstX = secondX;
				secondX = swap;
				swap = firstValue;
				firstValue = secondValue;
				secondValue = swap;
			}
			bool done = false;
			double newX;
			do
			{
				newX = secondX;
				remaining--;
				if (remaining <= 0)
				{
					IERror = 2;
					X = newX;
					done = true;
				}
				else
				{
					double difference = firstValue - secondValue;
					while (Math.Abs(difference) <= 2.96E-09)
					{
						retries++;
						if (retries >= 3)
						{
							IERror = 1;
							X = newX;
							done = true;
							break;
						}
						secondX = secondX * 1.1 + 0.01;
						secondValue = F(secondX);
						difference = firstValue - secondValue;
					}
					if (!done)
					{
						newX = secondX - (firstX - secondX) * secondValue / difference;
						double newValue = F(newX);
						if (Math.Abs(newValue) < EPS)
						{
							X = newX;
							done = true;
						}
						else
						{
							if (secondValue * newValue <= 0.0 || firstValue * newValue >= 0.0)
							{
								firstX = secondX;
								firstValue = secondValue;
							}
							else
							{
								firstValue /= 2.0;
							}
							secondX = newX;
							secondValue = newValue;
						}
					}
				}
			}
			while (!done);
		}
		/// <summary>
		/// e^Y − 1 by its Taylor series (at most 100 terms), used for 1 − e^Y without cancellation;
		/// for |Y| &lt; 2.18E-11 it returns Y.
		/// </summary>
		protected double YREIHE(double Y)
		{
			double result;
			int count = 0;
			double term = 1.0;
			double sum = Y;
			bool limitReached = false;
			if (Math.Abs(Y) >= 2.18E-11)
			{
				sum = 0.0;
				do
				{
					count++;
					term = term * Y / count;
					sum += term;
					if (count >= 100)
					{
						limitReached = true;
					}
				}
				while (!(Math.Abs(term / sum) <= 2.96E-09) && !limitReached);
			}
			result = sum;
			return result;
		}
		/// <summary>
		/// Selection sort of indices by VP[4]: values are negated, the most negative is taken each
		/// pass (last index on ties) and flipped back, filling ISORT from the end, so ISORT ends
		/// ascending. It relies on VP[4] being positive, as YPRUEF checks.
		/// </summary>
		protected void YSORT(int N, ref double[][] VP, ref int[] ISORT)
		{
			for (int i = 1; i <= N; i++)
			{
				VP[4][i - 1] = -VP[4][i - 1];
			}
			int position = 0;
			for (int i = 1; i <= N; i++)
			{
				double minimum = 0.0;
				for (int j = 1; j <= N; j++)
				{
					if (VP[4][j - 1] <= minimum)
					{
						minimum = VP[4][j - 1];
						position = j;
					}
				}
				VP[4][position - 1] = -VP[4][position - 1];
				ISORT[N + 1 - i - 1] = position;
			}
		}
		/// <summary>
		/// Fills EY/SY: type 0 gets stdev 0, type 2 keeps EX/SX, types 3 and 10 get the log-space
		/// mean ln(E−shift) − s²/2 and log-stdev, and other types get an equivalent normal at X.
		/// With IRHO, the lower triangle of COV is read as correlations, scaled to covariances and
		/// mirrored.
		/// </summary>
		protected void YTXZUY(int N, int[] IV, double[] EX, double[] SX, ref double[] EY, ref double[] SY, ref double[][] VP, double[] X, ref double[][] COV, int NC, int IRHO)
		{
			int previousCount = 0;
			int typeI = 0;
			double dummyFd = 0.0;
			double dummyFv = 0.0;
			double shift;
			for (int i = 1; i <= N; i++)
			{
				typeI = IV[i - 1];
				EY[i - 1] = EX[i - 1];
				SY[i - 1] = 0.0;
				if (typeI != 0)
				{
					SY[i - 1] = SX[i - 1];
					this.YPARB(N, i, typeI, EX[i - 1], SX[i - 1], ref VP);
					double logMean;
					if (typeI != 3 && typeI != 10)
					{
						if (typeI != 2)
						{
							this.YPARTR(N, i, typeI, X[i - 1], VP, ref EY[i - 1], ref SY[i - 1], ref dummyFd, ref dummyFv);
						}
					}
					else
					{
						SY[i - 1] = VP[1][i - 1];
						logMean = Math.Log(Convert.ToDouble(EX[i - 1] - VP[2][i - 1]));
						EY[i - 1] = logMean - 0.5 * Math.Pow(Convert.ToDouble(SY[i - 1]), 2.0);
					}
				}
			}
			if (IRHO != 0)
			{
				COV[0][0] = SY[0] * SY[0];
				for (int i = 2; i <= N; i++)
				{
					previousCount = i - 1;
					COV[i - 1][i - 1] = SY[i - 1] * SY[i - 1];
					for (int j = 1; j <= previousCount; j++)
					{
						if (IV[i - 1] != 0 && IV[j - 1] != 0)
						{
							COV[i - 1][j - 1] *= SX[i - 1] * SX[j - 1];
						}
					}
				}
				for (int i = 2; i <= N; i++)
				{
					previousCount = i - 1;
					typeI = IV[i - 1];
					for (int j = 1; j <= previousCount; j++)
					{
						int typeJ = IV[j - 1];
						double covariance = COV[i - 1][j - 1];
						// Pairs of normal/lognormal types other than normal–normal are moved to
						// log space: two lognormals use ln(1 + cov/((Ei−τi)(Ej−τj))), a mixed pair
						// divides by the lognormal's (E − shift).
						if ((typeI == 2 || typeI == 3 || typeI == 10) && ((typeJ == 2 || typeJ == 3 || typeJ == 10) && (typeI != 2 || typeJ != 2)))
						{
							if (typeI != 2 && typeJ != 2)
							{
								covariance = Math.Log(1.0 + covariance / ((EX[i - 1] - VP[2][i - 1]) * (EX[j - 1] - VP[2][j - 1])));
							}
							else if (typeI != 2)
							{
								shift = EX[i - 1] - VP[2][i - 1];
								covariance /= shift;
							}
							else
							{
								shift = EX[j - 1] - VP[2][j - 1];
								covariance /= shift;
							}
						}
						COV[i - 1][j - 1] = covariance;
						COV[j - 1][i - 1] = covariance;
					}
				}
			}
		}
		/// <summary>
		/// Inverse of YTXZUY on the lower triangle: log-space covariances go back to the original
		/// scale, then are divided by SX products into correlations with a unit diagonal; a product
		/// below 1.19E-15 gives correlation 0.
		/// </summary>
		protected void YTYZUX(int N, int[] IV, double[] SX, double[] EY, double[] SY, ref double[][] COV, int NC)
		{
			for (int i = 2; i <= N; i++)
			{
				int typeI = IV[i - 1];
				if (typeI == 2 || typeI == 3 || typeI == 10)
				{
					int previousCount = i - 1;
					for (int j = 1; j <= previousCount; j++)
					{
						int typeJ = IV[j - 1];
						if ((typeJ == 2 || typeJ == 3 || typeJ == 10) && (typeI != 2 || typeJ != 2))
						{
							if (typeI != 2 && typeJ != 2)
							{
								COV[i - 1][j - 1] = (Math.Exp(Convert.ToDouble(COV[i - 1][j - 1])) - 1.0) * Math.Exp(EY[i - 1] + EY[j - 1] + 0.5 * (Math.Pow(Convert.ToDouble(SY[i - 1]), 2.0) + Math.Pow(Convert.ToDouble(SY[j - 1]), 2.0)));
							}
							else
							{
								double logMean = EY[i - 1] + 0.5 * Math.Pow(Convert.ToDouble(SY[i - 1]), 2.0);
								if (typeI == 2)
								{
									logMean = EY[j - 1] + 0.5 * Math.Pow(Convert.ToDouble(SY[j - 1]), 2.0);
								}
								COV[i - 1][j - 1] *= Math.Exp(logMean);
							}
						}
					}
				}
			}
			COV[0][0] = 1.0;
			for (int i = 2; i <= N; i++)
			{
				COV[i - 1][i - 1] = 1.0;
				int previousCount = i - 1;
				for (int j = 1; j <= previousCount; j++)
				{
					double correlation = 0.0;
					double product = SX[i - 1] * SX[j - 1];
					if (product > 1.19E-15)
					{
						correlation = COV[i - 1][j - 1] / product;
					}
					COV[i - 1][j - 1] = correlation;
				}
			}
		}
		/// <summary>
		/// Uniform on [A, B]: FV is the lower tail up to the midpoint and the upper tail (KOMP = 1)
		/// above it; at or beyond B FV is 0 with KOMP = 1. FD = 1/(B−A) inside the closed interval.
		/// </summary>
		protected void YUNI(double X, double A, double B, ref double FD, ref double FV, ref int KOMP)
		{
			KOMP = 0;
			FV = 0.0;
			if (X > A)
			{
				if (X >= B)
				{
					KOMP = 1;
				}
				else
				{
					double middle = A + (B - A) / 2.0;
					if (X > middle)
					{
						KOMP = 1;
						FV = (B - X) / (B - A);
					}
					else
					{
						FV = (X - A) / (B - A);
					}
				}
			}
			FD = 0.0;
			if (X >= A && X <= B)
			{
				FD = 1.0 / (B - A);
			}
		}
		/// <summary>
		/// Normal (P1, P2) cut off below P3: the full CDF and density are rescaled by 1 − Φ(P3); at
		/// or below P3 both are 0.
		/// </summary>
		protected void YV96(double X0, double P1, double P2, double P3, double P4, ref double FD, ref double FV, ref int KOMP)
		{
			double lowerProbability = 0.0;
			double lowerDensity = 0.0;
			if (X0 <= P3)
			{
				FD = 0.0;
				FV = 0.0;
				return;
			}
			this.YNORM(P3, P1, P2, ref lowerDensity, ref lowerProbability, ref KOMP);
			if (KOMP == 1)
			{
				lowerProbability = 1.0 - lowerProbability;
			}
			this.YNORM(X0, P1, P2, ref FD, ref FV, ref KOMP);
			if (KOMP == 1)
			{
				FV = 1.0 - FV;
			}
			FD /= 1.0 - lowerProbability;
			FV = (FV - lowerProbability) / (1.0 - lowerProbability);
		}
		/// <summary>
		/// Residual V² − Γ(1+2r)/Γ(1+r)² + 1 with r = 1/RK, negated for IVC 8; its root matches the
		/// coefficient of variation stored by YPARB.
		/// </summary>
		protected double YVGAM(double RK)
		{
			double inverse = 1.0 / RK;
			if (this.IVC == 8)
			{
				inverse = -inverse;
			}
			return this.Variantie * this.Variantie - this.Gamma(1.0 + 2.0 * inverse) / Math.Pow(this.Gamma(1.0 + inverse), 2.0) + 1.0;
		}
		/// <summary>
		/// Weibull with lower bound EPS, scale U and shape RK: FV is the upper tail
		/// exp(−((X−EPS)/(U−EPS))^RK) with KOMP = 1, or the lower tail from the series below U. At
		/// or below EPS all outputs are 0; a power above 83.1 leaves FD and FV at 0 with KOMP = 1.
		/// </summary>
		protected void YWEIB(double X, double U, double RK, double EPS, ref double FD, ref double FV, ref int KOMP)
		{
			KOMP = 0;
			FD = 0.0;
			FV = 0.0;
			double shifted = X - EPS;
			double shiftedScale = U - EPS;
			if (shifted > 0.0)
			{
				KOMP = 1;
				double power = Math.Pow(shifted / shiftedScale, RK);
				if (power <= 83.1)
				{
					FV = Math.Exp(-power);
					FD = RK * power * FV / shifted;
					if (X < U)
					{
						KOMP = 0;
						FV = -this.YREIHE(-power);
					}
				}
			}
		}
		/// <summary>
		/// Validation codes: each later failing check overwrites the code, so the last one found
		/// wins. Types ≤ 0 are skipped, and base types 96–99 without an extension skip the
		/// per-variable checks.
		/// </summary>
		protected void YPRUEF(int IRHO, int NM, int NC, int[] IV, double[][] VP, double[][] COV, double[] SX, double[] EX, ref int Ierror)
		{
			Ierror = 0;
			int activeCount = 0;
			for (int i = 1; i <= NM; i++)
			{
				if (IV[i - 1] > 0)
				{
					int baseType = IV[i - 1];
					baseType -= Convert.ToInt32(Math.Floor(baseType / 100.0)) * 100;
					int extension = IV[i - 1] - baseType;
					activeCount++;
					if (extension > 0 || baseType < 96)
					{
						int checkError = FormCalculation.YPruefcheck(extension, baseType);
						if (checkError != 0)
						{
							Ierror = checkError;
						}
						if (SX[i - 1] <= 0.0)
						{
							Ierror = 112000;
						}
						// VP[4] must lie in (0, 1E6] and VP[5] in [0, 1]; extensions 100 and 200
						// also need VP[6] in (0, 1E6] and VP[7] in [0, 1].
						if (VP[4][i - 1] <= 0.0 || VP[4][i - 1] > 1000000.0)
						{
							Ierror = 121000;
						}
						if (VP[5][i - 1] < 0.0 || VP[5][i - 1] > 1.0)
						{
							Ierror = 122000;
						}
						if (extension == 100 || extension == 200)
						{
							if (VP[6][i - 1] <= 0.0 || VP[6][i - 1] > 1000000.0)
							{
								Ierror = 123000;
							}
							if (VP[7][i - 1] < 0.0 || VP[7][i - 1] > 1.0)
							{
								Ierror = 124000;
							}
						}
						checkError = FormCalculation.verwachtingCheck(i, EX, VP, baseType);
						if (checkError != 0)
						{
							Ierror = checkError;
						}
					}
				}
			}
			if (activeCount == 0)
			{
				Ierror = 131000;
			}
			if (IRHO > 1 || IRHO < 0)
			{
				Ierror = 141000;
				return;
			}
			// With correlation, NC must cover NM, and a nonzero correlation is rejected (144000)
			// between variables with different VP[4] or involving a type outside 2, 3 and 10.
			if (IRHO == 1)
			{
				if (NM > NC)
				{
					Ierror = 142000;
					return;
				}
				for (int i = 1; i <= NM; i++)
				{
					if (IV[i - 1] == 2 || IV[i - 1] == 3 || IV[i - 1] == 10)
					{
						this.FIH[i - 1] = 0;
					}
					else
					{
						this.FIH[i - 1] = 1;
					}
				}
				for (int i = 1; i <= NM - 1; i++)
				{
					int previousCount = i - 1;
					for (int j = 1; j <= previousCount; j++)
					{
						double ratio = VP[4][i - 1] / VP[4][j - 1];
						if ((Math.Abs(ratio - 1.0) > 1.19E-15 || this.FIH[i - 1] != 0 || this.FIH[j - 1] != 0) && Math.Abs(COV[i - 1][j - 1]) >= 1.19E-15)
						{
							Ierror = 144000;
						}
					}
				}
			}
		}
		/// <summary>
		/// Zero counts as positive.
		/// </summary>
		protected double signUnit(double value)
		{
			double result = 1.0;
			if (value < 0.0)
			{
				result = -1.0;
			}
			return result;
		}
		/// <summary>
		/// Density for type 2 (normal), 3 (Average and Sigma of ln x) and 7 (Gumbel with mode
		/// Average and rate Sigma); other types or Sigma ≤ 0.001 give 1, a neutral factor in
		/// CombinedKdf.
		/// </summary>
		protected double KdfVariabele(double Average, double Sigma, double Realisatie, int verdeling)
		{
			double result = 1.0;
			if (Sigma > 0.001)
			{
				if (verdeling == 2)
				{
					result = Math.Exp(-0.5 * ((Realisatie - Average) / Sigma) * ((Realisatie - Average) / Sigma)) / (Sigma * Math.Sqrt(6.2831853071795862));
				}
				else if (verdeling == 3)
				{
					result = Math.Exp(-0.5 * ((Math.Log(Realisatie) - Average) / Sigma) * ((Math.Log(Realisatie) - Average) / Sigma)) / (Sigma * Realisatie * Math.Sqrt(6.2831853071795862));
				}
				else if (verdeling == 7)
				{
					result = Sigma * Math.Exp(-Sigma * (Realisatie - Average) - Math.Exp(-Sigma * (Realisatie - Average)));
				}
			}
			return result;
		}
		/// <summary>
		/// Product of the per-variable densities, i.e. the joint density of independent variables.
		/// </summary>
		protected double CombinedKdf(int Nm, double[] Ex, double[] Sx, double[] X, int[] IV)
		{
			double result = 1.0;
			int i = 0;
			while (i < Nm)
			{
				double density = this.KdfVariabele(Ex[i], Sx[i], X[i], IV[i]);
				result *= density;
				i++;
			}
			return result;
		}
		/// <summary>
		/// Alpha coefficient (μ − x*)/(β·σ) for a design value. Lognormal and Gumbel first form the
		/// equivalent normal at x* with stdev φ(q)/f and mean x* − stdev·q. For lognormal the stdev
		/// is σ·x*; Sigma ≤ 0.001 or another type gives 0.
		/// </summary>
		protected double getAlfa(int Verdeling, double Average, double sigma, double Ontwerp, double Beta)
		{
			double result = 0.0;
			if (sigma > 0.001)
			{
				if (Verdeling == 2)
				{
					result = (Average - Ontwerp) / (Beta * sigma);
				}
				else if (Verdeling == 3)
				{
					double density = 1.0 / (Math.Sqrt(6.2831853071795862) * sigma * Ontwerp) * Math.Exp(-0.5 * ((Average - Math.Log(Ontwerp)) * (Average - Math.Log(Ontwerp)) / (sigma * sigma)));
					double standardized = (Math.Log(Ontwerp) - Average) / sigma;
					double scale = 1.0 / (Math.Sqrt(6.2831853071795862) * density) * Math.Exp(-0.5 * standardized * standardized);
					double mean = Ontwerp - scale * standardized;
					result = (mean - Ontwerp) / (Beta * scale);
				}
				else if (Verdeling == 7)
				{
					double density = sigma * Math.Exp(-sigma * (Ontwerp - Average) - Math.Exp(-sigma * (Ontwerp - Average)));
					double arg = Math.Exp(-Math.Exp(-sigma * (Ontwerp - Average)));
					double quantile = this.NormalDistrInverse(arg);
					double scale = 1.0 / (Math.Sqrt(6.2831853071795862) * density) * Math.Exp(-0.5 * quantile * quantile);
					double mean = Ontwerp - scale * quantile;
					result = (mean - Ontwerp) / (Beta * scale);
				}
			}
			return result;
		}
	}
}
