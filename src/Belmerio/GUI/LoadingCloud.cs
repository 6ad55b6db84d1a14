/*
 * Cycles a loading screen through three pages of text labels. Each label pairs a text tag with a
 * fixed pixel position and one of four fonts. Initialize fills the pages once through SetupPages.
 * After that, Update feeds elapsed time only to the page on show. When that page reports it has
 * reached its end, Update moves to the next page in a loop and resets it, and Draw renders
 * whichever page is current. Initialize must run before Update or Draw, because both index into
 * the page list, which stays empty until then.
 */
using Microsoft.Xna.Framework;
using System.Collections.Generic;

namespace Belmerio.GUI
{

    /// <summary>
    /// There are three pages in this cloud: the first two run for 20 seconds, the last one for 15 seconds.
    /// </summary>
    public class LoadingCloud
    {

        #region Constants
        
        // Texts for the first Page
        private readonly Vector2 SHOTGUN_TEXT_POSITION = new Vector2(680, 200);
        /// <summary>
        /// These positions are absolute screen pixels with no safe-frame offset. They are readonly
        /// instance fields, so each LoadingCloud holds its own copies. Page one's labels span x 128
        /// to 930 and y 72 to 590.
        /// </summary>
        private readonly Vector2 ASSAULT_RIFLE_TEXT_POSITION = new Vector2(210, 90);
        private readonly Vector2 EXPLORATION_TEXT_POSITION = new Vector2(430, 250);
        private readonly Vector2 ROCKET_LAUNCHER_TEXT_POSITION = new Vector2(230, 305);
        private readonly Vector2 EXTERMINATION_TEXT_POSITION = new Vector2(850, 490);
        private readonly Vector2 THE_HYDROPONICS_TEXT_POSITION = new Vector2(360, 115);
        private readonly Vector2 RAVENOUS_TIDE_TEXT_POSITION = new Vector2(200, 200);
        private readonly Vector2 PLASMA_PISTOL_TEXT_POSITION = new Vector2(800, 415);
        private readonly Vector2 CROSS_PATHS_TEXT_POSITION = new Vector2(160, 355);
        private readonly Vector2 PLASMA_RIFLE_TEXT_POSITION = new Vector2(610, 72);
        private readonly Vector2 THE_REFINERY_TEXT_POSITION = new Vector2(590, 450);
        private readonly Vector2 BETRAYAL_TEXT_POSITION = new Vector2(930, 95);
        private readonly Vector2 PROCESSING_DEPOT_TEXT_POSITION = new Vector2(640, 140);
        private readonly Vector2 A_NOBLE_SACRIFICE_TEXT_POSITION = new Vector2(128, 145);
        private readonly Vector2 MACROPUS_TEXT_POSITION = new Vector2(900, 160);
        private readonly Vector2 FIRE_TEAM_TEXT_POSITION = new Vector2(920, 235);
        private readonly Vector2 THEYRE_ALL_DEAD_TEXT_POSITION = new Vector2(640, 265);
        private readonly Vector2 MAGLEV_BRIDGE_TEXT_POSITION = new Vector2(170, 270);
        private readonly Vector2 GRENADE_LAUNCHER_TEXT_POSITION = new Vector2(880, 295);
        private readonly Vector2 QUICK_DEATH_TEXT_POSITION = new Vector2(770, 330);
        private readonly Vector2 ECHINOD_TEXT_POSITION = new Vector2(625, 340);
        private readonly Vector2 FIGHT_OFF_TEXT_POSITION = new Vector2(560, 390);
        private readonly Vector2 DESTROY_NESTS_TEXT_POSITION = new Vector2(150, 400);
        private readonly Vector2 GRENADE_TEXT_POSITION = new Vector2(440, 430);
        private readonly Vector2 PURGE_HOSTILE_TEXT_POSITION = new Vector2(128, 450);
        private readonly Vector2 ALERT_COMMAND_TEXT_POSITION = new Vector2(150, 500);
        private readonly Vector2 SAVE_BEACON_TEXT_POSITION = new Vector2(590, 525);
        private readonly Vector2 URCHIN_TEXT_POSITION = new Vector2(230, 550);
        private readonly Vector2 JUDGMENT_TEXT_POSITION = new Vector2(420, 575);
        /// <summary>
        /// Every constant in the three groups is used exactly once, in the SetupPages block of its
        /// own page.
        /// </summary>
        private readonly Vector2 THANK_YOU_COMMISSAR_TEXT_POSITION = new Vector2(710, 590);

