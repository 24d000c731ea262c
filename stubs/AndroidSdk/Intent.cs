// Stand-in for the Java class android.content.Intent: the address it opens.
namespace android.content
{
    public class Intent
    {
        public static readonly string ACTION_VIEW = "android.intent.action.VIEW";

        public android.net.Uri Data { get; }

        public Intent(string action, android.net.Uri uri) { Data = uri; }
    }
}
