/*
 * Shows the game map, scrolled so the player's last opened game is centered. When given a
 * MessageGameAvailable, it enters view-only mode without the lobby button, animates along the
 * Bezier path from the previous game's marker to the new one, reveals the new game's icon and
 * closes behind a transition. Update drives the animation: currentPosition moves at speed units
 * per second toward targetPosition, and SetNextTarget walks the step points of the path segments.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class MapDialog : DialogBase
{
    public UIBezierLine ui_line;
    public UIButton buttonLobby;
    public Transform mapTransform;

    public bool onlyViewMode;

    public int cur_game_id;
    public int new_game_id;
    MapObject currentGame;

    public List<MapObject> mapObjects = new List<MapObject>();

    bool openNewGameProcess = false;

    Vector2 currentPosition;
    Vector2 targetPosition;

    BezierSegment current_segment;

    int start_segment_id;
    int finish_segment_id;

    int current_segment_id;
    int current_step_in_segment;

    /// <summary>
    /// Scroll speed in map units per second used by MoveTowards.
    /// </summary>
    float speed = 100;

    public override void ShowDialog()
    {
        ScreenBase.currentScreen.currentRoot.gameObject.SetActive(false);
    }

    public override void Init(Dictionary<string, object> parameters)
    {
        if (parameters != null)
        {
            MessageGameAvailable mes = (MessageGameAvailable)parameters["new_game"];
            onlyViewMode = true;
            buttonLobby.gameObject.SetActive(false);

            // game_id is turned into a zero-based index into mapObjects, and the start is the game
            // before it. For game_id 5 the new index is 4 and the start is 3.
            new_game_id = mes.game_id - 1;
            cur_game_id = new_game_id - 1;

            InitMap();
            OpenNewGame();
        }
        else
        {
            cur_game_id = Player.current.lastOpenedGame;
            InitMap();
        }
    }

    void InitMap()
    {
        // Each marker gets the GameInfo with its id, or null when there is none. MapObject.Init
        // then hides the icon.
        foreach (MapObject item in mapObjects)
        {
            GameInfo info = Game.current.gameList.Find(g => g.id == item.id);
            item.Init(info);
        }
        // Draw line
        ui_line.FillLine(cur_game_id);

        // cur_game_id must be a valid index into mapObjects.
        currentGame = mapObjects[cur_game_id];
        SetMapPosition(currentGame.transform.localPosition);
    }

    void SetMapPosition(Vector2 target)
    {
        Vector2 pos = Vector2.zero;

        // The map moves opposite to the target so the target comes toward the center. The offset
        // is clamped to ±290 by ±200: a target of (400, -50) gives (-290, 50).
        pos.x = Mathf.Clamp(-target.x, -290, 290);
        pos.y = Mathf.Clamp(-target.y, -200, 200);

        mapTransform.localPosition = pos;
    }

    void OpenNewGame()
    {
        // Start and finish are the same segment, so the animation covers the one segment from the
        // previous game to the new one.
        start_segment_id = cur_game_id;
        finish_segment_id = cur_game_id;

        current_segment_id = start_segment_id;
        current_segment = ui_line.line.GetSegment(current_segment_id);

        SetNextTarget();

        currentPosition = currentGame.transform.localPosition;
        openNewGameProcess = true;
    }

    void Update()
    {
        if (!openNewGameProcess)
        {
            return;
        }

        // Update does nothing until OpenNewGame sets the flag. When a target is reached exactly,
        // the next one is chosen in the same frame.
        currentPosition = Vector2.MoveTowards(currentPosition, targetPosition, speed * Time.deltaTime);
        if (currentPosition == targetPosition)
        {
            SetNextTarget();
        }

        SetMapPosition(currentPosition);
    }

    void SetNextTarget()
    {
        // Steps run from 1 to segments_per_line. Step 0 is never evaluated, so the first call
        // gives step 1, the start of the segment.
        current_step_in_segment++;

        // Past the last step the walk moves to the next segment. Past finish_segment_id it stops
        // and finishes.
        if (current_step_in_segment > current_segment.segments_per_line)
        {
            current_segment_id++;
            if (current_segment_id > finish_segment_id)
            {
                openNewGameProcess = false;
                FinishProcess();
                return;
            }
            current_step_in_segment = 1;
            current_segment = ui_line.line.GetSegment(current_segment_id);
        }

        // Maps the step to a 0..1 fraction: with 5 steps, steps 1 to 5 give 0, 0.25, 0.5, 0.75 and
        // 1.
        float fractionBetweenControlPoints = ((float)current_step_in_segment - 1) / ((float)current_segment.segments_per_line - 1);
        // The line's own local position is added to convert the point from line space into map
        // space.
        targetPosition = ui_line.line.Evaluate(fractionBetweenControlPoints, current_segment) + ui_line.transform.localPosition;

        // The visible path is extended to the current step so the line grows behind the moving
        // view.
        if (current_step_in_segment < current_segment.segments_per_line)
        {
            ui_line.FillSubSegment(ui_line.line, current_segment, current_step_in_segment);
            ui_line.depth = 1;
            ui_line.MarkAsChanged();
            ui_line.depth = 2;
        }
    }

    void FinishProcess()
    {
        mapObjects[new_game_id].OpenGame();

        StartCoroutine(FinishOpenProcess());
    }

    /// <summary>
    /// Waits two seconds in all before starting the transition. After half a second it closes the
    /// dialog, then ends the transition.
    /// </summary>
    IEnumerator FinishOpenProcess()
    {
        yield return new WaitForSeconds(1);
        yield return new WaitForSeconds(1);

        Transition.Set(true);
        yield return new WaitForSeconds(0.5f);
        CloseDialog();
        Transition.Set(false);
    }

    public override bool OnBackPress()
    {
        return false;
    }

    /// <summary>
    /// Does not call the base close. It restores the screen root, resumes the queue and destroys
    /// the dialog's GameObject directly.
    /// </summary>
    public override void CloseDialog()
    {
        ScreenBase.currentScreen.currentRoot.gameObject.SetActive(true);
        EventAggregator.CallEvent(ESlotEvent.QueueEventResume, null);
        Destroy(this.gameObject);
    }
}
