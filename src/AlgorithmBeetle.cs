/*
 * Traces the border lines between an attacker's and a defender's territory on the grid map and
 * returns each one as an ordered Line of points on cell edges. GetSortBorderInner first finds
 * cells where the two sides meet crosswise. It marks those cells as attacker land in the map's
 * buffer layer and stops using attacker cells whose defender neighbours are now all marked as
 * starting points. Then, while attacker cells remain, it starts a beetle on the first one and
 * steps it with MoveTowards, which adds a point at each attacker/defender crossing and removes
 * passed attacker cells from the list. A walk that runs into a map edge or a third owner is
 * restarted backwards from its start, prepending points, and the buffer map is cleared before the
 * call returns.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class AlgorithmBeetle {
	#region Singleton

	private static AlgorithmBeetle _instance;
	private AlgorithmBeetle() { }
	/// <summary>
	/// Created on first access and reused afterwards; the private constructor leaves this as the
	/// only way to get an instance.
	/// </summary>
	public static AlgorithmBeetle Instance => _instance ?? (_instance = new AlgorithmBeetle());

	#endregion

	/// <summary>
	/// Buffer map value of a cell that was not relabelled; only then is the cell's real land id
	/// read. Any other buffer value makes the walk treat the cell as attacker land.
	/// </summary>
	private const int TerritoryClanId = 55;

	#region Public Methods

	/// <summary>
	/// Returns one Line per traced border piece. It writes to the shared buffer map of Game.MapCore
	/// and clears it before returning.
	/// </summary>
	public Line[] GetSortBorder(IList<GridPoint2> attackerCells, int attackerCsid, IList<GridPoint2> defenderCells, int defenderCsid) {
		return GetSortBorderInner(attackerCells, attackerCsid, defenderCells, defenderCsid);
	}

	#endregion

	#region Private Methods

	/// <summary>
	/// For each cross cell, picks the attacker cells to test: the cell itself if its real owner is
	/// the attacker, otherwise its attacker-owned 4-neighbours. It must run after the cross cells
	/// are marked, or every defender neighbour would still read as free.
	/// </summary>
	private void RemoveCrossCell(ref List<GridPoint2> lst, IEnumerable<GridPoint2> crossCells, int attackerCsid, int defenderCsid) {
		foreach (var crossCell in crossCells) {
			if (Game.MapCore.GetLandId(crossCell) == attackerCsid)
				RemoveOccupiedCell(ref lst, crossCell, Game.MapCore.Size, defenderCsid);
			else {
				var neighbourList = GetNeighbourList(crossCell, Game.MapCore.Size, attackerCsid);
				for (var i = 0; i < neighbourList.Count; i++) {
					RemoveOccupiedCell(ref lst, neighbourList[i], Game.MapCore.Size, defenderCsid);
				}
				// Neighbour lists come from ListPool and are returned once used.
				Game.Static.ListPool.Push(ref neighbourList);
			}
		}
	}

	/// <summary>
	/// Removes pivot from lst when none of its neighborCsid-owned neighbours still has the
	/// unchanged buffer value; a pivot with no such neighbours is removed too, because
	/// IsFreeNeighbor returns false on an empty list.
	/// </summary>
	private void RemoveOccupiedCell(ref List<GridPoint2> lst, GridPoint2 pivot, Point2Int size, int neighborCsid) {
		var neighbours = GetNeighbourList(pivot, size, neighborCsid);
		if(!IsFreeNeighbor(neighbours))
			lst.Remove(pivot);
		Game.Static.ListPool.Push(ref neighbours);
	}

	/// <summary>
	/// True as soon as one cell still reads TerritoryClanId in the buffer map, that is, it was not
	/// relabelled as a cross cell.
	/// </summary>
	private bool IsFreeNeighbor(IList<GridPoint2> neighbors) {
		for (int i = 0; i < neighbors.Count; i++) {
			if (Game.MapCore.GetLandIdFromBufferMap(neighbors[i]) == TerritoryClanId)
				return true;
		}
		return false;
	}

	private Line[] GetSortBorderInner(IList<GridPoint2> attackerCells, int attackerCsid, IList<GridPoint2> defenderCells, int defenderCsid) {
		// Works on a pooled copy so the caller's list is not changed; walks remove cells from it,
		// and the outer loop runs until it is empty.
		var attackerLst = Game.Static.ListPool.Pop<GridPoint2>();
		attackerLst.AddRange(attackerCells);

		// Cross cells are relabelled as attacker land before any walk, so SetBeetleNext steps
		// across them as attacker cells instead of drawing a border through the crosswise contact.
		var crossCells = GetCrossCellHashset(attackerCells, defenderCells);
		foreach (var cell in crossCells) {
			Game.MapCore.SetLandIdInBufferMap(attackerCsid, cell);
		}
		RemoveCrossCell(ref attackerLst, crossCells, attackerCsid, defenderCsid);
		Game.Static.HashSetPool.Push(ref crossCells);

		var borderLines = new List<Line>();
		// Table indexed by direction; each entry gives the step offset and the turn to take at
		// defender or attacker land.
		var beetlePositions = BeetlePosition.GetPositions();
		while (attackerLst.Count != 0) {
			var startDirection = GetStartDirection(attackerLst[0], defenderCsid);
			if (startDirection == Directional.None)
				LogUtils.Wtf(attackerLst[0]);
			var beetle = new BeetleProperties(new Point2Int(attackerLst[0].row, attackerLst[0].column),
				startDirection, attackerCsid, defenderCsid);
			var line = new Line();
			// Caps each walk at rows × columns steps, for example 2500 on a 50×50 map; a walk that
			// uses them all keeps its line and logs an error.
			var tryMax = Game.MapCore.Size.row * Game.MapCore.Size.column;
			while (beetle.CurrentDirection != Directional.None && tryMax-- > 0) {
				// Refreshed before every step because MoveTowards changes CurrentDirection.
				beetle.Position = beetlePositions[beetle.CurrentDirection];
				MoveTowards(beetle, line, attackerLst);
			}
			borderLines.Add(line);
			if (tryMax <= 0) {
				LogUtils.LogError("endless operation");
			}
		}

		Game.Static.ListPool.Push(ref attackerLst);
		// Removes the cross-cell marks set above, since the buffer map is shared between calls.
		Game.MapCore.ClearBufferMap();
		return borderLines.ToArray();
	}

	/// <summary>
	/// Returns the first of North (next row), South (previous row), West (previous column) and East
	/// (next column) whose neighbour is unmarked defender land. Bounds checks keep the lookups on
	/// the grid, and None means there is no such neighbour.
	/// </summary>
	private Directional GetStartDirection(GridPoint2 pivot, int defenderCsid) {
		if (pivot.row < GridPoint2.LastRowIndex) {
			var neigborPoint = GridPoint2.Get(pivot, GridPoint2.NEXT_ROW);
			if (Game.MapCore.GetLandIdFromBufferMap(neigborPoint) == TerritoryClanId &&
			    Game.MapCore.GetLandId(neigborPoint) == defenderCsid) {
				return Directional.North;
			}
		}
		if (pivot.row > 0) {
			var neigborPoint = GridPoint2.Get(pivot, GridPoint2.PREV_ROW);
			if (Game.MapCore.GetLandIdFromBufferMap(neigborPoint) == TerritoryClanId &&
			    Game.MapCore.GetLandId(neigborPoint) == defenderCsid) {
				return Directional.South;
			}
		}
		if (pivot.column > 0) {
			var neigborPoint = GridPoint2.Get(pivot, GridPoint2.PREV_COLUMN);
			if (Game.MapCore.GetLandIdFromBufferMap(neigborPoint) == TerritoryClanId &&
			    Game.MapCore.GetLandId(neigborPoint) == defenderCsid) {
				return Directional.West;
			}
		}
		if (pivot.column < GridPoint2.LastColumnIndex) {
			var neigborPoint = GridPoint2.Get(pivot, GridPoint2.NEXT_COLUMN);
			if (Game.MapCore.GetLandIdFromBufferMap(neigborPoint) == TerritoryClanId &&
			    Game.MapCore.GetLandId(neigborPoint) == defenderCsid) {
				return Directional.East;
			}
		}
		return Directional.None;
	}

	private void MoveTowards(BeetleProperties beetle, Line line, List<GridPoint2> attackerCells) {
		SetBeetleNext(beetle);
		// Back at the start cell with the start owner on the forward pass: with at least three
		// points the border is closed, so the end point is added, the line is flagged as a circle
		// and the walk stops. With fewer points the walk goes on.
		if (beetle.NextPivot.HasSameValues(beetle.StartPivot) && beetle.NextCsid == beetle.StartCsid && !beetle.Invert) {
			if (line.Cells.Count >= 3) {
				AddEndPoint(beetle, line);
				line.IsCircle = true;
				beetle.CurrentDirection = Directional.None;
				return;
			}
		}
		// None means the next cell is off the grid or belongs to neither side, so this end of the
		// border is reached. The first time, the current cell is stored and the beetle goes back
		// to its start with Invert set; the second time, the walk ends.
		if (beetle.NextDirection == Directional.None) { //отрицанием (инвертированием) называем принудительный поворот жука в начало, так что у него меняются приоритеты
			AddEndPoint(beetle, line);
			if (!beetle.Invert) {
				beetle.EndPivotInFrontOfInvert = beetle.CurrentPivot;
				SetBeetleCurrent(beetle, beetle.StartPivot, beetle.StartDirection, beetle.StartCsid);
				beetle.Invert = true;
				beetle.IsInvertStart = true;
			}
			else {
				beetle.CurrentDirection = beetle.NextDirection;
			}
			return;
		}

		// After the reset, the first step goes to the same cell as the first forward step, whose
		// crossing point is already in the line, so the beetle only moves.
		if (beetle.IsInvertStart && beetle.Invert) {
			SetBeetleCurrent(beetle, beetle.NextPivot, beetle.NextDirection, beetle.NextCsid ?? beetle.CurrentCsid);
			beetle.IsInvertStart = false;
			return;
		}

		// Reaching the cell where the forward pass ended means both halves meet, so the walk
		// finishes.
		if (beetle.Invert && beetle.NextPivot.HasSameValues(beetle.EndPivotInFrontOfInvert)) {
			AddEndPoint(beetle, line);
			beetle.CurrentDirection = Directional.None;
			return;
		}

		//add path and set new pivot
		AddPoint(beetle, line, attackerCells);
		// Only attacker/defender crossings add points. Every other step just moves the beetle and
		// keeps the old owner when the next one is unknown.
		SetBeetleCurrent(beetle, beetle.NextPivot, beetle.NextDirection, beetle.NextCsid ?? beetle.CurrentCsid);
	}

	/// <summary>
	/// Looks one step ahead along Position.DirectionPivot and sets NextCsid: null off the grid, the
	/// real owner for an unmarked cell, and the attacker for a marked cross cell. The turn is
	/// DirectionDefender for defender land and DirectionAttacker for attacker land, swapped while
	/// inverted, and None for any other owner.
	/// </summary>
	private void SetBeetleNext(BeetleProperties beetle) {
		// set next pivot
		beetle.NextPivot = new Point2Int(beetle.CurrentPivot.row + beetle.Position.DirectionPivot.row,
				beetle.CurrentPivot.column + beetle.Position.DirectionPivot.column);
		// for field clan
		int? sourceCsid = null;
		if (GridPoint2.InRange(beetle.NextPivot.row, beetle.NextPivot.column)) {
			sourceCsid = Game.MapCore.GetLandIdFromBufferMap(beetle.NextPivot.row, beetle.NextPivot.column);
		}
		if (!sourceCsid.HasValue)
			beetle.NextCsid = null;
		else {
			if (sourceCsid == TerritoryClanId) {
				if (GridPoint2.InRange(beetle.NextPivot.row, beetle.NextPivot.column)) {
					beetle.NextCsid = Game.MapCore.GetLandId(beetle.NextPivot.row, beetle.NextPivot.column);
				}
				else {
					beetle.NextCsid = null;
				}
			}
			else {
				beetle.NextCsid = beetle.AttackerCsid;
			}
		}
		// turn
		if (beetle.NextCsid == beetle.DefenderCsid) {
			beetle.NextDirection = beetle.Invert ? beetle.Position.DirectionAttacker : beetle.Position.DirectionDefender;
		}
		else if (beetle.NextCsid == beetle.AttackerCsid) {
			beetle.NextDirection = beetle.Invert ? beetle.Position.DirectionDefender : beetle.Position.DirectionAttacker;
		}
		else {
			beetle.NextDirection = Directional.None;
		}
	}

	private void SetBeetleCurrent(BeetleProperties beetle, Point2Int currentPivot, Directional currentDirection, int currentCsid) {
		beetle.CurrentPivot = currentPivot;
		beetle.CurrentDirection = currentDirection;
		beetle.CurrentCsid = currentCsid;
	}

	/// <summary>
	/// Adds a point only when stepping between an attacker cell and a defender cell, in either
	/// order. The point is the mean of the two cell vectors shifted by 0.5 on each axis, so (3,2)
	/// and (4,2) give (4.0,2.5). The attacker cell of the pair is then removed from attackerCells,
	/// so no later walk starts on this stretch.
	/// </summary>
	private void AddPoint(BeetleProperties beetle, Line line, List<GridPoint2> attackerCells) {
		if (!beetle.NextCsid.HasValue || beetle.CurrentCsid == beetle.NextCsid || (beetle.CurrentCsid != beetle.AttackerCsid && beetle.CurrentCsid != beetle.DefenderCsid) ||
			(beetle.NextCsid != beetle.AttackerCsid && beetle.NextCsid != beetle.DefenderCsid))
			return;

		var nextPos = Tool.Convert.GetVector2(beetle.CurrentPivot) + Tool.Convert.GetVector2(beetle.NextPivot);
		AddPoint(beetle, line, new Vector2(nextPos.x * 0.5f + 0.5f, nextPos.y * 0.5f + 0.5f));

		//change previous csId
		beetle.CurrentCsid = beetle.NextCsid.Value;
		if (beetle.CurrentCsid == beetle.AttackerCsid) {
			Tool.Collection.Remove(attackerCells, beetle.NextPivot.row, beetle.NextPivot.column);
		}
		else {
			Tool.Collection.Remove(attackerCells, beetle.CurrentPivot.row, beetle.CurrentPivot.column);
		}
	}

	/// <summary>
	/// Appends on the forward pass and prepends on the backward one, so the line runs from the
	/// backward end through the start to the forward end.
	/// </summary>
	private void AddPoint(BeetleProperties beetle, Line line, Vector2 point) {
		if (!beetle.Invert)
			line.Cells.Add(point);
		else
			line.Cells.Insert(0, point);
	}

	/// <summary>
	/// Takes the attacker-side point going forward and the other one when inverted, because walking
	/// back swaps which side is which.
	/// </summary>
	private void AddPoint(BeetleProperties beetle, Line line, Vector2 attackerPoint, Vector2 defenderPoint) {
		if (!beetle.Invert)
			line.Cells.Add(beetle.CurrentCsid == beetle.AttackerCsid ? attackerPoint : defenderPoint);
		else
			line.Cells.Insert(0, beetle.CurrentCsid == beetle.AttackerCsid ? defenderPoint : attackerPoint);
	}

	/// <summary>
	/// Ends a line at the edge between the current cell and the next cell, with offsets that depend
	/// on CurrentDirection. For example, heading North with a vector sum of (6,4) gives (4,2.5) for
	/// the attacker side and (3,2.5) for the defender side.
	/// </summary>
	private void AddEndPoint(BeetleProperties beetle, Line line) {
		//получим точку-перекрёсток
		var pivotPosition = Tool.Convert.GetVector2(beetle.CurrentPivot) + Tool.Convert.GetVector2(beetle.NextPivot);
		//определим в какую левую-правую сторону стоит смотреть, чтобы нарисовать линию с нужным типатипом сторону
		if (beetle.CurrentDirection == Directional.North) {
			AddPoint(beetle, line, new Vector2(pivotPosition.x * 0.5f + 1f, pivotPosition.y * 0.5f + 0.5f), new Vector2(pivotPosition.x * 0.5f, pivotPosition.y * 0.5f + 0.5f));
		}
		else if (beetle.CurrentDirection == Directional.South) {
			AddPoint(beetle, line, new Vector2(pivotPosition.x * 0.5f, pivotPosition.y * 0.5f + 0.5f), new Vector2(pivotPosition.x * 0.5f + 1f, pivotPosition.y * 0.5f + 0.5f));
		}
		else if (beetle.CurrentDirection == Directional.West) {
			AddPoint(beetle, line, new Vector2(pivotPosition.x * 0.5f + 0.5f, pivotPosition.y * 0.5f + 1f), new Vector2(pivotPosition.x * 0.5f + 0.5f, pivotPosition.y * 0.5f));
		}
		else if (beetle.CurrentDirection == Directional.East) {
			AddPoint(beetle, line, new Vector2(pivotPosition.x * 0.5f + 0.5f, pivotPosition.y * 0.5f), new Vector2(pivotPosition.x * 0.5f + 0.5f, pivotPosition.y * 0.5f + 1f));
		}
	}
	
	/// <summary>
	/// Collects the 4-neighbours of pivot that lie inside size and whose real land id is
	/// neighborCsid, in the order next column, previous row, next row, previous column. The caller
	/// returns the pooled list.
	/// </summary>
	private List<GridPoint2> GetNeighbourList(GridPoint2 pivot, Point2Int size, int neighborCsid) {
		var result = Game.Static.ListPool.Pop<GridPoint2>();
		if (pivot.column < size.column - 1) {
			AddNeighbor(pivot, GridPoint2.NEXT_COLUMN, neighborCsid, ref result);
		}
		if (pivot.row > 0) {
			AddNeighbor(pivot, GridPoint2.PREV_ROW, neighborCsid, ref result);
		}
		if (pivot.row < size.row - 1) {
			AddNeighbor(pivot, GridPoint2.NEXT_ROW, neighborCsid, ref result);
		}
		if (pivot.column > 0) {
			AddNeighbor(pivot, GridPoint2.PREV_COLUMN, neighborCsid, ref result);
		}
		return result;
	}

	private void AddNeighbor(GridPoint2 pivot, GridPoint2 dir, int neighborCsid, ref List<GridPoint2> result) {
		var pos = GridPoint2.Get(pivot, dir);
		if (Game.MapCore.GetLandId(pos) == neighborCsid)
			result.Add(pos);
	}

	/// <summary>
	/// Pairs each master cell with each of its 4-neighbours found in neighbourCells. It then looks
	/// for a second pair, shifted one row for a same-row pair or one column otherwise, whose master
	/// cell is the shifted neighbour cell. Such a match is a crosswise 2x2 meeting, and all four
	/// cells go into the pooled set, which the caller returns to HashSetPool.
	/// </summary>
	private HashSet<GridPoint2> GetCrossCellHashset(IList<GridPoint2> masterCells, IList<GridPoint2> neighbourCells) {
		var result = Game.Static.HashSetPool.Pop<GridPoint2>();
		var joints = Game.Static.ListPool.Pop<Joint>();
		// generates all pairs
		for (var i = 0; i < masterCells.Count; i++) {
			var point = masterCells[i];
			var neighbours = Game.Static.ListPool.Pop<GridPoint2>();
			GridPoint2.Fill4NeighbourPoint(point, neighbours);
			for (var j = 0; j < neighbours.Count; j++) {
				if (neighbourCells.Contains(neighbours[j])) {
					joints.Add(new Joint {MasterPos = point, NeighbourPos = neighbours[j]});
				}
			}
			Game.Static.ListPool.Push(ref neighbours);
		}

		// выбирает jonit-ы, который есть в списке
		for (var i = 0; i < joints.Count - 1; i++) {
			var currentJoint = joints[i];
			// For example, master (2,3) with neighbour (2,4) matches a later joint whose master is
			// (3,4) in the next row, or (1,4) in the previous row.
			if (currentJoint.MasterPos.row == currentJoint.NeighbourPos.row) {
				if (currentJoint.MasterPos.row < Game.MapCore.Size.row - 1) {
					var masterPos = GridPoint2.Get(currentJoint.MasterPos, GridPoint2.NEXT_ROW);
					var neighPos = GridPoint2.Get(currentJoint.NeighbourPos, GridPoint2.NEXT_ROW);
					for (var j = i + 1; j < joints.Count; j++) {
						if (joints[j].HasSamePos(masterPos, neighPos) && joints[j].MasterPos.Equals(neighPos)) {
							result.Add(masterPos);
							result.Add(neighPos);
							result.Add(currentJoint.MasterPos);
							result.Add(currentJoint.NeighbourPos);
							break;
						}
					}
				}
				if (currentJoint.MasterPos.row > 0) {
					var masterPos = GridPoint2.Get(currentJoint.MasterPos, GridPoint2.PREV_ROW);
					var neighPos = GridPoint2.Get(currentJoint.NeighbourPos, GridPoint2.PREV_ROW);
					for (var j = i + 1; j < joints.Count; j++) {
						if (joints[j].HasSamePos(masterPos, neighPos) && joints[j].MasterPos.Equals(neighPos)) {
							result.Add(masterPos);
							result.Add(neighPos);
							result.Add(currentJoint.MasterPos);
							result.Add(currentJoint.NeighbourPos);
							break;
						}
					}
				}
			}
			else {
				if (currentJoint.MasterPos.column < Game.MapCore.Size.column - 1) {
					var masterPos = GridPoint2.Get(currentJoint.MasterPos, GridPoint2.NEXT_COLUMN);
					var neighPos = GridPoint2.Get(currentJoint.NeighbourPos, GridPoint2.NEXT_COLUMN);
					for (var j = i + 1; j < joints.Count; j++) {
						if (joints[j].HasSamePos(masterPos, neighPos) && joints[j].MasterPos.Equals(neighPos)) {
							result.Add(masterPos);
							result.Add(neighPos);
							result.Add(currentJoint.MasterPos);
							result.Add(currentJoint.NeighbourPos);
							break;
						}
					}
				}
				if (currentJoint.MasterPos.column > 0) {
					var masterPos = GridPoint2.Get(currentJoint.MasterPos, GridPoint2.PREV_COLUMN);
					var neighPos = GridPoint2.Get(currentJoint.NeighbourPos, GridPoint2.PREV_COLUMN);
					for (var j = i + 1; j < joints.Count; j++) {
						if (joints[j].HasSamePos(masterPos, neighPos) && joints[j].MasterPos.Equals(neighPos)) {
							result.Add(masterPos);
							result.Add(neighPos);
							result.Add(currentJoint.MasterPos);
							result.Add(currentJoint.NeighbourPos);
							break;
						}
					}
				}
			}
		}
		Game.Static.ListPool.Push(ref joints);

		return result;
	}

	#endregion
}
