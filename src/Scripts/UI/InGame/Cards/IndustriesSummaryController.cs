/*
 * Drives the in-game industries panel. It has five fixed slots, each a container plus an overlay
 * found by child name, and UpdateIndustries fills them from a player's top building of each type.
 * ShowIndustriesSummary and HideIndustriesSummary slide this object's transform vertically with
 * HOTween and start a fade. Only when a tween completes do they flip IsIndustriesSummaryVisible
 * and restyle a separate industries button that is found by absolute scene path. This class starts
 * that button's blink only while the panel is closed and ShouldIndustriesButtonBlinkWhenClosed is
 * set, and stops it when the panel opens or the flag is cleared while closed. Clicking a slot
 * raises IndustrySummaryClicked with that slot's GameObject.
 */
using System;
using BrassInternals;
using BrassInternals.Components;
using BrassInternals.DataModel;
using Holoville.HOTween;
using Holoville.HOTween.Core.Easing;
using UnityEngine;

namespace DalraRel {
    public class IndustriesSummaryController : MonoBehaviour {
        private ObjectContainerController CottonMillContainer;
        private ObjectContainerController PortContainer;
        private ObjectContainerController CoalMineContainer;
        private ObjectContainerController IronWorksContainer;
        private ObjectContainerController ShipyardContainer;
        /// <summary>
        /// Overlay for each slot, matched to its container by the numeric prefix in the child name;
        /// UpdateIndustries drives its progress bar.
        /// </summary>
        private ObjectContainerOverlayController cottonMillOverlay;
        private ObjectContainerOverlayController portOverlay;
        private ObjectContainerOverlayController coalMineOverlay;
        private ObjectContainerOverlayController ironWorksOverlay;
        private ObjectContainerOverlayController shipyardOverlay;

        /// <summary>
        /// These button parts sit outside this panel's hierarchy and are located by absolute path
        /// in PrepareReferences, so renaming or moving the button in the scene leaves these fields
        /// null.
        /// </summary>
        private GameObject IndustriesButton;
        private GameObject IndustriesButtonIcon;
        private GameObject IndustriesButtonText;
        private GameObject IndustriesButtonTextIcon;

        private FadeController FadeController;

        private Boolean shouldIndustriesButtonBlinkWhenClosed;

        /// <summary>
        /// Starts with an empty handler so OnIndustrySummaryClicked can raise it without a null
        /// check; subscribers receive the clicked container's GameObject.
        /// </summary>
        public event IndustrySummaryClickedHandler IndustrySummaryClicked = (industry) => { };

        public delegate void IndustrySummaryClickedHandler(GameObject industry);


        /// <summary>
        /// Set true only when the show tween completes and false only when the hide tween
        /// completes, so it keeps its old value while the panel is moving;
        /// IsIndustriesSummaryAnimating is true during that interval.
        /// </summary>
        public Boolean IsIndustriesSummaryVisible { get; set; }

        public Boolean ShouldIndustriesButtonBlinkWhenClosed {
            get {
                return this.shouldIndustriesButtonBlinkWhenClosed;
            }

            // Acts at once only when the panel is closed. Turning the flag on while the panel's
            // transform is tweening starts nothing here: a hide will start the blink in
            // HideIndustriesSummaryComplete, and a show leaves it off. Turning it off while the
            // panel is open needs no stop, because opening the panel already stopped any blink.
            set {
                this.shouldIndustriesButtonBlinkWhenClosed = value;

                if (this.shouldIndustriesButtonBlinkWhenClosed) {
                    // HOTween.IsTweening on this object's transform detects a show or hide slide
                    // that is still in progress.
                    if (!this.IsIndustriesSummaryVisible && !HOTween.IsTweening(this.gameObject.transform)) {
                        this.IndustriesButton.GetComponentInChildren<ButtonHighlightComponent>().StartBlinking();
                        this.IndustriesButton.GetComponentInChildren<DelayedPointerAnimation>().StartDelayedPointerAnimation();
                    }
                } else {
                    if (!this.IsIndustriesSummaryVisible) {
                        this.IndustriesButton.GetComponentInChildren<ButtonHighlightComponent>().StopBlinking();
                        this.IndustriesButton.GetComponentInChildren<DelayedPointerAnimation>().StopDelayedPointerAnimation();
                    }
                }
            }
        }

