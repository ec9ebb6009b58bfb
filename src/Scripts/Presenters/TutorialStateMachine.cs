/*
 * Builds one Stateless state machine per tutorial chapter. Each machine is a mostly linear chain
 * of states that starts in Idle and moves forward one step for each permitted trigger. The entry
 * actions of the states, and a few exit actions, call the matching method on the TutorialPresenter
 * passed in. The presenter therefore carries out each step, while this code only fixes the order
 * of the steps and which game event moves each one forward. A trigger moves the machine only when
 * the current state permits it, so the same trigger, such as TutorialAdvanced, leads to a
 * different step depending on where the chapter is. Every machine built here also registers one
 * shared handler that logs each transition.
 */
using Stateless;

namespace DalraRel
{
    /// <summary>
    /// Holds only static factory methods and a static handler and keeps no fields. Each factory
    /// call returns a new, independent machine bound to the presenter given.
    /// </summary>
    public class TutorialStateMachine
    {
        /// <summary>
        /// Chapter 01 uses no game events after the start. TutorialStarted leaves Idle, and then
        /// five TutorialAdvanced fires step through C01S01 to C01S06, each entry calling the
        /// presenter's method of the same name.
        /// </summary>
        public static StateMachine<TutorialState, TutorialTrigger> CreateChapter01TutorialStateMachine(TutorialPresenter presenter)
        {
            // Idle is only the starting state here. The machine leaves it when the chapter's start
            // trigger is fired by whoever holds the returned machine.
            var stateMachine = new StateMachine<TutorialState, TutorialTrigger>(TutorialState.Idle);

            // Idle permits only TutorialStarted. Under Stateless's default handling, firing any
            // other trigger while idle throws, so callers must start the chapter before they
            // advance it.
            stateMachine.Configure(TutorialState.Idle)
                .OnEntry(x => presenter.IdleEntering())
                .Permit(TutorialTrigger.TutorialStarted, TutorialState.C01S01);

            // The lambda's argument x is the Transition being taken, and it is ignored. The
            // presenter call runs after the machine has moved from Idle into C01S01.
            stateMachine.Configure(TutorialState.C01S01)
                .OnEntry(x => presenter.C01S01Entering())
                .Permit(TutorialTrigger.TutorialAdvanced, TutorialState.C01S02);

            stateMachine.Configure(TutorialState.C01S02)
                .OnEntry(x => presenter.C01S02Entering())
                .Permit(TutorialTrigger.TutorialAdvanced, TutorialState.C01S03);

            stateMachine.Configure(TutorialState.C01S03)
                .OnEntry(x => presenter.C01S03Entering())
                .Permit(TutorialTrigger.TutorialAdvanced, TutorialState.C01S04);

            stateMachine.Configure(TutorialState.C01S04)
                .OnEntry(x => presenter.C01S04Entering())
                .Permit(TutorialTrigger.TutorialAdvanced, TutorialState.C01S05);

            stateMachine.Configure(TutorialState.C01S05)
                .OnEntry(x => presenter.C01S05Entering())
                .Permit(TutorialTrigger.TutorialAdvanced, TutorialState.C01S06);

            // C01S06 permits no trigger, so it ends the chapter. Once the machine is here, any
            // further Fire call is rejected and the state does not change.
            stateMachine.Configure(TutorialState.C01S06)
                .OnEntry(x => presenter.C01S06Entering());

            // Registered after every state is configured. The handler then runs on each transition
            // this machine takes, so every step of the chapter is logged with its source and
            // destination.
            stateMachine.OnTransitioned(TutorialStateMachineTransitionHandler);

            // Nothing here fires a trigger. The caller drives the chapter by firing triggers on
            // the returned machine.
            return stateMachine;
        }

