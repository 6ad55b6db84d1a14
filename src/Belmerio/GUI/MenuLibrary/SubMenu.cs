using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Belmerio.Core;
using Belmerio.Engine.Graphics;

namespace Belmerio.GUI.MenuLibrary
{
	/// <summary>
	/// A specialized menu item that contains nested MenuItems
	/// </summary>
	public class SubMenu : BaseMenuItem
	{
		public int StartingSelection;
		public int CurrentSelection;

		protected const float INITIAL_PRESS_TIME = 0.5f;
		protected const float REPEAT_PRESS_TIME = 0.25f;
		protected const float DEFAULT_WIDTH = 532f;
		protected const float SUBMENU_HEADER_SPACING = 5f;
		protected const float SUBMENU_FOOTER_SPACING = 20f;
		protected const float SUBMENU_DEFAULT_INDENT = 0f;
		protected const float SUBMENU_DEFAULT_PUSH = 28.0f + 8f;

		/// <summary>
		/// Static, so every SubMenu instance adds to and reads the same offset; Reset on any menu
		/// zeroes it for all.
		/// </summary>
		protected static readonly Vector2CriticalDamper _theRootOffsetDamper = new Vector2CriticalDamper(Vector2.Zero, 0.075f);

		protected readonly Color MENU_BACKGROUND_COLOR = Color.White;
		protected readonly Color SUBMENU_BACKGROUND_COLOR = new Color(128, 128, 128, 128);
		protected readonly Color SELECTION_COLOR = new Color(255, 0, 0, 200);

		protected Transition _transition = new Transition();

		private readonly Dictionary<eMenuEventType, double> _menuEventToPressTime = new Dictionary<eMenuEventType, double>();

		protected MenuItemCollection _menuItems;

		private float _lastHeight;

        public BaseMenuItem Selected
        {
            get { return _menuItems[CurrentSelection]; }
        }

		public override string Prefix
		{
			get { return ""; }
		}

		public override string Postfix
		{
			get { return ""; }
		}

		public float FrameWidth { get; set; }

		/// <summary>
		/// Gets a value indicating whether this SubMenu is expanded.
		/// </summary>
		/// <value><c>true</c> if expanded; otherwise, <c>false</c>.</value>
		public virtual bool Expanded
		{
			get
			{
				// True once the children's drawn extent reaches past this item's own header
				// height, so the menu still counts as expanded while the outro animation collapses
				// it.
				bool isStable = _lastHeight > DesiredSize.Y;
				bool isShowing = (_transition.Direction == eTransitionDirection.Intro);
				bool isAnimating = _transition.Amount < 0.99f;

				// Expanded only while the transition is below 0.99, and only when the children
				// extend past the header or the intro is playing.
				return ((isStable || isShowing) ? isAnimating : false);
			}
		}

		public override float DrawHeight
		{
			get
			{
				if (Expanded)
				{
					return _lastHeight;
				}

				return base.DrawHeight;
			}
		}

		protected virtual bool ShouldDrawGlow
		{
			get { return Expanded && _transition.Direction != eTransitionDirection.Outro && CanDrawGlow; }
		}

		public bool CanDrawGlow { get; set; }

		public float SubMenuIndent { get; set; }

		public float SubMenuPush { get; set; }

		public bool Exitable { get; set; }

		/// <summary>
		/// Initializes a new instance of the <see cref="SubMenu"/> class.
		/// </summary>
		public SubMenu()
		{
			_menuItems = new MenuItemCollection(this);
			FrameWidth = DEFAULT_WIDTH;
			SubMenuIndent = SUBMENU_DEFAULT_INDENT;
			SubMenuPush = SUBMENU_DEFAULT_PUSH;
			CanDrawGlow = true;
			_font = eFont.Metallic;
			Exitable = true;
		}

		public void Initialize(Game game)
		{
		}

		public override void Read(ContentReader contentReader)
		{
			base.Read(contentReader);
			List<BaseMenuItem> menuItems = contentReader.ReadObject<List<BaseMenuItem>>();
			BaseMenuItem.CopyListToSpecializedCollection<MenuItemCollection, BaseMenuItem>(_menuItems, menuItems);
		}

