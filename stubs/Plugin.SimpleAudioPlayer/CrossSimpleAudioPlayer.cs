// Stand-in for Xam.Plugin.SimpleAudioPlayer (not served here): the phone's speaker, which says in
// one line of standard output what it plays.
using System;
using System.IO;

namespace Plugin.SimpleAudioPlayer
{
    public interface ISimpleAudioPlayer
    {
        bool Load(Stream audioStream);

        void Play();
    }

    public static class CrossSimpleAudioPlayer
    {
        public static ISimpleAudioPlayer CreateSimpleAudioPlayer()
        {
            return new ConsoleAudioPlayer();
        }

        class ConsoleAudioPlayer : ISimpleAudioPlayer
        {
            long length;

            public bool Load(Stream audioStream)
            {
                length = audioStream.Length;
                return true;
            }

            public void Play()
            {
                Console.WriteLine("Sound: " + length + " bytes");
            }
        }
    }
}