        /// <summary>
        /// Chapter 02 mixes TutorialAdvanced steps with steps that wait for game events, such as
        /// opening menus, choosing spots, discarding a card or a new turn. For example, from Idle,
        /// TutorialStarted followed by seven TutorialAdvanced fires reaches C02S08, and from there
        /// only BuildMenuOpened goes further.
        /// </summary>
        public static StateMachine<TutorialState, TutorialTrigger> CreateChapter02TutorialStateMachine(TutorialPresenter presenter)
        {
            var stateMachine = new StateMachine<TutorialState, TutorialTrigger>(TutorialState.Idle);

            stateMachine.Configure(TutorialState.Idle)
                .OnEntry(x => presenter.IdleEntering())
                .Permit(TutorialTrigger.TutorialStarted, TutorialState.C02S01);

            stateMachine.Configure(TutorialState.C02S01)
                .OnEntry(x => presenter.C02S01Entering())
                .Permit(TutorialTrigger.TutorialAdvanced, TutorialState.C02S02);

            stateMachine.Configure(TutorialState.C02S02)
                .OnEntry(x => presenter.C02S02Entering())
                .Permit(TutorialTrigger.TutorialAdvanced, TutorialState.C02S03);

            stateMachine.Configure(TutorialState.C02S03)
                .OnEntry(x => presenter.C02S03Entering())
                .Permit(TutorialTrigger.TutorialAdvanced, TutorialState.C02S04);

            stateMachine.Configure(TutorialState.C02S04)
                .OnEntry(x => presenter.C02S04Entering())
                .Permit(TutorialTrigger.TutorialAdvanced, TutorialState.C02S05);

            stateMachine.Configure(TutorialState.C02S05)
                .OnEntry(x => presenter.C02S05Entering())
                .Permit(TutorialTrigger.TutorialAdvanced, TutorialState.C02S06);

            stateMachine.Configure(TutorialState.C02S06)
                .OnEntry(x => presenter.C02S06Entering())
                .Permit(TutorialTrigger.TutorialAdvanced, TutorialState.C02S07);

            stateMachine.Configure(TutorialState.C02S07)
                .OnEntry(x => presenter.C02S07Entering())
                .Permit(TutorialTrigger.TutorialAdvanced, TutorialState.C02S08);

            // From here the chain waits for the build action in a fixed order: menu opened,
            // location selected, spot selected, card discarded. A TutorialAdvanced fired during
            // these steps is not permitted and is rejected.
            stateMachine.Configure(TutorialState.C02S08)
                .OnEntry(x => presenter.C02S08Entering())
                .Permit(TutorialTrigger.BuildMenuOpened, TutorialState.C02S09);

            stateMachine.Configure(TutorialState.C02S09)
                .OnEntry(x => presenter.C02S09Entering())
                .Permit(TutorialTrigger.BuildingLocationSelected, TutorialState.C02S10);

            stateMachine.Configure(TutorialState.C02S10)
                .OnEntry(x => presenter.C02S10Entering())
                .Permit(TutorialTrigger.BuildingSpotSelected, TutorialState.C02S11);

            stateMachine.Configure(TutorialState.C02S11)
                .OnEntry(x => presenter.C02S11Entering())
                .Permit(TutorialTrigger.CardDiscarded, TutorialState.C02S12);

            // NewTurnDetected is the only trigger out of C02S12, so the tutorial holds here until
            // the game reports a new turn.
            stateMachine.Configure(TutorialState.C02S12)
                .OnEntry(x => presenter.C02S12Entering())
                .Permit(TutorialTrigger.NewTurnDetected, TutorialState.C02S13);

            stateMachine.Configure(TutorialState.C02S13)
                .OnEntry(x => presenter.C02S13Entering())
                .Permit(TutorialTrigger.TutorialAdvanced, TutorialState.C02S14);

            // C02S14Exiting runs when TutorialAdvanced leaves this state and before
            // C02S15Entering. This lets the presenter undo what its entry set up before the next
            // step begins.
            stateMachine.Configure(TutorialState.C02S14)
                .OnEntry(x => presenter.C02S14Entering())
                .OnExit(x => presenter.C02S14Exiting())
                .Permit(TutorialTrigger.TutorialAdvanced, TutorialState.C02S15);

            // The same trigger is used twice in a row here. The first NewTurnPopupClosed moves to
            // C02S15a, the second moves to C02S15b, and only then does NewTurnDetected lead on to
            // C02S16.
            stateMachine.Configure(TutorialState.C02S15)
                .OnEntry(x => presenter.C02S15Entering())
                .Permit(TutorialTrigger.NewTurnPopupClosed, TutorialState.C02S15a);

            stateMachine.Configure(TutorialState.C02S15a)
                .OnEntry(x => presenter.C02S15aEntering())
                .Permit(TutorialTrigger.NewTurnPopupClosed, TutorialState.C02S15b);

            // C02S15bExiting runs as NewTurnDetected moves the machine to C02S16, before that
            // state's entry action.
            stateMachine.Configure(TutorialState.C02S15b)
                .OnEntry(x => presenter.C02S15bEntering())
                .OnExit(x => presenter.C02S15bExiting())
                .Permit(TutorialTrigger.NewTurnDetected, TutorialState.C02S16);

            stateMachine.Configure(TutorialState.C02S16)
                .OnEntry(x => presenter.C02S16Entering())
                .Permit(TutorialTrigger.NewTurnPopupClosed, TutorialState.C02S17);

            stateMachine.Configure(TutorialState.C02S17)
                .OnEntry(x => presenter.C02S17Entering())
                .Permit(TutorialTrigger.TutorialAdvanced, TutorialState.C02S18);

            stateMachine.Configure(TutorialState.C02S18)
                .OnEntry(x => presenter.C02S18Entering())
                .Permit(TutorialTrigger.TutorialAdvanced, TutorialState.C02S19);

            stateMachine.Configure(TutorialState.C02S19)
                .OnEntry(x => presenter.C02S19Entering())
                .Permit(TutorialTrigger.TutorialAdvanced, TutorialState.C02S20);

            // The connection steps have the same shape as the build steps but in a different
            // order. The card is discarded right after the menu opens and before the location and
            // spot are chosen, and ActionConfirmed then finishes the action.
            stateMachine.Configure(TutorialState.C02S20)
                .OnEntry(x => presenter.C02S20Entering())
                .Permit(TutorialTrigger.ConnectionMenuOpened, TutorialState.C02S21);

            stateMachine.Configure(TutorialState.C02S21)
                .OnEntry(x => presenter.C02S21Entering())
                .Permit(TutorialTrigger.CardDiscarded, TutorialState.C02S22);

            stateMachine.Configure(TutorialState.C02S22)
                .OnEntry(x => presenter.C02S22Entering())
                .Permit(TutorialTrigger.ConnectionLocationSelected, TutorialState.C02S23);

            stateMachine.Configure(TutorialState.C02S23)
                .OnEntry(x => presenter.C02S23Entering())
                .Permit(TutorialTrigger.ConnectionSpotSelected, TutorialState.C02S24);

            stateMachine.Configure(TutorialState.C02S24)
                .OnEntry(x => presenter.C02S24Entering())
                .Permit(TutorialTrigger.ActionConfirmed, TutorialState.C02S25);

            stateMachine.Configure(TutorialState.C02S25)
                .OnEntry(x => presenter.C02S25Entering())
                .Permit(TutorialTrigger.TutorialAdvanced, TutorialState.C02S26);

            stateMachine.Configure(TutorialState.C02S26)
                .OnEntry(x => presenter.C02S26Entering())
                .Permit(TutorialTrigger.TutorialAdvanced, TutorialState.C02S27);

            // A second build action. These states are distinct from C02S08 to C02S11, so the same
            // triggers now reach new presenter steps, and this time ActionConfirmed is needed
            // after the discard.
            stateMachine.Configure(TutorialState.C02S27)
                .OnEntry(x => presenter.C02S27Entering())
                .Permit(TutorialTrigger.BuildMenuOpened, TutorialState.C02S28);

            stateMachine.Configure(TutorialState.C02S28)
                .OnEntry(x => presenter.C02S28Entering())
                .Permit(TutorialTrigger.BuildingLocationSelected, TutorialState.C02S29);

            stateMachine.Configure(TutorialState.C02S29)
                .OnEntry(x => presenter.C02S29Entering())
                .Permit(TutorialTrigger.BuildingSpotSelected, TutorialState.C02S30);

            stateMachine.Configure(TutorialState.C02S30)
                .OnEntry(x => presenter.C02S30Entering())
                .Permit(TutorialTrigger.CardDiscarded, TutorialState.C02S31);

            stateMachine.Configure(TutorialState.C02S31)
                .OnEntry(x => presenter.C02S31Entering())
                .Permit(TutorialTrigger.ActionConfirmed, TutorialState.C02S32);

            // The last step that calls the presenter. NewTurnDetected moves on to C02S32a.
            stateMachine.Configure(TutorialState.C02S32)
                .OnEntry(x => presenter.C02S32Entering())
                .Permit(TutorialTrigger.NewTurnDetected, TutorialState.C02S32a);

            // C02S32a has no entry action and permits no trigger. Reaching it calls nothing on the
            // presenter and ends the chapter, and any later trigger is rejected.
            stateMachine.Configure(TutorialState.C02S32a);

            // Uses the same logging handler as every other chapter machine.
            stateMachine.OnTransitioned(TutorialStateMachineTransitionHandler);

            return stateMachine;
        }

