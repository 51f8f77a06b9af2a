/// <summary>
/// The landing gear kinds InputMobile.GearSwitch takes, as ints: NORMAL toggles the plain gear
/// flag, IL2M3 drives LandingGear747, and IL2AM has no gear to move.
/// </summary>
public enum Gear {
	NORMAL,
	IL2M3,
	IL2AM
}
