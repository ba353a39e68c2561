/*
 * Sets up the paged stage list for JLCategoryLibrary's current category and opens it at the page
 * that holds the player's position. FillContent picks the starting page and the page count and
 * passes them to the base slider, which calls InitSlide for each page. Each slide is filled with
 * JLStageButton items from currentCategory. OnLeaveSlider plays a click sound and asks
 * JieLongManager to leave the list.
 */
using TeltaNix.Utils;
using TeltaNix.Manager;
using TeltaNix.Audio;
using TeltaNix.Currency;
using TeltaNix.Bridge;
using UnityEngine;

namespace TeltaNix.JieLong {
public class JLSliderManager : SliderManager {

    public override void FillContent() {
        gameObject.SetActive(true);
        if(JLCategoryLibrary.instance != null) {
            Category cat = JLCategoryLibrary.instance.current;
            if(cat != null) {
                currentCategory = cat;
                // Progress defaults to the number of completed entries, but a played stage
                // (playedStage other than -1) takes priority.
                int progress = cat.progress.Length;
                if(JLCategoryLibrary.instance.playedStage != -1) {
                    progress = JLCategoryLibrary.instance.playedStage;
                }
                // Clamping to itemCount - 1 keeps the page in range when everything is done. With
                // 30 items, 12 per page and a progress of 30, min gives 29, and 29 / 12 = page 2,
                // the last of 3 pages.
                int current = Mathf.Min(progress, cat.itemCount - 1) / cat.itemPerPage;
                int total = cat.itemCount / cat.itemPerPage;
                if(cat.itemCount % cat.itemPerPage != 0) {
                    total += 1;
                }

                this.Initialize(current, total);
            }
        }
    }

    protected override Slide InitSlide(int index) {
        GameObject go = GameObject.Instantiate(slidePrefab, content.transform);
        Slide slide = go.GetComponent<Slide>();
        if(slide == null) {
            Debug.Log("[JLSliderManager.InitSlide] slide init error.");
            return null;
        }

        slide.transform.localPosition = new Vector3(slideWidth * index, 0, 0);
        // Without a current category, the slide is still placed but left empty.
        if(currentCategory != null) {
            StartCoroutine(slide.Initialize(currentCategory, typeof(JLStageButton), index));
        }
        return slide;
    }

    protected override void UpdateUI() {
        base.UpdateUI();

        if(progressText != null) {
            // current is zero-based, so the label is one-based, such as 1/3.
            progressText.text = string.Format("{0:D}/{1:D}", current + 1, total);
        }
    }

    public override void OnLeaveSlider() {
        if(AudioPlayer.instance != null) {
            AudioPlayer.instance.PlaySFX(.7f);
        }

        if(JieLongManager.instance != null) {
            JieLongManager.instance.LeaveList();
        }
    }
}
}
