// Plain stand-in for the ad SDK: no ad network and no key. It answers that both popups are wanted,
// walks the statuses one a second of engine time and prints the exit ad that it would show.
using UnityEngine;

namespace AlraTec
{
    public static class AlraTec
    {
        public delegate void StatusHandler(string status, float speed);

        public static event StatusHandler ChangeStatus;
        public static event FenriVo.EmptyEventHandler EndShowStatus;

        public static bool isShowStartPopup() { return true; }

        public static bool isShowExitPopup() { return true; }

        /// <summary>Raises ChangeStatus for each status after the first, one a second, then EndShowStatus.</summary>
        public static void SetStatus(string[] statuses, bool flag)
        {
            new GameObject("AlraTec").AddComponent<StatusWalker>().statuses = statuses;
        }

        public static void ShowExitInterstitials(bool quit)
        {
            Debug.Log("AlraTec: an exit interstitial would show here");
            if (quit)
                Application.Quit();
        }

        class StatusWalker : MonoBehaviour
        {
            public string[] statuses;
            int next = 1;
            float timer;

            void Update()
            {
                timer += Time.deltaTime;
                if (timer < 1f)
                    return;
                timer -= 1f;
                if (next < statuses.Length)
                    ChangeStatus?.Invoke(statuses[next++], 0.5f);
                else
                {
                    EndShowStatus?.Invoke();
                    Destroy(gameObject);
                }
            }
        }
    }
}