        public Boolean IsIndustriesSummaryAnimating { get; set; }

        /// <summary>
        /// References must be resolved first because the handlers and colour setup below read those
        /// fields. The button then starts in its closed look: icon at the normal colour, text and
        /// text icon transparent.
        /// </summary>
        void Awake() {
            this.PrepareReferences();
            this.SetupEventHandlers();
            this.EnableDelegates();
            this.IndustriesButtonIcon.GetComponent<tk2dSprite>().color = GameUIProperties.NormalColor;
            this.IndustriesButtonText.GetComponent<tk2dTextMesh>().color = GameUIProperties.TransparentColor;
            this.IndustriesButtonTextIcon.GetComponent<tk2dSprite>().color = GameUIProperties.TransparentColor;
        }

        /// <summary>
        /// Start runs after every Awake in the scene, so each overlay's own Awake has already run
        /// when HideAll is called.
        /// </summary>
        void Start() {
            this.SetupOverlays();
        }

        /// <summary>
        /// ActionFinished is reached through the GameStateEvents type rather than an instance, so
        /// the subscription would outlive this component; removing it here stops the event from
        /// calling into a destroyed object.
        /// </summary>
        void OnDestroy() {
            this.DisableDelegates();
        }

        public void ShowIndustriesSummary() {
            this.ShowIndustriesSummary(0);
        }

        public void ShowIndustriesSummary(Single delay) {
            this.ShowIndustriesSummary(delay, () => { });
        }

        /// <summary>
        /// Does nothing if the panel is already visible. The fade starts at once, while the slide
        /// waits for delay seconds and then moves the panel to local y = 300, keeping x and z. On
        /// completion the internal handler runs before the caller's onComplete, so the caller
        /// already sees IsIndustriesSummaryVisible as true.
        /// </summary>
        public void ShowIndustriesSummary(Single delay, System.Action onComplete) {
            if (!this.IsIndustriesSummaryVisible) {
                this.FadeController.FadeIn(GameUIProperties.FadeAmountForPopups);
                this.IsIndustriesSummaryAnimating = true;
                HOTween.To(this.gameObject.transform, GameUIProperties.CardsSlideTime,
                           new TweenParms().Prop("localPosition",
                                                 new Vector3(this.gameObject.transform.localPosition.x, 300.0f,
                                                             this.gameObject.transform.localPosition.z))
                                           .Ease(EaseType.EaseInOutQuad).Delay(delay).OnComplete(() => {
                                               this.ShowIndustriesSummaryComplete();
                                               onComplete();
                                           }));
            }
        }

        /// <summary>
        /// Mirror of ShowIndustriesSummary without delay or callback: it fades out at once and
        /// slides to local y = -160. Visibility turns false only when HideIndustriesSummaryComplete
        /// runs.
        /// </summary>
        public void HideIndustriesSummary() {
            if (this.IsIndustriesSummaryVisible) {
                this.IsIndustriesSummaryAnimating = true;
                this.FadeController.FadeOut(0);
                HOTween.To(this.gameObject.transform, GameUIProperties.CardsSlideTime,
                           new TweenParms().Prop("localPosition",
                                                 new Vector3(this.gameObject.transform.localPosition.x, -160.0f,
                                                             this.gameObject.transform.localPosition.z))
                                           .Ease(EaseType.EaseInOutQuad).OnComplete(this.HideIndustriesSummaryComplete));
            }
        }

        /// <summary>
        /// Deactivates whatever object it is given; MakeAllIndustriesVisible reactivates only the
        /// five containers.
        /// </summary>
        public void MakeIndustryInvisible(GameObject industry) {
            industry.SetActive(false);
        }