        /// <summary>
        /// Chapter 03 walks through a build action that ends with coal transport and confirmation,
        /// and then a development action. The development action's menu, details and iron popover
        /// steps are taken twice, through distinct states.
        /// </summary>
        public static StateMachine<TutorialState, TutorialTrigger> CreateChapter03TutorialStateMachine(TutorialPresenter presenter)
        {
            var stateMachine = new StateMachine<TutorialState, TutorialTrigger>(TutorialState.Idle);

            stateMachine.Configure(TutorialState.Idle)
                .OnEntry(x => presenter.IdleEntering())
                .Permit(TutorialTrigger.TutorialStarted, TutorialState.C03S01);

            stateMachine.Configure(TutorialState.C03S01)
                .OnEntry(x => presenter.C03S01Entering())
                .Permit(TutorialTrigger.TutorialAdvanced, TutorialState.C03S02);

            stateMachine.Configure(TutorialState.C03S02)
                .OnEntry(x => presenter.C03S02Entering())
                .Permit(TutorialTrigger.TutorialAdvanced, TutorialState.C03S03);

            stateMachine.Configure(TutorialState.C03S03)
                .OnEntry(x => presenter.C03S03Entering())
                .Permit(TutorialTrigger.TutorialAdvanced, TutorialState.C03S04);

            stateMachine.Configure(TutorialState.C03S04)
                .OnEntry(x => presenter.C03S04Entering())
                .Permit(TutorialTrigger.BuildMenuOpened, TutorialState.C03S05);

            stateMachine.Configure(TutorialState.C03S05)
                .OnEntry(x => presenter.C03S05Entering())
                .Permit(TutorialTrigger.BuildingLocationSelected, TutorialState.C03S06);

            stateMachine.Configure(TutorialState.C03S06)
                .OnEntry(x => presenter.C03S06Entering())
                .Permit(TutorialTrigger.BuildingSpotSelected, TutorialState.C03S07);

            stateMachine.Configure(TutorialState.C03S07)
                .OnEntry(x => presenter.C03S07Entering())
                .Permit(TutorialTrigger.CardDiscarded, TutorialState.C03S08);

            // CoalTransported must arrive between the discard and ActionConfirmed. An
            // ActionConfirmed fired while in C03S08 is rejected.
            stateMachine.Configure(TutorialState.C03S08)
                .OnEntry(x => presenter.C03S08Entering())
                .Permit(TutorialTrigger.CoalTransported, TutorialState.C03S09);

            stateMachine.Configure(TutorialState.C03S09)
                .OnEntry(x => presenter.C03S09Entering())
                .Permit(TutorialTrigger.ActionConfirmed, TutorialState.C03S10);

            stateMachine.Configure(TutorialState.C03S10)
                .OnEntry(x => presenter.C03S10Entering())
                .Permit(TutorialTrigger.TutorialAdvanced, TutorialState.C03S11);

            stateMachine.Configure(TutorialState.C03S11)
                .OnEntry(x => presenter.C03S11Entering())
                .Permit(TutorialTrigger.TutorialAdvanced, TutorialState.C03S12);

            stateMachine.Configure(TutorialState.C03S12)
                .OnEntry(x => presenter.C03S12Entering())
                .Permit(TutorialTrigger.TutorialAdvanced, TutorialState.C03S13);

            stateMachine.Configure(TutorialState.C03S13)
                .OnEntry(x => presenter.C03S13Entering())
                .Permit(TutorialTrigger.TutorialAdvanced, TutorialState.C03S14);

            stateMachine.Configure(TutorialState.C03S14)
                .OnEntry(x => presenter.C03S14Entering())
                .Permit(TutorialTrigger.TutorialAdvanced, TutorialState.C03S15);

            // DevelopmentActionStarted opens the first round. After IronPopoversOpened,
            // ComplexActionPopupAnimationCompleted in C03S19 opens a second round of
            // DevelopmentMenuOpened, DevelopmentDetailsOpened and IronPopoversOpened through
            // C03S20 to C03S22, and ActionConfirmed follows.
            stateMachine.Configure(TutorialState.C03S15)
                .OnEntry(x => presenter.C03S15Entering())
                .Permit(TutorialTrigger.DevelopmentActionStarted, TutorialState.C03S16);

            stateMachine.Configure(TutorialState.C03S16)
                .OnEntry(x => presenter.C03S16Entering())
                .Permit(TutorialTrigger.DevelopmentMenuOpened, TutorialState.C03S17);

            stateMachine.Configure(TutorialState.C03S17)
                .OnEntry(x => presenter.C03S17Entering())
                .Permit(TutorialTrigger.DevelopmentDetailsOpened, TutorialState.C03S18);

            stateMachine.Configure(TutorialState.C03S18)
                .OnEntry(x => presenter.C03S18Entering())
                .Permit(TutorialTrigger.IronPopoversOpened, TutorialState.C03S19);

            stateMachine.Configure(TutorialState.C03S19)
                .OnEntry(x => presenter.C03S19Entering())
                .Permit(TutorialTrigger.ComplexActionPopupAnimationCompleted, TutorialState.C03S20);

            // These triggers repeat those of C03S16 to C03S18. Because the current state differs,
            // each trigger reaches a new presenter step instead of an earlier one.
            stateMachine.Configure(TutorialState.C03S20)
                .OnEntry(x => presenter.C03S20Entering())
                .Permit(TutorialTrigger.DevelopmentMenuOpened, TutorialState.C03S21);

            stateMachine.Configure(TutorialState.C03S21)
                .OnEntry(x => presenter.C03S21Entering())
                .Permit(TutorialTrigger.DevelopmentDetailsOpened, TutorialState.C03S22);

            stateMachine.Configure(TutorialState.C03S22)
                .OnEntry(x => presenter.C03S22Entering())
                .Permit(TutorialTrigger.IronPopoversOpened, TutorialState.C03S23);

            stateMachine.Configure(TutorialState.C03S23)
                .OnEntry(x => presenter.C03S23Entering())
                .Permit(TutorialTrigger.ActionConfirmed, TutorialState.C03S24);

            // NewTurnDetected leaves the last step that calls the presenter.
            stateMachine.Configure(TutorialState.C03S24)
                .OnEntry(x => presenter.C03S24Entering())
                .Permit(TutorialTrigger.NewTurnDetected, TutorialState.C03S24a);

            // C03S24a is configured with nothing, so reaching it calls nothing on the presenter
            // and ends the chapter.
            stateMachine.Configure(TutorialState.C03S24a);


            stateMachine.OnTransitioned(TutorialStateMachineTransitionHandler);

            return stateMachine;
        }

