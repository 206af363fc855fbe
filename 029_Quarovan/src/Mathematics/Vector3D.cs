/*
 * Represents a mutable three-component double vector. Init, Normalize, Add and
 * RotateVectorAroundAxis change the instance itself, while every operator builds a new result:
 * unary minus, sum, difference, scalar and cross products through *, dot product through |, length
 * through ~ and a normalized copy through !. Mixed operators with Point3D move a point by a vector
 * or take a cross product that comes back as a Point3D. Equals and IsZero compare each component
 * within 0.001 rather than exactly. FromString and ToStringSep read and write the three components
 * as separator-delimited text.
 */
using System;
using System.ComponentModel;
using System.Drawing.Design;

namespace Quarovan.Mathematics
{
   /// <summary>
   /// The attribute names this same class as its type converter, so design-time tools that honour
   /// it call this class's ConvertTo override.
   /// </summary>
   [TypeConverterAttribute(typeof(Vector3D))]
   public class Vector3D : ExpandableObjectConverter
   {
      /// <summary>
      /// The three components; the default constructor sets them to zero and no member restricts
      /// their range.
      /// </summary>
      private double x;
      private double y;
      private double z;

      //*****************************************************************************************************
      // Constructors
      //*****************************************************************************************************
      public Vector3D()
      {
         x = y = z = 0.0;
      }

      public Vector3D(double aX, double aY, double aZ)
      {
         x = aX;
         y = aY;
         z = aZ;
      }

      public Vector3D(Point3D aPoint)
      {
         x = aPoint.X;
         y = aPoint.Y;
         z = aPoint.Z;
      }

      /// <summary>
      /// Builds the linear combination aValue1*aVector1 + aValue2*aVector2, for example
      /// 0.5,(2,0,0),0.5,(0,4,0) gives (1,2,0).
      /// </summary>
      public Vector3D(double aValue1, Vector3D aVector1, double aValue2, Vector3D aVector2)
      {
         x = aValue1 * aVector1.x + aValue2 * aVector2.x;
         y = aValue1 * aVector1.y + aValue2 * aVector2.y;
         z = aValue1 * aVector1.z + aValue2 * aVector2.z;
      }

      /// <summary>
      /// Same weighted sum over four vectors, summed component by component through the public
      /// properties.
      /// </summary>
      public Vector3D(double aValue1, Vector3D aVector1, double aValue2, Vector3D aVector2, double aValue3, Vector3D aVector3, double aValue4, Vector3D aVector4)
      {
         x = aValue1 * aVector1.X + aValue2 * aVector2.X + aValue3 * aVector3.X + aValue4 * aVector4.X;
         y = aValue1 * aVector1.Y + aValue2 * aVector2.Y + aValue3 * aVector3.Y + aValue4 * aVector4.Y;
         z = aValue1 * aVector1.Z + aValue2 * aVector2.Z + aValue3 * aVector3.Z + aValue4 * aVector4.Z;
      }

      /// <summary>
      /// Copy constructor
      /// </summary>
      /// <param name="aVector"></param>
      public Vector3D(Vector3D aVector)
      {
         x = aVector.x;
         y = aVector.y;
         z = aVector.z;
      }

      //*****************************************************************************************************
      // Properties
      //*****************************************************************************************************
      public double X
      {
         get
         {
            return x;
         }
         set
         {
            x = value;
         }
      }

      public double Y
      {
         get
         {
            return y;
         }
         set
         {
            y = value;
         }
      }

      public double Z
      {
         get
         {
            return z;
         }
         set
         {
            z = value;
         }
      }

      /// <summary>
      /// Overwrites the components in place, so every holder of this reference sees the new values,
      /// unlike the constructors, which create a new object.
      /// </summary>
      public void   Init(double aX, double aY, double aZ)
      {
         x = aX; y = aY; z = aZ;
      }

      public void   Init(Vector3D aVector)
      {
         x = aVector.x; y = aVector.y; z = aVector.z;
      }

