/*
 * Delegate that passes an identification object and a values object.
 */
namespace Quarovan.Standard;

public delegate void SetValuesDelegate(object identification, object values);