        /// <summary>
        /// Chapter 04: after the start, six TutorialAdvanced fires reach C04S07, and two
        /// sell-cotton passes follow. The first pass has a card discard after its start and the
        /// second has none. Each pass then picks a source location, a source, a destination
        /// location and a destination.
        /// </summary>
        public static StateMachine<TutorialState, TutorialTrigger> CreateChapter04TutorialStateMachine(TutorialPresenter presenter)
        {
            var stateMachine = new StateMachine<TutorialState, TutorialTrigger>(TutorialState.Idle);

            stateMachine.Configure(TutorialState.Idle)
                .OnEntry(x => presenter.IdleEntering())
                .Permit(TutorialTrigger.TutorialStarted, TutorialState.C04S01);

            stateMachine.Configure(TutorialState.C04S01)
                .OnEntry(x => presenter.C04S01Entering())
                .Permit(TutorialTrigger.TutorialAdvanced, TutorialState.C04S02);

            stateMachine.Configure(TutorialState.C04S02)
                .OnEntry(x => presenter.C04S02Entering())
                .Permit(TutorialTrigger.TutorialAdvanced, TutorialState.C04S03);

            stateMachine.Configure(TutorialState.C04S03)
                .OnEntry(x => presenter.C04S03Entering())
                .Permit(TutorialTrigger.TutorialAdvanced, TutorialState.C04S04);

            stateMachine.Configure(TutorialState.C04S04)
                .OnEntry(x => presenter.C04S04Entering())
                .Permit(TutorialTrigger.TutorialAdvanced, TutorialState.C04S05);

            stateMachine.Configure(TutorialState.C04S05)
                .OnEntry(x => presenter.C04S05Entering())
                .Permit(TutorialTrigger.TutorialAdvanced, TutorialState.C04S06);

            stateMachine.Configure(TutorialState.C04S06)
                .OnEntry(x => presenter.C04S06Entering())
                .Permit(TutorialTrigger.TutorialAdvanced, TutorialState.C04S07);

            stateMachine.Configure(TutorialState.C04S07)
                .OnEntry(x => presenter.C04S07Entering())
                .Permit(TutorialTrigger.SellCottonActionStarted, TutorialState.C04S08);

            stateMachine.Configure(TutorialState.C04S08)
                .OnEntry(x => presenter.C04S08Entering())
                .Permit(TutorialTrigger.CardDiscarded, TutorialState.C04S09);

            stateMachine.Configure(TutorialState.C04S09)
                .OnEntry(x => presenter.C04S09Entering())
                .Permit(TutorialTrigger.SellCottonSourceLocationSelected, TutorialState.C04S10);

            stateMachine.Configure(TutorialState.C04S10)
                .OnEntry(x => presenter.C04S10Entering())
                .Permit(TutorialTrigger.SellCottonSourceSelected, TutorialState.C04S11);

            stateMachine.Configure(TutorialState.C04S11)
                .OnEntry(x => presenter.C04S11Entering())
                .Permit(TutorialTrigger.SellCottonDestinationLocationSelected, TutorialState.C04S12);

            stateMachine.Configure(TutorialState.C04S12)
                .OnEntry(x => presenter.C04S12Entering())
                .Permit(TutorialTrigger.SellCottonDestinationSelected, TutorialState.C04S13);

            // ComplexActionPopupAnimationCompleted separates the two passes. The second
            // SellCottonActionStarted is accepted only after this animation reports that it has
            // finished.
            stateMachine.Configure(TutorialState.C04S13)
                .OnEntry(x => presenter.C04S13Entering())
                .Permit(TutorialTrigger.ComplexActionPopupAnimationCompleted, TutorialState.C04S14);

            stateMachine.Configure(TutorialState.C04S14)
                .OnEntry(x => presenter.C04S14Entering())
                .Permit(TutorialTrigger.SellCottonActionStarted, TutorialState.C04S15);

            stateMachine.Configure(TutorialState.C04S15)
                .OnEntry(x => presenter.C04S15Entering())
                .Permit(TutorialTrigger.SellCottonSourceLocationSelected, TutorialState.C04S16);

            stateMachine.Configure(TutorialState.C04S16)
                .OnEntry(x => presenter.C04S16Entering())
                .Permit(TutorialTrigger.SellCottonSourceSelected, TutorialState.C04S17);

            stateMachine.Configure(TutorialState.C04S17)
                .OnEntry(x => presenter.C04S17Entering())
                .Permit(TutorialTrigger.SellCottonDestinationLocationSelected, TutorialState.C04S18);

            stateMachine.Configure(TutorialState.C04S18)
                .OnEntry(x => presenter.C04S18Entering())
                .Permit(TutorialTrigger.SellCottonDestinationSelected, TutorialState.C04S19);

            // Only the second pass ends with ActionConfirmed. The first pass ends at C04S13, where
            // it waits for the animation trigger.
            stateMachine.Configure(TutorialState.C04S19)
                .OnEntry(x => presenter.C04S19Entering())
                .Permit(TutorialTrigger.ActionConfirmed, TutorialState.C04S20);

            // PostActionAnimationEnded holds the tutorial after confirmation until the action's
            // animation finishes. NewTurnDetected in C04S21 then leads to C04S21a.
            stateMachine.Configure(TutorialState.C04S20)
                .OnEntry(x => presenter.C04S20Entering())
                .Permit(TutorialTrigger.PostActionAnimationEnded, TutorialState.C04S21);

            stateMachine.Configure(TutorialState.C04S21)
                .OnEntry(x => presenter.C04S21Entering())
                .Permit(TutorialTrigger.NewTurnDetected, TutorialState.C04S21a);

            // C04S21a is terminal and has no entry action, so the chapter ends without another
            // presenter call.
            stateMachine.Configure(TutorialState.C04S21a);


            stateMachine.OnTransitioned(TutorialStateMachineTransitionHandler);

            return stateMachine;
        }

