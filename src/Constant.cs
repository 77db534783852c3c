/// <summary>
/// Gun ids as BulletMn.shoot receives them (the ids of Gun.cs), which are also the bullet types and
/// pools of the laser (0) and the missile (2), and the shotgun's sound index.
/// </summary>
public class Constant
{
    public const int BULLET_MACHINE = 0;
    public const int SHOTGUN = 1;
    public const int MISSILE = 2;
    public const int FLAMETHROWER = 3;
    public const int CHAINSAW = 4;
    public const int PLASMA_GUN = 5;
    public const int MACHINE_GUN = 6;
}
