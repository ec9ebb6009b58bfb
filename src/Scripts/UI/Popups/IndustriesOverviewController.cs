/*
 * Builds and animates a popup that shows one player's top building of each of five industry types,
 * each with a progress bar. On Awake it resolves child references and instantiates five container
 * and overlay pairs from serialized prefabs, laid out in a centred row inside the popup. Show
 * fills the slots for the given player, moves the popup to the given world origin, then tweens it
 * to unit scale at visiblePosition. Hide tweens it back to zero scale at that origin. ShowComplete
 * and HideComplete are raised when those tweens finish.
 */
using System;
using BrassInternals;
using BrassInternals.DataModel;
using Holoville.HOTween;
using Holoville.HOTween.Core.Easing;
using UnityEngine;

namespace DalraRel {
    public class IndustriesOverviewController : MonoBehaviour {
        private const int containerCount = 5;

        /// <summary>
        /// Both events start with an empty handler so the completion handlers can raise them
        /// without a null check.
        /// </summary>
        public event System.Action ShowComplete = () => {
        };

        public event System.Action HideComplete = () => {
        };


        #region Variables

        [SerializeField]
        private GameObject containerPrefab;

        [SerializeField]
        private GameObject overlayPrefab;

        /// <summary>
        /// Local position the popup moves to on Show; its z is also copied into the hidden
        /// position.
        /// </summary>
        [SerializeField]
        private Vector3 visiblePosition;

        /// <summary>
        /// Local position of the middle slot (index 2); the other slots are offset from it along x
        /// by containerSpacing.
        /// </summary>
        [SerializeField]
        private Vector3 containerStartPosition;

        [SerializeField]
        private int containerSpacing;

        [SerializeField]
        private Vector3 containerScale;

        // Industry containers
        private ObjectContainerController cottonMillContainer;
        private ObjectContainerOverlayController cottonMillOverlay;
        private ObjectContainerController portContainer;
        private ObjectContainerOverlayController portOverlay;
        private ObjectContainerController coalMineContainer;
        private ObjectContainerOverlayController coalMineOverlay;
        private ObjectContainerController ironWorksContainer;
        private ObjectContainerOverlayController ironWorksOverlay;
        private ObjectContainerController shipyardContainer;
        private ObjectContainerOverlayController shipyardOverlay;

        // Misc.
        private Transform popup;
        private FadeController fadeController;
        private tk2dTextMesh title;
        private tk2dBaseSprite playerIcon;
        /// <summary>
        /// Recomputed by RecalculateHiddenPosition on every Show and used as Hide's target, so Hide
        /// returns the popup to the origin passed to the most recent Show.
        /// </summary>
        private Vector3 hiddenPosition;

        #endregion

        void Awake() {
            this.PrepareReferences();
            this.CreatePopup();
        }

        /// <summary>
        /// hiddenPosition still holds its default zero here, so the popup starts at its parent's
        /// local origin until the first Show.
        /// </summary>
        void Start() {
            this.popup.localPosition = this.hiddenPosition;
            this.IsVisible = false;
        }

        /// <summary>
        /// Flips at the start of Show and Hide rather than when the tween completes, so a Hide
        /// right after Show is accepted while the show tween is still running.
        /// </summary>
        public Boolean IsVisible { get; private set; }

        /// <summary>
        /// The slots are filled and the popup is moved to the origin before the tween is created,
        /// so the animation starts from the origin.
        /// </summary>
        public void Show(Player player, Vector3 originPosition) {
            if (!this.IsVisible) {
                this.SetupForPlayer(player);
                this.RecalculateHiddenPosition(originPosition);
                this.IsVisible = true;
                this.fadeController.FadeIn(GameUIProperties.FadeAmountForPopups);
                HOTween.To(this.popup, GameUIProperties.GenericPopupShowTime,
                           new TweenParms().Prop("localScale", Vector3.one)
                                           .Prop("localPosition", this.visiblePosition)
                                           .Ease(EaseType.EaseInOutQuad).OnComplete(() => this.ShowCompleteHandler()));
            }
        }

        public void Hide() {
            if (this.IsVisible) {
                this.IsVisible = false;
                this.fadeController.FadeOut(0);
                HOTween.To(this.popup, GameUIProperties.GenericPopupShowTime,
                           new TweenParms().Prop("localScale", Vector3.zero)
                                           .Prop("localPosition", this.hiddenPosition)
                                           .Ease(EaseType.EaseInOutQuad).OnComplete(() => this.HideCompleteHandler()));
            }
        }

        /// <summary>
        /// Title and PlayerIcon are looked up under Popup, so popup has to be resolved first.
        /// </summary>
        private void PrepareReferences() {
            this.popup = this.transform.Find("Popup");
            this.fadeController = this.transform.Find("Fade").GetComponent<FadeController>();
            this.title = this.popup.Find("Title").GetComponent<tk2dTextMesh>();
            this.playerIcon = this.popup.Find("PlayerIcon").GetComponent<tk2dBaseSprite>();
        }

        /// <summary>
        /// Converts a world position into the popup's local space by assigning position and reading
        /// localPosition back. It then replaces z with visiblePosition.z, so only x and y change
        /// between the hidden and visible positions.
        /// </summary>
        private void RecalculateHiddenPosition(Vector3 originPosition) {
            this.popup.position = originPosition;
            this.hiddenPosition = this.popup.localPosition;
            this.hiddenPosition.z = this.visiblePosition.z;
            this.popup.localPosition = this.hiddenPosition;
        }