        public void MakeAllIndustriesVisible() {
            this.CottonMillContainer.gameObject.SetActive(true);
            this.PortContainer.gameObject.SetActive(true);
            this.CoalMineContainer.gameObject.SetActive(true);
            this.IronWorksContainer.gameObject.SetActive(true);
            this.ShipyardContainer.gameObject.SetActive(true);
        }

        /// <summary>
        /// Each of the five types goes through the same steps, in the same order. The container is
        /// re-enabled before SetIndustry so that a slot disabled by an earlier call is reset, then
        /// disabled again when instance is -1. The progress bar gets (instance, number of that type
        /// on the building's tech level), with -1 replaced by that number: a count of 3 gives (1,
        /// 3) for instance 1 and (3, 3) for -1. The casts require GetTopBuilding to return the
        /// requested type, and a null result would throw at .instance.
        /// </summary>
        public void UpdateIndustries(Player player) {
            var industry = (CottonMill)player.GetTopBuilding(typeof (CottonMill));
            this.CottonMillContainer.EnableContainer();
            this.CottonMillContainer.SetIndustry(industry);
            if (industry.instance == -1) {
                this.CottonMillContainer.DisableContainer();
            }

            var industryCount = GameLogic.GetTotalNumberOfIndustriesOnTechLevel(typeof (CottonMill), industry.techLvl);
            var instance = industry.instance != -1 ? industry.instance : industryCount;
            this.cottonMillOverlay.SetupProgressBar(instance, industryCount);
            this.cottonMillOverlay.ShowProgressBarWithoutText(instance, industryCount);
            var port = (Port)player.GetTopBuilding(typeof (Port));
            this.PortContainer.EnableContainer();
            this.PortContainer.SetIndustry(port);
            if (port.instance == -1) {
                this.PortContainer.DisableContainer();
            }

            industryCount = GameLogic.GetTotalNumberOfIndustriesOnTechLevel(typeof (Port), port.techLvl);
            instance = port.instance != -1 ? port.instance : industryCount;
            this.portOverlay.SetupProgressBar(instance, industryCount);
            this.portOverlay.ShowProgressBarWithoutText(instance, industryCount);
            var coalMine = (CoalMine)player.GetTopBuilding(typeof (CoalMine));
            this.CoalMineContainer.EnableContainer();
            this.CoalMineContainer.SetIndustry(coalMine);
            if (coalMine.instance == -1) {
                this.CoalMineContainer.DisableContainer();
            }

            industryCount = GameLogic.GetTotalNumberOfIndustriesOnTechLevel(typeof (CoalMine), coalMine.techLvl);
            instance = coalMine.instance != -1 ? coalMine.instance : industryCount;
            this.coalMineOverlay.SetupProgressBar(instance, industryCount);
            this.coalMineOverlay.ShowProgressBarWithoutText(instance, industryCount);
            var ironWorks = (IronWorks)player.GetTopBuilding(typeof (IronWorks));
            this.IronWorksContainer.EnableContainer();
            this.IronWorksContainer.SetIndustry(ironWorks);
            if (ironWorks.instance == -1) {
                this.IronWorksContainer.DisableContainer();
            }

            industryCount = GameLogic.GetTotalNumberOfIndustriesOnTechLevel(typeof (IronWorks), ironWorks.techLvl);
            instance = ironWorks.instance != -1 ? ironWorks.instance : industryCount;
            this.ironWorksOverlay.SetupProgressBar(instance, industryCount);
            this.ironWorksOverlay.ShowProgressBarWithoutText(instance, industryCount);
            var shipyard = (Shipyard)player.GetTopBuilding(typeof (Shipyard));
            this.ShipyardContainer.EnableContainer();
            this.ShipyardContainer.SetIndustry(shipyard);
            if (shipyard.instance == -1) {
                this.ShipyardContainer.DisableContainer();
            }

            industryCount = GameLogic.GetTotalNumberOfIndustriesOnTechLevel(typeof (Shipyard), shipyard.techLvl);
            instance = shipyard.instance != -1 ? shipyard.instance : industryCount;
            this.shipyardOverlay.SetupProgressBar(instance, industryCount);
            this.shipyardOverlay.ShowProgressBarWithoutText(instance, industryCount);
        }

