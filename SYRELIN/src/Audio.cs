using System;
using System.Media;

namespace SYRELIN
{
    /// <summary>
    /// Plays the program's sounds. A machine without sound, or a missing file, only leaves a
    /// trace: it never stops the caller.
    /// </summary>
    public static class Audio
    {
        public static void PlayWaveFile(string sFileName)
        {
            try
            {
                using (SoundPlayer player = new SoundPlayer(sFileName))
                {
                    player.Load();
                    player.Play();
                }
            }
            catch (Exception e)
            {
                Utilities.Trace.Dump("Unable to play " + sFileName, e);
            }
        }
    }
}
