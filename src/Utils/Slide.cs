/*
 * Rebuilds one page of list buttons for a category. It destroys the existing active descendants
 * and waits until the end of the frame, because Destroy takes effect only then. It then
 * instantiates the prefab for each item index on the requested page and initializes the
 * listButtonType component on each one. The type must be a ListButton present on the prefab,
 * otherwise only a log line results.
 */
using System.Collections;
using UnityEngine;
using TeltaNix.Manager;

namespace TeltaNix.Utils
{
    public class Slide : MonoBehaviour
    {
        public virtual IEnumerator Initialize(Category category, System.Type listButtonType, int index)
        {
            // This search includes the slide itself, hence the check below, but skips inactive
            // children, which survive.
            Transform[] children = GetComponentsInChildren<Transform>();
            foreach (Transform child in children)
            {
                if (child.gameObject != this.gameObject)
                {
                    Destroy(child.gameObject);
                }
            }

            yield return new WaitForEndOfFrame();

            if (category == null)
                yield break;

            // For example, with itemPerPage 6 and index 2 the loop covers items 12 to 17, and it
            // stops early once itemCount is reached.
            for (int i = category.itemPerPage * index; i < category.itemPerPage * (1 + index); i++)
            {
                if (i >= category.itemCount)
                    break;

                GameObject buttonObj = Instantiate(category.listButtonPrefab, transform);
                buttonObj.transform.localScale = Vector3.one;

                ListButton button = buttonObj.GetComponent(listButtonType) as ListButton;
                if (button != null)
                {
                    button.Initialize(category, i);
                }
                else
                {
                    Debug.Log("list button is null.");
                }
            }
        }
    }
}
