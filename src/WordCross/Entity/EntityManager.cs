/*
 * Entities report which of seven modules they belong to through GetModule.
 */
using UnityEngine;

namespace WordCross.Entity
{
    public enum Module
    {
        ACCOUNT, SETTING, MISSION, PLAYER, STARBUF, PURCHASE, PROMOTION
    }

    public interface IEntity
    {
        Module GetModule();
    }
}
