/*
 * Adds one buff item to the panel by instantiating the prefab whose index equals the reward type's
 * enum value, so itemPrefebs must follow RewardType's order.
 */
using UnityEngine;
using WordCross.Model;
using WordCross.Controller;

namespace WordCross.Dialog
{
    public class BuffDialog : Dialog
    {

        public BuffItem[] itemPrefebs;
        public Transform panel;

        public void SetBuffItem(RewardType type)
        {
            BuffItem item = Instantiate(itemPrefebs[(int)type]);
            item.transform.SetParent(panel, false);
        }
    }
}
