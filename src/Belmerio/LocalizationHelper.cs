/*
 * Maps each speaker and text-tag enum value to a fixed piece of display text and returns the
 * StringBuilder that holds it. Each GetStringBuilder overload runs one switch, and each case
 * returns a static readonly field. A lookup therefore allocates nothing, and the same enum value
 * returns the same instance on every call. The class's static initialization creates every field
 * before any field is read, so callers need no setup call and no particular call order. Many
 * entries are fragments with a leading or trailing space, meant to be joined to numbers or to
 * other entries. Any value without a case returns the single shared fallback builder.
 */
using System.Text;
using System;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework;

namespace Belmerio
{
    /// <summary>
    /// Static table that maps speaker and text-tag enums to display text. Every lookup returns one
    /// shared StringBuilder instance held in a static readonly field, and no copy is made. If a
    /// caller appends to, clears or edits a returned builder, that change shows up for every later
    /// caller of the same tag until the process restarts. Callers that need to build a longer line
    /// should copy the text into their own builder. The readonly modifier only fixes which builder
    /// a field refers to. The characters inside that builder can still be changed. Nothing here
    /// locks, so sharing the builders across threads is only as safe as the callers make it.
    /// </summary>
    public static class LocalizationHelper
    {
        #region Public Methods
        /// <summary>
        /// Returns the display name for a speaker, such as a conversation header. The result is
        /// never null. Any enum value without a case, including a value cast from an int outside
        /// the declared members, falls through to the shared "Unknown Text Tag" builder. If a new
        /// speaker is added to eSpeaker without a case here, it shows that fallback text rather
        /// than throwing, so the gap only shows up on screen.
        /// </summary>
        public static StringBuilder GetStringBuilder(eSpeaker speaker)
        {
            // The switch has no default branch. Unmatched values leave the switch and reach the
            // fallback return below.
            switch (speaker)
            {
                // Each case hands back a reference to an existing field, so no new builder or
                // string is created per call. That makes the lookup cheap enough to run every
                // frame. XNA's SpriteBatch.DrawString has an overload that takes a StringBuilder,
                // so a returned builder can be drawn without first being turned into a string. The
                // Deserter cases return only the surname: the word Deserter is part of the enum
                // and field names, not the text.
                case eSpeaker.DeserterEristov: return _speakerDeserterEristov;
                case eSpeaker.DeserterLovansky: return _speakerDeserterLovansky;
                case eSpeaker.DeserterSalkanov: return _speakerDeserterSalkanov;
                // Unlike the Deserter cases, this speaker's text keeps the title from the enum
                // name and reads "Foreman Romanov". The loading-cloud table holds the same words
                // in its own builder. Renaming the speaker here does not change that entry, and
                // the reverse is also true.
                case eSpeaker.ForemanRomanov: return _speakerForemanRomanov;
                case eSpeaker.DeserterBelochkin: return _speakerDeserterBelochkin;
                // The rank is shortened in the text to "Sgt." with a full stop, giving "Sgt.
                // Muratov". The protect-Muratov objective and its completed text use the same
                // short form, so a change to the abbreviation has to be repeated in each of those
                // literals by hand.
                case eSpeaker.DeserterKazakov: return _speakerDeserterKazakov;
                case eSpeaker.Rostov: return _speakerRostov;
                case eSpeaker.SergeantMuratov: return _speakerSergeantMuratov;
                case eSpeaker.DeserterTupolev: return _speakerDeserterTupolev;
                case eSpeaker.DeserterUsatov: return _speakerDeserterUsatov;
                // The title stays spelled out as "Pilot Tarkowski". The final objective text,
                // "Speak with Pilot Tarkowski", repeats the same words in a separate literal.
                // Editing one does not edit the other.
                case eSpeaker.PilotTarkowski: return _speakerPilotTarkowski;
                // The player character's own lines use a marker rather than a name. See the field
                // for its text.
                case eSpeaker.Commissar: return _speakerCommissar;
            }

            // This is the same fallback instance used by the text-tag overload. Both overloads can
            // hand out this one builder.
            return _unknownTextTag;
        }

