/*
 * Tests the game's UI components in scenes built by hand from code. Go, Add and Fade create
 * GameObject hierarchies from slash-separated paths, and Set fills non-public fields by
 * reflection. Step advances EngineLoop by fixed 0.05 ticks so that animations can run before the
 * assertions. Popup resets EngineLoop, then builds an inactive root with a FadeObject and a
 * Popup/Title child and attaches the component under test. Each test wires up the children the
 * component expects, activates the root, steps frames and checks transforms, colours and texts.
 */
using System.Reflection;
using BrassInternals;
using BrassInternals.Components;
using BrassInternals.DataModel;
using DalraRel;
using UnityEngine;
using Xunit;

namespace Brass.Tests
{
	public class UiTests
	{
		// The object at the path (below the parent, or from the roots), made where missing.
		static GameObject Go(GameObject parent, string path)
		{
			// Each segment is resolved in turn against the object found or made for the segment
			// before it, so Go(null, "A/B") finds or creates root A and then child B under it.
			foreach (string name in path.Split('/'))
			{
				// With no parent, the leading "/" makes GameObject.Find match only a root object
				// of that name; otherwise only a child of the current parent is searched.
				Transform t = parent == null ? GameObject.Find("/" + name)?.transform : parent.transform.Find(name);
				if (t == null)
				{
					t = new GameObject(name).transform;
					// For a new root segment the parent is null, so the object stays at the scene
					// root.
					t.parent = parent?.transform;
				}
				parent = t.gameObject;
			}
			return parent;
		}

		/// <summary>
		/// An existing object at the path is reused, so several components can stack on one object,
		/// as the Sound and Music objects do in the settings test.
		/// </summary>
		static T Add<T>(GameObject parent, string path) where T : Component
		{
			return Go(parent, path).AddComponent<T>();
		}

		/// <summary>
		/// Unlike Go, this never creates anything: a missing path gives a null Transform and then a
		/// NullReferenceException.
		/// </summary>
		static T Get<T>(GameObject parent, string path)
		{
			return parent.transform.Find(path).GetComponent<T>();
		}

		static void Set(object o, string field, object value)
		{
			// Only non-public instance fields are found; for any other name GetField returns null
			// and the call throws.
			o.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(o, value);
		}

		/// <summary>
		/// The default 20 frames give one second of simulated time; Step(1) gives a single tick.
		/// </summary>
		static void Step(int frames = 20)
		{
			for (int i = 0; i < frames; i++)
			{
				EngineLoop.Step(0.05f);
			}
		}

		/// <summary>
		/// The tests read the fade effect from the alpha of this sprite, which carries the
		/// FadeController.
		/// </summary>
		static tk2dSprite Fade(GameObject parent, string path)
		{
			var sprite = Add<tk2dSprite>(parent, path);
			sprite.gameObject.AddComponent<FadeController>();
			return sprite;
		}

		static T Popup<T>() where T : Component
		{
			// The root is left inactive so the caller can wire its fields before activating it.
			EngineLoop.Clear();
			var root = new GameObject("Popup");
			root.SetActive(false);
			Fade(root, "FadeObject");
			Add<tk2dTextMesh>(root, "Popup/Title");
			return root.AddComponent<T>();
		}

		[Fact]
		public void PopupShowsHidesAndSlides()
		{
			// The expected shown count of 5 comes from the five show calls below: three ShowPopup
			// calls and the two sliding shows.
			var p = Popup<GenericPopupController>();
			p.gameObject.SetActive(true);
			int shown = 0;
			bool? canceled = null;
			p.ShowComplete += () => shown++;
			p.CloseComplete += c => canceled = c;
			Transform popup = p.transform.Find("Popup");
			Step();
			p.ShowPopup();
			Step();
			Assert.Equal(1f, popup.localScale.x);
			Assert.Equal(GameUIProperties.FadeAmountForPopups, Get<tk2dSprite>(p.gameObject, "FadeObject").color.a);

			// Both slides are expected to move the popup 1100 units from the centre, to -1100 on
			// the left and 1100 on the right.
			p.SlideToLeft();
			Step();
			Assert.Equal(-1100f, popup.localPosition.x);
			p.SlideToCenter();
			Step();
			Assert.Equal(0f, popup.localPosition.x);
			p.SlideToRight();
			Step();
			Assert.Equal(1100f, popup.localPosition.x);
			p.SlideToCenter();
			// The close click comes before the hide, and CloseComplete is expected to report true;
			// after the sliding hide further down it reports false.
			p.gameObject.SendMessage("OnCloseClicked");
			p.HidePopup();
			Step();
			Assert.True(canceled);
			Assert.Equal(0f, popup.localScale.x);

			// Hidden while aside, it shows in the centre and slides aside again.
			p.ShowPopup();
			Step();
			p.SlideToLeft();
			Step();
			p.HidePopup();
			p.ShowPopup();
			Step();
			p.SlideToLeft();
			Step();
			Assert.Equal(-1100f, popup.localPosition.x);
			p.HidePopup();

			p.ShowPopupBySlidingFromRight();
			Step();
			p.HidePopupBySlidingToLeft();
			Step();
			Assert.False(canceled);
			p.ShowPopupBySlidingFromLeft();
			Step();
			p.HidePopupBySlidingToRight();
			Step();
			Assert.Equal(1100f, popup.localPosition.x);
			Assert.Equal(5, shown);

			// SetTitle is non-public and is called by reflection; this long title is expected to
			// shrink the title's scale to 0.25.
			typeof(GenericPopupController).GetMethod("SetTitle", BindingFlags.Instance | BindingFlags.NonPublic)
				.Invoke(p, new object[] { "Rules of Brass, Lancashire" });
			Assert.Equal(0.25f, Get<tk2dTextMesh>(popup.gameObject, "Title").scale.x);
		}

