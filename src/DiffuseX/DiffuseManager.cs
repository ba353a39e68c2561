using UnityEngine;
using TeltaNix.Utils;

namespace TeltaNix.DiffuseX
{
    /// <summary>
    /// Shows the maker's cross-promotion panels, one per PanelType; panels holds them in that order.
    /// </summary>
    public class DiffuseManager : Singleton<DiffuseManager>
    {
        public enum DiffusePosition
        {
            INTERSTITIAL_LEVELMAP = 0
        }

        public GameObject[] panels;
        public string moreGameUrl;

        public void ShowAboutUs()
        {
            ShowPanel(PanelType.AboutUs);
        }

        public void ShowLikeUs()
        {
            ShowLikeUs(false);
        }

        /// <summary>
        /// A review asked for by the game shows the rate panel; the player's own tap, the like
        /// panel.
        /// </summary>
        public void ShowLikeUs(bool requestReview)
        {
            ShowPanel(requestReview ? PanelType.Rate : PanelType.Like);
        }

        public void ShowMoreGame()
        {
            Application.OpenURL(moreGameUrl);
        }

        public void Diffuse()
        {
            Diffuse((int)DiffusePosition.INTERSTITIAL_LEVELMAP);
        }

        public void Diffuse(int position)
        {
            ShowPanel(PanelType.Interstitial);
        }

        private void ShowPanel(PanelType type)
        {
            if (panels != null && (int)type < panels.Length && panels[(int)type] != null)
            {
                panels[(int)type].SetActive(true);
            }
        }
    }
}