        /// <summary>
        /// Returns the display text for a UI or game text tag. As with the speaker overload, the
        /// result is never null and is a shared instance. Unmatched values, including new eTextTag
        /// members with no case yet, return the "Unknown Text Tag" builder. Each tag maps to
        /// exactly one field. Several fields hold identical text but are separate instances, so
        /// edits to one never reach the other.
        /// </summary>
        public static StringBuilder GetStringBuilder(eTextTag textTag)
        {
            // Every case section is a single return, and C# rejects a non-empty section that falls
            // into the next one, so each value can only ever produce its own field. The compiler
            // also rejects two case labels with the same constant. A tag can therefore appear in
            // this switch at most once, and the order of the cases has no effect on any result.
            switch (textTag)
            {
                // Button tags are plain captions with no surrounding spaces or punctuation, so
                // they can be drawn as they are. A worked trace: ButtonNext matches this first
                // case and returns the builder holding "Next". A value cast from an unused integer
                // matches no case and goes on to the fallback return at the end of the method.
                case eTextTag.ButtonNext: return _next;
                case eTextTag.ButtonSelect: return _select;
                case eTextTag.ButtonBack: return _back;
                case eTextTag.ButtonContinue: return _continue;
                case eTextTag.ButtonMoreChoices: return _moreChoices;
                case eTextTag.ButtonEndConversation: return _endConversation;
                case eTextTag.ButtonReturnToChoices: return _returnToChoices;
                // This tag returns "Return to Save Beacon". Its field is declared among the
                // conversation buttons rather than under Buttons & Labels. The region a field sits
                // in has no effect on the lookup, because each case names its field directly.
                case eTextTag.ButtonReturnToSaveBeacon: return _returnToSaveBeacon;
                // The enum name and the field name differ here. The field is the one holding
                // "Start Game".
                case eTextTag.ButtonStart: return _startGame;
                // The purchase and dashboard buttons are plain captions like the others. The
                // prices shown on the purchase page come from separate PageBuyValue tags, so this
                // caption never contains a price.
                case eTextTag.ButtonBuyFullGame: return _buyFullGame;
                case eTextTag.ButtonReturnToDashboard: return _returnToDashboard;
                // Label tags return short control captions. LabelLookAndZoom and LabelMove contain
                // an embedded newline, so whatever draws them must leave room for two rows.
                // LabelSaveBeacon is also split over two lines.
                case eTextTag.LabelAim: return _labelAim;
                case eTextTag.LabelLookAndZoom: return _labelLookAndZoom;
                case eTextTag.LabelFireWeapon: return _labelFireWeapon;
                case eTextTag.LabelJump: return _labelJump;
                case eTextTag.LabelMove: return _labelMove;
                case eTextTag.LabelPauseMenu: return _labelPauseMenu;
                case eTextTag.LabelThrowGrenade: return _labelThrowGrenade;
                case eTextTag.LabelReload: return _labelReload;
                // The displayed words do not repeat the tag names. LabelSideArm returns "Pistol"
                // and LabelSwitchWeapons returns "Swap Gun". Searching the text for the tag's own
                // words will not find these entries.
                case eTextTag.LabelSideArm: return _labelSideArm;
                case eTextTag.LabelKick: return _labelKick;
                case eTextTag.LabelSwitchWeapons: return _labelSwitchWeapons;
                case eTextTag.LabelSaveBeacon: return _labelSaveBeacon;
                case eTextTag.LabelTalkWith: return _labelTalkWith;
                case eTextTag.LabelSearch: return _labelSearch;
                // The three dots of "Searching..." are stored in the text itself, so nothing needs
                // to be appended for the ellipsis. The plain "Search" label comes from its own
                // field.
                case eTextTag.LabelSearching: return _labelSearching;
                // These are editor tooltips, kept in the same table as the game text.
                case eTextTag.EditorWiggleModelToolTip: return _editorWiggle;
                // The model tool tip is just "Delete", while the light tool tip spells out "Delete
                // Light". They are separate builders, so changing the wording of one leaves the
                // other as it was.
                case eTextTag.EditorDeleteModelToolTip: return _editorDeleteModel;
                case eTextTag.EditorDeleteLightToolTip: return _editorDeleteLight;
                // The Roles and Names tags come in pairs that make up the credits. Each Roles
                // entry holds the role text and its matching Names entry holds the name shown with
                // it. Some Roles entries hold several lines joined by "\n". If an entry is
                // renamed, keep both halves of the pair in step.
                case eTextTag.RolesBratavan: return _rolesBratavan;
                // From here the Roles tag names and the field names are spelled differently. This
                // switch is the only thing that links each tag to its field, so renaming a field
                // needs only this case and its declaration changed, and renaming an enum member
                // needs only this case changed.
                case eTextTag.RolesLorriRo: return _rolesSelranexSolrazo;
                case eTextTag.RolesCalleDor: return _rolesZenlebexWarren;
                case eTextTag.RolesWelteNex: return _rolesValvovikValrevia;
                case eTextTag.RolesCyvoBex: return _rolesZenlebexSolvinia;
                case eTextTag.RolesTJIxdalio: return _rolesTJIxdalio;
                // Some Roles entries hold a web address as plain text. Nothing in this class
                // checks, formats or opens it, and it is returned exactly like any other caption.
                case eTextTag.RolesBEPUPhysics: return _rolesBEPUPhysics;
                case eTextTag.RolesArteria3d: return _rolesArteria3d;
                case eTextTag.RolesKevinObmeVan: return _rolesKevinMacLeod;
                // This entry holds four lines. Every line after the first begins with "- ", so it
                // shows as a heading followed by a short dashed list once the newlines are
                // honoured.
                case eTextTag.RolesSoundsFreeSound: return _rolesSoundsFreeSound;
                case eTextTag.RolesSoundsSoundSnap: return _rolesSoundsSoundSnap;
                case eTextTag.RolesSpecialThanks: return _rolesSpecialThanks;
                // The Names tag carries a longer suffix than its Roles partner, RolesBratavan.
                // When matching a pair, search by the shared part of the name rather than by the
                // full suffix.
                case eTextTag.NamesBratavanSylelix: return _namesBratavanSylelix;
                case eTextTag.NamesLorriRo: return _namesSelranexSolrazo;
                case eTextTag.NamesCalleDor: return _namesZenlebexWarren;
                case eTextTag.NamesWelteNex: return _namesValvovikValrevia;
                case eTextTag.NamesCyvoBex: return _namesZenlebexSolvinia;
                case eTextTag.NamesTJIxdalio: return _namesTJIxdalio;
                case eTextTag.NamesBEPUPhysics: return _namesBEPUPhysics;
                case eTextTag.NamesArteria3d: return _namesArteria3d;
                // This tag spells the suffix "Obmevan", while its Roles partner spells it
                // "ObmeVan". C# identifiers are case-sensitive, so each spelling has to be typed
                // exactly as it stands.
                case eTextTag.NamesKevinObmevan: return _namesKevinMacleod;
                case eTextTag.NamesSoundsFreeSound: return _namesSoundsFreeSound;
                // The FreeSound and SoundSnap Names entries both return the text "Sounds", but
                // from two separate builders. Editing one leaves the other unchanged.
                case eTextTag.NamesSoundsSoundSnap: return _namesSoundsSoundSnap;
                // These six Names tags have no Roles tag of their own in this switch.
                // RolesSpecialThanks is the only Roles tag without a Names partner, so these six
                // can only be paired with that heading by the caller.
                case eTextTag.NamesBrineTix: return _namesBryanPhelps;
                case eTextTag.NamesMelteRen: return _namesWilliamBarr;
                case eTextTag.NamesWeldaRa: return _namesAlejandroSimon;
                case eTextTag.NamesDalreTor: return _namesLiamJones;
                case eTextTag.NamesTaraEvtedex: return _namesTaraBellafiore;
                case eTextTag.NamesGaryDrabenix: return _namesGaryRuddock;
                // PickedUp tags return fixed ammo-count messages. The numbers are part of the
                // literal text, not computed. If the amount a pickup actually grants changes
                // elsewhere, this text has to be edited by hand to match.
                case eTextTag.PickedUpAssaultRifleAmmo: return _ammoAssaultRifle;
                case eTextTag.PickedUpGrenadeLauncherAmmo: return _ammoGrenadeLauncher;
                // Grenade and land-mine pickups are worded in the singular, for example "+1 HAND
                // GRENADE", which matches the count of one written into the text. Raising the
                // amount would mean rewording the noun as well as the digit.
                case eTextTag.PickedUpHeldGrenadeAmmo: return _ammoHeldGrenade;
                case eTextTag.PickedUpHeldLandMineAmmo: return _ammoHeldLandMine;
                case eTextTag.PickedUpPlasmaRifleAmmo: return _ammoPlasmaRifle;
                case eTextTag.PickedUpRocketLauncherAmmo: return _ammoRocketLauncher;
                case eTextTag.PickedUpShotgunAmmo: return _ammoShotgun;
                // Every PickedUp text is in capitals and starts with "+", unlike the mixed-case
                // Take prompts that follow. The sign and the count are part of each literal, as in
                // "+3 SNIPER ROUNDS".
                case eTextTag.PickedUpSniperRifleAmmo: return _ammoSniperRifle;
                // Take prompts hold only the weapon name. Any verb or control label would have to
                // be supplied by the caller.
                case eTextTag.TakeAssaultRiflePrompt: return _takeAssaultRiflePrompt;
                case eTextTag.TakeGrenadeLauncherPrompt: return _takeGrenadeLauncherPrompt;
                // Held-weapon Take prompts are plural ("Hand Grenades", "Land Mines"), unlike the
                // singular "+1" pickup messages for the same items.
                case eTextTag.TakeHeldGrenadePrompt: return _takeHeldGrenadePrompt;
                case eTextTag.TakeHeldLandMinePrompt: return _takeHeldLandMinePrompt;
                case eTextTag.TakePlasmaRiflePrompt: return _takePlasmaRiflePrompt;
                case eTextTag.TakeRocketLauncherPrompt: return _takeRocketLauncherPrompt;
                case eTextTag.TakeShotgunPrompt: return _takeShotgunPrompt;
                // Each Take prompt holds exactly the same text as the Weapon entry for the same
                // weapon, but in a separate builder. Changing the name of a weapon means editing
                // both literals.
                case eTextTag.TakeSniperRiflePrompt: return _takeSniperRiflePrompt;
                // Swapped tags return the weapon name in capitals wrapped in parentheses. Weapon
                // tags below return the mixed-case name. The plasma pistol has Swapped and Weapon
                // entries but no Take or PickedUp entry.
                case eTextTag.SwappedToAssaultRifleWeapon: return _swappedToAssaultRifleWeapon;
                case eTextTag.SwappedToGrenadeLauncherWeapon: return _swappedToGrenadeLauncherWeapon;
                case eTextTag.SwappedToHeldGrenadeWeapon: return _swappedToHeldGrenadeWeapon;
                case eTextTag.SwappedToHeldLandMineWeapon: return _swappedToHeldLandMineWeapon;
                case eTextTag.SwappedToPlasmaPistolWeapon: return _swappedToPlasmaPistolWeapon;
                case eTextTag.SwappedToPlasmaRifleWeapon: return _swappedToPlasmaRifleWeapon;
                case eTextTag.SwappedToRocketLauncherWeapon: return _swappedToRocketLauncherWeapon;
                case eTextTag.SwappedToShotgunWeapon: return _swappedToShotgunWeapon;
                case eTextTag.SwappedToSniperRifleWeapon: return _swappedToSniperRifleWeapon;
                // The Weapon text is the mixed-case form of what the Swapped entries show in
                // capitals and brackets, so "Shotgun" here matches "(SHOTGUN)" above. Both are
                // typed by hand rather than derived from each other, so a rename has to touch both
                // fields.
                case eTextTag.WeaponAssaultRifle: return _weaponAssaultRifle;
                case eTextTag.WeaponGrenadeLauncher: return _weaponGrenadeLauncher;
                case eTextTag.WeaponHeldGrenade: return _weaponHeldGrenade;
                case eTextTag.WeaponHeldLandMine: return _weaponHeldLandMine;
                case eTextTag.WeaponPlasmaPistol: return _weaponPlasmaPistol;
                case eTextTag.WeaponPlasmaRifle: return _weaponPlasmaRifle;
                case eTextTag.WeaponRocketLauncher: return _weaponRocketLauncher;
                case eTextTag.WeaponShotgun: return _weaponShotgun;
                case eTextTag.WeaponSniperRifle: return _weaponSniperRifle;
                // Three of the hints are wholly wrapped in parentheses inside the stored text. The
                // caller adds no brackets of its own.
                case eTextTag.HintClickToSprint: return _hintClickToSprint;
                // Only this hint does not begin with a parenthesis. Its bracketed part,
                // "(Switching gun)", follows "Out of ammo!" inside the same literal.
                case eTextTag.HintOutOfAmmo: return _hintOutOfAmmo;
                case eTextTag.HintSaveBeacon: return _hintSaveBeacon;
                // The tag name and the field name differ. This returns the "Follow the Flashing
                // Objectives on the radar" hint.
                case eTextTag.HintMoveTowardsObjective: return _hintFlashingObjective;
                // Each suggestion starts with "> " in its stored text, so it reads as a marked
                // line without the caller adding a prefix. The fields are declared in a different
                // order from these cases, which has no effect because each case names its field.
                case eTextTag.SuggestionCombatTheInfestation: return _suggestionCombatTheInfestation;
                case eTextTag.SuggestionObjectiveMarker: return _suggestionObjectiveMarker;
                case eTextTag.SuggestionJudgeTheDeserters: return _suggestionJudgeTheDeserters;
                // The studio credit comes in two fragments: "by" and the studio name. Neither
                // fragment has a space at its edge, so anything that shows them on one line has to
                // supply the space between them.
                case eTextTag.PageVelrotoGamesBy: return _pageVelrotoGamesBy;
                case eTextTag.PageVelrotoGames: return _pageVelrotoGames;
                // The save-beacon heading ends in a colon with no trailing space, unlike the label
                // fragments after it, which all end in ": ".
                case eTextTag.PageContinueDescription: return _pageContinueDescription;
                // "Difficulty level: " ends in a space, so a level name can be appended directly.
                // For example, appending "Normal" gives "Difficulty level: Normal".
                case eTextTag.PageContinueDifficultyLevel: return _pageContinueDifficultyLevel;
                // The PageContinue values are label fragments with a trailing space, for example
                // "Kills: ". A value is appended after them, so a save with 250 kills reads
                // "Kills: 250". The Minutes fragment has a leading space and goes after a number
                // instead, for example "12 minutes".
                case eTextTag.PageContinueKills: return _pageContinueKills;
                case eTextTag.PageContinueMinutes: return _pageContinueMinutes;
                case eTextTag.PageContinueScore: return _pageContinueScore;
                // The plural tag maps to the singular-named field, which holds "Judgments: ".
                case eTextTag.PageContinueJudgments: return _pageContinueJudgment;
                // This label pairs with the Minutes fragment. "Time played: " followed by 12 and
                // then " minutes" gives "Time played: 12 minutes", with no spaces added by the
                // caller.
                case eTextTag.PageContinueTimeSpent: return _pageContinueTimeSpent;
                // This tag maps to the field named for the start-game page.
                case eTextTag.PageNewGameDescription: return _pageStartGameDescription;
                // The overwrite warning carries its own parentheses, like the hints.
                case eTextTag.PageExistingSaveBeaconOverwritten: return _pageExistingSaveBeaconOverwritten;
                // Each difficulty level has one description and one recommendation. The Hardcore
                // tags map to the fields named "hard".
                case eTextTag.PageEasyDifficultyDescription: return _easyDifficultyDescription;
                // Each difficulty description has three hand-wrapped lines, except the Commissar
                // entry, which has four. Its last line starts straight after "\n" with no space.
                case eTextTag.PageNormalDifficultyDescription: return _normalDifficultyDescription;
                case eTextTag.PageHardcoreDifficultyDescription: return _hardDifficultyDescription;
                case eTextTag.PageCommissarDifficultyDescription: return _commissarDifficultyDescription;
                // Recommendations begin with "- " so that they read as a dash-led line under the
                // matching description.
                case eTextTag.PageEasyDifficultyRecommendation: return _easyDifficultyRecommendation;
                case eTextTag.PageNormalDifficultyRecommendation: return _normalDifficultyRecommendation;
                case eTextTag.PageHardcoreDifficultyRecommendation: return _hardDifficultyRecommendation;
                case eTextTag.PageCommissarDifficultyRecommendation: return _commissarDifficultyRecommendation;
                // The pause-menu labels end in a colon with no trailing space, unlike the
                // continue-page fragments.
                case eTextTag.PagePauseMenuProgress: return _pagePauseMenuProgress;
                case eTextTag.PagePauseMenuCurrentObjective: return _pagePauseMenuCurrentObjective;
                // All nine settings descriptions here are hand-wrapped into two lines, with a
                // space before each "\n". This is the same style as the difficulty text.
                case eTextTag.PageAudioAndVideoDescription: return _pageAudioAndVideoDescription;
                case eTextTag.PageMusicDescription: return _pageMusicDescription;
                case eTextTag.PageBrightnessDescription: return _pageBrightnessDescription;
                case eTextTag.PageFilmGrainDescription: return _pageFilmGrainDescription;
                case eTextTag.PageVignetteDescription: return _pageVignetteDescription;
                case eTextTag.PageControllerDescription: return _pageControllerDescription;
                case eTextTag.PageLookInversionDescription: return _pageLookInversionDescription;
                case eTextTag.PageLookSensitivityDescription: return _pageLookSensitivityDescription;
                case eTextTag.PageExitToFrontEndDescription: return _pageExitToFrontEndDescription;
                // Each buy-slide heading is in capitals and has a Description partner. The
                // descriptions break with "\n" and no space before it, unlike the settings
                // descriptions above.
                case eTextTag.PageBuySlideCombat: return _pageBuySlideCombat;
                case eTextTag.PageBuySlideCombatDescription: return _pageBuySlideCombatDescription;
                case eTextTag.PageBuySlideExploration: return _pageBuySlideExploration;
                case eTextTag.PageBuySlideExplorationDescription: return _pageBuySlideExplorationDescription;
                case eTextTag.PageBuySlideJudgment: return _pageBuySlideJudgment;
                case eTextTag.PageBuySlideJudgmentDescription: return _pageBuySlideJudgmentDescription;
                // These are two price strings for two currencies. This table does not choose
                // between them.
                case eTextTag.PageBuyValueDollar: return _pageBuyValueDollar;
                // Both price strings share the " - Buy Now!" suffix and differ only in the price.
                // Changing that wording means editing both.
                case eTextTag.PageBuyValuePence: return _pageBuyValuePence;
                // The exit message contains a blank line, made by two "\n" in a row.
                case eTextTag.PageExitDescription: return _pageExitDescription;
                case eTextTag.PageExitAdvertisedGame: return _pageExitAdvertisedGame;
                // There are three ending titles, one per ending. Each is paired with a Completed
                // tag in the Missions block for the same outcome.
                case eTextTag.PageMissionCompleteEndingAuthoritarian: return _pageMissionAuthoritarianEndingTitle;
                // The endings map by outcome. Authoritarian returns the betrayal title,
                // Humanitarian the sacrifice title and SelfServing the murder title. These match
                // CompletedFinalBetrayal, CompletedFinalSacrifice and CompletedFinalMurder in the
                // Missions block.
                case eTextTag.PageMissionCompleteEndingHumanitarian: return _pageMissionHumanitarianEndingTitle;
                case eTextTag.PageMissionCompleteEndingSelfServing: return _pageMissionSelfServingEndingTitle;
                // The numbered death messages use two digits with a leading zero. This switch has
                // cases only for 01 to 03 and for Last.
                case eTextTag.PageDeathMessage01: return _pageDeathMessage01;
                case eTextTag.PageDeathMessage02: return _pageDeathMessage02;
                case eTextTag.PageDeathMessage03: return _pageDeathMessage03;
                // There are three numbered death messages plus one labelled "Last". Any choice
                // between them is made by the caller.
                case eTextTag.PageDeathMessageLast: return _pageDeathMessageLast;
                // This returns a web address held as plain text. Nothing here checks or opens it.
                case eTextTag.Website: return _website;
                // The subtext says "Objective" in the singular and has no parentheses. The
                // HintMoveTowardsObjective entry says "Objectives" and is wrapped in brackets. The
                // two are separate builders.
                case eTextTag.ObjectiveSubtext: return _objectiveSubtext;
                // The Objective and Completed cases alternate so that each pair sits together.
                // Each Completed text restates its objective in the past tense, for example
                // "Protect the Dam" becomes "Dam protected".
                case eTextTag.ObjectiveProtectMuratov: return _objectiveProtectMuratov;
                case eTextTag.CompletedProtectMuratov: return _completedProtectMuratov;
                case eTextTag.ObjectiveLiberateProcessingDepot: return _objectiveLiberateProcessingDepot;
                case eTextTag.CompletedLiberateProcessingDepot: return _completedLiberateProcessingDepot;
                case eTextTag.ObjectiveEstablishPerimeter: return _objectiveEstablishPerimeter;
                case eTextTag.CompletedEstablishPerimeter: return _completedEstablishPerimeter;
                case eTextTag.ObjectiveSecurePipeline: return _objectiveSecurePipeline;
                case eTextTag.CompletedSecurePipeline: return _completedSecurePipeline;
                case eTextTag.ObjectiveTraverseMarshland: return _objectiveTraverseMarshland;
                case eTextTag.CompletedTraverseMarshland: return _completedTraverseMarshland;
                case eTextTag.ObjectiveProtectSatelliteMasts: return _objectiveProtectSatelliteMasts;
                case eTextTag.CompletedProtectSatelliteMasts: return _completedProtectSatelliteMasts;
                case eTextTag.ObjectiveCheckSilos: return _objectiveCheckSilos;
                case eTextTag.CompletedCheckSilos: return _completedCheckSilos;
                case eTextTag.ObjectiveProtectDam: return _objectiveProtectDam;
                case eTextTag.CompletedProtectDam: return _completedProtectDam;
                case eTextTag.ObjectivePurgeHydroponicRelay: return _objectivePurgeHydroponicRelay;
                case eTextTag.CompletedPurgeHydroponicRelay: return _completedPurgeHydroponicRelay;
                case eTextTag.ObjectiveOpenRoadways: return _objectiveOpenRoadways;
                case eTextTag.CompletedOpenRoadways: return _completedOpenRoadways;
                case eTextTag.ObjectiveDestroyHive: return _objectiveDestroyHive;
                case eTextTag.CompletedDestroyHive: return _completedDestroyHive;
                // The final objective has one active text but three Completed tags. Which of them
                // applies is left to the caller.
                case eTextTag.ObjectiveFinal: return _objectiveFinal;
                case eTextTag.CompletedFinalBetrayal: return _completedFinalBetrayal;
                case eTextTag.CompletedFinalSacrifice: return _completedFinalSacrifice;
                case eTextTag.CompletedFinalMurder: return _completedFinalMurder;
                // This returns only a "%" sign, to follow a number, for example "40%".
                case eTextTag.ObjectivePercentComplete: return _objectivePercentComplete;
                // This has a trailing " - " so an objective name can follow, for example "SUCCESS!
                // - Dam protected".
                case eTextTag.ObjectiveSuccess: return _objectiveSuccess;
                // "(Arrived)" carries its own brackets and has no leading space.
                case eTextTag.ObjectiveNear: return _objectiveNear;
                // The mission-start tags map one to one onto the briefing fields.
                case eTextTag.MissionStartTitle: return _missionStartTitle;
                case eTextTag.MissionStartDescription: return _missionStartDescription;
                case eTextTag.MissionStartDestroyInfestation: return _missionStartDestroyInfestation;
                case eTextTag.MissionStartJudgeDeserters: return _missionStartJudgeDeserters;
                case eTextTag.MissionStartMeetTarkowski: return _missionStartMeetTarkowski;
                // The reconnaissance event joins its two parts with " - " inside the stored text.
                case eTextTag.EventReconnaissance: return _eventReconnaissance;
                // The three judgment events share the "Judgment: " prefix and differ only in the
                // capitalised outcome word. The cases list Death first while the fields list
                // prison first, which has no effect on the result.
                case eTextTag.EventJudgmentDeath: return _eventJudgmentDeath;
                case eTextTag.EventJudgmentImprisonment: return _eventJudgmentImprisonment;
                case eTextTag.EventJudgmentLiberty: return _eventJudgmentLiberty;
                // These event messages start with a space so they read correctly after a prefix
                // the caller prints, for example a count or a score.
                case eTextTag.EventKickMessage: return _eventKickMessage;
                case eTextTag.EventHeldGrenadeMessage: return _eventHeldGrenadeMessage;
                case eTextTag.EventRocketMessage: return _eventRocketMessage;
                case eTextTag.EventLandMineMessage: return _eventLandMineMessage;
                // The multiplier message has no trailing space and takes no number. The
                // DesertersJudged message that follows ends in ": " and does take one.
                case eTextTag.EventMultiplierIncreased: return _eventMultiplierIncreased;
                // This has a trailing space after the colon, with a count appended after it.
                case eTextTag.EventDesertersJudged: return _eventDesertersJudged;
                // The save event joins its two parts with " - ", like the reconnaissance event.
                case eTextTag.EventSaveBeaconPlaced: return _eventSaveBeaconPlaced;
                // The statistic headings are all capitals ("EXTERMINATION", "RESILIENCE",
                // "SPEED"), while the detail lines under them are mixed case.
                case eTextTag.StatisticExtermination: return _extermination;
                // StatisticKills returns "Kills" with no colon or space, unlike the continue-page
                // fragment "Kills: ". Appending a number here directly would give "Kills250".
                case eTextTag.StatisticKills: return _kills;
                case eTextTag.StatisticResilience: return _resilience;
                // Incapacitated ends with a space and Times starts with one. They are meant to
                // wrap a number: "Incapacitated " + 3 + " times" gives "Incapacitated 3 times".
                case eTextTag.StatisticIncapacitated: return _incapacitated;
                case eTextTag.StatisticTimes: return _times;
                // "SPEED" is a heading. The number under it pairs with the StatisticMinutes
                // fragment, so 12 followed by " minutes" gives "12 minutes".
                case eTextTag.StatisticSpeed: return _speed;
                // This has a leading space to follow a number. It is a separate instance from the
                // PageContinue minutes fragment, even though the text is the same.
                case eTextTag.StatisticMinutes: return _minutes;
                // These statistic labels end in ": " so a value can be appended.
                case eTextTag.StatisticFavouriteWeapon: return _favouriteWeapon;
                // Both labels end in ": ". For example, appending 8 to the multiplier label gives
                // "Highest Multiplier: 8".
                case eTextTag.StatisticHighestMultiplier: return _highestMultiplier;
                // This "Score: " is a separate builder from the PageContinueScore entry with
                // identical text. Editing one does not change the other.
                case eTextTag.StatisticScore: return _score;
                // The general tips come first and the per-weapon tips start at
                // TacticsWeaponAssaultRifle. Each of the nine Weapon tags has exactly one
                // TacticsWeapon tag.
                case eTextTag.TacticsExplosivesCloseRange: return _tacticsExplosivesCloseRange;
                case eTextTag.TacticsExplosivesOnGroups: return _tacticsExplosivesOnGroups;
                case eTextTag.TacticsKeepEnemiesInLineOfFire: return _tacticsKeepEnemiesInLineOfFire;
                // The wording of this tip matches the LoadingCloudKickFasterThanReloading entry,
                // apart from the "Tactics: " prefix, the "Kicking" versus "reloading" endings and
                // the full stop. They are separate literals.
                case eTextTag.TacticsKickFasterThanReload: return _tacticsKickFasterThanReload;
                case eTextTag.TacticsKillBeforeRegenerate: return _tacticsKillBeforeRegenerate;
                case eTextTag.TacticsRadar: return _tacticsRadar;
                case eTextTag.TacticsMultiplier: return _tacticsMultiplier;
                // TacticsPlasmaPistol and TacticsWeaponPlasmaPistol are two different tips. One is
                // about charging by holding fire and the other is about the charge never running
                // out.
                case eTextTag.TacticsPlasmaPistol: return _tacticsPlasmaPistol;
                case eTextTag.TacticsReloadBeforeCombat: return _tacticsReloadBeforeCombat;
                case eTextTag.TacticsSelfRegeneration: return _tacticsSelfRegeneration;
                case eTextTag.TacticsSprintFromDanger: return _tacticsSprintFromDanger;
                case eTextTag.TacticsSwapFasterThanReload: return _tacticsSwapFasterThanReload;
                case eTextTag.TacticsWadingAndSwimming: return _tacticsWadingAndSwimming;
                case eTextTag.TacticsWeaponAndAmmoDrops: return _tacticsWeaponAndAmmoDrops;
                case eTextTag.TacticsWeaponAssaultRifle: return _tacticsWeaponAssaultRifle;
                case eTextTag.TacticsWeaponGrenadeLauncher: return _tacticsWeaponGrenadeLauncher;
                case eTextTag.TacticsWeaponHeldGrenade: return _tacticsWeaponHeldGrenade;
                case eTextTag.TacticsWeaponHeldLandMine: return _tacticsWeaponHeldLandMine;
                case eTextTag.TacticsWeaponPlasmaPistol: return _tacticsWeaponPlasmaPistol;
                case eTextTag.TacticsWeaponPlasmaRifle: return _tacticsWeaponPlasmaRifle;
                case eTextTag.TacticsWeaponRocketLauncher: return _tacticsWeaponRocketLauncher;
                case eTextTag.TacticsWeaponShotgun: return _tacticsWeaponShotgun;
                case eTextTag.TacticsWeaponSniperRifle: return _tacticsWeaponSniperRifle;
                // The three perk prompts range from the plain label to two warnings in capitals.
                // Each warning carries its own prefix word and " - " separator.
                case eTextTag.PerksPlaceSaveBeacon: return _perksPlaceSaveBeacon;
                case eTextTag.PerksUrgentPlaceSaveBeacon: return _perksUrgentPlaceSaveBeacon;
                case eTextTag.PerksCannotPlaceSaveBeaconHere: return _perksCannotPlaceSaveBeaconHere;
                // Each loading-cloud tag returns one short phrase with no prefix. Some are quoted
                // speech, with the quotation marks stored in the text.
                case eTextTag.LoadingCloudShotgun: return _loadingCloudShotgun;
                case eTextTag.LoadingCloudGrenade: return _loadingCloudGrenade;
                case eTextTag.LoadingCloudMacropus: return _loadingCloudMacropus;
                case eTextTag.LoadingCloudUrchin: return _loadingCloudUrchin;
                case eTextTag.LoadingCloudEchinod: return _loadingCloudEchinod;
                case eTextTag.LoadingCloudExtermination: return _loadingCloudExtermination;
                case eTextTag.LoadingCloudBetrayal: return _loadingCloudBetrayal;
                case eTextTag.LoadingCloudExploration: return _loadingCloudExploration;
                case eTextTag.LoadingCloudJudgment: return _loadingCloudJudgment;
                case eTextTag.LoadingCloudRocketLauncher: return _loadingCloudRocketLauncher;
                case eTextTag.LoadingCloudSaveBeacon: return _loadingCloudSaveBeacon;
                case eTextTag.LoadingCloudMaglevBridge: return _loadingCloudMaglevBridge;
                case eTextTag.LoadingCloudAssaultRifle: return _loadingCloudAssaultRifle;
                case eTextTag.LoadingCloudGrenadeLauncher: return _loadingCloudGrenadeLauncher;
                case eTextTag.LoadingCloudPlasmaRifle: return _loadingCloudPlasmaRifle;
                case eTextTag.LoadingCloudPlasmaPistol: return _loadingCloudPlasmaPistol;
                case eTextTag.LoadingCloudTheRefinery: return _loadingCloudTheRefinery;
                case eTextTag.LoadingCloudTheHydroponicsRelay: return _loadingCloudTheHydroponicsRelay;
                case eTextTag.LoadingCloudTheyreAllDead: return _loadingCloudTheyreAllDead;
                case eTextTag.LoadingCloudANobleSacrifice: return _loadingCloudANobleSacrifice;
                case eTextTag.LoadingCloudDestroyTheNests: return _loadingCloudDestroyTheNests;
                case eTextTag.LoadingCloudHeresAQuickDeath: return _loadingCloudHeresAQuickDeath;
                // The tag name and the field name differ. This returns "Ravenous swarms of
                // terrors".
                case eTextTag.LoadingCloudRavenousTideOfFoes: return _loadingCloudRavenousSwarmsOfTerrors;
                // The tag name and the field name differ. This returns "Purge the alien hordes".
                case eTextTag.LoadingCloudPurgeTheHostileAliens: return _loadingCloudPurgeTheAlienHordes;
                case eTextTag.LoadingCloudTheProcessingDepot: return _loadingCloudTheProcessingDepot;
                case eTextTag.LoadingCloudTheFireTeam: return _loadingCloudTheFireTeam;
                case eTextTag.LoadingCloudWeCanFightThemOffTogether: return _loadingCloudWeCanFightThemOffTogether;
                case eTextTag.LoadingCloudThankYouCommissarGoodLuck: return _loadingCloudThankYouCommissarGoodLuck;
                case eTextTag.LoadingCloudAlertCommand: return _loadingCloudAlertCommand;
                case eTextTag.LoadingCloudPrayWeDoNotCrossPathsAgain: return _loadingCloudPrayWeDoNotCrossPathsAgain;
                case eTextTag.LoadingCloudCrates: return _loadingCloudCrates;
                case eTextTag.LoadingCloudGenerators: return _loadingCloudGenerators;
                // This returns "Citizen Rostov", a longer form than the speaker name "Rostov"
                // returned by the eSpeaker overload.
                case eTextTag.LoadingCloudRostov: return _loadingCloudRostov;
                case eTextTag.LoadingCloudShuttle: return _loadingCloudShuttle;
                case eTextTag.LoadingCloudRockyEscarpments: return _loadingCloudRockyEscarpments;
                case eTextTag.LoadingCloudResilience: return _loadingCloudResilience;
                case eTextTag.LoadingCloudExplosions: return _loadingCloudExplosions;
                case eTextTag.LoadingCloudCombat: return _loadingCloudCombat;
                // The area figure is literal text with comma grouping, so it stays the same on
                // every machine whatever culture it runs under.
                case eTextTag.LoadingCloudSquareMeters: return _loadingCloudSquareMeters;
                case eTextTag.LoadingCloudSniperRifle: return _loadingCloudSniperRifle;
                case eTextTag.LoadingCloudFuelCells: return _loadingCloudFuelCells;
                case eTextTag.LoadingCloudTheDam: return _loadingCloudTheDam;
                case eTextTag.LoadingCloudGestationNests: return _loadingCloudGestationNests;
                case eTextTag.LoadingCloudManufacturingWorks: return _loadingCloudManufacturingWorks;
                // This text duplicates the speaker name "Foreman Romanov" but lives in its own
                // builder.
                case eTextTag.LoadingCloudForemanRomanov: return _loadingCloudForemanRomanov;
                case eTextTag.LoadingCloudTheMarshland: return _loadingCloudTheMarshland;
                case eTextTag.LoadingCloudEcology: return _loadingCloudEcology;
                case eTextTag.LoadingCloudTheBrokenBridges: return _loadingCloudTheBrokenBridges;
                case eTextTag.LoadingCloudTheBarracksMassacre: return _loadingCloudTheBarracksMassacre;
                case eTextTag.LoadingCloudWeaponOfChoice: return _loadingCloudWeaponOfChoice;
                case eTextTag.LoadingCloudTissueRegeneration: return _loadingCloudTissueRegeneration;
                case eTextTag.LoadingCloudTheDetainmentCells: return _loadingCloudTheDetainmentCells;
                case eTextTag.LoadingCloudSubterraneanAcceleratorValve: return _loadingCloudSubterraneanAcceleratorValve;
                case eTextTag.LoadingCloudIntoTheDeepBlueYonder: return _loadingCloudIntoTheDeepBlueYonder;
                case eTextTag.LoadingCloudAFailureToCommunicate: return _loadingCloudAFailureToCommunicate;
                case eTextTag.LoadingCloudDeadWorkmen: return _loadingCloudDeadWorkmen;
                case eTextTag.LoadingCloudHowManyMacropaiPutDown: return _loadingCloudHowManyMacropaiPutDown;
                case eTextTag.LoadingCloudAboutTimeMilitaryShowedUp: return _loadingCloudAboutTimeMilitaryShowedUp;
                case eTextTag.LoadingCloudFear: return _loadingCloudFear;
                case eTextTag.LoadingCloudAtmosphericDisturbance: return _loadingCloudAtmosphericDisturbance;
                case eTextTag.LoadingCloudUnsanctionedMurder: return _loadingCloudUnsanctionedMurder;
                case eTextTag.LoadingCloudArchipelago: return _loadingCloudArchipelago;
                case eTextTag.LoadingCloudCanyons: return _loadingCloudCanyons;
                // This is the same "Sgt. Muratov" text as the speaker entry, held in a separate
                // instance.
                case eTextTag.LoadingCloudSergeantMuratov: return _loadingCloudSergeantMuratov;
                case eTextTag.LoadingCloudFetidSpores: return _loadingCloudFetidSpores;
                case eTextTag.LoadingCloudTheEstuary: return _loadingCloudTheEstuary;
                case eTextTag.LoadingCloudTheCommunicationsArray: return _loadingCloudTheCommunicationsArray;
                case eTextTag.LoadingCloudSelfPublishing: return _loadingCloudSelfPublishing;
                case eTextTag.LoadingCloudIndependentDevelopers: return _loadingCloudIndependentDevelopers;
                case eTextTag.LoadingCloudOverhangingGantries: return _loadingCloudOverhangingGantries;
                case eTextTag.LoadingCloudAlluviumReefs: return _loadingCloudAlluviumReefs;
                case eTextTag.LoadingCloudShuttleDocks: return _loadingCloudShuttleDocks;
                case eTextTag.LoadingCloudKickFasterThanReloading: return _loadingCloudKickFasterThanReloading;
                case eTextTag.LoadingCloudWadedOutIntoSwamp: return _loadingCloudWadedOutIntoSwamp;
                // The enum member and the field both carry the doubled "t" in their names. Any
                // rename has to be made in both.
                case eTextTag.LoadingCloudtTakenWeaponsFromArmory: return _loadingCloudtTakenWeaponsFromArmory;
                case eTextTag.LoadingCloudBaseOverrun: return _loadingCloudBaseOverrun;
                case eTextTag.LoadingCloudFinishThemQuickly: return _loadingCloudFinishThemQuickly;
                case eTextTag.LoadingCloudTorrentialVapour: return _loadingCloudTorrentialVapour;
                // This is the last case. A new eTextTag value needs both a case here and a field
                // below. Without the case, the tag shows the fallback text instead of throwing.
                case eTextTag.LoadingCloudSandStorms: return _loadingCloudSandStorms;
            }

            // This is the same fallback builder the speaker overload returns.
            return _unknownTextTag;
        }
        #endregion