		#region Accessors

		/// <summary>
		/// Sets the spinner of the specified item to specified value.
		/// </summary>
		/// <param name="text">The text.</param>
		/// <param name="value">if set to <c>true</c> [value].</param>
		public void SetSpinner(string text, bool value)
		{
			foreach (BaseMenuItem menuItem in this._menuItems)
			{
				if (menuItem.GetType() == typeof(MenuSpinner))
				{
					if (menuItem.Text.ToString() == text)
					{
						MenuSpinner spinner = (MenuSpinner)menuItem;
						spinner.Selection = value ? 1 : 0;
						break;
					}
				}
			}
		}

		/// <summary>
		/// Sets the spinner of the specified item to specified value.
		/// </summary>
		/// <param name="text">The text.</param>
		/// <param name="value">The selection index.</param>
		public void SetSpinner(string text, int value)
		{
			foreach (BaseMenuItem menuItem in this._menuItems)
			{
				if (menuItem.GetType() == typeof(MenuSpinner))
				{
					if (menuItem.Text.ToString() == text)
					{
						MenuSpinner spinner = (MenuSpinner)menuItem;
						spinner.Selection = value;
						break;
					}
				}
			}
		}

		/// <summary>
		/// Sets the slider of the specified item to specified value.
		/// </summary>
		/// <param name="text">The text.</param>
		/// <param name="value">The selection index.</param>
		public void SetSlider(string text, int value)
		{
			foreach (BaseMenuItem menuItem in this._menuItems)
			{
				if (menuItem.GetType() == typeof(MenuSlider))
				{
					if (menuItem.Text.ToString() == text)
					{
						MenuSlider slider = (MenuSlider)menuItem;
						slider.Selection = value;
						break;
					}
				}
			}
		}

		/// <summary>
		/// Gets a submenu if the submenu with specified text value exists otherwise null
		/// </summary>
		/// <param name="text">The text to search for</param>
		/// <returns>SubMenu.</returns>
		public SubMenu GetSubmenu(string text)
		{
			BaseMenuItem item = GetMenuItem(text);
			if (item != null)
			{
				if (item.GetType() == typeof(SubMenu))
				{
					return (SubMenu)item;
				}
			}
			return null;
		}

		/// <summary>
		/// Gets the menu item in this submenu that has the specified text
		/// </summary>
		/// <param name="text">The text.</param>
		/// <returns>BaseMenuItem.</returns>
		public BaseMenuItem GetMenuItem(string text)
		{
			foreach (BaseMenuItem item in _menuItems)
			{
				if (text == item.Text.ToString())
				{
					return item;
				}
			}
			return null;
		}

		#endregion

		#region Implementation of BaseMenuItem Members

		public override void DrawFrame(Vector2 positionOffset, GUI_SpriteSheetBatch spriteBatch, Rectangle glyphRectangle)
		{
			if (Expanded)
			{
				for (int i = 0; i < _menuItems.Count; i++)			
				{
					_menuItems[i].DrawFrame(positionOffset, spriteBatch, glyphRectangle);

					if (_menuItems[i].GetType() == typeof(SubMenu))
					{
						SubMenu subMenu = (SubMenu)_menuItems[i];
						if (subMenu.Expanded)
						{
							// Siblings after an expanded child submenu are not drawn, so they do
							// not overlap its open items.
							break;
						}
					}
				}


			}

			if (!IsRootMenu())
			{
				base.DrawFrame(positionOffset, spriteBatch, glyphRectangle);
			}
		}

        public override void DrawText(Vector2 positionOffset)
        {
            bool expanded = Expanded && _transition.Direction != eTransitionDirection.Outro;
            if (expanded)
            {
                for (int i = 0; i < _menuItems.Count; i++)
                {
                    _menuItems[i].DrawText(positionOffset);

                    if (_menuItems[i].GetType() == typeof(SubMenu))
                    {
                        SubMenu subMenu = (SubMenu)_menuItems[i];
                        if (subMenu.Expanded)
                        {
                            break;
                        }
                    }
                }
            }

            if (!IsRootMenu())
            {
                base.DrawText(positionOffset);
            }
        }

