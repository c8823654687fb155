// Plain stand-in for the SocialConnector share plug-in: instead of the phone's share sheet it
// prints what would be shared. Not the plug-in.
namespace SocialConnector
{
    public static class SocialConnector
    {
        public static void Share(string text, string url, string textureUrl) =>
            System.Console.WriteLine("share: " + text + " " + url + " " + textureUrl);
    }
}
