/*
 * Lays out and switches the rulebook's five content tabs. Start stacks each tab's content items
 * from top to bottom, then selects the introduction tab. Each click handler resets the other four
 * tab buttons, activates only its own scroll area, scrolls that area back to its start and shows
 * the scrollbar again. Showing the popup from the right also shows the scrollbar.
 */
using UnityEngine;

namespace DalraRel
{
	public class RulebookView : GenericPopupController 
	{
		[SerializeField] private GameObject[] IntroductionContentPrefabs;
		[SerializeField] private GameObject[] IndustriesContentPrefabs;
		[SerializeField] private GameObject[] MechanicsContentPrefabs;
		[SerializeField] private GameObject[] ActionsContentPrefabs;
		[SerializeField] private GameObject[] StrategyContentPrefabs;
		
		[SerializeField] private tk2dUIScrollableArea ScrollableAreaIntroduction;
		[SerializeField] private tk2dUIScrollableArea ScrollableAreaIndustries;
		[SerializeField] private tk2dUIScrollableArea ScrollableAreaMechanics;
		[SerializeField] private tk2dUIScrollableArea ScrollableAreaActions;
		[SerializeField] private tk2dUIScrollableArea ScrollableAreaStrategy;
		
		[SerializeField] private ButtonDownPressComponent IntroductionButton;
		[SerializeField] private ButtonDownPressComponent IndustriesButton;
		[SerializeField] private ButtonDownPressComponent MechanicsButton;
		[SerializeField] private ButtonDownPressComponent ActionsButton;
		[SerializeField] private ButtonDownPressComponent StrategyButton;
		
		[SerializeField] private ScrollbarFader ScrollbarFader;
		
		/// <summary>
		/// Scratch values for AlignContent. PositionY is reset at the start of each call, so the
		/// five lists are laid out independently of each other.
		/// </summary>
		private Bounds TextBounds;
		private float PositionY;
		private float Offset = -50f;
		
		/// <summary>
		/// Places each item at the running Y, keeping its X, then moves Y down by the item's height
		/// plus a 50-unit gap. For example, a text 120 high followed by a sprite 80 high puts the
		/// text at 0, the sprite at -170 and the next item at -300. An item with no text mesh,
		/// sprite or sliced sprite moves Y down by the gap only.
		/// </summary>
		private void AlignContent(GameObject[] ContentPrefabs)
		{
			PositionY = 0f;
			for (int i = 0; i < ContentPrefabs.Length; i++)
			{
				ContentPrefabs[i].transform.localPosition = new Vector3 (ContentPrefabs[i].transform.localPosition.x, PositionY, 0f);
				tk2dTextMesh TextMesh = ContentPrefabs[i].GetComponent<tk2dTextMesh>();
				tk2dSprite Sprite = ContentPrefabs[i].GetComponent<tk2dSprite>();
				tk2dSlicedSprite SlicedSprite = ContentPrefabs[i].GetComponent<tk2dSlicedSprite>();
			
				// Text height is estimated from the current string. A text mesh is checked before
				// either sprite type, so it decides the height when an object carries several of
				// these components.
				if (TextMesh != null) 
				{
					TextMesh.textKeySheet = TextMesh.textKeySheet;
					TextBounds = TextMesh.GetEstimatedMeshBoundsForString(TextMesh.text);
					PositionY -= TextBounds.size.y;
				} 
				else if (Sprite != null) 
				{
					PositionY -= Sprite.GetBounds().size.y;
				} 
				else if (SlicedSprite != null) 
				{
					PositionY -= SlicedSprite.GetBounds().size.y;
				}
				PositionY += Offset;
			}
		}
		
		private void Start()
		{
			AlignContent(IntroductionContentPrefabs);
			AlignContent(IndustriesContentPrefabs);
			AlignContent(MechanicsContentPrefabs);
			AlignContent(ActionsContentPrefabs);
			AlignContent(StrategyContentPrefabs);
			
			// Presses and highlights the introduction button so that tab appears selected when the
			// rulebook opens.
			IntroductionButton.ButtonDown();
			IntroductionButton.HighlightEnable();
		}
		