        #region Speakers
        /// <summary>
        /// Speaker names. Only this region is reached through the eSpeaker overload.
        /// </summary>
        private static readonly StringBuilder _speakerDeserterEristov = new StringBuilder("Eristov");
        /// <summary>
        /// The field names carry the word Deserter but the text does not. Only the text is shown,
        /// so a speaker header reads just the surname, for example "Lovansky".
        /// </summary>
        private static readonly StringBuilder _speakerDeserterLovansky = new StringBuilder("Lovansky");
        private static readonly StringBuilder _speakerDeserterSalkanov = new StringBuilder("Salkanov");
        private static readonly StringBuilder _speakerForemanRomanov = new StringBuilder("Foreman Romanov");
        private static readonly StringBuilder _speakerDeserterBelochkin = new StringBuilder("Belochkin");
        private static readonly StringBuilder _speakerDeserterKazakov = new StringBuilder("Kazakov");
        private static readonly StringBuilder _speakerRostov = new StringBuilder("Rostov");
        /// <summary>
        /// The full stop after "Sgt" is part of the text.
        /// </summary>
        private static readonly StringBuilder _speakerSergeantMuratov = new StringBuilder("Sgt. Muratov");
        private static readonly StringBuilder _speakerDeserterTupolev = new StringBuilder("Tupolev");
        private static readonly StringBuilder _speakerDeserterUsatov = new StringBuilder("Usatov");
        private static readonly StringBuilder _speakerPilotTarkowski = new StringBuilder("Pilot Tarkowski");
        /// <summary>
        /// The player character is shown with this marker rather than a name.
        /// </summary>
        private static readonly StringBuilder _speakerCommissar = new StringBuilder("<< You >>");                
        #endregion

