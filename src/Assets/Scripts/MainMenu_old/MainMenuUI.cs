/*
 * Defines popup views for the menu. Each derives from GenericPopupController and adjusts what
 * happens when it is shown or hidden. CreditsView scrolls its content automatically a second after
 * opening and resets the scroll when hidden. JoinOnlineGameView creates an online-game list from a
 * prefab at runtime and relays that list's join event to its own subscribers. LoginView fills its
 * email and password inputs before showing. HelpAndTutorialView and LoginView set StartLocation
 * before calling the base show.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Xml.Serialization;
using UnityEngine;
using HutongGames.PlayMaker;
using BrassInternals;

namespace DalraRel
{
	public class ConnectingView : GenericPopupController 
	{
		public override void HidePopup()
		{
			IsPopupVisible = true;
			base.HidePopup();
		}
	}
	
	
	public class CreditsView : GenericPopupController 
	{
		[SerializeField]
		private tk2dUIScrollableArea ScrollableArea;

		private bool autoscroll;
	
		
		[SerializeField]
		private float speed = 0.5f;
		
		
		public override void ShowPopup ()
		{
			// The start location is set before the base show.
			StartLocation = new Vector3(-170, -290, 0);
			
			// The callback runs once the base show completes, so the one-second delay before
			// scrolling counts from then.
			base.ShowPopup(() => StartCoroutine(StartScrollingCoroutine()));
		}
		
		public override void HidePopup ()
		{
			// Reset scroller to the beginning
			ScrollableArea.Value = 0f;
			autoscroll = false;
			base.HidePopup ();
		}
	
	
		void Update()
		{
			if (autoscroll) 
			{
				// Frame-rate independent. At the default speed of 0.5, the value grows by 0.06 ×
				// 0.5 = 0.03 per second, so it reaches 0.3 after ten seconds.
				ScrollableArea.Value += 0.06f * Time.deltaTime * speed;
			}
		}
	
	
		public void ContentDownClick()
		{
			autoscroll = false;
		}
	
	
		public void ContentUpClick()
		{
			autoscroll = true;	
		}
	
		
		IEnumerator StartScrollingCoroutine()
		{
			yield return new WaitForSeconds(1f);
			autoscroll = true;
		}
	}
	
	
	public class HelpAndTutorialView : GenericPopupController 
	{
		Vector3 defaultStartLocation = new Vector3(-300, -110, 0);
		
		void Awake()
		{
			PrepareReferences();
		}
	
		
		public override void ShowPopup ()
		{
			StartLocation = defaultStartLocation;
			base.ShowPopup ();
		}
		
		public override void HidePopup ()
		{
			StartLocation = defaultStartLocation;
			base.HidePopup ();
		}
	
		
		protected override void PrepareReferences ()
		{
			base.PrepareReferences ();
		}
		
	}
	
	
	public class JoinOnlineGameView: GenericPopupController
	{
		public GameObject OnlineGameListPrefab;
	
		private GameObject OnlinePlayerGamesListPlaceholder;
	
		private OnlineGameListController OnlineGameListController;
	
		
		public event OnlineGameJoinedHandler OnlineGameJoined = delegate{};
		public delegate void OnlineGameJoinedHandler(GameObject onlineGameListItem);
	
	
		/// <summary>
		/// The order matters. PrepareReferences finds the placeholder that
		/// CreateOnlinePlayerGamesList parents into, and that method sets the controller that
		/// EnableUIDelegates subscribes to.
		/// </summary>
		void Awake ()
		{
			PrepareReferences();
			CreateOnlinePlayerGamesList();
			EnableUIDelegates();
		}
	
	
		void OnDestroy()
		{
			DisableUIDelegates();	
		}
	
	
		public override void ShowPopup ()
		{
			// Join mode is switched on before showing and off when hiding, so the shared list
			// component only behaves as a join picker while this popup is open.
			OnlineGameListController.EnterGameJoinMode();
			base.ShowPopup ();
		}
	
	
		public override void HidePopup ()
		{
			OnlineGameListController.ExitGameJoinMode();
			base.HidePopup ();
		}
		
		
		public void SetOnlineGameList(List<OnlineGame> openGames)
		{
			OnlineGameListController.SetOnlineGameList(openGames);
			// Join mode is entered again after the list is replaced.
			OnlineGameListController.EnterGameJoinMode();
		}
	
	
		protected override void PrepareReferences ()
		{
			base.PrepareReferences();
			
			OnlinePlayerGamesListPlaceholder = gameObject.transform.Find("Popup/OnlinePlayerGamesListPlaceholder").gameObject;
		}
	
		
		private void CreateOnlinePlayerGamesList()
		{
			// The instance is renamed so the path lookup below can find it. Local position and
			// scale are reset after reparenting so it sits exactly on the placeholder.
			GameObject onlinePlayerGamesList = (GameObject)Instantiate(OnlineGameListPrefab);
			onlinePlayerGamesList.name = "OnlinePlayerGameList";
			
			onlinePlayerGamesList.transform.parent = OnlinePlayerGamesListPlaceholder.transform;
			onlinePlayerGamesList.transform.localPosition = Vector3.zero;
			onlinePlayerGamesList.transform.localScale = Vector3.one;
			
			OnlineGameListController = gameObject.transform.Find("Popup/OnlinePlayerGamesListPlaceholder/OnlinePlayerGameList").GetComponent<OnlineGameListController>();
		}


		/// <summary>
		/// Forwards the list's event. Because OnlineGameJoined starts with an empty delegate,
		/// raising it is fine with no subscribers.
		/// </summary>
		public void GameJoinedHandler(GameObject onlineGameListItem)
		{
			OnlineGameJoined(onlineGameListItem);
		}
		
		
		#region UI Delegates
	
		private void EnableUIDelegates()
		{
			OnlineGameListController.OnlineGameJoined += GameJoinedHandler;
		}
	
	
		private void DisableUIDelegates()
		{
			// Mirrors EnableUIDelegates.
			OnlineGameListController.OnlineGameJoined -= GameJoinedHandler;
		}
	
		#endregion
	}
	
	
	public class LoginView : GenericPopupController
	{
		public tk2dUITextInput EmailEditBox;
		
		public tk2dUITextInput PasswordEditBox;
	
		Vector3 defaultStartLocation = new Vector3(-300f, 0, 0);
	
	
		void Awake ()
		{
			PrepareReferences();
		}
		
		
		public void ShowPopup(string login, string password, System.Action onComplete)
		{
			EmailEditBox.emptyDisplayText = Language.Get("EMAIL", "MainMenu");
			EmailEditBox.Text = string.Empty;
			
			PasswordEditBox.emptyDisplayText = Language.Get("PASSWORD", "MainMenu");
			PasswordEditBox.Text = string.Empty;
			
			// A non-empty argument replaces the cleared text. A null or empty one leaves the field
			// blank so the localized placeholder shows.
			if (login != null && !login.Equals(string.Empty))
			{
				EmailEditBox.Text = login;
			}
			
			if (password != null && !password.Equals(string.Empty))
			{
				PasswordEditBox.Text = password;
			}
			
			StartLocation = defaultStartLocation;
			// Calls the base show with onComplete, so the caller learns when the popup has
			// finished appearing.
			ShowPopup(onComplete);
		}
		
		
		#region Utility Methods
	
		protected override void PrepareReferences ()
		{
			base.PrepareReferences ();
			
			// Both inputs are looked up by path under the popup, so any inspector assignment is
			// replaced when Awake runs.
			EmailEditBox = gameObject.transform.Find("Popup/Buttons/EmailEditBox").GetComponent<tk2dUITextInput>();
			PasswordEditBox = gameObject.transform.Find("Popup/Buttons/PasswordEditBox").GetComponent<tk2dUITextInput>();
		}
	
		#endregion
	}
}
