/*
 * Plain data for a finished mission: the mission itself, last and current bank and score values,
 * and whether it passed.
 */
using UnityEngine;
using WordCross.Model;
using WordCross.Theme;
using Toybox;
using Toybox.Common;
using DG.Tweening;
using UnityEngine.EventSystems;

namespace WordCross.Controller
{
	public class MissionResult
	{
		public Mission lastMission;
		public int lastBank;
		public int currBank;
		public int lastScore;
		public int currScore;
		public bool passed;
	}
}
