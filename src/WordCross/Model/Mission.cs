/*
 * Models one level in play: a grid of cells built from the level's words, the words found or added
 * with Dict, and the score and combo. One ValueOf builds a replay with Passed set, which turns off
 * scoring and hidden words. The other restores a saved MissionEntity, and ToEntity writes that
 * state back. Answer, Hint and Ligh change cell states; then UpdateMissionWords completes each
 * word with no NORMAL cell left, AnswerSuccess scores those words and UpdateStarBuf collects
 * rewards from revealed cells. Cells and MissionWordInfos share the same MissionWord objects.
 */
using System.Collections.Generic;
using WordCross.Entity;
using Toybox.Common;
using WordCross.Config;
using WordCross.Controller;
using Toybox.Commons;

namespace WordCross.Model
{
	internal class IManagerEvent {}
	public class Mission
	{
		#region --- properties ---

		/// <summary>
		/// Chapter number
		/// </summary>
		public int ChapterIdx { get; private set; }
		/// <summary>
		/// Mission number
		/// </summary>
		public int MissionIdx { get; private set; }
		/// <summary>
		/// Letters of the mission
		/// </summary>
		public string letters { get; set; }
		/// <summary>
		/// Found Words
		/// </summary>
		public HashSet<string> DictWords { get; private set; }
		/// <summary>
		/// Holds words already answered, whether typed, completed by hints or restored, so a second
		/// Answer of one of them gets the existed-word result.
		/// </summary>
		public HashSet<string> AnswerWords { get; private set; }
		/// <summary>
		/// Maps each hidden word to whether it has been found; ToEntity saves the whole map.
		/// </summary>
		public Dictionary<string, bool> HiddenWords { get; set; }
		public int W { get; set; }
		public int H { get; set; }
		/// <summary>
		/// Row-major grid of W times H slots. A slot stays null unless some word passes through it,
		/// which is why loops over Cells check for null.
		/// </summary>
		public MissionCell[] Cells { get; private set; }
		public List<MissionWord> MissionWordInfos { get; set; }
		/// <summary>
		/// True for a replay. Answers still complete words there, but they add no score or combo
		/// and find no hidden words.
		/// </summary>
		public bool Passed { get; set; }
		public int Score { get; private set; }
		/// <summary>
		/// Rises by one for each scored word, up to 4, and drops to 0 on a wrong answer. It is not
		/// saved, so a restored mission restarts it at 0.
		/// </summary>
		public int Combo { get; private set; }
		public int CurrFinishWordCount { get; private set;}
		public int playMissionIndex { get; private set;}
		public int CurrMissionIndex { get; private set;}
		public int CurHiddenWordCount{get; internal set;}
		public int AllHiddenWordCount{get; internal set;}
		public int HiddeWordRewardCount {get ; internal set;}

		public int HiddeWordRewardAdCount {get ; internal set;}
		public int StarbufsCount { get; internal set;}
		public int CurrHintCount{get; internal set;} 
		public int CurrMissCount { get; internal set; } 

		#endregion

		#region --- functions ---

		public static Mission ValueOf(int currMissionIndex, int playMissionIndex, LevelModel model)
		{
			var info = new Mission();
			int[] level = ChapterHelper.GetChapterLevel(playMissionIndex);
			info.ChapterIdx = level[0];
			info.MissionIdx = level[1];
			info.playMissionIndex = playMissionIndex;
			info.CurrMissionIndex = currMissionIndex;
			info.W = model.w;
			info.H = model.h;
			
			info.Cells = new MissionCell[info.H * info.W];
			info.letters = model.wi;
			info.DictWords = new HashSet<string> ();
			info.AnswerWords = new HashSet<string> ();
			info.HiddenWords = new Dictionary<string, bool>();
			info.MissionWordInfos = new List<MissionWord>();
			info.Score = 0;
			info.Combo = 0;
			foreach (var w in model.hd)
			{
				info.HiddenWords.Add(w, false);
			}
			foreach (var w in model.aw)
			{
				info.AddMissionWord(w);
			}
			info.Passed = true;
			info.CurrFinishWordCount = 0;
			return info;
		}