        /// <summary>
        /// Chapter 05: the start, then two TutorialAdvanced steps, then a take-loan action in this
        /// order: action started, card discarded, amount selected, confirmed, post-action animation
        /// ended, and finally a new turn.
        /// </summary>
        public static StateMachine<TutorialState, TutorialTrigger> CreateChapter05TutorialStateMachine(TutorialPresenter presenter)
        {
            var stateMachine = new StateMachine<TutorialState, TutorialTrigger>(TutorialState.Idle);

            stateMachine.Configure(TutorialState.Idle)
                .OnEntry(x => presenter.IdleEntering())
                .Permit(TutorialTrigger.TutorialStarted, TutorialState.C05S01);

            stateMachine.Configure(TutorialState.C05S01)
                .OnEntry(x => presenter.C05S01Entering())
                .Permit(TutorialTrigger.TutorialAdvanced, TutorialState.C05S02);

            stateMachine.Configure(TutorialState.C05S02)
                .OnEntry(x => presenter.C05S02Entering())
                .Permit(TutorialTrigger.TutorialAdvanced, TutorialState.C05S03);

            stateMachine.Configure(TutorialState.C05S03)
                .OnEntry(x => presenter.C05S03Entering())
                .Permit(TutorialTrigger.TakeLoanActionStarted, TutorialState.C05S04);

            stateMachine.Configure(TutorialState.C05S04)
                .OnEntry(x => presenter.C05S04Entering())
                .Permit(TutorialTrigger.CardDiscarded, TutorialState.C05S05);

            stateMachine.Configure(TutorialState.C05S05)
                .OnEntry(x => presenter.C05S05Entering())
                .Permit(TutorialTrigger.LoanAmountSelected, TutorialState.C05S06);

            stateMachine.Configure(TutorialState.C05S06)
                .OnEntry(x => presenter.C05S06Entering())
                .Permit(TutorialTrigger.ActionConfirmed, TutorialState.C05S07);

            stateMachine.Configure(TutorialState.C05S07)
                .OnEntry(x => presenter.C05S07Entering())
                .Permit(TutorialTrigger.PostActionAnimationEnded, TutorialState.C05S08);

            // C05S09 is the target of NewTurnDetected but is never configured in this method. The
            // machine enters it with no entry action and no permitted trigger, so the chapter ends
            // there.
            stateMachine.Configure(TutorialState.C05S08)
                .OnEntry(x => presenter.C05S08Entering())
                .Permit(TutorialTrigger.NewTurnDetected, TutorialState.C05S09);

            // Uses the same shared logging handler.
            stateMachine.OnTransitioned(TutorialStateMachineTransitionHandler);

            return stateMachine;
        }

