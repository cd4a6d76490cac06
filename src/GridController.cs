/*
 * Owns the grid of slots as a jagged array indexed by row and then column, with row 0 at the top;
 * with alignGrid, rows alternate between wide and narrow so they interlock. Start scales the fill
 * height, builds the grid, slides it in and places the finish line. ShiftDown later inserts a
 * filled row at the top and discards the bottom row. After each shot, Bullet calls ChainReaction
 * or DerpinaChain and then DropDisconectedElements, and all of these rely on the neighbor
 * searches. shiftedLines is shared state: every top insertion changes the parity of each row
 * index, so the neighbor code adds it to v.
 */
using UnityEngine;
using System.Collections.Generic;

public class GridController : MonoBehaviour {

	/// <summary>
	/// Assigned in Awake, so the most recently awakened controller is the one Bullet and GridSlot
	/// reach.
	/// </summary>
	public static GridController instance;

	public Transform finishLine;

	public GameObject gridSlotPrefab;
	public int gridHeight = 10;
	public int gridWidth = 5;

	public int fillHeight = 5;
	/// <summary>
	/// Row whose occupation ends the game. Start computes it from the scaled fill.
	/// </summary>
	[HideInInspector]
	public int finishGameAt;

	public bool alignGrid;

	public float stepX;
	public float stepY;

	/// <summary>
	/// Number of ShiftDown calls. A row v is wide when (v + shiftedLines) % 2 == 0.
	/// </summary>
	protected int shiftedLines;
	int linesCreated;

	Transform t;

	public GridSlot[][] gSlots;

	void Awake() {
		instance = this;
		t = transform;

		gSlots = new GridSlot[gridHeight][];

		for(int v = 0; v < gridHeight; v++) {
			// With alignGrid, even rows get one extra slot so they interlock with the narrower odd
			// rows.
			if(alignGrid && v % 2 == 0)
				gSlots[v] = new GridSlot[gridWidth + 1];
			else
				gSlots[v] = new GridSlot[gridWidth];
		}
	}

	void Start() {

		int f = fillHeight;
		// Scales the number of filled rows by the resolution modifier and raises the game-over row
		// by as many rows as were removed. For example, a fill of 5 with a modifier of 2 gives 2
		// filled rows and finishGameAt = GAMEOVER_GRID_LINE - 3.
		fillHeight = Mathf.RoundToInt (f / ResolutionIndependent.modifier);
		finishGameAt = DB.GAMEOVER_GRID_LINE - (f - fillHeight);

		GenerateGrid (gridHeight, gridWidth);
		t.localScale = t.localScale * ResolutionIndependent.modifier;
	}
	
	public virtual void GenerateGrid(int v, int h) {
		for(int j = 0; j < v; j++) {
			// Even rows start half a step further right than odd rows. Columns then run leftward
			// by stepX, and rows run downward by stepY.
			float fromX = j % 2 == 0 ? gridWidth * (stepX / 2) : gridWidth * (stepX / 2) - (stepX / 2);
			int width = gSlots[j].Length;
			for(int i = 0; i < width; i++) {
				GameObject _gObj = Instantiate(gridSlotPrefab) as GameObject;
				_gObj.transform.parent = t;
				_gObj.transform.localPosition = new Vector3(fromX - i * stepX, -j * stepY, 0);
				_gObj.name = "slot[" + j + ", " + i + "]";

				GridSlot _gridSlot = _gObj.GetComponent<GridSlot>();

				// Only the first fillHeight rows receive elements; the remaining rows start empty.
				if(j < fillHeight)
				    _gridSlot.GenerateElement();

				_gridSlot.Initialize(j, i);

				gSlots[j][i] = _gridSlot;
			}
		}

		linesCreated = fillHeight;

		// The world point at the top center of the screen, at the camera's depth, raised by a
		// scaled margin. The grid starts at y = 20 and slides to this point.
		Vector3 fp = Camera.main.ScreenToWorldPoint(new Vector3(Screen.width / 2f, Screen.height, -Camera.main.transform.position.z));
		fp.y += 0.525f * ResolutionIndependent.modifier;

		transform.position = new Vector3(fp.x, 20, fp.z);

		GameObject.Find("BorderTop").transform.position = new Vector3(0, fp.y + 1, 0);

		// The finish line and the game-over check wait until the slide ends, so they read the
		// grid's final positions.
		StartCoroutine(transform.LocalMoveToThroughTime(fp, 1f, Easing.Exponential.easeOut, () => {
					StartCoroutine(finishLine.MoveToThroughTime(new Vector3(0, gSlots[finishGameAt][0].transform.position.y, 0), 0.5f, Easing.Exponential.easeOut));

					if(HasElementInLine(finishGameAt)) {
						GameEvents.OnGameOver();
					}
			}));
	}

