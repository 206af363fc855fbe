/*
 * Converts a domain waternet and an optional list of log messages into the XML output type of the
 * waternet creator. CreateWaternetCreatorOutput owns one key dictionary and passes it through
 * TransferWaternet, TransferHeadLine and the point copier. Every line gets an integer key in that
 * dictionary, and waternet lines refer to their head line by that key. The phreatic line is keyed
 * first, then the head line list in order, then any head lines that only waternet lines refer to.
 */
using System.Collections.Generic;
using Quarovan.Geo.Common.Geometry;
using Quarovan.Geo.Common.Standard;
using Quarovan.MacroStability.Io.XmlWaternetCreatorOutput;

namespace Quarovan.MacroStability.Interface
{
    public static class FillWaternetCreatorOutputFromDomain
    {
        public static WaternetCreatorOutputType CreateWaternetCreatorOutput(Geo.Common.Geometry.Waternet waternet, 
            List<LogMessage> logMessages)
        {
            // Shared by every transfer below, so a line that is reached twice keeps one key and is
            // exported once.
            var keyDictionary = new Dictionary<object, int>();

            var waternetCreatorOutput = new WaternetCreatorOutputType();
            WaternetType inputWaternet;
            TransferWaternet(waternet, out inputWaternet, keyDictionary);
            waternetCreatorOutput.Waternet = inputWaternet;

            // Stays null when the log list is null or empty, so Messages is then left unset rather
            // than set to an empty array.
            MessagesTypeMessage[] waternetCreatorMessages = null;
            var containsLog = logMessages != null && logMessages.Count > 0;
            if (containsLog) 
            {
                waternetCreatorMessages = new MessagesTypeMessage[logMessages.Count];
                TransferLogMessages(logMessages, waternetCreatorMessages);
            }

            waternetCreatorOutput.Messages = waternetCreatorMessages;

            return waternetCreatorOutput;
        }

        /// <summary>
        /// Fills messages index for index with the list, so the array must be at least as long as
        /// domainLogMessages.
        /// </summary>
        private static void TransferLogMessages(List<LogMessage> domainLogMessages, MessagesTypeMessage[] messages)
        {
            if (domainLogMessages != null)
            {
                for (var i = 0; i < domainLogMessages.Count; i++)
                {
                    var domainLogMessage = domainLogMessages[i];
                    messages[i] = new MessagesTypeMessage
                    {
                        Message = domainLogMessage.Message,
                        MessageType = ConversionHelper.ConvertToWaternetCreatorOutputType(
                            domainLogMessage.MessageType)
                    };
                }
            }
        }

        private static void TransferWaternet(Geo.Common.Geometry.Waternet waternet,
            out WaternetType inputWaternet, Dictionary<object, int> keyDictionary)
        {
            // A null waternet gives a null Waternet in the output, with no lines.
            inputWaternet = null;
            if (waternet != null)
            {
                inputWaternet = new WaternetType
                {
                    Name = waternet.Name,
                    UnitWeightWaterSpecified = true,
                    UnitWeightWater = waternet.UnitWeightWater
                };

                // An empty phreatic line is skipped and gets no key.
                if (waternet.PhreaticLine != null && waternet.PhreaticLine.Count > 0)
                {
                    inputWaternet.PhreaticLine = new HeadLineType
                    {
                        WaternetLine = new WaternetLineType()
                    };
                    CopyGeometryPointStringToWaternetLine(waternet.PhreaticLine, 
                        inputWaternet.PhreaticLine.WaternetLine);
                    InterfaceHelper.AddKey(keyDictionary, waternet.PhreaticLine);
                    // The indexer expects AddKey to have put the line in the dictionary and throws
                    // KeyNotFoundException if it has not.
                    inputWaternet.PhreaticLine.Key = keyDictionary[waternet.PhreaticLine];
                }

                // Starts as an empty array, not null, so the Resize below always has an array to
                // grow.
                inputWaternet.HeadLines = new HeadLineType[0];
                if (waternet.HeadLineList != null && waternet.HeadLineList.Count > 0)
                {
                    inputWaternet.HeadLines = new HeadLineType[waternet.HeadLineList.Count];
                    for (var i = 0; i < waternet.HeadLineList.Count; i++)
                    {
                        var domainHeadLine = waternet.HeadLineList[i];
                        var headLine = new HeadLineType();
                        TransferHeadLine(keyDictionary, domainHeadLine, headLine);
                        inputWaternet.HeadLines[i] = headLine;
                    }
                }

                // With no waternet lines, WaternetLines stays null.
                if (waternet.WaternetLineList != null && waternet.WaternetLineList.Count > 0)
                {
                    inputWaternet.WaternetLines = new WaternetTypeWaternetLine[waternet.WaternetLineList.Count];
                    for (var i = 0; i < waternet.WaternetLineList.Count; i++)
                    {
                        inputWaternet.WaternetLines[i] = new WaternetTypeWaternetLine();
                        CopyGeometryPointStringToWaternetLine(waternet.WaternetLineList[i], inputWaternet.WaternetLines[i]);

                        var headLine = waternet.WaternetLineList[i].HeadLine;
                        if (headLine != null)
                        {
                            inputWaternet.WaternetLines[i].AssociatedHeadLineSpecified = true;
                            // A head line that is already keyed is not added again. This includes
                            // the phreatic line when it is the same object, so the waternet line
                            // then points at the phreatic line's key.
                            if (!keyDictionary.ContainsKey(headLine))
                            {
                                // new headline found which is not in the headLineslist:
                                var domainHeadLine = headLine;
                                var tempHeadLine = new HeadLineType();
                                TransferHeadLine(keyDictionary, domainHeadLine, tempHeadLine);
                                // Appends one slot. For example, with 2 exported head lines the
                                // array grows to 3 and the new line goes at index 2, after those
                                // from HeadLineList.
                                var length = inputWaternet.HeadLines.Length + 1;
                                var headLines = inputWaternet.HeadLines;
                                System.Array.Resize(ref headLines, length);
                                headLines[length - 1] = tempHeadLine;
                                inputWaternet.HeadLines = headLines;
                            }
                            // This only works because TransferHeadLine has keyed the head line,
                            // either in the list loop above or just now.
                            inputWaternet.WaternetLines[i].AssociatedHeadLine = keyDictionary[headLine];
                        }
                    }
                }
            }
        }

        private static void TransferHeadLine(Dictionary<object, int> keyDictionary, GeometryPointString domainHeadLine,
            HeadLineType inputHeadLine)
        {
            // Keys the line before the copy, so the key lookup at the end finds it.
            InterfaceHelper.AddKey(keyDictionary, domainHeadLine);
            inputHeadLine.WaternetLine = new WaternetLineType();
            CopyGeometryPointStringToWaternetLine(domainHeadLine, inputHeadLine.WaternetLine);
            inputHeadLine.Key = keyDictionary[domainHeadLine];
        }

        /// <summary>
        /// The target array is sized from Count, so Points must hold at least Count items. Only X
        /// and Z are copied into each new point.
        /// </summary>
        private static void CopyGeometryPointStringToWaternetLine(GeometryPointString geometryPointString, 
            WaternetLineType inputWaternetLine)
        {
            inputWaternetLine.Name = geometryPointString.Name;
            inputWaternetLine.Points = new Point2DType[geometryPointString.Count];
            for (var i = 0; i < geometryPointString.Count; i++)
            {
                inputWaternetLine.Points[i] = new Point2DType
                {
                    X = geometryPointString.Points[i].X,
                    Z = geometryPointString.Points[i].Z
                };
            }
        }
    }
}
