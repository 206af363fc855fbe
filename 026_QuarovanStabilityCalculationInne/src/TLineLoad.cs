/*
 * Holds a line load's position, magnitude and two angles in degrees, and turns them into a
 * vertical stress on a slice bottom or a moment about a circle centre. The constructor sets
 * defaults through InitLineLoad and the properties overwrite them. Both calculation methods only
 * read the fields, so they can be called in any order.
 */
using System;

namespace Quarovan.Stability.Calculation.Inner
{
    public class TLineLoad
    {
        private const double DegToRad = Math.PI / 180.0;

        /// <summary>
        /// Both angles are kept in degrees; each trigonometric call converts them with DegToRad.
        /// </summary>
        private double FDirectionAngle;
        private double FDistributionAngle;
        private double FMagnitude;
        private string FLineLoadName = string.Empty;
        private double FX;
        private double FZ;

        public TLineLoad()
        {
         InitLineLoad();
        }
        public string LineLoadName
        {
          get {return FLineLoadName;}
          set { FLineLoadName = value;}
        }

        public double Magnitude
        {
          get{ return FMagnitude;}
          set {FMagnitude = value;}
        }
        
        public double X
        {
           get {return FX;}
           set {FX = value;}
        }

        public double Z
        {
           get {return FZ;}
           set {FZ = value;}
        }
        
        public double DirectionAngle
        {
            get {return FDirectionAngle;}
            set {FDirectionAngle = value;}
        }
        public double DistributionAngle
        {
            get {return FDistributionAngle;}
            set {FDistributionAngle = value;}
        }
        
        public double GetStressAtLamel(double  AX, double AZ, double AWidth)
        {
 
          //Lamel  bottom plane
              double stress = 0.0;
              double xlamel1 = (AX - AWidth / 2.0);
              double xlamel2 = (AX + AWidth / 2.0);
              // dz is the height of the load above the slice bottom; when it is zero or negative,
              // the first branch below returns zero.
              double dz =  FZ -AZ;

              double xtop = dz * Math.Tan(FDistributionAngle * DegToRad) ;
              double xlamel_laagst = dz * Math.Tan((FDistributionAngle - FDirectionAngle) * DegToRad) + xtop;
              double xlamel_hoogst = dz * Math.Tan((FDistributionAngle + FDirectionAngle) * DegToRad) - xtop;


               // These bound the load's spread at the slice bottom: with FX 10, dz 2,
               // DistributionAngle 45 and DirectionAngle 0, xtop is 2, xlamel_laagst 4 and
               // xlamel_hoogst 0, giving 8 to 12.
               double xtoplinks = FX - xtop - xlamel_hoogst ;
              double xtoprechts = FX - xtop + xlamel_laagst;

              if ( AZ >= FZ) 
              {
                  stress = 0.0;
              }
              else if (FDistributionAngle == 0.0)
              {
                // With no spreading both limits fall on one point, FX − dz·tan(DirectionAngle),
                // and the slice takes the vertical part Magnitude·cos(DirectionAngle) over its
                // width only if it contains that point.
                if ( xlamel1 <= xtoplinks && xlamel2 >= xtoprechts) 
                  stress =  Magnitude * Math.Sin((90 - FDirectionAngle) * DegToRad) / AWidth;
                else
                  stress = 0.0;
              }
              else
              {
                  // Vertical component divided by the spread width, taken as 2 * vertical depth *
                  // tan(angle); a zero depth gives division by zero.
                  double bergingsvermogen = FMagnitude * Math.Sin((90 - FDirectionAngle) * DegToRad) / (2.0 * dz * Math.Tan(FDistributionAngle * DegToRad));

                  // With spread 8 to 12 and Magnitude 8, bergingsvermogen is 2: slice 8 to 10 of
                  // width 2 gets 2·(10−8)/2 = 2, a slice inside the spread gets 2, and a slice
                  // covering it gets the full vertical part over its width.
                  if ( xtoplinks >= xlamel2  ||  xtoprechts <= xlamel1 ) //lamel buiten belasting
                      stress = 0.0;

                  //Belasting zit deels onder lamel
                  else if (xlamel1 <= xtoplinks) 
                  {
                      if (xlamel2 < xtoprechts) 
                           stress = bergingsvermogen * (xlamel2 - xtoplinks) / AWidth;
                       else if (xlamel2 >= xtoprechts) 
                         stress = Magnitude * Math.Sin((90 - FDirectionAngle) * DegToRad) / AWidth;

                  }
                  //Belasting zit deels onder lamel
                  else if (xlamel1 > xtoplinks) 
                    if (xlamel2 <= xtoprechts)            
                      stress = bergingsvermogen;
                    else stress = bergingsvermogen * (xtoprechts - xlamel1) / AWidth;

              }
               return stress;
        }
   
      public double GetMoment(double Xmid, double Zmid, double Radius, double xLeftSurface, double XRightSurface)
      {
       //min teken voor lijnlast ivm moment definitie
             double result = 0.0;
              double xdif= FX - Xmid  ;
             double zdif = Zmid - FZ ;
             // Distance from the circle centre to the load point.
             double width = Math.Sqrt(xdif * xdif + zdif * zdif);
                if ( FX > xLeftSurface && FX < XRightSurface  &&  width < Radius)  
                {
                  // Example: Magnitude 10, DirectionAngle 0 and the load 3 right of the centre
                  // give −10·3·1 = −30; the next line adds the horizontal part times its arm zdif.
                  result = -Magnitude * xdif * Math.Cos(FDirectionAngle * DegToRad);

                  result = result - Magnitude * zdif * Math.Sin(FDirectionAngle * DegToRad);
                }
          return result;
       } 
    
              
        private void InitLineLoad()
        {
           // Zero magnitude means an unchanged load gives zero stress and zero moment.
           FLineLoadName = "NoName";
           FMagnitude = 0;
           FX =0;
           FZ =0;
           FDirectionAngle = 0;
           FDistributionAngle = 0;
        }
    
    }
}
