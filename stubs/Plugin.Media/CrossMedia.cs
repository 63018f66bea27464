// Stand-in for Xam.Plugin.Media (not served here): the phone's camera, as far as the app asks about it.
namespace Plugin.Media
{
    public class CrossMedia
    {
        public static CrossMedia Current { get; } = new CrossMedia();

        /// <summary>
        /// False unless the phone says it has a camera; this machine has none.
        /// </summary>
        public bool IsCameraAvailable { get; set; }

        public void Initialize()
        {
        }
    }
}
