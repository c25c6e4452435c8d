/*
 * Builds and drives the crossword grid for the current mission. Reload destroys the old cells,
 * fits a cell size into this RectTransform, and instantiates the theme's cell prefab for each
 * non-null mission cell into an array indexed by cell position. The other methods look cells up
 * through the position lists of mission words to select dictionary words, reveal answers, give
 * hints, raise cells above guide layers, and play show and fall animations. A theme change
 * rebuilds the whole grid, and the static instance refers to whichever region ran Awake last.
 */
using System.Collections.Generic;
using DG.Tweening;
using Toybox.Common;
using UnityEngine;
using Object = UnityEngine.Object;
using Random = UnityEngine.Random;
using WordCross.Theme;
using WordCross.Model;

namespace WordCross.Controller {
	/// <summary>
	/// 汉字区域控制器
	/// </summary>
	public class WordRegion : MonoBehaviour {
		
		/// <summary>
		/// Gap between neighbouring cells as a fraction of one cell's size, used both when fitting
		/// the grid and when placing cells.
		/// </summary>
		public const float CELL_GAP_COEF = 0.12f;
		public const float CELL_GAP_BORD = 0.16f;
		
		/// <summary>
		/// Size the cell prefab is authored at; it also caps the fitted cell size, and cells are
		/// scaled by fitted size divided by this value.
		/// </summary>
		public float size;

		public Transform temp1;
		public Transform temp2;

		public StarbufAnimScript starbufSprite;

		Cell[] cells;

		int _Col;
		int _Row;

		float _CellSize = 102;

		public bool dicted;

		public static WordRegion instance;

		void Awake(){
			instance = this;
		}

		void Start(){

		}
			
		public string ShowDictWithDefault (){
			Mission mission = MissionManager.GetInstance().GetMission ();
			List<MissionWord> missionWords = mission.MissionWordInfos;
			if (missionWords.Count == 0) {
				return null;
			}

			MissionWord maxWord = null;
			foreach (MissionWord missionWord in missionWords) {
				if (missionWord.Completed) {
					continue;
				}
				if (maxWord == null) {
					maxWord = missionWord;
				} else if (maxWord.Word.Length < missionWord.Word.Length) {
					maxWord = missionWord;
				}
			}

			if (maxWord != null) {
				foreach (int pos in maxWord.Positions) {
					Cell cell = cells [pos];
					cell.SetCellSelected();
				}
			}
			// Returns null both when the mission has no words and when every word is completed.
			return maxWord == null ? null : maxWord.Word;
		}

		public string ShowDictWithCell (Cell cell){
			Mission mission = MissionManager.GetInstance ().GetMission ();
			// Only words passing through the tapped cell are candidates; with none, nothing
			// changes and null is returned.
			List<MissionWord> missionWords = mission.GetDictableWordsWithCellPosition(cell._CellPosition);
			if(missionWords.Count == 0){
				return null;
			}

			// 1. cell not dict selected ，输出第一个词
			if(!cell.DictSelected){
				// A fresh tap clears every existing selection first, so only the first word
				// through this cell ends up highlighted.
				foreach(Cell aCell in this.cells){
					if(aCell == null){
						continue;
					}
					aCell.UnSelectCell();
				}
				foreach(int pos in missionWords[0].Positions){
					Cell c = this.cells[pos];
					if (!c.DictSelected) {
						c.SetCellSelected(); // 这里不能用 c.DictSelected = true, 因为还有个 hint selected
					}
				}
				return missionWords[0].Word;
			}
			// 2. cell dict selected, 有且只有两个词包含此cell
			if(missionWords.Count > 1){
				// Finds the first candidate word that has some other cell already selected, which
				// marks it as the word currently shown.
				int selectedIndex = -1;
				for(int i = 0; i < missionWords.Count; i++){
					if(selectedIndex != -1){
						break;
					}
					foreach(int pos in missionWords[i].Positions){
						// The tapped cell is skipped because it lies in every candidate and would
						// match them all.
						if(pos == cell._CellPosition.index){
							continue;
						}
						Cell otherCell = this.cells[pos];
						if(otherCell.DictSelected){
							selectedIndex = i;
							break;
						}
					}
				}
				if(selectedIndex >= 0){
					foreach(int pos in missionWords[selectedIndex].Positions){
						// The shared cell is unselected here too, but it lies in the next word as
						// well and is selected again below.
						this.cells[pos].UnSelectCell();
					}
				}
				// Cycles to the next word, wrapping to the start. With two words: word 0 shown
				// gives selectedIndex 0 and next 1; word 1 shown gives 1 >= 1, so next 0; nothing
				// found gives -1 and next 0.
				int nextSelected = selectedIndex >= missionWords.Count - 1 ? 0 : selectedIndex + 1;
				foreach(int pos in missionWords[nextSelected].Positions){
					this.cells[pos].SetCellSelected();
				}
				return missionWords[nextSelected].Word;
			}else{ 
				// 只有一个词,直接输出
				foreach (int pos in missionWords[0].Positions) {
					Cell c = this.cells [pos];
					c.SetCellSelected();
				}
				return missionWords [0].Word;
			}
		}

