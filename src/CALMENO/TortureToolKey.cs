/*
 * Enumerates torture tool keys as an enum whose values are assigned in order after eNone.
 */
#region


#endregion

namespace CALMENO
{
    // 고문 도구 키값
    public enum TortureToolKey
    {
        eNone = -1,
        /// <summary>
        /// eHungry gets 0 because eNone is -1, so the keys run from 0 to eAngry at 11.
        /// </summary>
        eHungry,
        eLonely,
        ePain,
        eTickle,
        eHumiliate,
        eTentacle,
        eFeedback,
        eWhisper,
        eFear,
        eAnnihilate,
        eGreed,
        eAngry
    }
}
