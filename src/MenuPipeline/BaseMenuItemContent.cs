/*
 * Menu item content whose [Ambient] properties are inherited down a menu tree. An item whose value
 * is null takes the value handed down from its parent, and the nullable Vector4? and int? types
 * let null mean "not set".
 */
#region Using Statements
using System.Reflection;
using Microsoft.Xna.Framework;
#endregion

namespace MenuPipeline
{
    public class BaseMenuItemContent
    {
        public string Text { get; set; }

        [Ambient]
        public Vector4? TextureRegion { get; set; }

        [Ambient]
        public string SoundBasePath { get; set; }

        [Ambient]
        public string OverSound { get; set; }

        [Ambient]
        public string SlideSound { get; set; }
        
        [Ambient]
        public string CancelSound { get; set; }

        [Ambient]
        public string PressSound { get; set; }

        [Ambient]
        public string InvalidSound { get; set; }

        [Ambient]
        public string SpinSound { get; set; }

        [Ambient]
        public string ExpandSound { get; set; }

        [Ambient]
        public int? FrameWidth { get; set; }

        [Ambient]
        public int? FrameHeight { get; set; }

        /// <summary>
        /// Finds the public property by name; a missing name returns null. If this item's value is
        /// null it stores and returns currentVal, otherwise it returns its own value. Example:
        /// parent passes OverSound "a"; a child with null gets "a", a child with "b" keeps "b" and
        /// hands "b" onward.
        /// </summary>
        public virtual object PopulateProperty(string propertyName, object currentVal)
        {
            PropertyInfo property = GetType().GetProperty(propertyName);

            if (property == null)
            {
                return null;
            }

            object val = property.GetValue(this, null);

            if (val == null)
            {
                property.SetValue(this, currentVal, null); // leave it like this, will feed into child items
            }
            else
            {
                currentVal = val;
            }

            return currentVal;
        }
    }
}