        /// <summary>
        /// Forwards the tk2dUIItem's own GameObject, which is the container that SetupEventHandlers
        /// attached this handler to.
        /// </summary>
        private void OnIndustrySummaryClicked(tk2dUIItem sender) {
            this.IndustrySummaryClicked(sender.gameObject);
        }

        private void HandleActionFinished(BrassInternals.Action action) {
        }

        /// <summary>
        /// Containers, overlays and FadeObject must be direct children with exactly these names; if
        /// a child is missing, Find returns null and the GetComponent call throws.
        /// </summary>
        private void PrepareReferences() {
            this.CottonMillContainer =
                this.gameObject.transform.Find("01. CottonMillContainer").GetComponent<ObjectContainerController>();
            this.PortContainer =
                this.gameObject.transform.Find("02. PortContainer").GetComponent<ObjectContainerController>();
            this.CoalMineContainer =
                this.gameObject.transform.Find("03. CoalMineContainer").GetComponent<ObjectContainerController>();
            this.IronWorksContainer =
                this.gameObject.transform.Find("04. IronWorksContainer").GetComponent<ObjectContainerController>();
            this.ShipyardContainer =
                this.gameObject.transform.Find("05. ShipyardContainer").GetComponent<ObjectContainerController>();
            this.cottonMillOverlay =
                this.gameObject.transform.Find("01. CottonMillOverlay").GetComponent<ObjectContainerOverlayController>();
            this.portOverlay =
                this.gameObject.transform.Find("02. PortOverlay").GetComponent<ObjectContainerOverlayController>();
            this.coalMineOverlay =
                this.gameObject.transform.Find("03. CoalMineOverlay").GetComponent<ObjectContainerOverlayController>();
            this.ironWorksOverlay =
                this.gameObject.transform.Find("04. IronWorksOverlay").GetComponent<ObjectContainerOverlayController>();
            this.shipyardOverlay =
                this.gameObject.transform.Find("05. ShipyardOverlay").GetComponent<ObjectContainerOverlayController>();

            this.IndustriesButton =
                GameObject.Find("/02_UI/GameSceneCamera/07. Anchor (LowerLeft)/Container/IndustriesButton");
            this.IndustriesButtonIcon =
                GameObject.Find(
                    "/02_UI/GameSceneCamera/07. Anchor (LowerLeft)/Container/IndustriesButton/ButtonBackgroundGraphic/Icon");
            this.IndustriesButtonText =
                GameObject.Find(
                    "/02_UI/GameSceneCamera/07. Anchor (LowerLeft)/Container/IndustriesButton/ButtonBackgroundGraphic/Text");
            this.IndustriesButtonTextIcon =
                GameObject.Find(
                    "/02_UI/GameSceneCamera/07. Anchor (LowerLeft)/Container/IndustriesButton/ButtonBackgroundGraphic/Text/Icon");

            this.FadeController =
                this.gameObject.transform.Find("FadeObject").GetComponent<FadeController>();
        }

        /// <summary>
        /// All five containers share one handler, and each must carry a tk2dUIItem on the same
        /// GameObject as its ObjectContainerController.
        /// </summary>
        private void SetupEventHandlers() {
            this.CottonMillContainer.GetComponent<tk2dUIItem>().OnClickUIItem += this.OnIndustrySummaryClicked;
            this.PortContainer.GetComponent<tk2dUIItem>().OnClickUIItem += this.OnIndustrySummaryClicked;
            this.CoalMineContainer.GetComponent<tk2dUIItem>().OnClickUIItem += this.OnIndustrySummaryClicked;
            this.IronWorksContainer.GetComponent<tk2dUIItem>().OnClickUIItem += this.OnIndustrySummaryClicked;
            this.ShipyardContainer.GetComponent<tk2dUIItem>().OnClickUIItem += this.OnIndustrySummaryClicked;
        }

