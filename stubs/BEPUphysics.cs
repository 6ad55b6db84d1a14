// Stand-in for the BEPUphysics v1 physics engine (namespaces BEPUphysics.* and BEPUutilities), which no
// package registry serves in the XNA-math form this game calls. It is not a physics engine: Space.Update
// moves the added entities under gravity with damping in fixed steps, and a moving sphere stops against
// the static collidables (box, cylinder and sphere shapes) and the terrain heightfield that the collision
// group rules let it touch. Space.RayCast returns the nearest hit that the filter accepts. Only the members
// the game calls exist.
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using BEPUphysics.BroadPhaseEntries;
using BEPUphysics.BroadPhaseEntries.MobileCollidables;
using BEPUphysics.CollisionRuleManagement;
using BEPUphysics.Entities;
using BEPUphysics.Threading;

namespace BEPUutilities
{
	public struct RigidTransform
	{
		public Vector3 Position;
		public Quaternion Orientation;

		public RigidTransform(Vector3 position, Quaternion orientation)
		{
			Position = position;
			Orientation = orientation;
		}
	}

	/// <summary>Only the translation is kept: the game places its terrain unscaled and unrotated.</summary>
	public struct AffineTransform
	{
		public Vector3 Translation;

		public static AffineTransform Identity { get { return new AffineTransform(); } }
	}
}

namespace BEPUphysics
{
	public interface ISpace
	{
	}

	/// <summary>Anything that can be added to a Space: entities and static collidables.</summary>
	public interface ISpaceObject
	{
	}

	public class ForceUpdater
	{
		public Vector3 Gravity;
	}

	public class TimeStepSettings
	{
		public float TimeStepDuration = 1f / 60f;
		public int MaximumTimeStepsPerFrame = 3;
	}

	public struct RayHit
	{
		public Vector3 Location;
		public Vector3 Normal;
		public float T;
	}

	public struct RayCastResult
	{
		public RayHit HitData;
		public BroadPhaseEntry HitObject;
	}

	public class Space : ISpace
	{
		private readonly object _lock = new object();
		private readonly List<Entity> _entities = new List<Entity>();
		private readonly List<ConvexCollidable> _statics = new List<ConvexCollidable>();
		private readonly List<Terrain> _terrains = new List<Terrain>();
		private float _accumulatedTime;

		public readonly ForceUpdater ForceUpdater = new ForceUpdater();
		public readonly TimeStepSettings TimeStepSettings = new TimeStepSettings();
		public readonly ThreadManager ThreadManager = new ThreadManager();

		public void Add(ISpaceObject spaceObject)
		{
			lock (_lock)
			{
				if (spaceObject is Entity entity)
				{
					_entities.Add(entity);
					entity.Space = this;
				}
				else if (spaceObject is Terrain terrain)
				{
					_terrains.Add(terrain);
				}
				else
				{
					_statics.Add((ConvexCollidable)spaceObject);
				}
			}
		}

		public void Remove(ISpaceObject spaceObject)
		{
			lock (_lock)
			{
				if (spaceObject is Entity entity)
				{
					_entities.Remove(entity);
					entity.Space = null;
				}
				else if (spaceObject is Terrain terrain)
				{
					_terrains.Remove(terrain);
				}
				else
				{
					_statics.Remove((ConvexCollidable)spaceObject);
				}
			}
		}

		/// <summary>
		/// Takes as many fixed steps of TimeStepDuration as the accumulated time holds, at most
		/// MaximumTimeStepsPerFrame; the remainder carries over to the next call.
		/// </summary>
		public void Update(float dt)
		{
			lock (_lock)
			{
				_accumulatedTime += dt;
				float step = TimeStepSettings.TimeStepDuration;
				for (int i = 0; i < TimeStepSettings.MaximumTimeStepsPerFrame && _accumulatedTime >= step; i++)
				{
					_accumulatedTime -= step;
					foreach (var entity in _entities)
					{
						Step(entity, step);
					}
				}
			}
		}