        public override MenuEventArgs HandleEvent(eMenuEventType type, out bool handled)
		{
			handled = false;

			//Redirect 
			if (CanHandleEvent())
			{
				// Input goes to the selected child first, so the deepest open menu consumes it
				// before this level moves its own selection.
				MenuEventArgs selectedItemResult = Selected.HandleEvent(type, out handled);

				//Was there something for us to do, or should we just re-post the event
				if (handled)
				{
					if (selectedItemResult != null)
					{
						//HUD Item selected, fire it off
						this.FireEvent(CurrentSelection, selectedItemResult);
					}
					return null;
				}					
			}

			switch(type)
			{
				case eMenuEventType.Up:
				{
					if (!CanHandleEvent())
					{
						return null;
					}
					// Items are laid out top to bottom, so Up moves to the previous index and Down
					// to the next; AdjustSelection wraps at either end.
					AdjustSelection(-1);
					handled = true;
					return null;
				}
				case eMenuEventType.Down:
				{
					if (!CanHandleEvent())
					{
						return null;
					}
					AdjustSelection(1);
					handled = true;
					return null;
				}
				case eMenuEventType.Press:
				{
					if (!CanHandleEvent())
					{
						this.Expand();
					}

					MenuEvents.Post(this, new MenuEventArgs(eMenuEventType.Expand, ExpandSound));
					handled = true;
					return null;
				}
				case eMenuEventType.Cancel:
				{
					// A root menu marked not Exitable ignores hide requests.
					if (!Exitable && IsRootMenu())
					{
						return null;
					}

					if (!CanHandleEvent())
					{
						return null;
					}
					// The request is passed up to the parent only when the transition is nearly
					// closed or still opening, so the cancel reaches the next level out.
					if (_transition.Amount < 0.05f || _transition.Direction == eTransitionDirection.Intro)
					{
						if (Parent != null)
						{
							MenuEvents.Post(this, new MenuEventArgs(eMenuEventType.Cancel, CancelSound));
						}
					}
					this.Minimize();
					handled = true;
					return null;	
				}

				default:
					return base.HandleEvent(type, out handled);
			}			
		}

		public override BaseMenuItem GetSelectedMenuItem(bool selected)
		{
            if (!(Expanded && _transition.Direction != eTransitionDirection.Outro))
            {
                return base.GetSelectedMenuItem(selected);
            }

			for (int i = 0; i < this._menuItems.Count; i++)
			{
				// Only the item at CurrentSelection is told it is selected, and no item is during
				// the outro.
				bool currItemSelected = (this.CurrentSelection == i) && !(this._transition.Direction == eTransitionDirection.Outro);
				BaseMenuItem item = this._menuItems[i].GetSelectedMenuItem(currItemSelected);
				if (item != null)
				{
					return item;
				}
			}
			return null;
		}

		public override void Update(float timeElapsed, IGUI_LightInterface dynamicLight)
		{
			base.Update(timeElapsed, dynamicLight);

			Vector2 position = this.DesiredPosition;

			if (ShouldOffsetPosition())
			{
				// Children start below this item's own header line.
				position.Y += DesiredSize.Y;
			}
			float lastY = position.Y;

            if (Expanded)
            {
                for (int i = 0; i < this._menuItems.Count; i++)
                {
                    BaseMenuItem currItem = this._menuItems[i];

                    if (this._transition.Direction != eTransitionDirection.Outro)
                    {
                        this.SetMenuItemDesiredPosition(position, currItem);

                        if (this._menuItems[CurrentSelection] == currItem)
                        {
                            PositionDynmicLight(dynamicLight, currItem.DesiredPosition);
                        }

                        position.Y += currItem.DrawHeight;
                    }
                    else
                    {
                        // During the outro every child is sent back to this item's position so the
                        // list collapses into it.
                        currItem.DesiredPosition = this.DesiredPosition;
                    }

                    float currHeight = currItem.CurrentPosition.Y + currItem.DrawHeight;
                    if (currHeight > lastY)
                    {
                        lastY = currHeight;
                    }

                    currItem.Update(timeElapsed, dynamicLight);
                }
            }

			// Height covered by the lowest child's current (animated) bottom edge, measured from
			// this menu's own top. For example, DesiredPosition.Y 100 and a lowest child bottom at
			// 340 give 240; DrawHeight returns this while Expanded.
			this._lastHeight = lastY - DesiredPosition.Y;
			this._transition.Update(timeElapsed);
		}

