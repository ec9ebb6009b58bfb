using UnityEngine;

namespace DalraRel
{
	/// <summary>
	/// The colours and animation times shared by the game's UI.
	/// </summary>
	public static class GameUIProperties
	{
		/// <summary>
		/// Seconds of a popup's fade, and the darkness of the fade behind it.
		/// </summary>
		public const float FadeAmountForPopups = 0.5f;
		public const float GenericPopupShowTime = 0.3f;
		public const float CardsSlideTime = 0.4f;
		public const float HoverColorTime = 0.15f;
		public const float IconFadeTime = 0.2f;

		public static readonly Color NormalColor = new Color(1f, 1f, 1f, 1f);
		public static readonly Color TransparentColor = new Color(1f, 1f, 1f, 0f);
		public static readonly Color GreenTextColor = new Color(0.29f, 0.6f, 0.2f, 1f);
		public static readonly Color RedTextColor = new Color(0.7f, 0.15f, 0.1f, 1f);
	}
}
