/*
 * Declares a subclass of BaseMacropus whose only addition is one private string field.
 */
namespace Belmerio.Entities
{
    using BEPUphysics.CollisionRuleManagement;
    using BEPUutilities;
    using Microsoft.Xna.Framework;

    public class MacropusEchinod : BaseMacropus
    {
        private string idingJumpSpeed;
    }
}
