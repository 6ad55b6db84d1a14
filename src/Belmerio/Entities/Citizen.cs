namespace Belmerio.Entities
{
    using System.Text;
    using Belmerio.Core;
    using Belmerio.Engine.Graphics;

    /// <summary>
    /// A talkative character. It carries an EC_Dialogue and plays a conversing loop while the
    /// officer talks with it. Whether its conversation is done is kept at each save beacon.
    /// </summary>
    public class Citizen : CharacterEntity
    {
        const string CONVERSING_CLIP = "Conversing";
        const string NOT_CONVERSING_CLIP = "Idle";

        readonly NPCSaveData _npcSaveData = new NPCSaveData();

        public eCitizenAnimation CurrentAnimation { get; private set; }

        public NPCSaveData NPCSaveData
        {
            get { return _npcSaveData; }
        }

        public override void Initialize(StringBuilder name, eModelType modelType)
        {
            base.Initialize(name, modelType);
            _npcSaveData.Name = name.ToString();
            SwitchToAnimation(eCitizenAnimation.NOT_CONVERSING);
        }

        public void SwitchToAnimation(eCitizenAnimation citizenAnimation)
        {
            CurrentAnimation = citizenAnimation;
            if (_animationPlayer == null) return;

            AnimationClip clip;
            var clipName = citizenAnimation == eCitizenAnimation.CONVERSING ? CONVERSING_CLIP : NOT_CONVERSING_CLIP;
            if (_skinningData.AnimationClips.TryGetValue(clipName, out clip))
                _animationPlayer.StartClip(clip, AnimationPlaybackStyle.Loop, 0, 0);
        }

        public override void OnSaveBeaconPlaced()
        {
            base.OnSaveBeaconPlaced();
            var dialogue = (EC_Dialogue)GetEntityComponent(typeof(EC_Dialogue));
            if (dialogue != null)
                _npcSaveData.ConversationComplete = dialogue.ConversationComplete;
        }

        public override void OnPlayerRestart()
        {
            base.OnPlayerRestart();
            _npcSaveData.ConversationComplete = false;
            SwitchToAnimation(eCitizenAnimation.NOT_CONVERSING);
        }

        /// <summary>
        /// A character whose conversation was done at the save beacon and who does not remain
        /// above ground afterwards stays below the world.
        /// </summary>
        public override void OnPlayerRespawn()
        {
            base.OnPlayerRespawn();
            var dialogue = (EC_Dialogue)GetEntityComponent(typeof(EC_Dialogue));
            if (dialogue != null)
            {
                dialogue.ConversationComplete = _npcSaveData.ConversationComplete;
                if (dialogue.ConversationComplete && !RemainsAboveGround())
                    PlaceBelowWorld();
            }
            SwitchToAnimation(eCitizenAnimation.NOT_CONVERSING);
        }
    }
}