        #region Conversations
        /// <summary>
        /// Conversation buttons. These are reached through eTextTag, not through eSpeaker.
        /// </summary>
        private static readonly StringBuilder _next = new StringBuilder("Next");
        /// <summary>
        /// These builders are handed out as they are. If a caller appends " &gt;" to the "Select"
        /// builder, every later lookup of ButtonSelect reads "Select &gt;" until the process
        /// restarts.
        /// </summary>
        private static readonly StringBuilder _select = new StringBuilder("Select");
        private static readonly StringBuilder _back = new StringBuilder("Back");
        /// <summary>
        /// "Continue" here is a conversation button. The save-beacon continue heading is a
        /// different field with different text.
        /// </summary>
        private static readonly StringBuilder _continue = new StringBuilder("Continue");
        private static readonly StringBuilder _moreChoices = new StringBuilder("More Choices");
        private static readonly StringBuilder _endConversation = new StringBuilder("End Conversation");
        private static readonly StringBuilder _returnToChoices = new StringBuilder("Return to Choices");
        private static readonly StringBuilder _returnToSaveBeacon = new StringBuilder("Return to Save Beacon");        
        #endregion

        #region Buttons & Labels
        /// <summary>
        /// These three button captions are single lines with no trailing space.
        /// </summary>
        private static readonly StringBuilder _startGame = new StringBuilder("Start Game");
        private static readonly StringBuilder _buyFullGame = new StringBuilder("Buy Full Game");
        private static readonly StringBuilder _returnToDashboard = new StringBuilder("Return to Dashboard");

