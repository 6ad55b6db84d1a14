/*
 * Groups entity tuning. The humanoid part holds starting health for three kinds of humanoid, and
 * HumanoidSettings.Read takes three Int32 values in the order soldier, guard, citizen.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;

namespace Belmerio.Settings
{
    public class HumanoidSettings
    {
        public int soldierHealth { get; set; }
        public int guardHealth { get; set; }
        public int citizenHealth { get; set; }

        public void Read(ContentReader input)
        {
            soldierHealth = input.ReadInt32();
            guardHealth = input.ReadInt32();
            citizenHealth = input.ReadInt32();
        }
    }

    public class EntitySettings
    {
        /// <summary>
        /// This field is created eagerly, so humanoid is never null on a newly constructed
        /// EntitySettings.
        /// </summary>
        public HumanoidSettings humanoid = new HumanoidSettings();
    }
}
