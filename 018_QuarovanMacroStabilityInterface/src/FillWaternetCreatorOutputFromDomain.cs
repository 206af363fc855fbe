using System.Collections.Generic;
using Quarovan.Geo.Common.Geometry;
using Quarovan.Geo.Common.Standard;
using Quarovan.MacroStability.Io.XmlWaternetCreatorOutput;

namespace Quarovan.MacroStability.Interface
{
    /// <summary>
    /// Class containing the functions to fill the external representation of waternet
    /// from the internal kernel representation
    /// </summary>
    public static class FillWaternetCreatorOutputFromDomain
    {
        /// <summary>
        /// Fills the external representation of a WaternetCreator
        /// from the internal kernel representation
        /// </summary>
        /// <param name="waternet">Object holding all internal information concerning the waternet</param>
        /// <param name="logMessages">Log messages of the waternet creation.</param>
        /// <returns>
        /// Object holding all external information concerning the waternet
        /// </returns>
        public static WaternetCreatorOutputType CreateWaternetCreatorOutput(Waternet waternet, List<LogMessage> logMessages)
        {
            // One dictionary for the whole call, keyed by the domain line objects, so that a line
            // met twice gets the same key and head line references can be resolved to keys.
            var keyDictionary = new Dictionary<object, int>();
            var waternetCreatorOutput = new WaternetCreatorOutputType();

            WaternetType inputWaternet;
            // A null waternet leaves the output Waternet null.
            TransferWaternet(waternet, out inputWaternet, keyDictionary);
            waternetCreatorOutput.Waternet = inputWaternet;

            // With no log messages the output carries a null Messages array, not an empty one.
            MessagesTypeMessage[] messages = null;
            if (logMessages != null && logMessages.Count > 0)
            {
                messages = new MessagesTypeMessage[logMessages.Count];
                // The array is sized to the list count, and TransferLogMessages fills it index by
                // index.
                TransferLogMessages(logMessages, messages);
            }
            waternetCreatorOutput.Messages = messages;

            return waternetCreatorOutput;
        }

        /// <summary>
        /// Transfers the <see cref="LogMessage"/> to <see cref="MessagesTypeMessage"/>.
        /// </summary>
        /// <param name="domainLogMessages">The domain log messages.</param>
        /// <param name="messages">The messages.</param>
        private static void TransferLogMessages(List<LogMessage> domainLogMessages, MessagesTypeMessage[] messages)
        {
            if (domainLogMessages != null)
            {
                for (int i = 0; i < domainLogMessages.Count; i++)
                {
                    LogMessage newLogMessage = domainLogMessages[i];
                    messages[i] = new MessagesTypeMessage
                    {
                        Message = newLogMessage.Message,
                        MessageType = ConversionHelper.ConvertToWaternetCreatorOutputType(newLogMessage.MessageType)
                    };
                }
            }
        }