		public void Reload(){
			Clear ();

			// Starts from the authored size so the fitted size can only shrink from it, never
			// grow.
			_CellSize = this.size;

			var mission = MissionManager.GetInstance ().GetMission ();

			this._Row = mission.H;
			this._Col = mission.W;

			cells = new Cell[_Row*_Col];

			RectTransform rect = GetComponent<RectTransform> ();

			// Each axis holds n cells plus n-1 gaps of 0.12 cell. Example: height 600 with 5 rows
			// gives 600 / (5 + 4 * 0.12) ≈ 109.5; the smaller of both axes and size wins, so cells
			// stay square.
			float row_cell_size = rect.rect.height / (_Row + (_Row-1)*CELL_GAP_COEF);
			float col_cell_size = rect.rect.width / (_Col + (_Col-1)*CELL_GAP_COEF);
			_CellSize = Mathf.Min (row_cell_size, _CellSize);
			_CellSize = Mathf.Min (col_cell_size, _CellSize);

			// 这里需要注意循序
			for (int i = 0; i < mission.Cells.Length; i++) {
				if (mission.Cells [i] != null) {
					buildWordCell (mission.Cells [i]);
				}
			}
		}

		void OnEnable(){
			Themes.OnThemeChangeEvent += HandleThemeChangeEvent;
		}

		void OnDisable(){
			Themes.OnThemeChangeEvent -= HandleThemeChangeEvent;
		}

		void HandleThemeChangeEvent (int type, ThemeObject theme)
		{
			Reload ();
		}

		//清除单元格
		void Clear(){
			// Destroys the old cell objects and their stars; the array itself is replaced by
			// Reload right after.
			Debug.Log ("Clear the Word Region data");
			if (cells == null) {
				return;
			}

			foreach (Cell c in cells) {
				if (c != null) {
					if (c.starbuf != null) {
						Object.Destroy (c.starbuf);
					}
					Object.Destroy (c.gameObject);
				}
			}
		}

		public Sequence AnimCorrectAnswerWithHint (List<MissionWord> iMissionWordInfoList){
			return DOTween.Sequence();
		}
			
		// 显示正确答案
		public Sequence AnimCorrectAnswer (List<MissionCell> missionCells) {
			Sequence seq = DOTween.Sequence ();

			// Reveals each cell 0.08 s after the previous one, in list order. The sound plays as
			// soon as the sequence is built, not when it finishes.
			List<Vector3> letterTsfList = TextPreview.instance.GetLetterTransformList ();

			//逐字显示
			for (int i = 0; i < missionCells.Count; i++) {
				MissionCell missionCell = missionCells [i];
				seq.Insert (i * 0.08f, cells [missionCell.cellPosition.index].Show (false));
			}

			Sound.instance.PlayCommon(Sound.Common.AnswerCorrect);//正确答案

			return seq;
		}

