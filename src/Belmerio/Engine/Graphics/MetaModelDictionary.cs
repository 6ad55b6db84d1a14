/*
 * Holds a string-keyed map of MetaModel objects; the constructor leaves the map null.
 */
using System.Collections.Generic;

namespace Belmerio.Engine.Graphics
{
    public class MetaModelDictionary
    {
        /// <summary>
        /// Key = EmitterContent.FileNameUsed.
        /// </summary>
        public Dictionary< string, MetaModel > MetaModels;

        public MetaModelDictionary()
        {
        }
    }
}