		[Fact]
		public void SettingsShowAndSwitchSoundAndMusic()
		{
			var s = Popup<SettingsView>();
			// Prefs are cleared so the settings start from their defaults: sound On, music shown
			// in green, language English.
			PlayerPrefs.DeleteAll();
			new GameObject("World").AddComponent<World>();
			GameObject g = s.gameObject;
			var sound = Add<tk2dTextMesh>(g, "Sound");
			var music = Add<tk2dTextMesh>(g, "Music");
			// Sound and Music each hold both a text mesh and a toggle on the same object, because
			// Add reuses the object at the path.
			Set(s, "SoundOnOff", sound);
			Set(s, "MusicOnOff", music);
			Set(s, "ToggleControlSound", Add<tk2dUIToggleControl>(g, "Sound"));
			Set(s, "ToggleControlMusic", Add<tk2dUIToggleControl>(g, "Music"));
			Set(s, "CurrentLanguage", Add<tk2dTextMesh>(g, "Language"));
			Set(s, "showBackToMenuButton", true);
			g.SetActive(true);
			Step(1);
			Assert.Equal("On", sound.text);
			Assert.Equal(GameUIProperties.GreenTextColor, music.color);
			Assert.Equal("English", Get<tk2dTextMesh>(g, "Language").text);

			// Toggling each setting once is expected to turn its text to "Off" and its colour to
			// red.
			s.ChangeColorSound();
			s.ChangeColorMusic();
			Assert.Equal("Off", music.text);
			Assert.Equal(GameUIProperties.RedTextColor, sound.color);
			// Replacing World and sending Start again checks that both Off choices are still read
			// back afterwards.
			Object.Destroy(World.Instance.gameObject);
			new GameObject("World").AddComponent<World>();
			g.SendMessage("Start");
			Assert.Equal("Off", sound.text);
			Assert.False(Get<tk2dUIToggleControl>(g, "Music").IsOn);
			EngineLoop.Clear();
		}

		[Fact]
		public void RulebookLaysOutItsContent()
		{
			var r = Popup<RulebookView>();
			GameObject g = r.gameObject;
			string[] tabs = { "Introduction", "Industries", "Mechanics", "Actions", "Strategy" };
			// Each of the five tabs gets a scroll area, an empty content array and a button with
			// Up, Down and Highlight children.
			for (int i = 0; i < tabs.Length; i++)
			{
				Set(r, "ScrollableArea" + tabs[i], Add<tk2dUIScrollableArea>(g, tabs[i]));
				Set(r, tabs[i] + "ContentPrefabs", new GameObject[0]);
				GameObject button = Go(g, tabs[i] + "Button");
				Go(button, "Up");
				Go(button, "Down");
				Go(button, "Highlight");
				Set(r, tabs[i] + "Button", button.AddComponent<ButtonDownPressComponent>());
			}
			Add<tk2dTextMesh>(g, "Text").text = "Two\nlines";
			Add<tk2dSlicedSprite>(g, "Sliced").transform.localScale = new Vector3(1, 20, 1);
			// Only the Mechanics tab gets content: the two-line text, a sliced sprite scaled to 20
			// in y, and a plain sprite.
			Set(r, "MechanicsContentPrefabs", new[] { Go(g, "Text"), Go(g, "Sliced"), Add<tk2dSprite>(g, "Sprite").gameObject });
			Add<tk2dUIScrollbar>(g, "Scrollbar");
			Set(r, "ScrollbarFader", Add<ScrollbarFader>(g, "Scrollbar"));
			g.SetActive(true);
			Step(1);

			// The content is expected to stack downward, with the sliced sprite at -210 and the
			// sprite at -280, and the Introduction button is expected to start in its Down state.
			Assert.Equal(-210f, Go(g, "Sliced").transform.localPosition.y);
			Assert.Equal(-280f, Go(g, "Sprite").transform.localPosition.y);
			Assert.True(Go(g, "IntroductionButton/Down").activeSelf);
		}

