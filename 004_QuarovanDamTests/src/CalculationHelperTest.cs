using System;
using Quarovan.Dam.Data;
using NUnit.Framework;

namespace Quarovan.Dam.Tests
{
    /// <summary>
    /// TestFixture for <see cref="CalculationHelper"/>
    /// </summary>
    [TestFixture]
    public class CalculationHelperTest
    {
        /// <summary>
        /// Checks if <see cref="CalculationHelper.DateToTimeStamp"/> will create a time stamp for a given date.
        /// </summary>
        [Test]
        public void TimeStampIsCreatedCorrectly()
        {
            // create date
            var date = new DateTime(2013, 11, 5, 13, 40, 30);

            // call
            var timeStamp = CalculationHelper.DateToTimeStamp(date);

            // assert
            var expectedDate = "2013-11-05T13:40:30";
            // The stamp is in ISO 8601 form with a T separator and no fraction or zone, e.g. 5 Nov
            // 2013 13:40:30 becomes 2013-11-05T13:40:30.
            Assert.AreEqual(expectedDate, timeStamp);
        }
    }
}