	public virtual void ShiftDown() {
		shiftedLines++;
		linesCreated++;

		float fromX;
		int width;

		// An even shift count inserts a wide row and an odd one inserts a narrow row, which keeps
		// the alternation with the row below.
		if(shiftedLines % 2 == 0) {
			fromX = gridWidth * (stepX / 2);
			width = gridWidth + 1;
		} else {
			fromX = gridWidth * (stepX / 2) - (stepX / 2);
			width = gridWidth;
		}

		GridSlot[] newSlotLine = new GridSlot[width];

		for(int i = 0; i < width; i++) {
			GameObject _gObj = Instantiate(gridSlotPrefab, Vector3.zero, Quaternion.identity) as GameObject;
			_gObj.transform.parent = t;
			// Each new row sits one stepY above the previous top in local space, because the whole
			// grid moves down by stepY on every shift.
			_gObj.transform.localPosition = new Vector3(fromX - i * stepX, shiftedLines * stepY, 0);
			_gObj.transform.localScale = Vector3.one;

			GridSlot _gridSlot = _gObj.GetComponent<GridSlot>();
			_gridSlot.GenerateElement();
			newSlotLine[i] = _gridSlot;
		}

		// Inserting at the top and then removing the bottom row keeps the array at gridHeight
		// rows. Destroying the bottom slot objects also destroys their child elements.
		gSlots = Utils.AddObjectToArrayAtIndex(gSlots, newSlotLine, 0);

		int j = gSlots[gSlots.Length - 1].Length;
		for(int i = 0; i < j; i++) {
			gSlots[gSlots.Length - 1][i].Deactivate();
			Destroy(gSlots[gSlots.Length - 1][i].gameObject);
		}

		gSlots = Utils.RemoveLastObjectFromArray(gSlots);

		// Every row index moved by one, so each slot's v and h must be renumbered before any
		// neighbor lookup.
		Reset();

		StartCoroutine (t.LocalMoveToThroughTime (
		                      new Vector3 (t.localPosition.x, t.localPosition.y - stepY * ResolutionIndependent.modifier, t.localPosition.z), 
		                      1, 
					 		  Easing.Linear,
		                      () => {
									if(HasElementInLine(finishGameAt)) {
										GameEvents.OnGameOver();
									}
								}));

		GameEvents.OnGridShift();
	}

	protected virtual void Reset() {
		for(int v = 0; v < gridHeight; v++) {
			int width = gSlots[v].Length;
			for(int h = 0; h < width; h++) {
				gSlots[v][h].Initialize(v, h);
				gSlots[v][h].name = "point(" + v + ", " + h + ")";
			}
		}
	}

	public virtual void CleanUp() {}