        /// <summary>
        /// Chapter 06 starts on EndOfEraStarted instead of TutorialStarted, so it begins when the
        /// game reports the end of an era rather than on an explicit start. It alternates between
        /// TutorialAdvanced steps and steps that wait for each end-of-era phase to report that it
        /// has completed.
        /// </summary>
        public static StateMachine<TutorialState, TutorialTrigger> CreateChapter06TutorialStateMachine(TutorialPresenter presenter)
        {
            var stateMachine = new StateMachine<TutorialState, TutorialTrigger>(TutorialState.Idle);

            stateMachine.Configure(TutorialState.Idle)
                .OnEntry(x => presenter.IdleEntering())
                .Permit(TutorialTrigger.EndOfEraStarted, TutorialState.C06S01);

            stateMachine.Configure(TutorialState.C06S01)
                .OnEntry(x => presenter.C06S01Entering())
                .Permit(TutorialTrigger.TutorialAdvanced, TutorialState.C06S02);

            stateMachine.Configure(TutorialState.C06S02)
                .OnEntry(x => presenter.C06S02Entering())
                .Permit(TutorialTrigger.TutorialAdvanced, TutorialState.C06S03);

            // Four states in this chapter, C06S03, C06S05, C06S07 and C06S09, have exit actions.
            // Each exit action runs as TutorialAdvanced leaves the state, before the next state's
            // entry, so the presenter can tear down what the entry set up.
            stateMachine.Configure(TutorialState.C06S03)
                .OnEntry(x => presenter.C06S03Entering())
                .OnExit(x => presenter.C06S03Exiting())
                .Permit(TutorialTrigger.TutorialAdvanced, TutorialState.C06S04);

            // Holds until EndOfEraSummaryClosed is fired. TutorialAdvanced fired here is rejected.
            stateMachine.Configure(TutorialState.C06S04)
                .OnEntry(x => presenter.C06S04Entering())
                .Permit(TutorialTrigger.EndOfEraSummaryClosed, TutorialState.C06S05);

            stateMachine.Configure(TutorialState.C06S05)
                .OnEntry(x => presenter.C06S05Entering())
                .OnExit(x => presenter.C06S05Exiting())
                .Permit(TutorialTrigger.TutorialAdvanced, TutorialState.C06S06);

            // Retire-connections and score-for-buildings completion each move the chapter forward,
            // and a TutorialAdvanced step with an exit action sits between them.
            stateMachine.Configure(TutorialState.C06S06)
                .OnEntry(x => presenter.C06S06Entering())
                .Permit(TutorialTrigger.EndOfEraRetireConnectionsCompleted, TutorialState.C06S07);

            stateMachine.Configure(TutorialState.C06S07)
                .OnEntry(x => presenter.C06S07Entering())
                .OnExit(x => presenter.C06S07Exiting())
                .Permit(TutorialTrigger.TutorialAdvanced, TutorialState.C06S08);

            stateMachine.Configure(TutorialState.C06S08)
                .OnEntry(x => presenter.C06S08Entering())
                .Permit(TutorialTrigger.EndOfEraScoreForBuildingsCompleted, TutorialState.C06S09);

            stateMachine.Configure(TutorialState.C06S09)
                .OnEntry(x => presenter.C06S09Entering())
                .OnExit(x => presenter.C06S09Exiting())
                .Permit(TutorialTrigger.TutorialAdvanced, TutorialState.C06S10);

            // EndOfEraCompleted leads to C06S11. Its entry is the chapter's last presenter call,
            // and it permits no further trigger.
            stateMachine.Configure(TutorialState.C06S10)
                .OnEntry(x => presenter.C06S10Entering())
                .Permit(TutorialTrigger.EndOfEraCompleted, TutorialState.C06S11);

            stateMachine.Configure(TutorialState.C06S11)
                .OnEntry(x => presenter.C06S11Entering());

            stateMachine.OnTransitioned(TutorialStateMachineTransitionHandler);

            return stateMachine;
        }

