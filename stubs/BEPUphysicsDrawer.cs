// Stand-in for BEPUphysicsDrawer (debug drawing of BEPUphysics collision shapes), which no package
// registry serves. Nothing is ever added to the drawer, so it updates and draws nothing.
using Microsoft.Xna.Framework;

namespace BEPUphysicsDrawer.Models
{
	public abstract class ModelDrawer
	{
		protected ModelDrawer(Game game)
		{
		}

		public void Update()
		{
		}

		public void Draw(Matrix viewMatrix, Matrix projectionMatrix)
		{
		}
	}

	public class InstancedModelDrawer : ModelDrawer
	{
		public InstancedModelDrawer(Game game)
			: base(game)
		{
		}
	}
}
