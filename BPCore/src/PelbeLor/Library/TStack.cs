/// <summary>
/// Screen-history directions passed to UIManager.Open as its screen type.
/// </summary>
public static class TStack
{
    public static class Destination
    {
        public const int Prev = 1;
    }
}