        /// <summary>
        /// The control labels are one or two words. Where a label is split, the split is written
        /// into the text rather than chosen by the renderer.
        /// </summary>
        private static readonly StringBuilder _labelAim = new StringBuilder("Aim");
        /// <summary>
        /// An embedded "\n" splits a control label over two lines. The renderer has to honour
        /// newlines for the layout to hold. The same applies to all multi-line entries below.
        /// </summary>
        private static readonly StringBuilder _labelLookAndZoom = new StringBuilder("Look /\nZoom");
        private static readonly StringBuilder _labelFireWeapon = new StringBuilder("Fire");
        private static readonly StringBuilder _labelJump = new StringBuilder("Jump");
        /// <summary>
        /// This label has a space before the slash but none before "\n", so its first line is "Move
        /// /" with no trailing space. Compare the save-beacon label below.
        /// </summary>
        private static readonly StringBuilder _labelMove = new StringBuilder("Move /\nSprint");
        private static readonly StringBuilder _labelPauseMenu = new StringBuilder("Menu");
        /// <summary>
        /// The field for the side-arm control holds "Pistol".
        /// </summary>
        private static readonly StringBuilder _labelSideArm = new StringBuilder("Pistol");
        private static readonly StringBuilder _labelThrowGrenade = new StringBuilder("Grenade");
        private static readonly StringBuilder _labelReload = new StringBuilder("Reload");
        private static readonly StringBuilder _labelKick = new StringBuilder("Kick");
        /// <summary>
        /// "Swap Gun" is two words on one line, with no newline.
        /// </summary>
        private static readonly StringBuilder _labelSwitchWeapons = new StringBuilder("Swap Gun");
        /// <summary>
        /// The space before "\n" leaves a trailing space on the first line.
        /// </summary>
        private static readonly StringBuilder _labelSaveBeacon = new StringBuilder("Save \nBeacon");
        /// <summary>
        /// "Talk with" has no trailing space, so anything shown after it on the same line needs its
        /// own leading space.
        /// </summary>
        private static readonly StringBuilder _labelTalkWith = new StringBuilder("Talk with");
        private static readonly StringBuilder _labelSearch = new StringBuilder("Search");
        /// <summary>
        /// The three dots are stored in the text.
        /// </summary>
        private static readonly StringBuilder _labelSearching = new StringBuilder("Searching...");        
        #endregion

        #region Editor
        /// <summary>
        /// The editor tool tips are single words or short phrases with no newline.
        /// </summary>
        private static readonly StringBuilder _editorWiggle = new StringBuilder("Wiggle");
        private static readonly StringBuilder _editorDeleteModel = new StringBuilder("Delete");
        private static readonly StringBuilder _editorDeleteLight = new StringBuilder("Delete Light");        
        #endregion

        #region Credits
        /// <summary>
        /// Credit roles. A Roles entry can list several roles, one per line.
        /// </summary>
        private static readonly StringBuilder _rolesBratavan = new StringBuilder("Design \nProgramming");
        /// <summary>
        /// The roles in one entry are separated by " \n", which leaves a trailing space on every
        /// line but the last.
        /// </summary>
        private static readonly StringBuilder _rolesSelranexSolrazo = new StringBuilder("Character Art & Animation \nEnvironmental Art");
        private static readonly StringBuilder _rolesZenlebexWarren = new StringBuilder("Production");
        private static readonly StringBuilder _rolesValvovikValrevia = new StringBuilder("Programming");
        private static readonly StringBuilder _rolesZenlebexSolvinia = new StringBuilder("Programming \nEnvironmental Art");
        private static readonly StringBuilder _rolesTJIxdalio = new StringBuilder("Music");
        /// <summary>
        /// This entry is a web address with no role word and no newline.
        /// </summary>
        private static readonly StringBuilder _rolesBEPUPhysics = new StringBuilder("www.bepuphysics.com/");
        private static readonly StringBuilder _rolesArteria3d = new StringBuilder("http://arteria3d.com/");
        private static readonly StringBuilder _rolesKevinMacLeod = new StringBuilder("Music \nhttp://incompetech.com/");
        /// <summary>
        /// The lines after the first each begin with "- ", so they show as a list under the site
        /// line.
        /// </summary>
        private static readonly StringBuilder _rolesSoundsFreeSound = new StringBuilder("www.freesound.org \n- Brightwave \n- Ora Kestrel \n- Dunmere");
        private static readonly StringBuilder _rolesSoundsSoundSnap = new StringBuilder("www.soundsnap.com");
        /// <summary>
        /// This heading has no Names partner among the tags in the switch.
        /// </summary>
        private static readonly StringBuilder _rolesSpecialThanks = new StringBuilder("Special Thanks");

        /// <summary>
        /// Credit names, paired by tag with the Roles entries above.
        /// </summary>
        private static readonly StringBuilder _namesBratavanSylelix = new StringBuilder("Marcus Hale");
        private static readonly StringBuilder _namesSelranexSolrazo = new StringBuilder("Ivo Brandt");
        private static readonly StringBuilder _namesZenlebexWarren = new StringBuilder("Felix Ormond");
        private static readonly StringBuilder _namesValvovikValrevia = new StringBuilder("Jonas Pell");
        private static readonly StringBuilder _namesZenlebexSolvinia = new StringBuilder("Rowan Achter");
        private static readonly StringBuilder _namesTJIxdalio = new StringBuilder("Lyle Castor");
        private static readonly StringBuilder _namesBEPUPhysics = new StringBuilder("BEPU Physics");
        private static readonly StringBuilder _namesArteria3d = new StringBuilder("Music");
        private static readonly StringBuilder _namesKevinMacleod = new StringBuilder("Dorian Vance");
        /// <summary>
        /// The two Sounds entries share their text but not their instance.
        /// </summary>
        private static readonly StringBuilder _namesSoundsFreeSound = new StringBuilder("Sounds");
        private static readonly StringBuilder _namesSoundsSoundSnap = new StringBuilder("Sounds");

        /// <summary>
        /// These six entries are reached through Names tags that have no Roles partner.
        /// </summary>
        private static readonly StringBuilder _namesBryanPhelps = new StringBuilder("Ellis Morrow");
        private static readonly StringBuilder _namesWilliamBarr = new StringBuilder("Quentin Sorel");
        private static readonly StringBuilder _namesAlejandroSimon = new StringBuilder("Mateo Arlen");
        private static readonly StringBuilder _namesLiamJones = new StringBuilder("Niall Breck");
        private static readonly StringBuilder _namesTaraBellafiore = new StringBuilder("Celia Marchetti");
        private static readonly StringBuilder _namesGaryRuddock = new StringBuilder("Owen Tallis");        
        #endregion

        #region Pickups
        /// <summary>
        /// The counts in these messages are literal text.
        /// </summary>
        private static readonly StringBuilder _ammoAssaultRifle = new StringBuilder("+42 RIFLE BULLETS");
        /// <summary>
        /// The counts written here are plural where they are more than one. An entry with a count
        /// of one uses the singular noun.
        /// </summary>
        private static readonly StringBuilder _ammoGrenadeLauncher = new StringBuilder("+2 GRENADE CANISTERS");
        private static readonly StringBuilder _ammoHeldGrenade = new StringBuilder("+1 HAND GRENADE");
        private static readonly StringBuilder _ammoHeldLandMine = new StringBuilder("+1 LAND MINE");
        private static readonly StringBuilder _ammoPlasmaRifle = new StringBuilder("+10 PLASMA CELLS");
        private static readonly StringBuilder _ammoRocketLauncher = new StringBuilder("+1 ROCKET");
        private static readonly StringBuilder _ammoShotgun = new StringBuilder("+3 SHOTGUN SHELLS");
        private static readonly StringBuilder _ammoSniperRifle = new StringBuilder("+3 SNIPER ROUNDS");

        /// <summary>
        /// Each Take prompt matches its Weapon entry word for word, in a separate builder.
        /// </summary>
        private static readonly StringBuilder _takeAssaultRiflePrompt = new StringBuilder("Assault Rifle");
        private static readonly StringBuilder _takeGrenadeLauncherPrompt = new StringBuilder("Grenade Launcher");
        private static readonly StringBuilder _takeHeldGrenadePrompt = new StringBuilder("Hand Grenades");
        private static readonly StringBuilder _takeHeldLandMinePrompt = new StringBuilder("Land Mines");
        private static readonly StringBuilder _takePlasmaRiflePrompt = new StringBuilder("Plasma Rifle");
        private static readonly StringBuilder _takeRocketLauncherPrompt = new StringBuilder("Rocket Launcher");
        private static readonly StringBuilder _takeShotgunPrompt = new StringBuilder("Shotgun");
        private static readonly StringBuilder _takeSniperRiflePrompt = new StringBuilder("Sniper Rifle");
        #endregion

        #region Swapping
        /// <summary>
        /// The brackets and capitals are part of the stored text.
        /// </summary>
        private static readonly StringBuilder _swappedToAssaultRifleWeapon = new StringBuilder("(ASSAULT RIFLE)");
        /// <summary>
        /// Each Swapped entry is the capitalised Weapon text in brackets, written out by hand.
        /// </summary>
        private static readonly StringBuilder _swappedToGrenadeLauncherWeapon = new StringBuilder("(GRENADE LAUNCHER)");
        private static readonly StringBuilder _swappedToHeldGrenadeWeapon = new StringBuilder("(HAND GRENADES)");
        private static readonly StringBuilder _swappedToHeldLandMineWeapon = new StringBuilder("(LAND MINES)");
        private static readonly StringBuilder _swappedToPlasmaPistolWeapon = new StringBuilder("(PLASMA PISTOL)");
        private static readonly StringBuilder _swappedToPlasmaRifleWeapon = new StringBuilder("(PLASMA RIFLE)");
        private static readonly StringBuilder _swappedToRocketLauncherWeapon = new StringBuilder("(ROCKET LAUNCHER)");
        private static readonly StringBuilder _swappedToShotgunWeapon = new StringBuilder("(SHOTGUN)");
        private static readonly StringBuilder _swappedToSniperRifleWeapon = new StringBuilder("(SNIPER RIFLE)");

