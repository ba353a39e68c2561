/*
 * Rebuilds the category screen on each ShowCategory call. It activates the page and removes every
 * CategoryButton under content. It then creates buttonPrefab once per category and initializes
 * that copy's buttonType component with the category and its index. OnLeave plays a softer click
 * and hands control to FlowManager.
 */
using UnityEngine;
using TeltaNix.Audio;
using TeltaNix.Utils;

namespace TeltaNix.Manager
{
    /// <summary>
    /// The category screen: one button per category, made from buttonPrefab under content.
    /// </summary>
    public class CategoryManager : Page
    {
        public GameObject buttonPrefab;
        public Transform content;

        public virtual void ShowCategory(Category[] categories, System.Type buttonType)
        {
            gameObject.SetActive(true);

            foreach (CategoryButton old in content.GetComponentsInChildren<CategoryButton>(true))
            {
                // Detaching takes old buttons out of content at once, since Destroy only takes
                // effect at the end of the frame.
                old.transform.SetParent(null);
                Destroy(old.gameObject);
            }

            for (int i = 0; i < categories.Length; i++)
            {
                GameObject buttonObj = Instantiate(buttonPrefab, content);
                // buttonType allows a CategoryButton subclass; if the prefab lacks that component,
                // or it is not a CategoryButton, the copy stays uninitialized.
                CategoryButton button = buttonObj.GetComponent(buttonType) as CategoryButton;
                if (button != null)
                {
                    button.Initialize(categories[i], i);
                }
            }
        }

        public virtual void OnLeave()
        {
            if (AudioPlayer.instance != null)
            {
                // Click at volume 0.7, softer than the default 1.
                AudioPlayer.instance.PlaySFX(0.7f);
            }

            if (FlowManager.instance != null)
            {
                FlowManager.instance.LeaveCategory();
            }
        }
    }
}
