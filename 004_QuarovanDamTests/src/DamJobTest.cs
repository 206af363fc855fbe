/*
 * Checks how DamJob and CompositeJob handle their Run flag and name. A single job takes its name
 * and subject from its location and starts with Run false. Setting Run on a composite job pushes
 * the value down to every child. The parent's Run is then derived from the children: it has no
 * value when they disagree and takes their shared value when they agree. A third test listens on
 * the static DataEventPublisher.OnAfterChange event to check that a parent-driven Run change is
 * announced for each child.
 */
using System;
using System.Collections.Generic;
using Quarovan.Dam.Data;
using Quarovan.Standard.EventPublisher;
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

                Assert.AreEqual(false, job.Run.Value, "Initial run value");
                // The job name comes from the location name, "Jan".
                Assert.AreEqual("Jan", job.Name, "Name of the job");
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

                Assert.AreEqual(false, parentJob.Run.Value, "Initial run value");

                // Setting the parent sets both children, as the next two asserts check.
                parentJob.Run = true;

                Assert.AreEqual(true, parentJob.Jobs[0].Run.Value, "Set run value to sub job");
                Assert.AreEqual(true, parentJob.Jobs[1].Run.Value, "Set run vale to sub job");

                parentJob.Jobs[0].Run = false;

                // With the children at false and true, the parent's Run has no value at all rather
                // than true or false.
                Assert.AreEqual(false, parentJob.Run.HasValue, "Set run value to parent job");

                parentJob.Jobs[1].Run = false;

                // Once both children are false they agree again, so the parent reads false.
                Assert.AreEqual(false, parentJob.Run.Value, "Set run value to parent job");
            }
        }


        /// <summary>
        /// Setting Run on a parent job announces each child job, so views of the children (the
        /// navigator's Run boxes) follow.
        /// </summary>
        [Test]
        public void CompositeJobAnnouncesRunOfSubJobs()
        {
            using (var location = new Location() {Name = "Jan"})
            using (var dike = new Dike())
            {
                var parentJob = new CompositeJob(dike);
                var subJob = new DamJob(location);
                parentJob.Jobs.Add(subJob);
                var announced = new List<object>();
                // Records the sender of every change event, so the assert can look for the child
                // job among them.
                EventHandler<PublishEventArgs> after = (s, e) => announced.Add(s);
                DataEventPublisher.OnAfterChange += after;
                try
                {
                    parentJob.Run = true;
                }
                finally
                {
                    // Unsubscribing in finally removes the handler from the static event even if
                    // setting Run throws, so later tests are not affected by it.
                    DataEventPublisher.OnAfterChange -= after;
                }

                CollectionAssert.Contains(announced, subJob);
            }
        }

        #endregion Dam calculation processor interface
     }
}