		public override void ShowPopupBySlidingFromRight()
		{
			base.ShowPopupBySlidingFromRight();
			ScrollbarFader.ShowScrollbar();
		}
		
		public void OnOverviewClick()
		{
			// The clicked button itself is not reset, so it keeps its pressed state. Only one area
			// is active afterwards, and setting Value to 0 scrolls it back to its start.
			IndustriesButton.ResetButton();
			MechanicsButton.ResetButton();
			ActionsButton.ResetButton();
			StrategyButton.ResetButton();
			
			ScrollableAreaIntroduction.gameObject.SetActive(true);
			ScrollableAreaIndustries.gameObject.SetActive(false);
			ScrollableAreaMechanics.gameObject.SetActive(false);
			ScrollableAreaActions.gameObject.SetActive(false);
			ScrollableAreaStrategy.gameObject.SetActive(false);
			ScrollableAreaIntroduction.Value = 0;
			
			ScrollbarFader.ShowScrollbar();
		}
		
		public void OnIndustriesClick()
		{
			IntroductionButton.ResetButton();
			MechanicsButton.ResetButton();
			ActionsButton.ResetButton();
			StrategyButton.ResetButton();
			
			ScrollableAreaIntroduction.gameObject.SetActive(false);
			ScrollableAreaIndustries.gameObject.SetActive(true);
			ScrollableAreaMechanics.gameObject.SetActive(false);
			ScrollableAreaActions.gameObject.SetActive(false);
			ScrollableAreaStrategy.gameObject.SetActive(false);
			ScrollableAreaIndustries.Value = 0;

			ScrollbarFader.ShowScrollbar();
		}
		
		public void OnSetupClick()
		{
			IntroductionButton.ResetButton();
			IndustriesButton.ResetButton();
			ActionsButton.ResetButton();
			StrategyButton.ResetButton();	
			
			// This handler selects the mechanics area; every other area is turned off.
			ScrollableAreaActions.gameObject.SetActive(false);
			ScrollableAreaStrategy.gameObject.SetActive(false);
			ScrollableAreaIntroduction.gameObject.SetActive(false);
			ScrollableAreaIndustries.gameObject.SetActive(false);
			ScrollableAreaMechanics.gameObject.SetActive(true);
			ScrollableAreaMechanics.Value = 0;

			ScrollbarFader.ShowScrollbar();
		}
		
		public void OnGameplayClick()
		{
			IntroductionButton.ResetButton();
			IndustriesButton.ResetButton();
			MechanicsButton.ResetButton();
			StrategyButton.ResetButton();
			
			// This handler selects the actions area; every other area is turned off.
			ScrollableAreaStrategy.gameObject.SetActive(false);
			ScrollableAreaIntroduction.gameObject.SetActive(false);
			ScrollableAreaIndustries.gameObject.SetActive(false);
			ScrollableAreaMechanics.gameObject.SetActive(false);
			ScrollableAreaActions.gameObject.SetActive(true);
			ScrollableAreaActions.Value = 0;

			ScrollbarFader.ShowScrollbar();
		}
		
		public void OnBrasspediaClick() 
		{
			IntroductionButton.ResetButton();
			IndustriesButton.ResetButton();
			ActionsButton.ResetButton();
			MechanicsButton.ResetButton();
			
			// This handler selects the strategy area; every other area is turned off.
			ScrollableAreaIntroduction.gameObject.SetActive(false);
			ScrollableAreaIndustries.gameObject.SetActive(false);
			ScrollableAreaMechanics.gameObject.SetActive(false);
			ScrollableAreaActions.gameObject.SetActive(false);
			ScrollableAreaStrategy.gameObject.SetActive(true);
			ScrollableAreaStrategy.Value = 0;
			
			ScrollbarFader.ShowScrollbar();
		}
	}
}
