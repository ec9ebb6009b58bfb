/*
 * Runs one tutorial chapter. Start picks one of seven state machine factories by the chapter
 * number and registers a GameStateEventCatcher with GameStateEvents. After that, the chapter moves
 * through two routes: Fire, for what the player does on screen, and Update, which turns what the
 * catcher recorded since the last frame into triggers. The state machine calls back the public
 * Entering and Exiting methods. These show a step's text, looked up by the state's name, or hide
 * it. The catcher is the only state shared with the game, and it stays registered from Start until
 * OnDestroy.
 */
using BrassInternals;
using Stateless;
using UnityEngine;

namespace DalraRel
{
    /// <summary>
    /// Runs one tutorial chapter: moves its state machine on what the player does on the game's screen
    /// (reported through Fire: menus, locations, spots, the card discarded, the coal delivered, the action
    /// confirmed) and on what the game does by itself (caught by a GameStateEventCatcher: flips, new turns,
    /// the end of the era), and shows each step's text.
    /// </summary>
    public class TutorialPresenter : MonoBehaviour
    {
        /// <summary>
        /// The chapter, 1 to 7.
        /// </summary>
        [SerializeField]
        internal int chapter;

        /// <summary>
        /// Where a step's text is shown.
        /// </summary>
        [SerializeField]
        internal tk2dTextMesh text;

        /// <summary>
        /// Assigned only in Start, and only when chapter is 1 to 7; any other chapter value leaves
        /// it null.
        /// </summary>
        private StateMachine<TutorialState, TutorialTrigger> stateMachine;
        /// <summary>
        /// The same instance is added as an observer in Start and removed in OnDestroy; between
        /// frames it collects the game's events, and Update reads and clears it.
        /// </summary>
        private readonly GameStateEventCatcher catcher = new GameStateEventCatcher();

        /// <summary>
        /// The chapter's current step.
        /// </summary>
        public TutorialState State
        {
            // Reads the machine built in Start, so it has a value only after Start has run.
            get { return stateMachine.State; }
        }

        /// <summary>
        /// The order matters: the machine is built first, then the catcher is registered, then
        /// TutorialStarted is fired. That way, game events that follow the first step are already
        /// recorded.
        /// </summary>
        void Start()
        {
            // Each factory receives this presenter, which is how the chapter's states reach the
            // Entering and Exiting methods below.
            switch (chapter)
            {
                case 1: stateMachine = TutorialStateMachine.CreateChapter01TutorialStateMachine(this); break;
                case 2: stateMachine = TutorialStateMachine.CreateChapter02TutorialStateMachine(this); break;
                case 3: stateMachine = TutorialStateMachine.CreateChapter03TutorialStateMachine(this); break;
                case 4: stateMachine = TutorialStateMachine.CreateChapter04TutorialStateMachine(this); break;
                case 5: stateMachine = TutorialStateMachine.CreateChapter05TutorialStateMachine(this); break;
                case 6: stateMachine = TutorialStateMachine.CreateChapter06TutorialStateMachine(this); break;
                case 7: stateMachine = TutorialStateMachine.CreateChapter07TutorialStateMachine(this); break;
            }
            // Registered once for each Start; OnDestroy removes it.
            GameStateEvents.AddObserver(catcher);
            // Idle's OnEntry does not run for the state the machine starts in: the text is hidden until a step shows its own.
            HideText();
            // Chapter 6 does not take it: it starts on EndOfEraStarted.
            Fire(TutorialTrigger.TutorialStarted);
        }

        /// <summary>
        /// Fires the triggers of what the game did by itself since the last frame, in the order the game does them.
        /// </summary>
        void Update()
        {
            // All three values are read before ResetEvents. An event that the Fire calls below
            // cause arrives after the reset, so it is kept for the next frame instead of being
            // cleared unseen.
            bool flipped = catcher.IsAnotherBuildingFlipQueued();
            bool turnEnded = catcher.DidPlayerTurnEnded;
            bool periodEnded = catcher.DidGamePeriodEnded;
            // Clearing happens before firing, not after, so the catcher only ever holds events
            // that have not yet been turned into triggers.
            catcher.ResetEvents();
            // Triggers are fired in this fixed order. For example, if a building flipped and a
            // turn ended in the same frame, FlippingDetected moves a step that waits for the flip,
            // and the next step can then take NewTurnDetected. Fire drops any trigger the step of
            // that moment does not take.
            if (flipped)
            {
                Fire(TutorialTrigger.FlippingDetected);
            }
            if (turnEnded)
            {
                Fire(TutorialTrigger.NewTurnDetected);
            }
            if (periodEnded)
            {
                Fire(TutorialTrigger.EndOfEraStarted);
            }
        }

