namespace Quarovan.Stability.Calculation.Inner
{
    /// <summary>
    /// TUnittestInterface.
    /// </summary>
    public class TUnittestInterface
    {
        /// <summary>
        /// Interface data.
        /// </summary>
        private TInterfaceData FInterfaceData;

        /// <summary>
        /// Initializes a new instance of the <see cref="TUnittestInterface"/> class.
        /// </summary>
        public TUnittestInterface()
        {
        }

        /// <summary>
        /// Method for Determining Soilnumbers from given points in task1a.
        /// </summary>
        /// <param name="AInterfaceData">TInterfaceData.</param>
        public void UnitTestTutorial1a(TInterfaceData AInterfaceData)
        {
            // Determine Soillayers
            AInterfaceData.InterfaceCalls.DetermineSoilNumberFromPoint(37.25, -5);
            // These fixed coordinates belong to tutorial case 1a. The returned values are not
            // checked here, so the calls only exercise the code paths.
            AInterfaceData.InterfaceCalls.DetermineSoilNumberFromPoint(42, -3);
            AInterfaceData.InterfaceCalls.DetermineSoilNumberFromPoint(36, 0);
            AInterfaceData.InterfaceCalls.DetermineSoilNumberFromPoint(67, -1);

            // Determine Zreferencelevel Cu Calculated
            AInterfaceData.InterfaceCalls.GetZTopFromLayers(40, -7);
            AInterfaceData.InterfaceCalls.GetZBottomFromLayer(36.25, 0);
            // The argument differs between cases (40, 45 or 70), so it is part of each case's
            // fixed input.
            AInterfaceData.InterfaceCalls.DetermineZReferencelevelCuCalculated(40);
        }

        /// <summary>
        /// Method for Determining Soilnumbers from given points in task1b.
        /// </summary>
        /// <param name="AInterfaceData">TInterfaceData.</param>
        public void UnitTestTutorial1b(TInterfaceData AInterfaceData)
        {
            // Determine Soillayers
            AInterfaceData.InterfaceCalls.DetermineSoilNumberFromPoint(37.25, -5);
            AInterfaceData.InterfaceCalls.DetermineSoilNumberFromPoint(42, -3);
            AInterfaceData.InterfaceCalls.DetermineSoilNumberFromPoint(36, 0);
            AInterfaceData.InterfaceCalls.DetermineSoilNumberFromPoint(67, -1);
            // Cases 1b, 2 and 6 add this fifth point to the four used in 1a, 3 and 8.
            AInterfaceData.InterfaceCalls.DetermineSoilNumberFromPoint(50.75, 1);

            // Determine Zreferencelevel Cu Calculated
            AInterfaceData.InterfaceCalls.GetZTopFromLayers(40, -7);
            AInterfaceData.InterfaceCalls.GetZBottomFromLayer(36.25, 0);
            AInterfaceData.InterfaceCalls.DetermineZReferencelevelCuCalculated(70);
        }

        /// <summary>
        /// Method for Determining Soilnumbers from given points in task 2.
        /// </summary>
        /// <param name="AInterfaceData">TInterfaceData.</param>
        public void UnitTestTutorial2(TInterfaceData AInterfaceData)
        {
            // Determine Soillayers
            AInterfaceData.InterfaceCalls.DetermineSoilNumberFromPoint(37.25, -5);
            AInterfaceData.InterfaceCalls.DetermineSoilNumberFromPoint(42, -3);
            AInterfaceData.InterfaceCalls.DetermineSoilNumberFromPoint(36, 0);
            AInterfaceData.InterfaceCalls.DetermineSoilNumberFromPoint(67, -1);
            AInterfaceData.InterfaceCalls.DetermineSoilNumberFromPoint(50.75, 1);

            // Determine Zreferencelevel Cu Calculated
            AInterfaceData.InterfaceCalls.GetZTopFromLayers(40, -7);
            AInterfaceData.InterfaceCalls.GetZBottomFromLayer(36.25, 0);
            AInterfaceData.InterfaceCalls.DetermineZReferencelevelCuCalculated(70);
        }

