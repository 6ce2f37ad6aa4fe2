/*
 * S3 client configuration that replaces the user agent sent with each request.
 */
using Amazon.S3;

namespace Obnevio.WebAccess.Common
{
    public class LfAmazonS3Config : AmazonS3Config
    {
        public override string UserAgent => "APN/1.0 Obnevio/1.0 Cloud/1.0";
    }
}
