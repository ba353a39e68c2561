/*
 * A list button bound to one category and its position in CategoryLibrary.categories. Selecting it
 * plays the click, has CategoryLibrary load that category, then asks FlowManager to show the stage
 * list.
 */
using UnityEngine;
using UnityEngine.UI;
using TeltaNix.Audio;

namespace TeltaNix.Manager
{
    public class CategoryButton : MonoBehaviour
    {
        public Text text;

        protected Category category;
        protected int index;

        public virtual void Initialize(Category category, int index)
        {
            this.category = category;
            this.index = index;

            if (text != null)
            {
                text.text = category.name;
            }
        }

        public virtual void OnSelected()
        {
            if (AudioPlayer.instance != null)
            {
                AudioPlayer.instance.PlaySFX();
            }

            if (CategoryLibrary.instance != null)
            {
                // ChooseCategory only starts an asynchronous load, so the list is shown before
                // quizSet is filled.
                CategoryLibrary.instance.ChooseCategory(index);
            }

            if (FlowManager.instance != null)
            {
                FlowManager.instance.ShowList();
            }
        }
    }
}
