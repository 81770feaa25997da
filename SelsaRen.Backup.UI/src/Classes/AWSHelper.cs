/*
 * Wraps the stored AWS credential list and the S3 client for the UI. Credentials are looked up by
 * name in EncryptedCredentials and turned into BasicAWSCredentials. Those are then used to list
 * buckets, test access, find a bucket's region and list its object keys. Most lookups reload the
 * stored list first, and RemoveCredential reloads, edits and saves it back.
 */
using Amazon;
using Amazon.Runtime;
using Amazon.S3;
using Amazon.S3.Model;
using SelsaRen.Common.Logging;
using System;
using System.Collections.Generic;
using System.Linq;

namespace SelsaRen.Backup.UI.Classes
{
    public static class AWSHelper
    {
        /// <summary>
        /// Unlike the other lookups, it does not reload the stored credentials, so it matches
        /// against the list as last loaded or changed. It returns null when no entry has the name
        /// and the first match when several do.
        /// </summary>
        public static BasicAWSCredentials GetAWSCredential(string credName)
        {
            var cred = EncryptedCredentials
                .AwsCredentials.Where(x => x.Name == credName).Select(x => x)
                .FirstOrDefault();

            return cred != null ? new BasicAWSCredentials(cred.AccessKey, cred.SecretKey) : null;
        }

        /// <summary>
        /// Returns the text "Invalid credential name" instead of null when no entry matches, so
        /// callers always get a string.
        /// </summary>
        public static string GetAWSCredentialAccessKey(string credName)
        {
            EncryptedCredentials.LoadEncryptedCredentials();
            return EncryptedCredentials
                       .AwsCredentials.Where(x => x.Name == credName).Select(x => x.AccessKey).FirstOrDefault()
                       ?? "Invalid credential name";
        }

        public static string GetAWSCredentialSecretKey(string credName)
        {
            EncryptedCredentials.LoadEncryptedCredentials();
            return EncryptedCredentials
                       .AwsCredentials.Where(x => x.Name == credName).Select(x => x.SecretKey).FirstOrDefault()
                       ?? "Invalid credential name";
        }

        /// <summary>
        /// The result is a deferred query over the list, so it reflects the list's contents when it
        /// is enumerated, not when this method returns.
        /// </summary>
        public static IEnumerable<string> GetAmazonCredentialsList()
        {
            EncryptedCredentials.LoadEncryptedCredentials();
            var cred = EncryptedCredentials
                .AwsCredentials.Select(x => x.Name);
            return cred;
        }

        /// <summary>
        /// Only AmazonS3Exception is caught and logged, which leaves an empty list; other
        /// exceptions reach the caller.
        /// </summary>
        public static IEnumerable<string> GetAmazonBuckets(BasicAWSCredentials credentials)
        {
            var buckets = new List<string>();

            using (var client =
                new AmazonS3Client(credentials, RegionEndpoint.EUCentral1))
            {
                try
                {
                    ListBucketsResponse response = client.ListBuckets();

                    foreach (S3Bucket bucket in response.Buckets)
                    {
                        buckets.Add(bucket.BucketName);
                    }
                }
                catch (AmazonS3Exception ex)
                {
                    Logger.Exception(ex);
                }
            }

            return buckets;
        }

        /// <summary>
        /// Any successful ListBuckets call counts as valid. An AmazonS3Exception is logged and
        /// gives false, while other exceptions propagate.
        /// </summary>
        public static bool CheckAwsCredentials(BasicAWSCredentials cred)
        {
            using (var client =
                new AmazonS3Client(cred, RegionEndpoint.EUCentral1))
            {
                try
                {
                    client.ListBuckets();                    
                }
                catch (AmazonS3Exception ex)
                {
                    Logger.Exception(ex);
                    return false;
                }
            }

            return true;
        }

        public static string GetAwsRegion(BasicAWSCredentials creds, string bucketName)
        {
            var request = new GetBucketLocationRequest { BucketName = bucketName };
            // The location query goes through a client fixed to EU Central 1, whatever the
            // bucket's own region is.
            using (var client =
                new AmazonS3Client(creds, RegionEndpoint.EUCentral1))
            {
                var response = client.GetBucketLocation(request);
                // A bucket in US East (N. Virginia) answers no location (S3Region.USEast1 is the empty value).
                return string.IsNullOrEmpty(response.Location) ? RegionEndpoint.USEast1.SystemName : (string)response.Location;
            }
        }

        public static List<string> GetAwsBucketFiles(BasicAWSCredentials creds, string bucketLocation)
        {
            var awsFiles = new List<string>();
            // The request captures the bucket name before the parameter is reused to hold the
            // region, so this order matters.
            var request = new ListObjectsRequest { BucketName = bucketLocation };
            bucketLocation = GetAwsRegion(creds, bucketLocation);
            // The client is built for the bucket's own region, for example eu-west-1, as returned
            // by GetAwsRegion.
            using (var client =
                new AmazonS3Client(creds, RegionEndpoint.GetBySystemName(bucketLocation)))
            {
                ListObjectsResponse response = client.ListObjects(request);

                foreach (var s3Object in response.S3Objects)
                    awsFiles.Add(s3Object.Key);
            }
            return awsFiles;
        }

        public static void RemoveCredential(string credentialName)
        {
            EncryptedCredentials.LoadEncryptedCredentials();
            var cred = EncryptedCredentials.AwsCredentials.FirstOrDefault(x => x.Name == credentialName);
            EncryptedCredentials.AwsCredentials.Remove(cred);
            // The updated list is written back at once, so the removal persists.
            EncryptedCredentials.SaveEncryptedCredentials();
        }
    }
}