		/// <summary>
		/// Rebuilds a saved mission: the grid comes from the level model and the progress from the
		/// entity, with Passed false so play scores again.
		/// </summary>
		public static Mission ValueOf(LevelModel model, MissionEntity entity)
		{
			var info = new Mission();
			int[] level = ChapterHelper.GetChapterLevel(entity.CurrMission);
			info.ChapterIdx = level[0];
			info.MissionIdx = level[1];
			info.CurrMissionIndex = entity.CurrMission;
			info.playMissionIndex = entity.CurrMission;
			info.W = model.w;
			info.H = model.h;
			
			info.Cells = new MissionCell[info.H * info.W];
			info.letters = model.wi;
			info.DictWords = new HashSet<string> ();
			info.AnswerWords = new HashSet<string> ();
			info.HiddenWords = new Dictionary<string, bool>();
			info.MissionWordInfos = new List<MissionWord>();
			
			// Words must be added before the saved answers below, since SetAnswerWord can only
			// complete words already in MissionWordInfos.
			foreach (var w in model.aw)
			{
				info.AddMissionWord(w);
			}

			foreach (var w in model.hd)
			{
				info.HiddenWords.Add(w, false);
			}
			foreach (var w in entity.HiddenWords)
			{
				if(info.HiddenWords.ContainsKey(w))
				{
					info.HiddenWords[w] = true;
				}
			}
			foreach (var w in entity.AnswerWords)
			{
				info.SetAnswerWord(w);
			}

			foreach (var w in entity.DictWords)
			{
				info.DictWords.Add(w);
			}

			// Hinted cells are restored after the answers, so a cell saved as HINT ends as HINT
			// even when a restored answer word covers it.
			foreach (var h in entity.Hints)
			{
				info.Cells[h].state = CellState.HINT;
			}

			info.Passed = false;
			info.Score = entity.Score;
			info.Combo = 0;

			info.CurrMissionIndex = entity.CurrMission;
			info.CurHiddenWordCount = entity.CurHiddenWordCount;
			info.AllHiddenWordCount = entity.AllHiddenWordCount;
			info.HiddeWordRewardCount = entity.HiddeWordRewardCount;
			info.HiddeWordRewardAdCount = entity.HiddeWordRewardAdCount;
			return info;
		}

		/// <summary>
		/// Scores a newly found hidden word with the same capped combo as normal words and returns
		/// that one combo value. A replay gets an empty list and no change.
		/// </summary>
		private List<int> AnswerHidden(string hiddenWord)
		{
			var ret = new List<int> ();
			if (this.Passed)
				return ret;
			this.HiddenWords [hiddenWord] = true;

			this.Combo++;
			this.Combo = System.Math.Min (this.Combo, 4);
			this.Score += this.Combo;
			ret.Add (this.Combo);

			this.CurHiddenWordCount++;
			this.AllHiddenWordCount++;
			return ret;
		}

		/// <summary>
		/// Returns one combo value per completed word. For example, Combo 2 and two words give the
		/// list 3, 4 and add 7 to Score. The words enter AnswerWords even in a replay.
		/// </summary>
		private List<int> AnswerSuccess(params MissionWord[] answerWords)
		{
			var ret = new List<int> ();
			if (answerWords != null)
			{
				foreach (var answerWord in answerWords)
				{
					AnswerWords.Add(answerWord.Word);
				}
			}

			if (Passed)
				return ret;

			for (int i = 0; i < answerWords.Length; i++)
			{
				this.Combo++;
				this.Combo = System.Math.Min (this.Combo, 4);
				this.Score += this.Combo;
				ret.Add (this.Combo);
				foreach (var answerWord in answerWords)
				{
					AnswerWords.Add(answerWord.Word);
				}
			}

			this.CurrMissCount = 0;
			return ret;
		}

