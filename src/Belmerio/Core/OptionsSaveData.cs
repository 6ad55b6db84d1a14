/*
 * Option settings kept in a save file, held as public fields whose defaults are set by the
 * parameterless constructor.
 */
using System;
using System.Xml.Serialization;

namespace Belmerio.Core
{
    /// <summary>
    /// A custom class for storing the options of a save file.
    /// </summary>
    public class OptionsSaveData
    {
        public int      Version;
        public bool     ApplyFilmGrain;
        public bool     ApplyVignette;
        public string   ControllerLayout;
        public bool     LookInversion;
        public int      LookSensitivity;
        public int      MusicVolume;
        public int      Brightness;

        public OptionsSaveData()
        {
            Version          = 0;
            ApplyFilmGrain   = true;
            ApplyVignette    = true;
            // The layout is stored as the enum member's name in a string, so the default is the
            // text of eControllerLayout.Default.
            ControllerLayout = eControllerLayout.Default.ToString();
            LookInversion    = true;
            LookSensitivity  = 5;
            MusicVolume      = 7;
            Brightness       = 5;
        }
    }
}
