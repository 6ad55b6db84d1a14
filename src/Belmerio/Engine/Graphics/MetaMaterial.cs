/*
 * A material whose texture paths are serialised and whose textures are resolved at load time. Load
 * goes through caller-owned dictionaries: a path is loaded once and later materials with the same
 * path get the same texture. The multi-map path is cached in the normal-map dictionary and stored
 * in NormalMap.
 */
using System;
using System.Collections.Generic;
using Belmerio.Core;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;


namespace Belmerio.Engine.Graphics {
	public class MetaMaterial {
		

		public String DiffuseMapPathAndName { get;	 set; }
		public String MultiMapPathAndName { get; set; }


		[ContentSerializerIgnore]
		public Texture2D DiffuseMap { get; set; }


		[ContentSerializerIgnore]
		public Texture2D NormalMap { get; set; }



		public void Load(Dictionary<string, Texture2D> diffuseMaps, Dictionary<string, Texture2D> normalMaps) {
			DiffuseMap = LoadOrRetrieveMap(diffuseMaps, DiffuseMapPathAndName);
			NormalMap = LoadOrRetrieveMap(normalMaps, MultiMapPathAndName);
		}



		Texture2D LoadOrRetrieveMap(Dictionary<string, Texture2D> existingMaps, string mapPathAndName) {
			// A null path throws ArgumentNullException from the dictionary; a new path loads the
			// texture and caches it under that exact string.
			if (!existingMaps.ContainsKey(mapPathAndName)) {
				Texture2D loadedMap = GlobalAccess.TheStewContentManager.LoadTexture(mapPathAndName);
				existingMaps.Add(mapPathAndName, loadedMap);
				return loadedMap;
			}
			return existingMaps[mapPathAndName];
		}




	}
}