        /// <summary>
        /// Stops catching the game's events.
        /// </summary>
        void OnDestroy()
        {
            // Pairs with AddObserver in Start, so no events reach the catcher once this presenter
            // is gone.
            GameStateEvents.RemoveObserver(catcher);
        }

        /// <summary>
        /// Moves the chapter on; a trigger that the current step does not take is ignored.
        /// </summary>
        public void Fire(TutorialTrigger trigger)
        {
            // Stateless throws on a trigger the current state does not permit, so the check lets
            // the screen and Update report everything without knowing the step. A permitted
            // trigger whose guard fails is also dropped here.
            if (stateMachine.CanFire(trigger))
            {
                // Entering and Exiting callbacks of the transition run inside this call, so the
                // text has changed by the time Fire returns.
                stateMachine.Fire(trigger);
            }
        }

        /// <summary>
        /// The state's enum name is the key. For example, TutorialState.C02S15a looks up "C02S15a"
        /// in the "Tutorial" table. The text is set before the object is activated.
        /// </summary>
        private void ShowText(TutorialState state)
        {
            // Each state that calls ShowText needs an entry under its own name in the "Tutorial"
            // table.
            text.text = Language.Get(state.ToString(), "Tutorial");
            text.gameObject.SetActive(true);
        }

        /// <summary>
        /// Only deactivates the object; the last text stays in the mesh until the next ShowText
        /// overwrites it.
        /// </summary>
        private void HideText()
        {
            text.gameObject.SetActive(false);
        }

        /// <summary>
        /// Called by the state machine: each step's Entering shows that step's text; IdleEntering and
        /// the Exiting methods hide it.
        /// </summary>
        public void IdleEntering() { HideText(); }

        /// <summary>
        /// Chapter 1 has no Exiting method, so each step's text stays shown until the next step
        /// replaces it or IdleEntering hides it.
        /// </summary>
        public void C01S01Entering() { ShowText(TutorialState.C01S01); }
        public void C01S02Entering() { ShowText(TutorialState.C01S02); }
        public void C01S03Entering() { ShowText(TutorialState.C01S03); }
        public void C01S04Entering() { ShowText(TutorialState.C01S04); }
        public void C01S05Entering() { ShowText(TutorialState.C01S05); }
        public void C01S06Entering() { ShowText(TutorialState.C01S06); }

        /// <summary>
        /// Chapter 2 steps replace each other's text directly, except where an Exiting method below
        /// hides it.
        /// </summary>
        public void C02S01Entering() { ShowText(TutorialState.C02S01); }
        public void C02S02Entering() { ShowText(TutorialState.C02S02); }
        public void C02S03Entering() { ShowText(TutorialState.C02S03); }
        public void C02S04Entering() { ShowText(TutorialState.C02S04); }
        public void C02S05Entering() { ShowText(TutorialState.C02S05); }
        public void C02S06Entering() { ShowText(TutorialState.C02S06); }
        public void C02S07Entering() { ShowText(TutorialState.C02S07); }
        public void C02S08Entering() { ShowText(TutorialState.C02S08); }
        public void C02S09Entering() { ShowText(TutorialState.C02S09); }
        public void C02S10Entering() { ShowText(TutorialState.C02S10); }
        public void C02S11Entering() { ShowText(TutorialState.C02S11); }
        public void C02S12Entering() { ShowText(TutorialState.C02S12); }
        public void C02S13Entering() { ShowText(TutorialState.C02S13); }
        public void C02S14Entering() { ShowText(TutorialState.C02S14); }
        /// <summary>
        /// Hides the text on leaving this step, so a following state without a ShowText of its own
        /// shows nothing.
        /// </summary>
        public void C02S14Exiting() { HideText(); }
        public void C02S15Entering() { ShowText(TutorialState.C02S15); }
        /// <summary>
        /// States with a letter suffix use keys with that suffix, such as "C02S15a" and "C02S15b".
        /// </summary>
        public void C02S15aEntering() { ShowText(TutorialState.C02S15a); }
        public void C02S15bEntering() { ShowText(TutorialState.C02S15b); }
        /// <summary>
        /// As with C02S14, the text is gone once this step is left, until a later Entering shows
        /// another.
        /// </summary>
        public void C02S15bExiting() { HideText(); }
        public void C02S16Entering() { ShowText(TutorialState.C02S16); }
        public void C02S17Entering() { ShowText(TutorialState.C02S17); }
        public void C02S18Entering() { ShowText(TutorialState.C02S18); }
        public void C02S19Entering() { ShowText(TutorialState.C02S19); }
        public void C02S20Entering() { ShowText(TutorialState.C02S20); }
        public void C02S21Entering() { ShowText(TutorialState.C02S21); }
        public void C02S22Entering() { ShowText(TutorialState.C02S22); }
        public void C02S23Entering() { ShowText(TutorialState.C02S23); }
        public void C02S24Entering() { ShowText(TutorialState.C02S24); }
        public void C02S25Entering() { ShowText(TutorialState.C02S25); }
        public void C02S26Entering() { ShowText(TutorialState.C02S26); }
        public void C02S27Entering() { ShowText(TutorialState.C02S27); }
        public void C02S28Entering() { ShowText(TutorialState.C02S28); }
        public void C02S29Entering() { ShowText(TutorialState.C02S29); }
        public void C02S30Entering() { ShowText(TutorialState.C02S30); }
        public void C02S31Entering() { ShowText(TutorialState.C02S31); }
        public void C02S32Entering() { ShowText(TutorialState.C02S32); }

