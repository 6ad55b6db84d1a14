/*
 * xUnit checks of engine helpers, each test building its own objects. A save's per-weapon records
 * survive an XML round trip, and AppendNumber matches ToString for ints, longs and floats. IDs and
 * hashes of a StringBuilder match those of its string, the camera's projection maps the half-angle
 * edge to the top of the picture, and water lookups outside the grid are false.
 */
using System;
using System.IO;
using System.Text;
using System.Xml;
using System.Xml.Serialization;
using Belmerio.Core;
using Belmerio.Engine.Graphics;
using Microsoft.Xna.Framework;
using Xunit;

namespace Belmerio.Tests
{
    /// <summary>
    /// The engine helpers' rules: saved games, number text, string IDs, the camera's view and the world's water.
    /// </summary>
    public class EngineTests
    {
        [Fact]
        public void SavedGameReadsBackItsWeapons()
        {
            var saved = new GameSaveData();
            saved.Weapons[eWeaponType.IMC_Shotgun].Kills = 7;
            saved.Weapons[eWeaponType.IMC_SniperRifle].TotalAmmo = 12;

            // Written and read the way SaveLoadHelper does.
            var serializer = new XmlSerializer(typeof(GameSaveData));
            // Disposing the writer flushes it; with CloseOutput left at false, the stream stays
            // open to be rewound and read.
            var stream = new MemoryStream();
            using (var writer = XmlWriter.Create(stream, new XmlWriterSettings { Indent = true, IndentChars = "\t" }))
            {
                serializer.Serialize(writer, saved);
            }
            stream.Position = 0;
            var loaded = (GameSaveData)serializer.Deserialize(XmlReader.Create(stream));

            // Comparing counts first makes a dropped or extra entry fail even when the shared
            // entries match.
            Assert.Equal(saved.Weapons.Count, loaded.Weapons.Count);
            foreach (var pair in saved.Weapons)
            {
                Assert.Equal(pair.Value.Kills, loaded.Weapons[pair.Key].Kills);
                Assert.Equal(pair.Value.TotalAmmo, loaded.Weapons[pair.Key].TotalAmmo);
            }
        }

        [Fact]
        public void AppendNumberWritesWhatToStringWrites()
        {
            var builder = new StringBuilder();
            // Covers zero, both signs and both extremes, including int.MinValue, whose negation
            // overflows.
            foreach (int number in new[] { 0, 42, -42, int.MinValue, int.MaxValue })
            {
                // Cleared between cases, so each comparison sees one number alone.
                builder.Length = 0;
                Assert.Equal(number.ToString(), builder.AppendNumber(number).ToString());
            }
            foreach (long number in new[] { -5000000000L, long.MaxValue })
            {
                builder.Length = 0;
                Assert.Equal(number.ToString(), builder.AppendNumber(number).ToString());
            }
            // Includes a tiny negative and a large value, which ToString writes in exponent form.
            foreach (float number in new[] { 0f, 1.5f, -0.25f, 3.14159f, -1e-5f, 1e20f })
            {
                builder.Length = 0;
                Assert.Equal(number.ToString(), builder.AppendNumber(number).ToString());
            }
        }

        [Fact]
        public void StringBuilderIDsEqualStringIDs()
        {
            // Three thousand underscores grow the builder well past its starting capacity before
            // the IDs are compared.
            var builder = new StringBuilder("Conversation").Append('_', 3000).Append("Officer01");
            string text = builder.ToString();

            Assert.Equal(text.GetID(), builder.GetID());
            Assert.Equal(text.GetPlatformSafeHashCode(), builder.GetPlatformSafeHashCode());
        }

        [Fact]
        public void TheViewSpansTheCamerasFieldOfView()
        {
            // 72 degrees is the full vertical angle, so the top edge lies 36 degrees above the
            // line of sight.
            var camera = new CameraData { FieldOfView = 72f };
            camera.UpdateMatrices(Vector3.Forward);

            // A point 36 degrees above the line of sight stands on the top edge of the picture.
            var edge = Vector4.Transform(new Vector4(0, (float)Math.Tan(MathHelper.ToRadians(36)), -1, 1), camera.ViewProjectionMatrix);
            // After the perspective divide, y equal to 1 is the top of the picture; checked to
            // three decimals.
            Assert.Equal(1f, edge.Y / edge.W, 3);
        }

        [Fact]
        public void NoWaterOutsideTheWorld()
        {
            var world = new World();

            // One step past each edge, in both directions, is outside; cell (0, 0) of a new World
            // holds water.
            Assert.False(world.HasWaterAt(-1, 0));
            Assert.False(world.HasWaterAt(0, -1));
            Assert.False(world.HasWaterAt(World.COLUMNS, 0));
            Assert.False(world.HasWaterAt(0, World.ROWS));
            Assert.True(world.HasWaterAt(0, 0));
        }
    }
}
