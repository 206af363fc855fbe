/*
 * Builds a domain Waternet and a list of log messages from a waternet creator output. The entry
 * method transfers the waternet first and then the messages. The waternet transfer fills a table
 * from integer keys to the head line objects it creates, first the phreatic line and then the head
 * lines, so that waternet lines handled afterwards can be linked to their head line by key. Each
 * line's coordinates are copied as X/Z points before the point string is synced.
 */
using System.Collections.Generic;

using Quarovan.Geo.Common.Geometry;
using Quarovan.Geo.Common.Standard;
using Quarovan.MacroStability.Io.XmlWaternetCreatorOutput;

namespace Quarovan.MacroStability.Interface
{
    public static class FillDomainFromWaternetCreatorOutput
    {
        #region Public Methods

        public static Waternet CreateWaternetOutput(WaternetCreatorOutputType waternetCreatorOutput, out List<LogMessage> domainLogMessages)
        {
            // Key table shared within one conversion: written while the phreatic and head lines
            // are built, read when a waternet line names its associated head line.
            var keyDictionary = new Dictionary<int, object>();
            Waternet waternetOutput;
            TransferWaternet(waternetCreatorOutput.Waternet, out waternetOutput, keyDictionary);
            TransferMessages(waternetCreatorOutput.Messages, out domainLogMessages);

            return waternetOutput;
        }

        #endregion

        #region Algemene methodes

        /// <summary>
        /// The list is created even when the input messages are null, so CreateWaternetOutput
        /// always hands back a non-null, possibly empty, list.
        /// </summary>
        private static void TransferMessages(MessagesTypeMessage[] waternetCreatorMessages, out List<LogMessage> domainLogMessages)
        {
            domainLogMessages = new List<LogMessage>();
            if (waternetCreatorMessages != null)
            {
                for (int i = 0; i < waternetCreatorMessages.Length; i++)
                {
                    var message = waternetCreatorMessages[i];
                    domainLogMessages.Add(new LogMessage
                    {
                        Message = message.Message,
                        MessageType = ConversionHelper.ConvertWaternetCreatorOutputToDomainType(message.MessageType),
                    });
                }
            }
        }

        private static void TransferWaternet(WaternetType inputWaternet, out Waternet waternet, Dictionary<int, object> keyDictionary)
        {
            // A null input waternet gives a null result, and the key table stays empty.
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

                    var key = inputWaternet.PhreaticLine.Key;
                    // Registering the phreatic line under its key lets a head line with the same
                    // key reuse this object, and lets a waternet line point to it.
                    keyDictionary[key] = waternet.PhreaticLine;
                }

                if (inputWaternet.HeadLines != null)
                {
                    foreach (var inputHeadLine in inputWaternet.HeadLines)
                    {
                        var key = inputHeadLine.Key;
                        // A key seen before, for example the phreatic line's key or a repeated
                        // head line key, adds the existing object instead of a copy. The same
                        // instance can then be both the phreatic line and an entry of
                        // HeadLineList.
                        if (!keyDictionary.ContainsKey(key))
                        {
                            var headLine = new HeadLine();
                            CopyWaternetLineToGeometryPointString(inputHeadLine.WaternetLine, headLine);

                            keyDictionary[key] = headLine;
                            waternet.HeadLineList.Add(headLine);
                        }
                        else
                        {
                            waternet.HeadLineList.Add((HeadLine) keyDictionary[key]);
                        }
                    }
                }

                if (inputWaternet.WaternetLines != null)
                {
                    foreach (var inputWaternetLine in inputWaternet.WaternetLines)
                    {
                        var waternetLine = new WaternetLine();
                        CopyWaternetLineToGeometryPointString(inputWaternetLine, waternetLine);
                        // The associated key must already be registered by the phreatic or head
                        // line steps above; an unknown key throws KeyNotFoundException. Without
                        // the specified flag, HeadLine is not assigned here.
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
            // Points is iterated without a null check; each coordinate becomes a point carrying
            // only X and Z.
            foreach (var coordinate in inputWaternetLine.Points)
            {
                geometryPointString.Points.Add(new GeometryPoint
                {
                    X = coordinate.X,
                    Z = coordinate.Z,
                });
            }

            // Called once, after every point of the line has been added.
            geometryPointString.SyncCalcPoints();
        }

        #endregion
    }
}