        /// <summary>
        /// Transfers the <see cref="Waternet"/> to <see cref="WaternetType"/>.
        /// </summary>
        /// <param name="waternet">The waternet.</param>
        /// <param name="inputWaternet">The input waternet.</param>
        /// <param name="keyDictionary">The key dictionary.</param>
        private static void TransferWaternet(Waternet waternet, out WaternetType inputWaternet, Dictionary<object, int> keyDictionary)
        {
            inputWaternet = null;
            if (waternet != null)
            {
                inputWaternet = new WaternetType
                {
                    Name = waternet.Name,
                    UnitWeightWaterSpecified = true,
                    UnitWeightWater = waternet.UnitWeightWater
                };

                // Phreatic line
                if (waternet.PhreaticLine != null && waternet.PhreaticLine.Count > 0)
                {
                    // The phreatic line is only written when it has at least one point; otherwise
                    // PhreaticLine stays null.
                    inputWaternet.PhreaticLine = new HeadLineType { WaternetLine = new WaternetLineType() };

                    // Copy the points
                    CopyGeometryPointStringToWaternetLine(waternet.PhreaticLine, inputWaternet.PhreaticLine.WaternetLine);
                    
                    // Put the phretic line in the keydictionary and assign the key
                    InterfaceHelper.AddKey(keyDictionary, waternet.PhreaticLine);
                    // The phreatic line shares the key dictionary with the head lines, so a
                    // waternet line whose head line is this same object gets the phreatic key and
                    // adds no extra head line.
                    inputWaternet.PhreaticLine.Key = keyDictionary[waternet.PhreaticLine];
                }

                // Initialize headlines to an empty array for the next part
                inputWaternet.HeadLines = new HeadLineType[0];

                if (waternet.HeadLineList != null && waternet.HeadLineList.Count > 0)
                {
                    // Listed head lines are keyed first, so they keep their list order at the
                    // front of HeadLines.
                    inputWaternet.HeadLines = new HeadLineType[waternet.HeadLineList.Count];

                    for (int i = 0; i < waternet.HeadLineList.Count; i++)
                    {
                        HeadLine domainHeadLine = waternet.HeadLineList[i];
                        var inputHeadLine = new HeadLineType();
                        TransferHeadLine(keyDictionary, domainHeadLine, inputHeadLine);
                        inputWaternet.HeadLines[i] = inputHeadLine;
                    }
                }

                // Process waternetlines
                if (waternet.WaternetLineList != null && waternet.WaternetLineList.Count > 0)
                {
                    // Unlike HeadLines, WaternetLines stays null when there are no waternet lines.
                    inputWaternet.WaternetLines = new WaternetTypeWaternetLine[waternet.WaternetLineList.Count];
                    for (int i = 0; i < waternet.WaternetLineList.Count; i++)
                    {
                        inputWaternet.WaternetLines[i] = new WaternetTypeWaternetLine();

                        // Copy the points
                        CopyGeometryPointStringToWaternetLine(waternet.WaternetLineList[i], inputWaternet.WaternetLines[i]);

                        // If there is an associated headline, associate both the headline and the waternetline in this section
                        if (waternet.WaternetLineList[i].HeadLine != null)
                        {
                            // Only waternet lines with a head line get an AssociatedHeadLine; the
                            // others leave it unspecified.
                            inputWaternet.WaternetLines[i].AssociatedHeadLineSpecified = true;
                            GeometryPointString domainHeadLine = waternet.WaternetLineList[i].HeadLine;

                            // A head line missing from HeadLineList is appended once, and later
                            // lines reuse its key. For example, with 2 listed head lines and two
                            // waternet lines pointing to one unlisted line, HeadLines ends with 3
                            // entries.
                            if (!keyDictionary.ContainsKey(domainHeadLine))
                            {
                                // Create a head line
                                var inputHeadLine = new HeadLineType();
                                TransferHeadLine(keyDictionary, domainHeadLine, inputHeadLine);
                                int arrayCount = inputWaternet.HeadLines.Length + 1;
                                HeadLineType[] arrayHeadLines = inputWaternet.HeadLines;
                                // Array.Resize hands back a new array, so the result has to be
                                // assigned back to HeadLines.
                                System.Array.Resize(ref arrayHeadLines, arrayCount);
                                arrayHeadLines[arrayCount - 1] = inputHeadLine;
                                inputWaternet.HeadLines = arrayHeadLines;
                            }

                            // Assign the correct head line key
                            inputWaternet.WaternetLines[i].AssociatedHeadLine = keyDictionary[domainHeadLine];
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Transfers the <see cref="HeadLine"/> to <see cref="HeadLineType"/>.
        /// </summary>
        /// <param name="keyDictionary">The key dictionary.</param>
        /// <param name="domainHeadLine">The domain head line.</param>
        /// <param name="inputHeadLine">The input head line.</param>
        private static void TransferHeadLine(Dictionary<object, int> keyDictionary, GeometryPointString domainHeadLine, HeadLineType inputHeadLine)
        {
            // The key is added before the lookup below, which would throw if it were missing.
            InterfaceHelper.AddKey(keyDictionary, domainHeadLine);
            inputHeadLine.WaternetLine = new WaternetLineType();
            CopyGeometryPointStringToWaternetLine(domainHeadLine, inputHeadLine.WaternetLine);
            inputHeadLine.Key = keyDictionary[domainHeadLine];
        }

        /// <summary>
        /// Copies the <see cref="GeometryPointString" /> to <see cref="WaternetLineType" />.
        /// </summary>
        /// <param name="geometryPointString">Geometry Pointstring from type Waternet, WaternetLine or HeadLine</param>
        /// <param name="inputWaternetLine">Waternetline for Output.xml</param>
        private static void CopyGeometryPointStringToWaternetLine(GeometryPointString geometryPointString, WaternetLineType inputWaternetLine)
        {
            inputWaternetLine.Name = geometryPointString.Name;
            inputWaternetLine.Points = new Point2DType[geometryPointString.Count];
            for (int j = 0; j < geometryPointString.Count; j++)
            {
                // Only X and Z are copied, and Count is taken to match the length of Points.
                inputWaternetLine.Points[j] = new Point2DType {X = geometryPointString.Points[j].X, Z = geometryPointString.Points[j].Z};
            }
        }
    }
}