		private void Step(Entity entity, float dt)
		{
			var velocity = entity.LinearVelocity;
			if (entity.IsAffectedByGravity)
			{
				velocity += ForceUpdater.Gravity * dt;
			}
			if (velocity == Vector3.Zero)
			{
				return;
			}
			velocity *= (float)Math.Pow(MathHelper.Clamp(1f - entity.LinearDamping, 0f, 1f), dt);
			var position = entity.Position + velocity * dt;

			var body = entity.CollisionInformation;
			float radius = body.Shape.BoundingRadius;
			foreach (var collidable in _statics)
			{
				if (!CollisionRules.CanCollide(body, collidable))
				{
					continue;
				}
				Vector3 normal;
				float depth;
				if (collidable.Penetration(position, radius, out normal, out depth))
				{
					position += normal * depth;
					float intoSurface = Vector3.Dot(velocity, normal);
					if (intoSurface < 0)
					{
						velocity -= normal * intoSurface;
					}
				}
			}

			foreach (var terrain in _terrains)
			{
				float height;
				Vector3 normal;
				// Only a body that was above the surface (or less than the thickness below it) is stopped,
				// so bodies parked far below the world stay there.
				if (CollisionRules.CanCollide(body, terrain) && terrain.Sample(position, out height, out normal) &&
					position.Y - radius < height && entity.Position.Y - radius >= height - Terrain.THICKNESS)
				{
					position.Y = height + radius;
					velocity.Y = Math.Max(velocity.Y, 0);
				}
			}

			entity.LinearVelocity = velocity;
			entity.Position = position;
		}

		/// <summary>
		/// T is measured in lengths of ray.Direction, which need not be normalized, and so is
		/// maximumLength.
		/// </summary>
		public bool RayCast(Ray ray, float maximumLength, Func<BroadPhaseEntry, bool> filter, out RayCastResult result)
		{
			result = new RayCastResult();
			float nearest = maximumLength;
			lock (_lock)
			{
				foreach (var collidable in _statics)
				{
					TestRay(collidable, ray, filter, ref nearest, ref result);
				}
				foreach (var terrain in _terrains)
				{
					float t;
					Vector3 normal;
					if ((filter == null || filter(terrain)) && terrain.RayCast(ray, nearest, out t, out normal))
					{
						nearest = t;
						result.HitObject = terrain;
						result.HitData.T = t;
						result.HitData.Location = ray.Position + ray.Direction * t;
						result.HitData.Normal = normal;
					}
				}
				foreach (var entity in _entities)
				{
					TestRay(entity.CollisionInformation, ray, filter, ref nearest, ref result);
				}
			}
			return result.HitObject != null;
		}

		private static void TestRay(ConvexCollidable collidable, Ray ray, Func<BroadPhaseEntry, bool> filter, ref float nearest, ref RayCastResult result)
		{
			float t;
			Vector3 normal;
			if (collidable.RayCast(ray, out t, out normal) && t <= nearest && (filter == null || filter(collidable)))
			{
				nearest = t;
				result.HitObject = collidable;
				result.HitData.T = t;
				result.HitData.Location = ray.Position + ray.Direction * t;
				result.HitData.Normal = normal;
			}
		}
	}
}

namespace BEPUphysics.Threading
{
	public class ThreadManager
	{
		/// <summary>The stand-in steps on the calling thread, so no worker thread is made.</summary>
		public void AddThread(Action<object> initialization, object initializationInformation)
		{
		}
	}
}

namespace BEPUphysics.Materials
{
	public class Material
	{
		public float StaticFriction = 0.6f;
	}
}

namespace BEPUphysics.CollisionRuleManagement
{
	public class CollisionGroup
	{
	}

	public enum CollisionRule
	{
		Normal,
		NoBroadPhase
	}

	/// <summary>An unordered pair: (a, b) equals (b, a).</summary>
	public struct CollisionGroupPair : IEquatable<CollisionGroupPair>
	{
		public readonly CollisionGroup A;
		public readonly CollisionGroup B;

		public CollisionGroupPair(CollisionGroup groupA, CollisionGroup groupB)
		{
			A = groupA;
			B = groupB;
		}

