using UnityEngine;

namespace Solrevan
{
    /// <summary>
    /// Base of the UI panels: shows and hides the panel; its Again button raises OnAgain.
    /// </summary>
    public class PanelUIBase : MonoBehaviour
    {
        public delegate void AgainClicked();
        public static event AgainClicked OnAgain;

        public virtual void Awake()
        {
        }

        public void ShowHide(bool _show)
        {
            gameObject.SetActive(_show);
        }

        /// <summary>
        /// Called by the panel's Again button.
        /// </summary>
        public void OnAgainClick()
        {
            if (OnAgain != null)
            {
                OnAgain();
            }
        }
    }
}
