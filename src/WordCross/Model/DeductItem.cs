/*
 * Pairs a deduction type with an amount, built through ValueOf.
 */
using UnityEngine;

namespace WordCross.Model
{
    [System.Serializable]
    public class DeductItem
    {
        public DeductType type;
        public int amount;

        public static DeductItem ValueOf(DeductType type, int amount)
        {
            return new DeductItem { type = type, amount = amount };
        }
    }
}
