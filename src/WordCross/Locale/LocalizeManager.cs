using UnityEngine;
using UnityEngine.UI;


namespace WordCross.Locale
{
}
