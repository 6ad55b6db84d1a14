using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using Belmerio.Core;
using Belmerio.Engine;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;

namespace Belmerio.GUI.MenuLibrary
{
  /// <summary>
  /// A MenuSoundEffect references a single sound effect. Intended to be used in the MenuLibrary.
  /// </summary>
  public class MenuSoundEffect
  {
    public string Path { get; set; }
    /// <summary>
    /// This is false when the path was empty, since nothing is loaded in that case.
    /// </summary>
    public bool Loaded { get { return soundEffect != null; } }

    /// <summary>
    /// The SoundEffect that's set to generate sounds.
    /// </summary>
    private SoundEffect soundEffect;

    /// <summary>
    /// Creates a MenuSoundEffect instance from a content reader.
    /// </summary>
    [ExcludeFromCodeCoverage]
    public static MenuSoundEffect CreateFromContentReader(ContentReader cr, string basePath)
    {
      var menuSoundEffect = new MenuSoundEffect();
      menuSoundEffect.Read(cr, basePath);
      return menuSoundEffect;
    }

    /// <summary>
    /// Reads the sound effect's path from a content reader and loads the sound effect.
    /// </summary>
    protected void Read(ContentReader cr, string basePath)
    {
      // The path string must be read even when it is empty, so the reader stays aligned with the
      // following data.
      Path = cr.ReadString();
      if (!string.IsNullOrEmpty(Path))
      {
        // basePath is concatenated directly, so it needs its own trailing separator. A missing
        // asset makes Load throw ContentLoadException.
        soundEffect = cr.ContentManager.Load<SoundEffect>(basePath + Path);
      }
    }
  }

  /// <summary>
  /// Type converter for a MenuSoundEffect. SoundEffect's TypeConverter is defined private, hence, this implementation.
  /// </summary>
  public class MenuSoundEffectTypeConverter : TypeConverter
  {
  }
}
