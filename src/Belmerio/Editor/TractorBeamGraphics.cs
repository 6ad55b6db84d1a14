/*
 * Renders the tractor beam as three concentric cylinders of the beam's height: a thin white core,
 * an inner shell and a wider outer shell, with the shells tinted by a TractorBeamColor that Update
 * advances over time. The cylinders are built once in the constructor with diameters 0.04, 0.24
 * and 0.48 and a tessellation of 18. Draw prepares the primitive state with the camera's current
 * view and projection matrices, then draws all three cylinders with the given matrix.
 */
using Belmerio.Core;
using Belmerio.Engine.Graphics;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Belmerio.Editor
{
    public class TractorBeamGraphics
    {
        private const float CENTRE_UNIT_ALPHA = 1f;
        private const float CENTRE_DIAMETER = 0.04f;
        private const float INNER_DIAMETER = 0.24f;
        private const float OUTER_DIAMETER = 0.48f;
        private const int CYLINDER_TESSELLATION = 18;

        private TractorBeamTransform beamTransform;
        private CylinderPrimitive centreCylinder;
        private CylinderPrimitive innerCylinder;
        private CylinderPrimitive outerCylinder;

        public TractorBeamColor BeamColor { get; private set; }

        public TractorBeamGraphics(GraphicsDevice graphicsDevice, TractorBeamTransform beamTransform)
        {
            this.beamTransform = beamTransform;
            BeamColor = new TractorBeamColor();
            // Must follow BeamColor's creation, because building the inner cylinder reads
            // BeamColor.UnitAdditiveAlpha.
            CreateBeamPrimitives(graphicsDevice);
        }

        public void Update(float timeElapsed)
        {
            BeamColor.Update(timeElapsed);
        }

        public void Draw(Matrix beamMatrix, GraphicsDevice graphicsDevice)
        {
            CameraData cameraData = GlobalAccess.TheCamera.GetData();
            GeometricPrimitive.SLOW_Prepare(graphicsDevice, cameraData.ViewMatrix, cameraData.ProjectionMatrix);
            DrawBeam(beamMatrix, graphicsDevice);
        }

        private void CreateBeamPrimitives(GraphicsDevice graphicsDevice)
        {
            centreCylinder = new CylinderPrimitive(graphicsDevice, BaseTractorBeam.HEIGHT, CENTRE_DIAMETER, CYLINDER_TESSELLATION, CENTRE_UNIT_ALPHA);
            // The alpha is passed as a float at construction, so this cylinder gets the value
            // BeamColor holds at that moment.
            innerCylinder = new CylinderPrimitive(graphicsDevice, BaseTractorBeam.HEIGHT, INNER_DIAMETER, CYLINDER_TESSELLATION, BeamColor.UnitAdditiveAlpha);
            outerCylinder = new CylinderPrimitive(graphicsDevice, BaseTractorBeam.HEIGHT, OUTER_DIAMETER, CYLINDER_TESSELLATION, 0f);
        }

        private void DrawBeam(Matrix beamMatrix, GraphicsDevice graphicsDevice)
        {
            centreCylinder.Draw(beamMatrix, Color.White);
            innerCylinder.Draw(beamMatrix, BeamColor.Inner);
            outerCylinder.Draw(beamMatrix, BeamColor.Outer);
        }
    }
}