        /// <summary>
        /// The Weapon entries are mixed case with no brackets. The plasma pistol has one here but
        /// no Take prompt.
        /// </summary>
        private static readonly StringBuilder _weaponAssaultRifle = new StringBuilder("Assault Rifle");
        private static readonly StringBuilder _weaponGrenadeLauncher = new StringBuilder("Grenade Launcher");
        private static readonly StringBuilder _weaponHeldGrenade = new StringBuilder("Hand Grenades");
        private static readonly StringBuilder _weaponHeldLandMine = new StringBuilder("Land Mines");
        private static readonly StringBuilder _weaponPlasmaPistol = new StringBuilder("Plasma Pistol");
        private static readonly StringBuilder _weaponPlasmaRifle = new StringBuilder("Plasma Rifle");
        private static readonly StringBuilder _weaponRocketLauncher = new StringBuilder("Rocket Launcher");
        private static readonly StringBuilder _weaponShotgun = new StringBuilder("Shotgun");
        private static readonly StringBuilder _weaponSniperRifle = new StringBuilder("Sniper Rifle");        
        #endregion

        #region Hints
        /// <summary>
        /// The single quotes around Move are ordinary characters inside a C# double-quoted literal,
        /// so they need no escaping.
        /// </summary>
        private static readonly StringBuilder _hintClickToSprint = new StringBuilder("(Click the 'Move' stick to sprint)");
        private static readonly StringBuilder _hintOutOfAmmo = new StringBuilder("Out of ammo! (Switching gun)");
        private static readonly StringBuilder _hintSaveBeacon = new StringBuilder("(Place your Save Beacon regularly)");
        /// <summary>
        /// This hint says "Objectives" in the plural, while the subtext field says "Objective".
        /// </summary>
        private static readonly StringBuilder _hintFlashingObjective = new StringBuilder("(Follow the Flashing Objectives on the radar)");
        #endregion

        #region Suggestions
        /// <summary>
        /// The fields here are declared in a different order from their cases in the switch, which
        /// has no effect on any lookup.
        /// </summary>
        private static readonly StringBuilder _suggestionObjectiveMarker = new StringBuilder("> Find the flashing objectives");
        private static readonly StringBuilder _suggestionCombatTheInfestation = new StringBuilder("> Destroy the alien incursion");
        private static readonly StringBuilder _suggestionJudgeTheDeserters = new StringBuilder("> Judge the deserters");
        #endregion

        #region Pages
        /// <summary>
        /// This fragment is shown next to the studio name below.
        /// </summary>
        private static readonly StringBuilder _pageVelrotoGamesBy = new StringBuilder("by");
        /// <summary>
        /// The studio name has no leading space, so joining it after "by" needs a space in between.
        /// </summary>
        private static readonly StringBuilder _pageVelrotoGames = new StringBuilder("Velroto Games");
        private static readonly StringBuilder _pageContinueDescription = new StringBuilder("Continue from Save Beacon:");
        private static readonly StringBuilder _pageContinueDifficultyLevel = new StringBuilder("Difficulty level: ");
        /// <summary>
        /// The trailing space lets a number follow directly, for example "Kills: 250".
        /// </summary>
        private static readonly StringBuilder _pageContinueKills = new StringBuilder("Kills: ");
        /// <summary>
        /// The leading space lets this follow a number directly. The same text exists in a second
        /// builder in the Statistics region.
        /// </summary>
        private static readonly StringBuilder _pageContinueMinutes = new StringBuilder(" minutes");
        private static readonly StringBuilder _pageContinueScore = new StringBuilder("Score: ");
        private static readonly StringBuilder _pageContinueJudgment = new StringBuilder("Judgments: ");
        private static readonly StringBuilder _pageContinueTimeSpent = new StringBuilder("Time played: ");
        /// <summary>
        /// The start-game description has two lines, and the first ends with ", " before the
        /// newline.
        /// </summary>
        private static readonly StringBuilder _pageStartGameDescription = new StringBuilder("A perilous journey of combat, \nexploration and judgment...");
        /// <summary>
        /// The warning carries its own parentheses.
        /// </summary>
        private static readonly StringBuilder _pageExistingSaveBeaconOverwritten = new StringBuilder("(Your Save Beacon will be overwritten)");
        /// <summary>
        /// Difficulty descriptions are hand-wrapped with "\n" to fit a fixed width. If the text
        /// gets longer, the line breaks have to be redone.
        /// </summary>
        private static readonly StringBuilder _easyDifficultyDescription = new StringBuilder("A violent advance will scatter the \nyoung alien parasites that have \nrecently hatched.");
        private static readonly StringBuilder _normalDifficultyDescription = new StringBuilder("Mobs of fully grown aliens will \nflock towards you, though wary \nof the firepower you wield.");
        private static readonly StringBuilder _hardDifficultyDescription = new StringBuilder("Alien hordes scour the landscape, \nthirsting for your blood. Survival \ndepends on skill and accuracy.");
        private static readonly StringBuilder _commissarDifficultyDescription = new StringBuilder("Ravenous swarms of terrors will \ncharge your guns, riled into a \nfeeding frenzy by your presence.\nThis is madness.");
        /// <summary>
        /// All four recommendations start with "- " and end with a full stop.
        /// </summary>
        private static readonly StringBuilder _easyDifficultyRecommendation = new StringBuilder("- Suggested if you are new to shooters.");
        private static readonly StringBuilder _normalDifficultyRecommendation = new StringBuilder("- Suggested if you are skilled with shooters.");
        private static readonly StringBuilder _hardDifficultyRecommendation = new StringBuilder("- Suggested if you are exceptional at shooters.");
        private static readonly StringBuilder _commissarDifficultyRecommendation = new StringBuilder("- Suggested only if you have mastered Astralis.");
        /// <summary>
        /// These two labels end in a colon with no trailing space.
        /// </summary>
        private static readonly StringBuilder _pagePauseMenuProgress = new StringBuilder("Progress:");
        private static readonly StringBuilder _pagePauseMenuCurrentObjective = new StringBuilder("Current Objective:");
        /// <summary>
        /// Every settings description in this group has one hand-placed break.
        /// </summary>
        private static readonly StringBuilder _pageAudioAndVideoDescription = new StringBuilder("Adjust the audio and video \nsettings.");
        private static readonly StringBuilder _pageMusicDescription = new StringBuilder("Slide left/right to change the \nvolume of the music.");
        private static readonly StringBuilder _pageBrightnessDescription = new StringBuilder("Slide left/right to change the \nbrightness of the screen.");
        private static readonly StringBuilder _pageFilmGrainDescription = new StringBuilder("Toggles the 'Film Grain' visual \neffect, visible in the distance.");
        private static readonly StringBuilder _pageVignetteDescription = new StringBuilder("Toggles the 'Vignette' visual \neffect, at the screen's edges.");
        private static readonly StringBuilder _pageControllerDescription = new StringBuilder("Adjust the Controller's layout, \nlook inversion and sensitivity.");
        private static readonly StringBuilder _pageLookInversionDescription = new StringBuilder("'Off' - Pushing up looks up. \n'On' - Pushing up looks down.");
        private static readonly StringBuilder _pageLookSensitivityDescription = new StringBuilder("Slide left/right to change how \nquickly you look around.");
        private static readonly StringBuilder _pageExitToFrontEndDescription = new StringBuilder("Your progress since your last \nSave Beacon will be lost.");
        /// <summary>
        /// The slide headings are single capitalised words.
        /// </summary>
        private static readonly StringBuilder _pageBuySlideCombat = new StringBuilder("COMBAT");
        private static readonly StringBuilder _pageBuySlideCombatDescription = new StringBuilder("Purge swarms of alien\nterrors, and save lives.");
        private static readonly StringBuilder _pageBuySlideExploration = new StringBuilder("EXPLORATION");
        private static readonly StringBuilder _pageBuySlideExplorationDescription = new StringBuilder("Cross a vast landscape,\nfilled with discovery.");
        private static readonly StringBuilder _pageBuySlideJudgment = new StringBuilder("JUDGMENT");
        private static readonly StringBuilder _pageBuySlideJudgmentDescription = new StringBuilder("Who will you punish?\nWho will you forgive?");
        /// <summary>
        /// The prices are fixed text, so no currency formatting from the current culture is applied
        /// to them.
        /// </summary>
        private static readonly StringBuilder _pageBuyValueDollar = new StringBuilder("$1 - Buy Now!");
        private static readonly StringBuilder _pageBuyValuePence = new StringBuilder("69p - Buy Now!");
        /// <summary>
        /// This message shows as four rows, one of them blank.
        /// </summary>
        private static readonly StringBuilder _pageExitDescription = new StringBuilder("Thank you for playing Astralis!\n\nWe would love to hear about\nyour experience.");
        /// <summary>
        /// The leading spaces indent this signature line under the message above.
        /// </summary>
        private static readonly StringBuilder _pageExitAdvertisedGame = new StringBuilder("   - Velroto Games");
        /// <summary>
        /// Each ending title ends with "!".
        /// </summary>
        private static readonly StringBuilder _pageMissionAuthoritarianEndingTitle = new StringBuilder("Tarkowski has betrayed you!");
        private static readonly StringBuilder _pageMissionHumanitarianEndingTitle = new StringBuilder("Your noble sacrifice will be remembered!");
        private static readonly StringBuilder _pageMissionSelfServingEndingTitle = new StringBuilder("Cold-blooded murder enables your escape!");
        /// <summary>
        /// The numbered messages and "You have fallen!" are single lines.
        /// </summary>
        private static readonly StringBuilder _pageDeathMessage01 = new StringBuilder("The Macropai have overcome you!");
        private static readonly StringBuilder _pageDeathMessage02 = new StringBuilder("Alien predators feast on your remains!");
        private static readonly StringBuilder _pageDeathMessage03 = new StringBuilder("The Macropai have proven too strong!");
        private static readonly StringBuilder _pageDeathMessageLast = new StringBuilder("You have fallen!");
        /// <summary>
        /// The address is stored as text and is never opened here.
        /// </summary>
        private static readonly StringBuilder _website = new StringBuilder("www.astralisgame.example");
        #endregion
        
        #region Missions
        /// <summary>
        /// This text is reached through the ObjectiveSubtext tag.
        /// </summary>
        private static readonly StringBuilder _objectiveSubtext = new StringBuilder("Follow the Flashing Objective on the radar");

        /// <summary>
        /// Objectives come in pairs. The Objective text is shown while the objective is active, and
        /// the Completed text is shown once it is done.
        /// </summary>
        private static readonly StringBuilder _objectiveProtectMuratov = new StringBuilder("Protect Sgt. Muratov");
        /// <summary>
        /// The completed text reuses the "Sgt." form of the speaker name.
        /// </summary>
        private static readonly StringBuilder _completedProtectMuratov = new StringBuilder("Sgt. Muratov is safe");

        /// <summary>
        /// The objective text says only "the Depot". The word processing is in the tag and field
        /// names but is not shown.
        /// </summary>
        private static readonly StringBuilder _objectiveLiberateProcessingDepot = new StringBuilder("Liberate the Depot");
        private static readonly StringBuilder _completedLiberateProcessingDepot = new StringBuilder("Depot liberated");

        private static readonly StringBuilder _objectiveEstablishPerimeter = new StringBuilder("Establish a Perimeter");
        private static readonly StringBuilder _completedEstablishPerimeter = new StringBuilder("Perimeter established");

        private static readonly StringBuilder _objectiveSecurePipeline = new StringBuilder("Secure the Pipeline");
        private static readonly StringBuilder _completedSecurePipeline = new StringBuilder("Pipeline secured");

        private static readonly StringBuilder _objectiveTraverseMarshland = new StringBuilder("Traverse the Marshland");
        private static readonly StringBuilder _completedTraverseMarshland = new StringBuilder("Marshland traversed");