	/// <summary>
	/// Requires both slots to hold elements. Each element is reparented and registered with the
	/// other slot, then both slide to their new slot centers at speed 10.
	/// </summary>
	public void SwapGem(GridSlot gs1, GridSlot gs2) {
		GridElement _e1 = gs1.gridElement;
		GridElement _e2 = gs2.gridElement;

		_e1.transform.parent = gs2.transform;
		_e2.transform.parent = gs1.transform;

		gs1.ActivateWithElement(_e2);
		gs2.ActivateWithElement(_e1);

		StartCoroutine(_e1.transform.LocalMoveToWithSpeed(Vector3.zero, 10, null));
		StartCoroutine(_e2.transform.LocalMoveToWithSpeed(Vector3.zero, 10, null));
	}

	public void DropDisconectedElements() {
		GridSlot[] _disconectedGemSlots = GetDisconectedSlots();
		int _count = _disconectedGemSlots.Length;

		if(_count > 0) {
			// Listeners receive the slots while the slots still hold their elements; deactivation
			// happens afterwards.
			GameEvents.OnGridElementDrop(_disconectedGemSlots);

			for(int i = 0; i < _count; i++) {
				_disconectedGemSlots[i].Deactivate(kGridElementDeactivateType.Fallen);
			}
		}
	}

	/// <summary>
	/// A flood fill from every occupied top-row slot. Any occupied slot below row 0 that the fill
	/// does not reach is hanging and will fall.
	/// </summary>
	GridSlot[] GetDisconectedSlots() {
		List<GridSlot> _disconectedGemSlots = new List<GridSlot>();

		// Row 0 is not reset here. The isEmpty setter keeps isConnected equal to !isEmpty there,
		// so every occupied top slot counts as connected.
		for(int i = 1; i < gridHeight; i++) {
			for(int j = gSlots[i].Length, h = 0; h < j; h++) {
				gSlots[i][h].isConnected = false;
			}
		}

		for(int h = gSlots[0].Length, w = 0; w < h; w++) {
			if(!gSlots[0][w].isEmpty)
				ConnectGems(gSlots[0][w]);
		}

		for(int i = 1; i < gridHeight; i++) {
			for(int h  = gSlots[i].Length, w = 0; w < h; w++) {
				if(!gSlots[i][w].isEmpty && !gSlots[i][w].isConnected) {
					_disconectedGemSlots.Add(gSlots[i][w]);
				}
			}	
		}

		return _disconectedGemSlots.ToArray();
	}

	/// <summary>
	/// Depth-first recursion over occupied neighbors. isConnected doubles as the visited mark, so
	/// each slot is expanded at most once.
	/// </summary>
	void ConnectGems(GridSlot connectedGem) {
		GridSlot[] _neighbourGemSlots = GetNeighbors(connectedGem.v, connectedGem.h);
		int _count = _neighbourGemSlots.Length;

		for(int i = 0; i < _count; i++) {
			if(!_neighbourGemSlots[i].isConnected) {
				_neighbourGemSlots[i].isConnected = true;
				ConnectGems(_neighbourGemSlots[i]);
			}
		}
	}

	/// <summary>
	/// The event sees the neighbors before they are emptied. The Derpina's own slot is cleared
	/// last, using the Alone type.
	/// </summary>
	public GridSlot[] DerpinaChain(int v, int h) {
		GridSlot[] _neighbourGemSlots = GetNeighbors(v, h);
		int _count = _neighbourGemSlots.Length;

		GameEvents.OnDerpinaChain(_neighbourGemSlots); 

		for(int i = 0; i < _count; i++) {
			_neighbourGemSlots[i].Deactivate(kGridElementDeactivateType.DerpinaEffect);
		}

		gSlots[v][h].Deactivate(kGridElementDeactivateType.Alone);

		return _neighbourGemSlots;
	}