        /// <summary>
        /// Method for Determining Soilnumbers from given points in task 3.
        /// </summary>
        /// <param name="AInterfaceData">TInterfaceData.</param>
        public void UnitTestTutorial3(TInterfaceData AInterfaceData)
        {
            // Determine Soillayers
            AInterfaceData.InterfaceCalls.DetermineSoilNumberFromPoint(37.25, -5);
            AInterfaceData.InterfaceCalls.DetermineSoilNumberFromPoint(42, -3);
            AInterfaceData.InterfaceCalls.DetermineSoilNumberFromPoint(36, 0);
            AInterfaceData.InterfaceCalls.DetermineSoilNumberFromPoint(67, -1);

            // Determine Zreferencelevel Cu Calculated
            AInterfaceData.InterfaceCalls.GetZTopFromLayers(40, -7);
            AInterfaceData.InterfaceCalls.GetZBottomFromLayer(36.25, 0);
            AInterfaceData.InterfaceCalls.DetermineZReferencelevelCuCalculated(40);
        }

        /// <summary>
        /// Method for Determining Soilnumbers from given points in task4a.
        /// </summary>
        /// <param name="AInterfaceData">TInterfaceData.</param>
        public void UnitTestTutorial4a(TInterfaceData AInterfaceData)
        {
            // Determine Soillayers
            AInterfaceData.InterfaceCalls.DetermineSoilNumberFromPoint(19.45, -1.5);
            AInterfaceData.InterfaceCalls.DetermineSoilNumberFromPoint(54, 7);
            AInterfaceData.InterfaceCalls.DetermineSoilNumberFromPoint(33, 14);
            AInterfaceData.InterfaceCalls.DetermineSoilNumberFromPoint(33, 23);
            AInterfaceData.InterfaceCalls.DetermineSoilNumberFromPoint(42, 28);
            // The same point is queried twice in cases 4a to 4c.
            AInterfaceData.InterfaceCalls.DetermineSoilNumberFromPoint(42, 28);

            // Determine Zreferencelevel Cu Calculated
            AInterfaceData.InterfaceCalls.GetZTopFromLayers(40, -7);
            // Case 4 keeps the 40, -7 call from case 1 but uses different bottom-layer
            // coordinates.
            AInterfaceData.InterfaceCalls.GetZBottomFromLayer(45, 41);
            AInterfaceData.InterfaceCalls.DetermineZReferencelevelCuCalculated(45);
        }

        /// <summary>
        /// Method for Determining Soilnumbers from given points in task4b.
        /// </summary>
        /// <param name="AInterfaceData">TInterfaceData.</param>
        public void UnitTestTutorial4b(TInterfaceData AInterfaceData)
        {
            // Determine Soillayers
            AInterfaceData.InterfaceCalls.DetermineSoilNumberFromPoint(19.45, -1.5);
            AInterfaceData.InterfaceCalls.DetermineSoilNumberFromPoint(54, 7);
            AInterfaceData.InterfaceCalls.DetermineSoilNumberFromPoint(33, 14);
            AInterfaceData.InterfaceCalls.DetermineSoilNumberFromPoint(33, 23);
            AInterfaceData.InterfaceCalls.DetermineSoilNumberFromPoint(42, 28);
            AInterfaceData.InterfaceCalls.DetermineSoilNumberFromPoint(42, 28);

            // Determine Zreferencelevel Cu Calculated
            AInterfaceData.InterfaceCalls.GetZTopFromLayers(40, -7);
            AInterfaceData.InterfaceCalls.GetZBottomFromLayer(45, 41);
            AInterfaceData.InterfaceCalls.DetermineZReferencelevelCuCalculated(45);
        }