      public void Normalize()
      {
         double tLength;

         // The length is computed once and shared by all three divisions, for example (3,0,4) has
         // length 5 and becomes (0.6,0,0.8).
         tLength= Math.Sqrt(x * x + y * y + z * z);
         // A zero vector is left unchanged rather than divided by zero.
         if (tLength != 0)
         {
            x /= tLength;
            y /= tLength;
            z /= tLength;
         }
      }

      //*****************************************************************************************************
      // Methods
      //*****************************************************************************************************
      /// <summary>
      /// Add vector to current
      /// </summary>
      /// <param name="aVector"> Input vector</param>
      /// <returns>The object itself</returns>
      public Vector3D Add(Vector3D aVector)
      {
         // Changes this instance and returns it so calls can be chained, whereas operator + leaves
         // both operands untouched.
         x += aVector.x;
         y += aVector.y;
         z += aVector.z;
         return this;
      }

      public bool IsZero()
      {
         // Each component counts as zero when its magnitude is below 0.001, so (0.0005,0,0) is
         // zero but (0.002,0,0) is not.
         return Math.Abs(x - 0.0) < 0.001 && Math.Abs(y - 0.0) < 0.001 && Math.Abs(z - 0.0) < 0.001;
      }

      /// <summary>
      /// Rotates this vector in place by aFi radians about aAxis and returns it. The vector is
      /// split into a part along the axis, which stays fixed, and a perpendicular part, which is
      /// turned in its plane.
      /// </summary>
      public Vector3D RotateVectorAroundAxis(Vector3D aAxis, double aFi)
      {
         // Projection onto the axis through the dot product; the parallel part has the right size
         // only when aAxis has unit length.
         Vector3D tVectorParallelToAxis = (this | aAxis) *aAxis;
         Vector3D tVectorPerpendicularToAxis = this - tVectorParallelToAxis;
         // The axis crossed with the perpendicular part gives the vector a quarter turn ahead in
         // the rotation plane.
         Vector3D tPerpendicularVector = aAxis * tVectorPerpendicularToAxis;
         double tCosinus = Math.Cos(aFi);
         double tSinus = Math.Sin(aFi);
         // Example: this=(1,0,0), axis=(0,0,1), aFi=π/2 gives a zero parallel part, a
         // perpendicular part of (1,0,0) and a quarter-turn vector of (0,1,0), so the result is
         // (0,1,0).
         Init(tVectorPerpendicularToAxis * tCosinus + tPerpendicularVector * tSinus + tVectorParallelToAxis);
         return this;
      }

      public bool FromString(string aString, params char[] aSeparator)
      {
         // Every separator character splits the text, so "1;2;3;" gives four parts and is
         // rejected.
         string[] tSplit = aString.Split(aSeparator);
         // Returns false with the components unchanged unless there are exactly three parts.
         if (tSplit.Length != 3)
            return false;
         x = Convert.ToDouble(tSplit[0]);
         y = Convert.ToDouble(tSplit[1]);
         z = Convert.ToDouble(tSplit[2]);
         return true;
      }

      public string ToStringSep(char aSeparator)
      {
         // Formats with the current culture; the overload below takes an explicit format provider.
         return x.ToString() + aSeparator + y.ToString() + aSeparator + z.ToString();
      }

      public string ToStringSep(IFormatProvider aFormatProvider, char aSeparator)
      {
         return x.ToString(aFormatProvider) + aSeparator + y.ToString(aFormatProvider) + aSeparator + z.ToString(aFormatProvider);
      }

      /// <summary>
      /// Equal function
      /// </summary>
      /// <param name="aObject">Vector3D object</param>
      public override bool Equals(object aObject)
      {
         Vector3D tVector = aObject as Vector3D;
         if (tVector == null)
            return false;
         // Each component must differ by less than 0.001, so (1,0,0) equals (1.0005,0,0); a null
         // or non-Vector3D argument gives false.
         return (Math.Abs(x - tVector.x) < 0.001 && Math.Abs(y - tVector.y) < 0.001 && Math.Abs(z - tVector.z) < 0.001);
      }

      #region ExpandableObjectConverter Members

