// Stand-in for Master Audio (DarkTonic.MasterAudio), the sound device: a played sound prints its name.
using System;

namespace DarkTonic.MasterAudio
{
    public class MasterAudio
    {
        public static void PlaySound(string sType) { Console.WriteLine("MasterAudio.PlaySound(" + sType + ")"); }
    }

    public class AudioEventGroup { }
}
