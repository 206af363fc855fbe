/*
 * Delegate that passes a string id and an object of debug info.
 */
namespace Quarovan.Standard;

public delegate void SendDebugInfodelegate(string id, object debugInfo);