		public bool Equals(CollisionGroupPair other)
		{
			return (A == other.A && B == other.B) || (A == other.B && B == other.A);
		}

		public override bool Equals(object obj)
		{
			return obj is CollisionGroupPair && Equals((CollisionGroupPair)obj);
		}

		public override int GetHashCode()
		{
			return (A == null ? 0 : A.GetHashCode()) ^ (B == null ? 0 : B.GetHashCode());
		}
	}

	public class CollisionRules
	{
		public static Dictionary<CollisionGroupPair, CollisionRule> CollisionGroupRules = new Dictionary<CollisionGroupPair, CollisionRule>();

		public CollisionGroup Group;

		internal static bool CanCollide(BroadPhaseEntry a, BroadPhaseEntry b)
		{
			CollisionRule rule;
			if (a.CollisionRules.Group == null || b.CollisionRules.Group == null ||
				!CollisionGroupRules.TryGetValue(new CollisionGroupPair(a.CollisionRules.Group, b.CollisionRules.Group), out rule))
			{
				return true;
			}
			return rule != CollisionRule.NoBroadPhase;
		}
	}
}

namespace BEPUphysics.CollisionShapes.ConvexShapes
{
	/// <summary>A shape centred on its local origin.</summary>
	public abstract class ConvexShape
	{
		internal abstract float BoundingRadius { get; }

		/// <summary>Nearest point of the solid to p (p itself when inside), in local space.</summary>
		internal abstract Vector3 ClosestPoint(Vector3 p, out bool inside, out Vector3 exitNormal, out float exitDistance);

		/// <summary>Entry parameter of the local ray, or 0 when it starts inside.</summary>
		internal abstract bool RayCast(Vector3 origin, Vector3 direction, out float t);

		/// <summary>Outward normal of the face nearest to a local point on (or in) the solid.</summary>
		internal Vector3 SurfaceNormal(Vector3 p)
		{
			bool inside;
			Vector3 exitNormal;
			float exitDistance;
			var closest = ClosestPoint(p, out inside, out exitNormal, out exitDistance);
			var away = p - closest;
			return inside || away.LengthSquared() < 1e-12f ? exitNormal : Vector3.Normalize(away);
		}

		protected static bool Slab(float origin, float direction, float min, float max, ref float tMin, ref float tMax)
		{
			if (Math.Abs(direction) < 1e-12f)
			{
				return origin >= min && origin <= max;
			}
			float t1 = (min - origin) / direction;
			float t2 = (max - origin) / direction;
			if (t1 > t2)
			{
				float swap = t1; t1 = t2; t2 = swap;
			}
			tMin = Math.Max(tMin, t1);
			tMax = Math.Min(tMax, t2);
			return tMin <= tMax;
		}
	}

	public class BoxShape : ConvexShape
	{
		private readonly Vector3 _halfExtents;

		public BoxShape(float width, float height, float length)
		{
			_halfExtents = new Vector3(width, height, length) / 2f;
		}

		internal override float BoundingRadius { get { return _halfExtents.Length(); } }

		internal override Vector3 ClosestPoint(Vector3 p, out bool inside, out Vector3 exitNormal, out float exitDistance)
		{
			var h = _halfExtents;
			var clamped = Vector3.Clamp(p, -h, h);
			inside = clamped == p;
			exitNormal = Vector3.Up;
			exitDistance = h.Y - p.Y;
			float[] distances = { h.X - p.X, h.X + p.X, h.Y - p.Y, h.Y + p.Y, h.Z - p.Z, h.Z + p.Z };
			Vector3[] normals = { Vector3.Right, Vector3.Left, Vector3.Up, Vector3.Down, Vector3.Backward, Vector3.Forward };
			for (int i = 0; i < 6; i++)
			{
				if (distances[i] < exitDistance)
				{
					exitDistance = distances[i];
					exitNormal = normals[i];
				}
			}
			return clamped;
		}