		// 在cell上埋下1个cell，听过它的位置和大小计算，和它所在container的大小调整来正确显示
		private void buildWordCell(MissionCell missionCell){
			CellPosition pos = missionCell.cellPosition;

			// Gap is recomputed from the fitted size so placement matches the fitting done in
			// Reload.
			float gap = _CellSize * CELL_GAP_COEF; // cell之间的gap

			ThemeObject theme = Themes.instance.GetCurrTheme ();
			Cell prefebCell = theme.prefebCell;

			// cell 是个预制的对象，包含了所有的背景和动画类容
			Cell obj = Instantiate (prefebCell);
			RectTransform objRect = obj.GetComponent<RectTransform> ();
			objRect.SetParent (transform);

			// 根据 init 计算X, Y
			float x = WordRegion.GetPosition (_Col, pos.x, _CellSize, gap);
			// Grid rows count downward while local y grows upward, so the row is flipped: with 5
			// rows, row 0 becomes index 4 and sits at the top.
			float y = WordRegion.GetPosition (_Row, _Row - pos.y - 1, _CellSize, gap);

			objRect.localPosition = new Vector3 (x, y);
			// Scaling by fitted size over authored size shrinks the prefab to the fitted cell;
			// Init receives the same position and scale.
			objRect.localScale = Vector3.one * (_CellSize/this.size);

			obj.Init (pos, missionCell.letter, transform,new Vector3 (x, y), Vector3.one * (_CellSize/this.size));

			// The cell must be stored before the star step, because SetStarBufPosition reads it
			// back through cells[pos.index].
			cells [pos.index] = obj;

			// 要根据一个cell的当前状态，做特殊显示
			if (missionCell.state == CellState.COMPLETE || missionCell.state == CellState.HINT) {
				// Completed and hinted cells are shown at once without animation when the grid is
				// rebuilt.
				obj.ShowImmediate ();
			}

			// 特殊显示的时候埋星
			if (missionCell.state == CellState.NORMAL && missionCell.starbufReward != null) {
				// Stars are placed only on cells still in the normal state that carry a reward.
				SetStarBufPosition (missionCell.cellPosition);
			}
		}
		public void Show(){
			int index = 0;
			foreach (Cell c in this.cells) {
				if (c == null) {
					continue;
				}
				// Each cell's stored scale is read and then set to zero, so it can grow back to
				// that scale. The delay grows 0.03 s per built cell, and empty grid slots add no
				// delay.
				c.ResetPosition ();
				RectTransform rectTransform = c.GetComponent<RectTransform> ();
				Vector3 size = rectTransform.localScale;
				rectTransform.localScale = Vector3.zero;
				rectTransform.DOScale (size, 0.2f).SetDelay (0.03f * index);
				index++;
			}
		}
		
		public void Hint(List<MissionCell> missionCells){
			Sequence seq = DOTween.Sequence ();

			int index = 0;
			foreach (MissionCell missionCell in missionCells) {
				Cell aCell = this.cells [missionCell.cellPosition.index];
				// Each hint fires 0.08 s after the previous one. The sequence is not returned, so
				// callers cannot chain on it.
				seq.InsertCallback (0.08f*index, delegate {
					aCell.Hint();
				});
				index++;
			}
		}

		public void Lightning(List<MissionCell> missionCells){
			
			foreach (MissionCell missionCell in missionCells) {
				Cell aCell = this.cells [missionCell.cellPosition.index];
				aCell.HintLightning ();
			}
		}	

		public Cell GetCell(string word, int letterIndex){
			var mission = MissionManager.GetInstance ().GetMission ();
			MissionWord missionWord = mission.GetMissionWord (word);
			// letterIndex indexes the word's position list, so it must lie within the word's
			// length. The word must exist in the mission, since the result is used without a
			// check.
			int pos = missionWord.Positions [letterIndex];
			return cells [pos];
		}