		static void Container(GameObject parent, string name)
		{
			// The prefix names both objects, so "03. CoalMine" yields "03. CoalMineContainer",
			// which holds the Industry sprite and is clickable, and "03. CoalMineOverlay", which
			// holds the progress-bar fill and the text.
			Add<tk2dSprite>(parent, name + "Container/Industry");
			Add<tk2dUIItem>(parent, name + "Container");
			Add<ObjectContainerController>(parent, name + "Container");
			Go(parent, name + "Overlay/ProgressBar/Fill");
			Add<tk2dTextMesh>(parent, name + "Overlay/Text");
			Add<ObjectContainerOverlayController>(parent, name + "Overlay");
		}

		[Fact]
		public void IndustriesSummaryShowsTopTilesAndSlides()
		{
			EngineLoop.Clear();
			GameLogic.StartGame(2, 3);
			Player p = GameState.Instance.Players[0];
			GameObject button = Go(null, "02_UI/GameSceneCamera/07. Anchor (LowerLeft)/Container/IndustriesButton");
			Add<tk2dSprite>(button, "ButtonBackgroundGraphic/Icon");
			Add<tk2dTextMesh>(button, "ButtonBackgroundGraphic/Text");
			Add<tk2dSprite>(button, "ButtonBackgroundGraphic/Text/Icon");
			var glow = Add<tk2dSprite>(button, "Highlight");
			glow.gameObject.AddComponent<ButtonHighlightComponent>();
			Add<tk2dSprite>(button, "Pointer").gameObject.AddComponent<DelayedPointerAnimation>();
			var root = new GameObject("Summary");
			foreach (string name in new[] { "01. CottonMill", "02. Port", "03. CoalMine", "04. IronWorks", "05. Shipyard" })
			{
				Container(root, name);
			}
			var fade = Fade(root, "FadeObject");
			var s = root.AddComponent<IndustriesSummaryController>();
			GameObject clicked = null;
			s.IndustrySummaryClicked += industry => clicked = industry;
			Step(1);

			// After one cotton mill is removed and the shipyards are cleared, the summary is
			// expected to show the level-1 mill sprite, a mill fill of 1/3, and a shipyard tinted
			// away from NormalColor.
			p.cottonMills.Pop();
			p.shipyards.Clear();
			s.UpdateIndustries(p);
			Assert.Equal("CottonMill_" + p.Color + "_Level1", Get<tk2dSprite>(root, "01. CottonMillContainer/Industry").spriteName);
			Assert.Equal(1f / 3, Go(root, "01. CottonMillOverlay/ProgressBar/Fill").transform.localScale.x);
			Assert.NotEqual(GameUIProperties.NormalColor, Get<tk2dSprite>(root, "05. ShipyardContainer/Industry").color);

			// While the summary is closed and blinking is on, the glow is expected to become
			// visible within five frames.
			s.ShouldIndustriesButtonBlinkWhenClosed = true;
			Step(5);
			Assert.True(glow.color.a > 0);
			s.ShowIndustriesSummary();
			Step();
			// When shown, the summary is expected to sit at y 300 behind the popup fade with the
			// glow off; when hidden, it returns to -160 and the glow comes back.
			Assert.Equal(300f, root.transform.localPosition.y);
			Assert.Equal(GameUIProperties.FadeAmountForPopups, fade.color.a);
			Assert.Equal(0f, glow.color.a);
			s.HideIndustriesSummary();
			Step(25);
			Assert.Equal(-160f, root.transform.localPosition.y);
			Assert.True(glow.color.a > 0);

			// A click on a container is expected to raise IndustrySummaryClicked with that
			// container's GameObject.
			Get<tk2dUIItem>(root, "03. CoalMineContainer").SimulateClick();
			Assert.Same(Go(root, "03. CoalMineContainer"), clicked);
		}

