/// <summary>
/// The events tutorial hints wait for: what the player does (moves, builds, opens a screen,
/// shoots...), Always (registered once hints start) and SelfShown (a hint's view has shown it).
/// </summary>
internal enum HintType
{
    Always,
    SelfShown,
    EnterSimulation,
    ReturnToWorkshop,
    EnterBuildMode,
    CharacterMove,
    CharacterJump,
    CharacterCrouch,
    MoveMouseToLook,
    MachineMove,
    ShowCursorInBuildMode,
    RotateCube,
    PlaceAnyCube,
    DeleteAnyCube,
    SelectACube,
    SelectRotateableCube,
    SelectNonRotateableCube,
    AttemptPlaceCube_NoneLeft,
    AttemptPlaceCube_DuplicateDrivingSeat,
    AttemptPlaceCube_MultipleGunTypes,
    AttemptPlaceCube_IncompatileWithMegaModule,
    OpenCubeSelector,
    OpenDepot,
    OpenTechTree,
    OpenGarage,
    OpenTopBar,
    CloseTopBar,
    PurchaseCube,
    ShootWeapon,
    CauseDamage,
    PlayerIsShot
}