		//取消所有单元格的高亮显示
		public void ClearHighLight(){
			foreach(Cell c in cells){
				if(c == null){
					continue;
				}
				// Passing true keeps the on-screen position while the cell moves back under this
				// grid from a guide layer.
				c.transform.SetParent (transform, true);
				c.ResetPlayGuide ();
			}
		}

		//单元格展示talker气泡时高亮显示
		public void SetWordHighLight(string word){
			Mission mission = MissionManager.GetInstance ().GetMission ();
			MissionWord missionWord = mission.GetMissionWord (word);
			foreach(int pos in missionWord.Positions){
				// Highlighted cells are reparented under temp2 with their world position kept, so
				// they draw in that layer without moving.
				cells [pos].transform.SetParent (temp2, true);
				cells [pos].MarkForPlayGuide ();
			}
		}

		public void ShowForHint2(){
			// dicted records that unfinished cells are raised under temp1; BackForHint2 clears it
			// and returns the same cells.
			dicted = true;
			foreach(Cell c in cells){
				if(c == null){
					continue;
				}
				if (c.IsFinished()) {
					continue;
				}
				c.transform.SetParent (temp1, true);
				c.MarkAsGuide ();
			}
		}

		public void BackForHint2(){
			dicted = false;
			foreach(Cell c in cells){
				if(c == null){
					continue;
				}
				if (c.IsFinished()) {
					continue;
				}
				c.transform.SetParent (transform, true);
				c.ClearGuide ();
			}
		}

		// 从上到下，从右到左隐藏
		public void Hide(){
			// Each pass of k covers one anti-diagonal (row + column = k), from the last to the
			// first, and all its cells share one delay step.
			int colCount = this._Col;
			int rowCount = this._Row;
			int index = 0;
			// Example with 2 rows and 3 columns: k runs 3..0 and visits cell 5, then 2 and 4, then
			// 1 and 3, then 0, each group 0.08 s later than the one before.
			for(int k = colCount + rowCount - 2; k >= 0; k--){
				for(int j = colCount-1; j >= 0; j--){
					int i = k - j;
					if(i < 0 || i >= rowCount){
						continue;
					}
					// This assumes cells are stored row-major by row * columns + column, the same
					// layout that cell position indices use in the array.
					int cellIndex = i * this._Col + j;
					if (this.cells [cellIndex] == null)
						continue;
					this.cells [cellIndex].Fall (0.08f*index);
				}
				index++;
			}
		}

		//埋下星星
		public void SetStarBufPosition(CellPosition position){

			ThemeObject theme = Themes.instance.GetCurrTheme ();
			// The star is attached to the cell's transform, and it is stored on the cell so that
			// Clear can destroy it.
			GameObject star = starbufSprite.ShowStar (cells [position.index].transform, theme);
			cells [position.index].starbuf = star;
		}

		// 计算一个cell的position
		public static float GetPosition (int count, int index, float size, float gap){
			//y轴以中心点为0， 第二个0.5 * size 保证位置会错位
			float pos = 0;
			// Positions are centred on zero. For an even count of 4, index 0 gives -2 * step +
			// step / 2 = -1.5 step and index 3 gives +1.5 step; for an odd count of 3, index 1
			// gives 0. Here step is size plus gap.
			if(count % 2 == 0){
				pos = (index - count / 2) * (size + gap) + (size + gap) / 2;
			}else{
				pos = (index - count / 2) * (size + gap);
			}
			return pos;
		}

		//获取当前未完成的Cell
		public List<Cell> GetAllNotFinishedCells(){
			
			List<Cell> result = new List<Cell> ();
			Mission mission = MissionManager.GetInstance ().GetMission ();
			List<MissionWord> missionWordInfoList = mission.MissionWordInfos;
			foreach (MissionWord missionwordInfo in missionWordInfoList) {
				if (!missionwordInfo.Completed) {
					foreach (int pos in missionwordInfo.Positions) {
						// A cell shared by two unfinished words is added once for each word.
						result.Add (this.cells [pos]);
					}
				}
			}
			return result;
		}
	}
}
