/*
 * Exercises ObjectMaterializer<Foo>, a collection of setter delegates keyed by string. Each setter
 * takes an entity and a string value and writes that value into the entity. The tests register
 * setters with Add, drop them with Remove and check Count. They also look a setter up through the
 * indexer and invoke it on a Foo to fill its properties. Adding a key twice is expected to raise
 * ArgumentException, and indexing a key that was never added is expected to raise
 * KeyNotFoundException.
 */
using System.Collections.Generic;
using NUnit.Framework;
using Quarovan.Dam.Data;

namespace Quarovan.Dam.Tests
{
    /// <summary>
    /// Test class for ObjectMaterializer
    /// </summary>
    [TestFixture]
    public class ObjectMaterializerTest
    {
        /// <summary>
        /// Simple class
        /// </summary>
        private class Foo
        {
            public string Name { get; set; }
            /// <summary>
            /// Age is an int, so its setter has to convert the incoming string; see the int.Parse
            /// in CanMaterializeObject.
            /// </summary>
            public int Age { get; set; }
        }

        /// <summary>
        /// Test method
        /// </summary>
        [Test]
        public void CanAddPropertySetter()
        {
            var om = new ObjectMaterializer<Foo>();
            om.Add("name", delegate(Foo entity, string value)
            {
                entity.Name = value;
            });

            Assert.AreEqual(1, om.Count);
        }

        /// <summary>
        /// Test method
        /// </summary>
        [Test]
        public void CanRemovePropertySetter()
        {
            var om = new ObjectMaterializer<Foo>();
            om.Add("name", delegate(Foo entity, string value)
            {
                entity.Name = value;
            });
            // Removing the only registered key must bring Count back from 1 to 0.
            om.Remove("name");

            Assert.AreEqual(0, om.Count);
        }

        /// <summary>
        /// Test method
        /// </summary>
        [Test]
        [ExpectedException(typeof(System.ArgumentException))]
        public void ThrowsExceptionWhenKeyIsAlreadyAdded()
        {
            var om = new ObjectMaterializer<Foo>();
            om.Add("name", delegate(Foo entity, string value)
            {
                entity.Name = value;
            });
            // The ArgumentException is expected at this second Add with the same key "name"; the
            // different delegate body plays no part.
            om.Add("name", delegate(Foo entity, string value)
            {
                entity.Name = "test " + value;
            });
        }

        /// <summary>
        /// Test method
        /// </summary>
        [Test]
        [ExpectedException(typeof(KeyNotFoundException))]
        public void ThrowsExceptionWhenPropertSetterNotExists()
        {
            var foo = new Foo();
            var om = new ObjectMaterializer<Foo>();
            om.Add("name", delegate(Foo entity, string value)
            {
                entity.Name = value;
            });
            // Only "name" was registered, so the lookup of "age" is what should throw, and the
            // setter is never invoked.
            om["age"](foo, "10");
        }

        /// <summary>
        /// Test method
        /// </summary>
        [Test]
        public void CanMaterializeObject()
        {
            var foo = new Foo();
            var om = new ObjectMaterializer<Foo>();
            om.Add("name", delegate(Foo entity, string value)
            {
                entity.Name = value;
            });
            om.Add("age", delegate(Foo entity, string value)
            {
                // Parsing turns "10" into 10; a non-numeric string would make int.Parse throw
                // inside the setter.
                entity.Age = int.Parse(value);
            });
            om["name"](foo, "Foo's name");
            om["age"](foo, "10");

            Assert.AreEqual(10, foo.Age);
            Assert.AreEqual("Foo's name", foo.Name);
        }
    }
}
