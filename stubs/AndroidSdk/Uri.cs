// Stand-in for the Java class android.net.Uri: a parsed address.
namespace android.net
{
    public sealed class Uri
    {
        readonly string text;

        Uri(string text) { this.text = text; }

        public static Uri parse(java.lang.String text) => new Uri(text.ToString());

        public override string ToString() => text;
    }
}
