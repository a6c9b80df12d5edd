// Stand-in for the Amazon S3 client of the AWS SDK for Unity (Amazon.S3, Amazon.S3.Model): the
// buckets are a local folder, persistentDataPath/S3/<bucket>/<key>; a read answers at once, on the
// caller's thread, through the callback, with the object or the exception (a missing file).
using System;
using System.IO;
using Amazon.Runtime;
using Amazon.S3.Model;
using UnityEngine;

namespace Amazon.S3
{
    public interface IAmazonS3
    {
        void GetObjectAsync(string bucketName, string key, AmazonServiceCallback<GetObjectRequest, GetObjectResponse> callback, AsyncOptions options = null);
    }

    public class AmazonS3Client : IAmazonS3
    {
        public AmazonS3Client(AWSCredentials credentials, RegionEndpoint region)
        {
        }

        public void GetObjectAsync(string bucketName, string key, AmazonServiceCallback<GetObjectRequest, GetObjectResponse> callback, AsyncOptions options = null)
        {
            GetObjectResponse response = null;
            Exception exception = null;
            try
            {
                byte[] content = File.ReadAllBytes(Path.Combine(Application.persistentDataPath, "S3", bucketName, key));
                response = new GetObjectResponse(new MemoryStream(content));
            }
            catch (Exception e)
            {
                exception = e;
            }
            callback(new AmazonServiceResult<GetObjectRequest, GetObjectResponse>(response, exception));
        }
    }
}

namespace Amazon.S3.Model
{
    public class GetObjectRequest
    {
    }

    public class GetObjectResponse
    {
        public Stream ResponseStream { get; private set; }

        internal GetObjectResponse(Stream responseStream)
        {
            ResponseStream = responseStream;
        }
    }
}