        /// <summary>
        /// The completed text drops "the" from the objective: "Satellite Masts protected".
        /// </summary>
        private static readonly StringBuilder _objectiveProtectSatelliteMasts = new StringBuilder("Protect the Satellite Masts");
        private static readonly StringBuilder _completedProtectSatelliteMasts = new StringBuilder("Satellite Masts protected");

        private static readonly StringBuilder _objectiveCheckSilos = new StringBuilder("Check the Silos");
        private static readonly StringBuilder _completedCheckSilos = new StringBuilder("Silos checked");

        private static readonly StringBuilder _objectiveProtectDam = new StringBuilder("Protect the Dam");
        private static readonly StringBuilder _completedProtectDam = new StringBuilder("Dam protected");

        private static readonly StringBuilder _objectivePurgeHydroponicRelay = new StringBuilder("Purge the Hydroponic Relay");
        private static readonly StringBuilder _completedPurgeHydroponicRelay = new StringBuilder("Hydroponic Relay purged");

        private static readonly StringBuilder _objectiveOpenRoadways = new StringBuilder("Open the Roadways");
        private static readonly StringBuilder _completedOpenRoadways = new StringBuilder("Roadways opened");

        /// <summary>
        /// This is the last of the single-completion objectives.
        /// </summary>
        private static readonly StringBuilder _objectiveDestroyHive = new StringBuilder("Destroy the Hive");
        private static readonly StringBuilder _completedDestroyHive = new StringBuilder("Hive destroyed");

        /// <summary>
        /// The final objective has one active text and three possible completion texts, one for
        /// each ending.
        /// </summary>
        private static readonly StringBuilder _objectiveFinal = new StringBuilder("Speak with Pilot Tarkowski");
        /// <summary>
        /// All three final completion texts end with "!".
        /// </summary>
        private static readonly StringBuilder _completedFinalBetrayal = new StringBuilder("An unexpected betrayal!");
        private static readonly StringBuilder _completedFinalSacrifice = new StringBuilder("A noble sacrifice!");
        private static readonly StringBuilder _completedFinalMurder = new StringBuilder("A cold-blooded murder!");

        /// <summary>
        /// These are fragments combined with numbers or objective names by the caller.
        /// </summary>
        private static readonly StringBuilder _objectivePercentComplete = new StringBuilder("%");
        /// <summary>
        /// The text ends with a space, a dash and a space, so an objective name appended after it
        /// reads cleanly.
        /// </summary>
        private static readonly StringBuilder _objectiveSuccess = new StringBuilder("SUCCESS! - ");
        /// <summary>
        /// The brackets are part of the text, and it has no leading space.
        /// </summary>
        private static readonly StringBuilder _objectiveNear = new StringBuilder("(Arrived)");
        #endregion

        #region Briefing
        /// <summary>
        /// Briefing text. The description holds two bullet lines separated by "\n".
        /// </summary>
        private static readonly StringBuilder _missionStartTitle = new StringBuilder("Crash landed, Depot 17, Tellaryn system");
        /// <summary>
        /// Each bullet is one long line with no hand-placed breaks, unlike the difficulty
        /// descriptions. Any wrapping of these lines is left to whatever draws them.
        /// </summary>
        private static readonly StringBuilder _missionStartDescription = new StringBuilder("- Production quotas have fallen to record lows, and there are reports of an alien incursion.\n- You have travelled far to investigate the unrest along this fringe region of the Empire.");
        /// <summary>
        /// The alien name is wrapped in single quotes inside the text.
        /// </summary>
        private static readonly StringBuilder _missionStartDestroyInfestation = new StringBuilder("Destroy the 'Macropai' infestation utterly, achieving extinction.");
        private static readonly StringBuilder _missionStartJudgeDeserters = new StringBuilder("Find out why production has stopped and judge those responsible.");
        private static readonly StringBuilder _missionStartMeetTarkowski = new StringBuilder("Once all objectives are complete, rendezvous with Pilot Tarkowski.");
        #endregion

        #region Notifications
        /// <summary>
        /// Judgment notifications come in three outcomes: prison, liberty and death.
        /// </summary>
        private static readonly StringBuilder _eventReconnaissance = new StringBuilder("RECONNAISSANCE - Intel gathered");
        /// <summary>
        /// The prison outcome is declared first here, although the switch lists Death first.
        /// </summary>
        private static readonly StringBuilder _eventJudgmentImprisonment = new StringBuilder("Judgment: PRISON");
        private static readonly StringBuilder _eventJudgmentLiberty = new StringBuilder("Judgment: LIBERTY");
        private static readonly StringBuilder _eventJudgmentDeath = new StringBuilder("Judgment: DEATH");

        /// <summary>
        /// The leading space separates this word from whatever the caller prints before it.
        /// </summary>
        private static readonly StringBuilder _eventKickMessage = new StringBuilder(" KICKBACK");
        /// <summary>
        /// All four kill messages are single capitalised words or phrases.
        /// </summary>
        private static readonly StringBuilder _eventHeldGrenadeMessage = new StringBuilder(" BLOWN AWAY");
        private static readonly StringBuilder _eventRocketMessage = new StringBuilder(" FRAGGED");
        private static readonly StringBuilder _eventLandMineMessage = new StringBuilder(" FLYING HIGH");

        /// <summary>
        /// Both this message and the deserter count begin with "&gt; ".
        /// </summary>
        private static readonly StringBuilder _eventMultiplierIncreased = new StringBuilder("> MULTIPLIER INCREASED");
        /// <summary>
        /// A count appended after the trailing space gives, for example, "&gt; DESERTERS JUDGED:
        /// 3".
        /// </summary>
        private static readonly StringBuilder _eventDesertersJudged = new StringBuilder("> DESERTERS JUDGED: ");
        /// <summary>
        /// The text joins its parts with " - ", like the reconnaissance message.
        /// </summary>
        private static readonly StringBuilder _eventSaveBeaconPlaced = new StringBuilder("Save Beacon - progress saved");
        #endregion

        #region Statistics
        /// <summary>
        /// Statistic headings in capitals, followed by fragments that wrap numbers.
        /// </summary>
        private static readonly StringBuilder _extermination = new StringBuilder("EXTERMINATION");
        /// <summary>
        /// "Kills" has no colon, unlike the label fragments below.
        /// </summary>
        private static readonly StringBuilder _kills = new StringBuilder("Kills");

        private static readonly StringBuilder _resilience = new StringBuilder("RESILIENCE");
        private static readonly StringBuilder _incapacitated = new StringBuilder("Incapacitated ");
        private static readonly StringBuilder _times = new StringBuilder(" times");

        private static readonly StringBuilder _speed = new StringBuilder("SPEED");
        private static readonly StringBuilder _minutes = new StringBuilder(" minutes");

        /// <summary>
        /// This is capitalised "Weapon of Choice", while the loading-cloud entry reads "Weapon of
        /// choice". They are separate literals.
        /// </summary>
        private static readonly StringBuilder _favouriteWeapon = new StringBuilder("Weapon of Choice: ");
        private static readonly StringBuilder _highestMultiplier = new StringBuilder("Highest Multiplier: ");
        private static readonly StringBuilder _score = new StringBuilder("Score: ");
        #endregion

        #region Tactics
        /// <summary>
        /// Tactics tips all start with "Tactics: " and are hand-wrapped with "\n".
        /// </summary>
        private static readonly StringBuilder _tacticsExplosivesCloseRange = new StringBuilder("Tactics: Avoid using grenades or explosives at \nclose range, as the blast will hurt you.");
        private static readonly StringBuilder _tacticsExplosivesOnGroups = new StringBuilder("Tactics: Use grenades or explosives on groups of \nenemies packed into narrow spaces.");
        private static readonly StringBuilder _tacticsKeepEnemiesInLineOfFire = new StringBuilder("Tactics: Keep enemies in front of you, \nin your line of fire.");
        private static readonly StringBuilder _tacticsKillBeforeRegenerate = new StringBuilder("Tactics: Finish killing wounded enemies quickly, \nbefore they can begin to regenerate health.");
        /// <summary>
        /// The shorter tips have no "\n" and show on one line.
        /// </summary>
        private static readonly StringBuilder _tacticsKickFasterThanReload = new StringBuilder("Tactics: Kicking is faster than reloading.");
        private static readonly StringBuilder _tacticsRadar = new StringBuilder("Tactics: Your radar shows nearby enemies, \nremember to keep an eye on it.");
        private static readonly StringBuilder _tacticsMultiplier = new StringBuilder("Tactics: Your score multiplier increases with kills, \nand decreases when you are hit.");
        private static readonly StringBuilder _tacticsPlasmaPistol = new StringBuilder("Tactics: Holding down the fire button \ncharges up your Plasma Pistol.");
        private static readonly StringBuilder _tacticsReloadBeforeCombat = new StringBuilder("Tactics: Always reload both guns before combat, \nto avoid running out of ammo.");
        private static readonly StringBuilder _tacticsSelfRegeneration = new StringBuilder("Tactics: Your health will recover over time, \nas long as you are not hit by an enemy.");
        private static readonly StringBuilder _tacticsSprintFromDanger = new StringBuilder("Tactics: If you are low on health, sprint away \nto avoid death, until you recover.");
        private static readonly StringBuilder _tacticsSwapFasterThanReload = new StringBuilder("Tactics: Swapping weapons is faster than reloading.");
        private static readonly StringBuilder _tacticsWadingAndSwimming = new StringBuilder("Tactics: You can fire weapons while wading, \nbut not while swimming.");
        private static readonly StringBuilder _tacticsWeaponAndAmmoDrops = new StringBuilder("Tactics: Enemies may drop ammunition when killed. \nNests may drop weapons when destroyed.");
        private static readonly StringBuilder _tacticsWeaponAssaultRifle = new StringBuilder("Tactics: The Assault Rifle isn't the most accurate gun, \nbut has an excellent rate of fire.");
        private static readonly StringBuilder _tacticsWeaponGrenadeLauncher = new StringBuilder("Tactics: The Grenade Launcher can be aimed \nupwards to increase its range.");
        private static readonly StringBuilder _tacticsWeaponHeldGrenade = new StringBuilder("Tactics: Grenades explode on impact and cause heavy damage.");
        private static readonly StringBuilder _tacticsWeaponHeldLandMine = new StringBuilder("Tactics: Land mines can be placed in the path of enemies.");
        private static readonly StringBuilder _tacticsWeaponPlasmaPistol = new StringBuilder("Tactics: The Plasma Pistol's charge never runs out.");
        private static readonly StringBuilder _tacticsWeaponPlasmaRifle = new StringBuilder("Tactics: The Plasma Rifle has a slow rate of fire, \nbut its bolts are accurate and devastating.");
        /// <summary>
        /// This tip has three lines, each break preceded by a space.
        /// </summary>
        private static readonly StringBuilder _tacticsWeaponRocketLauncher = new StringBuilder("Tactics: The Rocket Launcher terminates enemies \nwith extreme prejudice. Just don't stand too close. \nIt has one level of zoom.");
        private static readonly StringBuilder _tacticsWeaponShotgun = new StringBuilder("Tactics: The Shotgun deals massive damage at close range.");
        /// <summary>
        /// Like the rocket tip, this one ends with a line about zoom levels.
        /// </summary>
        private static readonly StringBuilder _tacticsWeaponSniperRifle = new StringBuilder("Tactics: The Sniper Rifle is much more accurate \nand damaging at long range than any other weapon. \nIt has two levels of zoom.");
        #endregion

