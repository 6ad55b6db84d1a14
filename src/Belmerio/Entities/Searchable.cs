namespace Belmerio.Entities
{
    using Belmerio.Core;
    using Microsoft.Xna.Framework;

    /// <summary>
    /// A container the officer can search. Opening it takes SEARCH_DURATION; then it is empty and
    /// its drop comes out (PickupManager spawns it on SearchCompleted). All searchables share one
    /// static queue of marker models, drawn additively in one batch.
    /// </summary>
    public class Searchable : ISearchableInterface
    {
        public const float SEARCH_DURATION = 1.0f;
        const int MAXIMUM_QUEUED_MODELS = 16;

        /// <summary>
        /// Screen offset of the searchable icon from the point above the container.
        /// </summary>
        public static Vector2 SEARCH_OFFSET = new Vector2(0.0f, -16.0f);

        static CountedArray<ModelInstance> _modelQueue;

        readonly InteractEventArgs _interactEventArgs = new InteractEventArgs();
        readonly SearchableSaveData _saveData;
        IWorldIconInterface _label;
        float _timeUntilOpened;
        bool _isOpening;

        public Searchable(string name, Vector3 position, eDropType dropType)
        {
            _saveData = new SearchableSaveData(name);
            Position = position;
            DropType = dropType;
            Full = true;
        }

        public Vector3 Position { get; set; }

        public eDropType DropType { get; set; }

        public bool Full { get; set; }

        public SearchableSaveData SaveData
        {
            get { return _saveData; }
        }

        #region Model queue

        public static void PopulateModelInstances()
        {
            _modelQueue = new CountedArray<ModelInstance>(MAXIMUM_QUEUED_MODELS);
            _modelQueue.PopulateWithNewObjects();
            _modelQueue.Flush();
        }

        public static void FlushModelQueue()
        {
            _modelQueue.Flush();
        }

        public static void DrawAdditiveModelInstanceQueue(Vector2 textureOffset)
        {
            GlobalAccess.TheInstancingHelper.DrawModels(eModelType.SearchableMarker, _modelQueue, textureOffset);
        }

        /// <summary>
        /// Only full containers show a marker.
        /// </summary>
        public void AddToModelQueue(ref Matrix worldMatrix)
        {
            if (Full && _modelQueue.Count < MAXIMUM_QUEUED_MODELS)
                _modelQueue.PlaceAtEnd(new ModelInstance(worldMatrix));
        }

        #endregion

        public void Initialize(IWorldIconInterface label)
        {
            _label = label;
        }

        public void DrawLabel()
        {
            if (Full && !_isOpening)
                _label.Draw(Position);
        }

        public void Open()
        {
            if (!Full || _isOpening) return;
            _isOpening = true;
            _timeUntilOpened = SEARCH_DURATION;
            _interactEventArgs.SetupFromSearchable(eInteractEventType.SearchStarted, this);
            InteractEvents.Post(this, _interactEventArgs);
        }

        public bool IsOpening()
        {
            return _isOpening;
        }

        /// <summary>
        /// Stops a search under way; it starts from the beginning when opened again.
        /// </summary>
        public void ResetTimer()
        {
            _isOpening = false;
            _timeUntilOpened = SEARCH_DURATION;
        }

        public void Update(float timeElapsed)
        {
            if (!_isOpening) return;

            _timeUntilOpened -= timeElapsed;
            if (_timeUntilOpened > 0.0f) return;

            _isOpening = false;
            Full = false;
            _interactEventArgs.SetupFromSearchable(eInteractEventType.SearchCompleted, this);
            InteractEvents.Post(this, _interactEventArgs);
        }

        public void OnPlayerRestart()
        {
            ResetTimer();
            Full = true;
            _saveData.Full = true;
        }

        public void OnPlayerRespawn()
        {
            ResetTimer();
            Full = _saveData.Full;
        }

        public void OnSaveBeaconPlaced()
        {
            _saveData.Full = Full;
        }
    }
}