		internal override bool RayCast(Vector3 origin, Vector3 direction, out float t)
		{
			float tMin = 0, tMax = float.MaxValue;
			var h = _halfExtents;
			bool hit = Slab(origin.X, direction.X, -h.X, h.X, ref tMin, ref tMax) &&
				Slab(origin.Y, direction.Y, -h.Y, h.Y, ref tMin, ref tMax) &&
				Slab(origin.Z, direction.Z, -h.Z, h.Z, ref tMin, ref tMax);
			t = tMin;
			return hit;
		}
	}

	/// <summary>An upright cylinder along the local Y axis.</summary>
	public class CylinderShape : ConvexShape
	{
		private readonly float _halfHeight;
		private readonly float _radius;

		public CylinderShape(float height, float radius)
		{
			_halfHeight = height / 2f;
			_radius = radius;
		}

		internal override float BoundingRadius { get { return (float)Math.Sqrt(_halfHeight * _halfHeight + _radius * _radius); } }

		internal override Vector3 ClosestPoint(Vector3 p, out bool inside, out Vector3 exitNormal, out float exitDistance)
		{
			var radial = new Vector2(p.X, p.Z);
			float radialLength = radial.Length();
			var closest = p;
			closest.Y = MathHelper.Clamp(p.Y, -_halfHeight, _halfHeight);
			if (radialLength > _radius)
			{
				radial *= _radius / radialLength;
				closest.X = radial.X;
				closest.Z = radial.Y;
			}
			inside = closest == p;

			exitNormal = p.Y >= 0 ? Vector3.Up : Vector3.Down;
			exitDistance = _halfHeight - Math.Abs(p.Y);
			if (_radius - radialLength < exitDistance)
			{
				exitDistance = _radius - radialLength;
				exitNormal = radialLength > 0 ? new Vector3(p.X, 0, p.Z) / radialLength : Vector3.Right;
			}
			return closest;
		}

		internal override bool RayCast(Vector3 origin, Vector3 direction, out float t)
		{
			float tMin = 0, tMax = float.MaxValue;
			t = 0;
			if (!Slab(origin.Y, direction.Y, -_halfHeight, _halfHeight, ref tMin, ref tMax))
			{
				return false;
			}
			// Circle in the XZ plane: a t^2 + b t + c <= 0.
			float a = direction.X * direction.X + direction.Z * direction.Z;
			float b = 2 * (origin.X * direction.X + origin.Z * direction.Z);
			float c = origin.X * origin.X + origin.Z * origin.Z - _radius * _radius;
			if (a < 1e-12f)
			{
				if (c > 0) return false;
			}
			else
			{
				float discriminant = b * b - 4 * a * c;
				if (discriminant < 0) return false;
				float root = (float)Math.Sqrt(discriminant);
				tMin = Math.Max(tMin, (-b - root) / (2 * a));
				tMax = Math.Min(tMax, (-b + root) / (2 * a));
				if (tMin > tMax) return false;
			}
			t = tMin;
			return true;
		}
	}

	public class SphereShape : ConvexShape
	{
		public SphereShape(float radius)
		{
			Radius = radius;
		}

		public float Radius;

		internal override float BoundingRadius { get { return Radius; } }

		internal override Vector3 ClosestPoint(Vector3 p, out bool inside, out Vector3 exitNormal, out float exitDistance)
		{
			float length = p.Length();
			inside = length <= Radius;
			exitNormal = length > 0 ? p / length : Vector3.Up;
			exitDistance = Radius - length;
			return inside ? p : exitNormal * Radius;
		}

		internal override bool RayCast(Vector3 origin, Vector3 direction, out float t)
		{
			t = 0;
			float a = direction.LengthSquared();
			float b = 2 * Vector3.Dot(origin, direction);
			float c = origin.LengthSquared() - Radius * Radius;
			if (c <= 0) return true;
			float discriminant = b * b - 4 * a * c;
			if (a < 1e-12f || discriminant < 0) return false;
			t = (-b - (float)Math.Sqrt(discriminant)) / (2 * a);
			return t >= 0;
		}
	}
}

namespace BEPUphysics.BroadPhaseEntries
{
	using BEPUutilities;

	/// <summary>Anything a ray can hit.</summary>
	public abstract class BroadPhaseEntry
	{
		public CollisionRules CollisionRules = new CollisionRules();
		public object Tag;
	}

