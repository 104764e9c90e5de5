using UnityEngine;

namespace Core
{
    /// <summary>
    /// In-app purchase state: a floor is unlocked only by its own product or by Unlock_all. The
    /// store is asked on every call, so nothing is cached here.
    /// </summary>
    public class IAP : MonoBehaviour
    {
        public static IAP m_Instance;

        private void Awake()
        {
            m_Instance = this;
        }

        /// <summary>
        /// Floor index 0 is Unlock_floor1, as UnlockType maps floors to 0 to 3; the product id is
        /// the UnlockType name.
        /// </summary>
        public bool IsFloorLocked(int floor)
        {
            return !AppStore.IsPurchased(UnlockType.Unlock_all.ToString()) && !AppStore.IsPurchased(((UnlockType)floor).ToString());
        }
    }
}
