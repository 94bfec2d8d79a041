/*
 * Turns finger swipes into hits on a grid of child Tile components and shows the current world's
 * sprite and next-world hint. Awake registers the board with the game controller and fills the
 * tile array in child order. Start subscribes to Lean Touch finger events and, one frame later,
 * records the world position of tile [0,0] as the grid origin. Each swipe point is bounds-checked,
 * converted into a column and row from that origin, and hits the tile's enemy only when it differs
 * from currentSelectedTile.
 */
using System.Collections;
using UnityEngine;
using TMPro;
using UnityEngine.UI;
using Lean.Touch;

public class Board : MonoBehaviour
{
    public const int x = 5;
    public const int y = 5;
    Tile[,] tiles;

    [SerializeField] private Image worldImage;
    [SerializeField] private TextMeshProUGUI worldName;

    private Vector2 referencePosition;
    private Tile currentSelectedTile;
    /// <summary>
    /// World-space width and height of one tile, used both for the board bounds and to turn offsets
    /// into cell indices.
    /// </summary>
    private float size = 0.65f;

    private void Awake()
    {
        GameController.Instance.board = this;
        AssignTiles();
    }

    private void Start()
    {
        LeanTouch.OnFingerSet += OnFingerSwipe;
        LeanTouch.OnFingerUp += OnFingerUp;
        StartCoroutine("UpdateTileReference");
    }

    private void OnDestroy()
    {
        LeanTouch.OnFingerSet -= OnFingerSwipe;
        LeanTouch.OnFingerUp -= OnFingerUp;
    }

    /// <summary>
    /// A lifted finger ends the swipe, so the next touch can hit the same tile again.
    /// </summary>
    private void OnFingerUp(LeanFinger finger)
    {
        currentSelectedTile = null;
    }

    /// <summary>
    /// Waits for end of frame so layout has placed tile [0,0] before its position is read as the
    /// grid origin.
    /// </summary>
    IEnumerator UpdateTileReference()
    {
        yield return new WaitForEndOfFrame();
        referencePosition = tiles[0, 0].GetComponent<RectTransform>().position;
    }

    void AssignTiles()
    {
        tiles = new Tile[x, y];

        int column = 0;
        int row = 0;

        // Children are taken in hierarchy order and filled row by row: with x = 5 the sixth tile
        // lands at column 0, row 1.
        foreach(Tile t in GetComponentsInChildren<Tile>())
        {
            t.position = new Position(column, row);
            tiles[column, row] = t;

            column++;

            if(column == x)
            {
                column = 0;
                row++;
            }
        }
    }

    public Tile GetTile(int x, int y)
    {
        return tiles[x, y];
    }

    public void UpdateMapView()
    {
        worldImage.sprite = GameController.Instance.gameLevel.world.config.worldSprite;

        var next = WorldRegistry.GetWorldNextTo(GameController.Instance.gameLevel.world.config.id);
        if(next != null)
        {
            worldName.text = "Next world at level " + next.levelRequired.ToString();
        } else
        {
            worldName.text = string.Empty;
        }
    }

    private void OnFingerSwipe(LeanFinger finger)
    {
        Vector2 position = finger.GetWorldPosition(0.0f);

        if(IsValidBoardPosition(position))
        {    
            // The origin is the top-left corner of tile [0,0], half a tile left of and above its
            // centre, because rows count downwards. Example: reference (0,0) and finger at
            // (0.8,-0.4) give offsets 1.125 and 0.725, so column 1, row 1.
            float x0 = referencePosition.x - size / 2.0f;
            float y0 = referencePosition.y + size / 2.0f;

            float offsetX = position.x - x0;
            float offsetY = y0 - position.y;

            int column = (int)(offsetX / size);
            int row = (int)(offsetY / size);

            var tile = tiles[column, row];
            
            if(tile != null && tile != currentSelectedTile)
            {
                currentSelectedTile = tile;
                currentSelectedTile.HitEnemy();
            }
        }
    }

    private bool IsValidBoardPosition(Vector2 position)
    {
        if(position.x > referencePosition.x - (size / 2.0f) && position.x < referencePosition.x - (size / 2.0f) + (size * x) &&
            position.y < referencePosition.y + (size / 2.0f) && position.y > referencePosition.y + (size / 2.0f) - (size * y))
        {
            return true;
        }

        return false;  
    }
}