        // Texts for the second Page
        private readonly Vector2 EXPLOSIONS_POSITION = new Vector2(128, 146);
        /// <summary>
        /// Page two's positions span x 128 to 940 and y 72 to 590. The constants are declared in a
        /// different order from the Add calls, which has no effect because each is picked by name.
        /// </summary>
        private readonly Vector2 CRATES_POSITION = new Vector2(168, 72);
        private readonly Vector2 THE_DETAINMENT_CELLS_POSITION = new Vector2(460, 78);
        private readonly Vector2 GENERATORS_POSITION = new Vector2(800, 80);
        private readonly Vector2 ROSTOV_POSITION = new Vector2(240, 104);
        private readonly Vector2 SHUTTLE_POSITION = new Vector2(400, 116);
        private readonly Vector2 FUEL_CELLS_POSITION = new Vector2(480, 202);
        private readonly Vector2 ROCKY_ESCARPMENTS_POSITION = new Vector2(640, 128);
        private readonly Vector2 SNIPER_RIFLE_POSITION = new Vector2(224, 220);
        private readonly Vector2 THE_DAM_POSITION = new Vector2(800, 255);
        private readonly Vector2 GESTATION_NESTS_POSITION = new Vector2(330, 260);
        private readonly Vector2 RESILIENCE_POSITION = new Vector2(940, 146);
        private readonly Vector2 SQUARE_METERS_POSITION = new Vector2(720, 202);
        private readonly Vector2 COMBAT_POSITION = new Vector2(160, 190);
        private readonly Vector2 FOREMAN_ROMANOV_POSITION = new Vector2(755, 290);
        private readonly Vector2 MANUFACTURING_WORKS_POSITION = new Vector2(140, 285);
        private readonly Vector2 THE_MARSHLAND_POSITION = new Vector2(540, 330);
        private readonly Vector2 ECOLOGY_POSITION = new Vector2(900, 350);
        private readonly Vector2 THE_BROKEN_BRIDGES_POSITION = new Vector2(210, 345);
        private readonly Vector2 THE_BARRACKS_MASSACRE_POSITION = new Vector2(360, 375);
        private readonly Vector2 WEAPON_OF_CHOICE_POSITION = new Vector2(136, 405);
        private readonly Vector2 TISSUE_REGENERATION_POSITION = new Vector2(700, 400);
        private readonly Vector2 SUBTERRANEAN_ACCELERATOR_VALVE_POSITION = new Vector2(400, 450);
        private readonly Vector2 INTO_THE_DEEP_BLUE_YONDER_POSITION = new Vector2(185, 495);
        private readonly Vector2 A_FAILURE_TO_COMMUNICATE_POSITION = new Vector2(660, 500);
        private readonly Vector2 DEAD_WORKMEN_POSITION = new Vector2(128, 530);
        private readonly Vector2 HOW_MANY_MACROPAI_PUT_DOWN_POSITION = new Vector2(600, 560);
        private readonly Vector2 ABOUT_TIME_MILITARY_SHOWED_UP_POSITION = new Vector2(350, 590);

