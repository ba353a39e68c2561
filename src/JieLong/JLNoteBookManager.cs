/*
 * Drives the paged notebook view of saved idioms. FillContent counts pages from
 * JLNoteBook.instance.ids and hands them to the base slider, which calls InitSlide for each page;
 * each JLNoteBookSlide then fills its page with buttons. ShowNote opens the detail panel for one
 * entry, and LoadDescription fills that panel by reading the idiom's JSON file from
 * StreamingAssets and assembling labelled sections. OnLeaveSlider and OnLeaveNote play a click
 * sound, then close the whole list or only the detail panel.
 */
using System.Collections;
using System.IO;
using TeltaNix.Audio;
using TeltaNix.Currency;
using TeltaNix.Utils;
using TeltaNix.Manager;
using UnityEngine;
using UnityEngine.UI;

namespace TeltaNix.JieLong {
public class JLNoteBookManager : SliderManager {

    public GameObject noteObject;
    public Text title;
    public Text description;
    public GameObject noteBookButtonPrefab;

    public override void FillContent() {
        gameObject.SetActive(true);

        noteObject.SetActive(false);

        if(JLNoteBook.instance != null) {
            int[] idArray = JLNoteBook.instance.ids.ToArray();

            // An empty notebook returns here after the panel has been shown but before Initialize,
            // so no slides are built.
            if(idArray.Length == 0) {
                return;
            }

            // Ceiling division: 25 ids at 10 per page gives 2 full pages plus 1 partial page, so 3
            // pages. An itemPerPage of zero would throw here.
            int total = idArray.Length / JLNoteBook.instance.itemPerPage;
            if(idArray.Length % JLNoteBook.instance.itemPerPage != 0) {
                total += 1;
            }

            // The notebook always opens on the first page.
            this.Initialize(0, total);
        }
    }

    /// <summary>
    /// Returns null when the notebook singleton is missing or the prefab has no JLNoteBookSlide
    /// component.
    /// </summary>
    protected override Slide InitSlide(int index) {
        if(JLNoteBook.instance == null) {
            return null;
        }
        GameObject go = GameObject.Instantiate(slidePrefab, content.transform);
        JLNoteBookSlide slide = go.GetComponent<JLNoteBookSlide>();
        if(slide == null) {
            Debug.Log("[JLNoteBookManager.InitSlide] slide init error.");
            return null;
        }

        // Each page sits one slideWidth to the right of the previous one, so page 2 is at 2 *
        // slideWidth. Its buttons are filled later by the slide's coroutine, which runs on this
        // manager.
        slide.transform.localPosition = new Vector3(slideWidth * index, 0, 0);
        StartCoroutine(slide.Initialize(JLNoteBook.instance.ids.Count, JLNoteBook.instance.itemPerPage, this.noteBookButtonPrefab, typeof(JLNoteBookButton), index));
        return slide;
    }

    protected override void UpdateUI() {
        base.UpdateUI();

        if(progressText != null) {
            // current is zero-based, so the first of three pages reads 1/3.
            progressText.text = string.Format("{0:D}/{1:D}", current + 1, total);
        }
    }

    public override void OnLeaveSlider() {
        if(AudioPlayer.instance != null) {
            AudioPlayer.instance.PlaySFX(.7f);
        }

        if(JieLongManager.instance != null) {
            JieLongManager.instance.LeaveNoteBook();
        }
    }

    /// <summary>
    /// index is a position in JLNoteBook.instance.ids, the same range as the i values
    /// JLNoteBookSlide gives its buttons. The panel appears at once and its text is filled when the
    /// coroutine finishes.
    /// </summary>
    public void ShowNote(int index) {
        noteObject.SetActive(true);
        StartCoroutine(LoadDescription(JLNoteBook.instance.ids[index]));
    }

    private IEnumerator LoadDescription(int id) {
        // Files are grouped into folders by id / 100 using integer division, so id 1234 resolves
        // to chengyu/12/1234.json under StreamingAssets.
        string filePath = Path.Combine(Application.streamingAssetsPath, "chengyu" + Path.DirectorySeparatorChar + id / 100 + Path.DirectorySeparatorChar + id + ".json");
        if(!File.Exists(filePath)) {
            Debug.Log("[JLNoteBookManager.LoadDescription] Can not find ChengYu file " + filePath);
            yield return null;
        }

        string fileData = string.Empty;
        // A path that contains a URL scheme cannot be opened with System.IO, so it is fetched
        // through WWW and the coroutine waits for it. Plain paths are read directly.
        if(filePath.Contains("://")) {
            WWW www = new WWW(filePath);
            yield return www;
            fileData = www.text;
        } else if(File.Exists(filePath)){
            fileData = File.ReadAllText(filePath);
        } else {
            Debug.LogError("Cannot find file [" + filePath + "]");
        }

        // When no data was read, nothing on screen changes and the previous title and text remain.
        if (fileData != null && !fileData.Equals(string.Empty)) {
            ChengYu chengyu = JsonUtility.FromJson<ChengYu>(fileData);

            this.title.text = chengyu.title;
            string descriptionString = string.Empty;
            // Each non-empty field adds a bracketed heading followed by its text and a blank line.
            // The headings are explanation, source, example, synonym and antonym, always in that
            // order.
            if (!chengyu.explain.Equals(string.Empty))
            {
                descriptionString += "【解释】\n" + chengyu.explain + "\n\n";
            }

            if (!chengyu.source.Equals(string.Empty) || !chengyu.sourceAlt.Equals(string.Empty))
            {
                // The longer of the two source variants is used, and sourceAlt wins on equal
                // length. The example section below follows the same rule.
                string sourceString = (chengyu.source.Length > chengyu.sourceAlt.Length) ? chengyu.source : chengyu.sourceAlt;
                descriptionString += "【出处】\n" + sourceString + "\n\n";
            }

            if (!chengyu.sample.Equals(string.Empty) || !chengyu.sampleAlt.Equals(string.Empty))
            {
                string sampleString = (chengyu.sample.Length > chengyu.sampleAlt.Length) ? chengyu.sample : chengyu.sampleAlt;
                descriptionString += "【示例】\n" + sampleString + "\n\n";
            }
            if (!chengyu.synonym.Equals(string.Empty))
            {
                descriptionString += "【同义词】\n" + chengyu.synonym + "\n\n";
            }
            if (!chengyu.antonym.Equals(string.Empty))
            {
                descriptionString += "【反义词】\n" + chengyu.antonym + "\n\n";
            }
            
            this.description.text = descriptionString;
            // The text is moved back to its local origin each time a note is loaded.
            this.description.transform.localPosition = Vector3.zero;
        }

        yield return null;
    }

    /// <summary>
    /// Only hides the panel; the title and description text are left as they were.
    /// </summary>
    public void OnLeaveNote() {
        if(AudioPlayer.instance != null) {
            AudioPlayer.instance.PlaySFX(.7f);
        }
        noteObject.SetActive(false);
    }
}
}
