// Stand-in for the core of the AWS SDK for Unity (namespaces Amazon and Amazon.Runtime): regions,
// credentials and the callback shape of the SDK's async calls. The SDK's Unity flavour calls back
// with a result that carries either the response or the exception; here the stand-ins call back
// at once, on the caller's thread.
using System;

namespace Amazon
{
    public class RegionEndpoint
    {
        public static readonly RegionEndpoint USEast1 = new RegionEndpoint("us-east-1");
        public static readonly RegionEndpoint USWest2 = new RegionEndpoint("us-west-2");

        public string SystemName { get; private set; }

        RegionEndpoint(string systemName)
        {
            SystemName = systemName;
        }
    }
}

namespace Amazon.Runtime
{
    public abstract class AWSCredentials
    {
    }

    /// <summary>Options of an async call; the stand-ins take none.</summary>
    public class AsyncOptions
    {
    }

    public class AmazonServiceResult<TRequest, TResponse>
    {
        public TResponse Response { get; private set; }
        public Exception Exception { get; private set; }

        internal AmazonServiceResult(TResponse response, Exception exception)
        {
            Response = response;
            Exception = exception;
        }
    }

    public delegate void AmazonServiceCallback<TRequest, TResponse>(AmazonServiceResult<TRequest, TResponse> result);
}