		/// <summary>
		/// A wrong answer breaks the combo, so the next correct word scores 1 again.
		/// </summary>
		private void AnswerFailure()
		{
			this.Combo = 0;
			this.CurrMissCount++;
		}

		public MissionWord GetMissionWord(string word)
		{
			return this.MissionWordInfos.Find(w => w.Word.Equals(word));
		}

		/// <summary>
		/// A word added with Dict that is not a mission word gives a null entry, since Dict accepts
		/// any non-empty word.
		/// </summary>
		public List<MissionWord> GetDictedMissionWord()
		{
			var ret = new List<MissionWord>();
			foreach(var word in this.DictWords)
			{
				ret.Add(GetMissionWord(word));
			}
			return ret;
		}

		/// <summary>
		/// With no position, TryHint picks the cell. A given position is hinted only if its cell is
		/// NORMAL; otherwise hintCell stays null. Hinting a word's last NORMAL cell completes that
		/// word, so the result can be CORRECT.
		/// </summary>
		public MissionActionResult Hint(CellPosition position)
		{
			MissionCell hintCell = null;
			if (position == null)
				hintCell = TryHint ();
			else if (Cells [position.index].state == CellState.NORMAL)
			{
				Cells [position.index].state = CellState.HINT;
				this.CurrHintCount++;
				hintCell = Cells [position.index];
			}

			var missionWords = UpdateMissionWords ();
			var starbufPositions = UpdateStarBuf ();
			if (missionWords.Count > 0)
			{
				var scores = AnswerSuccess (missionWords.ToArray());
				return MissionActionResult.ValueOfHint (SubmitResultStatus.CORRECT, hintCell, starbufPositions, scores);
			}
			else
				return MissionActionResult.ValueOfHint (SubmitResultStatus.EMPTY, hintCell, starbufPositions, null);
		}

		/// <summary>
		/// Hints the first NORMAL cell of every incomplete word at once, without raising
		/// CurrHintCount; words left with no NORMAL cell are then scored as in Hint.
		/// </summary>
		public MissionActionResult Ligh()
		{
			var litCells = TryLightning ();

			var missionWords = UpdateMissionWords ();
			var starbufPositions = UpdateStarBuf ();
			if (missionWords.Count > 0)
			{
				var scores = AnswerSuccess (missionWords.ToArray());
				return MissionActionResult.ValueOfLigh (SubmitResultStatus.CORRECT, litCells, starbufPositions, scores);
			}
			else
				return MissionActionResult.ValueOfLigh (SubmitResultStatus.EMPTY, litCells, starbufPositions, null);
		}

		/// <summary>
		/// Returns false for null or empty input or for a word already added. The word is stored as
		/// given, not lowercased.
		/// </summary>
		public bool Dict(string word){
			if (string.IsNullOrEmpty (word))
				return false;

			return this.DictWords.Add (word);
		}

		public bool IsFinished(string word){
			return this.AnswerWords.Contains (word);
		}

		public bool IsDicted(string word){
			return this.DictWords.Contains (word);
		}

