/*
 * Creates a menu item by reflection from a type name.
 */
using System;
using System.Diagnostics.CodeAnalysis;

namespace Belmerio.GUI.MenuLibrary
{
  [ExcludeFromCodeCoverage]
  internal static class MenuFactory
  {
    public static BaseMenuItem Create(string typeName)
    {
      Type typeToCreate = Type.GetType(typeName);
      // Throws if the name is not resolved or the type is not a BaseMenuItem.
      BaseMenuItem baseMenuItem = (BaseMenuItem)Activator.CreateInstance(typeToCreate);
      return baseMenuItem;
    }
  }
}
