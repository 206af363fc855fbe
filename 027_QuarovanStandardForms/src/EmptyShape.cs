/*
 * A shape that draws nothing and only carries its data object.
 */
namespace Quarovan.Standard.Forms
{
    public class EmptyShape : Shape
    {
        public EmptyShape(object dataObject)
        {
            DataObject = dataObject;
        }
    }
}
