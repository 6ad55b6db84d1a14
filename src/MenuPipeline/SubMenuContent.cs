/*
 * A menu node that holds child items and pushes ambient property values down through them.
 */
#region Using Statements
using System.Collections.Generic;
using System.Reflection;
#endregion

namespace MenuPipeline
{
    public class SubMenuContent : BaseMenuItemContent
    {
        public List<BaseMenuItemContent> Children { get { return children; } }

        private List<BaseMenuItemContent> children = new List<BaseMenuItemContent>();

        /// <summary>
        /// Starts one chain for each public property marked [Ambient], including inherited
        /// attributes, with null as the seed, so this node's own values become the defaults for its
        /// subtree.
        /// </summary>
        public void PopulateAmbientProperties()
        {
            PropertyInfo[] properties = GetType().GetProperties();

            foreach (PropertyInfo property in properties)
            {
                if (property.GetCustomAttributes(typeof(AmbientAttribute), true).Length >= 1)
                {
                    PopulateProperty(property.Name, null);
                }
            }
        }

        /// <summary>
        /// Resolves this node's value first, then hands it to every child; child sub-menus recurse,
        /// so the value reaches all depths.
        /// </summary>
        public override object PopulateProperty(string propertyName, object currentVal)
        {
            currentVal = base.PopulateProperty(propertyName, currentVal);

            foreach (BaseMenuItemContent child in children)
            {
                child.PopulateProperty(propertyName, currentVal);
            }

            return currentVal;
        }
    }
}
