/*
 * Runs a timed 7x7 match-3 round. MatchItem wraps each on-screen tile and keeps every running
 * tween in a shared busy list, so input waits until all animations end. UIMatchDesk holds the
 * matrix of tiles, fills it without ready-made lines, swaps neighbours and undoes swaps that form
 * no line of three. A successful swap starts a cascade that finds lines, merges crossing ones,
 * scores them, shrinks them, drops tiles and refills from above, repeating with a rising combo
 * multiplier. If no swap could score afterwards, the board is rebuilt, and a countdown ends the
 * round with a win dialog once the board is still.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// Joins a tile's matching id and special type to its UIMatchItem view; its board cell is read back
/// from the view's position, not stored.
/// </summary>
public class MatchItem
{
    public UIMatchItem uiitem;
    public int id;
    public EMatch3ItemType itemType;
    /// <summary>
    /// Target for the bounce-back of a rejected swap, kept until the forward move finishes.
    /// </summary>
    private Vector2 returnPosition;
    /// <summary>
    /// Set by CompareLists on a tile where two winning lines cross.
    /// </summary>
    public bool isCenterScore = false;
    public MatchItem(GeneratedItem gi, Vector2 pos, Transform parent)
    {
        this.id = gi.id;
        this.itemType = gi.type;
        GenerateUIItem(pos, parent, gi.sprite);
    }

    /// <summary>
    /// Holds every tile with a running move or scale tween: a tile joins when its tween starts and
    /// leaves when it ends, and while any are listed, CanMove is false and taps and drags are
    /// ignored.
    /// </summary>
    public static List<MatchItem> movedItems = new List<MatchItem>();

    public static bool CanMove
    {
        get
        {
            return movedItems.Count == 0;
        }
    }

    /// <summary>
    /// Wild and scatter tiles get a second, half-size sprite drawn above the tile and 30 pixels
    /// below its centre, taken from the desk's sprites, so UIMatchDesk.current must already be set.
    /// </summary>
    public void GenerateUIItem(Vector2 pos, Transform parent, Sprite sprite)
    {
        uiitem = NGUITools.AddChild<UIMatchItem>(parent.gameObject);
        uiitem.transform.localScale = Vector2.one;
        uiitem.item = this;

        var image = uiitem.gameObject.GetComponent<UI2DSprite>();
        image.sprite2D = sprite;
        image.depth = 2;
        uiitem.transform.localPosition = pos;

        if (itemType != EMatch3ItemType.item)
        {
            var image2 = NGUITools.AddChild<UI2DSprite>(uiitem.gameObject);
            image2.depth = 3;

            switch (itemType)
            {
                case EMatch3ItemType.wild:
                    image2.sprite2D = UIMatchDesk.current.wildTextSprite;
                    break;
                case EMatch3ItemType.scatter:
                    image2.sprite2D = UIMatchDesk.current.scatterTextSprite;
                    break;
            }
            image2.MakePixelPerfect();
            image2.transform.localPosition = new Vector3(0,-30,0);
            image2.transform.localScale = Vector3.one * 0.5f;
        }
    }

    /// <summary>
    /// When the tween ends, the tile's selection pulse is cleared and it leaves the busy list.
    /// </summary>
    public void MoveToPosition(Vector2 pos, float time = 0.4f)
    {
        AddToMoveList();
        var tween = TweenPosition.Begin(uiitem.gameObject, time, pos);
        tween.onFinishAction = SkipSelection;
    }

    /// <summary>
    /// Starts no tween of its own: it replaces the finish action of the TweenPosition already
    /// running from MoveToPosition, so the tile completes its forward move and then goes back to
    /// pos in 0.2 seconds. The object must already carry a TweenPosition.
    /// </summary>
    public void ReturnToPosition(Vector2 pos, float time = 0.4f)
    {
        AddToMoveList();
        returnPosition = pos;
        var tween = uiitem.gameObject.GetComponent<TweenPosition>();
        tween.onFinishAction = WaitAndReturn;
    }

    void WaitAndReturn()
    {
        AddToMoveList();
        var tween = TweenPosition.Begin(this.uiitem.gameObject, 0.2f, returnPosition);
        tween.onFinishAction = OnEndTween;
        uiitem.SkipSelection();
    }

    /// <summary>
    /// Turns the live local position into a cell with 112-pixel cells and rows counted downwards:
    /// centre (280,-392) gives x 2, y 3. It names the tile's cell only once the tile's move has
    /// finished.
    /// </summary>
    public Position GetMatrixPosition()
    {
        var pos = new Position();
        pos.x = Mathf.FloorToInt(uiitem.transform.localPosition.x / 112f);
        pos.y = Mathf.FloorToInt(-uiitem.transform.localPosition.y / 112f);
        return pos;
    }

    /// <summary>
    /// Shrinks the tile to zero, after which OnEndScaleOut clears its matrix cell and destroys the
    /// view.
    /// </summary>
    public void RemoveItem(float time = 0.2f)
    {
        AddToMoveList();
        var tween = TweenScale.Begin(uiitem.gameObject, time, Vector2.zero);
        tween.onFinishAction = OnEndScaleOut;
    }

    /// <summary>
    /// Duplicates are never stored, so a single OnEndTween frees the tile however many tweens it
    /// started.
    /// </summary>
    public void AddToMoveList()
    {
        if (!movedItems.Contains(this))
        {
            movedItems.Add(this);
        }
    }

    public void OnEndTween()
    {
        if (movedItems.Contains(this))
        {
            movedItems.Remove(this);
        }
    }

    void SkipSelection()
    {
        uiitem.SkipSelection();
        OnEndTween();
    }

    /// <summary>
    /// The cell comes from where the tile stands when the shrink ends; the empty catch ignores any
    /// error from the write, such as a cell outside 0..6.
    /// </summary>
    void OnEndScaleOut()
    {
        var pos = GetMatrixPosition();
        try
        {
            UIMatchDesk.current.matrix[pos.x, pos.y] = null;
        }
        catch (System.Exception)
        {
        }
        OnEndTween();
        Object.Destroy(uiitem.gameObject);
    }

    void OnDestroy()
    {
        OnEndTween();
    }
}

public class UIMatchDesk : MonoBehaviour {

    /// <summary>
    /// Set in Awake; MatchItem and UIMatchItem reach the board through it.
    /// </summary>
    public static UIMatchDesk current;

    public UILabel scatterText;
    public UILabel wildText;
    public UI2DSprite scatterProgress;
    public UI2DSprite wildProgress;
    public UILabel timerText;
    public UILabel coinsText;

    [Space(5)]
    private float timer = 60;
    private float betCoeff = 1f;

    public Transform gridTranform;

    [Space(5)]
    public Sprite wildTextSprite;
    public Sprite scatterTextSprite;

    [Space(5)]
    public AudioClip swapSound;
    public AudioClip lineSound;

    /// <summary>
    /// Indexed [column,row] with row 0 at the top; a cell is null between its tile's shrink ending
    /// and GenerateNewItems.
    /// </summary>
    public MatchItem[,] matrix = new MatchItem[7, 7];
    /// <summary>
    /// Tile templates keyed 0 to 7, filled by FillSpriteList and picked by GenerateItem.
    /// </summary>
    private Dictionary<int, GeneratedItem> itemCache = new Dictionary<int, GeneratedItem>();

    /// <summary>
    /// Full board height, 7x112 = 784, used to start tiles one board above their cell.
    /// </summary>
    private Vector2 pxlSize = new Vector2(112 * 7, 112 * 7);
    private Vector2 celSize = new Vector2(112, 112);

    private float startTime;

    public bool gameProcess = false;

    private int m_score = 0;
    private int m_wilds = 0;
    private int m_scatters = 0;

    public Transform deskTransform;

    /// <summary>
    /// True from the start of a cascade until no more lines are found; WaitAndFinish waits on it.
    /// </summary>
    private bool containsWonCombination = false;

    public void Awake()
    {
        // With bet 2 and 15 lines the coefficient is 2*15/30 = 1.
        betCoeff = SlotGame.current.bet * SlotGame.current.lines / 30f;
        current = this;
        FillSpriteList();
    }

    public static float scoreCoef = 1f;

    /// <summary>
    /// A new value also counts the coins label up from the old value over 0.3 seconds; setting the
    /// same value does nothing.
    /// </summary>
    public int score
    {
        get
        {
            return m_score;
        }
        set
        {
            if (m_score != value)
            {
                TweenValue.BeginLabel(coinsText, 0.3f, m_score, value, "{0:0}");
                m_score = value;
            }
        }
    }
    /// <summary>
    /// The fill bar treats 50 as full, so 25 wilds fill it halfway; scatters work the same way.
    /// </summary>
    public int wilds
    {
        get
        {
            return m_wilds;
        }
        set
        {
            if (m_wilds != value)
            {
                TweenValue.BeginLabel(wildText, 0.3f, m_wilds, value, "{0:0}");
                TweenValue.BeginFill(wildProgress, 0.3f, ((float)m_wilds) / 50, ((float)value) / 50);
                m_wilds = value;
            }
        }
    }
    public int scatters
    {
        get
        {
            return m_scatters;
        }
        set
        {
            if (m_scatters != value)
            {
                TweenValue.BeginLabel(scatterText, 0.3f, m_scatters, value, "{0:0}");
                TweenValue.BeginFill(scatterProgress, 0.3f, ((float)m_scatters) / 50, ((float)value) / 50);
                m_scatters = value;
            }
        }
    }

    /// <summary>
    /// Reads current, so a desk must exist; UIMatchItem uses it to block input outside the round.
    /// </summary>
    public static bool isGame
    {
        get
        {
            return current.gameProcess;
        }
    }

    /// <summary>
    /// Keys 4 and 6 share id 4, and keys 5 and 7 share id 5, so a wild or scatter tile matches
    /// plain tiles of its picture. Dictionary.Add throws on a repeated key, so this runs once per
    /// desk.
    /// </summary>
    private void FillSpriteList()
    {
        var pack = SlotGame.current.resourcesPack;
        itemCache.Add(0, new GeneratedItem(0, EMatch3ItemType.item, pack.mark_1));
        itemCache.Add(1, new GeneratedItem(1, EMatch3ItemType.item, pack.mark_2));
        itemCache.Add(2, new GeneratedItem(2, EMatch3ItemType.item, pack.mark_3));
        itemCache.Add(3, new GeneratedItem(3, EMatch3ItemType.item, pack.mark_4));
        itemCache.Add(4, new GeneratedItem(4, EMatch3ItemType.item, pack.mark_wild));
        itemCache.Add(5, new GeneratedItem(5, EMatch3ItemType.item, pack.mark_scatter));
        itemCache.Add(6, new GeneratedItem(4, EMatch3ItemType.wild, pack.mark_wild));
        itemCache.Add(7, new GeneratedItem(5, EMatch3ItemType.scatter, pack.mark_scatter));
    }

    void Start()
    {
        // Shows the full round length before the clock starts: 60 seconds reads 01:00.
        var ts = new System.TimeSpan(0, 0, (int)timer);
        timerText.text = ts.Minutes.ToString().PadLeft(2, '0') + ":" + ts.Seconds.ToString().PadLeft(2, '0');
        StartCoroutine(StartGame());
    }

    /// <summary>
    /// The clock coroutine starts here, but the countdown only moves once StartMatch3 sets
    /// startTime and gameProcess.
    /// </summary>
    IEnumerator StartGame()
    {
        GenerateMatrix();

        yield return new WaitForSeconds(0.5f);
        StartCoroutine(TimerTick());
    }

    public void StartMatch3()
    {
        startTime = Time.time;
        gameProcess = true;
    }

    /// <summary>
    /// Rebuilds the board, then after one second restarts the clock from a fresh startTime with
    /// another TimerTick.
    /// </summary>
    IEnumerator RestartGame()
    {
        StartCoroutine(Regenerate());

        yield return new WaitForSeconds(1f);
        startTime = Time.time;
        gameProcess = true;
        StartCoroutine(TimerTick());
    }

    /// <summary>
    /// Every 0.5 seconds during the round, time left is recomputed from startTime and truncated:
    /// with startTime 10 and Time.time 35.3, 34.7 seconds remain and 00:34 is shown.
    /// </summary>
    IEnumerator TimerTick()
    {
        while (gameObject)
        {
            if (gameProcess)
            {
                var deltaTime = Time.time - startTime;
                var timeLeft = timer - deltaTime;
                // Once time is up, gameProcess is false, so later ticks skip this block and
                // WaitAndFinish starts only once.
                if (timeLeft < 0)
                {
                    timeLeft = 0f;
                    gameProcess = false;
                    StartCoroutine(WaitAndFinish());

                }
                var ts = new System.TimeSpan(0, 0, (int)timeLeft);
                timerText.text = ts.Minutes.ToString().PadLeft(2, '0') + ":" + ts.Seconds.ToString().PadLeft(2, '0');
            }
            yield return new WaitForSeconds(0.5f);
        }
    }

    IEnumerator WaitAndFinish()
    {
        yield return new WaitForSeconds(0.5f);
        // Waits until no tile is tweening and no cascade is running, so the last swap's points
        // reach the dialog.
        while (!MatchItem.CanMove || containsWonCombination)
        {
            yield return new WaitForSeconds(0.5f);
        }
        int cost = 0;
        Mach3Dialog.current.ShowWinDialog(score,wilds,scatters,cost);
    }

    /// <summary>
    /// Fills column by column, top to bottom, so the left and upper neighbours of each cell already
    /// exist, as CheckSpriteOnGenerate requires. Each tile starts 784 pixels above its cell and
    /// drops in over 0.4 seconds.
    /// </summary>
    private void GenerateMatrix()
    {
        matrix = new MatchItem[7, 7];
        for (int x = 0; x < 7; x++)
        {
            for (int y = 0; y < 7; y++)
            {
                var pos = GetItemPosition(x, y);
                var posDest = pos;
                pos.y += pxlSize.y;
                var gi = GenerateItem();
                bool rightSprite = CheckSpriteOnGenerate(gi.id, x, y);
                while (!rightSprite)
                {
                    gi = GenerateItem();
                    rightSprite = CheckSpriteOnGenerate(gi.id, x, y);
                }
                var item = new MatchItem(gi, pos, deskTransform);
                matrix[x, y] = item;
                item.MoveToPosition(posDest, 0.4f);
            }
        }
    }

    /// <summary>
    /// Gives a cell centre with y going negative downwards: (0,0) is (56,-56) and (6,6) is
    /// (728,-728); negative rows give points above the board.
    /// </summary>
    public Vector2 GetItemPosition(int x, int y)
    {
        var v = Vector2.zero;
        v.x = celSize.x * x + celSize.x * 0.5f;
        v.y = -celSize.y * y - celSize.y * 0.5f;
        return v;
    }

    /// <summary>
    /// Range(0,6) yields 0 to 5. A 4 or 5 becomes the wild or scatter key 6 or 7 one time in five,
    /// so each special tile comes up about once in 30 picks.
    /// </summary>
    GeneratedItem GenerateItem()
    {
        var index = UnityEngine.Random.Range(0, 6);
        if(index >= 4)
        {
            var r = UnityEngine.Random.Range(0, 100);
            if(r < 20)
            {
                index += 2;
            }
        }

        return itemCache[index];
    }

    /// <summary>
    /// Rejects id if two or more of the up to three cells to the left hold it, or two or more of
    /// the up to three above. These cells need not be adjacent, so an A with A B A to its left is
    /// also rejected.
    /// </summary>
    bool CheckSpriteOnGenerate(int id, int x, int y)
    {
        //check x
        int idCount = 0;
        int xNextOrPrev = x - 1;
        while (xNextOrPrev >= 0 && xNextOrPrev >= x - 3)
        {
            if (matrix[xNextOrPrev, y].id == id)
            {
                idCount++;
            }
            xNextOrPrev--;
        }

        if (idCount > 1)
        {
            return false;
        }

        //check y
        idCount = 0;
        int yNextOrPrev = y - 1;
        while (yNextOrPrev >= 0 && yNextOrPrev >= y - 3)
        {
            if (matrix[x, yNextOrPrev].id == id)
            {
                idCount++;
            }
            yNextOrPrev--;
        }
        if (idCount > 1)
        {
            return false;
        }

        return true;
    }

    /// <summary>
    /// Accepts tiles one cell apart horizontally or vertically; the same cell, at distance 0, also
    /// passes.
    /// </summary>
    public bool CanSwap(MatchItem item1, MatchItem item2)
    {
        var pos1 = item1.GetMatrixPosition();
        var pos2 = item2.GetMatrixPosition();
        if (Mathf.Abs(pos1.x - pos2.x) + Mathf.Abs(pos1.y - pos2.y) > 1)
        {
            return false;
        }

        return true;
    }

    /// <summary>
    /// Cells are read before the tweens begin, while the views still stand in their old cells. The
    /// matrix is swapped first so the line check sees the new layout. Without a line, the tiles
    /// bounce back, the matrix is restored and the swap sound plays for both legs.
    /// </summary>
    public void Swap(MatchItem item1, MatchItem item2)
    {
        var pos1 = item1.GetMatrixPosition();
        var pos2 = item2.GetMatrixPosition();

        GameSound.PlayFX(swapSound,false,true);

        item1.MoveToPosition(GetItemPosition(pos2.x, pos2.y), 0.2f);
        item2.MoveToPosition(GetItemPosition(pos1.x, pos1.y), 0.2f);

        matrix[pos1.x, pos1.y] = item2;
        matrix[pos2.x, pos2.y] = item1;
        
        if (SwapContainsCombination(item1, pos2, item2, pos1))
        {
            StartCoroutine(SwapProcess());
            return;
        }
        GameSound.PlayFX(swapSound, false, true);
        item1.ReturnToPosition(GetItemPosition(pos1.x, pos1.y), 0.2f);
        item2.ReturnToPosition(GetItemPosition(pos2.x, pos2.y), 0.2f);

        matrix[pos1.x, pos1.y] = item1;
        matrix[pos2.x, pos2.y] = item2;
    }

    /// <summary>
    /// dir must be one unit along an axis, with y positive meaning the row below; the horizontal
    /// part wins if both are set, and a move off the board does nothing.
    /// </summary>
    public void SwapOnDirection(MatchItem item1, Vector2 dir)
    {
        var pos = item1.GetMatrixPosition();
        if (dir.x != 0)
        {
            var xp = pos.x + (int)dir.x;
            if (xp >= 0 && xp < 7)
            {
                Swap(item1, matrix[xp, pos.y]);
                return;
            }
        }

        if (dir.y != 0 )
        {
            var yp = pos.y + (int)dir.y;
            if (yp >= 0 && yp < 7)
            {
                Swap(item1, matrix[pos.x, yp]);
                return;
            }
        }

    }

    /// <summary>
    /// Each tile is tested at the cell it moved into, so the matrix must already hold the swapped
    /// layout.
    /// </summary>
    bool SwapContainsCombination(MatchItem item1, Position pos1, MatchItem item2, Position pos2)
    {

        if (ContainsConbinationForSymbol(item1, pos1))
        {
            return true;
        }

        if (ContainsConbinationForSymbol(item2, pos2))
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// Scans the row and then the column through pos, up to two cells each side and clipped to
    /// 0..6, counting consecutive tiles with item's id; any run of three returns true. At pos.x 1
    /// the row window is 0..3. Every cell in the window must hold a tile.
    /// </summary>
    bool ContainsConbinationForSymbol(MatchItem item, Position pos)
    {
        var symbolCount = 0;
        //by x
        var xMin = Mathf.Clamp(pos.x - 2, 0, 6);
        var xMax = Mathf.Clamp(pos.x + 2, 0, 6);
        var yMin = Mathf.Clamp(pos.y - 2, 0, 6);
        var yMax = Mathf.Clamp(pos.y + 2, 0, 6);
        for (int x = xMin; x <= xMax; x++)
        {
            if (matrix[x, pos.y].id == item.id)
            {
                symbolCount++;
            }
            else
            {
                if (symbolCount > 2)
                {
                    //containsConbination
                    return true;
                }
                else
                {
                    symbolCount = 0;
                }
            }
        }

        if (symbolCount > 2)
        {
            //containsConbination
            return true;
        }
        symbolCount = 0;
        //by y
        for (int y = yMin; y <= yMax; y++)
        {
            if (matrix[pos.x, y].id == item.id)
            {
                symbolCount++;
            }
            else
            {
                if (symbolCount > 2)
                {
                    //containsConbination
                    return true;
                }
                else
                {
                    symbolCount = 0;
                }
            }
        }
        
        if (symbolCount > 2)
        {
            //containsConbination
            return true;
        }
        return false;
    }

    /// <summary>
    /// First waits 0.3 seconds for the 0.2-second swap. Each pass then scores the lines and shrinks
    /// them, and waits 0.3 seconds so the 0.2-second shrinks can null their cells. Then it drops
    /// and refills, waits for the 0.2-second drops and raises combo. When no lines remain and no
    /// swap could score, the board is rebuilt.
    /// </summary>
    private IEnumerator SwapProcess()
    {
        yield return new WaitForSeconds(0.3f);
        containsWonCombination = true;
        int combo = 1;
        while (containsWonCombination)
        {
            var wins = GetWonCombinations();
            containsWonCombination = wins.Count > 0;
            if (containsWonCombination)
            {
                wins = CalcWonResult(wins, combo);

                GameSound.PlayFX(lineSound, false, true);
                RemoveWonCombinations(wins);
                yield return new WaitForSeconds(0.3f);
                GenerateNewItems();
                yield return new WaitForSeconds(0.2f);
                combo++;
            }
        }

        if (!ContainsSwapCombination())
        {
            if (Game.debug)
            {
                Debug.LogWarning("NO MORE MOVES!!!");
            }
            StartCoroutine(Regenerate());
        }

    }

    /// <summary>
    /// Sends every tile one board height up over 0.4 seconds, shrinks them all in 0.05 seconds, and
    /// once they are cleared and destroyed builds a new matrix.
    /// </summary>
    IEnumerator Regenerate()
    {
        for (int x = 0; x < 7; x++)
        {
            for (int y = 0; y < 7; y++)
            {
                var v = GetItemPosition(x, y);
                v.y += pxlSize.y;
                matrix[x, y].MoveToPosition(v, 0.4f);
            }
        }
        yield return new WaitForSeconds(0.6f);

        for (int x = 0; x < 7; x++)
        {
            for (int y = 0; y < 7; y++)
            {
                matrix[x, y].RemoveItem(0.05f);
            }
        }
        yield return new WaitForSeconds(0.1f);

        GenerateMatrix();
    }

    /// <summary>
    /// Merges lines that share a tile, such as a row and a column crossing in an L or T, until no
    /// two lists overlap, then sorts the largest first. Each group scores Round((n-2)^1.5) *
    /// scoreCoef*3 * betCoeff, truncated, at least 1, times combo. With both coefficients 1, three
    /// tiles give 3; five merged tiles give Round(5.196) = 5, so 15; at combo 2 both double. Wild
    /// and scatter tiles in the groups go into the totals.
    /// </summary>
    private List<List<MatchItem>> CalcWonResult(List<List<MatchItem>> lstAll, int combo)
    {
        var wonList = new List<List<MatchItem>>();
        bool cleanFinish = false;
        while (!cleanFinish)
        {
            cleanFinish = true;
            // A merged-away list becomes null and is skipped, and any merge forces another full
            // pass through cleanFinish.
            for (int i = lstAll.Count - 1; i >= 0; i--)
            {
                if (lstAll[i] != null)
                {
                    for (int j = lstAll.Count - 1; j >= 0; j--)
                    {
                        if (lstAll[j] != null && i != j && CompareLists(lstAll[i], lstAll[j]))
                        {
                            var l = new List<MatchItem>();
                            foreach (var item in lstAll[i])
                            {
                                if (!l.Contains(item))
                                {
                                    l.Add(item);
                                }
                            }
                            foreach (var item in lstAll[j])
                            {
                                if (!l.Contains(item))
                                {
                                    l.Add(item);
                                }
                            }

                            lstAll[i] = l;
                            lstAll[j] = null;
                            cleanFinish = false;
                        }
                    }
                }
            }
        }

        foreach (var l in lstAll)
        {
            if (l != null && l.Count > 0)
            {
                wonList.Add(l);
            }
        }

        if (wonList.Count > 1)
        {
            wonList.Sort((List<MatchItem> l1, List<MatchItem> l2) =>
           {
               return l2.Count.CompareTo(l1.Count);
           });
        }

        int wildCount = 0; int scatterCount = 0;
        foreach (var w in wonList)
        {
            
            int winScore =(int) (Mathf.Round(Mathf.Pow(w.Count - 2,1.5f)) * (scoreCoef*3) * betCoeff);
            winScore = Mathf.Max(1, winScore) * combo;

            score += winScore;

            foreach (var item in w)
            {
                if (item.itemType == EMatch3ItemType.scatter)
                {
                    scatterCount++;
                }
                if (item.itemType == EMatch3ItemType.wild)
                {
                    wildCount++;
                }
            }
        }

        scatters += scatterCount;
        wilds += wildCount;

        return wonList;
    }

    /// <summary>
    /// Compares by reference and marks the first shared tile isCenterScore before returning true.
    /// </summary>
    bool CompareLists(List<MatchItem> list1, List<MatchItem> list2)
    {
        if (list1 == null || list2 == null)
        {
            return false;
        }
        foreach (var item1 in list1)
        {
            foreach (var item2 in list2)
            {
                if (item1 == item2)
                {
                    item1.isCenterScore = true;
                    return true;
                }
            }
        }

        return false;
    }
    
    /// <summary>
    /// The first pass walks down each column and the second along each row, storing every run of
    /// three or more equal ids as its own list. A tile in both a row run and a column run ends up
    /// in two lists for CalcWonResult to merge. For ids A A A B in a column, the three A tiles are
    /// stored when B is reached.
    /// </summary>
    private List<List<MatchItem>> GetWonCombinations()
    {
        var wonList = new List<List<MatchItem>>();
        var lst = new List<MatchItem>();
        //by x
        for (int x = 0; x < 7; x++)
        {
            lst.Add(matrix[x, 0]);
            for (int y = 1; y < 7; y++)
            {
                if (lst[0].id == matrix[x, y].id)
                {
                    lst.Add(matrix[x, y]);
                }
                else
                {
                    if (lst.Count > 2)
                    {
                        wonList.Add(lst);
                    }
                    lst = new List<MatchItem>();
                    lst.Add(matrix[x, y]);
                }
            }
            // A run that reaches the board's edge is stored here, after its line ends.
            if (lst.Count > 2)
            {
                wonList.Add(lst);
            }
            lst = new List<MatchItem>();
        }
        //by y
        for (int y = 0; y < 7; y++)
        {
            lst.Add(matrix[0, y]);
            for (int x = 1; x < 7; x++)
            {
                if (lst[0].id == matrix[x, y].id)
                {
                    lst.Add(matrix[x, y]);
                }
                else
                {
                    if (lst.Count > 2)
                    {
                        wonList.Add(lst);
                    }
                    lst = new List<MatchItem>();
                    lst.Add(matrix[x, y]);
                }
            }
            if (lst.Count > 2)
            {
                wonList.Add(lst);
            }
            lst = new List<MatchItem>();
        }

        return wonList;
    }

    /// <summary>
    /// Each tile starts a 0.2-second shrink, and its cell stays filled until that shrink ends.
    /// </summary>
    private void RemoveWonCombinations(List<List<MatchItem>> list)
    {
        foreach (var l in list)
        {
            foreach (var item in l)
            {
                if (item != null)
                {
                    item.RemoveItem();
                }
            }
        }
    }

    /// <summary>
    /// For each column, scans from the bottom row up, counting empty cells, and each tile falls by
    /// the count seen below it; the top count rows are then refilled, so every cell ends filled.
    /// With rows 4 and 5 empty, rows 3..0 move to 5..2, and new tiles from rows -2 and -3 land in
    /// rows 1 and 0.
    /// </summary>
    private void GenerateNewItems()
    {
        for (int x = 0; x < 7; x++)
        {
            int count = 0;
            for (int y = 6; y >= 0; y--)
            {
                if (matrix[x, y] == null)
                {
                    count++;
                }
                else
                {
                    if (count > 0)
                    {
                        matrix[x, y].MoveToPosition(GetItemPosition(x, y + count), 0.2f);
                        matrix[x, y + count] = matrix[x, y];
                    }
                }
            }
            if (count > 0)
            {
                for (int y = 1; y <= count; y++)
                {
                    var gi = GenerateItem();
                    // Spawn rows -2, -3 and so on keep later tiles higher, so the tile bound for
                    // row 0 starts highest.
                    var item = new MatchItem(gi, GetItemPosition(x, -y-1), deskTransform);
                    matrix[x, count - y] = item;
                    item.MoveToPosition(GetItemPosition(x, count - y), 0.2f);
                }
            }
        }
    }

    /// <summary>
    /// Tries every vertical pair and then every horizontal pair by swapping them in the matrix,
    /// testing and swapping back before any return, so the board is left unchanged.
    /// </summary>
    bool ContainsSwapCombination()
    {
        //try swap x
        for (var x = 0; x <= 6; x++)
        {
            for (var y = 0; y < 6; y++)
            {
                var item1 = matrix[x, y];
                var item2 = matrix[x,y+1];
                matrix[x, y] = item2;
                matrix[x, y + 1] = item1;

                bool contains = SwapContainsCombination(item1, new Position(x, y+1), item2, new Position(x, y));

                matrix[x, y + 1] = item2;
                matrix[x, y] = item1;

                if (contains)
                {
                    return true;
                }
            }
        }
        //try swap y
        for (var y = 0; y <= 6; y++)
        {
            for (var x = 0; x < 6; x++)
            {
                var item1 = matrix[x, y];
                var item2 = matrix[x+1, y];
                matrix[x, y] = item2;
                matrix[x+1, y] = item1;

                bool contains = SwapContainsCombination(item1, new Position(x+1, y), item2, new Position(x, y));

                matrix[x+1, y] = item2;
                matrix[x, y] = item1;

                if (contains)
                {
                    return true;
                }
            }
        }
        return false;
    }

}

/// <summary>
/// Template for one tile kind: id decides which tiles match, type marks wild or scatter, and sprite
/// is the picture.
/// </summary>
public class GeneratedItem
{
    public int id;
    public EMatch3ItemType type;
    public Sprite sprite;
    public GeneratedItem(int id, EMatch3ItemType type, Sprite sprite)
    {
        this.id = id;
        this.type = type;
        this.sprite = sprite;
    }
}

/// <summary>
/// A board cell as column and row matrix indices.
/// </summary>
public class Position
{
    public int x;
    public int y;

    public Position() { }
    public Position(int _x, int _y) { x = _x; y = _y; }

    public override string ToString()
    {
        return "Position(" + x + "," + y + ")";
    }
}
