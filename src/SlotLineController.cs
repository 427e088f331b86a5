/*
 * Builds one UILineRenderer child per payline from jsonText and shows, blinks or hides those lines
 * in response to slot events. Awake builds the lines only in play mode, publishes the instance as
 * current and subscribes three handlers, which OnDestroy unsubscribes. Line ids are 1-based and
 * map to lines[id - 1]. Lines that start in the same row are shifted apart vertically by
 * GetDeltaY.
 */
using System.Collections.Generic;
using UnityEngine;

public class SlotLineController : MonoBehaviour
{
  public Texture2D blankTexture;
  public string jsonText = string.Empty;
  public int LinesCount;
  public int ReelsCount;
  public Vector2 ZeroPosition = new Vector2(-428f, 220f);
  public Vector2 DeltaPosition = new Vector2(214f, -220f);
  public int[] x_positions = new int[5]
  {
    -428,
    -214,
    0,
    214,
    428
  };
  public int[] y_positions = new int[3]
  {
    220,
    0,
    -220
  };
  [SerializeField]
  public LineInfo[] lines = new LineInfo[0];
  /// <summary>
  /// The last instance to run Awake; GetLineColor reads lines through it.
  /// </summary>
  public static SlotLineController current;

  private void Awake()
  {
    // Outside play mode no children are created and the serialized lines array is left as it is.
    if (Application.isPlaying)
      this.CreateLines();
    SlotLineController.current = this;
    EventAggregator.AddListener(ESlotEvent.SlotEventShowLines, new System.Action<EventMessage>(this.ShowWinLines));
    EventAggregator.AddListener(ESlotEvent.SlotEventShowWinCombination, new System.Action<EventMessage>(this.ShowWinCombination));
    EventAggregator.AddListener(ESlotEvent.SlotEventSkipWinAnimation, new System.Action<EventMessage>(this.SkipWinAnimation));
  }

  private void OnDestroy()
  {
    EventAggregator.RemoveListener(ESlotEvent.SlotEventShowLines, new System.Action<EventMessage>(this.ShowWinLines));
    EventAggregator.RemoveListener(ESlotEvent.SlotEventShowWinCombination, new System.Action<EventMessage>(this.ShowWinCombination));
    EventAggregator.RemoveListener(ESlotEvent.SlotEventSkipWinAnimation, new System.Action<EventMessage>(this.SkipWinAnimation));
  }

  private void ShowWinLines(EventMessage mes)
  {
    MessageShowLines messageShowLines = (MessageShowLines) mes;
    // rowCounts is shared across the loop, so each further line that starts in the same row gets
    // the next offset from GetDeltaY; ids above lines.Length are skipped.
    Dictionary<int, int> rowCounts = new Dictionary<int, int>();
    for (int index = 0; index < messageShowLines.lines.Length; ++index)
    {
      if (messageShowLines.lines[index] <= this.lines.Length)
        this.lines[messageShowLines.lines[index] - 1].lineObject.ShowLineBlink(messageShowLines.playingTime, this.GetDeltaY(ref rowCounts, this.lines[messageShowLines.lines[index] - 1]));
    }
  }

  /// <summary>
  /// Counts lines per starting row (points[0]) and returns count / 2 in integer division times -9
  /// for an odd count or 9 for an even one, so the first five lines in one row get 0, 9, -9, 18 and
  /// -18.
  /// </summary>
  private int GetDeltaY(ref Dictionary<int, int> dy, LineInfo line)
  {
    if (!dy.ContainsKey(line.points[0]))
      dy.Add(line.points[0], 0);
    ++dy[line.points[0]];
    return dy[line.points[0]] / 2 * ((dy[line.points[0]] - 1) % 2 == 0 ? -9 : 9);
  }

  private void ShowWinCombination(EventMessage mes)
  {
    MessageWinCombination messageWinCombination = (MessageWinCombination) mes;
    // Ids outside 1..lines.Length are ignored.
    if (messageWinCombination.combination.line_id > this.lines.Length || messageWinCombination.combination.line_id <= 0)
      return;
    this.lines[messageWinCombination.combination.line_id - 1].lineObject.ShowLine(messageWinCombination.playingTime);
  }

  private void SkipWinAnimation(EventMessage mes)
  {
    this.HideAllLines(0.0f);
  }

  private void Start()
  {
    this.HideAllLines(0.0f);
  }

  /// <summary>
  /// Shows the first count lines, each shifted by GetDeltaY, then fades them out; count must not
  /// exceed lines.Length.
  /// </summary>
  public void ShowLines(int count)
  {
    Dictionary<int, int> rowCounts = new Dictionary<int, int>();
    this.HideAllLines(0.0f);
    for (int index = 0; index < count; ++index)
    {
      if (this.lines[index].lineObject != null)
      {
        this.lines[index].lineObject.StopAllCoroutines();
        float deltaY = this.GetDeltaY(ref rowCounts, this.lines[index]);
        this.lines[index].lineObject.transform.localPosition = new Vector3(0.0f, deltaY, 0.0f);
        // Begin tweens toward alpha 0 over 1.8 seconds; setting from to 1 makes each line start
        // fully opaque and then fade out with ease-in.
        TweenAlpha tweenAlpha = TweenAlpha.Begin(this.lines[index].lineObject.gameObject, 1.8f, 0.0f);
        tweenAlpha.method = UITweener.Method.EaseIn;
        tweenAlpha.from = 1f;
      }
    }
  }

