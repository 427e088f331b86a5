/*
 * Holds one winning combination read from server JSON, together with the full result grid.
 * playingTime is the longest active time among the winning symbol and every symbol at the winning
 * positions.
 */
using UnityEngine;


public class WinCombination
{
	public int line_id = -1;
	public Color color = Color.white;
	public float win_sum;
	public int win_symbol;
	public int multiplier;
	public int[][] win_symbols;
	public EAnimationType animationFrame;
	public float playingTime = 2f;

	private int[][] winResultInt;

	public WinCombination(JSON json, int[][] winResultInt)
	{
		// Without a line key, line_id stays -1.
		line_id = json.fields.ContainsKey("line") ? json.ToInt("line") : -1;
		win_sum = json.ToFloat("win");
		win_symbol = json.ToInt("symbol");
		win_symbols = json.ToArray<int[]>("pos");
		multiplier = json.ToInt("multiplier");
		// An unknown symbol id keeps the frame type none, as GetCombinationTime gives it 2 s.
		if (SlotGame.current.symbols.ContainsKey(win_symbol))
			animationFrame = SlotGame.current.symbols[win_symbol].activeFrameType;
		this.winResultInt = winResultInt;
		playingTime = GetCombinationTime();
	}

	float GetCombinationTime()
	{
		if (win_symbol == 0)
			return 2f;
		if (!SlotGame.current.symbols.ContainsKey(win_symbol))
			return 2f;
		float longSymbolActiveTime = SlotGame.current.symbols[win_symbol].activeTime;

		// pos[i] lists indices into winResultInt[i]. If the win symbol has activeTime 2 and one
		// position holds a symbol with 3, the result is 3.
		for (int i = 0; i < win_symbols.Length; i++)
		{
			for (int j = 0; j < win_symbols[i].Length; j++)
			{
				float activeTime = SlotGame.current.symbols[winResultInt[i][win_symbols[i][j]]].activeTime;
				if (activeTime > longSymbolActiveTime)
					longSymbolActiveTime = activeTime;
			}
		}
		return longSymbolActiveTime;
	}
}
