/*
 * Exception whose only constructor supplies a fixed message about reaching the redesign iteration
 * maximum.
 */
using System;

namespace Quarovan.Dam.Data
{
    public class MaximumRedesignIterationsReachedException : Exception
    {
        /// <summary>
        /// No inner exception or iteration count is captured.
        /// </summary>
        public MaximumRedesignIterationsReachedException()
            : base("Maximum number of iterations in redesign reached.")
        { }


    }
}
