// Stand-in for the Java class android.content.Intent: an action and the address it opens.
namespace android.content
{
    public class Intent
    {
        public static readonly string ACTION_VIEW = "android.intent.action.VIEW";

        public string Action { get; }
        public android.net.Uri Data { get; }

        public Intent(string action, android.net.Uri uri) { Action = action; Data = uri; }
    }
}
