namespace Quarovan.Mathematics
{
    enum FitType
    {
        // number and order cannot be changed, because it has been stored

        // classic fits

        /// <summary>
        /// Simple Linear Fitting [y=mx+b]
        /// </summary>
        STRAIGHT_LINE,

        /// <summary>
        /// 2nd order polynomial fit [y=ax2+bx+c]
        /// </summary>
        POLY2,

        /// <summary>
        /// 3rd order polynomial fit [y=ax3+bx2+cx+d]
        /// </summary>
        POLY3,

        /// <summary>
        /// 4th order polynomial fit [y=ax4+bx3+cx2+dx+e]
        /// </summary>
        POLY4,

        // nonlinear fits via transformation

        /// <summary>
        /// Exponential fit [y=aebx]
        /// </summary>
        EXPONENTIAL,

        /// <summary>
        /// Power fit [y=axb]
        /// </summary>
        POWER,

        /// <summary>
        /// Logarithmic fit [y=aln(x)+b]
        /// </summary>
        LOG,

        // nonlinear fits via optimization

        /// <summary>
        /// Rodbard fit [y=-(d+(a-d)/(1+(x/c)b))]
        /// </summary>
        RODBARD,

        /// <summary>
        /// Gamma variate fit [y=aqqtaqexp(-qt)]
        /// </summary>
        GAMMA_VARIATE
    }
}
