using System;
using System.Collections.Generic;
using System.Linq;
using Belmerio;
using Microsoft.Xna.Framework;
using Belmerio.Core;

namespace Belmerio.Core
{
	/// <summary>
	/// Defines a batch of point lights.
	/// </summary>
	public class PointLightBatch
	{
		/// <summary>
		/// How many point lights in the array.
		/// </summary>
		public int Count { get { return _instances.Count; } }


		/// <summary>
		/// The actual point light array.
		/// </summary>
		private CountedArray<LightInstance> _instances;


		/// <summary>
		/// Default constructor - does nothing.
		/// </summary>
		public PointLightBatch() { }

		/// <summary>
		/// Constructs a new point light batch by copying the references from the other one.
		/// </summary>
		public PointLightBatch(PointLightBatch pointLightBatch)
		{
			// Both batches now share one CountedArray. Setters and ConstuctArray calls that flush
			// through either batch change what the other one queues.
			_instances = pointLightBatch._instances;
		}


		/// <summary>
		/// Supply the array with values.
		/// </summary>
		public void ConstuctArray(List <LightInstance> lights)
		{
			// Storage is reallocated only when the light count changes. Otherwise the existing
			// array is flushed and refilled, which avoids a new allocation. A null list throws
			// here.
			if (_instances == null || _instances.Count != lights.Count)
			{
				_instances = new CountedArray<LightInstance>(lights.Count);
			}
			else
			{
				_instances.Flush();
			}

			for (int i = 0; i < lights.Count; i++)
			{
				_instances.PlaceAtEnd(lights[i]);
			}
		}

		/// <summary>
		/// Supplies the array with default point lights - for debug purposes.
		/// </summary>
		public void ConstuctArray(int size)
		{
			// Unlike the list overload, an existing array is reused whatever its size.
			if (_instances == null)
			{
				_instances = new CountedArray<LightInstance>(size);
			}
			else
			{
				_instances.Flush();
			}

			for (int i = 0; i < size; i++)
			{
				_instances.PlaceAtEnd(new LightInstance(Vector4.Zero, Vector4.One, LightInstance.FULL_ALTITUDE_RANGE));
			}
		}

		/// <summary>
		/// Commit this point light batch for the rendering.
		/// </summary>
		public void Queue()
		{
			// Before either ConstuctArray call, _instances is null, and that null is what gets
			// queued.
			GlobalAccess.TheInstancingHelper.QueueLights(_instances);
		}


		/// <summary>
		/// Override the contents of the point light at the given index. All arguments are packed
		/// together in a Vector4.
		/// </summary>
		public void SetPositionAndRadius(int index, Vector4 positionAndRadius)
		{
			// An out-of-range index is ignored silently rather than throwing.
			if (IndexIsValid(index))
			{
				_instances.Contents[index].PositionAndRadius = positionAndRadius;
			}
		}

		/// <summary>
		/// Override the position of the point light.
		/// </summary>
		public void SetPosition(int index, Vector3 position)
		{
			// Only X, Y and Z change. The radius stored in W is kept.
			if (IndexIsValid(index))
			{
				_instances.Contents[index].PositionAndRadius.X = position.X;
				_instances.Contents[index].PositionAndRadius.Y = position.Y;
				_instances.Contents[index].PositionAndRadius.Z = position.Z;
			}
		}

		/// <summary>
		/// Override the radius of the point light.
		/// </summary>
		public void SetRadius(int index, float radius)
		{
			if (IndexIsValid(index))
			{
				_instances.Contents[index].SetRadius(radius);
			}
		}

		/// <summary>
		/// Override the contents of the point light. All arguments are packed
		/// together in a Vector4.
		/// </summary>
		public void SetColorAndPower(int index, Vector4 colorAndPower)
		{
			if (IndexIsValid(index))
			{
				_instances.Contents[index].ColorAndPower = colorAndPower;
			}
		}

		/// <summary>
		/// Override the power of the point light.
		/// </summary>
		public void SetPower(int index, float power)
		{
			if (IndexIsValid(index))
			{
				_instances.Contents[index].SetPower(power);
			}
		}


		/// <summary>
		/// Make sure the index is within the appropriate range.
		/// </summary>
		private bool IndexIsValid(int index)
		{
			// The check is against the array length, not Count. Calling this before ConstuctArray
			// throws because _instances is null.
			if (index >= 0 && index < _instances.Contents.Length)
			{
				return true;
			}

			return false;
		}
	}
}