  private void HideAllLines(float timeHide)
  {
    for (int index = 0; index < this.lines.Length; ++index)
    {
      if (this.lines[index].lineObject != null)
      {
        this.lines[index].lineObject.StopAllCoroutines();
        // With timeHide 0 the line is hidden at once.
        TweenAlpha.Begin(this.lines[index].lineObject.gameObject, timeHide, 0.0f);
      }
    }
  }

  /// <summary>
  /// получить цвет линии по ее номеру
  /// </summary>
  public static Color GetLineColor(int line_id)
  {
    // Returns white when there is no controller, when the id is not positive, or when it is past
    // the last line.
    if (SlotLineController.current == null || line_id <= 0)
      return Color.white;
    if (line_id <= SlotLineController.current.lines.Length)
      return SlotLineController.current.lines[line_id - 1].color;
    return Color.white;
  }

  /// <summary>
  /// создать линии по данным, введенным в редакторе
  /// </summary>
  public void CreateLines()
  {
    // lines is emptied first, so it stays empty if parsing below throws; Unity defers the
    // destruction of old renderer children to the end of the frame.
    this.lines = new LineInfo[0];
    List<LineInfo> lineInfoList = new List<LineInfo>();
    foreach (UILineRenderer lineRenderer in this.gameObject.GetComponentsInChildren<UILineRenderer>())
      Object.Destroy(lineRenderer.gameObject);
    JSON json = new JSON(this.jsonText);
    float startX = !json.fields.ContainsKey("startX") ? -580f : json.ToFloat("startX");
    float finishX = !json.fields.ContainsKey("finishX") ? 580f : json.ToFloat("finishX");
    int[] xPositions = json.ToArray<int>("x_positions");
    int[] yPositions = json.ToArray<int>("y_positions");
    foreach (JSON lineJson in json.ToArray<JSON>("lines"))
    {
      LineInfo lineInfo = new LineInfo();
      lineInfo.id = lineJson.ToInt("number");
      // cells holds one row index per reel and indexes yPositions; its length must not exceed that
      // of xPositions.
      lineInfo.points = lineJson.ToArray<int>("cells");
      lineInfo.color = Color.white;
      lineInfo.lineObject = NGUITools.AddChild<UILineRenderer>(this.gameObject);
      // The cached sprite at id - 1 is used only when the cache exists and holds at least id
      // sprites.
      if (LinesTexturesCache.current != null && lineInfo.id > 0 && LinesTexturesCache.current.cache.Count >= lineInfo.id)
      {
        lineInfo.sprite = LinesTexturesCache.current.cache[lineInfo.id - 1];
        lineInfo.lineObject.sprite2D = lineInfo.sprite;
      }
      lineInfo.lineObject.name = "Line " + lineInfo.id.ToString();
      lineInfo.lineObject.color = lineInfo.color;
      List<Vector3> linePoints = new List<Vector3>();
      Vector3 point = Vector3.zero;
      for (int index = 0; index < lineInfo.points.Length; ++index)
      {
        point = new Vector3(xPositions[index], yPositions[lineInfo.points[index]]);
        linePoints.Add(point);
      }
      // After the loop, point still holds the last cell, so the end point continues horizontally
      // at finishX; the start point copies the first cell at startX. Cells [0,1,2,1,0] give 7
      // points: (startX, y[0]), the five cell points, then (finishX, y[0]).
      point.x = finishX;
      linePoints.Add(point);
      point = linePoints[0];
      point.x = startX;
      linePoints.Insert(0, point);
      lineInfo.lineObject.points = linePoints.ToArray();
      lineInfoList.Add(lineInfo);
    }
    this.lines = lineInfoList.ToArray();
  }

  /// <summary>
  /// перевести цвет Color32 в формат HEX
  /// </summary>
  public string ColorToHex(Color32 color)
  {
    // Emits 0x plus uppercase RRGGBB and drops alpha, so (255,128,0) gives 0xFF8000.
    return "0x" + color.r.ToString("X2") + color.g.ToString("X2") + color.b.ToString("X2");
  }

  /// <summary>
  /// перевести цвет из формата HEX в Color
  /// </summary>
  public Color HexToColor(string hex)
  {
    // Expects six hex digits after an optional 0x, and alpha is always 255; shorter input throws.
    // 0xFF8000 gives about (1, 0.502, 0, 1).
    if (hex.StartsWith("0x"))
      hex = hex.Replace("0x", string.Empty);
    byte r = byte.Parse(hex.Substring(0, 2), System.Globalization.NumberStyles.HexNumber);
    byte g = byte.Parse(hex.Substring(2, 2), System.Globalization.NumberStyles.HexNumber);
    byte b = byte.Parse(hex.Substring(4, 2), System.Globalization.NumberStyles.HexNumber);
    return new Color32(r, g, b, byte.MaxValue);
  }
}
