using System.IO;

namespace WaitingGame.Properties
{
    /// <summary>
    /// The resources embedded in the program's assembly.
    /// </summary>
    internal class Resources
    {
        /// <summary>
        /// The song played from the music stage; Properties/trollSong.wav is a silent placeholder.
        /// </summary>
        internal static Stream trollSong
        {
            get { return typeof(Resources).Assembly.GetManifestResourceStream("WaitingGame.Properties.trollSong.wav"); }
        }
    }
}
