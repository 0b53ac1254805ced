/// <summary>
/// The weapon component of a laser cannon cube, whose shots land the moment they are fired.
/// </summary>
internal sealed class InstantProjectileWeapon : BaseWeapon
{
}
