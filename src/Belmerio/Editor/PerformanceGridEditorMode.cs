/*
 * Editor mode for performance checks that draws a 32 by 32 instanced grid of one model type.
 * Previous and next inputs cycle through the meta-model list, wrap at both ends and skip
 * PointLight. Each step re-arranges the grid with spacing taken from the model's bounding box.
 * Update arranges the grid if it still holds only the constructor's default layout. A terrain grid
 * is arranged once in Initialize. Most interface members are empty.
 */
using Belmerio.Core;
using Belmerio.Engine.Graphics;
using Belmerio.GUI.MenuLibrary;
using Belmerio.Settings;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using System;
using System.Collections.Generic;

namespace Belmerio.Editor
{
	class PerformanceGridEditorMode : IEditorModeInterface, IDrawSpritesInterface, IDrawWorldInterface
	{
		private const float GRID_INTERVAL_GAP = 1.0f;
		private const int TERRAIN_GRID_BREADTH = 20;
		private const float TERRAIN_GRID_INTERVAL = 10.0f;

        private readonly InstanceGrid _instancesGrid = new InstanceGrid();
        /// <summary>
        /// This is an index into ModelManager.theMetaModels and is cast to eModelType when drawn.
        /// </summary>
        private int _instanceGridModelIndex = 138;

		private readonly InstanceGrid _terrainGrid = new InstanceGrid();
		private Game _game;

		public void Initialize( Game game, World world, List< WorldModel > worldModels )
		{
			_game = game;

			// The terrain grid is 20 by 20 at 10 units apart, with no tint.
			_terrainGrid.Arrange( TERRAIN_GRID_BREADTH, new Vector3( TERRAIN_GRID_INTERVAL ), false );
		}

		public void PostLoadContent()
		{
		}

		public void Update( BaseTractorBeam tractorBeam, float timeElapsed )
		{
			if ( GlobalAccess.TheInputManager.WasReleasedThenPressedDown( eInput.PerformanceGridPreviousModel ) )
			{
				CycleToPreviousInstanceGrid();
				// Each cycle call re-arranges, so skipping PointLight costs one extra arrange.
				// This loop ends only because some index is available.
				while ( IsUnavailable( _instanceGridModelIndex ) )
				{
					CycleToPreviousInstanceGrid();
				}
			}
			if ( GlobalAccess.TheInputManager.WasReleasedThenPressedDown( eInput.PerformanceGridNextModel ) )
			{
				CycleToNextInstanceGrid();
				while ( IsUnavailable( _instanceGridModelIndex ) )
				{
					CycleToNextInstanceGrid();
				}
			}

			// The InstanceGrid constructor leaves this false, so the first Update arranges for the
			// current model if Start has not already done so.
			if ( _instancesGrid.HasBeenArranged == false )
			{
				RearrangeInstanceGrid();
			}
		}

		public void Reset()
		{
		}

		#region IDrawable Interface

		public void DrawSingleSidedUberModels()
		{
		}

		public void DrawDoubleSidedUberModels()
		{
		}

		#endregion

		#region IDrawInstancesInterface Interface

		public void QueueModelInstances()
		{
			_instancesGrid.Draw( _instanceGridModelIndex );
			// The instance count shows in the debug text only while the pause menu is closed.
			_instancesGrid.DrawDebugInfo();           
		}

		#endregion

		#region IDrawWorldInterface Interface

		public void DrawModels()
		{
		}

		public void QueueAdditiveLighting()
		{
		}
        
        public void QueueNegativeLighting()
        {
        }
        
        #endregion
        #region IDrawParticlesInterface Interface

		public void DrawParticles()
		{
		}

		#endregion
		#region IDrawAlphaBlendedInstancesInterface Interface

		public void QueueAlphaBlendedModelInstances()
		{
		}

		public void QueueAdditiveModelInstances()
		{
		}

		#endregion
		#region IDrawSpritesInterface Interface

		public void DrawSprites( SpriteBatch spriteBatch )
		{
            SOLLETRO_DebugText.RequestNewLine();
            SOLLETRO_DebugText.LastLine.Append( "> " );
            SOLLETRO_DebugText.LastLine.AppendNumber( _instanceGridModelIndex );
            // The current model index is shown with the previous and next model bindings.
            SOLLETRO_DebugText.LastLine.Append( "(LB] - Previous Model, [RB) - Next Model" );
        }

		#endregion
		#region IDrawGUIInterface Interface

		public void DrawGUI( IGUI_LightManagerInterface guiLightManager )
		{
		}

		#endregion

		public void Start()
		{
			RearrangeInstanceGrid();
		}

		public void Stop()
		{
		}

		private void CycleToPreviousInstanceGrid()
		{
            _instanceGridModelIndex--;
            if ( _instanceGridModelIndex < 0 )
            {
                // Stepping back from 0 wraps to the last meta-model.
                _instanceGridModelIndex = ModelManager.theMetaModels.Count - 1;
            }

			RearrangeInstanceGrid();
		}

		private void CycleToNextInstanceGrid()
		{
            _instanceGridModelIndex++;
            if ( _instanceGridModelIndex >= ModelManager.theMetaModels.Count )
            {
                // Stepping past the last meta-model wraps to 0.
                _instanceGridModelIndex = 0;
            }

            RearrangeInstanceGrid();
        }

        private void RearrangeInstanceGrid()
        {
            MetaModel metaModel = ModelManager.theMetaModels[ _instanceGridModelIndex ];

            BoundingBox boundingBox = ModelHelper.ComputeBoundingBox( metaModel.model, metaModel.bones );
            Vector3 modelSize = boundingBox.Max - boundingBox.Min;
            // Spacing is the model size plus 1 on each axis, so a 2 by 3 by 4 model gives 3 by 4
            // by 5. Arrange only reads X and Z.
            Vector3 spacingDistance = modelSize + new Vector3( GRID_INTERVAL_GAP );

            // Each call rebuilds the whole instance array with fresh random tints.
            _instancesGrid.Arrange( InstanceGrid.INITIAL_GRID_BREADTH, spacingDistance, applyRandomColorTinting: true );
        }

        /// <summary>
        /// Only eModelType.PointLight is skipped; every other index counts as available.
        /// </summary>
        private static bool IsUnavailable( int gridModelIndex )
        {
            switch ( ( eModelType ) gridModelIndex )
            {
            case eModelType.PointLight:
                return true;
            default:
                break;
            }

            return false;
        }
    }
}
