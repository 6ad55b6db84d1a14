/*
 * Holds the officers in a dictionary keyed 0 to Count-1, built from a name-keyed map, along with
 * the key of the selected officer, which doubles as its eOfficerID. Every change of officer goes
 * through SelectOfficer. It hands the old current officer's control state to the new one and
 * clears controls and the current flag on the rest. Cycling wraps round with modulo arithmetic
 * over the contiguous keys. Initialize must run before CurrentOfficer is read, and the drawing and
 * selection code casts each member to Officer.
 */
namespace Belmerio.Entities
{
    using System.Collections.Generic;
    using System.Text;
    using Belmerio.Core;
    using Microsoft.Xna.Framework;

    /// <summary>
    /// The officers in play and the one the player controls. The current officer is updated by
    /// the scene; the team passes restart, respawn and save beacon calls on to every officer.
    /// </summary>
    public class DeployedTeam : IDeployedTeamInterface
    {
        public const string COMMISSAR_NAME = "Commissar";

        /// <summary>
        /// Keys are added as the running count, so they stay contiguous from 0, which the modulo
        /// cycling depends on.
        /// </summary>
        readonly Dictionary<int, IOfficerInterface> _officers = new Dictionary<int, IOfficerInterface>();
        int _currentIndex;

        /// <summary>
        /// Makes the team of one: the commissar, standing at the given position.
        /// </summary>
        public static DeployedTeam Create(Game game, Vector3 officerStartingPosition)
        {
            var officer = new Officer();
            officer.Initialize(new StringBuilder(COMMISSAR_NAME), eModelType.IMC_Commissar01);
            officer.SetStartingPosition(officerStartingPosition);

            var team = new DeployedTeam();
            team.Initialize(game, new Dictionary<string, IOfficerInterface> { { COMMISSAR_NAME, officer } });
            return team;
        }

        public bool HasBeenInitialized { get; private set; }

        public IOfficerInterface CurrentOfficer
        {
            get { return _officers[_currentIndex]; }
        }

        public eOfficerID CurrentOfficerID
        {
            get { return (eOfficerID)_currentIndex; }
        }

        public Dictionary<int, IOfficerInterface> Officers
        {
            get { return _officers; }
        }

        /// <summary>
        /// The officers are numbered in the order given; the first becomes current.
        /// </summary>
        public void Initialize(Game game, Dictionary<string, IOfficerInterface> members)
        {
            // Clearing first makes a repeat Initialize number from 0 again instead of adding after
            // the old keys.
            _officers.Clear();
            foreach (var officer in members.Values)
                _officers.Add(_officers.Count, officer);
            SelectOfficer(0);
            HasBeenInitialized = true;
        }

        public void OnPlayerRestart()
        {
            foreach (var officer in _officers.Values)
                officer.OnPlayerRestart();
            SelectOfficer(0);
        }

        public void OnPlayerRespawn()
        {
            foreach (var officer in _officers.Values)
                officer.OnPlayerRespawn();
        }

        public void OnSaveBeaconPlaced()
        {
            foreach (var officer in _officers.Values)
                officer.OnSaveBeaconPlaced();
        }

        /// <summary>
        /// Officers other than the current one, which the scene updates itself.
        /// </summary>
        public void Update(float timeElapsed)
        {
            foreach (var pair in _officers)
            {
                if (pair.Key != _currentIndex)
                    pair.Value.Update(timeElapsed);
            }
        }

        public void DrawModels()
        {
            foreach (var officer in _officers.Values)
                ((Officer)officer).DrawModels();
        }

        public void QueueAlphaBlendedModelInstances()
        {
            foreach (var officer in _officers.Values)
                ((Officer)officer).QueueAlphaBlendedModelInstances();
        }

        public void QueueAdditiveModelInstances()
        {
            foreach (var officer in _officers.Values)
                ((Officer)officer).QueueAdditiveModelInstances();
        }

        public void CycleToPreviousOfficer()
        {
            // Adding Count - 1 rather than subtracting 1 keeps the value non-negative: with three
            // officers at index 0, (0 + 2) % 3 gives 2, where (0 - 1) % 3 in C# gives -1.
            SelectOfficer((_currentIndex + _officers.Count - 1) % _officers.Count);
        }

        public void CycleToNextOfficer()
        {
            // With three officers, index 2 wraps to (2 + 1) % 3 = 0.
            SelectOfficer((_currentIndex + 1) % _officers.Count);
        }

        /// <summary>
        /// Leaving gameplay: no officer takes input.
        /// </summary>
        public void Deactivate()
        {
            // The current index is kept, and the next SelectOfficer passes this disabled state on
            // to whichever officer it picks.
            foreach (var officer in _officers.Values)
                officer.ControlsAreEnabled = false;
        }

        void SelectOfficer(int index)
        {
            // ContainsKey covers a current index that no longer names an officer, as when a repeat
            // Initialize leaves fewer officers; controls then start disabled.
            bool controlsAreEnabled = _officers.ContainsKey(_currentIndex) && CurrentOfficer.ControlsAreEnabled;
            foreach (var officer in _officers.Values)
            {
                officer.ControlsAreEnabled = false;
                ((Officer)officer).IsCurrentOfficer = false;
            }
            _currentIndex = index;
            // Controls carry over from the officer that was current, so a switch by itself neither
            // enables nor disables input.
            CurrentOfficer.ControlsAreEnabled = controlsAreEnabled;
            ((Officer)CurrentOfficer).IsCurrentOfficer = true;
        }
    }
}
