/*
 * Plain data holder for a menu box: the speaker and their expression, its topic, whether a buy
 * button shows, dialog branches keyed by string, and whether choices repeat.
 */
using System.Collections.Generic;
using System.Xml.Serialization;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Belmerio.Core;
using Belmerio.Engine.Graphics;
namespace Belmerio
{
    public class MenuBoxContent
    {
        public eSpeaker Speaker { get; set; }
        public eExpression Expression { get; set; }
        public string Topic { get; set; }
        public bool HasBuyButton { get; set; }
        public Dictionary<string, List<DialogBoxContent>> Branches { get; set; }
        public bool RepeatsChoices { get; set; }
    }
}
