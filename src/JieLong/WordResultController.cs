using System;
using UnityEngine;
using UnityEngine.UI;
using TeltaNix.Audio;

namespace TeltaNix.JieLong {
/// <summary>
/// One answer slot. Tapping an empty slot marks it as the next to fill and raises SetFill; tapping
/// a filled one empties it and raises ClearResult, both with the slot's index.
/// </summary>
public class WordResultController : MonoBehaviour {
    public static Action<int> SetFill;
    public static Action<int> ClearResult;

    public GameObject fillMark;

    private Text text;
    private string word = string.Empty;
    private int index;

    void Awake() {
        text = GetComponentInChildren<Text>();
    }

    public void Initialize(int index) {
        this.index = index;
        SetWord(string.Empty);
        Reset();
    }

    public void SetWord(string word) {
        this.word = word;
        if(text != null) {
            text.text = word;
        }
        // A filled slot is no longer the one to fill next.
        if(!word.Equals(string.Empty)) {
            Reset();
        }
    }

    public string GetWord() {
        return word;
    }

    public void Reset() {
        if(fillMark != null) {
            fillMark.SetActive(false);
        }
    }

    public void OnClicked() {
        if(AudioPlayer.instance != null) {
            AudioPlayer.instance.PlaySFX();
        }

        if(word.Equals(string.Empty)) {
            if(fillMark != null) {
                fillMark.SetActive(true);
            }
            if(SetFill != null) {
                SetFill(index);
            }
        } else {
            SetWord(string.Empty);
            if(ClearResult != null) {
                ClearResult(index);
            }
        }
    }
}
}
