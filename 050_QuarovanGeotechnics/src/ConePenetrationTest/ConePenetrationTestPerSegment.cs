using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Xml.Serialization;
using Quarovan.Standard;
using Quarovan.Standard.EventPublisher;
using Quarovan.Standard.Reflection;

namespace Quarovan.Geotechnics.ConePenetrationTest
{
    /// <summary>
    /// Couples a test to a segment at a local x position; the choice list comes from the static
    /// GetCpts hook.
    /// </summary>
    public class ConePenetrationTestPerSegment : IDomain
    {
        private ConePenetrationTestData conePenetrationTestData;
        private double xlocal;

        /// <summary>
        /// Get a <see cref="List{T}"/> containing <see cref="ConePenetrationTestData"/>. 
        /// </summary>
        /// <remarks>
        /// This will be used to decide which <see cref="ConePenetrationTestData"/> instances will be visible in the 
        /// datagrid and property window. Imagine a <see cref="ConePenetrationTestData"/> instance that lies past the end 
        /// of the next soil layer. (Is overhanging)
        /// </remarks>
        /// <returns> A list of <see cref="ConePenetrationTestData"/></returns>
        [XmlIgnore]
        [Browsable(false)]
        public static Func<ConePenetrationTestPerSegment,IEnumerable<ConePenetrationTestData>> GetCpts { get; set; }

        public ConePenetrationTestData ConePenetrationTestData
        {
            get => conePenetrationTestData;
            set => this.SetAndNotify2(out conePenetrationTestData, value, cps => cps.ConePenetrationTestData);
        }
        /// <summary>
        /// Setting Xlocal raises change events but skips the validation that would rebuild the
        /// whole test domain.
        /// </summary>
        public double Xlocal 
        {
            get => xlocal;
            set
            {
                //Preferably we would just call "this.SetAndNotify2" here to prevent repeating ourselves code-wise,
                //but the "SetAndNotify"-variants go through "EventPublisherHelper.OnAfterSet()" which performs
                //full validation of the instance, which includes a call to "GetCpts()". This will cause the dialog for
                //assigning CPTs to segments to recalculate the entire domain of all CPTs, which can take a long time.
                DataEventPublisher.BeforeChange(this, x => x.Xlocal);
                xlocal = value;
                DataEventPublisher.AfterChange(this, x => x.Xlocal);
            }
        }

        /// <summary>
        /// The same list is offered whatever property is asked for.
        /// </summary>
        public ICollection GetDomain(string property)
        {
            return GetCptsDomain();
        }

        private ICollection GetCptsDomain()
        {
            // Returns null when no GetCpts hook is assigned; otherwise a fresh list is built on
            // every call.
            return GetCpts?.Invoke(this).ToList();
        }
    }
}
