// Stand-in for the Java class java.lang.String.
namespace java.lang
{
    public sealed class String
    {
        readonly string value;

        public String(string value) { this.value = value; }

        public override string ToString() => value;
    }
}