        #region Perks
        /// <summary>
        /// Save beacon prompts, from the plain label to the warning forms.
        /// </summary>
        private static readonly StringBuilder _perksPlaceSaveBeacon = new StringBuilder("Save Beacon");
        /// <summary>
        /// This shares its text with the loading-cloud save-beacon entry but is a separate builder.
        /// </summary>
        private static readonly StringBuilder _perksUrgentPlaceSaveBeacon = new StringBuilder("IMPORTANT - Place Save Beacon!");
        /// <summary>
        /// Both warnings use a capitalised prefix and " - ".
        /// </summary>
        private static readonly StringBuilder _perksCannotPlaceSaveBeaconHere = new StringBuilder("DANGER - Cannot place Save Beacon");        
        #endregion

        #region Loading Cloud
        /// <summary>
        /// Short phrases for the loading screen. Quoted entries keep their escaped quotation marks
        /// as part of the displayed text.
        /// </summary>
        private static readonly StringBuilder _loadingCloudShotgun = new StringBuilder("Shotgun");
        /// <summary>
        /// "Grenades" is plural, while the tag name is singular.
        /// </summary>
        private static readonly StringBuilder _loadingCloudGrenade = new StringBuilder("Grenades");

        /// <summary>
        /// The cloud uses the singular "Macropus". The plural "Macropai" appears in other entries.
        /// </summary>
        private static readonly StringBuilder _loadingCloudMacropus = new StringBuilder("Macropus");
        private static readonly StringBuilder _loadingCloudUrchin = new StringBuilder("Urchin");
        private static readonly StringBuilder _loadingCloudEchinod = new StringBuilder("Echinod");
        private static readonly StringBuilder _loadingCloudExtermination = new StringBuilder("Extermination");
        private static readonly StringBuilder _loadingCloudBetrayal = new StringBuilder("Betrayal");
        private static readonly StringBuilder _loadingCloudExploration = new StringBuilder("Exploration");
        /// <summary>
        /// The judgment entry reads "Cast judgment", not just "Judgment".
        /// </summary>
        private static readonly StringBuilder _loadingCloudJudgment = new StringBuilder("Cast judgment");
        private static readonly StringBuilder _loadingCloudRocketLauncher = new StringBuilder("Rocket Launcher");
        /// <summary>
        /// This is the same text as the perk label, in its own builder.
        /// </summary>
        private static readonly StringBuilder _loadingCloudSaveBeacon = new StringBuilder("Save Beacon");
        private static readonly StringBuilder _loadingCloudMaglevBridge = new StringBuilder("Maglev bridge");

        private static readonly StringBuilder _loadingCloudAssaultRifle = new StringBuilder("Assault Rifle");
        private static readonly StringBuilder _loadingCloudGrenadeLauncher = new StringBuilder("Grenade Launcher");
        private static readonly StringBuilder _loadingCloudPlasmaRifle = new StringBuilder("Plasma Rifle");
        private static readonly StringBuilder _loadingCloudPlasmaPistol = new StringBuilder("Plasma Pistol");

        private static readonly StringBuilder _loadingCloudTheRefinery = new StringBuilder("The refinery");
        private static readonly StringBuilder _loadingCloudTheHydroponicsRelay = new StringBuilder("The Hydroponics Relay");
        /// <summary>
        /// The escaped quotes become visible quotation marks in the text.
        /// </summary>
        private static readonly StringBuilder _loadingCloudTheyreAllDead = new StringBuilder("\"They're all dead!\"");
        private static readonly StringBuilder _loadingCloudANobleSacrifice = new StringBuilder("A noble sacrifice");
        private static readonly StringBuilder _loadingCloudDestroyTheNests = new StringBuilder("Destroy the nests");
        private static readonly StringBuilder _loadingCloudHeresAQuickDeath = new StringBuilder("\"Here's a quick death.\"");
        private static readonly StringBuilder _loadingCloudRavenousSwarmsOfTerrors = new StringBuilder("Ravenous swarms of terrors");
        private static readonly StringBuilder _loadingCloudPurgeTheAlienHordes = new StringBuilder("Purge the alien hordes");
        private static readonly StringBuilder _loadingCloudTheProcessingDepot = new StringBuilder("The Processing Depot");
        private static readonly StringBuilder _loadingCloudTheFireTeam = new StringBuilder("The Fire Team");
        private static readonly StringBuilder _loadingCloudWeCanFightThemOffTogether = new StringBuilder("\"We can fight them off, together!\"");
        /// <summary>
        /// This entry contains two spaces after the full stop.
        /// </summary>
        private static readonly StringBuilder _loadingCloudThankYouCommissarGoodLuck = new StringBuilder("\"Thank you, Commissar.  Good luck.\"");
        /// <summary>
        /// This quoted line has no closing punctuation inside the quotes.
        /// </summary>
        private static readonly StringBuilder _loadingCloudAlertCommand = new StringBuilder("\"Alert Command of what has happened here\"");
        private static readonly StringBuilder _loadingCloudPrayWeDoNotCrossPathsAgain = new StringBuilder("\"Pray we do not cross paths again\"");
        private static readonly StringBuilder _loadingCloudCrates = new StringBuilder("Crates");
        private static readonly StringBuilder _loadingCloudGenerators = new StringBuilder("Generators");
        private static readonly StringBuilder _loadingCloudRostov = new StringBuilder("Citizen Rostov");
        private static readonly StringBuilder _loadingCloudShuttle = new StringBuilder("Shuttle");
        private static readonly StringBuilder _loadingCloudRockyEscarpments = new StringBuilder("Rocky escarpments");
        private static readonly StringBuilder _loadingCloudResilience = new StringBuilder("Resilience");
        private static readonly StringBuilder _loadingCloudExplosions = new StringBuilder("Explosions");
        private static readonly StringBuilder _loadingCloudCombat = new StringBuilder("Combat");
        /// <summary>
        /// The number is literal text with comma grouping. It is not formatted at run time.
        /// </summary>
        private static readonly StringBuilder _loadingCloudSquareMeters = new StringBuilder("1,870,416 square meters");
        /// <summary>
        /// This matches the Weapon entry for the sniper rifle in a separate builder.
        /// </summary>
        private static readonly StringBuilder _loadingCloudSniperRifle = new StringBuilder("Sniper Rifle");
        private static readonly StringBuilder _loadingCloudFuelCells = new StringBuilder("Fuel cells");
        private static readonly StringBuilder _loadingCloudTheDam = new StringBuilder("The Dam");
        private static readonly StringBuilder _loadingCloudGestationNests = new StringBuilder("Gestation nests");
        private static readonly StringBuilder _loadingCloudManufacturingWorks = new StringBuilder("Manufacturing Works");
        private static readonly StringBuilder _loadingCloudForemanRomanov = new StringBuilder("Foreman Romanov");
        private static readonly StringBuilder _loadingCloudTheMarshland = new StringBuilder("The Marshland");
        private static readonly StringBuilder _loadingCloudEcology = new StringBuilder("Ecology");
        private static readonly StringBuilder _loadingCloudTheBrokenBridges = new StringBuilder("The Broken Bridges");
        private static readonly StringBuilder _loadingCloudTheBarracksMassacre = new StringBuilder("The Barracks Massacre");
        private static readonly StringBuilder _loadingCloudWeaponOfChoice = new StringBuilder("Weapon of choice");
        private static readonly StringBuilder _loadingCloudTissueRegeneration = new StringBuilder("Tissue Regeneration");
        private static readonly StringBuilder _loadingCloudTheDetainmentCells = new StringBuilder("The Detainment Cells");
        private static readonly StringBuilder _loadingCloudSubterraneanAcceleratorValve = new StringBuilder("Subterranean Accelerator Valve");
        private static readonly StringBuilder _loadingCloudIntoTheDeepBlueYonder = new StringBuilder("Into the deep blue yonder");
        /// <summary>
        /// The quote starts in lower case and ends with an ellipsis inside the quotation marks.
        /// </summary>
        private static readonly StringBuilder _loadingCloudAFailureToCommunicate = new StringBuilder("\"a failure to communicate...\"");
        private static readonly StringBuilder _loadingCloudDeadWorkmen = new StringBuilder("\"Most of the workmen are probably dead by now\"");
        private static readonly StringBuilder _loadingCloudHowManyMacropaiPutDown = new StringBuilder("\"How many of the Macropai have you put down?\"");
        private static readonly StringBuilder _loadingCloudAboutTimeMilitaryShowedUp = new StringBuilder("\"It's about time the military showed up!\"");
        private static readonly StringBuilder _loadingCloudFear = new StringBuilder("Fear");
        private static readonly StringBuilder _loadingCloudAtmosphericDisturbance = new StringBuilder("Atmospheric disturbance");
        private static readonly StringBuilder _loadingCloudUnsanctionedMurder = new StringBuilder("Unsanctioned murder");
        private static readonly StringBuilder _loadingCloudArchipelago = new StringBuilder("Archipelago");
        private static readonly StringBuilder _loadingCloudCanyons = new StringBuilder("Canyons");
        private static readonly StringBuilder _loadingCloudSergeantMuratov = new StringBuilder("Sgt. Muratov");
        private static readonly StringBuilder _loadingCloudFetidSpores = new StringBuilder("Fetid spores");
        private static readonly StringBuilder _loadingCloudTheEstuary = new StringBuilder("The Estuary");
        private static readonly StringBuilder _loadingCloudTheCommunicationsArray = new StringBuilder("The Communications Array");
        private static readonly StringBuilder _loadingCloudSelfPublishing = new StringBuilder("Self Publishing");
        private static readonly StringBuilder _loadingCloudIndependentDevelopers = new StringBuilder("Independent Developers");
        private static readonly StringBuilder _loadingCloudOverhangingGantries = new StringBuilder("Overhanging gantries");
        private static readonly StringBuilder _loadingCloudAlluviumReefs = new StringBuilder("Alluvium reefs");
        private static readonly StringBuilder _loadingCloudShuttleDocks = new StringBuilder("Shuttle docks above the breakwater");
        private static readonly StringBuilder _loadingCloudKickFasterThanReloading = new StringBuilder("Kicking is faster than reloading");
        private static readonly StringBuilder _loadingCloudWadedOutIntoSwamp = new StringBuilder("\"They waded out into the swamp\"");
        /// <summary>
        /// The field name keeps the doubled "t" that its enum member also carries.
        /// </summary>
        private static readonly StringBuilder _loadingCloudtTakenWeaponsFromArmory = new StringBuilder("\"They have taken the weapons from the armory\"");
        private static readonly StringBuilder _loadingCloudBaseOverrun = new StringBuilder("\"Base is overrun with hostile predators\"");
        private static readonly StringBuilder _loadingCloudFinishThemQuickly = new StringBuilder("\"Finish killing them quickly\"");
        private static readonly StringBuilder _loadingCloudTorrentialVapour = new StringBuilder("Torrential vapour");
        /// <summary>
        /// This is the last loading-cloud field. The fallback field after it is shared by both
        /// lookups.
        /// </summary>
        private static readonly StringBuilder _loadingCloudSandStorms = new StringBuilder("Sand storms");        
        #endregion

        /// <summary>
        /// This is the fallback returned by both lookups for any value without a case. It is one
        /// shared instance, so editing it would change the fallback text everywhere.
        /// </summary>
        private static readonly StringBuilder _unknownTextTag = new StringBuilder("Unknown Text Tag");
    }
}
