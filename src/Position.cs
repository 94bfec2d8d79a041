/// <summary>
/// A board cell: column x and row y, each from 0 to 4.
/// </summary>
[System.Serializable]
public struct Position
{
    public int x;
    public int y;

    public Position(int x, int y)
    {
        this.x = x;
        this.y = y;
    }
}