	/// <summary>
	/// If the cluster reaches the threshold, it is cleared and returned. Otherwise its isChained
	/// marks are removed so later searches are not blocked, and null is returned.
	/// </summary>
	public virtual GridSlot[] ChainReaction(int v, int h) {
		GridSlot[] _gemSlotChain = GetAllChainedGemSlots(v, h);
		int _count = _gemSlotChain.Length;

		if(_count >= DB.GEM_COUNT_TO_TRIGGER_CHAIN_REACTION) {
			GameEvents.OnGridElementChain(_gemSlotChain);

			for(int i = 0; i < _count; i++) {
				_gemSlotChain[i].Deactivate(kGridElementDeactivateType.Simple);
			}

			return _gemSlotChain;
		} else {
			for(int i = 0; i < _count; i++) {
				_gemSlotChain[i].isChained = false;
			}
		}

		return null;
	}

	/// <summary>
	/// Recursive flood fill that uses isChained as the visited mark. The start slot is not marked
	/// up front, so it only enters the result through a neighbor's recursion. A lone element
	/// therefore yields an empty array, while matching neighbors A and B yield [B, A]. Recursion
	/// from a Derpina slot uses the Derpina's own id as the type, so from there only other Derpinas
	/// are followed.
	/// </summary>
	GridSlot[] GetAllChainedGemSlots(int v, int h) {
		List<GridSlot> _gemSlots = new List<GridSlot>();

		GridSlot[] _sameTypeGemSlots = GetNeighborsOfType(v, h, gSlots[v][h].gridElement.id);
		int _count = _sameTypeGemSlots.Length;
		for(int i = 0; i < _count; i++) {
			if(!_sameTypeGemSlots[i].isChained) {
				_sameTypeGemSlots[i].isChained = true;

				GridSlot[] _chainedSlots = GetAllChainedGemSlots(_sameTypeGemSlots[i].v, _sameTypeGemSlots[i].h);

				_gemSlots.Add(_sameTypeGemSlots[i]);

				int _count2 = _chainedSlots.Length;
				for(int j = 0; j < _count2; j++) {
					_gemSlots.Add(_chainedSlots[j]);
				}
			} 
		}


		return _gemSlots.ToArray();
	}

	/// <summary>
	/// Uses staggered adjacency: in the same row, h - 1 and h + 1. From a wide row, the rows above
	/// and below give columns h and h - 1 (only h - 1 past their end, only h at column 0). From a
	/// narrow row, they give columns h + 1 and h. For example, with gridWidth 5 and alignGrid,
	/// wide-row h = 5 touches only column 4, and narrow-row h = 2 touches columns 3 and 2. This
	/// version keeps only empty slots.
	/// </summary>
	public GridSlot[] GetEmptyNeighbors(int v, int h) {
		List<GridSlot> _neighbors = new List<GridSlot>();
		// Rows run from v - 1 to v + 1, capped at the last row. The j >= 0 test skips the row
		// above row 0.
		for(int i = Mathf.Min(v + 1, gridHeight - 1), j = v - 1; j <= i; j++) {
			if(j >= 0) {
				if(j == v - 1 || j == v + 1) {
					if((v + shiftedLines) % 2 == 0) {
						if(h > gSlots[j].Length - 1) {
							if(gSlots[j][h - 1].isEmpty)
								_neighbors.Add(gSlots[j][h - 1]);
						} else 
						if( h == 0 ) {
							if(gSlots[j][h].isEmpty)
								_neighbors.Add(gSlots[j][h]);
						} else {
							for(int g = h; g >= h - 1; g--) {
								if(gSlots[j][g].isEmpty)
									_neighbors.Add(gSlots[j][g]);
							}
						}
					} else {
						// Without alignGrid, the last column has no h + 1 slot in the neighboring
						// row.
						if(!alignGrid && h == gSlots[j].Length - 1) {
							if(gSlots[j][h].isEmpty)
								_neighbors.Add(gSlots[j][h]);
						} else {
							for(int g = h + 1; g >= h; g--) {
								if(gSlots[j][g].isEmpty)
									_neighbors.Add(gSlots[j][g]);
							}
						}
					}
				} else {
					if( h + 1 < gSlots[j].Length )
						if(gSlots[j][h + 1].isEmpty)
							_neighbors.Add(gSlots[j][h + 1]);
					if( h - 1 >= 0 )
						if(gSlots[j][h - 1].isEmpty)
							_neighbors.Add(gSlots[j][h - 1]);
				}
			}
		}
		return _neighbors.ToArray();
	}

