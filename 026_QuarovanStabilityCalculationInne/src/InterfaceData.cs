/*
 * Turns a boolean into the text "Yes" for true and "No" for false.
 */
namespace Quarovan.Stability.Calculation.Inner
{
   public class InterfaceData
    {
       public static string GetBoolAnswer(bool ABool)
      {
        string Result;
        if  (ABool) 
          Result = "Yes";
        else 
          Result = "No";
        return Result;
      }
   }
}
