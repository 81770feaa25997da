using System;
using System.IO;
using Amazon;
using Amazon.Runtime;
using Amazon.S3;
using Amazon.S3.Transfer;

namespace SelsaRen.Backup.Shared.Classes
{
    /// <summary>
    /// S3 access for backups kept in Amazon. The environment variable AWS_ENDPOINT_URL_S3, when set,
    /// points the client at another S3 endpoint (path-style addressing).
    /// </summary>
    public static class AWSAgentHelper
    {
        public static BasicAWSCredentials GetAWSCredential(AwsData awsData)
        {
            return new BasicAWSCredentials(awsData.AccessKey, awsData.SecretKey);
        }

        public static AmazonS3Config GetS3Config(string region)
        {
            var config = new AmazonS3Config();
            string serviceUrl = Environment.GetEnvironmentVariable("AWS_ENDPOINT_URL_S3");
            if (string.IsNullOrEmpty(serviceUrl))
            {
                config.RegionEndpoint = RegionEndpoint.GetBySystemName(region);
            }
            else
            {
                config.AuthenticationRegion = region;
                config.ServiceURL = serviceUrl;
                config.ForcePathStyle = true;
                // Local S3 servers keep the chunk signatures of SigV4 streaming uploads in the object.
                config.SignatureVersion = "2";
            }
            return config;
        }

        /// <summary>
        /// Downloads bucket/key into the temp folder and returns the local path.
        /// </summary>
        public static string DownloadFileFromAwsToTemp(AwsData awsData, string bucket, string key)
        {
            string filepath = Path.Combine(Path.GetTempPath(), Path.GetFileName(key));
            using (var client = new AmazonS3Client(GetAWSCredential(awsData), GetS3Config(awsData.Region)))
            {
                new TransferUtility(client).Download(filepath, bucket, key);
            }
            return filepath;
        }
    }
}
