/*
 * Plays short sounds chosen by WaveType. Assigning Waves wraps each stream in its own SoundPlayer,
 * and Play looks that player up by type. Play does nothing while disabled or for wtKarta.
 */
using System.Collections.Generic;
using System.Media;
using System.Resources;
using System.IO;

namespace Marias.Game
{
    public enum WaveType {wtFlek, wtHlaska, wtKarta};

    public class TWaves
    {
        private bool m_enabled;
        private Dictionary<WaveType, Stream> waves;
        private Dictionary<WaveType, SoundPlayer> soundPlayers = new Dictionary<WaveType, SoundPlayer>();

        public TWaves()
        {
            m_enabled = true;
        }

        public bool Enabled
        {
            get { return m_enabled; }
            set { m_enabled = value; }

        }

        public Dictionary<WaveType, Stream> Waves
        {
            get { return waves; }
            // Each assignment adds to the same dictionary, so a type that is already registered
            // makes Add throw.
            set { 
                waves = value;
                foreach (var wavePair in waves)
                {
                    soundPlayers.Add(wavePair.Key, new SoundPlayer(wavePair.Value));
                }
            }
        }

        public void Play(WaveType wt)
        {
            if (m_enabled)
            {
                if (wt == WaveType.wtKarta) return;

                // A type with no stream in Waves throws KeyNotFoundException here.
                var sp = soundPlayers[wt];
                sp.Play();
            }
        }
    }
}
