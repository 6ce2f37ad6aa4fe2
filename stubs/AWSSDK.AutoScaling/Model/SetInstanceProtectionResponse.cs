// Stand-in for the AWS Auto Scaling client (no such package is served): the answer to setting protection.
namespace Amazon.AutoScaling.Model
{
    public class SetInstanceProtectionResponse
    {
    }
}
