/*
 * Plays menu cues chosen directly by name. Each menu event carries its cue name as a string.
 * Initialize creates one CuePlayer per known name, and OnEvents plays the player whose name
 * matches.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework.Audio;

namespace Belmerio.Engine.Audio
{
    public class MenuSounds
    {
        readonly Dictionary<string, CuePlayer> _cuePlayers = new Dictionary<string, CuePlayer>();

        public void Initialize(SoundBank soundBank)
        {
            Populate(soundBank);
        }
    
        public void OnEvents(object sender, MenuEventArgs menuEventArgs)
        {
            string cueName = menuEventArgs.Cue;
            // This null guard is required because Dictionary.ContainsKey throws
            // ArgumentNullException for a null key.
            if (cueName == null)
            {
                return;
            }
            // Names not added in Populate are ignored.
            if (_cuePlayers.ContainsKey(cueName))
            {
                _cuePlayers[cueName].Play();
            }
        }

        void Populate(SoundBank soundBank)
        {
            AddSound(soundBank, "MenuButtonMove");
            AddSound(soundBank, "MenuButtonPress");
            AddSound(soundBank, "MenuSlide");
            AddSound(soundBank, "MenuCancel");
            AddSound(soundBank, "MenuExpand");
        }

        void AddSound(SoundBank soundBank, string name)
        {
            // Dictionary.Add throws on a duplicate key, so each name may be added only once.
            _cuePlayers.Add(name, new CuePlayer(soundBank, name));
        }
    }
}
