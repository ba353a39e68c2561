/*
 * Handles a category button press by playing a sound and having the library select this button's
 * category, which starts loading its file. It then asks the manager to show the stage list.
 */
using UnityEngine;
using UnityEngine.UI;
using TeltaNix.Manager;
using TeltaNix.Audio;
using TeltaNix.Utils;

namespace TeltaNix.JieLong
{
	public class JLCategoryButton : CategoryButton
	{
		public override void OnSelected()
		{
			if (AudioPlayer.instance != null)
			{
				AudioPlayer.instance.PlaySFX();
			}

			//Prepare List
			if (JLCategoryLibrary.instance != null)
			{
				JLCategoryLibrary.instance.ChooseCategory(index);
			}
			
			//Go to Prepare List
			if (JieLongManager.instance != null)
			{
				JieLongManager.instance.ShowList();
			}
		}
	}
}