		#endregion

        private static void PositionDynmicLight(IGUI_LightInterface dynamicLight, Vector2 position)
        {
            // Converts GUIDimensions (1280x720) screen pixels to the -1..1 range. For example, x 960
            // gives 0.5; y is negated after conversion.
            float x = 2f * ((position.X / (float)GUIDimensions.WIDTH) - 0.5f);
            float y = 2f * ((position.Y / (float)GUIDimensions.HEIGHT) - 0.5f);
            dynamicLight.PositionAndRange = new Vector4(x, -y, 0.5f, TEXT_OUTLINE_COLOR_SMOOTH_TIME);
        }

		private void SetMenuItemDesiredPosition(Vector2 position, BaseMenuItem item)
		{
			position.X += SubMenuIndent;
			// The selected item is pushed right by SubMenuPush, which is 36 by default.
			if (_menuItems[CurrentSelection] == item)
			{
				position.X += SubMenuPush;
			}
			item.DesiredPosition = position;
		}

		/// <summary>
		/// Resets this menu so that all transitions are in their start position
		/// </summary>
		public void Reset()
		{
			// Children are reset first, because the shared root offset is cleared only at the end.
			foreach(var menuItem in _menuItems)
			{
				if (menuItem.GetType() == typeof(SubMenu))
				{
					((SubMenu)menuItem).Reset();
				}
			}

			_transition.Reset();

			//Position damper to no-offset
			CurrentPosition = DesiredPosition;

			//Pass on info to all menu items
			foreach(var menuItem in _menuItems)
			{
				menuItem.CurrentPosition = this.DesiredPosition;
				menuItem.DesiredPosition = this.DesiredPosition;
			}

			//Set root offset back to starting value
			_theRootOffsetDamper.CurrentValue = Vector2.Zero;
			_theRootOffsetDamper.TargetValue = Vector2.Zero;
		}

		/// <summary>
		/// Shows this submenu
		/// </summary>
		public virtual void Show()
		{
			if (!Expanded)
			{
				Expand();
			}
		}

		/// <summary>
		/// Hides this submenu
		/// </summary>
		public virtual void Hide()
		{
			Minimize();
		}

		#region Helpers

		protected virtual bool ShouldOffsetPosition()
		{
			return true;
		}

		/// <summary>
		/// Determines whether this instance is the root menu.
		/// </summary>
		/// <returns></returns>
		public bool IsRootMenu()
		{
			return (this.Parent == null);
		}

		protected void CheckAndFireEvent(eInput input, eMenuEventType eventType, float timeElapsed)
		{
			bool handled;

			// Each event type has its own countdown, which starts at the initial delay.
			if (!_menuEventToPressTime.ContainsKey(eventType))
			{
				_menuEventToPressTime[eventType] = INITIAL_PRESS_TIME;
			}

			//Fancy effect where it moves up and down quickly while holding button
			if (GlobalAccess.TheInputManager.WasReleasedThenPressedDown(input))
			{
				HandleEvent(eventType, out handled);
				// A fresh press fires once and restarts the 0.5 s delay before auto-repeat.
				_menuEventToPressTime[eventType] = INITIAL_PRESS_TIME;
			}
			else if (GlobalAccess.TheInputManager.GetPressedDownState(input) && input != eInput.MouseClick0)
			{
				//Counts down to check if time to move
				_menuEventToPressTime[eventType] = _menuEventToPressTime[eventType] - timeElapsed;
				if (_menuEventToPressTime[eventType] < 0)
				{
					HandleEvent(eventType, out handled);
					// Adding the repeat interval to the negative remainder keeps the repeat rate
					// steady across uneven frame times. For example, -0.02 + 0.25 gives 0.23.
					_menuEventToPressTime[eventType] = _menuEventToPressTime[eventType] + REPEAT_PRESS_TIME;
				}
			}
		}

