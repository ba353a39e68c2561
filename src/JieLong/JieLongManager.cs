/*
 * Drives the game's screen flow between the main panel, category list, stage list, stage play,
 * notebook and settings. At start it hides every sub-screen and waits until localization is ready.
 * It then shows the main panel and initializes the bridge, store and game services. Menu buttons
 * call the virtual On* handlers, which play a sound and switch panels. Moving from the main panel
 * to categories or the notebook runs as a coroutine that first plays the main panel's leave
 * animation. Other JieLong classes call ShowList, StartStage, LeaveStage and the Leave* methods to
 * move between screens.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using TeltaNix.Manager;
using TeltaNix.Audio;
using TeltaNix.Localization;
using TeltaNix.DiffuseX;
using TeltaNix.Bridge;
using TeltaNix.Currency;
using TeltaNix.Utils;
using TeltaNix.Window;

namespace TeltaNix.JieLong
{
	public class JieLongManager : Singleton<JieLongManager>
	{
		public GameObject mainPanel;
		public GameObject settingPanel;
		public CategoryManager categoryManager;
		public JLSliderManager sliderManager;
		public StageManager stageManager;
		public JLNoteBookManager noteBookManager;

		private int displayCounter;

		private const string LEAVE_TRIGGER = "Leave";

		/// <summary>
		/// Start is a coroutine so it can wait for localization before showing text-bearing panels.
		/// </summary>
		private IEnumerator Start()
		{
			settingPanel.SetActive(false);
			categoryManager.gameObject.SetActive(false);
			sliderManager.gameObject.SetActive(false);
			stageManager.gameObject.SetActive(false);
			noteBookManager.gameObject.SetActive(false);

			while (!LocalizationManager.instance.IsReady()) yield return null;

			// Bridge, store and game services are initialized only after the main panel is up and
			// localization is ready.
			ShowMain();

			if (BridgeManager.instance != null)
			{
				BridgeManager.instance.Initialize();
			}

			if (StoreManager.instance != null)
			{
				StoreManager.instance.Initialize();
			}

			if (GameServicesManager.instance != null)
			{
				GameServicesManager.instance.Initialize();
			}
		}

		public virtual void OnStartGame()
		{
			if (AudioPlayer.instance != null)
			{
				AudioPlayer.instance.PlaySFX();
			}

			// The category screen is shown only after the leave animation finishes, because the
			// two steps are chained in one coroutine.
			StartCoroutine(LeaveMainAndShowCategory());
		}

		public virtual void OnOpenNoteBook()
		{
			if (AudioPlayer.instance != null)
			{
				AudioPlayer.instance.PlaySFX();
			}

			StartCoroutine(LeaveMainAndShowNoteBook());
		}
		
		public virtual void OnShowTutorial()
		{
		}

		public virtual void OnLeaveTutorial()
		{
		}
		
		public virtual void OnShowSetting()
		{
			if (AudioPlayer.instance != null)
			{
				AudioPlayer.instance.PlaySFX();
			}

			settingPanel.SetActive(true);
		}

		public virtual void OnLeaveSetting()
		{
			if (AudioPlayer.instance != null)
			{
				AudioPlayer.instance.PlaySFX(0.7f);
			}

			settingPanel.SetActive(false);
		}
		
        public virtual void OnShowMoreGame()
        {
			if (AudioPlayer.instance != null)
			{
				AudioPlayer.instance.PlaySFX();
			}

            if (DiffuseManager.instance != null)
            {
                DiffuseManager.instance.ShowMoreGame();
            }
        }
		
		public virtual void OnShowLeaderboard()
		{
			if (AudioPlayer.instance != null)
			{
				AudioPlayer.instance.PlaySFX();
			}

			if (GameServicesManager.instance != null)
			{
				GameServicesManager.instance.ShowLeaderboard();
			}
		}
		
        public virtual void OnShowLikeUs()
        {
			if (AudioPlayer.instance != null)
			{
				AudioPlayer.instance.PlaySFX();
			}

            if (DiffuseManager.instance != null)
            {
                DiffuseManager.instance.ShowLikeUs();
            }
        }
		
		public virtual void OnShowAboutUs()
		{
			if (AudioPlayer.instance != null)
			{
				AudioPlayer.instance.PlaySFX();
			}

			if (DiffuseManager.instance != null)
			{
				DiffuseManager.instance.ShowAboutUs();
			}
		}
		
		public void LeaveCategory()
		{
			categoryManager.gameObject.SetActive(false);
			
			ShowMain();
		}
		
		public void ShowList()
		{
			// Only the category panel is hidden here; the slider manager fills itself from the
			// library's current category.
			categoryManager.gameObject.SetActive(false);
			sliderManager.FillContent();
		}
		
		public void LeaveList()
		{
			sliderManager.gameObject.SetActive(false);
			categoryManager.gameObject.SetActive(true);
		}
		
		public void StartStage(int index)
		{
			sliderManager.gameObject.SetActive(false);
			stageManager.gameObject.SetActive(true);
			// ChooseStage has to run first because it sets nextChengYu, which decides where the
			// stage resumes.
			JLCategoryLibrary.instance.ChooseStage(index);
			stageManager.StartStage(JLCategoryLibrary.instance.nextChengYu);
		}
		
		public void LeaveStage(bool userAct)
		{
			stageManager.gameObject.SetActive(false);
			// The stage list is refilled when leaving a stage, so that it reflects progress saved
			// during play.
			sliderManager.FillContent();

			// Diffuse runs only when the player chose to leave, and not when the stage ended on
			// its own.
			if (userAct)
			{
				if (DiffuseManager.instance != null)
				{
					DiffuseManager.instance.Diffuse();
				}
			}
		}

		public void LeaveNoteBook()
		{
			noteBookManager.gameObject.SetActive(false);

			ShowMain();
		}

		public void ShowNote(int index)
		{
			noteBookManager.ShowNote(index);
		}

		private void ShowMain()
		{
			mainPanel.SetActive(true);
		}

		private IEnumerator LeaveMainAndShowCategory()
		{
			//Leave Main Panel
			yield return StartCoroutine(LeaveMain());

			//Show Category
			yield return StartCoroutine(ShowCategory());
		}

		private IEnumerator LeaveMainAndShowNoteBook()
		{
			//Leave Main Panel
			yield return StartCoroutine(LeaveMain());

			//Show NoteBook
			yield return StartCoroutine(ShowNoteBook());
		}

		/// <summary>
		/// The wait of 0.6 seconds lets the "Leave" animation play before the panel is deactivated;
		/// if the panel has no Animator, it stays active.
		/// </summary>
		private IEnumerator LeaveMain()
		{
			Animator animator = mainPanel.GetComponent<Animator>();

			if (animator != null)
			{
				animator.SetTrigger(LEAVE_TRIGGER);

				yield return new WaitForSeconds(0.6f);

				mainPanel.SetActive(false);
			}
		}

		private IEnumerator ShowCategory()
		{
			if (JLCategoryLibrary.instance != null)
			{
				// The button type is passed in so the category manager creates JLCategoryButton
				// instances, whose OnSelected drives category loading.
				categoryManager.ShowCategory(JLCategoryLibrary.instance.categories, typeof(JLCategoryButton));
			}

			yield return null;
		}

		private IEnumerator ShowNoteBook()
		{
			if (JLNoteBook.instance != null)
			{
				noteBookManager.FillContent();
			}

			yield return null;
		}
	}
}
