using Quarovan.Dam.Data;
using NUnit.Framework;

namespace Quarovan.Dam.Tests
{
    /// <summary>
    /// Test class for an individual dam job.
    /// </summary>
    [TestFixture]
    public class DamJobTest
    {
        #region Dam calculation processor interface

        /// <summary>
        /// Test a single job.
        /// </summary>
        [Test]
        public void SingleJob()
        {
            using (var location = new Location() { Name = "Jan" })
            {
                DamJob job = new DamJob(location);

                // A new job starts with Run set to false, not null.
                Assert.AreEqual(false, job.Run.Value, "Initial run value");
                Assert.AreEqual("Jan", job.Name, "Name of the job");
                // The job keeps the location it was given as its subject, not a copy, so reference
                // equality holds.
                Assert.AreEqual(location, job.Subject, "Subject of the job");
            }
        }


        /// <summary>
        /// Test a parent job with more than one child job.
        /// </summary>
        [Test]
        public void CompositeJob()
        {
            using (var location1 = new Location() {Name = "Jan"})
            using (var location2 = new Location() {Name = "Piet"})
            using (var dike = new Dike())
            {
                var parentJob = new CompositeJob(dike);
                parentJob.Jobs.Add(new DamJob(location1));
                parentJob.Jobs.Add(new DamJob(location2));

                // A parent whose children are all off reports false.
                Assert.AreEqual(false, parentJob.Run.Value, "Initial run value");

                parentJob.Run = true;

                // Setting Run on the parent passes the value down to every child job.
                Assert.AreEqual(true, parentJob.Jobs[0].Run.Value, "Set run value to sub job");
                Assert.AreEqual(true, parentJob.Jobs[1].Run.Value, "Set run vale to sub job");

                parentJob.Jobs[0].Run = false;

                // With children that differ, the parent's Run is null, so only HasValue may be
                // read here; reading Value would throw.
                Assert.AreEqual(false, parentJob.Run.HasValue, "Set run value to parent job");

                parentJob.Jobs[1].Run = false;

                // Once all children agree again, the parent's Run has a value once more.
                Assert.AreEqual(false, parentJob.Run.Value, "Set run value to parent job");
            }
        }


        #endregion Dam calculation processor interface
     }
}
