/*
 * Stores float, int and bool values keyed by a section id and an entry id, and registers itself as
 * a game service on construction so other components can fetch it. An entry must be created with
 * MakeEntry before Set has any effect: Set silently ignores an unknown section or entry, and the
 * Get methods return 0 or false for one. MakeEntry creates a missing section on demand, so callers
 * never need to call MakeSection first.
 */
using Microsoft.Xna.Framework;
using System.Collections.Generic;


namespace Belmerio.Core
{
    public class Blackboard
    {
        public Blackboard(Game game)
        {
            _debugSection = new BlackboardDebugSection(this);
            game.Services.AddService( typeof(Blackboard), this );
        }

		/// <summary>
		/// Throws if the section id already exists, since Dictionary.Add rejects duplicate keys.
		/// </summary>
		public void MakeSection(int sectionId)
		{
			_sections.Add(sectionId, new BlackboardSection());
		}

        public float GetFloat(int sectionId, int entryId)
        {
            // Returns 0 both for a missing entry and for a stored 0, so a caller cannot tell them
            // apart.
            return _sections.ContainsKey(sectionId) && _sections[sectionId].floatEntries.ContainsKey(entryId) ? _sections[sectionId].floatEntries[entryId] : 0;
        }

        public void Set(int sectionId, int entryId, float value)
        {
            if (_sections.ContainsKey(sectionId) && _sections[sectionId].floatEntries.ContainsKey(entryId))
            {
                _sections[sectionId].floatEntries[entryId] = value;
            }
        }

        public int GetInt(int sectionId, int entryId)
        {
            return _sections.ContainsKey(sectionId) && _sections[sectionId].integerEntries.ContainsKey(entryId) ? _sections[sectionId].integerEntries[entryId] : 0;
        }

        public void Set(int sectionId, int entryId, int value)
        {
            if (_sections.ContainsKey(sectionId) && _sections[sectionId].integerEntries.ContainsKey(entryId))
            {
                _sections[sectionId].integerEntries[entryId] = value;
            }
        }

        public bool GetBool(int sectionId, int entryId)
        {
            return _sections.ContainsKey(sectionId) && _sections[sectionId].booleanEntries.ContainsKey(entryId)
				?
				_sections[sectionId].booleanEntries[entryId]
				:
				false
				;
        }
		
		public void Set(int sectionId, int entryId, bool value)
		{
			if (_sections.ContainsKey(sectionId) && _sections[sectionId].booleanEntries.ContainsKey(entryId))
			{
				_sections[sectionId].booleanEntries[entryId] = value;
			}
		}

		public void MakeEntry(int sectionId, int entryId, float value)
		{
			if (!_sections.ContainsKey(sectionId))
			{
				MakeSection(sectionId);
			}
			// Adding an entry id that already exists in this section's float table throws; the int
			// and bool tables are separate, so the same id may appear once in each.
			_sections[sectionId].floatEntries.Add(entryId, value);
			
		}
		
		public void MakeEntry(int sectionId, int entryId, int value)
		{
			if (!_sections.ContainsKey(sectionId))
			{
				MakeSection(sectionId);
			}
			_sections[sectionId].integerEntries.Add(entryId, value);		
		}
		
		public void MakeEntry(int sectionId, int entryId, bool value)
		{
			if (!_sections.ContainsKey(sectionId))
			{
				MakeSection(sectionId);
			}
			_sections[sectionId].booleanEntries.Add(entryId, value);		
		}
		
        private readonly Dictionary<int, BlackboardSection> _sections = new Dictionary<int, BlackboardSection>();
		
        private BlackboardDebugSection _debugSection;
    }
}
