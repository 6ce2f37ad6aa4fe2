// Stand-in for the group watermark library's access delegation: the shared secret it signs delegated access with.
namespace IGSAccessDelegation
{
    public static class AccessDelegation
    {
        internal static string Key { get; private set; }

        /// <summary>Takes the shared secret as the web app's settings keep it.</summary>
        public static void SetKeyFromProtectedString(string protectedSecret)
        {
            Key = protectedSecret;
        }
    }
}
