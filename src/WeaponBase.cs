/// <summary>
/// Base weapon with damage, range, ammo count and a category fixed at construction, plus an active
/// flag that starts false. The damage, ammo and range getters are virtual, so subclasses can change
/// what they report. GetCubeWeaponCategory reads the weapon category stored in a cube type's
/// catalog data.
/// </summary>
abstract class WeaponBase
{
  protected float damage;
  protected float range;
  protected int ammoCount;
  bool active;
  public bool IsActive()
  {
    return active;
  }
  public void SetActive(bool isActive)
  {
    active=isActive;
  }
  public WeaponBase(float damage,float range,int ammoCount,WeaponCategory category)
  {
    this.damage=damage;
    this.range=range;
    this.ammoCount=ammoCount;
    SetWeaponCategory(category);
  }
  void SetWeaponCategory(WeaponCategory category)
  {
    this.category=category;
  }
  WeaponCategory category;
  public WeaponCategory GetCategory()
  {
    return category;
  }
  public virtual float GetDamage()
  {
    return damage;
  }
  public virtual int GetAmmoCount()
  {
    return ammoCount;
  }
  public virtual float GetRange()
  {
    return range;
  }
  public static WeaponCategory GetCubeWeaponCategory(uint cubeType,ICubeCatalog cubeTypeContainer)
  {
    CubeTypeData cubeTypeData=cubeTypeContainer.CubeTypeDataOf((CubeTypeID)cubeType);
    return cubeTypeData.cubeData.weaponCategory;
  }
}