        // Texts for the third Page
        private readonly Vector2 FEAR_POSITION = new Vector2(360, 72);
        /// <summary>
        /// Page three's positions keep to x 128–850 and y 72–600.
        /// </summary>
        private readonly Vector2 ATMOSPHERIC_DISTURBANCE_POSITION = new Vector2(500, 90);
        private readonly Vector2 UNSANCTIONED_MURDER_POSITION = new Vector2(750, 125);
        private readonly Vector2 ARCHIPELAGO_POSITION = new Vector2(128, 120);
        private readonly Vector2 CANYONS_POSITION = new Vector2(400, 150);
        private readonly Vector2 SERGEANT_MURATOV_POSITION = new Vector2(550, 165);
        private readonly Vector2 FETID_SPORES_POSITION = new Vector2(850, 190);
        private readonly Vector2 THE_ESTUARY_POSITION = new Vector2(160, 200);
        private readonly Vector2 THE_COMMUNICATIONS_ARRAY_POSITION = new Vector2(350, 210);
        private readonly Vector2 SELF_PUBLISHING_POSITION = new Vector2(180, 245);
        private readonly Vector2 INDEPENDENT_DEVELOPERS_POSITION = new Vector2(730, 270);
        private readonly Vector2 OVERHANGING_GANTRIES_POSITION = new Vector2(140, 290);
        private readonly Vector2 ALLUVIUM_REEFS_POSITION = new Vector2(300, 320);
        private readonly Vector2 SHUTTLE_DOCKS_POSITION = new Vector2(700, 350);
        private readonly Vector2 KICK_FASTER_THAN_RELOADING_POSITION = new Vector2(230, 380);
        private readonly Vector2 WADED_OUT_INTO_SWAMP_POSITION = new Vector2(350, 415);
        private readonly Vector2 TAKEN_WEAPONS_FROM_ARMORY_POSITION = new Vector2(128, 460);
        private readonly Vector2 BASE_OVERRUN_POSITION = new Vector2(540, 490);
        private readonly Vector2 FINISH_THEM_QUICKLY_POSITION = new Vector2(600, 530);
        private readonly Vector2 TORRENTIAL_VAPOUR_POSITION = new Vector2(360, 555);
        private readonly Vector2 SAND_STORMS_POSITION = new Vector2(210, 600);

        #endregion

        /// <summary>
        /// Index into _pages of the page on show. It starts at 0 and is changed only by Update,
        /// whose modulo keeps it below _pages.Count.
        /// </summary>
        private int _currentPage;
        /// <summary>
        /// The capacity of 3 only presizes the list. The list itself stays empty, and any index
        /// into it throws ArgumentOutOfRangeException, until SetupPages has added the pages.
        /// </summary>
        private readonly List<CloudPage> _pages = new List<CloudPage>(3);

        #region Initialize

        /// <summary>
        /// Initialize the loader
        /// </summary>
        public void Initialize()
        {
            // Setup all pages
            SetupPages();
        }

        #endregion
        #region Update

        /// <summary>
        /// Update
        /// </summary>
        public void Update(float timeElapsed)
        {
            // Update the curretn pages
            CloudPage currentPage = _pages[_currentPage];
            // Only this page receives timeElapsed; pages that are not on show do not advance while
            // another is displayed.
            currentPage.Update(timeElapsed);

            // Swicth to next page if reaching the time
            if (currentPage.ReachedTheEnd())
            {
                // Example: on the last page, index 2, the sum 3 modulo a count of 3 gives 0, so
                // the cycle restarts at page one. At most one switch happens per call, however
                // large timeElapsed is.
                _currentPage = (_currentPage + 1) % _pages.Count;
                // currentPage is re-pointed first so that Reset acts on the newly selected page
                // rather than on the one that just ended.
                currentPage = _pages[_currentPage];
                // Resetting the page being entered makes it start from its own beginning each time
                // it comes round. The page just left is not touched here. It is reset only when
                // its turn comes again. The new page gets none of this call's elapsed time.
                currentPage.Reset();
            }
        }

        #endregion
        #region Draw

        /// <summary>
        /// Draw all elements
        /// </summary>
        public void Draw()
        {
            // Renders only the current page; calling this before Initialize throws, since the list
            // is still empty.
            _pages[_currentPage].Draw();
        }

        #endregion

        #region SetupPages

