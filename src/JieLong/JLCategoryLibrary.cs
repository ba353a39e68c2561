/*
 * Holds the categories, loads the chosen category's quiz set from a JSON file under streaming
 * assets, and tracks the stage and sub-item being played. ChooseCategory resets that state and
 * runs LoadCategory as a coroutine, which sets isReady once jielongSet is parsed. ChooseStage and
 * NoMore index jielongSet, so the load has to finish before they are called. It also answers the
 * purchase window by charging currency for the current category.
 */
using System.IO;
using System.Collections.Generic;
using System.Collections;
using UnityEngine;
using TeltaNix.Manager;
using TeltaNix.Audio;
using TeltaNix.Localization;
using TeltaNix.Bridge;
using TeltaNix.Utils;
using TeltaNix.Window;
using TeltaNix.Currency;

namespace TeltaNix.JieLong
{
	public class JLCategoryLibrary : Singleton<JLCategoryLibrary>, IWindowResponse
	{
		public JLCategory[] categories;
		public bool showCategoryPanel = true;

		public CustomWindow purchaseWindow;
		
		[HideInInspector]
		public JieLongSet jielongSet;

		[HideInInspector]
		public JLCategory current;

		public bool isReady {get; private set;}
		public int playedStage {get; private set;}
		public int nextChengYu {get; private set;}

		/// <summary>
		/// Holds the total of stored sub-progress across every category, and it is submitted as the
		/// leaderboard score.
		/// </summary>
		private int stageCleared;

		private void Start()
		{
			isReady = false;
			jielongSet = null;

			foreach (JLCategory category in categories)
			{
				category.Initialize();
				// Each character of progress stands for one reached stage, so this loops over
				// every stage that has stored sub-progress.
				int count = category.progress.Length;

				for (int i = 0; i < count; i++)
				{
					stageCleared += category.GetSubProgress(i);
				}
			}
		}

		public void ChooseCategory(int index = 0)
		{
			if (categories.Length > index)
			{
				current = categories[index];

				current.Initialize();

				// A value of -1 marks that no stage is chosen yet for the new category.
				playedStage = -1;
				nextChengYu = -1;

				isReady = false;
				jielongSet = null;

				StartCoroutine(LoadCategory());
			}
		}

		public void ChooseStage(int index)
		{
			playedStage = index;
			nextChengYu = current.GetSubProgress(index);

			// A fully played stage, for example with 5 of 5 ids stored, restarts from its first
			// item.
			if (nextChengYu == jielongSet.quizs[index].ids.Length)
			{
				nextChengYu = 0;
			}
		}

		protected IEnumerator LoadCategory()
		{
			string filePath = Path.Combine(Application.streamingAssetsPath, current.configFile);
			string fileData = string.Empty;

			// A path with a URL scheme cannot be read through File, so it is fetched with WWW
			// instead.
			if (filePath.Contains("://"))
			{
				WWW www = new WWW(filePath);

				yield return www;

				fileData = www.text;
			}
			else if (File.Exists(filePath))
			{
				fileData = File.ReadAllText(filePath);
			}
			else
			{
				Debug.LogError("Cannot find file [" + filePath + "]");
			}

			// fileData stays empty when the file was missing or the read failed, and the category
			// is then never ready.
			if (!string.IsNullOrEmpty(fileData))
			{
				jielongSet = JsonUtility.FromJson<JieLongSet>(fileData);

				isReady = true;
			}
			
			// After a failed read, jielongSet stays null and isReady stays false.
			yield return null;
		}
		
		public void UpdateLeaderboard()
		{
			// This is only called for newly cleared items, so the total stays equal to the sum of
			// stored sub-progress.
			stageCleared++;

			if (GameServicesManager.instance != null)
			{
				GameServicesManager.instance.SubmitScore(stageCleared);
			}
		}

		public bool NoMore(int index)
		{
			// Returns true once index passes the last id of the played stage; with 4 ids, index 4
			// returns true.
			return (index >= jielongSet.quizs[playedStage].ids.Length);
		}

		public void ShowPurhasePrompt()
		{
			if (WindowManager.instance != null)
			{
				// The localized prompt text is a format string, and the current category's price
				// is filled into it.
				WindowManager.instance.Initialize(10, this, string.Format(LocalizationManager.instance.GetLocalizedValue(purchaseWindow.textKey), current.purchasePrice), LocalizationManager.instance.GetLocalizedValue(purchaseWindow.confirmKey), LocalizationManager.instance.GetLocalizedValue(purchaseWindow.cancelKey), purchaseWindow.confirmActive, purchaseWindow.cancelActive, purchaseWindow.tapActive, purchaseWindow.closeActive);
			}
		}

		public void OnWindowResponse(int windowId, ResponseCode response)
		{
			// Only YES is acted on; the purchase is recorded and the list refreshed only if
			// the currency was consumed.
			if (response == ResponseCode.YES)
			{
				if (CurrencyManager.instance != null && CurrencyManager.instance.Consume(current.purchasePrice))
				{
					current.UpdatePurchaseProgress();

					JieLongManager.instance.ShowList();
				}
			}
		}
	}
}
