using System;

namespace MenuPipeline
{
    /// <summary>
    /// AmbientAttribute attribute is applied only to menu properties.
    /// Properties that are marked ambient will automatically inherit
    /// their values from the enclosing element. Otherwise if a
    /// property is not marked as ambient, it must be explicitly
    /// specified on each menu element that needs it. This allows
    /// large menu effects to be created correctly, where the colors
    /// of all menu items will automatically match those of the screen.
    /// </summary>
    public class AmbientAttribute : Attribute
    {
    }
}
