/*
 * Value record of a string, an index and an x/y grid pair, all set together by the constructor.
 */
using DG.Tweening;
using UnityEngine;
using WordCross.Dialog;
using WordCross.Theme;
using WordCross.Model;

namespace WordCross.Controller {
	public struct LetterPosition{
		public string w;
		public int idx;
		public int x;
		public int y;

		public LetterPosition(string w, int idx, int x, int y){
			this.w = w;
			this.idx = idx;
			this.x = x;
			this.y = y;
		}
	}
}
