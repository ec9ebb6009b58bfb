/*
 * Drives the settings popup's sound, music and language display. Start copies the audio
 * controller's current sound and music flags into the on/off labels, colors and toggles, writes
 * the current language and hides the back-to-menu button when it is not wanted. The two change
 * handlers flip the matching audio setting and relabel it. The popup opens from a configurable
 * start location.
 */
using UnityEngine;

namespace DalraRel
{
	public class SettingsView : GenericPopupController
	{
		private AudioController AudioC;

		[SerializeField]
		private Vector3 defaultStartLocation = new Vector3(-300, -290, 0);
		
		[SerializeField]
		private tk2dTextMesh SoundOnOff;
		[SerializeField]
		private tk2dTextMesh MusicOnOff;
		[SerializeField]
		private tk2dUIToggleControl ToggleControlSound;
		[SerializeField]
		private tk2dUIToggleControl ToggleControlMusic;
		[SerializeField]
		private tk2dTextMesh CurrentLanguage;
		[SerializeField]
		private GameObject backButton;
		[SerializeField]
		private GameObject backToMenuButton;
		[SerializeField]
		private bool showBackToMenuButton;
		
		private void Start()
		{
			CheckSoundSettings();
			CheckMusicSettings();
			CheckLanguageSettings();
			UpdateButtons();
		}
		
		/// <summary>
		/// Opens from defaultStartLocation unless a caller supplies another point through the
		/// overload.
		/// </summary>
		public override void ShowPopup()
		{
		    ShowPopup(defaultStartLocation);
		}
		
		public void ShowPopup(Vector3 startLocation)
		{
		    // Set before the base call so the base popup opens from this location.
		    StartLocation = startLocation;
		    base.ShowPopup();
		}
		
		private void CheckMusicSettings()
		{
			// Label, color and toggle all follow the controller's stored flag, so the view matches
			// the saved setting each time Start runs.
			if (BrassInternals.World.Instance.AudioController.IsMusicEnabled())
			{
				MusicOnOff.color = GameUIProperties.GreenTextColor;
				MusicOnOff.text = Language.Get("ON", "MainMenu");
				ToggleControlMusic.IsOn = true;
			}
			else
			{
				MusicOnOff.color = GameUIProperties.RedTextColor;
				MusicOnOff.text = Language.Get("OFF", "MainMenu");
				ToggleControlMusic.IsOn = false;
			}
			MusicOnOff.Commit();
		}
		
		private void CheckSoundSettings()
		{
			if (BrassInternals.World.Instance.AudioController.IsSoundEnabled())
			{
				SoundOnOff.color = GameUIProperties.GreenTextColor;
				SoundOnOff.text = Language.Get("ON", "MainMenu");
				ToggleControlSound.IsOn = true;
			}
			else
			{
				SoundOnOff.color = GameUIProperties.RedTextColor;
				SoundOnOff.text = Language.Get("OFF", "MainMenu");
				ToggleControlSound.IsOn = false;
			}
			SoundOnOff.Commit();
		}
		
		private void CheckLanguageSettings()
		{
			CurrentLanguage.text = "" + Language.CurrentLanguage();
		}
		
		/// <summary>
		/// Reads the current flag and writes its opposite, so each call flips sound exactly once;
		/// the toggle control itself is not changed here. Commit applies the new text and color to
		/// the mesh.
		/// </summary>
		public void ChangeColorSound()
		{
			if (BrassInternals.World.Instance.AudioController.IsSoundEnabled())
			{
				SoundOnOff.color = GameUIProperties.RedTextColor;
				SoundOnOff.text = Language.Get("OFF", "MainMenu");
				BrassInternals.World.Instance.AudioController.SetSoundEnabled(false);
			}
			else
			{
				SoundOnOff.color = GameUIProperties.GreenTextColor;
				SoundOnOff.text = Language.Get("ON", "MainMenu");
				BrassInternals.World.Instance.AudioController.SetSoundEnabled(true);
			}
			SoundOnOff.Commit();
		}
		
		public void ChangeColorMusic()
		{
			if (BrassInternals.World.Instance.AudioController.IsMusicEnabled())
			{
				MusicOnOff.color = GameUIProperties.RedTextColor;
				MusicOnOff.text = Language.Get("OFF", "MainMenu");
				BrassInternals.World.Instance.AudioController.SetMusicEnabled(false);
			}
			else
			{
				MusicOnOff.color = GameUIProperties.GreenTextColor;
				MusicOnOff.text = Language.Get("ON", "MainMenu");
				BrassInternals.World.Instance.AudioController.SetMusicEnabled(true);
			}
			MusicOnOff.Commit();
		}
		
		private void UpdateButtons()
		{
			// When the menu button is hidden, the back button is moved to local X 0 on its own;
			// otherwise both buttons keep their editor positions.
			if (!showBackToMenuButton) {
				backToMenuButton.SetActive(false);
				Vector3 localPos = backButton.transform.localPosition;
				localPos.x = 0;
				backButton.transform.localPosition = localPos;
			}
		}
	}
}
