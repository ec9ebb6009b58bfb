/*
 * Drives the inherited tooltip from a tk2dUIItem's hover events instead of mouse enter and exit
 * messages.
 */
namespace DalraRel
{
	public class tk2dUIItemTooltip : SpriteTooltip
	{
		private tk2dUIItem UIItem;
		
		/// <summary>
		/// Calls the overridden PrepareReferences, which also fetches the tk2dUIItem, before
		/// OnEnable subscribes.
		/// </summary>
		private void Awake ()
		{
			PrepareReferences();
		}
		
		private void OnEnable()
		{
			// Unity runs Awake before OnEnable, so UIItem is set here; without a tk2dUIItem
			// component nothing is subscribed.
			if (UIItem)
			{
				UIItem.OnHoverOverUIItem += HoverEnable;
				UIItem.OnHoverOutUIItem += HoverDisable;
			}
		}
		
		/// <summary>
		/// Unsubscribes so a disabled object no longer reacts to hover events.
		/// </summary>
		private void OnDisable()
		{
			if (UIItem)
			{
				UIItem.OnHoverOverUIItem -= HoverEnable;
				UIItem.OnHoverOutUIItem -= HoverDisable;
			}
		}

		public void HoverEnable(tk2dUIItem item)
		{
			ShowTooltip(item.gameObject);
		}

		public void HoverDisable(tk2dUIItem item)
		{
			HideTooltip(item.gameObject);
		}
		
		protected override void  PrepareReferences ()
		{
			base.PrepareReferences ();
			UIItem = GetComponent<tk2dUIItem>();
		}
	}
}
