namespace LorlaRix
{
    /// <summary>
    /// A cell of a 2D collision grid that a GameObject can be filed in (GameObject.CollisionCell).
    /// </summary>
    public class CollisionCell2D
    {
    }
}
