/*
 * Describes the chapter's entity content as plain field classes: the officer's start and the
 * citizens, the mobs with their creatures, and the searchable objects. It also supplies the
 * content readers that build them. Each reader builds a fresh object and reads values strictly in
 * the order below. A change to any field's order or type must match the data, or every later value
 * is read from the wrong position.
 */
namespace Belmerio.Entities
{
    using System.Collections.Generic;
    using Microsoft.Xna.Framework;
    using Microsoft.Xna.Framework.Content;

    /// <summary>
    /// Where the team starts and the talkative characters of the chapter
    /// (Metadata\Chapter01\Entities\Humanoids\Humanoids).
    /// </summary>
    public class HumanoidsMetadata
    {
        public Vector3 OfficerStartingPosition;
        public List<CitizenMetadata> Citizens = new List<CitizenMetadata>();
    }

    public class CitizenMetadata
    {
        public string Name;
        public eModelType ModelType;
        public Vector3 Position;
        public float Yaw;
        public eSpeechBubbleType SpeechBubbleType;
        public string CutSceneFilename;
        public eDropType DropType;
        public bool RemainsAboveGround;
    }

    /// <summary>
    /// The mobs of the chapter, in objective order (Metadata\Chapter01\Entities\Creatures\Mobs).
    /// </summary>
    public class CreaturesMetadata
    {
        public List<MobMetadata> Mobs = new List<MobMetadata>();
    }

    public class MobMetadata
    {
        public eObjective RelatedObjective;
        public Vector3 RallyPosition;
        public bool HasNest;
        public List<CreatureMetadata> Members = new List<CreatureMetadata>();
    }

    public class CreatureMetadata
    {
        public eModelType ModelType;
        public Vector3 Position;
        public float Yaw;
        public int Health;
        public int MeleeDamage;
    }

    /// <summary>
    /// The searchable containers of the chapter (Metadata\Chapter01\Entities\Objects\Searchables).
    /// </summary>
    public class ObjectsMetadata
    {
        public List<SearchableMetadata> Searchables = new List<SearchableMetadata>();
    }

    public class SearchableMetadata
    {
        public string Name;
        public Vector3 Position;
        public eDropType DropType;
    }

    /// <summary>
    /// Reads the fields in the order they are declared; a list is an Int32 count and then its
    /// items, an enum an Int32.
    /// </summary>
    public class HumanoidsMetadataReader : ContentTypeReader<HumanoidsMetadata>
    {
        protected override HumanoidsMetadata Read(ContentReader input, HumanoidsMetadata existingInstance)
        {
            // existingInstance is never used; each load returns a new object.
            var humanoids = new HumanoidsMetadata();
            humanoids.OfficerStartingPosition = input.ReadVector3();
            // The citizen count comes right after the start position, followed by eight fields per
            // citizen.
            var count = input.ReadInt32();
            for (var i = 0; i < count; i++)
            {
                var citizen = new CitizenMetadata();
                citizen.Name = input.ReadString();
                citizen.ModelType = (eModelType)input.ReadInt32();
                citizen.Position = input.ReadVector3();
                citizen.Yaw = input.ReadSingle();
                citizen.SpeechBubbleType = (eSpeechBubbleType)input.ReadInt32();
                citizen.CutSceneFilename = input.ReadString();
                citizen.DropType = (eDropType)input.ReadInt32();
                // This is the last field of each citizen; a misread here shifts every following
                // citizen.
                citizen.RemainsAboveGround = input.ReadBoolean();
                humanoids.Citizens.Add(citizen);
            }
            return humanoids;
        }
    }

    public class CreaturesMetadataReader : ContentTypeReader<CreaturesMetadata>
    {
        protected override CreaturesMetadata Read(ContentReader input, CreaturesMetadata existingInstance)
        {
            var creatures = new CreaturesMetadata();
            // Lists are nested: each mob carries its own member count after its three header
            // fields.
            var mobCount = input.ReadInt32();
            for (var i = 0; i < mobCount; i++)
            {
                var mob = new MobMetadata();
                mob.RelatedObjective = (eObjective)input.ReadInt32();
                mob.RallyPosition = input.ReadVector3();
                mob.HasNest = input.ReadBoolean();
                // Each mob's header is read in this order: objective, rally position, nest flag,
                // then member count.
                var memberCount = input.ReadInt32();
                for (var j = 0; j < memberCount; j++)
                {
                    var creature = new CreatureMetadata();
                    creature.ModelType = (eModelType)input.ReadInt32();
                    creature.Position = input.ReadVector3();
                    creature.Yaw = input.ReadSingle();
                    // Health and MeleeDamage are both read as Int32.
                    creature.Health = input.ReadInt32();
                    creature.MeleeDamage = input.ReadInt32();
                    mob.Members.Add(creature);
                }
                creatures.Mobs.Add(mob);
            }
            return creatures;
        }
    }

    public class ObjectsMetadataReader : ContentTypeReader<ObjectsMetadata>
    {
        protected override ObjectsMetadata Read(ContentReader input, ObjectsMetadata existingInstance)
        {
            var objects = new ObjectsMetadata();
            // Each searchable takes three fields: name, position and drop type.
            var count = input.ReadInt32();
            for (var i = 0; i < count; i++)
            {
                var searchable = new SearchableMetadata();
                searchable.Name = input.ReadString();
                searchable.Position = input.ReadVector3();
                searchable.DropType = (eDropType)input.ReadInt32();
                objects.Searchables.Add(searchable);
            }
            return objects;
        }
    }
}
