/*
 * Story-mode grid that plants one win stone, picking its row from the lines created so far and the
 * current level. It retries after generation, after each shift and when a scene finishes loading.
 * It keeps win stones' coordinates current after shifts, and around each cleared chain it also
 * clears ForeverAlone pieces.
 */
using UnityEngine;
public class StoryGridController : GridController {

	int createdLines;

	bool winStoneExist;

	public void OnEnable() {
		Loader.loadingFinish += OnLoadingFinish;
	}

	public void OnDisable() {
		Loader.loadingFinish -= OnLoadingFinish;
	}

	public override void GenerateGrid(int v, int h) {
		base.GenerateGrid(v, h);
		// Index of the deepest filled row; each shift adds one.
		createdLines = fillHeight - 1;

		TryToCreateWinStone();

		// Every 5 levels remove one fire from the shift interval, clamped between the minimum and
		// maximum. For example, level 12 removes 2.
		int x = Mathf.FloorToInt(GameController.instance.currentLevel / 5);
		GameController.instance.shiftGridEvery = Mathf.Clamp(DB.CURRENT_FIRE_COUNT_TO_SHIFT_GRID - x, DB.MIN_FIRE_COUNT_TO_SHIFT_GRID, DB.FIRE_COUNT_TO_SHIFT_GRID);
	}

	public override void ShiftDown() {
		base.ShiftDown();

		createdLines++;

		TryToCreateWinStone();
	}

	protected override void Reset() {
		for(int v = 0; v < gridHeight; v++) {
			// Widths come from parity rather than from array lengths. Win stones are re-activated
			// with their new row and column.
			int width = (v + shiftedLines) % 2 == 0 ? gridWidth + 1 : gridWidth;
			for(int h = 0; h < width; h++) {
				gSlots[v][h].Initialize(v, h);
				gSlots[v][h].name = "point(" + v + ", " + h + ")";

				if(gSlots[v][h].gridElement is WinStone) {
					WinStone _ws = gSlots[v][h].gridElement as WinStone;
					_ws.Activate(v, h);
				}
			}
		}
	}

	public override GridSlot[] ChainReaction(int v, int h) {
		GridSlot[] result = base.ChainReaction(v, h);
		if(result != null) {
			int count = result.Length;
			for(int i = 0; i < count; i++) {
				// This search also matches Derpinas, so a Derpina next to a cleared slot can be
				// cleared instead.
				GridSlot gs = GetRandomNeighborOfType(result[i].v, result[i].h, kGridElementID.ForeverAlone);
				if(gs != null) {
					gs.Deactivate(kGridElementDeactivateType.Simple);
				}
			}
			return result;
		}
		return null;
	}

	void TryToCreateWinStone() {
		if(winStoneExist || GameController.instance.gameOver)
			return;

		// For example, createdLines 4 at level 3 gives row 2. At level 6 it gives -1, so no stone
		// appears until the next shift brings the row to 0.
		int row = createdLines - GameController.instance.currentLevel + 1;
		if(row >= 0) {
			int _random = Random.Range(0, gSlots[row].Length);
			gSlots[row][_random].CreateWinStone();
			// Set once and never reset, so at most one win stone is created per controller.
			winStoneExist = true;
		}
	}

	void OnLoadingFinish(string scene) {
		TryToCreateWinStone();
	}
}