        /// <summary>
        /// Chapters 3, 4 and 5 only show text on entering; the text of the step before is
        /// overwritten, never hidden in between.
        /// </summary>
        public void C03S01Entering() { ShowText(TutorialState.C03S01); }
        public void C03S02Entering() { ShowText(TutorialState.C03S02); }
        public void C03S03Entering() { ShowText(TutorialState.C03S03); }
        public void C03S04Entering() { ShowText(TutorialState.C03S04); }
        public void C03S05Entering() { ShowText(TutorialState.C03S05); }
        public void C03S06Entering() { ShowText(TutorialState.C03S06); }
        public void C03S07Entering() { ShowText(TutorialState.C03S07); }
        public void C03S08Entering() { ShowText(TutorialState.C03S08); }
        public void C03S09Entering() { ShowText(TutorialState.C03S09); }
        public void C03S10Entering() { ShowText(TutorialState.C03S10); }
        public void C03S11Entering() { ShowText(TutorialState.C03S11); }
        public void C03S12Entering() { ShowText(TutorialState.C03S12); }
        public void C03S13Entering() { ShowText(TutorialState.C03S13); }
        public void C03S14Entering() { ShowText(TutorialState.C03S14); }
        public void C03S15Entering() { ShowText(TutorialState.C03S15); }
        public void C03S16Entering() { ShowText(TutorialState.C03S16); }
        public void C03S17Entering() { ShowText(TutorialState.C03S17); }
        public void C03S18Entering() { ShowText(TutorialState.C03S18); }
        public void C03S19Entering() { ShowText(TutorialState.C03S19); }
        public void C03S20Entering() { ShowText(TutorialState.C03S20); }
        public void C03S21Entering() { ShowText(TutorialState.C03S21); }
        public void C03S22Entering() { ShowText(TutorialState.C03S22); }
        public void C03S23Entering() { ShowText(TutorialState.C03S23); }
        public void C03S24Entering() { ShowText(TutorialState.C03S24); }

        public void C04S01Entering() { ShowText(TutorialState.C04S01); }
        public void C04S02Entering() { ShowText(TutorialState.C04S02); }
        public void C04S03Entering() { ShowText(TutorialState.C04S03); }
        public void C04S04Entering() { ShowText(TutorialState.C04S04); }
        public void C04S05Entering() { ShowText(TutorialState.C04S05); }
        public void C04S06Entering() { ShowText(TutorialState.C04S06); }
        public void C04S07Entering() { ShowText(TutorialState.C04S07); }
        public void C04S08Entering() { ShowText(TutorialState.C04S08); }
        public void C04S09Entering() { ShowText(TutorialState.C04S09); }
        public void C04S10Entering() { ShowText(TutorialState.C04S10); }
        public void C04S11Entering() { ShowText(TutorialState.C04S11); }
        public void C04S12Entering() { ShowText(TutorialState.C04S12); }
        public void C04S13Entering() { ShowText(TutorialState.C04S13); }
        public void C04S14Entering() { ShowText(TutorialState.C04S14); }
        public void C04S15Entering() { ShowText(TutorialState.C04S15); }
        public void C04S16Entering() { ShowText(TutorialState.C04S16); }
        public void C04S17Entering() { ShowText(TutorialState.C04S17); }
        public void C04S18Entering() { ShowText(TutorialState.C04S18); }
        public void C04S19Entering() { ShowText(TutorialState.C04S19); }
        public void C04S20Entering() { ShowText(TutorialState.C04S20); }
        public void C04S21Entering() { ShowText(TutorialState.C04S21); }

