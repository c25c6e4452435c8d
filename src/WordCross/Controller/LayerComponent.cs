using UnityEngine;

namespace WordCross.Controller
{
	/// <summary>
	/// Lifts a transform under another parent and later puts it back where it was, at the same
	/// sibling index.
	/// </summary>
	public class LayerComponent
	{
		Transform transform;
		Transform parent;
		int siblingIndex;

		public LayerComponent(Transform transform)
		{
			this.transform = transform;
		}

		public void SetParent(Transform layer)
		{
			parent = transform.parent;
			siblingIndex = transform.GetSiblingIndex();
			transform.SetParent(layer, true);
		}

		public void TurnBack()
		{
			if (parent == null)
			{
				return;
			}
			transform.SetParent(parent, true);
			transform.SetSiblingIndex(siblingIndex);
			parent = null;
		}
	}
}
