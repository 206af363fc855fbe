/*
 * Builds a waternet creator output object from a domain waternet and an optional list of log
 * messages. The phreatic line, head lines and waternet lines are each copied into the XML types as
 * a name plus X/Z points. Every head line object, and the phreatic line, is given an integer key
 * through one dictionary shared by the whole transfer. Waternet lines then refer to their head
 * line by that key instead of holding a copy. A head line reached only through a waternet line is
 * appended to the head line array the first time it is seen.
 */
using Quarovan.Geo.Common.Geometry;
using Quarovan.Geo.Common.Standard;
using Quarovan.MacroStability.Io;
using Quarovan.MacroStability.Io.XmlWaternetCreatorOutput;
using System;
using System.Collections.Generic;

namespace Quarovan.MacroStability.XmlConversion
{
	/// <summary>
	/// Fill waternet creator output object using domain objects
	/// </summary>
	public static class FillWaternetCreatorOutputFromDomain
	{
		/// <summary>
		/// Creates the waternet creator output.
		/// </summary>
		/// <param name="waternet">The waternet.</param>
		public static WaternetCreatorOutputType CreateWaternetCreatorOutput(Waternet waternet, List<LogMessage> logMessages)
		{
			// Keyed by object reference, so the same domain line found in two places is recognised
			// and resolves to one key.
			var keyDictionary = new Dictionary<object, int>();
			var waternetCreatorOutputType = new WaternetCreatorOutputType();

			WaternetType inputWaternet;
			TransferWaternet(waternet, out inputWaternet, keyDictionary);
			waternetCreatorOutputType.Waternet = inputWaternet;

			// Messages stays null rather than an empty array when the log list is null or empty.
			MessagesTypeMessage[] messages = null;
			if (logMessages != null && logMessages.Count > 0)
			{
				messages = new MessagesTypeMessage[logMessages.Count];
				TransferLogMessages(logMessages, messages);
			}
			waternetCreatorOutputType.Messages = messages;

			return waternetCreatorOutputType;
		}

		private static void TransferLogMessages(List<LogMessage> domainLogMessages,
			MessagesTypeMessage[] messages)
		{
			if (domainLogMessages != null)
			{
				for (int i = 0; i < domainLogMessages.Count; i++)
				{
					LogMessage logMessage = domainLogMessages[i];
					messages[i] = new MessagesTypeMessage
						{
							Message = logMessage.Message,
							MessageType = ConversionHelper.ConvertToWaternetCreatorOutputType(logMessage.MessageType)
						};
				}
			}
		}

		private static void TransferWaternet(Waternet waternet, out WaternetType inputWaternet,
			Dictionary<object, int> keyDictionary)
		{
			// A null waternet leaves the output's Waternet null.
			inputWaternet = null;

			if (waternet != null)
			{
				// UnitWeightWaterSpecified is set so that the unit weight is marked as present in
				// the output.
				inputWaternet = new WaternetType { Name = waternet.Name, UnitWeightWaterSpecified = true, UnitWeightWater = waternet.UnitWeightWater };

				if (waternet.PhreaticLine != null && waternet.PhreaticLine.Count > 0)
				{
					inputWaternet.PhreaticLine = new HeadLineType { WaternetLine = new WaternetLineType() };
					CopyGeometryPointStringToWaternetLine(waternet.PhreaticLine, inputWaternet.PhreaticLine.WaternetLine);

					// The phreatic line gets a key from the same dictionary as the head lines.
					XmlConversionHelper.AddKey(keyDictionary, waternet.PhreaticLine);
					inputWaternet.PhreaticLine.Key = keyDictionary[waternet.PhreaticLine];
				}

				// Starts as an empty array, not null, so the resize below always has an array to
				// grow even when HeadLineList is empty.
				inputWaternet.HeadLines = new HeadLineType[] { };

				if (waternet.HeadLineList != null && waternet.HeadLineList.Count > 0)
				{
					inputWaternet.HeadLines = new HeadLineType[waternet.HeadLineList.Count];
					for (int i = 0; i < waternet.HeadLineList.Count; i++)
					{
						HeadLine domainHeadLine = waternet.HeadLineList[i];
						var inputHeadLine = new HeadLineType();
						TransferHeadLine(keyDictionary, domainHeadLine, inputHeadLine);

						inputWaternet.HeadLines[i] = inputHeadLine;
					}
				}

				if (waternet.WaternetLineList != null && waternet.WaternetLineList.Count > 0)
				{
					inputWaternet.WaternetLines = new WaternetTypeWaternetLine[waternet.WaternetLineList.Count];
					for (int i = 0; i < waternet.WaternetLineList.Count; i++)
					{
						inputWaternet.WaternetLines[i] = new WaternetTypeWaternetLine();
						CopyGeometryPointStringToWaternetLine(waternet.WaternetLineList[i], inputWaternet.WaternetLines[i]);

						// A waternet line without a head line leaves AssociatedHeadLineSpecified
						// false and gets no association.
						if (waternet.WaternetLineList[i].HeadLine != null)
						{
							inputWaternet.WaternetLines[i].AssociatedHeadLineSpecified = true;
							var currentHeadLine = waternet.WaternetLineList[i].HeadLine;
							// Head lines already keyed are not added again. Example: two listed
							// head lines and a waternet line pointing to an unlisted third give
							// HeadLines length 3, with the third carrying its new key.
							if (!keyDictionary.ContainsKey(currentHeadLine))
							{
								var inputHeadLine = new HeadLineType();
								TransferHeadLine(keyDictionary, currentHeadLine, inputHeadLine);

								int newSize = inputWaternet.HeadLines.Length + 1;
								var headlines = inputWaternet.HeadLines;
								// Array.Resize replaces the array, so the grown copy has to be
								// assigned back to HeadLines.
								Array.Resize(ref headlines, newSize);
								headlines[newSize - 1] = inputHeadLine;
								inputWaternet.HeadLines = headlines;
							}
							// The key is guaranteed present here, either from the list pass or
							// from the transfer just above.
							inputWaternet.WaternetLines[i].AssociatedHeadLine = keyDictionary[currentHeadLine];
						}
					}
				}
			}
		}

		private static void TransferHeadLine(Dictionary<object, int> keyDictionary, GeometryPointString domainHeadLine, HeadLineType inputHeadLine)
		{
			// The key is added before it is read back on the last line of this method.
			XmlConversionHelper.AddKey(keyDictionary, domainHeadLine);

			inputHeadLine.WaternetLine = new WaternetLineType();
			CopyGeometryPointStringToWaternetLine(domainHeadLine, inputHeadLine.WaternetLine);

			inputHeadLine.Key = keyDictionary[domainHeadLine];
		}

		/// <summary>
		/// Only X and Z of each point are copied, since the output points are two-dimensional in X
		/// and Z.
		/// </summary>
		private static void CopyGeometryPointStringToWaternetLine(GeometryPointString geometryPointString, WaternetLineType inputWaternetLine)
		{
			inputWaternetLine.Name = geometryPointString.Name;

			// Set points.
			inputWaternetLine.Points = new Point2DType[geometryPointString.Count];
			for (int i = 0; i < geometryPointString.Count; i++)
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
