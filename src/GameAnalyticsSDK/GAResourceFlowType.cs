/*
 * Resource flow directions: undefined, source or sink.
 */
namespace GameAnalyticsSDK
{
    public enum GAResourceFlowType
    {
        Undefined,
        Source,
        Sink
    }
}
