namespace DalraRel
{
    /// <summary>
    /// What moves a tutorial chapter to its next step: the player's doings on the game's screen and the game's own events.
    /// </summary>
    public enum TutorialTrigger
    {
        TutorialStarted,
        TutorialAdvanced,
        BuildMenuOpened,
        BuildingLocationSelected,
        BuildingSpotSelected,
        CardDiscarded,
        NewTurnDetected,
        NewTurnPopupClosed,
        ConnectionMenuOpened,
        ConnectionLocationSelected,
        ConnectionSpotSelected,
        ActionConfirmed,
        CoalTransported,
        DevelopmentActionStarted,
        DevelopmentMenuOpened,
        DevelopmentDetailsOpened,
        IronPopoversOpened,
        ComplexActionPopupAnimationCompleted,
        SellCottonActionStarted,
        SellCottonSourceLocationSelected,
        SellCottonSourceSelected,
        SellCottonDestinationLocationSelected,
        SellCottonDestinationSelected,
        PostActionAnimationEnded,
        TakeLoanActionStarted,
        LoanAmountSelected,
        EndOfEraStarted,
        EndOfEraSummaryClosed,
        EndOfEraRetireConnectionsCompleted,
        EndOfEraScoreForBuildingsCompleted,
        EndOfEraCompleted,
        FlippingDetected
    }
}
