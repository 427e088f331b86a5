/*
 * Drives the circular game carousel. Items are spread evenly around 360 degrees and dragging turns
 * them all by the same angle. A quick flick keeps them spinning with decaying speed, and after a
 * drag or spin a chosen item is eased to 180 degrees. Items forward drag and press input through
 * the static instance. SetDeltaPositions is the one place that rotates items, re-sorts them by
 * depth and reassigns draw order, so itemsList order changes on every call.
 */
using UnityEngine;
using System.Collections.Generic;

public class LobbyGameSelector : MonoBehaviour
{
    public static LobbyGameSelector instance;

    [SerializeField]
    public AnimationCurve rotationCurve = new AnimationCurve();
    public AnimationCurve deptCurve = new AnimationCurve();
    public AnimationCurve posCurve = new AnimationCurve();
    
    public float width = 600f;

	public List<LobbyGameItem_old> itemsList = new List<LobbyGameItem_old>();
    private List<LobbyGameItem_old> bkpItemsList;
	
	private int minIndex;
	private int maxIndex;

    public float z = 1200f;
    public float r = 1200f;
    public float r_coeff = 2f;
    private float x;

    private Vector2 deltaScroll = Vector2.zero;

    private bool autoScroll = false;
    private bool speedScroll = false;
    private float targetDelta;

    private float timeScroll = 0;
    private float speed;

    private void Awake()
    {
        // bkpItemsList refers to the same list object as itemsList, so it sees every re-sort.
        bkpItemsList = itemsList;
        instance = this;
    }

    void Start()
    {
        SetItemsPositions();
        InitItems(Game.current.gameList, 0);
        if (Game.current.currentGame != null)
        {
			LobbyGameItem_old item = itemsList.Find(i => i.game_id == Game.current.currentGame.game_id);
            // Subtracting (angle - 180) from every angle brings this item to exactly 180; an item
            // at 108 gets delta -72 and ends at 180.
            if (item != null)
            {
                // we need for setting position only, so top of the list is 180 degree
                SetDeltaPositions(item.currentAngle - 180);
            }
        }
    }

	public void SetItemsPositions()
	{
		// With five items part is 72, giving angles 180, 108, 36, -36 and -108. An empty list
		// makes part infinite, but the loop then does nothing.
		float part = 360f / itemsList.Count;
		float angle = 180;
		foreach (LobbyGameItem_old item in itemsList)
		{
			item.currentAngle = angle;
			item.UpdateItemPosition(x, z, r, r_coeff);
			item.SetScale();
			angle -= part;
		}

        SetDeltaPositions(0);
	}

	public void InitItems(List<GameInfo> gameInfoList, int initPosition)
	{

        foreach (LobbyGameItem_old item in itemsList)
        {
			// Items with game_id 0 are not initialised; an id missing from gameInfoList gives Init
			// a null info, which shows as locked.
			if (item.game_id == 0) continue;
			GameInfo newItemInfo = gameInfoList.Find(g => g.id == item.game_id);

            item.Init(newItemInfo);
		}

        SetDeltaPositions(0);
    }

	public void OnDrag(Vector2 v)
	{
		deltaScroll += v;
		// The carousel turns by a tenth of the horizontal drag in degrees, e.g. 50 gives 5;
		// deltaScroll sums the drag for the release check.
		SetDeltaPositions(v.x / 10);
	}

    public void OnPress(bool pressed)
    {
        if (pressed)
        {
            speedScroll = false;
            deltaScroll = Vector2.zero;
            timeScroll = Time.time;
            
        }
        else
        {
            float dt = Time.time - timeScroll;
            // A release is a flick when more than 200 units were dragged within 0.4 s; 300 units
            // in 0.2 s gives 1500 / 10 = 150 degrees per second.
            if (dt < 0.4f && Mathf.Abs(deltaScroll.x) > 200)
            {
                speed = deltaScroll.x / dt;
                speed /= 10;
                
                speedScroll = true;
            }
            else
            {
                OnEndDrag();
            }
        }
    }

    private void Update()
    {
        if (speedScroll)
        {
            SetDeltaPositions(Time.deltaTime * speed);
            // Speed shrinks by 4% each frame; once it falls below 20 the spin ends and snapping to
            // an item begins.
            speed *= 0.96f;

            if (Mathf.Abs(speed) < 20)
            {
                speedScroll = false;
                autoScroll = true;

                OnEndDrag();
            }
        }

        if (autoScroll)
        {
            // targetDelta starts at the chosen item's angle and moves toward 180 at up to 30
            // degrees per second by the shorter way round. Applying each step's difference keeps
            // that item's angle equal to targetDelta. Snapping ends on the first frame with no
            // movement.
            float lastTargetDelta = targetDelta;
            targetDelta = Mathf.MoveTowardsAngle(targetDelta, 180, Time.deltaTime * 30);
            SetDeltaPositions(lastTargetDelta - targetDelta);

            if (lastTargetDelta == targetDelta)
            {
                autoScroll = false;
            }
        }
    }
    
    /// <summary>
    /// Both helpers evaluate the curves on the static instance, so Awake must have run first.
    /// </summary>
    public static float GetRotation(float pos)
    {
        return instance.rotationCurve.Evaluate(pos);
    }

    public static Vector3 GetPosition(float pos)
    {
        float z = instance.deptCurve.Evaluate(pos);
        
        Vector3 p = Vector3.zero;
        p.x = instance.posCurve.Evaluate(pos);
        p.z = z;

        return p;
    }

    public void SetDeltaPositions(float delta)
    {
        // Sorting uses the positions from the previous call: the largest z comes first and gets
        // the lowest depth. Depth starts at -60 and rises by 2, leaving depth + 1 for each item's
        // lock icon.
        itemsList.Sort((item1, item2) => 
        {
            return item2.transform.localPosition.z.CompareTo(item1.transform.localPosition.z); 
        });

        int depth = -60;

        foreach (LobbyGameItem_old item in itemsList)
        {
            item.currentAngle -= delta;
            item.UpdateItemPosition(x, z, r, r_coeff);
            item.SetItemOrdering(depth);
            depth += 2;
        }
    }

	public void OnEndDrag()
	{
		// After a drag under 100 units, the item closest to ±180 is chosen. After a longer
		// leftward drag, the largest positive angle wins; after a rightward one, the most negative
		// angle wins. If nothing qualifies, the first item in the current order is chosen.
		float sign = deltaScroll.x > 0 ? -1 : 1;
		LobbyGameItem_old selectItem = itemsList[0];
		float minAngle = 180;
		foreach (LobbyGameItem_old item in itemsList)
		{
			if (Mathf.Abs(deltaScroll.x) < 100)
            {
				if (180 - Mathf.Abs(item.currentAngle) < minAngle)
                {
					minAngle = 180 - Mathf.Abs(item.currentAngle);
					selectItem = item;
				}
			}
            else
			{
				if (sign > 0 && (180 - item.currentAngle < minAngle))
				{
					minAngle = 180 - item.currentAngle;
					selectItem = item;
				}
				else if (sign < 0 && (180 - item.currentAngle > minAngle))
				{
					minAngle = 180 - item.currentAngle;
					selectItem = item;
				}
			}
		}

		// The chosen angle becomes targetDelta, which Update then moves toward 180.
		targetDelta = selectItem.currentAngle;
		autoScroll = true;

	}
}
