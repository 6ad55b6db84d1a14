/*
 * Immutable pairing of a Model with an integer material ID, both set once in the constructor and
 * exposed through read-only properties.
 */
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using System.Xml.Serialization;

namespace Belmerio.Core
{
    public class UberModel
    {
        private readonly Model _model;
        private readonly int _materialID;

        public Model Model
        {
            get { return _model; }
        }

        public int MaterialID
        {
            get { return _materialID; }
        }

        public UberModel(Model model, int materialID)
        {
            _model = model;
            _materialID = materialID;
        }
    }
}