		/// <summary>
		/// Lowercases the input, treating null as empty. It then handles a repeated answer, marks
		/// the typed word's cells, checks hidden words, and finally scores the mission words that
		/// are now complete.
		/// </summary>
		public MissionActionResult Answer(string word)
		{
			word = word == null ? string.Empty : word.ToLower ();
			if (TryExistedWord(word))
			{
				return MissionActionResult.ValueOfExistedWord ();
			}

			var completedCells = TryAnswerWord(word);

			var hiddenStatus = TryHiddenWords(word);
			if (hiddenStatus == 0)
			{
				var scores = AnswerHidden (word);
				this.HiddenWords [word] = true;
				return MissionActionResult.ValueOfAnswerHiddenWord (completedCells, SubmitResultStatus.HIDDEN_CORRECT, scores);
			}
			else if (hiddenStatus == 1)
			{
				return MissionActionResult.ValueOfAnswerHiddenWord (completedCells, SubmitResultStatus.HIDDEN_EXISTED, null);
			}

			{
				// This can return more than the typed word: a crossing word whose other cells were
				// already hinted is completed by the same letters.
				var missionWords = UpdateMissionWords ();
				if (missionWords.Count == 0)
				{
					AnswerFailure ();
					return MissionActionResult.ValueOfAnswerWrong ();
				} else
				{
					var scores = AnswerSuccess (missionWords.ToArray ());
					var starbufPositions = UpdateStarBuf ();
					return MissionActionResult.ValueOfAnswerCorrect (completedCells, starbufPositions, scores);
				}
			}
		}

		/// <summary>
		/// Picks the incomplete word with the fewest cells, keeping the earlier one on a tie, and
		/// hints its first NORMAL cell. Returns null if every word is complete or that word has no
		/// NORMAL cell left.
		/// </summary>
		MissionCell TryHint()
		{
			MissionWord min = null;
			foreach (var missionWord in this.MissionWordInfos)
			{
				if (missionWord.Completed)
					continue;
				
				if (min == null)
				{
					min = missionWord;
				} else
				{
					min = min.Positions.Length > missionWord.Positions.Length ? missionWord : min;
				}
			}

			if (min == null)
				return null;

			for (int i = 0; i < min.Positions.Length; i++)
			{
				var index = min.Positions [i];
				if (this.Cells [index].state == CellState.NORMAL)
				{
					this.Cells [index].state = CellState.HINT;
					this.CurrHintCount++;
					return this.Cells [index];
				}
			}
			return null;
		}

		List<MissionCell> TryLightning()
		{
			
			var ret = new List<MissionCell>();
			foreach (var missionWord in this.MissionWordInfos)
			{
				if (missionWord.Completed)
					continue;

				foreach (var posIdx in missionWord.Positions)
				{
					if (this.Cells [posIdx].state == CellState.NORMAL)
					{
						this.Cells [posIdx].state = CellState.HINT;
						ret.Add (this.Cells [posIdx]);
						break;
					}
				}
			}

			return ret;
		}

		bool TryExistedWord(string word)
		{
			if (this.AnswerWords.Contains (word))
				return true;
			return false;
		}

		/// <summary>
		/// Sets each cell of a matching incomplete word to COMPLETE and returns those cells. Any
		/// other word gives an empty list and changes nothing.
		/// </summary>
		List<MissionCell> TryAnswerWord(string word)
		{
			var ret = new List<MissionCell>();

			foreach (var mWord in this.MissionWordInfos)
			{
				if (mWord.Word.Equals (word) && !mWord.Completed)
				{
					foreach (var posIdx in mWord.Positions)
					{
						this.Cells [posIdx].state = CellState.COMPLETE;
						ret.Add (this.Cells [posIdx]);
					}
				}
			}

			return ret;
		}

		/// <returns>
		///	0 有効なhidden word
		/// 1 無効なhidden word
		/// 2 hidden word ではない
		/// </returns>
		/// <param name="word">入力した単語</param>
		int TryHiddenWords(string word)
		{
			if (this.Passed)
				return 2;

			bool alreadyFound;
			bool isHiddenWord = this.HiddenWords.TryGetValue (word, out alreadyFound);
			if (!isHiddenWord)
				return 2;
			return alreadyFound ? 1 : 0;
		}