        /// <summary>
        /// Method for Determining Soilnumbers from given points in task4c.
        /// </summary>
        /// <param name="AInterfaceData">TInterfaceData.</param>
        public void UnitTestTutorial4c(TInterfaceData AInterfaceData)
        {
            // Determine Soillayers
            AInterfaceData.InterfaceCalls.DetermineSoilNumberFromPoint(19.45, -1.5);
            AInterfaceData.InterfaceCalls.DetermineSoilNumberFromPoint(54, 7);
            AInterfaceData.InterfaceCalls.DetermineSoilNumberFromPoint(33, 14);
            AInterfaceData.InterfaceCalls.DetermineSoilNumberFromPoint(33, 23);
            AInterfaceData.InterfaceCalls.DetermineSoilNumberFromPoint(42, 28);
            AInterfaceData.InterfaceCalls.DetermineSoilNumberFromPoint(42, 28);

            // Determine Zreferencelevel Cu Calculated
            AInterfaceData.InterfaceCalls.GetZTopFromLayers(40, -7);
            AInterfaceData.InterfaceCalls.GetZBottomFromLayer(45, 41);
            AInterfaceData.InterfaceCalls.DetermineZReferencelevelCuCalculated(45);
        }

        /// <summary>
        /// Method for Determining Soilnumbers from given points in task5.
        /// </summary>
        /// <param name="AInterfaceData">TInterfaceData.</param>
        public void UnitTestTutorial5(TInterfaceData AInterfaceData)
        {
            // Determine Soillayers
            AInterfaceData.InterfaceCalls.DetermineSoilNumberFromPoint(49, -10);
            AInterfaceData.InterfaceCalls.DetermineSoilNumberFromPoint(42, -7.5);
            AInterfaceData.InterfaceCalls.DetermineSoilNumberFromPoint(46, -2);
            AInterfaceData.InterfaceCalls.DetermineSoilNumberFromPoint(13, 2);

            // Determine Zreferencelevel Cu Calculated
            AInterfaceData.InterfaceCalls.GetZTopFromLayers(12, -17);
            // Case 5 uses its own geometry for every query.
            AInterfaceData.InterfaceCalls.GetZBottomFromLayer(12, 10);
            AInterfaceData.InterfaceCalls.DetermineZReferencelevelCuCalculated(45);
        }

        /// <summary>
        /// Method for Determining Soilnumbers from given points in task6.
        /// </summary>
        /// <param name="AInterfaceData">TInterfaceData.</param>
        public void UnitTestTutorial6(TInterfaceData AInterfaceData)
        {
            // Determine Soillayers
            AInterfaceData.InterfaceCalls.DetermineSoilNumberFromPoint(37.25, -5);
            AInterfaceData.InterfaceCalls.DetermineSoilNumberFromPoint(42, -3);
            AInterfaceData.InterfaceCalls.DetermineSoilNumberFromPoint(36, 0);
            AInterfaceData.InterfaceCalls.DetermineSoilNumberFromPoint(67, -1);
            AInterfaceData.InterfaceCalls.DetermineSoilNumberFromPoint(50.75, 1);

            // Determine Zreferencelevel Cu Calculated
            AInterfaceData.InterfaceCalls.GetZTopFromLayers(40, -7);
            AInterfaceData.InterfaceCalls.GetZBottomFromLayer(36.25, 0);
            AInterfaceData.InterfaceCalls.DetermineZReferencelevelCuCalculated(70);
        }

        /// <summary>
        /// Method for Determining Soilnumbers from given points in task8.
        /// </summary>
        /// <param name="AInterfaceData">TInterfaceData.</param>
        public void UnitTestTutorial8(TInterfaceData AInterfaceData)
        {
            // Determine Soillayers
            AInterfaceData.InterfaceCalls.DetermineSoilNumberFromPoint(37.25, -5);
            AInterfaceData.InterfaceCalls.DetermineSoilNumberFromPoint(42, -3);
            AInterfaceData.InterfaceCalls.DetermineSoilNumberFromPoint(36, 0);
            AInterfaceData.InterfaceCalls.DetermineSoilNumberFromPoint(67, -1);

            // Determine Zreferencelevel Cu Calculated
            AInterfaceData.InterfaceCalls.GetZTopFromLayers(40, -7);
            AInterfaceData.InterfaceCalls.GetZBottomFromLayer(36.25, 0);
            AInterfaceData.InterfaceCalls.DetermineZReferencelevelCuCalculated(40);
        }
    }
}
