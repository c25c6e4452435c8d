/*
 * Declares a serializable pair of buff strings and the BuffItem component that BuffDialog
 * instantiates per reward type.
 */
using UnityEngine;
using WordCross.Model;

namespace WordCross.Controller
{
	[System.Serializable]
	public class BuffView
	{
		public string desc;
		public string free;
	}

	public class BuffItem : MonoBehaviour
	{
		public void SetData(RewardType type)
		{
		}
	}
}
