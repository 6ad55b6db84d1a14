/*
 * Describes a placeable model and builds its physics collision. Serialized fields come from
 * content, while fields the serializer ignores, such as size, origin and the loaded model, are
 * filled at runtime. ComputeConvexShape turns Collision plus Width, Height and Length into one
 * shared shape. CreateCollidable wraps that shape in a collidable placed by an instance's world
 * transform and counts it in the statistics.
 */
using System;
using System.Linq;
using Microsoft.Xna.Framework;
using Belmerio.Core;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using BEPUphysics.CollisionShapes.ConvexShapes;
using BEPUphysics.BroadPhaseEntries.MobileCollidables;

namespace Belmerio.Engine.Graphics
{
   public class MetaModel
   {
      /// <summary>
      /// Fixed cylinder radii for tree collision, independent of the model's measured width and
      /// length.
      /// </summary>
      private const float THIN_TREE_RADIUS = 0.1f;
      private const float THICK_TREE_RADIUS = 0.4f;
      private const float WALKABLE_SPHERE_RADIUS = 0.25f;

      /// <summary>
      /// Runtime-only fields that the content serializer skips.
      /// </summary>
      [ContentSerializerIgnore] public Model                 model;
      [ContentSerializerIgnore] public ConvexShape           convexShape;
      [ContentSerializerIgnore] public Matrix[]              bones;

      public eModelRootCategory Root;
      public eModelSubcategory  Sub;
      public String             File;

      public Vector3     PositionRange;
      public Vector3     RotationRange;
      public int         YawIncrement;
      public Boolean     AutoAltitude;
      public Boolean     TextureVariance;
      public eCollisionType Collision;
      public Boolean     PasteWiggles;
      public String      Material;
      [ContentSerializerIgnore] public int MaterialId;

      /// <summary>
      /// These must be set before ComputeConvexShape, which sizes the shape from them.
      /// </summary>
      [ContentSerializerIgnore] public int     PrimitiveCount;
      [ContentSerializerIgnore] public float   Width;
      [ContentSerializerIgnore] public float   Height;
      [ContentSerializerIgnore] public float   Length;
      [ContentSerializerIgnore] public Vector3 Origin;

      /// <summary>
      /// This must run before CreateCollidable, which casts this shape to the type its case
      /// expects. None leaves the shape unset, and unknown values throw.
      /// </summary>
      public void ComputeConvexShape()
      {
         switch (Collision)
         {
            case eCollisionType.None: break;

            case eCollisionType.Box:
               convexShape = new BoxShape(Width, Height, Length);
               break;

            case eCollisionType.Cylinder:
               // The radius comes from the wider horizontal side: width 2, length 3 and height 5
               // give a cylinder of height 5 and radius 1.5.
               var maxHorizontal = MathHelper.Max(Width, Length);
               convexShape = new CylinderShape(Height, maxHorizontal / 2.0f);
               break;

            case eCollisionType.Sphere:
               var max = MathHelper.Max(Width, MathHelper.Max(Height, Length));
               convexShape = new SphereShape(max / 2.0f);
               break;

            case eCollisionType.ThinTree:
               convexShape = new CylinderShape(Height, THIN_TREE_RADIUS);
               break;
            case eCollisionType.ThickTree:
               convexShape = new CylinderShape(Height, THICK_TREE_RADIUS);
               break;
            case eCollisionType.IsometricLamp:
               // The radius is 0.44 of the largest extent: extents 1, 5 and 2 give radius 2.2 with
               // height 5.
               var maxExtent = MathHelper.Max(Width, MathHelper.Max(Height, Length));
               convexShape = new CylinderShape(Height, maxExtent * 0.44f);
               break;
            case eCollisionType.HalfSphere:
               // The radius is a quarter of the largest extent, so 4 gives radius 1, half of what
               // the Sphere case gives.
               var extent = MathHelper.Max(Width, MathHelper.Max(Height, Length));
               convexShape = new SphereShape(extent / 4.0f);
               break;
            case eCollisionType.FlatBox:
               convexShape = new BoxShape(Width, Height, Length);
               break;
            default:
               throw new System.InvalidProgramException("Unknown eCollisionType '" + Collision + "'");
         }
      }

      /// <summary>
      /// Create a collidable for the given model instance
      /// </summary>
      public ConvexCollidable CreateCollidable(ModelInstance modelInstance)
      {
         ConvexCollidable collidable;
         Matrix transform = modelInstance.WorldTransform;

         // The shape types here must match those created in ComputeConvexShape for the same value,
         // or the cast throws.
         switch (Collision)
         {
            case eCollisionType.None:
               return null;

            case eCollisionType.Box:
            case eCollisionType.FlatBox:
               collidable = new ConvexCollidable<BoxShape>((BoxShape)convexShape);
               GlobalAccess.TheStatisticsManager.LoadedAssets.Physics.TotalBoxShapes++;
               break;

            case eCollisionType.Cylinder:
            case eCollisionType.ThinTree:
            case eCollisionType.ThickTree:
               collidable = new ConvexCollidable<CylinderShape>((CylinderShape)convexShape);
               GlobalAccess.TheStatisticsManager.LoadedAssets.Physics.TotalCylinderShapes++;
               break;

            case eCollisionType.Sphere:
            case eCollisionType.HalfSphere:
               collidable = new ConvexCollidable<SphereShape>((SphereShape)convexShape);
               GlobalAccess.TheStatisticsManager.LoadedAssets.Physics.TotalSphereShapes++;
               break;

            case eCollisionType.IsometricLamp:
               // Keeps only the instance translation and drops rotation and scale, so the lamp
               // cylinder stays upright.
               transform = Matrix.Identity;
               transform.Translation = modelInstance.WorldTransform.Translation;
               collidable = new ConvexCollidable<CylinderShape>((CylinderShape)convexShape);
               GlobalAccess.TheStatisticsManager.LoadedAssets.Physics.TotalCylinderShapes++;
               break;

            default: throw new System.InvalidProgramException("Unknown eCollisionType '" + Collision + "'");
         }

         // Origin is moved by the transform: origin (0,1,0) with an unrotated translation of
         // (10,0,5) places the shape at (10,1,5).
         Vector3 translationOffset = Vector3.Transform(Origin, transform);
         Quaternion rotationOffset = Quaternion.CreateFromRotationMatrix(transform);

         collidable.WorldTransform = new BEPUutilities.RigidTransform(translationOffset, rotationOffset);
         return collidable;
      }
   }
}