		/// <summary>
		/// Any state other than NORMAL counts as filled. Completed words are skipped, so each word
		/// is returned at most once.
		/// </summary>
		List<MissionWord> UpdateMissionWords()
		{
			var ret = new List<MissionWord> ();
			foreach (var missionWord in this.MissionWordInfos)
			{
				if (missionWord.Completed)
					continue;

				var allComplete = true;
				for (int i = 0; i < missionWord.Positions.Length; i++)
				{
					var posIdx = missionWord.Positions [i];
					if (this.Cells [posIdx].state == CellState.NORMAL)
					{
						allComplete = false;
						break;
					}
				}

				if (allComplete)
				{
					missionWord.Completed = true;
					ret.Add (missionWord);
				}
			}

			return ret;
		}

		/// <summary>
		/// Takes the reward off each revealed cell as it is reported, so a reward is returned only
		/// once.
		/// </summary>
		List<StarbufCellPosition> UpdateStarBuf()
		{
			var ret = new List<StarbufCellPosition>();
			foreach (var m in this.Cells)
			{
				if ((m != null) && (m.state != CellState.NORMAL) && (m.starbufReward != null))
				{
					ret.Add(new StarbufCellPosition(m.starbufReward, m.cellPosition));
					m.starbufReward = null;
				}
			}
			return ret;
		}

		public bool IsMissionFinished()
		{
			var missionWord = this.MissionWordInfos.Find(w => !w.Completed);
			if (missionWord == null)
				return true;

			return false;
		}

		/// <summary>
		/// Restores a saved answer without scoring: it completes each matching word and sets its
		/// cells to COMPLETE.
		/// </summary>
		private void SetAnswerWord(string word)
		{
			AnswerWords.Add (word);
			foreach (var mWord in this.MissionWordInfos)
			{
				if (mWord.Word.Equals (word))
				{
					mWord.Completed = true;
					foreach (var posIdx in mWord.Positions)
					{
						this.Cells [posIdx].state = CellState.COMPLETE;
					}
				}
			}
		}

		/// <summary>
		/// Only HINT cells are saved; COMPLETE cells are rebuilt on load from the answer words.
		/// Combo and the hint, miss and starbuf counts are not saved.
		/// </summary>
		public MissionEntity ToEntity()
		{
			var hints = new HashSet<int> ();
			foreach (var c in this.Cells)
			{
				if (c != null && c.state == CellState.HINT)
					hints.Add (c.cellPosition.index);
			}
			return MissionEntity.ValueOf (CurrMissionIndex, DictWords, AnswerWords, HiddenWords, hints, Score, CurHiddenWordCount, AllHiddenWordCount, HiddeWordRewardCount, HiddeWordRewardAdCount);
		}
			
		/// <summary>
		/// Looks the cell up by x and y, which must point at a cell some word passes through.
		/// Returns the incomplete words there that were added with Dict.
		/// </summary>
		public List<string> GetDictedWordsWithCellPosition(CellPosition aCellPosition)
		{
			var ret = new List<string> ();
			var cellIdx = GetCellIndex (aCellPosition.x, aCellPosition.y);
			var cell = Cells [cellIdx];
			foreach (var mWord in cell.missionWords)
			{
				if (mWord.Completed)
					continue;

				if (DictWords.Contains (mWord.Word))
				{
					ret.Add (mWord.Word);
				}
			}
			return ret;
		}

		public List<MissionWord> GetDictableWordsWithCellPosition(CellPosition aCellPosition)
		{
			var ret = new List<MissionWord> ();
			var cellIdx = GetCellIndex (aCellPosition.x, aCellPosition.y);
			var cell = Cells [cellIdx];
			foreach (var mWord in cell.missionWords)
			{
				if (mWord.Completed)
					continue;
				
				if (DictWords.Contains (mWord.Word))
					continue;
				
				ret.Add (mWord);
			}
			return ret;
		}

		public List<string> GetCompleteWordsWithCellPosition(CellPosition aCellPosition)
		{
			var ret = new List<string> ();
			var cellIdx = GetCellIndex (aCellPosition.x, aCellPosition.y);
			var cell = Cells [cellIdx];
			foreach (var mWord in cell.missionWords)
			{
				if (mWord.Completed)
				{
					ret.Add (mWord.Word);
				}
			}
			return ret;
		}