	/// <summary>
	/// Uses the same adjacency as GetEmptyNeighbors. It keeps occupied slots whose element matches
	/// type or is a Derpina, so a Derpina acts as a wildcard.
	/// </summary>
	public GridSlot[] GetNeighborsOfType(int v, int h, kGridElementID type) {
		List<GridSlot> _neighbors = new List<GridSlot>();
		for(int i = Mathf.Min(v + 1, gridHeight - 1), j = v - 1; j <= i; j++) {
			if(j >= 0) {
				if(j == v - 1 || j == v + 1) {
					if((v + shiftedLines) % 2 == 0) {
						if(h > gSlots[j].Length - 1) {
							GridSlot _gSlot = gSlots[j][h - 1];
							if(!_gSlot.isEmpty) {
								if(_gSlot.gridElement.id == type || _gSlot.gridElement.id == kGridElementID.Derpina) {
									_neighbors.Add(_gSlot);
								}
							}
						} else 
						if( h == 0 ) {
							GridSlot _gSlot = gSlots[j][h];
							if(!_gSlot.isEmpty) {
								if(_gSlot.gridElement.id == type || _gSlot.gridElement.id == kGridElementID.Derpina) {
									_neighbors.Add(_gSlot);
								}
							}
						} else {
							for(int g = h; g >= h - 1; g--) {
								GridSlot _gSlot = gSlots[j][g];
								if(!_gSlot.isEmpty) {
									if(_gSlot.gridElement.id == type || _gSlot.gridElement.id == kGridElementID.Derpina) {
										_neighbors.Add(_gSlot);
									}
								}
							}
						}
					} else {
						if(!alignGrid && h == gSlots[j].Length - 1) {
							GridSlot _gSlot = gSlots[j][h];
							if(!_gSlot.isEmpty) {
								if(_gSlot.gridElement.id == type || _gSlot.gridElement.id == kGridElementID.Derpina) {
									_neighbors.Add(_gSlot);
								}
							}
						} else {
							for(int g = h + 1; g >= h; g--) {
								GridSlot _gSlot = gSlots[j][g];
								if(!_gSlot.isEmpty) {
									if(_gSlot.gridElement.id == type || _gSlot.gridElement.id == kGridElementID.Derpina) {
										_neighbors.Add(_gSlot);
									}
								}
							}
						}
					}
				} else {
					if( h + 1 < gSlots[j].Length )
						if(!gSlots[j][h + 1].isEmpty) {
							if(gSlots[j][h + 1].gridElement.id == type || gSlots[j][h + 1].gridElement.id == kGridElementID.Derpina)
								_neighbors.Add(gSlots[j][h + 1]);
						}
					if( h - 1 >= 0 )
						if(!gSlots[j][h - 1].isEmpty) {
							if(gSlots[j][h - 1].gridElement.id == type || gSlots[j][h - 1].gridElement.id == kGridElementID.Derpina)
								_neighbors.Add(gSlots[j][h - 1]);
						}
				}
			}
		}
		return _neighbors.ToArray();
	}

	/// <summary>
	/// Returns a random occupied neighbor of the type, where Derpinas also count, or null if there
	/// is none.
	/// </summary>
	public GridSlot GetRandomNeighborOfType(int v, int h, kGridElementID type) {
		GridSlot[] _gSlots = GetNeighborsOfType(v, h, type);
		int _count = _gSlots.Length;
		return _count > 0 ? _gSlots[Random.Range(0, _count)] : null;
	}

