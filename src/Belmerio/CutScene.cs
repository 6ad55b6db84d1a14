/*
 * Plays a cutscene as an ordered run of display boxes. PopulateAndInitialize builds one box for
 * each entry in the five content dictionaries, indexes the boxes by key, checks them against the
 * _boxNames play order, and rewinds to the start. _boxNames acts as the cursor:
 * GetCurrentDisplayBox maps its current name to a box, and only that box is updated, while slide
 * boxes passed on the way stay in _slideBoxes and are drawn behind it. Progress is driven by
 * events: once RegisterForDisplayBoxEvents has run, a Continue event moves the cursor, and passing
 * the last name stops the cutscene and returns gameplay to the run-and-gun submode.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Belmerio.Core;
using Belmerio.GUI;
using Belmerio.GUI.DisplayBoxes;
using Belmerio.Gameplay;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Belmerio
{
    public class CutScene
    {
        public eMusicType MusicType { get; set; }

        /// <summary>
        /// Content for each kind of box, keyed by box name. Populate enumerates all five
        /// dictionaries, so none may be null. Keys must also be unique across all five, because
        /// every key goes into the single _displayBoxes dictionary, whose Add throws on a repeat.
        /// </summary>
        public Dictionary<string, IntermissionBoxContent> IntermissionBoxContents { get; set; }
        public Dictionary<string, DialogBoxContent> DialogBoxContents { get; set; }
        public Dictionary<string, MenuBoxContent> MenuBoxContents { get; set; }
        public Dictionary<string, NarrativeBoxContent> NarrativeBoxContents { get; set; }
        public Dictionary<string, SlideBoxContent> SlideBoxContents { get; set; }

        /// <summary>
        /// Play order of the scene, by box name, whose current position selects the active box.
        /// Every name must be a key of the content dictionaries, and the count must equal the
        /// number of boxes built, or PopulateAndInitialize throws.
        /// </summary>
        public SmartList<string> _boxNames = new SmartList<string>();
        /// <summary>
        /// Every box built, keyed by name. Populate is the only place that adds entries, and
        /// nothing clears it, so a second PopulateAndInitialize call would throw on the first key
        /// it adds again.
        /// </summary>
        private readonly Dictionary<string, DisplayBox> _displayBoxes = new Dictionary<string, DisplayBox>(INITIAL_DISPLAY_BOX_GROUP_SIZE);
        /// <summary>
        /// Slide boxes reached so far that are still showing. They are drawn beneath the current
        /// box until a box named by their RemoveOn becomes current.
        /// </summary>
        private readonly Dictionary<string, SlideBox> _slideBoxes = new Dictionary<string, SlideBox>(INITIAL_DISPLAY_BOX_GROUP_SIZE);
        private readonly CinematicEventArgs _cinematicEventArgs = new CinematicEventArgs();

        public bool HasBeenInitialized { get; private set; }

        /// <summary>
        /// Only a starting capacity; the list and dictionaries grow past 30 entries when needed.
        /// </summary>
        private const int INITIAL_DISPLAY_BOX_GROUP_SIZE = 30;


        public void PopulateAndInitialize(Game game, string filename)
        {
            HasBeenInitialized = true;

            var foundDisplayBoxNames = new List<string>(INITIAL_DISPLAY_BOX_GROUP_SIZE);

            // Create intermission boxes
            var IntermissionBoxes = new List<IntermissionBox>();
            // Boxes are built in a fixed order of kinds, so foundDisplayBoxNames follows that
            // order, not the play order.
            Populate(foundDisplayBoxNames, IntermissionBoxes, IntermissionBoxContents);

            // Initialize each intermission box
            int IntermissionCount = 0;
            foreach (var intermissionBox in IntermissionBoxes)
            {
                // ElementAt(n) walks the dictionary again on each call. It still matches the nth
                // box, because Populate enumerated the same unchanged dictionary in the same
                // order.
                intermissionBox.Initialize(
                    IntermissionBoxContents.ElementAt(IntermissionCount).Value,
                    game
                    );
                ++IntermissionCount;
            }


            // Create menu boxes
            var menuBoxes = new List<MenuBox>();
            // Menus are built before dialogs because isBuyMenu, gathered in this loop, must be
            // known when the dialogs are set up.
            Populate(foundDisplayBoxNames, menuBoxes, MenuBoxContents);

            // Initialize each menu box
            bool isBuyMenu = false;
            int menuBoxCount = 0;
            foreach (var menuBox in menuBoxes)
            {
                menuBox.Initialize(
                    MenuBoxContents.ElementAt(menuBoxCount).Value,
                    game
                    );
                // The flag becomes true if any menu content has a buy button. For example, menus
                // with false, true and false give true, and that single flag is passed to every
                // dialog box.
                isBuyMenu |= MenuBoxContents.ElementAt(menuBoxCount).Value.HasBuyButton;
                ++menuBoxCount;
            }


            // Create dialog boxes
            var dialogBoxes = new List<DialogBox>();
            Populate(foundDisplayBoxNames, dialogBoxes, DialogBoxContents);

            // Initialize each dialog box
            int dialogBoxCount = 0;
            int finalIndex = dialogBoxes.Count - 1;
            foreach (var dialogBox in dialogBoxes)
            {
                // The last dialog box ends the conversation only when the scene has no menu boxes;
                // with one or more menus, every dialog gets the normal setup. With three dialogs
                // and no menus, index 2 takes the end-of-conversation branch.
                if (menuBoxes.Count == 0 && dialogBoxCount == finalIndex)
                {
                    dialogBox.SetupAsEndOfConversation(
                        DialogBoxContents.ElementAt(dialogBoxCount).Value,
                        game,
                        isBuyMenu 
                        );
                }
                else
                {
                    dialogBox.Setup(
                        DialogBoxContents.ElementAt(dialogBoxCount).Value,
                        game,
                        isBuyMenu
                        );
                }
                ++dialogBoxCount;
            }


            // Create narrative boxes
            var narrativeBoxes = new List<NarrativeBox>();
            Populate(foundDisplayBoxNames, narrativeBoxes, NarrativeBoxContents);

            // Initialize each narrative box
            int narrativeBoxCount = 0;
            foreach (var narrativeBox in narrativeBoxes)
            {
                narrativeBox.Initialize(
                    NarrativeBoxContents.ElementAt(narrativeBoxCount).Value,
                    game
                    );
                ++narrativeBoxCount;
            }


            // Create slide boxes
            var slideBoxes = new List<SlideBox>();
            Populate(foundDisplayBoxNames, slideBoxes, SlideBoxContents);

            // Initialize each slide box
            int slideBoxCount = 0;
            foreach (var slideBox in slideBoxes)
            {
                slideBox.Initialize(
                    SlideBoxContents.ElementAt(slideBoxCount).Value,
                    game
                    );
                ++slideBoxCount;
            }


            // Check that the files are set up correctly
            foreach (var boxName in _boxNames)
            {
                // Each name in the play order must be a built box; filename is used only to label
                // the error.
                if (!foundDisplayBoxNames.Contains(boxName))
                {
                    throw new InvalidOperationException(String.Format(
                        "(" + filename + ") - Could not find a DisplayBox descendant named '" + boxName + "' !"
                        ));
                }
            }

            // Catches the opposite case: boxes that no name refers to, or a name listed twice. For
            // example, four boxes with three listed names fail here, even though each listed name
            // exists.
            if (_displayBoxes.Count != _boxNames.Count)
            {
                throw new InvalidOperationException(String.Format(
                    "(" + filename + ") - There are " + _displayBoxes.Count + " DisplayBox descendants but " + 
                    _boxNames.Count + " boxes are named in the BoxName list!"
                    ));
            }

            // Rewinding after the build puts the cursor on the first name, so the scene is ready
            // to play straight away.
            GoToStart();
        }


        /// <summary>
        /// Rewinds the scene: resets every box, moves the cursor to the first name, drops all slide
        /// layers, then collects and skips past any slide boxes at the front before fading display
        /// box opacity in.
        /// </summary>
        public void GoToStart()
        {
            ResetDisplayBoxes();

            _boxNames.GoToStart();
            // Clearing has to come before CheckForSlideBox, which uses Add and would throw if a
            // slide box of the same name were still held from an earlier run.
            _slideBoxes.Clear();
            CheckForSlideBox();

            GUIHelper.FadeInDisplayBoxOpacity();
        }


        public void ResetDisplayBoxes()
        {
            foreach (var displayBox in _displayBoxes.Values)
            {
                displayBox.Reset();
            }
        }


        public void Update(Game game, float timeElapsed)
        {
            // Only the current box advances; slide boxes kept as background are drawn but not
            // updated.
            GetCurrentDisplayBox().Update(timeElapsed);
        }


        public void DrawSprites(SpriteBatch spriteBatch)
        {
            // Slide boxes are drawn first so that the current box appears over them; DrawGUI keeps
            // the same order.
            foreach (var slideBox in _slideBoxes.Values)
            {
                slideBox.DrawSprites(spriteBatch);
            }

            GetCurrentDisplayBox().DrawSprites(spriteBatch);
        }


        public void DrawGUI(IGUI_LightManagerInterface guiLightManager)
        {
            foreach (var slideBox in _slideBoxes.Values)
            {
                slideBox.DrawGUI(guiLightManager);
            }
            
            GetCurrentDisplayBox().DrawGUI(guiLightManager);
        }


        public void RegisterForDisplayBoxEvents()
        {
            // Subscribes OnEvents to the DisplayBoxEvents handler list. Until
            // UnregisterForDisplayBoxEvents runs, every posted display box event drives this
            // cutscene.
            DisplayBoxEvents.Handlers += OnEvents;
        }


        public void UnregisterForDisplayBoxEvents()
        {
            DisplayBoxEvents.Handlers -= OnEvents;
        }

        /// <summary>
        /// Creates one empty TBox per key and adds it to _displayBoxes, to the found-name list and
        /// to boxes, in the key order of tBoxContents. Callers rely on that order to pair each box
        /// with its content by index.
        /// </summary>
        private void Populate<TBox, TBoxContent>(List<string> foundDisplayBoxNames, List<TBox> boxes, Dictionary<string, TBoxContent> tBoxContents) where TBox : DisplayBox, new()
        {
            foreach (var key in tBoxContents.Keys)
            {
                TBox outBox = new TBox();
                _displayBoxes.Add(key, outBox);
                foundDisplayBoxNames.Add(key);
                boxes.Add(outBox);
            }
        }


        /// <summary>
        /// Steps the cursor back one name. If the box being left is a slide box, it is first
        /// removed from the showing layers, so moving forward again can add it without a duplicate
        /// key.
        /// </summary>
        private void GoToPreviousDisplayBox()
        {
            var currentBox = GetCurrentDisplayBox();
            if (currentBox.GetType() == typeof(SlideBox))
            {
                var name = _boxNames.GetCurrent();
                _slideBoxes.Remove(name);
            }
            _boxNames.GoToPrevious();
        }


        private void OnEvents(Object sender, DisplayBoxEventArgs eventArgs)
        {
            switch (eventArgs.EventType)
            {
                case eDisplayBoxEventType.Continue:
                {
                    // GoToNext returning false means there was no next name, so the scene is over.
                    bool isLast = !_boxNames.GoToNext();

                    if (isLast)
                    {
                        _cinematicEventArgs.Setup(eCinematicEventType.StopCutscene);
                        CinematicEvents.Post(this, _cinematicEventArgs);

                        GameplayContext.SwitchToSubmode(eSubmode.RunAndGun);
                    }
                    else
                    {
                        // On reaching a new box, slide boxes are collected and skipped first, and
                        // then any showing slide whose RemoveOn names the new current box is
                        // dropped.
                        CheckForSlideBox();
                        UpdateSlideBoxesVisibility();
                    }
                    break;
                }

                // Closing a menu leaves the cutscene at once, without moving the cursor or posting
                // StopCutscene.
                case eDisplayBoxEventType.MenuBoxClose:
                {
                    GameplayContext.SwitchToSubmode(eSubmode.RunAndGun);
                    break;
                }
            }
        }


        private void CheckForSlideBox()
        {
            var currentBox = GetCurrentDisplayBox();
            // This is an exact type check, so a class derived from SlideBox would not be collected
            // here.
            if (currentBox.GetType() == typeof(SlideBox))
            {
                var name = _boxNames.GetCurrent();
                // Adding the box keeps it showing behind later boxes. The Continue below then
                // moves past it and re-enters this method through OnEvents, so a run of
                // consecutive slide boxes is gathered until another kind of box is current or the
                // scene ends.
                _slideBoxes.Add(name, (SlideBox)currentBox);

                // this is not an actual display box event!
                OnEvents(this, new DisplayBoxEventArgs(eDisplayBoxEventType.Continue));
            }
        }

        private void UpdateSlideBoxesVisibility()
        {
            string currentName = _boxNames.GetCurrent();
            // Matches are gathered first and removed in a second loop, because removing entries
            // from _slideBoxes while enumerating it would throw.
            var namesToRemove = new List<string>();

            foreach (var slideBox in _slideBoxes)
            {
                // The comparison ignores case under the current culture: a RemoveOn of "Dialog3"
                // hides the slide when the current name is "dialog3".
                if (String.Compare(slideBox.Value.RemoveOn, currentName, StringComparison.CurrentCultureIgnoreCase) == 0)
                {
                    namesToRemove.Add(slideBox.Key);
                }
            }

            foreach (var name in namesToRemove)
            {
                _slideBoxes.Remove(name);
            }
        }


        private DisplayBox GetCurrentDisplayBox()
        {
            string name = _boxNames.GetCurrent();
            // The indexer throws KeyNotFoundException for an unknown name; the checks in
            // PopulateAndInitialize ensure every listed name has a box.
            return _displayBoxes[name];
        }

    }
}
