/*
 * Shows one numbered stage button in a category's list and starts that stage when it is clicked.
 * The public Initialize compares the index with the length of the category's progress string to
 * classify it as done, in progress or locked, and asks the category whether it is a purchase
 * stage. The protected overload then sets the four flag objects to match and disables the button
 * for locked stages. The stored index is what OnClicked passes to FlowManager.StartStage.
 */
using UnityEngine;
using UnityEngine.UI;

using TeltaNix.Audio;
using TeltaNix.Utils;

namespace TeltaNix.Manager
{
    public class ListButton : MonoBehaviour
    {
        public GameObject doneFlag;
        public GameObject doingFlag;
        public GameObject lockFlag;
        public GameObject purchaseFlag;
        public Text text;

        protected Button button;
        protected int index;

        protected virtual void Awake()
        {
            button = GetComponentInChildren<Button>();
            // The Text found in children replaces whatever was assigned in the inspector.
            text = GetComponentInChildren<Text>();
        }

        public virtual void Initialize(Category category, int index)
        {
            if (category == null)
            {
                return;
            }

            this.index = index;

            // Example: with a progress string of length 2, indexes 0 and 1 are Done, index 2 is
            // Doing, and 3 and above stay Lock.
            ButtonType type = ButtonType.Lock;
            if(index < category.progress.Length)
            {
                type = ButtonType.Done;
            }
            else if (index == category.progress.Length)
            {
                type = ButtonType.Doing;
            }

            bool purchase = category.IsPurchaseStage(index);

            Initialize(category, index, type, purchase);
        }

        /// <summary>
        /// Every case sets all four flags, so exactly one state shows even on a reused button. Only
        /// the Lock case touches the Button, turning its interactability off.
        /// </summary>
        protected virtual void Initialize(Category category, int index, ButtonType type, bool purchase = false)
        {
            // set text
            if (text != null)
            {
                // The label is one-based, so index 0 shows "1".
                text.text = (index + 1).ToString();
            }

            switch (type)
            {
                case ButtonType.Done:
                    {
                        doneFlag.SetActive(true);
                        doingFlag.SetActive(false);
                        lockFlag.SetActive(false);
                        purchaseFlag.SetActive(false);
                    }
                    break;
                case ButtonType.Doing:
                    {
                        doneFlag.SetActive(false);
                        doingFlag.SetActive(true);
                        lockFlag.SetActive(false);
                        // A stage in progress can show the purchase flag next to the doing flag.
                        purchaseFlag.SetActive(purchase);
                    }
                    break;
                case ButtonType.Lock:
                    {
                        doneFlag.SetActive(false);
                        doingFlag.SetActive(false);

                        // For a locked stage the purchase flag takes the place of the lock flag
                        // instead of showing alongside it.
                        if (purchase)
                        {
                            purchaseFlag.SetActive(true);
                            lockFlag.SetActive(false);
                        }
                        else
                        {
                            purchaseFlag.SetActive(false);
                            lockFlag.SetActive(true);
                        }

                        if (button != null)
                        {
                            button.interactable = false;
                        }
                    }
                    break;
            }
        }

        public virtual void OnClicked()
        {
            // Sound and stage start each go through a singleton and are skipped when that
            // singleton is absent.
            if (AudioPlayer.instance != null)
            {
                AudioPlayer.instance.PlaySFX(1f);
            }

            if (FlowManager.instance != null)
            {
                FlowManager.instance.StartStage(index);
            }
        }
    }
}
