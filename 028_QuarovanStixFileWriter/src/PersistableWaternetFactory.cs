/*
 * Converts a stability model's water net into the persistence format: the phreatic line and the
 * head lines become persistable head lines, and each reference line is linked to the head line it
 * belongs to. Create resets a dictionary that the private Create overloads share. Each converted
 * head line is recorded there, so reference lines and the phreatic-line id can look up its
 * persisted id. Head lines must therefore be converted before reference lines. Ids are drawn in
 * this order: the net, then the head lines with the phreatic line first, then the reference lines.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Components.Persistence.Stability.Version2.Data;
using Quarovan.MacroStability.CSharpWrapper.Water;

namespace Quarovan.StixFileWriter
{
    internal class PersistableWaternetFactory
    {
        /// <summary>
        /// Maps each source head line to its persisted form. It is rebuilt on every public Create
        /// call, so entries do not carry over between calls on one instance.
        /// </summary>
        private Dictionary<HeadLine, PersistableHeadLine> createdHeadLines;

        public IEnumerable<PersistableWaternet> Create(Waternet waterNet, IdFactory idFactory)
        {
            if (waterNet == null)
            {
                throw new ArgumentNullException("waterNet");
            }

            if (idFactory == null)
            {
                throw new ArgumentNullException("idFactory");
            }

            // Adding the same head line twice, as judged by the comparer below, makes
            // Dictionary.Add throw an ArgumentException.
            createdHeadLines = new Dictionary<HeadLine, PersistableHeadLine>(new PhreaticLineComparer());

            return new PersistableWaternet[]
            {
                CreateNet(waterNet, idFactory)
            };
        }

        private PersistableWaternet CreateNet(Waternet waterNet, IdFactory idFactory)
        {
            string persistableId = idFactory.Create();

            var headLines = waterNet.HeadLines.ToList();

            if (waterNet.PhreaticLine != null)
            {
                // Inserting at index 0 gives the phreatic line the first head-line id and the
                // first place in the persisted list.
                headLines.Insert(0, waterNet.PhreaticLine);
            }

            // ToArray converts and registers every head line now, before the reference lines below
            // look them up.
            var persistedHeadLines = headLines.Select(hl => Create(hl, idFactory)).ToArray();

            // A null ReferenceLines collection leaves this list null. A reference line whose
            // AssociatedHeadLine was not converted above makes the dictionary lookup throw a
            // KeyNotFoundException.
            List<PersistableReferenceLine> persistedReferenceLines = waterNet.ReferenceLines?.Select(rl => Create(rl, idFactory)).ToList();

            if (persistedReferenceLines != null)
            {
                // Iterates backwards so that RemoveAt does not shift entries that have not been
                // visited yet.
                for (var i = persistedReferenceLines.Count - 1; i >= 0; i--)
                {
                    if (persistedReferenceLines[i] == null)
                    {
                        persistedReferenceLines.RemoveAt(i);
                    }
                }
            }

            return new PersistableWaternet
            {
                Id = persistableId,
                UnitWeightWater = waterNet.UnitWeightWater,
                HeadLines = persistedHeadLines,
                ReferenceLines = persistedReferenceLines,
                PhreaticLineId = waterNet.PhreaticLine != null ? createdHeadLines[waterNet.PhreaticLine].Id : null
            };
        }

        private PersistableHeadLine Create(HeadLine phreaticLine, IdFactory idFactory)
        {
            // The check runs before an id is drawn, so a rejected line consumes no id.
            if (phreaticLine.Points.Count < 2)
            {
                throw new LessThanTwoPointsOnHeadLineException(
                    StixWriterErrorStrings.LessThanTwoPointsOnHeadLineErrorString, "phreaticLine");
            }

            string persistableId = idFactory.Create();

            var persistableHeadLine = new PersistableHeadLine
            {
                Id = persistableId,
                Label = phreaticLine.Name,
                Points = phreaticLine.Points.Select(point => new PersistablePoint(point.X, point.Z)).ToArray()
            };

            createdHeadLines.Add(phreaticLine, persistableHeadLine);

            return persistableHeadLine;
        }

        private PersistableReferenceLine Create(ReferenceLine waterNetLine, IdFactory idFactory)
        {
            if (waterNetLine.Points.Count < 2)
            {
                throw new LessThanTwoPointsOnWaterNetLineException(
                    StixWriterErrorStrings.LessThanTwoPointsOnWaterNetLineErrorString, "waterNetLine");
            }

            string correspondingHeadLineId = createdHeadLines[waterNetLine.AssociatedHeadLine].Id;

            string persistableId = idFactory.Create();

            // Only the top head line is linked; the bottom head line id is always left null.
            var persistableReferenceLine = new PersistableReferenceLine
            {
                Id = persistableId,
                Label = waterNetLine.Name,
                Points = waterNetLine.Points.Select(point => new PersistablePoint(point.X, point.Z)).ToArray(),
                TopHeadLineId = correspondingHeadLineId,
                BottomHeadLineId = null
            };

            return persistableReferenceLine;
        }

        private class PhreaticLineComparer : IEqualityComparer<HeadLine>
        {
            /// <summary>
            /// Keys are matched with the == operator and the type's own GetHashCode.
            /// </summary>
            public bool Equals(HeadLine x, HeadLine y)
            {
                return x == y;
            }

            public int GetHashCode(HeadLine obj)
            {
                return obj.GetHashCode();
            }
        }
    }
}
