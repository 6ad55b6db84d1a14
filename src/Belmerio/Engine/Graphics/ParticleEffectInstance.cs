/*
 * Holds eight particle emitters that share one quad vertex array and one index buffer sized for
 * 320 particles. The constructor builds both shared resources and passes them to each emitter.
 * InstanceFrom then copies a master effect's lifetimes and emitters and gives the emitters
 * consecutive regions of the vertex array, each emitter reporting how many vertex slots it takes.
 */
using System;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Graphics.PackedVector;

using Belmerio.Core;



namespace Belmerio.Engine.Graphics
{
    public class ParticleEffectInstance : ParticleEffectBase
    {
        const int CORNERS = 4;


        const int TOTAL_EMMITERS = 8;

        /// <summary>
        /// This determines the size of the IndexBuffer. Note that the indices are
        /// ushorts, so the total number of vertices must not exceed a ushort.
        /// </summary>
        const int MAXIMUM_PARTICLES = 320;

        // the six indices we need to make into a quad.
        protected const int INDICES = 6;

        /// <summary>
        /// Shared by all emitters; only the Corner of each vertex is set here.
        /// </summary>
        ParticleVertex[]    _vertexBucket;
        IndexBuffer         _indexBuffer;

        /// <summary>
        /// Four vertices per quad: 320 * 4 = 1280 vertices, whose highest index, 1279, fits in a
        /// ushort.
        /// </summary>
        const int VERTEX_BUCKET_SIZE = MAXIMUM_PARTICLES * CORNERS; // * 4 = 1280



        public ParticleEffectInstance(Game game)
        {
            _emitters = new ParticleEmitterInstance[TOTAL_EMMITERS];

            SetupVertexBucket();
            SetupIndexBuffer(game.GraphicsDevice);


            for (int i = 0; i < TOTAL_EMMITERS; i++)
            {
                _emitters[i] = new ParticleEmitterInstance(game, ref _vertexBucket, ref _indexBuffer, MAXIMUM_PARTICLES);
            }


            _age = Single.MaxValue;
        } // ParticleEffectInstance()



        public void InstanceFrom(ParticleEffectMaster masterEffect, ref ParticleEffectSetupData setupData)
        {
            Reset(ref setupData);


            _activeLifetime = masterEffect.ActiveLifetime;
            _lifetime = masterEffect.Lifetime;
            _numberOfUsedEmitters = masterEffect.NumberOfUsedEmitters;
            ParticleEmitterBase[] masterEmitters = masterEffect.GetEmitters();

            // The length of the master's emitter array replaces the count set just above; each
            // master emitter is paired with the emitter at the same index.
            _numberOfUsedEmitters = masterEmitters.Length;

            int vertexBucketOffset = 0;

            
            for (int i = 0; i < _numberOfUsedEmitters; i++)
            {
                // Each emitter's return value advances the offset, so the next emitter starts
                // right after the slots the previous one took.
                vertexBucketOffset += _emitters[i].InstanceFrom((ParticleEmitterMaster)masterEmitters[i], vertexBucketOffset);
            }
            
        } // InstanceFrom()



        /// <summary>
        /// Releases the particle effect instance back into the particle effect pool.
        /// </summary>
        public void Deactivate()
        {
            _activeLifetime = 0;
        } // Deactivate()

        void SetupVertexBucket()
        {
            _vertexBucket = new ParticleVertex[VERTEX_BUCKET_SIZE];

            //  1 ---- 2
            //  |      |
            //  |      |
            //  |      |
            //  0 ---- 3
            for (int i = 0; i < MAXIMUM_PARTICLES; i++)
            {
                int index = i * CORNERS;

                // Corners in the order of the diagram, stored as -1 or 1 on each axis.
                _vertexBucket[index].Corner = new Short2(-1, -1);
                _vertexBucket[index + 1].Corner = new Short2(1, -1);
                _vertexBucket[index + 2].Corner = new Short2(1, 1);
                _vertexBucket[index + 3].Corner = new Short2(-1, 1);
            }
        }

        void SetupIndexBuffer(GraphicsDevice graphicsDevice)
        {
            int totalIndices = INDICES * MAXIMUM_PARTICLES;
            ushort[] indices = new ushort[totalIndices];

            for (int i = 0; i < MAXIMUM_PARTICLES; i++)
            {
                // Two triangles per quad, 0-1-2 and 0-2-3, sharing the diagonal from corner 0 to
                // corner 2. Example: particle 2 has base vertex 8 and gets indices 8, 9, 10, 8,
                // 10, 11.
                indices[i * INDICES] = (ushort)(i * CORNERS);
                indices[i * INDICES + 1] = (ushort)(i * CORNERS + 1);
                indices[i * INDICES + 2] = (ushort)(i * CORNERS + 2);

                indices[i * INDICES + 3] = (ushort)(i * CORNERS);
                indices[i * INDICES + 4] = (ushort)(i * CORNERS + 2);
                indices[i * INDICES + 5] = (ushort)(i * CORNERS + 3);
            }

            // A 16-bit, write-only buffer of 320 * 6 = 1920 indices, filled from the array in one
            // call.
            _indexBuffer = new IndexBuffer(graphicsDevice,
                                    IndexElementSize.SixteenBits,
                                    indices.Length,
                                    BufferUsage.WriteOnly);

            _indexBuffer.SetData(indices);
        }
    } // ParticleEffectInstance
} // namespace