		[Fact]
		public void IndustriesOverviewShowsAPlayer()
		{
			EngineLoop.Clear();
			GameLogic.StartGame(2, 5);
			Player p = GameState.Instance.Players[1];
			var prefabs = new GameObject("Prefabs");
			// An empty prefix leaves plain "Container" and "Overlay" objects under Prefabs, which
			// serve as the controller's two prefabs.
			Container(prefabs, "");
			var root = new GameObject("Overview");
			root.SetActive(false);
			var fade = Fade(root, "Fade");
			Add<tk2dTextMesh>(root, "Popup/Title");
			Add<tk2dSprite>(root, "Popup/PlayerIcon");
			var o = root.AddComponent<IndustriesOverviewController>();
			Set(o, "containerPrefab", Go(prefabs, "Container"));
			Set(o, "overlayPrefab", Go(prefabs, "Overlay"));
			root.SetActive(true);
			Step(1);
			Transform popup = root.transform.Find("Popup");

			o.Show(p, new Vector3(500, -300, 0));
			Step();
			Assert.Equal(1f, popup.localScale.x);
			Assert.Equal(GameUIProperties.FadeAmountForPopups, fade.color.a);
			Assert.Equal(UIHelper.GetPlayerAvatarImageName(p), Get<tk2dSprite>(popup.gameObject, "PlayerIcon").spriteName);
			Assert.Equal("CottonMill_" + p.Color + "_Level1", Get<tk2dSprite>(popup.gameObject, "Container/Industry").spriteName);
			// The popup's text meshes are expected to read the title and then one built/total
			// count for each of the five industries.
			Assert.Equal(new[] { "Industries", "0/3", "0/2", "0/1", "0/1", "0/1" },
				System.Array.ConvertAll(popup.GetComponentsInChildren<tk2dTextMesh>(), t => t.text));

			o.Hide();
			Step();
			Assert.Equal(0f, popup.localScale.x);
		}

		[Fact]
		public void FadersAndTooltips()
		{
			EngineLoop.Clear();
			var thumb = Add<tk2dSprite>(null, "Scrollbar/Thumb");
			Add<SpriteFader>(null, "Scrollbar/Thumb");
			var scrollbar = Add<tk2dUIScrollbar>(null, "Scrollbar");
			Add<ScrollbarFader>(null, "Scrollbar");
			// After 40 idle frames the thumb is expected to have faded out, and changing the
			// scrollbar value brings it back to full within ten frames.
			Step(40);
			Assert.Equal(0f, thumb.color.a);
			scrollbar.Value = 0.5f;
			Step(10);
			Assert.Equal(1f, thumb.color.a);
			var text = Add<tk2dTextMesh>(null, "Text");
			text.gameObject.AddComponent<TextFader>().FadeOut();
			Step();
			Assert.Equal(0f, text.color.a);
			text.GetComponent<TextFader>().FadeIn();
			Step();
			Assert.Equal(1f, text.color.a);

			var view = Add<tk2dTextMesh>(null, "TooltipView/Tooltip/Text");
			Add<TooltipView>(null, "TooltipView");
			var icon = new GameObject("Icon");
			var tooltip = icon.AddComponent<SpriteTooltip>();
			tooltip.TextSheetTitle = "MainMenu";
			tooltip.TextKey = "ON";
			tooltip.Offset = new Vector3(0, 50, 0);
			tooltip.EnlargeGameObject = true;
			// The key "ON" in sheet "MainMenu" is expected to show "On" at the 50 offset while
			// hovered, with the icon scaled to 1.1 and moved to z -5; leaving hides the view and
			// restores the scale.
			icon.SendMessage("OnMouseEnter");
			Step();
			Assert.Equal("On", view.text);
			Assert.Equal(50f, view.transform.position.y);
			Assert.Equal(1.1f, icon.transform.localScale.x);
			Assert.Equal(-5f, icon.transform.localPosition.z);
			icon.SendMessage("OnMouseExit");
			Step();
			Assert.False(view.gameObject.activeInHierarchy);
			Assert.Equal(1f, icon.transform.localScale.x);

			// The same TooltipView is expected to show a tk2dUIItemTooltip's text on hover and
			// hide it on hover out.
			var item = Add<tk2dUIItem>(null, "Item");
			item.gameObject.AddComponent<tk2dUIItemTooltip>().Text = "Hi";
			item.SimulateHoverOver();
			Assert.Equal("Hi", view.text);
			item.SimulateHoverOut();
			Assert.False(view.gameObject.activeInHierarchy);

			// The platform is "2x" only for the one frame these components first update in, and is
			// reset to "1x" before the checks; UIScaller is expected to turn (3,3,3) into (1,1,3),
			// keeping z.
			tk2dSystem.CurrentPlatform = "2x";
			var resized = Add<SpriteResizeComponent>(null, "Resized");
			var scaled = Add<UIScaller>(null, "Scaled");
			scaled.transform.localScale = new Vector3(3, 3, 3);
			Step(1);
			tk2dSystem.CurrentPlatform = "1x";
			Assert.Equal(100f, resized.transform.localScale.x);
			Assert.Equal(new Vector3(1, 1, 3), scaled.transform.localScale);
		}
	}
}
