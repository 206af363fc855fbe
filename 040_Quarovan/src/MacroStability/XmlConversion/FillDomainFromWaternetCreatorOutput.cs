/*
 * Builds a domain Waternet and a list of log messages from a waternet-creator XML output. A
 * dictionary keyed by the XML integer keys is shared through the transfer, so each key resolves to
 * one domain HeadLine object. Waternet lines can then point at those same objects. The phreatic
 * line and head lines must be registered before waternet lines are read, because the waternet
 * lines look up their associated head line by key.
 */
using System.Collections.Generic;
using Quarovan.Geo.Common.Geometry;
using Quarovan.Geo.Common.Standard;
using Quarovan.MacroStability.Io.XmlWaternetCreatorOutput;

namespace Quarovan.MacroStability.XmlConversion
{
    public static class FillDomainFromWaternetCreatorOutput
    {
        public static Waternet CreateWaternetOutput(WaternetCreatorOutputType waternetCreatorOutput, 
            out List<LogMessage> domainLogMessages)
        {
            // Holds XML key to HeadLine instance; it lives only for this call, so keys never leak
            // between conversions.
            Dictionary<int, object> keyDictionary = new Dictionary<int, object>();

            TransferWaternet(waternetCreatorOutput.Waternet, out Waternet domainWaternet, keyDictionary);
            // Messages are transferred even when the waternet is null, so the caller can get a
            // null Waternet together with messages.
            TransferMessages(waternetCreatorOutput.Messages, out domainLogMessages);

            return domainWaternet;
        }

        private static void TransferMessages(MessagesTypeMessage[] waternetCreatorMessages, out List<LogMessage> domainLogMessages)
        {
            domainLogMessages = new List<LogMessage>();
            // A null message array yields an empty list rather than null.
            if (waternetCreatorMessages != null)
            {
                for (int i = 0; i < waternetCreatorMessages.Length; i++)
                {
                    MessagesTypeMessage xmlMessage = waternetCreatorMessages[i];

                    domainLogMessages.Add(new LogMessage
                    {
                        Message = xmlMessage.Message,
                        MessageType = ConversionHelper.ConvertWaternetCreatorOutputToDomainType(xmlMessage.MessageType)
                    });
                }
            }
        }

        private static void TransferWaternet(WaternetType inputWaternet, out Waternet waternet, Dictionary<int, object> keyDictionary)
        {
            // Stays null when the input has no waternet.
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
                    int key = inputWaternet.PhreaticLine.Key;
                    // Registered before the head lines so that a head line with the same key
                    // reuses the phreatic line object instead of creating a copy.
                    keyDictionary[key] = waternet.PhreaticLine;
                }

                if (inputWaternet.HeadLines != null)
                {
                    foreach (HeadLineType headline in inputWaternet.HeadLines)
                    {
                        int key = headline.Key;
                        if (!keyDictionary.ContainsKey(key))
                        {
                            var geometryHeadline = new HeadLine();
                            CopyWaternetLineToGeometryPointString(headline.WaternetLine, geometryHeadline);
                            keyDictionary[key] = geometryHeadline;

                            waternet.HeadLineList.Add(geometryHeadline);
                        }
                        else
                        {
                            // The same object can appear in HeadLineList more than once if keys
                            // repeat.
                            waternet.HeadLineList.Add(keyDictionary[key] as HeadLine);
                        }
                    }
                }

                if (inputWaternet.WaternetLines != null)
                {
                    foreach (WaternetTypeWaternetLine xmlWaternetLine in inputWaternet.WaternetLines)
                    {
                        WaternetLine waternetLine = new WaternetLine();
                        CopyWaternetLineToGeometryPointString(xmlWaternetLine, waternetLine);

                        if (xmlWaternetLine.AssociatedHeadLineSpecified)
                        {
                            // This relies on the key having been registered above. An unknown key
                            // throws KeyNotFoundException, and a key whose object is not a
                            // HeadLine makes the cast throw.
                            waternetLine.HeadLine = (HeadLine)keyDictionary[xmlWaternetLine.AssociatedHeadLine];
                        }

                        waternet.WaternetLineList.Add(waternetLine);
                    }
                }
            }
        }

        /// <remarks>This method will also call SyncCalcPoints on the geometryPointString</remarks>
        private static void CopyWaternetLineToGeometryPointString(WaternetLineType inputWaternetLine, GeometryPointString geometryPointString)
        {
            geometryPointString.Name = inputWaternetLine.Name;
            // Only X and Z are copied. Points are appended to whatever the target already holds,
            // which is empty for the freshly created lines passed in here.
            foreach (Point2DType point in inputWaternetLine.Points)
            {
                geometryPointString.Points.Add(new GeometryPoint { X = point.X, Z = point.Z });
            }
            geometryPointString.SyncCalcPoints();
        }
    }
}