        /// <summary>
        /// Create all pages of the loading cloud
        /// </summary>
        private void SetupPages()
        {
            // Create the first page
            _pages.Add(new CloudPage());

            // Page one pairs each eTextTag with its position and font size; the
            // order of Add calls sets the order the page holds them in, not where they appear.
            _pages[0].Add(eTextTag.LoadingCloudShotgun, SHOTGUN_TEXT_POSITION, eFont.Metallic);
            // Page one gets 30 labels, page two 28 and page three 21. Pages are addressed by the
            // fixed indices 0, 1 and 2, which match the order of the _pages.Add calls only because
            // the list starts empty. A second call to Initialize would append three more pages
            // that get no labels, while pages 0 to 2 would receive every Add and Setup call a
            // second time.
            _pages[0].Add(eTextTag.LoadingCloudPlasmaRifle, PLASMA_RIFLE_TEXT_POSITION, eFont.Small);
            _pages[0].Add(eTextTag.LoadingCloudTheHydroponicsRelay, THE_HYDROPONICS_TEXT_POSITION, eFont.Labels);
            // Positions are not checked against one another for overlap, so moving a constant can
            // push its label into a neighbour, such as one at a nearby y on the same page.
            _pages[0].Add(eTextTag.LoadingCloudANobleSacrifice, A_NOBLE_SACRIFICE_TEXT_POSITION, eFont.Metallic);
            _pages[0].Add(eTextTag.LoadingCloudExtermination, EXTERMINATION_TEXT_POSITION, eFont.Labels);
            _pages[0].Add(eTextTag.LoadingCloudRavenousTideOfFoes, RAVENOUS_TIDE_TEXT_POSITION, eFont.Small);
            _pages[0].Add(eTextTag.LoadingCloudExploration, EXPLORATION_TEXT_POSITION, eFont.Small);
            // Fonts are mixed freely within a page: each page uses Metallic, Small, Labels and
            // Intermission, and no font is tied to a screen area.
            _pages[0].Add(eTextTag.LoadingCloudTheProcessingDepot, PROCESSING_DEPOT_TEXT_POSITION, eFont.Intermission);
            _pages[0].Add(eTextTag.LoadingCloudJudgment, JUDGMENT_TEXT_POSITION, eFont.Small);
            _pages[0].Add(eTextTag.LoadingCloudBetrayal, BETRAYAL_TEXT_POSITION, eFont.Small);
            _pages[0].Add(eTextTag.LoadingCloudMacropus, MACROPUS_TEXT_POSITION, eFont.Metallic);
            _pages[0].Add(eTextTag.LoadingCloudTheFireTeam, FIRE_TEAM_TEXT_POSITION, eFont.Small);
            _pages[0].Add(eTextTag.LoadingCloudTheyreAllDead, THEYRE_ALL_DEAD_TEXT_POSITION, eFont.Labels);
            _pages[0].Add(eTextTag.LoadingCloudRocketLauncher, ROCKET_LAUNCHER_TEXT_POSITION, eFont.Metallic);
            // A tag and its position constant need not share wording, as here and with the
            // hydroponics relay tag; the pairing is fixed only by these calls.
            _pages[0].Add(eTextTag.LoadingCloudPrayWeDoNotCrossPathsAgain, CROSS_PATHS_TEXT_POSITION, eFont.Intermission);
            _pages[0].Add(eTextTag.LoadingCloudGrenadeLauncher, GRENADE_LAUNCHER_TEXT_POSITION, eFont.Intermission);
            _pages[0].Add(eTextTag.LoadingCloudHeresAQuickDeath, QUICK_DEATH_TEXT_POSITION, eFont.Small);
            _pages[0].Add(eTextTag.LoadingCloudAssaultRifle, ASSAULT_RIFLE_TEXT_POSITION, eFont.Intermission);
            _pages[0].Add(eTextTag.LoadingCloudMaglevBridge, MAGLEV_BRIDGE_TEXT_POSITION, eFont.Labels);
            _pages[0].Add(eTextTag.LoadingCloudDestroyTheNests, DESTROY_NESTS_TEXT_POSITION, eFont.Small);
            _pages[0].Add(eTextTag.LoadingCloudEchinod, ECHINOD_TEXT_POSITION, eFont.Labels);
            _pages[0].Add(eTextTag.LoadingCloudPurgeTheHostileAliens, PURGE_HOSTILE_TEXT_POSITION, eFont.Intermission);
            _pages[0].Add(eTextTag.LoadingCloudPlasmaPistol, PLASMA_PISTOL_TEXT_POSITION, eFont.Metallic);
            _pages[0].Add(eTextTag.LoadingCloudGrenade, GRENADE_TEXT_POSITION, eFont.Small);
            _pages[0].Add(eTextTag.LoadingCloudWeCanFightThemOffTogether, FIGHT_OFF_TEXT_POSITION, eFont.Intermission);
            _pages[0].Add(eTextTag.LoadingCloudUrchin, URCHIN_TEXT_POSITION, eFont.Metallic);
            _pages[0].Add(eTextTag.LoadingCloudAlertCommand, ALERT_COMMAND_TEXT_POSITION, eFont.Intermission);
            _pages[0].Add(eTextTag.LoadingCloudTheRefinery, THE_REFINERY_TEXT_POSITION, eFont.Small);
            _pages[0].Add(eTextTag.LoadingCloudThankYouCommissarGoodLuck, THANK_YOU_COMMISSAR_TEXT_POSITION, eFont.Intermission);
            // On every page, Setup is called only after all of that page's Add calls, so each page
            // is complete before it is set up.
            _pages[0].Add(eTextTag.LoadingCloudSaveBeacon, SAVE_BEACON_TEXT_POSITION, eFont.Metallic);
           
            // Start the page
            _pages[0].Setup(20f);

            // Second Page
            _pages.Add(new CloudPage());

            // Page two is built the same way as page one and also receives 20f in its Setup call.
            _pages[1].Add(eTextTag.LoadingCloudCrates, CRATES_POSITION, eFont.Intermission);
            _pages[1].Add(eTextTag.LoadingCloudTheDetainmentCells, THE_DETAINMENT_CELLS_POSITION, eFont.Small);
            _pages[1].Add(eTextTag.LoadingCloudGenerators, GENERATORS_POSITION, eFont.Metallic);
            _pages[1].Add(eTextTag.LoadingCloudRostov, ROSTOV_POSITION, eFont.Labels);
            _pages[1].Add(eTextTag.LoadingCloudShuttle, SHUTTLE_POSITION, eFont.Metallic);
            _pages[1].Add(eTextTag.LoadingCloudRockyEscarpments, ROCKY_ESCARPMENTS_POSITION, eFont.Labels);
            _pages[1].Add(eTextTag.LoadingCloudResilience, RESILIENCE_POSITION, eFont.Metallic);
            _pages[1].Add(eTextTag.LoadingCloudExplosions, EXPLOSIONS_POSITION, eFont.Metallic);
            _pages[1].Add(eTextTag.LoadingCloudCombat, COMBAT_POSITION, eFont.Intermission);
            _pages[1].Add(eTextTag.LoadingCloudSquareMeters, SQUARE_METERS_POSITION, eFont.Small);
            _pages[1].Add(eTextTag.LoadingCloudFuelCells, FUEL_CELLS_POSITION, eFont.Metallic);
            _pages[1].Add(eTextTag.LoadingCloudSniperRifle, SNIPER_RIFLE_POSITION, eFont.Small);
            _pages[1].Add(eTextTag.LoadingCloudTheDam, THE_DAM_POSITION, eFont.Small);
            _pages[1].Add(eTextTag.LoadingCloudGestationNests, GESTATION_NESTS_POSITION, eFont.Labels);
            _pages[1].Add(eTextTag.LoadingCloudManufacturingWorks, MANUFACTURING_WORKS_POSITION, eFont.Metallic);
            _pages[1].Add(eTextTag.LoadingCloudForemanRomanov, FOREMAN_ROMANOV_POSITION, eFont.Metallic);
            _pages[1].Add(eTextTag.LoadingCloudTheMarshland, THE_MARSHLAND_POSITION, eFont.Intermission);
            _pages[1].Add(eTextTag.LoadingCloudTheBrokenBridges, THE_BROKEN_BRIDGES_POSITION, eFont.Intermission);
            _pages[1].Add(eTextTag.LoadingCloudEcology, ECOLOGY_POSITION, eFont.Small);
            _pages[1].Add(eTextTag.LoadingCloudTheBarracksMassacre, THE_BARRACKS_MASSACRE_POSITION, eFont.Labels);
            _pages[1].Add(eTextTag.LoadingCloudWeaponOfChoice, WEAPON_OF_CHOICE_POSITION, eFont.Small);
            _pages[1].Add(eTextTag.LoadingCloudTissueRegeneration, TISSUE_REGENERATION_POSITION, eFont.Metallic);
            _pages[1].Add(eTextTag.LoadingCloudSubterraneanAcceleratorValve, SUBTERRANEAN_ACCELERATOR_VALVE_POSITION, eFont.Small);
            _pages[1].Add(eTextTag.LoadingCloudIntoTheDeepBlueYonder, INTO_THE_DEEP_BLUE_YONDER_POSITION, eFont.Labels);
            _pages[1].Add(eTextTag.LoadingCloudAFailureToCommunicate, A_FAILURE_TO_COMMUNICATE_POSITION, eFont.Small);
            _pages[1].Add(eTextTag.LoadingCloudDeadWorkmen, DEAD_WORKMEN_POSITION, eFont.Intermission);
            _pages[1].Add(eTextTag.LoadingCloudHowManyMacropaiPutDown, HOW_MANY_MACROPAI_PUT_DOWN_POSITION, eFont.Intermission);
            _pages[1].Add(eTextTag.LoadingCloudAboutTimeMilitaryShowedUp, ABOUT_TIME_MILITARY_SHOWED_UP_POSITION, eFont.Small);

            // Start the page
            _pages[1].Setup(20f);

            // Thrid Page
            _pages.Add(new CloudPage());

            // Page three holds 21 labels, fewer than either of the other pages.
            _pages[2].Add(eTextTag.LoadingCloudFear, FEAR_POSITION, eFont.Small);
            _pages[2].Add(eTextTag.LoadingCloudAtmosphericDisturbance, ATMOSPHERIC_DISTURBANCE_POSITION, eFont.Intermission);
            _pages[2].Add(eTextTag.LoadingCloudUnsanctionedMurder, UNSANCTIONED_MURDER_POSITION, eFont.Labels);
            _pages[2].Add(eTextTag.LoadingCloudArchipelago, ARCHIPELAGO_POSITION, eFont.Metallic);
            _pages[2].Add(eTextTag.LoadingCloudCanyons, CANYONS_POSITION, eFont.Labels);
            _pages[2].Add(eTextTag.LoadingCloudSergeantMuratov, SERGEANT_MURATOV_POSITION, eFont.Small);
            _pages[2].Add(eTextTag.LoadingCloudFetidSpores, FETID_SPORES_POSITION, eFont.Metallic);
            _pages[2].Add(eTextTag.LoadingCloudTheEstuary, THE_ESTUARY_POSITION, eFont.Intermission);
            _pages[2].Add(eTextTag.LoadingCloudTheCommunicationsArray, THE_COMMUNICATIONS_ARRAY_POSITION, eFont.Small);
            _pages[2].Add(eTextTag.LoadingCloudSelfPublishing, SELF_PUBLISHING_POSITION, eFont.Metallic);
            _pages[2].Add(eTextTag.LoadingCloudIndependentDevelopers, INDEPENDENT_DEVELOPERS_POSITION, eFont.Intermission);
            _pages[2].Add(eTextTag.LoadingCloudOverhangingGantries, OVERHANGING_GANTRIES_POSITION, eFont.Small);
            _pages[2].Add(eTextTag.LoadingCloudAlluviumReefs, ALLUVIUM_REEFS_POSITION, eFont.Metallic);
            _pages[2].Add(eTextTag.LoadingCloudShuttleDocks, SHUTTLE_DOCKS_POSITION, eFont.Labels);
            _pages[2].Add(eTextTag.LoadingCloudKickFasterThanReloading, KICK_FASTER_THAN_RELOADING_POSITION, eFont.Intermission);
            _pages[2].Add(eTextTag.LoadingCloudWadedOutIntoSwamp, WADED_OUT_INTO_SWAMP_POSITION, eFont.Small);
            _pages[2].Add(eTextTag.LoadingCloudtTakenWeaponsFromArmory, TAKEN_WEAPONS_FROM_ARMORY_POSITION, eFont.Intermission);
            _pages[2].Add(eTextTag.LoadingCloudBaseOverrun, BASE_OVERRUN_POSITION, eFont.Labels);
            _pages[2].Add(eTextTag.LoadingCloudFinishThemQuickly, FINISH_THEM_QUICKLY_POSITION, eFont.Intermission);
            _pages[2].Add(eTextTag.LoadingCloudTorrentialVapour, TORRENTIAL_VAPOUR_POSITION, eFont.Metallic);
            _pages[2].Add(eTextTag.LoadingCloudSandStorms, SAND_STORMS_POSITION, eFont.Small);

            // With the durations in the class summary, one full cycle takes 20 + 20 + 15 = 55
            // seconds of time fed through Update, since only the page on show gathers time.
            _pages[2].Setup(15f);
        }

        #endregion
    }
}
