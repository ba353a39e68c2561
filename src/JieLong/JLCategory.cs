/*
 * Records a player's progress in one category. UpdateProgress tells the notebook which ChengYu id
 * was reached. It appends one character to the progress string when a new stage is first cleared.
 * It also stores per-stage sub-progress under "prefKey_index" and bumps the leaderboard only for
 * items not cleared before.
 */
using TeltaNix.Manager;
using TeltaNix.Utils;

namespace TeltaNix.JieLong
{
	[System.Serializable]
	public class JLCategory : Category
	{
		public override void UpdateProgress(int index, int subIndex = 1)
		{
			if (JLNoteBook.instance != null)
			{
				JLNoteBook.instance.UpdateNoteBook(JLCategoryLibrary.instance.jielongSet.quizs[index].ids[subIndex]);
			}

			// progress.Length counts the stages reached, so only the next stage extends it:
			// progress "11" with index 2 becomes "111".
			if (index == progress.Length)
			{
				progress += "1";

				if (PlayerPrefsManager.instance != null)
				{
					PlayerPrefsManager.instance.SetString(prefKey, progress);
				}
			}

			//then, check if the current progress is genuine or replayed
			if (IsNewSubProgress(index, subIndex))
			{
				if (PlayerPrefsManager.instance != null)
				{
					string subPrefKey = prefKey + "_" + index;
					// The stored value is the next sub-item to play, so clearing subIndex 2 stores
					// 3.
					PlayerPrefsManager.instance.SetInt(subPrefKey, subIndex + 1);
				}
				
				JLCategoryLibrary.instance.UpdateLeaderboard();
			}
		}
		
		public bool IsNewSubProgress(int index, int subIndex)
		{
			var subProgress = GetSubProgress(index);

			// Replaying an earlier item (subIndex below the stored value) returns false, so the
			// leaderboard is not incremented twice.
			return (subIndex >= subProgress);
		}
		
		public int GetSubProgress(int index)
		{
			string subPrefKey = prefKey + "_" + index;
			
			if (PlayerPrefsManager.instance != null)
			{
				return PlayerPrefsManager.instance.GetInt(subPrefKey, 0);
			}
			
			return 0;
		}
	}
}
