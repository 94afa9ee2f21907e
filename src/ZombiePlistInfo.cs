/// <summary>
/// Holds a zombie type's stats: damage, full head and body life, walk speed and stars. The
/// constructor sets the values once, and the getters only read them back; no ranges are checked.
/// </summary>
public class ZombiePlistInfo
{
    public ZombiePlistInfo(int damage, int headLifeFull, int bodyLifeFull, int walkSpeed, int stars)
    {
        this.damage = damage;
        this.headLifeFull = headLifeFull;
        this.bodyLifeFull = bodyLifeFull;
        this.walkSpeed = walkSpeed;
        this.stars = stars;
    }

    public int GetStars()
    {
        return this.stars;
    }

    public int GetDamage()
    {
        return this.damage;
    }

    public int GetHeadLifeFull()
    {
        return this.headLifeFull;
    }

    public int GetBodyLifeFull()
    {
        return this.bodyLifeFull;
    }

    public int GetWalkSpeed()
    {
        return this.walkSpeed;
    }

    private int damage;

    private int headLifeFull;

    private int bodyLifeFull;

    private int walkSpeed;

    private int stars;
}