	public GridSlot GetRandomNeighbor(int v, int h) {
		GridSlot[] _gSlots = GetNeighbors(v, h);
		int _count = _gSlots.Length;
		return _count > 0 ? _gSlots[Random.Range(0, _count)] : null;
	}

	/// <summary>
	/// Uses the same adjacency as GetEmptyNeighbors and keeps every occupied slot.
	/// </summary>
	public GridSlot[] GetNeighbors(int v, int h) {
		List<GridSlot> _neighbors = new List<GridSlot>();
		for(int i = Mathf.Min(v + 1, gridHeight - 1), j = v - 1; j <= i; j++) {
			if(j >= 0) {
				if(j == v - 1 || j == v + 1) {
					if((v + shiftedLines) % 2 == 0) {
						if(h > gSlots[j].Length - 1) {
							if(!gSlots[j][h - 1].isEmpty)
								_neighbors.Add(gSlots[j][h - 1]);
						} else 
						if( h == 0 ) {
							if(!gSlots[j][h].isEmpty)
								_neighbors.Add(gSlots[j][h]);
						} else {
							for(int g = h; g >= h - 1; g--) {
								if(!gSlots[j][g].isEmpty)
									_neighbors.Add(gSlots[j][g]);
							}
						}
					} else {
						if(!alignGrid && h == gSlots[j].Length - 1) {
							if(!gSlots[j][h].isEmpty)
								_neighbors.Add(gSlots[j][h]);
						} else {
							for(int g = h + 1; g >= h; g--) {
								if(!gSlots[j][g].isEmpty)
									_neighbors.Add(gSlots[j][g]);
							}
						}
					}
				} else {
					if( h + 1 < gSlots[j].Length )
						if(!gSlots[j][h + 1].isEmpty)
							_neighbors.Add(gSlots[j][h + 1]);
					if( h - 1 >= 0 )
						if(!gSlots[j][h - 1].isEmpty)
							_neighbors.Add(gSlots[j][h - 1]);
				}
			}
		}
		return _neighbors.ToArray();
	}

	public bool HasElementInLine(int line) {
		for(int i = gSlots[line].Length, j = 0; j < i; j++) {
			if(!gSlots[line][j].isEmpty)
				return true;
		}

		return false;
	}

	/// <summary>
	/// Clears the given number of rows counting upward from the finish row. For example, lines = 2
	/// clears finishGameAt and finishGameAt - 1. A drop event with null is raised for each cleared
	/// element.
	/// </summary>
	public void CleanUpGridRows(int lines) {
		for(int i = 0; i < lines; i++) {
			int line = finishGameAt - i;
			for(int j = gSlots[line].Length, k = 0; k < j; k++) {
				if(!gSlots[line][k].isEmpty) {
					gSlots[line][k].Deactivate(kGridElementDeactivateType.Fallen);
					GameEvents.OnGridElementDrop(null);
				}
			}
		}
	}

	/// <summary>
	/// Empties every row from the finish row down to the bottom. The elements are destroyed
	/// directly, without any deactivation effect.
	/// </summary>
	public void FixGrid() {
		for(int i = finishGameAt; i < gridHeight; i++) {
			for(int j = gSlots[i].Length, k = 0; k < j; k++) {
				if(!gSlots[i][k].isEmpty) {
					Destroy(gSlots[i][k].gridElement.gameObject);
					gSlots[i][k].Deactivate();
				}
			}
		}
	}

	/// <summary>
	/// Returns a random occupied slot in the row, or null if the row is empty.
	/// </summary>
	public GridSlot GetRandomSlotInLine(int line) {
		List<GridSlot> _gSlots = new List<GridSlot>();
		for(int i = gSlots[line].Length, j = 0; j < i; j++) {
			if(!gSlots[line][j].isEmpty)
				_gSlots.Add(gSlots[line][j]);
		}

		int _count = _gSlots.Count;
		return _count > 0 ? _gSlots[Random.Range(0, _count)] : null;
	}
}
