/*
 * Holds the keywords HttpPacket looks for in a first line. It matches them case-insensitively, by
 * substring, to decide the data is HTTP.
 */
namespace MelbeTra
{
    public class ApplicationHeadFlags
    {
        public ApplicationHeadFlags() { }
        public  static string[] HttpHeadFlags={
        "option","get","head","head","post","put","delete","trace","connect","http"
                                             };
    }
}
