/*
 * A menu item list tied to the submenu that owns it, so every item added or inserted has its
 * Parent set to that owner. Items can also be removed by matching their displayed text. If no item
 * matches, the removal throws instead of doing nothing.
 */
using System;
using System.Collections.ObjectModel;
using System.Text;

namespace Belmerio.GUI.MenuLibrary
{
    public class MenuItemCollection : Collection<BaseMenuItem>
    {
        public SubMenu Owner { get; private set; }

        public MenuItemCollection(SubMenu collectionOwner)
        {
            Owner = collectionOwner;
        }

        public void Remove(StringBuilder itemName)
        {
            BaseMenuItem itemToRemove = null;

            foreach (BaseMenuItem menuItem in Items)
            {
                // Names are compared as strings, and the loop does not stop at the first match. If
                // several items share the text, the last one is removed.
                if (menuItem.Text.ToString() == itemName.ToString())
                {
                    itemToRemove = menuItem;
                }
            }

            if (itemToRemove != null)
            {
                Remove(itemToRemove);
            }
            else
            {
                throw new InvalidOperationException("Failed to find the '" + itemName + "' MenuItem in the menu!");
            }
        }

        protected override void InsertItem(int index, BaseMenuItem item)
        {
            // Collection<T>.Add and Insert both route through this override, so items added either
            // way get the owner set.
            base.InsertItem(index, item);

            item.Parent = Owner;
        }
    }
}
