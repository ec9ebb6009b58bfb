using UnityEngine;

namespace DalraRel
{
	/// <summary>
	/// Disables a button and enables it again: a disabled button is greyed out and its clicks are not
	/// sent to their handler.
	/// </summary>
	public class ButtonDisableComponent : MonoBehaviour
	{
		private static readonly Color DisabledColor = new Color(0.5f, 0.5f, 0.5f, 0.5f);

		private tk2dUIItem UIItem;
		private tk2dBaseSprite Sprite;
		private string clickMethodName;

		#region Unity Methods

		private void Awake()
		{
			this.UIItem = GetComponent<tk2dUIItem>();
			this.Sprite = GetComponent<tk2dBaseSprite>();
			this.clickMethodName = this.UIItem.SendMessageOnClickMethodName;
		}

		#endregion

		#region Public Methods

		public void DisableButton()
		{
			EnableButton(false);
		}

		/// <summary>
		/// Enables or disables the button.
		/// </summary>
		/// <param name="enable">Whether the button takes clicks.</param>
		public void EnableButton(bool enable)
		{
			this.UIItem.SendMessageOnClickMethodName = enable ? this.clickMethodName : string.Empty;
			this.Sprite.color = enable ? GameUIProperties.NormalColor : DisabledColor;
		}

		#endregion
	}
}
