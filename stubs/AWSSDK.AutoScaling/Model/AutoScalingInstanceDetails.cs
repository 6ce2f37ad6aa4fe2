// Stand-in for the AWS Auto Scaling client (no such package is served): an instance and its group.
namespace Amazon.AutoScaling.Model
{
    public class AutoScalingInstanceDetails
    {
        public string AutoScalingGroupName { get; set; }
    }
}
