/*
 * Animates one slot-machine reel as a ring of UISymbol sprites that scroll by delta steps and wrap
 * from finish_pos back to start_pos, taking a new SymbolInfo each time they wrap. EventAggregator
 * messages drive it: a spin starts rotation after a per-reel delay, a stop arms a countdown that
 * feeds the result symbols from win_list, and once they are placed the reel overshoots, bounces
 * back and raises SlotEventReelStop. symbols_on_reel, rebuilt at each stop, maps row keys from -1
 * to count-1 onto sprites; win highlighting and shifts depend on it. MLateUpdate must be called
 * every frame with the time step, and reelMode selects its branch.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System;
using UnityEngine;
public class UIReel : MonoBehaviour
{
    /// <summary>
    /// Reel index; selects this reel's entries in every message and spin-mode array.
    /// </summary>
    public int id;
    /// <summary>
    /// Visible rows; the keys of symbols_on_reel run from -1 to count-1.
    /// </summary>
    public int count = 3;
    /// <summary>
    /// Offset between neighbouring rows. Sprites move by -delta per unit of speed, so a positive y
    /// scrolls down, and its sign decides the row order used below.
    /// </summary>
    public Vector2 delta = new Vector2(0, 220);
    
    /// <summary>
    /// Index into list, the reel strip; it is advanced before each read and wraps to 0 at
    /// list.Count.
    /// </summary>
    private int list_position;

    public UISymbol[] symbols = new UISymbol[0];
    private List<SymbolInfo> list = new List<SymbolInfo>();
    private List<SymbolInfo> win_list = new List<SymbolInfo>();
    private List<SymbolInfo> shift_list = new List<SymbolInfo>();
    internal Dictionary<int, UISymbol> symbols_on_reel = new Dictionary<int, UISymbol>();

    public Vector3 start_pos = Vector3.zero;
    public Vector3 finish_pos = Vector3.zero;

    internal EReelMode reelMode;

    /// <summary>
    /// -1 while no stop is pending; set to 1 so the next wrap feeds win_list, and kept at 1 while
    /// result symbols remain.
    /// </summary>
    private int stop_position = -1;
    public ReelStopScenario stopScenario;

    /// <summary>
    /// Overshoot distance past the final place before bouncing back, and the bounce duration; both
    /// are replaced from stopScenario on each stop.
    /// </summary>
    private float RollBackCoeff = 0.2f;
    private float RollBackTime = 0.2f;

    private float speed = 1f;
    private Vector3 last_delta = Vector3.zero;
    /// <summary>
    /// Travel since entering stop mode, compared with RollBackCoeff.
    /// </summary>
    private Vector3 delta_in_stop_mode = Vector3.zero;

    private float direction = 1;

    /// <summary>
    /// Every listener added here is removed in OnDestroy, so the two lists must stay paired.
    /// </summary>
    void Awake()
    {
        EventAggregator.AddListener(ESlotEvent.SlotEventReceiveReels, OnReceiveInitReels);
        EventAggregator.AddListener(ESlotEvent.SlotEventShowWinCombination, OnReceiveWinCombination);
        EventAggregator.AddListener(ESlotEvent.SlotEventSkipWinAnimation, OnReceiveSkipAnimation);
        EventAggregator.AddListener(ESlotEvent.SlotEventSkipWinAnimationForBonusGame, OnReceiveSkipAnimation);
        EventAggregator.AddListener(ESlotEvent.SlotEventSpin, SpinReel);
        EventAggregator.AddListener(ESlotEvent.SlotEventStop, StopReel);
        EventAggregator.AddListener(ESlotEvent.SlotEventHighlightSymbols, OnReceiveHightLightCombination);
        EventAggregator.AddListener(ESlotEvent.SlotEventSpinModeChanged, OnSpinModeChanged);
        EventAggregator.AddListener(ESlotEvent.SlotEventAllReelsStop, OnAllReelsStop);
        EventAggregator.AddListener(ESlotEvent.SlotEventShiftReel, ShiftReel);
    }

    void OnDestroy()
    {
        EventAggregator.RemoveListener(ESlotEvent.SlotEventReceiveReels, OnReceiveInitReels);
        EventAggregator.RemoveListener(ESlotEvent.SlotEventShowWinCombination, OnReceiveWinCombination);
        EventAggregator.RemoveListener(ESlotEvent.SlotEventSkipWinAnimation, OnReceiveSkipAnimation);
        EventAggregator.RemoveListener(ESlotEvent.SlotEventSkipWinAnimationForBonusGame, OnReceiveSkipAnimation);
        EventAggregator.RemoveListener(ESlotEvent.SlotEventSpin, SpinReel);
        EventAggregator.RemoveListener(ESlotEvent.SlotEventStop, StopReel);
        EventAggregator.RemoveListener(ESlotEvent.SlotEventHighlightSymbols, OnReceiveHightLightCombination);
        EventAggregator.RemoveListener(ESlotEvent.SlotEventSpinModeChanged, OnSpinModeChanged);
        EventAggregator.RemoveListener(ESlotEvent.SlotEventAllReelsStop, OnAllReelsStop);
        EventAggregator.RemoveListener(ESlotEvent.SlotEventShiftReel, ShiftReel);
    }

    void OnSpinModeChanged(EventMessage mes)
    {
        direction = SlotGame.CurrentSpinMode.directions[id];
    }

    void SpinReel(EventMessage mes)
    {
        // A null message spins every reel; otherwise only the reels listed in the message spin.
        if (mes == null || (mes != null && ((MessageSpin)mes).reels.Contains(id)))
        {
            stop_position = -1;
            // A fresh map is filled only at the next stop; until then highlighting and shifts find
            // no rows.
            symbols_on_reel = new Dictionary<int, UISymbol>();
            StartCoroutine(WaitAndSpin());
        }
    }

    IEnumerator WaitAndSpin()
    {
        // The per-reel delay staggers the start; speed stays 0 until the tween first calls
        // SetSpeed.
        yield return new WaitForSeconds(SlotGame.CurrentSpinMode.spinStartDelay[id]);
        reelMode = EReelMode.rotate;
        speed = 0f;
        float reel_speed = SlotGame.CurrentSpinMode.spinSpeed;
        TweenValue tv = TweenValue.Begin(gameObject, SlotGame.CurrentSpinMode.spinStartAcceleration, reel_speed * SlotGame.CurrentSpinMode.spinAccelerationRatio, reel_speed);
        tv.OnValueChange = SetSpeed;
    }

    void StopReel(EventMessage mes)
    {
        // Ignored unless rotating, so a repeated stop, or one during the start delay, does
        // nothing.
        if (reelMode != EReelMode.rotate) return;
        // start_stop keeps the rotate motion in MLateUpdate; only the stop_position countdown in
        // SetNextSymbol differs.
        reelMode = EReelMode.start_stop;
        RollBackCoeff = stopScenario.bounceImpositionPxl;
        RollBackTime = stopScenario.bounceDuration;

        // Если известно, что остановка планируется от кнопки стоп и отключена анимация в ожидании бонуса
        if (stopScenario.byStopButton && !stopScenario.anticipationActive)
        {
            stopScenario.canUseStopSingleSound = false;
            // убыстряем срабатывание, чтобы сразу показать символы (без раскачки реела по отключенным настройкам missionsettings)
            stop_position = 1;
        }
        else
        {
            stopScenario.canUseStopSingleSound = true;
            // стартуем корутину с задержкой определенной в настройках для остановки реелов
            StartCoroutine(WaitAndStop());
        }

        if (stopScenario.anticipationActive)
        {
            EventAggregator.CallEvent(ESlotEvent.AnticipationBegin);
        }

        // Results are kept only when the message holds this reel. Each symbol fed at a wrap is
        // pushed further on by later ones, so the first one fed ends up lowest; for downward reels
        // the list is reversed in place to match that.
        if (mes != null && ((MessageStop)mes).reels.ContainsKey(id))
        {
            win_list = ((MessageStop)mes).reels[id];
            if (delta.y > 0)
                win_list.Reverse();
        }
    }

    IEnumerator WaitAndStop()
    {
        // No delay for a stop-button stop without extra rotation time; otherwise spinStopDelay.
        // reelSpeed is then added to the current speed while the extra rotation time runs.
        float delay = stopScenario.byStopButton && stopScenario.addTimeRotation == 0 ? 0f : stopScenario.spinStopDelay;
        yield return new WaitForSeconds(delay);
        speed += stopScenario.reelSpeed;
        yield return new WaitForSeconds(stopScenario.addTimeRotation);//! добавленное время ожидания перед остановкой реела
        stop_position = 1; // продолжаем с резким торможением
    }

    void OnReceiveInitReels(EventMessage mes)
    {
        // Other message types are ignored; a reel missing from msg.reels keeps its old strip.
        MessageInitReels msg = mes as MessageInitReels;
        if (msg != null)
        {
            if (msg.reels.ContainsKey(id))
                list = msg.reels[id];

            // Fills every sprite from the strip; since SetNextSymbol advances first, start
            // position 5 shows entries 6, 7, 8 onward, wrapping to 0.
            if (msg.start_positions.Length > id)
            {
                list_position = msg.start_positions[id];

                for (int i = 0; i < symbols.Length; ++i)
                    SetNextSymbol(i, symbols[i]);
            }
        }
    }

    /// <summary>
    /// Called for a sprite that just wrapped. While stop_position is 1, each call drops it to 0. If
    /// win symbols remain, the next one is placed and the count returns to 1. Once win_list is
    /// empty, the sprites are sorted and keyed and the reel switches to stop, and this sprite still
    /// gets the next strip entry.
    /// </summary>
    void SetNextSymbol(int i, UISymbol currentSymbol)
    {
        if (stop_position > 0) // в итерации фактического спина 
        {
            stop_position--;
            if (win_list.Count == 0 && stop_position == 0) 
            {
                stop_position = 1; 
                symbols_on_reel.Clear();
                int j = -1;
                SortSymbols();
                // After the ascending sort by y, walking from the end gives the highest sprite key
                // -1, the next key 0, and so on.
                for (i = symbols.Length-1; i >= 0; i--)
                {
                    symbols_on_reel.Add(j++, symbols[i]);
                }

                reelMode = EReelMode.stop; //! - остановка в текущем реле при спине
            }
            if (win_list.Count > 0 && stop_position == 0)
            {
                stop_position = 1;
                SymbolInfo symbol = win_list[0];
                win_list.RemoveAt(0);
                currentSymbol.symbol = symbol;
                currentSymbol.SetNormal(true);
                return;
            }

        }
        list_position++;
        list_position = list_position >= list.Count ? 0 : list_position;
        currentSymbol.symbol = list[list_position];
        currentSymbol.SetNormal(true);
    }

    /// <summary>
    /// Feeds shift_list during a shift. When the list runs dry, every keyed sprite snaps to its row
    /// in 0.01 s and OnReelStopSingle ends the shift without SlotEventReelStopSingle, because
    /// reelMode is still shift or shift_back.
    /// </summary>
    void SetNextSymbolShift(int i, UISymbol currentSymbol)
    {
        if (shift_list.Count == 0)
        {
            for (i = 0; i < symbols_on_reel.Count; ++i )
            {
                KeyValuePair<int, UISymbol> s = symbols_on_reel.ElementAt(i);
                s.Value.MoveToPosition(finish_pos + ((Vector3)delta * (count - s.Key)), null, 0.01f);
            }
            OnReelStopSingle();
        }
        if (shift_list.Count > 0)
        {
            SymbolInfo symbol = shift_list[0];
            shift_list.RemoveAt(0);
            currentSymbol.symbol = symbol;
            currentSymbol.SetNormal(true);
            return;
        }
    }

    void SetSpeed(float s)
    {
        speed = s;
    }

    /// <summary>
    /// Orders symbols by local y, lowest first, as the stop keying in SetNextSymbol expects.
    /// </summary>
    void SortSymbols()
    {
        List<UISymbol> sortSymbol = new List<UISymbol>(symbols);
        sortSymbol.Sort((symbol1, symbol2) => symbol1.transform.localPosition.y.CompareTo(symbol2.transform.localPosition.y));
        symbols = sortSymbol.ToArray();
    }

    /// <summary>
    /// Moves by delta * speed * t; for example delta y 220, speed 1 and t 0.02 move each sprite 4.4
    /// units.
    /// </summary>
    public void MLateUpdate(float t)
    {
        // Верчение реелов
        if (reelMode == EReelMode.rotate || reelMode == EReelMode.start_stop)
        {
            last_delta = (Vector3)delta * speed * t;
            for (int i = 0; i < symbols.Length; ++i)
            {
                symbols[i].transform.localPosition -= last_delta;
            }
            // Перезаполнение символов на реле верчения
            bool sort_flag = false;
            for (int i = symbols.Length - 1; i >= 0; --i)
            {
                // For downward reels, crossing means y at or below finish_pos, and for upward
                // reels at or above it. The sprite then jumps by start_pos - finish_pos, one full
                // ring, and takes its next symbol.
                if ((delta.y > 0 && symbols[i].transform.localPosition.y <= finish_pos.y) || (delta.y < 0 && symbols[i].transform.localPosition.y >= finish_pos.y))
                {
                    symbols[i].transform.localPosition += start_pos - finish_pos;
                    SetNextSymbol(i, symbols[i]);
                    sort_flag = true;
                }
            }
            if (sort_flag)
                SortSymbols();
        }
        // Остановка реела
        else if (reelMode == EReelMode.stop)
        {
            last_delta = (Vector3)delta * speed * t;
            delta_in_stop_mode += last_delta;
            // Past the overshoot, each keyed sprite tweens over RollBackTime to finish_pos + delta
            // * (count - key): with count 3 and delta y 220, keys -1 to 2 land 880, 660, 440 and
            // 220 above finish_pos. Only the first tween gets OnReelStopSingle, so the stop is
            // reported once.
            if (delta_in_stop_mode.magnitude > RollBackCoeff)
            {
                reelMode = EReelMode.rotate_back; //! Концовка resolve окончательного стопа реела внедрена в последовательность отката
                Action callback = OnReelStopSingle;
                delta_in_stop_mode = Vector3.zero;
                EventAggregator.CallEvent(ESlotEvent.SlotEventReelStopSingleSound, new MessageReelStop(id));
                for (int i = 0; i < symbols_on_reel.Count; i++)
                {
                    KeyValuePair<int, UISymbol> s = symbols_on_reel.ElementAt(i);
                    s.Value.MoveToPosition(finish_pos + ((Vector3)delta * (count - s.Key)), callback, RollBackTime);
                    callback = null;
                }
            }
            else
            {
                // Until the overshoot is reached the reel keeps moving and wrapping, without
                // re-sorting.
                for (int i = 0; i < symbols.Length; ++i)
                {
                    symbols[i].transform.localPosition -= last_delta;
                    if ((delta.y > 0 && symbols[i].transform.localPosition.y <= finish_pos.y) || (delta.y < 0 && symbols[i].transform.localPosition.y >= finish_pos.y))
                    {
                        symbols[i].transform.localPosition += start_pos - finish_pos;
                        SetNextSymbol(i, symbols[i]);
                    }
                }
            }
        }
        // Сдвиг реела
        else if (reelMode == EReelMode.shift)
        {
            // Shift moves at half the spin speed and feeds shift_list instead of the strip.
            last_delta = (Vector3)delta * speed * t * 0.5f;
            for (int i = 0; i < symbols.Length; ++i)
            {
                symbols[i].transform.localPosition -= last_delta;
                if ((delta.y > 0 && symbols[i].transform.localPosition.y <= finish_pos.y) || (delta.y < 0 && symbols[i].transform.localPosition.y >= finish_pos.y))
                {
                    symbols[i].transform.localPosition += start_pos - finish_pos;
                    SetNextSymbolShift(i, symbols[i]);
                }
            }
        }
        // Вращение реела назад для спина при заполнении свободных полей реелов
        else if (reelMode == EReelMode.shift_back)
        {
            last_delta = (Vector3)delta * speed * t * 0.5f;
            for (int i = 0; i < symbols.Length; ++i)
            {
                // Moves against the spin direction; a sprite past start_pos goes back by the same
                // span.
                symbols[i].transform.localPosition += last_delta;
                if ((delta.y > 0 && symbols[i].transform.localPosition.y > start_pos.y) || (delta.y < 0 && symbols[i].transform.localPosition.y < start_pos.y))
                {
                    symbols[i].transform.localPosition -= start_pos - finish_pos;
                    SetNextSymbolShift(i, symbols[i]);
                }
            }
        }
    }

    /// <summary>
    /// Marks visible rows, keys 0 to count-1, whose symbol id is in activateSymbols; the key -1 row
    /// above the window is skipped.
    /// </summary>
    void OnReelStop()
    {
        if (stopScenario.activateSymbols.Length > 0)
        {
            for (int i = 0; i < symbols_on_reel.Count; i++)
            {
                KeyValuePair<int, UISymbol> s = symbols_on_reel.ElementAt(i);
                if (s.Key >= 0 && s.Key < count && stopScenario.activateSymbols.Contains(s.Value.symbol.id))
                {
                    s.Value.SetExtraActive(10f, 0, false);
                }
            }
        }
        reelMode = EReelMode.none;
        EventAggregator.CallEvent(ESlotEvent.SlotEventReelStop, new MessageStopReel(this)); // движок даёт сигнал следующему реелу
    }

    /// <summary>
    /// A shift ending raises only SlotEventReelStop; a normal stop also raises
    /// SlotEventReelStopSingle with the reel id.
    /// </summary>
    void OnReelStopSingle()
    {
        if (reelMode != EReelMode.shift && reelMode != EReelMode.shift_back)
        {
            OnReelStop();
            EventAggregator.CallEvent(ESlotEvent.SlotEventReelStopSingle, new MessageReelStop(id));
        }
        else
        {
            OnReelStop();
        }
        reelMode = EReelMode.none;
    }

    /// <summary>
    /// Returns the sprites marked in OnReelStop to normal once every reel has stopped, scanning all
    /// sprites rather than only keyed rows.
    /// </summary>
    void OnAllReelsStop(EventMessage mes)
    {
        if (stopScenario.activateSymbols.Length > 0)
        {
            for (int i = 0; i < symbols.Length; i++)
            {
                if (stopScenario.activateSymbols.Contains(symbols[i].symbol.id))
                {
                    symbols[i].SetNormal(false);
                }
            }
        }
    }

    /// <summary>
    /// For a positive delta, row 0 is the top: with count 3 and delta y 220, row 0 is 440 above the
    /// reel and row 2 is level with it.
    /// </summary>
    public Vector3 GetSymbolPosition(int row)
    {
        return transform.localPosition + ((Vector3)delta * (count - 1 - row));
    }

    List<UISymbol> activeSymbols = new List<UISymbol>();

    void OnReceiveWinCombination(EventMessage mes)
    {
        // win_symbols holds one row array per reel, and reels past its upper bound show nothing.
        // Each hit sprite is kept in activeSymbols for OnReceiveSkipAnimation.
        MessageWinCombination m = (MessageWinCombination)mes;
        if (m.combination.win_symbols.GetUpperBound(0) >= id)
        {
            int[] rows = (int[])m.combination.win_symbols.GetValue(id);
            for (int i = 0; i < rows.Length; i++)
            {
                // так как у нас symbols_on_reel.Key считается так (-1,0,1), а в дерево выигрыша отдает (2,1,0)
                int key = rows[i];
                if (delta.y < 0)
                {
                    key = count - 1 - key;
                }
                symbols_on_reel[key].SetActive(m.playingTime, m.combination.line_id, false);
                activeSymbols.Add(symbols_on_reel[key]);
            }
        }
    }

    void OnReceiveHightLightCombination(EventMessage mes)
    {
        MessageHightLightSymbols m = (MessageHightLightSymbols)mes;
        if (m.win_symbols.GetUpperBound(0) >= id)
        {
            int[] rows = (int[])m.win_symbols.GetValue(id);
            for (int i = 0; i < rows.Length; i++)
            {
                // так как у нас symbols_on_reel.Key считается так (-1,0,1), а в дерево выигрыша отдает (2,1,0)
                int key = rows[i];
                if (delta.y < 0)
                {
                    key = count - 1 - key;
                }
                symbols_on_reel[key].SetExtraActive(m.hightLightTime, 0, false);
                activeSymbols.Add(symbols_on_reel[key]);
            }
        }
    }

    void OnReceiveSkipAnimation(EventMessage mes)
    {
        // A locked reel keeps its animation, such as the one from AnimateSymbolWhileReelIsLocked.
        if (SlotGame.current.ReelIsLocked(id))
        {
            return;
        }

        for (int i = 0; i < activeSymbols.Count; i++)
        {
            activeSymbols[i].SetNormal(false);
        }
    }

    /// <summary>
    /// Expects keys -1 to count-1 in symbols_on_reel, as built when a spin stops.
    /// </summary>
    void ShiftReel(EventMessage mes)
    {
        MessageShiftReel m = (MessageShiftReel)mes;
        if (m.reel_id == id)
        {
            if (m.direction == -1)
            {
                List<SymbolInfo> newSymbols = m.symbols;
                List<UISymbol> ls = new List<UISymbol>();
                // Rotates the keyed sprites left by the number of new symbols. With count 3 and A,
                // B, C, D at keys -1 to 2, two new symbols leave C at -1, D at 0, A at 1 and B at
                // 2. The reel then moves backward, feeding the new symbols as sprites wrap.
                for (int i = -1; i < count; i++)
                {
                    ls.Add(symbols_on_reel[i]);
                }
                for (int i = 0; i < newSymbols.Count; i++)
                {
                    UISymbol s = ls[0];
                    ls.Remove(s);
                    ls.Add(s);
                }
                for (int i = -1; i < count; i++)
                {
                    symbols_on_reel[i] = ls[i + 1];
                }

                shift_list = newSymbols;
                reelMode = EReelMode.shift_back;
            }
            else
            {
                List<SymbolInfo> newSymbols = m.symbols;
                newSymbols.Reverse();
                // After the in-place reverse, the first new symbol goes straight into the key -1
                // sprite above the window and is then dropped from the list; the rest are fed as
                // sprites wrap.
                symbols_on_reel[-1].symbol = newSymbols[0];
                symbols_on_reel[-1].SetNormal(false);
                List<UISymbol> ls = new List<UISymbol>();
                for (int i = -1; i < count; i++)
                {
                    ls.Add(symbols_on_reel[i]);
                }
                // Rotates right instead: with A, B, C, D at keys -1 to 2 and one new symbol, D
                // moves to -1 and A, B, C move to 0, 1, 2.
                for (int i = 0; i < newSymbols.Count; i++)
                {
                    UISymbol s = ls[ls.Count - 1];
                    ls.Remove(s);
                    ls.Insert(0, s);
                }
                for (int i = -1; i < count; i++)
                {
                    symbols_on_reel[i] = ls[i + 1];
                }
                newSymbols.RemoveAt(0);

                shift_list = newSymbols;
                reelMode = EReelMode.shift;
            }
        }
    }

    /// <summary>
    /// Plays a long active animation on one keyed row; a row missing from symbols_on_reel is
    /// ignored.
    /// </summary>
    public void AnimateSymbolWhileReelIsLocked(int row)
    {
        if (Game.debug)
        {
            Debug.LogWarning("####   AnimateSymbolWhileReelIsLocked");
        }

        if (symbols_on_reel.ContainsKey(row))
        {
            symbols_on_reel[row].SetActive(10000, 0, true);
        }
    }
}
