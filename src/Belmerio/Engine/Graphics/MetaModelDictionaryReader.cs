/*
 * Reads a MetaModelDictionary from compiled content by deserializing a string-keyed MetaModel
 * dictionary and wrapping it in a new instance.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework.Content;

namespace Belmerio.Engine.Graphics
{
    public class MetaModelDictionaryReader : ContentTypeReader<MetaModelDictionary>
    {
        /// <summary>
        /// existingInstance is ignored, and a new object is returned on every read.
        /// </summary>
        protected override MetaModelDictionary Read(ContentReader input, MetaModelDictionary existingInstance)
        {
            MetaModelDictionary metaModelDictionary = new MetaModelDictionary 
            { 
                MetaModels = input.ReadObject<Dictionary<string, MetaModel>>() 
            };

            return metaModelDictionary;
        }
    }
}