        /// <summary>
        /// Indices 0 to 4 give each pair its place in the row, with the cotton mill leftmost; a
        /// container and its overlay share an index and therefore the same position.
        /// </summary>
        private void CreatePopup() {
            this.cottonMillContainer = this.CreateContainer(0);
            this.cottonMillOverlay = this.CreateOverlay(0);
            this.portContainer = this.CreateContainer(1);
            this.portOverlay = this.CreateOverlay(1);
            this.coalMineContainer = this.CreateContainer(2);
            this.coalMineOverlay = this.CreateOverlay(2);
            this.ironWorksContainer = this.CreateContainer(3);
            this.ironWorksOverlay = this.CreateOverlay(3);
            this.shipyardContainer = this.CreateContainer(4);
            this.shipyardOverlay = this.CreateOverlay(4);
        }

        /// <summary>
        /// Instantiates at the world origin, then parents the object to the popup and overwrites
        /// its local scale and position. The x offset is (index - 2) * containerSpacing: with a
        /// spacing of 100, indices 0 to 4 land at -200, -100, 0, 100 and 200 from
        /// containerStartPosition.
        /// </summary>
        private ObjectContainerController CreateContainer(int index) {
            var container = (GameObject)Instantiate(this.containerPrefab, Vector3.zero, Quaternion.identity);
            container.transform.parent = this.popup;
            container.transform.localScale = this.containerScale;
            var position = this.containerStartPosition;
            position.x += (index - 2) * this.containerSpacing;
            container.transform.localPosition = position;
            var containerController = container.GetComponent<ObjectContainerController>();
            containerController.DisableTouch();
            return containerController;
        }

        /// <summary>
        /// Uses the same placement as CreateContainer, so each overlay lies at the position of the
        /// container with the same index. It starts hidden until SetupForPlayer shows its progress
        /// bar.
        /// </summary>
        private ObjectContainerOverlayController CreateOverlay(int index) {
            var container = (GameObject)Instantiate(this.overlayPrefab, Vector3.zero, Quaternion.identity);
            container.transform.parent = this.popup;
            container.transform.localScale = this.containerScale;
            var position = this.containerStartPosition;
            position.x += (index - 2) * this.containerSpacing;
            container.transform.localPosition = position;
            var containerController = container.GetComponent<ObjectContainerOverlayController>();
            containerController.HideAll();
            return containerController;
        }

        /// <summary>
        /// Follows the same per-type steps as the in-game summary's UpdateIndustries, but
        /// containers are never disabled for instance -1, and the bars use ShowProgressBar. An
        /// instance of -1 is replaced by the tech-level count, so a count of 4 gives (4, 4).
        /// </summary>
        private void SetupForPlayer(Player player) {
            this.playerIcon.SetSprite(UIHelper.GetPlayerAvatarImageName(player));
            this.SetupTitleForPlayer(player);
            var industry = (CottonMill)player.GetTopBuilding(typeof (CottonMill));
            this.cottonMillContainer.SetIndustry(industry);
            var industryCount = GameLogic.GetTotalNumberOfIndustriesOnTechLevel(typeof (CottonMill), industry.techLvl);
            var instance = industry.instance != -1 ? industry.instance : industryCount;
            this.cottonMillOverlay.SetupProgressBar(instance, industryCount);
            this.cottonMillOverlay.ShowProgressBar(instance, industryCount);
            var port = (Port)player.GetTopBuilding(typeof (Port));
            this.portContainer.SetIndustry(port);
            industryCount = GameLogic.GetTotalNumberOfIndustriesOnTechLevel(typeof (Port), port.techLvl);
            instance = port.instance != -1 ? port.instance : industryCount;
            this.portOverlay.SetupProgressBar(instance, industryCount);
            this.portOverlay.ShowProgressBar(instance, industryCount);
            var coalMine = (CoalMine)player.GetTopBuilding(typeof (CoalMine));
            this.coalMineContainer.SetIndustry(coalMine);
            industryCount = GameLogic.GetTotalNumberOfIndustriesOnTechLevel(typeof (CoalMine), coalMine.techLvl);
            instance = coalMine.instance != -1 ? coalMine.instance : industryCount;
            this.coalMineOverlay.SetupProgressBar(instance, industryCount);
            this.coalMineOverlay.ShowProgressBar(instance, industryCount);
            var ironWorks = (IronWorks)player.GetTopBuilding(typeof (IronWorks));
            this.ironWorksContainer.SetIndustry(ironWorks);
            industryCount = GameLogic.GetTotalNumberOfIndustriesOnTechLevel(typeof (IronWorks), ironWorks.techLvl);
            instance = ironWorks.instance != -1 ? ironWorks.instance : industryCount;
            this.ironWorksOverlay.SetupProgressBar(instance, industryCount);
            this.ironWorksOverlay.ShowProgressBar(instance, industryCount);
            var shipyard = (Shipyard)player.GetTopBuilding(typeof (Shipyard));
            this.shipyardContainer.SetIndustry(shipyard);
            industryCount = GameLogic.GetTotalNumberOfIndustriesOnTechLevel(typeof (Shipyard), shipyard.techLvl);
            instance = shipyard.instance != -1 ? shipyard.instance : industryCount;
            this.shipyardOverlay.SetupProgressBar(instance, industryCount);
            this.shipyardOverlay.ShowProgressBar(instance, industryCount);
        }

        private void SetupTitleForPlayer(Player player) {
            this.title.text = Language.Get("INDUSTRIES_OVERVIEW_TITLE", "Game");
        }

        /// <summary>
        /// Called from the tween's OnComplete, after the popup has reached visiblePosition at full
        /// scale.
        /// </summary>
        private void ShowCompleteHandler() {
            this.ShowComplete();
        }

        private void HideCompleteHandler() {
            this.HideComplete();
        }
    }
}
