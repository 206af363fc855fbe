/*
 * Delegate that takes one argument object plus any number of property objects.
 */
namespace Quarovan.Standard.EventPublisher;

public delegate void PublisherDelegate(object argument, params object[] property);