      public override object ConvertTo(ITypeDescriptorContext aContext, System.Globalization.CultureInfo aCulture, object aValue, Type aDestinationType)
      {
         return "";
      }

      #endregion

      //*****************************************************************************************************
      // Operators
      //*****************************************************************************************************
      public static Vector3D operator -(Vector3D aVector)
      {
         return new Vector3D(-aVector.x, -aVector.y, -aVector.z);
      }

      public static Vector3D operator +(Vector3D aVector2, Vector3D aVector1)
      {
         return new Vector3D(aVector2.x + aVector1.x,
                             aVector2.y + aVector1.y,
                             aVector2.z + aVector1.z);
      }

      public static Vector3D operator -(Vector3D aVector2, Vector3D aVector1)
      {
         return new Vector3D(aVector2.x - aVector1.x,
                             aVector2.y - aVector1.y,
                             aVector2.z - aVector1.z);
      }

      // Scalar multiplication
      public static Vector3D operator *(double aValue, Vector3D aVector)
      {
         return new Vector3D(aValue * aVector.x,
                             aValue * aVector.y,
                             aValue * aVector.z);
      }

      // Scalar multiplication
      public static Vector3D operator *(Vector3D aVector, double aValue)
      {
         return new Vector3D(aValue * aVector.x,
                             aValue * aVector.y,
                             aValue * aVector.z);
      }

      // Norm
      public static double operator ~(Vector3D aVector)
      {
         // Euclidean length, for example ~(3,0,4) is 5.
         return Math.Sqrt(aVector.x * aVector.x + aVector.y * aVector.y + aVector.z * aVector.z);
      }


      // Skalarprodukt
      public static double operator |(Vector3D aVector2, Vector3D aVector1)
      {
         // The dot product; RotateVectorAroundAxis uses it for the projection onto the axis.
         return aVector2.x * aVector1.x +
                aVector2.y * aVector1.y +
                aVector2.z * aVector1.z;
      }

      // Kreuzprodukt
      public static Vector3D operator *(Vector3D aVector1, Vector3D aVector2)
      {
         // The right-handed cross product, for example (1,0,0)*(0,1,0) gives (0,0,1); the order of
         // the operands flips the sign.
         return new Vector3D(aVector1.y * aVector2.z - aVector1.z * aVector2.y,
                             aVector1.z * aVector2.x - aVector1.x * aVector2.z,
                             aVector1.x * aVector2.y - aVector1.y * aVector2.x);
      }

      /// <summary>
      /// Takes the point's coordinates as the first operand of a cross product and returns the
      /// result as a Point3D.
      /// </summary>
      public static Point3D operator *(Point3D aPoint, Vector3D aVector)
      {
         return new Point3D(aPoint.Y * aVector.z - aPoint.Z * aVector.y,
                            aPoint.Z * aVector.x - aPoint.X * aVector.z,
                            aPoint.X * aVector.y - aPoint.Y * aVector.x);
      }

      /// <summary>
      /// Moves a point by the vector; the next overload accepts the operands in the other order.
      /// </summary>
      public static Point3D operator +(Point3D aPoint, Vector3D aVector)
      {
         return new Point3D(aPoint.X + aVector.X, aPoint.Y + aVector.Y, aPoint.Z + aVector.Z);
      }

      public static Point3D operator +(Vector3D aVector, Point3D aPoint)
      {
         return new Point3D(aVector.X + aPoint.X, aVector.Y + aPoint.Y, aVector.Z + aPoint.Z);
      }

      public static Point3D operator -(Point3D aPoint, Vector3D aVector)
      {
         return new Point3D(aPoint.X - aVector.X, aPoint.Y - aVector.Y, aPoint.Z - aVector.Z);
      }
      public override int GetHashCode()
      {
         return base.GetHashCode();
      }

      // Normalize
      public static Vector3D operator !(Vector3D aVector)
      {
         // Normalizes a copy, so the operand keeps its length and a zero vector comes back as a
         // zero copy.
         Vector3D tVector = new Vector3D(aVector);
         tVector.Normalize();
         return tVector;
      }
   }
}
