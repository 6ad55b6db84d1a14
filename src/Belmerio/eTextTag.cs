namespace Belmerio
{
    /// <summary>
    /// Keys for on-screen text, grouped by use; the names are left exactly as they stand.
    /// </summary>
    public enum eTextTag
    {
        /// <summary>
        /// When paging through to continue.
        /// </summary>
        ButtonNext,

        /// <summary>
        /// When choosing from a list of options and no secondary action is available.
        /// </summary>
        ButtonSelect,

        /// <summary>
        /// When stepping back out of a sequence of menus.
        /// </summary>
        ButtonBack,

        /// <summary>
        /// When choosing from a list of options and where a secondary choice too is available.
        /// </summary>
        ButtonContinue,

        /// <summary>
        /// When choosing from a list of options and in the secondary slot with hyperlink available.
        /// </summary>
        ButtonMoreChoices,

        /// <summary>
        /// When choosing from a list of options and in the secondary slot without hyperlink.
        /// </summary>
        ButtonEndConversation,

        /// <summary>
        /// When choosing from a list of options and in the secondary slot with return to choices.
        /// </summary>
        ButtonReturnToChoices,

        /// <summary>
        /// When action can respawn player at save beacon, e.g., during mission complete and death screens.
        /// </summary>
        ButtonReturnToSaveBeacon,

        /// <summary>
        /// When starting new game, i.e., current gamer has no existing save beacon.
        /// </summary>
        ButtonStart,

        /// <summary>
        /// When on trial version's final page - label an action to buy the full version.
        /// </summary>
        ButtonBuyFullGame,

        /// <summary>
        /// When paging through a digital magazine.
        /// </summary>
        ButtonReturnToDashboard,

        //
        // T: LabelX - The word (or two) that labels a particular action.
        //

        /// <summary>
        /// Indicates that the officer is in aiming position.
        /// </summary>
        LabelAim,

        /// <summary>
        /// Label for camera pan and zoom.
        /// </summary>
        LabelLookAndZoom,

        /// <summary>
        /// Label for action of firing the currently held weapon.
        /// </summary>
        LabelFireWeapon,

        /// <summary>
        /// Jump!
        /// </summary>
        LabelJump,

        /// <summary>
        /// Move forwards, backwards and left and right.
        /// </summary>
        LabelMove,

        /// <summary>
        /// Label for the button that shows the pause menu.
        /// </summary>
        LabelPauseMenu,

        /// <summary>
        /// Label for action of throwing a weapon at an enemy. Kind of
        /// like firing it, so likewise it needs a weapon with ammo
        /// where appropriate.
        /// </summary>
        LabelThrowGrenade,

        /// <summary>
        /// Label for the action of reloading the weapon in hand.
        /// </summary>
        LabelReload,

        /// <summary>
        /// Label for a secondary weapon action, usually best suited to 
        /// a second, backup weapon.
        /// </summary>
        LabelSideArm,

        /// <summary>
        /// Label to explain what the officer does when kicking metal objects.
        /// </summary>
        LabelKick,

        /// <summary>
        /// Label for the swap action; the word that labels what switching
        /// weapons does.
        /// </summary>
        LabelSwitchWeapons,

        /// <summary>
        /// Label the options for placing a save beacon, and what doing so means.
        /// </summary>
        LabelSaveBeacon,

        /// <summary>
        /// Label for action of talking to someone.
        /// </summary>
        LabelTalkWith,

        /// <summary>
        /// Label for the search ability, which occasionally spot objects in the
        /// environment that would be useful to open.
        /// </summary>
        LabelSearch,

        /// <summary>
        /// Label for actively opening somthing being searched for.
        /// </summary>
        LabelSearching,

        //
        // T: EditorX - For notifications which are displayed during editor mode that offer advice in identifying and naming editor entities in sample level design.
        //

        EditorWiggleModelToolTip,
        /// <summary>
        /// Editor tooltips for the model and light actions that the tractor beam events carry out.
        /// </summary>
        EditorDeleteModelToolTip,
        EditorDeleteLightToolTip,

        //
        // T: Key - for which text subtitles are consumed during credits, and which appear when gesturing right, in the main menu's Extras category.
        //

        RolesBratavan,
        /// <summary>
        /// Each Roles key pairs with a Names key further down; the credits show them together.
        /// </summary>
        RolesLorriRo,
        RolesCalleDor,
        RolesWelteNex,
        RolesCyvoBex,
        RolesTJIxdalio,
        RolesBEPUPhysics,
        RolesArteria3d,
        RolesKevinObmeVan,
        RolesSoundsFreeSound,
        RolesSoundsSoundSnap,
        RolesSpecialThanks,

        /// <summary>
        /// Names keys outnumber Roles keys, so the extra names here have no Roles partner.
        /// </summary>
        NamesBratavanSylelix,
        NamesLorriRo,
        NamesCalleDor,
        NamesWelteNex,
        NamesCyvoBex,
        NamesTJIxdalio,
        NamesBEPUPhysics,
        NamesArteria3d,
        NamesKevinObmevan,
        NamesSoundsFreeSound,
        NamesSoundsSoundSnap,
        NamesBrineTix,
        NamesMelteRen,
        NamesWeldaRa,
        NamesDalreTor,
        NamesTaraEvtedex,
        NamesGaryDrabenix,

        //
        // For pickup events and prompts.
        //

        PickedUpAssaultRifleAmmo,
        /// <summary>
        /// Pickup messages cover weapons that drop ammo; the plasma pistol has none here.
        /// </summary>
        PickedUpGrenadeLauncherAmmo,
        PickedUpHeldGrenadeAmmo,
        PickedUpHeldLandMineAmmo,
        PickedUpPlasmaRifleAmmo,
        PickedUpRocketLauncherAmmo,
        PickedUpShotgunAmmo,
        PickedUpSniperRifleAmmo,
        /// <summary>
        /// Prompts shown near a weapon pickup, in the same weapon order as the pickup messages.
        /// </summary>
        TakeAssaultRiflePrompt,
        TakeGrenadeLauncherPrompt,
        TakeHeldGrenadePrompt,
        TakeHeldLandMinePrompt,
        TakePlasmaRiflePrompt,
        TakeRocketLauncherPrompt,
        TakeShotgunPrompt,
        TakeSniperRiflePrompt,

        // 
        // For weapon swapping events.
        //

        SwappedToAssaultRifleWeapon,
        /// <summary>
        /// Unlike the pickup keys, swap keys include the plasma pistol, since it can be swapped to.
        /// </summary>
        SwappedToGrenadeLauncherWeapon,
        SwappedToHeldGrenadeWeapon,
        SwappedToHeldLandMineWeapon,
        SwappedToPlasmaPistolWeapon,
        SwappedToPlasmaRifleWeapon,
        SwappedToRocketLauncherWeapon,
        SwappedToShotgunWeapon,
        SwappedToSniperRifleWeapon,

        //
        // Weapon names.
        //

        WeaponAssaultRifle,
        /// <summary>
        /// Weapon names, in the same order as the swap keys above.
        /// </summary>
        WeaponGrenadeLauncher,
        WeaponHeldGrenade,
        WeaponHeldLandMine,
        WeaponPlasmaPistol,
        WeaponPlasmaRifle,
        WeaponRocketLauncher,
        WeaponShotgun,
        WeaponSniperRifle,

        //
        // Hints and warnings, e.g., out of ammo.
        //

        HintClickToSprint,
        /// <summary>
        /// Hints log through IEventLoggerInterface.LogHint, kept apart from the suggestions below.
        /// </summary>
        HintOutOfAmmo,
        HintSaveBeacon,
        HintMoveTowardsObjective,

        //
        // Suggestions, not warnings.
        //

        SuggestionObjectiveMarker,
        /// <summary>
        /// Suggestions log through LogSuggestion and point the player toward objectives.
        /// </summary>
        SuggestionCombatTheInfestation,
        SuggestionJudgeTheDeserters,

        //
        // T: Key
        //

        PageVelrotoGamesBy,
        /// <summary>
        /// Page keys hold longer text for menus, the pause screen, the buy screen and the mission
        /// complete and death screens.
        /// </summary>
        PageVelrotoGames,
        PageContinueDescription,
        PageContinueDifficultyLevel,
        PageContinueKills,
        PageContinueMinutes,
        PageContinueScore,
        PageContinueJudgments,
        PageContinueTimeSpent,
        PageNewGameDescription,
        PageExistingSaveBeaconOverwritten,
        /// <summary>
        /// Each difficulty has both a description and a recommendation key, for four difficulties
        /// in all.
        /// </summary>
        PageEasyDifficultyDescription,
        PageNormalDifficultyDescription,
        PageHardcoreDifficultyDescription,
        PageCommissarDifficultyDescription,
        PageEasyDifficultyRecommendation,
        PageNormalDifficultyRecommendation,
        PageHardcoreDifficultyRecommendation,
        PageCommissarDifficultyRecommendation,
        PagePauseMenuProgress,
        PagePauseMenuCurrentObjective,
        PageAudioAndVideoDescription,
        PageMusicDescription,
        PageBrightnessDescription,
        PageFilmGrainDescription,
        PageVignetteDescription,
        PageControllerDescription,
        PageLookInversionDescription,
        PageLookSensitivityDescription,
        PageExitToFrontEndDescription,
        PageBuySlideCombat,
        PageBuySlideCombatDescription,
        PageBuySlideExploration,
        PageBuySlideExplorationDescription,
        PageBuySlideJudgment,
        PageBuySlideJudgmentDescription,
        PageBuyValueDollar,
        PageBuyValuePence,
        PageExitDescription,
        PageExitAdvertisedGame,
        PageMissionCompleteEndingAuthoritarian,
        PageMissionCompleteEndingHumanitarian,
        PageMissionCompleteEndingSelfServing,
        /// <summary>
        /// Death messages are numbered, with one more key reserved for the last message.
        /// </summary>
        PageDeathMessage01,
        PageDeathMessage02,
        PageDeathMessage03,
        PageDeathMessageLast,

        //
        // T: Key - web address shown on multiple screens.
        //

        Website,

        //
        // T: Key - the small dash shown between objective descriptions.
        //

        ObjectiveSubtext,

        //
        // T: Key
        //

        ObjectiveProtectMuratov,
        /// <summary>
        /// Each objective key is followed by its completed key; the final objective has three
        /// completed endings.
        /// </summary>
        CompletedProtectMuratov,

        ObjectiveLiberateProcessingDepot,
        CompletedLiberateProcessingDepot,

        ObjectiveEstablishPerimeter,
        CompletedEstablishPerimeter,

        ObjectiveSecurePipeline,
        CompletedSecurePipeline,

        ObjectiveTraverseMarshland,
        CompletedTraverseMarshland,

        ObjectiveProtectSatelliteMasts,
        CompletedProtectSatelliteMasts,

        ObjectiveCheckSilos,
        CompletedCheckSilos,

        ObjectiveProtectDam,
        CompletedProtectDam,

        ObjectivePurgeHydroponicRelay,
        CompletedPurgeHydroponicRelay,

        ObjectiveOpenRoadways,
        CompletedOpenRoadways,

        ObjectiveDestroyHive,
        CompletedDestroyHive,

        /// <summary>
        /// The three final completions sit apart from the three mission complete ending page keys.
        /// </summary>
        ObjectiveFinal,
        CompletedFinalBetrayal,
        CompletedFinalSacrifice,
        CompletedFinalMurder,

        /// <summary>
        /// General objective keys used with any objective, not tied to one.
        /// </summary>
        ObjectivePercentComplete,
        ObjectiveSuccess,
        ObjectiveNear,

        /// <summary>
        /// The mission start title and description, then one key for each opening goal.
        /// </summary>
        MissionStartTitle,
        MissionStartDescription,

        MissionStartDestroyInfestation,
        MissionStartJudgeDeserters,
        MissionStartMeetTarkowski,

        //
        // T: Key
        //

        EventReconnaissance,

        // [Judgment expires] - X - from target
        EventJudgmentDeath,

        // [You are Not LDF Material] - X - from target
        EventJudgmentImprisonment,

        // [You got Away] - X - from target
        EventJudgmentLiberty,

        // [Kick Open]
        EventKickMessage,

        // [Grenade]
        EventHeldGrenadeMessage,

        // [Rockets]
        EventRocketMessage,

        // [Landmines]
        EventLandMineMessage,

        // [Multiplier]
        EventMultiplierIncreased,

        // [Deserters Judged]
        EventDesertersJudged,

        // [Save Beacon]
        EventSaveBeaconPlaced,

        //
        // T: Key
        //

        StatisticExtermination,
        StatisticKills,
        StatisticResilience,
        StatisticIncapacitated,
        StatisticTimes,
        StatisticSpeed,
        StatisticMinutes,
        StatisticFavouriteWeapon,
        StatisticHighestMultiplier,
        StatisticScore,

        //
        // For loading screens.
        //

        TacticsExplosivesCloseRange,
        /// <summary>
        /// Tips shown on loading screens: general tactics first, then one tip for each weapon.
        /// </summary>
        TacticsExplosivesOnGroups,
        TacticsKeepEnemiesInLineOfFire,
        TacticsKickFasterThanReload,
        TacticsKillBeforeRegenerate,
        TacticsRadar,
        TacticsMultiplier,
        TacticsPlasmaPistol,
        TacticsReloadBeforeCombat,
        TacticsSelfRegeneration,
        TacticsSprintFromDanger,
        TacticsSwapFasterThanReload,
        TacticsWadingAndSwimming,
        TacticsWeaponAndAmmoDrops,

        /// <summary>
        /// One tip for each weapon, in the same weapon order as the weapon name keys.
        /// </summary>
        TacticsWeaponAssaultRifle,
        TacticsWeaponGrenadeLauncher,
        TacticsWeaponHeldGrenade,
        TacticsWeaponHeldLandMine,
        TacticsWeaponPlasmaPistol,
        TacticsWeaponPlasmaRifle,
        TacticsWeaponRocketLauncher,
        TacticsWeaponShotgun,
        TacticsWeaponSniperRifle,


        //
        // For perks prompts. Be they positive, negative or somewhere in between.
        //

        PerksPlaceSaveBeacon,
        /// <summary>
        /// Save beacon prompts, ranging from a normal prompt to an urgent one to a refusal.
        /// </summary>
        PerksUrgentPlaceSaveBeacon,
        PerksCannotPlaceSaveBeaconHere,


        //
        // For loading screens.
        //

        LoadingCloudShotgun,
        /// <summary>
        /// Loading screen lines; more of these can be added freely.
        /// </summary>
        LoadingCloudGrenade,
        LoadingCloudMacropus,
        LoadingCloudUrchin,
        LoadingCloudEchinod,
        LoadingCloudExtermination,
        LoadingCloudBetrayal,
        LoadingCloudExploration,
        LoadingCloudJudgment,
        LoadingCloudRocketLauncher,
        LoadingCloudSaveBeacon,
        LoadingCloudMaglevBridge,
        LoadingCloudAssaultRifle,
        LoadingCloudGrenadeLauncher,
        LoadingCloudPlasmaRifle,
        LoadingCloudPlasmaPistol,
        LoadingCloudTheRefinery,
        LoadingCloudTheHydroponicsRelay,
        LoadingCloudTheyreAllDead,
        LoadingCloudANobleSacrifice,
        LoadingCloudDestroyTheNests,
        LoadingCloudHeresAQuickDeath,
        LoadingCloudRavenousTideOfFoes,
        LoadingCloudPurgeTheHostileAliens,
        LoadingCloudTheProcessingDepot,
        LoadingCloudTheFireTeam,
        LoadingCloudWeCanFightThemOffTogether,
        LoadingCloudThankYouCommissarGoodLuck,
        LoadingCloudAlertCommand,
        LoadingCloudPrayWeDoNotCrossPathsAgain,
        LoadingCloudCrates,
        LoadingCloudTheDetainmentCells,
        LoadingCloudGenerators,
        LoadingCloudRostov,
        LoadingCloudShuttle,
        LoadingCloudRockyEscarpments,
        LoadingCloudResilience,
        LoadingCloudExplosions,
        LoadingCloudCombat,
        LoadingCloudSquareMeters,
        LoadingCloudSniperRifle,
        LoadingCloudFuelCells,
        LoadingCloudTheDam,
        LoadingCloudGestationNests,
        LoadingCloudManufacturingWorks,
        LoadingCloudForemanRomanov,
        LoadingCloudTheMarshland,
        LoadingCloudEcology,
        LoadingCloudTheBrokenBridges,
        LoadingCloudTheBarracksMassacre,
        LoadingCloudWeaponOfChoice,
        LoadingCloudTissueRegeneration,
        LoadingCloudSubterraneanAcceleratorValve,
        LoadingCloudIntoTheDeepBlueYonder,
        LoadingCloudAFailureToCommunicate,
        LoadingCloudDeadWorkmen,
        LoadingCloudHowManyMacropaiPutDown,
        LoadingCloudAboutTimeMilitaryShowedUp,
        LoadingCloudFear,
        LoadingCloudAtmosphericDisturbance,
        LoadingCloudUnsanctionedMurder,
        LoadingCloudArchipelago,
        LoadingCloudCanyons,
        LoadingCloudSergeantMuratov,
        LoadingCloudFetidSpores,
        LoadingCloudTheEstuary,
        LoadingCloudTheCommunicationsArray,
        LoadingCloudSelfPublishing,
        LoadingCloudIndependentDevelopers,
        LoadingCloudOverhangingGantries,
        LoadingCloudAlluviumReefs,
        LoadingCloudShuttleDocks,
        LoadingCloudKickFasterThanReloading,
        LoadingCloudWadedOutIntoSwamp,
        LoadingCloudtTakenWeaponsFromArmory,
        LoadingCloudBaseOverrun,
        LoadingCloudFinishThemQuickly,
        LoadingCloudTorrentialVapour,
        LoadingCloudSandStorms,
    }
}