		protected void Expand()
		{
			this._transition.Show();

			// Each time the menu opens, the selection returns to StartingSelection.
			CurrentSelection = StartingSelection;

			foreach (BaseMenuItem item in _menuItems)
			{
				item.CurrentPosition = this.DesiredPosition;
				item.CurrentSize = this.DesiredSize;
			}

			//Store the item position
			Vector2 itemPositionDiff = new Vector2(0.0f, 0.0f);

			if (this.Parent != null)
			{
				// Raises the shared root offset by one header height per item above this one in
				// the parent, so the opened submenu slides toward the top. For example, parent
				// selection 3 with height 60 adds -180.
				itemPositionDiff.Y += -(this.Parent.CurrentSelection * DesiredSize.Y);
			}

			_theRootOffsetDamper.TargetValue += itemPositionDiff;
		}

		protected void SetAsExpanded()
		{
			//Set the start position
			Vector2 position = this.DesiredPosition;

			//Go through and reposition
			foreach (BaseMenuItem item in _menuItems)
			{
				SetMenuItemDesiredPosition(position, item);

				item.CurrentPosition = item.DesiredPosition;
				position.Y += item.DrawHeight;
                item.CurrentSize = this.DesiredSize;
			}
		}

		protected void Minimize()
		{
			this._transition.Hide();

			foreach (BaseMenuItem item in _menuItems)
			{
				item.DesiredPosition = this.DesiredPosition;
			}

			//Move so the selected item  is at the top of the list
			//and then set it to where it is supposed to finish
			Vector2 itemPositionDiff = new Vector2(0.0f, 0.0f);

			if (this.Parent != null)
			{
				// Exactly cancels the shift added by Expand for the same parent selection. Both
				// must read the same CurrentSelection and DesiredSize, or the root offset drifts.
				itemPositionDiff.Y += (this.Parent.CurrentSelection * DesiredSize.Y);
			}

			_theRootOffsetDamper.TargetValue += itemPositionDiff;
		}

		protected void FireEvent(object sender, MenuEventArgs args)
		{
			// Empty args do nothing; any other Arg must be the name of an eMenuEventType, and that
			// event is re-posted with the same cue.
			if (!args.Arg.Equals(""))
			{
				eMenuEventType type = Enum<eMenuEventType>.Parse(args.Arg);
				MenuEvents.Post(this, new MenuEventArgs(type, args.Cue));
			}
		}

		/// <summary>
		/// Adjusts the selection.
		/// </summary>
		/// <param name="selection">The selection.</param>
		private void AdjustSelection(int selection)
		{
			//Adjust selection
			int origSelection = this.CurrentSelection;
			this.CurrentSelection += selection;
			// Wraps around: moving below 0 goes to the last item and moving past the end goes to
			// 0. With one item the index stays put, so the invalid sound plays.
			if (this.CurrentSelection < 0)
			{
				this.CurrentSelection = this._menuItems.Count - 1;
			}
			else if (this.CurrentSelection >= this._menuItems.Count)
			{
				this.CurrentSelection = 0;
			}

			if (origSelection != CurrentSelection)
			{
				MenuEvents.Post(this, new MenuEventArgs(eMenuEventType.Navigate, SlideSound));
			}
			else
			{
				MenuEvents.Post(this, new MenuEventArgs(eMenuEventType.Invalid, InvalidSound));
			}
		}

		/// <summary>
		/// Determines whether this instance can handle event
		/// </summary>
		/// <returns></returns>
		private bool CanHandleEvent()
		{
			return (this.Expanded && _transition.Direction != eTransitionDirection.Outro);
		}

		#endregion
	}
}