	/// <summary>
	/// A heightfield: heights[i, j] is the surface altitude at local (i, 0, j), one sample per unit,
	/// interpolated bilinearly between samples. Outside the samples there is no terrain.
	/// </summary>
	public class Terrain : BroadPhaseEntry, ISpaceObject
	{
		/// <summary>How far below the surface a body is still pushed back up.</summary>
		internal const float THICKNESS = 1f;
		private const float RAY_STEP = 0.5f;
		private readonly float[,] _heights;
		private readonly Vector3 _translation;

		public Terrain(float[,] heights, AffineTransform worldTransform)
		{
			_heights = heights;
			_translation = worldTransform.Translation;
		}

		/// <summary>Surface height and normal below (or above) a world point; false outside the samples.</summary>
		internal bool Sample(Vector3 point, out float height, out Vector3 normal)
		{
			float x = point.X - _translation.X, z = point.Z - _translation.Z;
			int width = _heights.GetLength(0), length = _heights.GetLength(1);
			height = 0;
			normal = Vector3.Up;
			if (x < 0 || z < 0 || x > width - 1 || z > length - 1)
			{
				return false;
			}
			int i = Math.Min((int)x, width - 2), j = Math.Min((int)z, length - 2);
			float u = x - i, v = z - j;
			float h00 = _heights[i, j], h10 = _heights[i + 1, j], h01 = _heights[i, j + 1], h11 = _heights[i + 1, j + 1];
			height = MathHelper.Lerp(MathHelper.Lerp(h00, h10, u), MathHelper.Lerp(h01, h11, u), v) + _translation.Y;
			normal = Vector3.Normalize(new Vector3(-MathHelper.Lerp(h10 - h00, h11 - h01, v), 1, -MathHelper.Lerp(h01 - h00, h11 - h10, u)));
			return true;
		}

		/// <summary>
		/// Marches the ray in half-unit steps until it passes from above the surface to below it, then
		/// bisects that step. T and maximumLength are in lengths of ray.Direction.
		/// </summary>
		internal bool RayCast(Ray ray, float maximumLength, out float t, out Vector3 normal)
		{
			t = 0;
			normal = Vector3.Zero;
			float directionLength = ray.Direction.Length();
			if (directionLength < 1e-12f)
			{
				return false;
			}
			float step = RAY_STEP / directionLength, previous = 0;
			bool wasAbove = false;
			for (float current = 0; ; current = Math.Min(current + step, maximumLength))
			{
				float height;
				var point = ray.Position + ray.Direction * current;
				bool over = Sample(point, out height, out normal);
				if (over && point.Y < height && wasAbove)
				{
					float above = previous, below = current;
					for (int k = 0; k < 24; k++)
					{
						float middle = (above + below) / 2;
						point = ray.Position + ray.Direction * middle;
						if (Sample(point, out height, out normal) && point.Y < height) below = middle; else above = middle;
					}
					t = below;
					Sample(ray.Position + ray.Direction * t, out height, out normal);
					return true;
				}
				wasAbove = over && point.Y >= height;
				previous = current;
				if (current >= maximumLength)
				{
					return false;
				}
			}
		}
	}
}

namespace BEPUphysics.BroadPhaseEntries.MobileCollidables
{
	using BEPUphysics.CollisionShapes.ConvexShapes;
	using BEPUutilities;

	/// <summary>
	/// A shape placed in the world. Added to a Space on its own it is a static collidable; an entity's
	/// CollisionInformation follows the entity.
	/// </summary>
	public abstract class ConvexCollidable : BroadPhaseEntry, ISpaceObject
	{
		private RigidTransform _worldTransform = new RigidTransform(Vector3.Zero, Quaternion.Identity);
		private Quaternion _orientation = Quaternion.Identity;

		internal abstract ConvexShape Shape { get; }

		public RigidTransform WorldTransform
		{
			get { return _worldTransform; }
			set
			{
				_worldTransform = value;
				// A rotation taken from a scaled matrix is not unit length; only its rotation is used.
				float length = value.Orientation.Length();
				_orientation = length > 1e-6f ? Quaternion.Normalize(value.Orientation) : Quaternion.Identity;
			}
		}

