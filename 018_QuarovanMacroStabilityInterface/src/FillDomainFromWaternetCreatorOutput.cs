/*
 * Builds a domain Waternet and a list of log messages from waternet creator output. The phreatic
 * line, the head lines and the waternet lines are copied in that order, with a shared key
 * dictionary linking waternet lines to head line objects by integer key. The log messages are
 * filled separately and do not depend on the waternet.
 */
namespace Quarovan.MacroStability.Interface
{
    using System.Collections.Generic;
    using Quarovan.Geo.Common.Geometry;
    using Quarovan.Geo.Common.Standard;
    using Quarovan.MacroStability.Io.XmlWaternetCreatorOutput;

    /// <summary>
    /// Static class for filling the model from waternet creator output
    /// </summary>
    public static class FillDomainFromWaternetCreatorOutput
    {
        /// <summary>
        /// Create the waternet output
        /// </summary>
        /// <param name="waternetCreatorOutput">The Waternet Creator output</param>
        /// <param name="domainLogMessages">log messages out</param>
        /// <returns>Waternet results</returns>
        public static Waternet CreateWaternetOutput(WaternetCreatorOutputType waternetCreatorOutput, out List<LogMessage> domainLogMessages)
        {
            Waternet waternet;
            // Maps input keys to the head line objects already created, so that the same key
            // always resolves to one shared object.
            var keyDictionary = new Dictionary<int, object>();

            TransferWaternet(waternetCreatorOutput.Waternet, out waternet, keyDictionary);
            // Messages are transferred even when the input waternet is null and the returned
            // waternet is null.
            TransferMessages(waternetCreatorOutput.Messages, out domainLogMessages);

            return waternet;
        }

        private static void TransferMessages(MessagesTypeMessage[] waternetCreatorMessages, out List<LogMessage> domainLogMessages)
        {
            domainLogMessages = new List<LogMessage>();
            // A null message array gives an empty list rather than null.
            if (waternetCreatorMessages != null)
            {
                for (var i = 0; i < waternetCreatorMessages.Length; i++)
                {
                    var message = waternetCreatorMessages[i];
                    domainLogMessages.Add(new LogMessage
                    {
                        Message = message.Message,
                        MessageType = ConversionHelper.ConvertWaternetCreatorOutputToDomainType(message.MessageType)
                    });
                }
            }
        }

        private static void TransferWaternet(WaternetType inputWaternet, out Waternet waternet, Dictionary<int, object> keyDictionary)
        {
            // A null input waternet leaves the out value null, and nothing further is copied.
            waternet = null;
            if (inputWaternet != null)
            {
                waternet = new Waternet
                {
                    Name = inputWaternet.Name,
                    UnitWeightWater = inputWaternet.UnitWeightWater
                };
                if (inputWaternet.PhreaticLine != null)
                {
                    waternet.PhreaticLine = new HeadLine();
                    CopyWaternetLineToGeometryPointString(inputWaternet.PhreaticLine.WaternetLine, waternet.PhreaticLine);
                    int headlineKey = inputWaternet.PhreaticLine.Key;
                    // The phreatic line is registered first, so head lines and waternet lines that
                    // use its key get this same object.
                    keyDictionary[headlineKey] = waternet.PhreaticLine;
                }

                if (inputWaternet.HeadLines != null)
                {
                    foreach (HeadLineType inputHeadLine in inputWaternet.HeadLines)
                    {
                        var key = inputHeadLine.Key;
                        // A repeated key, or one equal to the phreatic line key, reuses the
                        // existing object. For example, with phreatic key 1 and head line keys 1
                        // and 2, HeadLineList holds the phreatic line and one new head line for
                        // key 2.
                        if (!keyDictionary.ContainsKey(key))
                        {
                            var headLine = new HeadLine();
                            CopyWaternetLineToGeometryPointString(inputHeadLine.WaternetLine, headLine);
                            keyDictionary[key] = headLine;
                            waternet.HeadLineList.Add(headLine);
                        }
                        else
                        {
                            // The cast holds because only HeadLine objects are stored in the
                            // dictionary.
                            waternet.HeadLineList.Add((HeadLine) keyDictionary[key]);
                        }
                    }
                }

                if (inputWaternet.WaternetLines != null)
                {
                    foreach (WaternetTypeWaternetLine inputWaternetLine in inputWaternet.WaternetLines)
                    {
                        var waternetLine = new WaternetLine();
                        CopyWaternetLineToGeometryPointString(inputWaternetLine, waternetLine);
                        // The associated key must already be registered by the phreatic line or a
                        // head line, or the dictionary lookup throws KeyNotFoundException. This is
                        // why waternet lines are handled last.
                        if (inputWaternetLine.AssociatedHeadLineSpecified)
                        {
                            waternetLine.HeadLine = (GeometryPointString) keyDictionary[inputWaternetLine.AssociatedHeadLine];
                        }

                        waternet.WaternetLineList.Add(waternetLine);
                    }
                }
            }
        }

        private static void CopyWaternetLineToGeometryPointString(WaternetLineType inputWaternetLine, GeometryPointString geometryPointString)
        {
            geometryPointString.Name = inputWaternetLine.Name;
            foreach (Point2DType inputPoint2D in inputWaternetLine.Points)
            {
                // Input X and Z are copied as given; no other coordinate is set on the point.
                geometryPointString.Points.Add(new GeometryPoint {X = inputPoint2D.X, Z = inputPoint2D.Z});
            }

            // Runs after all points have been added, so it sees the complete point list.
            geometryPointString.SyncCalcPoints();
        }
    }
}