        public void C05S01Entering() { ShowText(TutorialState.C05S01); }
        public void C05S02Entering() { ShowText(TutorialState.C05S02); }
        public void C05S03Entering() { ShowText(TutorialState.C05S03); }
        public void C05S04Entering() { ShowText(TutorialState.C05S04); }
        public void C05S05Entering() { ShowText(TutorialState.C05S05); }
        public void C05S06Entering() { ShowText(TutorialState.C05S06); }
        public void C05S07Entering() { ShowText(TutorialState.C05S07); }
        public void C05S08Entering() { ShowText(TutorialState.C05S08); }

        /// <summary>
        /// Chapter 6 starts on EndOfEraStarted, not TutorialStarted, so its first text appears only
        /// after Update sees the end of the era.
        /// </summary>
        public void C06S01Entering() { ShowText(TutorialState.C06S01); }
        public void C06S02Entering() { ShowText(TutorialState.C06S02); }
        public void C06S03Entering() { ShowText(TutorialState.C06S03); }
        /// <summary>
        /// In chapter 6, steps 3, 5, 7 and 9 each hide their text on exit, so the screen is clear
        /// between those steps and the next.
        /// </summary>
        public void C06S03Exiting() { HideText(); }
        public void C06S04Entering() { ShowText(TutorialState.C06S04); }
        public void C06S05Entering() { ShowText(TutorialState.C06S05); }
        /// <summary>
        /// Same as C06S03Exiting: the text is hidden when this step is left.
        /// </summary>
        public void C06S05Exiting() { HideText(); }
        public void C06S06Entering() { ShowText(TutorialState.C06S06); }
        public void C06S07Entering() { ShowText(TutorialState.C06S07); }
        /// <summary>
        /// Same as C06S03Exiting: the text is hidden when this step is left.
        /// </summary>
        public void C06S07Exiting() { HideText(); }
        public void C06S08Entering() { ShowText(TutorialState.C06S08); }
        public void C06S09Entering() { ShowText(TutorialState.C06S09); }
        /// <summary>
        /// Same as C06S03Exiting: the text is hidden when this step is left.
        /// </summary>
        public void C06S09Exiting() { HideText(); }
        public void C06S10Entering() { ShowText(TutorialState.C06S10); }
        public void C06S11Entering() { ShowText(TutorialState.C06S11); }

        /// <summary>
        /// Chapter 7 steps show their text on entry like the other chapters; only C07S10 hides it
        /// on exit.
        /// </summary>
        public void C07S01Entering() { ShowText(TutorialState.C07S01); }
        public void C07S02Entering() { ShowText(TutorialState.C07S02); }
        public void C07S03Entering() { ShowText(TutorialState.C07S03); }
        public void C07S04Entering() { ShowText(TutorialState.C07S04); }
        public void C07S05Entering() { ShowText(TutorialState.C07S05); }
        public void C07S06Entering() { ShowText(TutorialState.C07S06); }
        public void C07S07Entering() { ShowText(TutorialState.C07S07); }
        public void C07S08Entering() { ShowText(TutorialState.C07S08); }
        public void C07S09Entering() { ShowText(TutorialState.C07S09); }
        public void C07S10Entering() { ShowText(TutorialState.C07S10); }
        /// <summary>
        /// Leaving step 10 hides its text, so only the entering of C07S11 or another step brings
        /// text back.
        /// </summary>
        public void C07S10Exiting() { HideText(); }
        public void C07S11Entering() { ShowText(TutorialState.C07S11); }
        public void C07S12Entering() { ShowText(TutorialState.C07S12); }
    }
}
