// Stand-in for Microsoft.Xna.Framework.GamerServices and Microsoft.Xna.Framework.Storage (Xbox LIVE
// sign-in, marketplace and the system Guide overlay), which MonoGame does not have. The game is unpaid:
// Guide.IsTrialMode answers true and only a test may change it; the marketplace sells nothing; no Guide
// overlay or message box is ever shown; nobody signs in or out. GamerServicesComponent also starts the
// keyboard-driven virtual game pad (VirtualGamePad.cs).
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Runtime.CompilerServices;
using System.Threading;

[assembly: InternalsVisibleTo("Tests")]

namespace Microsoft.Xna.Framework.GamerServices
{
	public enum MessageBoxIcon
	{
		None,
		Error,
		Warning,
		Alert
	}

	public static class Guide
	{
		/// <summary>Unpaid. Only a test sets this.</summary>
		public static bool IsTrialMode { get; internal set; } = true;

		public static bool SimulateTrialMode { get; set; }

		public static bool IsVisible { get { return false; } }

		/// <summary>There is no store here: nothing is bought and IsTrialMode stays as it is.</summary>
		public static void ShowMarketplace(PlayerIndex player)
		{
		}

		/// <summary>Shows nothing: the box completes at once with no button chosen.</summary>
		public static IAsyncResult BeginShowMessageBox(PlayerIndex player, string title, string text, IEnumerable<string> buttons,
			int focusButton, MessageBoxIcon icon, AsyncCallback callback, object state)
		{
			var result = new CompletedResult(state);
			if (callback != null)
			{
				callback(result);
			}
			return result;
		}

		public static int? EndShowMessageBox(IAsyncResult result)
		{
			return null;
		}

		private sealed class CompletedResult : IAsyncResult
		{
			public CompletedResult(object state)
			{
				AsyncState = state;
			}

			public object AsyncState { get; private set; }
			public WaitHandle AsyncWaitHandle { get { return new ManualResetEvent(true); } }
			public bool CompletedSynchronously { get { return true; } }
			public bool IsCompleted { get { return true; } }
		}
	}

	public sealed class GamerPrivileges
	{
		public bool AllowPurchaseContent { get { return false; } }
	}

	public abstract class Gamer
	{
		/// <summary>Nobody is signed in.</summary>
		public static ReadOnlyCollection<SignedInGamer> SignedInGamers { get; } = new ReadOnlyCollection<SignedInGamer>(new List<SignedInGamer>());
	}

	public sealed class SignedInGamer : Gamer
	{
		private SignedInGamer()
		{
		}

		public PlayerIndex PlayerIndex { get; private set; }
		public GamerPrivileges Privileges { get; } = new GamerPrivileges();

		/// <summary>Never raised: nobody signs in, so nobody signs out.</summary>
		public static event EventHandler<SignedOutEventArgs> SignedOut
		{
			add { }
			remove { }
		}
	}

	public class SignedOutEventArgs : EventArgs
	{
	}

	/// <summary>Starts the virtual game pad and feeds it from the keyboard every frame.</summary>
	public class GamerServicesComponent : GameComponent
	{
		public GamerServicesComponent(Game game)
			: base(game)
		{
		}

		public override void Initialize()
		{
			VirtualGamePad.Start();
			base.Initialize();
		}

		public override void Update(GameTime gameTime)
		{
			VirtualGamePad.Update();
			base.Update(gameTime);
		}
	}
}

namespace Microsoft.Xna.Framework.Storage
{
	public sealed class StorageDevice
	{
	}
}
