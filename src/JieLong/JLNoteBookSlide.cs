/*
 * Fills one notebook page with list buttons for a contiguous range of entry indices, after first
 * clearing whatever the page held before.
 */
using System.Collections;
using System.Collections.Generic;
using System;
using TeltaNix.Manager;
using TeltaNix.Quiz;
using TeltaNix.Utils;
using UnityEngine;

namespace TeltaNix.JieLong {
public class JLNoteBookSlide : Slide {
    public virtual IEnumerator Initialize(int total, int itemPerPage, GameObject prefab, Type listButtonType, int index) {
        // clear grid children
        Transform[] children = this.GetComponentsInChildren<Transform>();
        // GetComponentsInChildren also returns this object's own Transform, hence the self check;
        // only descendants are destroyed.
        foreach (Transform child in children) {
            // Ignore self
            if(child.gameObject != this.gameObject) {
                Destroy(child.gameObject);
            }
        }

        // Destroy takes effect at the end of the frame, so waiting here lets the old buttons go
        // before new ones are added.
        yield return new WaitForEndOfFrame();

        // create buttons
        for(int i = itemPerPage * index; i < itemPerPage * (1 + index); i++) {
            if(i >= total) {
                break;
            }
            GameObject go = GameObject.Instantiate(prefab, this.transform);
            go.transform.localScale = Vector3.one;
            ListButton sb = go.GetComponent(listButtonType) as ListButton;
            if(sb != null) {
                // Buttons receive no category, only their overall index.
                sb.Initialize(null, i);
            } else {
                Debug.Log("list button is null.");
            }
        }
    }
}
}