		private Vector3 ToLocal(Vector3 worldPoint)
		{
			return Vector3.Transform(worldPoint - _worldTransform.Position, Quaternion.Conjugate(_orientation));
		}

		internal bool RayCast(Ray ray, out float t, out Vector3 normal)
		{
			t = 0;
			normal = Vector3.Zero;
			// Quick rejection: the ray's line misses the bounding sphere.
			var toCenter = _worldTransform.Position - ray.Position;
			float directionLengthSquared = ray.Direction.LengthSquared();
			float along = Vector3.Dot(toCenter, ray.Direction);
			float boundingRadius = Shape.BoundingRadius;
			if (directionLengthSquared > 0 && toCenter.LengthSquared() - along * along / directionLengthSquared > boundingRadius * boundingRadius)
			{
				return false;
			}
			var origin = ToLocal(ray.Position);
			var direction = Vector3.Transform(ray.Direction, Quaternion.Conjugate(_orientation));
			bool hit = Shape.RayCast(origin, direction, out t);
			normal = hit ? Vector3.Transform(Shape.SurfaceNormal(origin + direction * t), _orientation) : Vector3.Zero;
			return hit;
		}

		/// <summary>How far, and along which world normal, a sphere must move to stop overlapping.</summary>
		internal bool Penetration(Vector3 center, float radius, out Vector3 normal, out float depth)
		{
			normal = Vector3.Up;
			depth = 0;
			float reach = radius + Shape.BoundingRadius;
			if (Vector3.DistanceSquared(center, _worldTransform.Position) > reach * reach)
			{
				return false;
			}
			var local = ToLocal(center);
			bool inside;
			Vector3 exitNormal;
			float exitDistance;
			var closest = Shape.ClosestPoint(local, out inside, out exitNormal, out exitDistance);
			if (inside)
			{
				normal = exitNormal;
				depth = exitDistance + radius;
			}
			else
			{
				var away = local - closest;
				float distance = away.Length();
				if (distance >= radius)
				{
					return false;
				}
				normal = away / distance;
				depth = radius - distance;
			}
			normal = Vector3.Transform(normal, _orientation);
			return true;
		}
	}

	public class ConvexCollidable<T> : ConvexCollidable where T : ConvexShape
	{
		private readonly T _shape;

		public ConvexCollidable(T shape)
		{
			_shape = shape;
		}

		internal override ConvexShape Shape { get { return _shape; } }
	}
}

namespace BEPUphysics.Entities
{
	using BEPUphysics.Materials;
	using BEPUutilities;

	public class Entity : ISpaceObject
	{
		private Vector3 _position;

		protected Entity(ConvexCollidable collisionInformation, Vector3 position)
		{
			CollisionInformation = collisionInformation;
			Position = position;
		}

		public ConvexCollidable CollisionInformation { get; private set; }
		public float Mass;
		public Space Space { get; internal set; }
		public Material Material = new Material();

		public Vector3 LinearVelocity;
		public Vector3 AngularVelocity;
		public bool IsAffectedByGravity = true;
		/// <summary>Fraction of the velocity lost per second.</summary>
		public float LinearDamping = 0.03f;
		public float AngularDamping = 0.15f;

		public Vector3 Position
		{
			get { return _position; }
			set
			{
				_position = value;
				CollisionInformation.WorldTransform = new RigidTransform(value, Quaternion.Identity);
			}
		}
	}
}

namespace BEPUphysics.Entities.Prefabs
{
	using BEPUphysics.CollisionShapes.ConvexShapes;

	public class Sphere : Entity
	{
		public Sphere(Vector3 position, float radius, float mass)
			: base(new ConvexCollidable<SphereShape>(new SphereShape(radius)), position)
		{
			Mass = mass;
		}

		public float Radius
		{
			get { return ((SphereShape)CollisionInformation.Shape).Radius; }
			set { ((SphereShape)CollisionInformation.Shape).Radius = value; }
		}
	}
}