        /// <summary>
        /// Chapter 07 repeats the build-with-coal shape of chapter 03. After ActionConfirmed it
        /// waits for FlippingDetected before continuing, and it finishes on a new turn.
        /// </summary>
        public static StateMachine<TutorialState, TutorialTrigger> CreateChapter07TutorialStateMachine(TutorialPresenter presenter)
        {
            var stateMachine = new StateMachine<TutorialState, TutorialTrigger>(TutorialState.Idle);

            stateMachine.Configure(TutorialState.Idle)
                .OnEntry(x => presenter.IdleEntering())
                .Permit(TutorialTrigger.TutorialStarted, TutorialState.C07S01);

            stateMachine.Configure(TutorialState.C07S01)
                .OnEntry(x => presenter.C07S01Entering())
                .Permit(TutorialTrigger.TutorialAdvanced, TutorialState.C07S02);

            stateMachine.Configure(TutorialState.C07S02)
                .OnEntry(x => presenter.C07S02Entering())
                .Permit(TutorialTrigger.TutorialAdvanced, TutorialState.C07S03);

            stateMachine.Configure(TutorialState.C07S03)
                .OnEntry(x => presenter.C07S03Entering())
                .Permit(TutorialTrigger.TutorialAdvanced, TutorialState.C07S04);

            stateMachine.Configure(TutorialState.C07S04)
                .OnEntry(x => presenter.C07S04Entering())
                .Permit(TutorialTrigger.BuildMenuOpened, TutorialState.C07S05);

            stateMachine.Configure(TutorialState.C07S05)
                .OnEntry(x => presenter.C07S05Entering())
                .Permit(TutorialTrigger.BuildingLocationSelected, TutorialState.C07S06);

            stateMachine.Configure(TutorialState.C07S06)
                .OnEntry(x => presenter.C07S06Entering())
                .Permit(TutorialTrigger.BuildingSpotSelected, TutorialState.C07S07);

            stateMachine.Configure(TutorialState.C07S07)
                .OnEntry(x => presenter.C07S07Entering())
                .Permit(TutorialTrigger.CardDiscarded, TutorialState.C07S08);

            stateMachine.Configure(TutorialState.C07S08)
                .OnEntry(x => presenter.C07S08Entering())
                .Permit(TutorialTrigger.CoalTransported, TutorialState.C07S09);

            stateMachine.Configure(TutorialState.C07S09)
                .OnEntry(x => presenter.C07S09Entering())
                .Permit(TutorialTrigger.ActionConfirmed, TutorialState.C07S09a);

            // C07S09a has no entry action, so ActionConfirmed moves the machine here without
            // calling the presenter. The presenter is called again only when FlippingDetected
            // moves on to C07S10, and any other trigger in between is rejected.
            stateMachine.Configure(TutorialState.C07S09a)
                .Permit(TutorialTrigger.FlippingDetected, TutorialState.C07S10);

            // C07S10Exiting runs as TutorialAdvanced leaves this state, before C07S11Entering.
            stateMachine.Configure(TutorialState.C07S10)
                .OnEntry(x => presenter.C07S10Entering())
                .OnExit(x => presenter.C07S10Exiting())
                .Permit(TutorialTrigger.TutorialAdvanced, TutorialState.C07S11);

            stateMachine.Configure(TutorialState.C07S11)
                .OnEntry(x => presenter.C07S11Entering())
                .Permit(TutorialTrigger.NewTurnDetected, TutorialState.C07S12);

            // C07S12 is the last state. It calls the presenter on entry and permits no trigger
            // afterwards.
            stateMachine.Configure(TutorialState.C07S12)
              .OnEntry(x => presenter.C07S12Entering());

            stateMachine.OnTransitioned(TutorialStateMachineTransitionHandler);

            return stateMachine;
        }
        /// <summary>
        /// Shared by every chapter machine through OnTransitioned. It receives each transition
        /// taken by the machine and only logs its source and destination, without changing state or
        /// calling the presenter.
        /// </summary>
        public static void TutorialStateMachineTransitionHandler(StateMachine<TutorialState, TutorialTrigger>.Transition transition)
        {
            // For example, firing TutorialStarted on a new chapter 01 machine logs a move from
            // 'Idle' to 'C01S01', because interpolating the enum values gives their names.
            Log.Debug($"[TutorialStateMachine] Transitioned from '{transition.Source}' to '{transition.Destination}'...");
        }
    }
}
