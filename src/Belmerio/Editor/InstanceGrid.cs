/*
 * Builds a square grid of model instances around a fixed world point and hands them to the
 * instancing helper to draw as one model type. Arrange replaces the whole instance array each time
 * it is called. Each instance gets a translation and either a zero tint or a random pale tint. The
 * constructor lays out a default grid and then clears HasBeenArranged, so an owner can tell that
 * only the default layout is in place.
 */
using Belmerio.Core;
using Belmerio.Engine.Graphics;
using Belmerio.Settings;
using Microsoft.Xna.Framework;
using System;

namespace Belmerio.Editor
{
	public class InstanceGrid
	{
		public const int INITIAL_GRID_BREADTH = 32;
		private const float INITIAL_GRID_INTERVAL = 10.0f;
		public static readonly Vector3 CENTER = new Vector3( 200.0f, 0.0f, 300.0f );
		private const float TINT_RED_MINIMUM = 0.8f;
		/// <summary>
		/// With a random factor from 0 to 1, red falls between 0.8 and 1.0; green and blue follow
		/// the same pattern from their own minimums.
		/// </summary>
		private const float TINT_RED_RANGE = 1.00f - TINT_RED_MINIMUM;
		private const float TINT_GREEN_MINIMUM = 0.95f;
		private const float TINT_GREEN_RANGE = 1.00f - TINT_GREEN_MINIMUM;
		private const float TINT_BLUE_MINIMUM = 0.60f;
		private const float TINT_BLUE_RANGE = 1.00f - TINT_BLUE_MINIMUM;
		private const float TINT_AMOUNT_MINIMUM = 0.05f;
		/// <summary>
		/// The tint amount in W ends up between 0.05 and 0.10.
		/// </summary>
		private const float TINT_AMOUNT_RANGE = 0.10f - TINT_AMOUNT_MINIMUM;

		private CountedArray< ModelInstance > _modelInstances;

		public bool HasBeenArranged { get; set; }

		public InstanceGrid()
		{
			Arrange( INITIAL_GRID_BREADTH, new Vector3( INITIAL_GRID_INTERVAL ), true );
			// The default layout does not count as arranged, so an owner that checks this flag
			// still arranges the grid for its own model.
			HasBeenArranged = false;
		}

		public void Arrange( int gridBreadth, Vector3 intervalDistance, bool applyRandomColorTinting )
		{
			HasBeenArranged = true;

			_modelInstances = new CountedArray< ModelInstance >( gridBreadth * gridBreadth );

			// Worked example with breadth 32 and interval 10: originX = -160 + 200 = 40, so
			// columns sit at X 40 through 350.
			float originX = -( gridBreadth * intervalDistance.X ) / 2.0f + CENTER.X;
			float originZ = -( gridBreadth * intervalDistance.Z ) / 2.0f + CENTER.Z;

			int index = 0;
			for ( int row = 0; row < gridBreadth; row++ )
			{
				for ( int column = 0; column < gridBreadth; column++ )
				{
					// Capacity is gridBreadth squared, the same count the two loops produce, so
					// this only throws if that sizing and the loops stop matching.
					if ( index >= _modelInstances.Contents.Length )
					{
						throw new InvalidOperationException( "instanceTransforms[] array is too small!" );
					}

					Matrix modelTransform =
						Matrix.CreateTranslation(
							originX + column * intervalDistance.X,
							0.0f,
							originZ + row * intervalDistance.Z );
					// Without tinting every instance carries Vector4.Zero.
					Vector4 colorTint = Vector4.Zero;
					if ( applyRandomColorTinting )
					{
						colorTint = GetRandomTintColor();
					}

					_modelInstances.PlaceAtEnd( new ModelInstance( modelTransform, colorTint ) );

					index++;
				}
			}
		}

		public void Draw( int modelIndex )
		{
			// modelIndex is cast straight to eModelType, so it must be a valid model type value.
			GlobalAccess.TheInstancingHelper.DrawModels( ( eModelType ) modelIndex, _modelInstances );
		}

		public void DrawDebugInfo()
		{
			// The instance count is only shown while the editor pause menu is closed.
			if ( SettingsSingleton.Instance.Editor.IsInPauseMenu == false )
			{
				SOLLETRO_DebugText.RequestNewLine();
				SOLLETRO_DebugText.LastLine.AppendNumber( _modelInstances.Count );
				SOLLETRO_DebugText.LastLine.Append( " Instances" );
			}
		}

		private static Vector4 GetRandomTintColor()
		{
			Vector4 color =
				new Vector4(
					TINT_RED_MINIMUM + TINT_RED_RANGE * MoreMathHelper.GetRandomUnitFloat(),
					TINT_GREEN_MINIMUM + TINT_GREEN_RANGE * MoreMathHelper.GetRandomUnitFloat(),
					TINT_BLUE_MINIMUM + TINT_BLUE_RANGE * MoreMathHelper.GetRandomUnitFloat(),
					TINT_AMOUNT_MINIMUM + TINT_AMOUNT_RANGE * MoreMathHelper.GetRandomUnitFloat() );
			return color;
		}
	}
}
