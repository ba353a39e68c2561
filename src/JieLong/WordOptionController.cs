using UnityEngine;
using UnityEngine.UI;
using TeltaNix.Audio;
using TeltaNix.Quiz;

namespace TeltaNix.JieLong {
/// <summary>
/// One character tile. Tapping offers its word to the IWordOption, and the tile leaves play when
/// that accepts it; Reset brings it back.
/// </summary>
public class WordOptionController : MonoBehaviour {
    public string word { get; private set; }

    private Text text;
    private Button button;
    private IWordOption wordOption;
    private int index;
    private bool active;

    void Awake() {
        text = GetComponentInChildren<Text>();
        button = GetComponentInChildren<Button>();
    }

    public void Initialize(IWordOption wordOption, string word, int index) {
        this.wordOption = wordOption;
        this.word = word;
        this.index = index;
        Reset();
    }

    public void OnClicked() {
        if(!active) {
            return;
        }
        if(AudioPlayer.instance != null) {
            AudioPlayer.instance.PlaySFX();
        }
        if(wordOption != null && wordOption.OnSelectWord(word, index)) {
            Disable();
        }
    }

    /// <summary>
    /// The tile keeps its place but shows and takes nothing.
    /// </summary>
    public void Disable() {
        SetActive(false);
    }

    public void Reset() {
        SetActive(true);
    }

    public bool IsActive() {
        return active;
    }

    private void SetActive(bool active) {
        this.active = active;
        if(text != null) {
            text.text = active ? word : string.Empty;
        }
        if(button != null) {
            button.interactable = active;
        }
    }
}
}