		public bool CheckAvailableStarbuf()
		{
			if (Passed)
				return false;

			if (this.StarbufsCount > 0)
				return false;

			return true;
		}

		/// <summary>
		/// Places the reward on the first cell in row-major order that exists, is still NORMAL,
		/// lies on only one word and has no reward yet. Returns null, leaving StarbufsCount
		/// unchanged, if no cell fits.
		/// </summary>
		public StarbufCellPosition TryBuff(RewardItem starbufReward)
		{
			StarbufCellPosition ret = null;
			for (int i = 0; i < this.Cells.Length; i++)
			{
				if (this.Cells [i] == null)
					continue;
				
				if (this.Cells [i].state == CellState.HINT || this.Cells [i].state == CellState.COMPLETE)
					continue;
				
				if (this.Cells [i].missionWords.Count > 1)
					continue;
				
				if (this.Cells [i].starbufReward != null)
					continue;

				this.StarbufsCount++;
				this.Cells [i].starbufReward = starbufReward;
				ret = new StarbufCellPosition(starbufReward, GetCellPosition(i));
				break;
			}
			return ret;
		}

		/// <summary>
		/// A crossing cell is created by the first word that reaches it and shared afterward. Its
		/// letter comes from that word, and its missionWords holds every word through it.
		/// </summary>
		private void AddMissionWord(LevelWordModel aLevelWordModel)
		{
			var word = MissionWord.ValueOf (aLevelWordModel.w, GetWordPositions(aLevelWordModel.w, aLevelWordModel.x, aLevelWordModel.y, aLevelWordModel.hr));
			this.MissionWordInfos.Add (word);
			for (int i = 0; i < word.Positions.Length; i++)
			{
				var idx = word.Positions [i];
				if (this.Cells [idx] == null)
				{
					this.Cells [idx] = MissionCell.ValueOf (aLevelWordModel.w [i].ToString(), GetCellPosition(idx));
				}
				this.Cells [idx].missionWords.Add (word);
			}
		}

		/// <summary>
		/// Row-major: with W 5, x 2 and y 1 give index 7.
		/// </summary>
		private int GetCellIndex(int x, int y)
		{
			return y * this.W + x;
		}

		/// <summary>
		/// Inverse of GetCellIndex: with W 5, index 7 gives x 2 and y 1.
		/// </summary>
		private CellPosition GetCellPosition(int idx)
		{
			return new CellPosition(idx, idx % this.W, idx / this.W);
		}

		/// <summary>
		/// Steps right when hr is true, else down. With W 5, a three-letter word at x 1, y 0 gives
		/// 1, 2, 3 across or 1, 6, 11 down.
		/// </summary>
		private int[] GetWordPositions(string word, int x, int y, bool hr)
		{
			var positions = new int[word.Length];

			for (int i = 0; i < word.Length; i++)
			{
				positions [i] = GetCellIndex (x, y);
				if (hr)
				{
					x++;
				} else
				{
					y++;
				}
			}

			return positions;
		}
		#endregion
	}

	public class MissionWord
	{
		public string Word{ get; private set; }
		public int[] Positions{ get; private set; }
		public bool Completed{ get; set; }

		public static MissionWord ValueOf(string word, int[] positions)
		{
			var info = new MissionWord ();
			info.Word = word;
			info.Positions = positions;
			info.Completed = false;
			return info;
		}
	}

	public class MissionCell
	{
		public CellPosition cellPosition;
		public CellState state;
		public HashSet<MissionWord> missionWords;
		public RewardItem starbufReward;
		public string letter;

		public static MissionCell ValueOf(string letter, CellPosition cellPosition)
		{
			return new MissionCell {
				letter = letter,
				state = CellState.NORMAL,
				missionWords = new HashSet<MissionWord>(),
				starbufReward = null,
				cellPosition = cellPosition
			};
		}
	}
}