        private void EnableDelegates() {
            GameStateEvents.ActionFinished += this.HandleActionFinished;
        }

        private void DisableDelegates() {
            GameStateEvents.ActionFinished -= this.HandleActionFinished;
        }

        private void SetupOverlays() {
            this.cottonMillOverlay.HideAll();
            this.portOverlay.HideAll();
            this.coalMineOverlay.HideAll();
            this.ironWorksOverlay.HideAll();
            this.shipyardOverlay.HideAll();
        }

        /// <summary>
        /// Stops the blink only when the flag is set, since this class starts it only under that
        /// flag. It then crossfades the button to its open look over IconFadeTime: icon to
        /// transparent, text to red, text icon to normal.
        /// </summary>
        private void ShowIndustriesSummaryComplete() {
            this.IsIndustriesSummaryVisible = true;
            this.IsIndustriesSummaryAnimating = false;
            if (this.ShouldIndustriesButtonBlinkWhenClosed) {
                this.IndustriesButton.GetComponentInChildren<ButtonHighlightComponent>().StopBlinking();
                this.IndustriesButton.GetComponentInChildren<DelayedPointerAnimation>().StopDelayedPointerAnimation();
            }

            HOTween.To(this.IndustriesButtonIcon.GetComponent<tk2dSprite>(), GameUIProperties.IconFadeTime,
                       new TweenParms().Prop("color", GameUIProperties.TransparentColor)
                                       .Ease(EaseType.EaseInOutQuad));
            HOTween.To(this.IndustriesButtonText.GetComponent<tk2dTextMesh>(), GameUIProperties.IconFadeTime,
                       new TweenParms().Prop("color", GameUIProperties.RedTextColor)
                                       .Ease(EaseType.EaseInOutQuad));
            HOTween.To(this.IndustriesButtonTextIcon.GetComponent<tk2dSprite>(), GameUIProperties.IconFadeTime,
                       new TweenParms().Prop("color", GameUIProperties.NormalColor)
                                       .Ease(EaseType.EaseInOutQuad));
        }

        /// <summary>
        /// Reverse of ShowIndustriesSummaryComplete: it restarts the blink when the flag is set and
        /// fades the button back to the closed look set in Awake, with the icon at normal and the
        /// text and text icon transparent.
        /// </summary>
        private void HideIndustriesSummaryComplete() {
            this.IsIndustriesSummaryVisible = false;
            this.IsIndustriesSummaryAnimating = false;
            if (this.ShouldIndustriesButtonBlinkWhenClosed) {
                this.IndustriesButton.GetComponentInChildren<ButtonHighlightComponent>().StartBlinking();
                this.IndustriesButton.GetComponentInChildren<DelayedPointerAnimation>().StartDelayedPointerAnimation();
            }

            HOTween.To(this.IndustriesButtonIcon.GetComponent<tk2dSprite>(), GameUIProperties.IconFadeTime,
                       new TweenParms().Prop("color", GameUIProperties.NormalColor)
                                       .Ease(EaseType.EaseInOutQuad));
            HOTween.To(this.IndustriesButtonText.GetComponent<tk2dTextMesh>(), GameUIProperties.IconFadeTime,
                       new TweenParms().Prop("color", GameUIProperties.TransparentColor)
                                       .Ease(EaseType.EaseInOutQuad));
            HOTween.To(this.IndustriesButtonTextIcon.GetComponent<tk2dSprite>(), GameUIProperties.IconFadeTime,
                       new TweenParms().Prop("color", GameUIProperties.TransparentColor)
                                       .Ease(EaseType.EaseInOutQuad));
        }
    }
}
